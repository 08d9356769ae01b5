/*
 * Popup whose league and close buttons both destroy it through the base class; result and help
 * buttons do nothing.
 */
using UnityEngine;

public class PopupKakaoLeague : PopupBase
{
    void Start()
    {
        PopupBaseStart(false);
    }

    void Update()
    {
 
    }

    void BtnKakaoLeague()
    {
        BtnClose();
    }

    void BtnLeagueResult()
    {
        
    }

    void BtnLeagueHelp()
    {
        
    }

    void BtnClose()
    {
        PopupBaseDestroy(false);
    }
}
