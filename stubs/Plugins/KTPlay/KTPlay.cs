// Stand-in for the KTPlay SDK (community panel, sign-in, friends and leaderboards); the service is
// not rebuilt. Written from the calls in src/ only. Every answer is given at once, in the caller's
// frame, and holds only what this run made: the signed-in user and the scores reported, plus the
// friends and last week's board the host gives it.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class KTPlay {
	/// <summary>The community panel: nothing to show here, so the call is logged.</summary>
	public static void Show() {
		Debug.Log("KTPlay.Show");
	}

	// The SDK hands its callbacks one string that the *CallbackParams classes read. Here that string
	// is the key of an answer kept below.
	internal class Answer {
		public int eventResult;
		public KTUser user;
		public ArrayList items;
		public KTError error;
	}

	private static Dictionary<string, Answer> answers = new Dictionary<string, Answer>();
	private static int answerCount = 0;

	// The signed-in user (null when signed out) and the best score of each user, per leaderboard id.
	internal static KTUser currentUser = null;
	/// <summary>Host API: the best scores reported on the service, by leaderboard id, then userId.</summary>
	public static Dictionary<string, Dictionary<string, long>> scores = new Dictionary<string, Dictionary<string, long>>();

	/// <summary>Host API: the signed-in user's friends on the service (userId, nickname, best score this week; userId "me" is the signed-in user's own best).</summary>
	public static List<KTUser> friends = new List<KTUser>();

	/// <summary>Host API: last week's friends' board (userId, nickname, best score; userId "me" is the signed-in user).</summary>
	public static List<KTUser> lastWeek = new List<KTUser>();

	/// <summary>
	/// Host API: sets friends and lastWeek from a text file, one user a line: "friend USERID NICKNAME
	/// SCORE" or "lastweek USERID NICKNAME SCORE" (the nickname may hold spaces); blank lines and
	/// lines starting with # are skipped.
	/// </summary>
	public static void Load(string path) {
		friends = new List<KTUser>();
		lastWeek = new List<KTUser>();
		foreach (string line in System.IO.File.ReadAllLines(path)) {
			string[] w = line.Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			if (w.Length < 4 || (w[0] != "friend" && w[0] != "lastweek")) throw new System.FormatException(path + ": " + line);
			KTUser user = new KTUser();
			user.userId = w[1];
			user.nickname = string.Join(" ", w, 2, w.Length - 3);
			user.score = long.Parse(w[w.Length - 1]);
			(w[0] == "friend" ? friends : lastWeek).Add(user);
		}
	}

	// The user id that a host's "me" stands for: the signed-in user's.
	internal static string IdOf(string userId) {
		return userId == "me" && currentUser != null ? currentUser.userId : userId;
	}

	internal static string Post(int eventResult, KTUser user, ArrayList items, KTError error) {
		Answer answer = new Answer();
		answer.eventResult = eventResult;
		answer.user = user;
		answer.items = items;
		answer.error = error;
		answerCount++;
		string param = "ktplay-answer-" + answerCount;
		answers[param] = answer;
		return param;
	}

	internal static Answer Read(string param) {
		return answers[param];
	}

	internal static KTUser CopyUser(KTUser user) {
		KTUser copy = new KTUser();
		copy.userId = user.userId;
		copy.gameUserId = user.gameUserId;
		copy.snsUserId = user.snsUserId;
		copy.nickname = user.nickname;
		copy.headerUrl = user.headerUrl;
		copy.gender = user.gender;
		copy.city = user.city;
		copy.score = user.score;
		copy.rank = user.rank;
		copy.loginType = user.loginType;
		return copy;
	}
}
