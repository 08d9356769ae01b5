// Stand-in for KTAccountManager of the KTPlay SDK: sign-in with the game's user id, nickname, logout.
// The service is not rebuilt. The signed-in user's KTPlay id comes from the KTPLAY_USER_ID setting
// (environment variable), or else the device id; a nickname once set is kept in PlayerPrefs, as the
// service would keep it.
using System;
using UnityEngine;

public class KTAccountManager {
	public delegate void Callback(string param);

	private const string NICKNAME_KEY = "KTPlay.nickname.";

	public class KTAccountManagerCallbackParams {
		public enum KTAccountManagerEvent {
			kTAccountManagerRequestInfoDone,
			kTAccountManagerCreateUserDone,
			kTAccountManagerSetNicknameDone,
			kTAccountManagerError,
		}

		public KTAccountManagerEvent accountManagerEventResult;
		public KTUser oneUser;
		public KTError playError;

		public KTAccountManagerCallbackParams(string param) {
			KTPlay.Answer answer = KTPlay.Read(param);
			accountManagerEventResult = (KTAccountManagerEvent)answer.eventResult;
			oneUser = answer.user;
			playError = answer.error;
		}
	}

	/// <summary>
	/// Signs in and answers kTAccountManagerCreateUserDone with the user. Until a nickname is set it
	/// is "ID" followed by a number (the game user id when that is a number).
	/// </summary>
	public static void loginWithGameUser(string gameUserId, MonoBehaviour obj, Callback callback) {
		string userId = Environment.GetEnvironmentVariable("KTPLAY_USER_ID");
		if (string.IsNullOrEmpty(userId)) {
			userId = SystemInfo.deviceUniqueIdentifier;
		}
		KTUser user = new KTUser();
		user.userId = userId;
		user.snsUserId = userId;
		user.gameUserId = gameUserId;
		if (PlayerPrefs.HasKey(NICKNAME_KEY + userId)) {
			user.nickname = PlayerPrefs.GetString(NICKNAME_KEY + userId);
		} else {
			user.nickname = "ID" + NumberOf(gameUserId);
		}
		KTPlay.currentUser = user;
		callback(KTPlay.Post((int)KTAccountManagerCallbackParams.KTAccountManagerEvent.kTAccountManagerCreateUserDone, KTPlay.CopyUser(user), null, null));
	}

	/// <summary>Sets the signed-in user's nickname and answers kTAccountManagerSetNicknameDone.</summary>
	public static void setNickname(string nickname, MonoBehaviour obj, Callback callback) {
		KTUser user = KTPlay.currentUser;
		if (user == null) {
			user = new KTUser();
		} else {
			PlayerPrefs.SetString(NICKNAME_KEY + user.userId, nickname);
			PlayerPrefs.Save();
		}
		user.nickname = nickname;
		callback(KTPlay.Post((int)KTAccountManagerCallbackParams.KTAccountManagerEvent.kTAccountManagerSetNicknameDone, KTPlay.CopyUser(user), null, null));
	}

	public static void logout() {
		Debug.Log("KTAccountManager.logout");
		KTPlay.currentUser = null;
	}

	// The game user id when it is a plain number, else a number made from its characters.
	private static string NumberOf(string id) {
		long n;
		if (id != null && long.TryParse(id, out n) && id.Equals(n.ToString())) {
			return id;
		}
		uint hash = 2166136261;
		foreach (char c in id ?? "") {
			hash = (hash ^ c) * 16777619;
		}
		return hash.ToString();
	}
}
