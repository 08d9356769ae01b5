using UnityEngine;
using Umeng;
public class UmengManager : MonoBehaviour {

    bool isPause;
    void Awake()
    {
        isPause = true;
        DontDestroyOnLoad(transform.gameObject);

        Analytics.onResume(Analytics.AppKey, Analytics.ChannelId);
    }

    void OnApplicationPause()
    {

        if (isPause)
        {
            Analytics.onPause();
        }
        else
        {
            Analytics.onResume(Analytics.AppKey, Analytics.ChannelId);
        }

        // Pause calls are taken to alternate: the first one pauses the session resumed in Awake,
        // and the next resumes it.
        isPause = !isPause;
    }

    void OnApplicationQuit() {
        Analytics.onKillProcess();
    }

}
