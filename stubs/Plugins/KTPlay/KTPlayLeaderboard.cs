// Stand-in for KTPlayLeaderboard of the KTPlay SDK: score reports and friend leaderboards, answered
// from the scores reported in this run (best per user and leaderboard id; empty at first, never
// null) or the best scores of the host's KTPlay.friends, the higher; last week's board is the host's
// KTPlay.lastWeek. In both the user id "me" is the signed-in user.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KTPlayLeaderboard {
	public delegate void Callback(string param);

	public class KTLeaderboardPaginator {
		public ArrayList items = new ArrayList();
	}

	public class KTLeaderboardCallbackParams {
		public enum KTLeaderboardEvent {
			kTLeaderboardGetFriendsLeaderboardDone,
			kTLeaderboardGetLastFriendLeaderboardDone,
			kTLeaderboardGetLeaderboardDone,
			kTLeaderboardReportScoreDone,
			kTLeaderboardError,
		}

		public KTLeaderboardEvent leaderboardEventResult;
		public KTLeaderboardPaginator friendLeaderboardPaginator;
		public KTLeaderboardPaginator lastFriendLeaderboardPaginator;
		public KTLeaderboardPaginator globalLeaderboardPaginator;
		public KTError playError;

		public KTLeaderboardCallbackParams(string param) {
			KTPlay.Answer answer = KTPlay.Read(param);
			leaderboardEventResult = (KTLeaderboardEvent)answer.eventResult;
			playError = answer.error;
			KTLeaderboardPaginator paginator = new KTLeaderboardPaginator();
			if (answer.items != null) {
				paginator.items = answer.items;
			}
			if (leaderboardEventResult == KTLeaderboardEvent.kTLeaderboardGetFriendsLeaderboardDone) {
				friendLeaderboardPaginator = paginator;
			} else if (leaderboardEventResult == KTLeaderboardEvent.kTLeaderboardGetLastFriendLeaderboardDone) {
				lastFriendLeaderboardPaginator = paginator;
			} else if (leaderboardEventResult == KTLeaderboardEvent.kTLeaderboardGetLeaderboardDone) {
				globalLeaderboardPaginator = paginator;
			}
		}
	}

	/// <summary>
	/// The friends' board (the signed-in user and friends), best score first, at most count rows
	/// (all when count is not above 0). startIndex -1 (around the player) reads from the top here.
	/// </summary>
	public static void FriendsLeaderboard(string leaderboardId, int startIndex, int count, MonoBehaviour obj, Callback callback) {
		ArrayList items = new ArrayList();
		Dictionary<string, long> board;
		if (!KTPlay.scores.TryGetValue(leaderboardId ?? "", out board)) board = new Dictionary<string, long>();
		{
			Dictionary<string, long> best = new Dictionary<string, long>(board);
			foreach (KTUser f in KTPlay.friends) {
				string id = KTPlay.IdOf(f.userId);
				if (!best.ContainsKey(id) || best[id] < f.score) best[id] = f.score;
			}
			List<KeyValuePair<string, long>> rows = new List<KeyValuePair<string, long>>(best);
			rows.Sort((a, b) => b.Value.CompareTo(a.Value));
			for (int i = 0; i < rows.Count && (count <= 0 || i < count); i++) {
				KTUser friend = KTPlay.friends.Find(f => f.userId == rows[i].Key);
				KTUser user = KTPlay.currentUser != null && KTPlay.currentUser.userId == rows[i].Key ? KTPlay.CopyUser(KTPlay.currentUser) : friend != null ? KTPlay.CopyUser(friend) : new KTUser();
				user.userId = rows[i].Key;
				user.score = rows[i].Value;
				user.rank = i + 1;
				items.Add(user);
			}
		}
		callback(KTPlay.Post((int)KTLeaderboardCallbackParams.KTLeaderboardEvent.kTLeaderboardGetFriendsLeaderboardDone, null, items, null));
	}

	public static void LastFriendsLeaderboard(string leaderboardId, int startIndex, int count, MonoBehaviour obj, Callback callback) {
		List<KTUser> rows = KTPlay.lastWeek.ConvertAll(KTPlay.CopyUser);
		foreach (KTUser row in rows) {
			// "me" is whoever is signed in now, with the nickname the service knows.
			if (row.userId == "me" && KTPlay.currentUser != null) row.nickname = KTPlay.currentUser.nickname;
			row.userId = KTPlay.IdOf(row.userId);
		}
		rows.Sort((a, b) => b.score.CompareTo(a.score));
		ArrayList items = new ArrayList();
		for (int i = 0; i < rows.Count && (count <= 0 || i < count); i++) {
			rows[i].rank = i + 1;
			items.Add(rows[i]);
		}
		callback(KTPlay.Post((int)KTLeaderboardCallbackParams.KTLeaderboardEvent.kTLeaderboardGetLastFriendLeaderboardDone, null, items, null));
	}

	/// <summary>Keeps the signed-in user's best score on the board; an error when nobody is signed in.</summary>
	public static void ReportScore(long score, string leaderboardId, MonoBehaviour obj, Callback callback) {
		KTUser user = KTPlay.currentUser;
		if (user == null) {
			callback(KTPlay.Post((int)KTLeaderboardCallbackParams.KTLeaderboardEvent.kTLeaderboardError, null, null, new KTError(1, "not signed in")));
			return;
		}
		Dictionary<string, long> board;
		if (!KTPlay.scores.TryGetValue(leaderboardId ?? "", out board)) {
			board = new Dictionary<string, long>();
			KTPlay.scores[leaderboardId ?? ""] = board;
		}
		long best;
		if (!board.TryGetValue(user.userId, out best) || score > best) {
			board[user.userId] = score;
		}
		callback(KTPlay.Post((int)KTLeaderboardCallbackParams.KTLeaderboardEvent.kTLeaderboardReportScoreDone, null, null, null));
	}
}
