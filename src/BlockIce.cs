/*
 * Ice overlay whose live count is kept in EnemyManager._iceCount: Start increments it and
 * OnDestroy decrements it. OnPang spawns a break effect slightly in front, plays the glass sound,
 * destroys the ice and adds score.
 */
using UnityEngine;

public class BlockIce : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
        EnemyManager._iceCount ++;
	}
    
    public void OnPang()
    {
        GameObject eff = Instantiate(BlockManager.instance._objIceBreakEffect) as GameObject;
        eff.transform.position = transform.position + Vector3.back * 0.1f;
        Global.AudioPlay(Global.instance._audioGlassBreak);
        
        Destroy(gameObject);
        // Unity's Destroy takes effect at the end of the frame, so transform.position is still
        // valid for the score popup here.
        UIManager.instance.AddScore(Global.iceScore, transform.position + Vector3.back * 0.1f, 50);
    }
    
    void OnDestroy()
    {
        EnemyManager._iceCount --;
    }
}
