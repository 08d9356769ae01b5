// Stand-in for KTFriendship of the KTPlay SDK: the friend list, the friends the host put in
// KTPlay.friends (empty at first, never null) but the signed-in user's own line ("me").
using System.Collections;
using UnityEngine;

public class KTFriendship {
	public delegate void Callback(string param);

	public class KTFriendShipCallbackParams {
		public enum KTFriendshipEvent {
			kTFriendshipGetInfoDone,
			kTFriendshipError,
		}

		public KTFriendshipEvent friendshipEventResult;
		public ArrayList friendList;
		public KTError playError;

		public KTFriendShipCallbackParams(string param) {
			KTPlay.Answer answer = KTPlay.Read(param);
			friendshipEventResult = (KTFriendshipEvent)answer.eventResult;
			friendList = answer.items;
			playError = answer.error;
		}
	}

	/// <summary>Answers kTFriendshipGetInfoDone with the friends (KTUser items).</summary>
	public static void FriendList(MonoBehaviour obj, Callback callback) {
		ArrayList items = new ArrayList();
		foreach (KTUser f in KTPlay.friends)
			if (f.userId != "me") items.Add(KTPlay.CopyUser(f));
		callback(KTPlay.Post((int)KTFriendShipCallbackParams.KTFriendshipEvent.kTFriendshipGetInfoDone, null, items, null));
	}
}
