/*
 * Shows the localized invite text on a ranking row, and when pressed plays the button sound and
 * opens the KTPlay interface.
 */
using UnityEngine;

public class RankInviteItem : MonoBehaviour 
{
    public UILabel _lblContents;

	void Start () 
    {
        _lblContents.text = Global.instance.GetString(EString.eInvite_Comment);
	}
	
    void BtnInvite()
    {
        Global.AudioPlayButton();
        KTPlay.Show();
    }
}
