using UnityEngine;
using Umeng;
public class UmengManager : MonoBehaviour {

    bool isPause;
    void Awake()
    {
        isPause = false;
        DontDestroyOnLoad(transform.gameObject);

        Analytics.onResume(Analytics.AppKey, Analytics.ChannelId);
    }

    void OnApplicationPause(bool pauseStatus)
    {

        if (pauseStatus && !isPause)
        {
            Analytics.onPause();
        }
        else if (!pauseStatus && isPause)
        {
            Analytics.onResume(Analytics.AppKey, Analytics.ChannelId);
        }

        // The session follows the pause state the platform reports; repeated calls with the
        // same state leave it as it is.
        isPause = pauseStatus;
    }

    void OnApplicationQuit() {
        Analytics.onKillProcess();
    }

}
