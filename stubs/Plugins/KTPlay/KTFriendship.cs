// Stand-in for KTFriendship of the KTPlay SDK: the friend list. The stand-in has no other players,
// so the list is always empty (never null).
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
		callback(KTPlay.Post((int)KTFriendShipCallbackParams.KTFriendshipEvent.kTFriendshipGetInfoDone, null, new ArrayList(), null));
	}
}
