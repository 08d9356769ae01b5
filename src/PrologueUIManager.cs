/*
 * Starts a black camera fade on Awake and hands its completion to OnFadeFinish; every other method
 * here is empty.
 */
using UnityEngine;

public class PrologueUIManager : MonoBehaviour
{
    private void Awake()
    {
        CameraFade.StartAlphaFade(Color.black, true, 1f, 0f, () => this.OnFadeFinish());
    }

    private void OnFadeFinish()
    {
    
    }

	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}

    //화면 제거
    private void OnDestroy()
    {
    }
}
