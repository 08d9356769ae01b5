// Stand-in for Social of the Umeng social-sharing SDK; sharing is not rebuilt. Written from the calls
// in src/ only: settings are logged, every target counts as authorized, and a share is logged and
// answered at once with success (status code 200).
// Its share targets are the game's own Platform enum (src/Defines.cs), so this file is compiled into
// Assembly-CSharp (listed in src/Assembly-CSharp.csproj, removed from Plugins.csproj), as a script
// outside the engine's Plugins folder would be.
using UnityEngine;

public static class Social {
	public delegate void ShareDelegate(Platform platform, int stCode, string errorMsg);

	public static void SetAppKey(string appKey) {
		Debug.Log("Social.SetAppKey " + appKey);
	}

	public static void SetWechatAppId(string appId, string appSecret) {
		Debug.Log("Social.SetWechatAppId " + appId);
	}

	public static void SetTargetUrl(string url) {
		Debug.Log("Social.SetTargetUrl " + url);
	}

	public static bool IsAuthorized(Platform platform) {
		return true;
	}

	public static void DirectShare(Platform platform, string text, string imagePath, ShareDelegate callback) {
		Debug.Log("Social.DirectShare " + platform + " \"" + text + "\" " + imagePath);
		if (callback != null) {
			callback(platform, 200, null);
		}
	}
}
