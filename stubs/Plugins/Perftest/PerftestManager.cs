// Stand-in for PerftestManager, the bridge to a native performance-monitoring (APM) SDK; the service
// is not rebuilt. Written from the one call in src/: the profile is logged.
using UnityEngine;

public class PerftestManager {
	private static PerftestManager instance;

	public static PerftestManager GetInstance() {
		if (instance == null) {
			instance = new PerftestManager();
		}
		return instance;
	}

	public void setProfile(string userId, string appName, string appVersion) {
		Debug.Log("PerftestManager.setProfile " + userId + " " + appName + " " + appVersion);
	}
}
