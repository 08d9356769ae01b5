/*
 * Shows a gift message box that is filled from a server list and drawn lazily. The list response
 * is copied into two lists of shared message objects: one holds every message, and the other is a
 * queue of messages still waiting for a grid row. Update creates rows from that queue as the grid
 * scrolls, and RemoveItem pulls in one more row each time a row is removed. Accepting all clovers
 * goes through a confirmation popup and a coroutine that waits on a flag set by the server
 * callback. The coroutine then drops the accepted clovers and rebuilds both lists from what
 * remains.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PokopangProtocols;

public class PopupGift : PopupBase
{
	public static PopupGift instance;

	public UILabel _description;
	public UILabel _helpText;
	public Transform _gridTransform;

	public GameObject _noBg;
	public UIGrid _grid;
	public GameObject _item;

	public GameObject _butGetAll;
	public GameObject _bgHelp;
	public GameObject _bgYellow;

	public bool _isTestCheck = false;

	/// <summary>
	/// Messages with no row yet; AddItem always takes index 0 and then removes it.
	/// </summary>
	private List<Protocol_Message> _cloverList = new List<Protocol_Message>();
	/// <summary>
	/// Every loaded message, in row-creation order; AddItem writes each new row into the entry at
	/// _itemCount.
	/// </summary>
	private List<Protocol_Message> _cloverListAll = new List<Protocol_Message>();
	/// <summary>
	/// The number of rows Update has already asked for, which rises as the grid scrolls.
	/// </summary>
	private int _showItemCount = 0;
	/// <summary>
	/// Index of the next message in _cloverListAll to get a row, also used for the row name.
	/// </summary>
	private int _itemCount = 0;

	/// <summary>
	/// Last server response; RemoveItem, SetStateEmpty and the accept-all coroutine edit its data
	/// list in place.
	/// </summary>
	private Protocol_MessageList sCloverList = null;

	/// <summary>
	/// Senders already handled during one accept-all run, so each sender is considered once.
	/// </summary>
	private HashSet<string> _pushMessages = new HashSet<string>();

	private UIScrollView dragPanel;

	//hide 용 hashSet
	public HashSet<GameObject> _itemHideSet = new HashSet<GameObject>();

	public UILabel _title;
	public UILabel _btnAcceptAllCloverText;

	/// <summary>
	/// Sender ids collected during one accept-all run, capped at 50 by the callback.
	/// </summary>
	List<string> AllreceiverMidList = new List<string>();

	void Awake()
	{
		instance = this;
		_noBg.SetActive(false);
	}

	void OnDestroy()
	{
		instance = null;
	}


	void Start()
	{
		_title.text = LanguagePack.GetString("MessageTitle");
		_btnAcceptAllCloverText.text = LanguagePack.GetString("AcceptAllClover");

		_helpText.text = Global.instance.GetString(EString.eGift_Help);
		_description.gameObject.SetActive(false);
		// The grid's parent scroll view; small Scroll calls on it nudge the list after rows
		// vanish.
		dragPanel = _grid.transform.parent.GetComponent<UIScrollView>();

		transform.localPosition = new Vector3(0, 0, 600);
		PopupBaseStart();
		_bgYellow.SetActive(false);
		_butGetAll.SetActive(false);
		_bgHelp.SetActive(false);
		_helpText.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows loading and requests the list; the response handler hides loading again. The ranking
	/// view is moved to x 3000 here, and BtnClose moves it back to x 0.
	/// </summary>
	void ActionLoad()
	{
		DataManager.instance.ShowLoading();

		var dic = new Dictionary<string, object>();
		CommandManager.instance.AddCommand("message/getMsgBoxList.privilix", dic, this.GetMsgBoxListResponseResult);

		if( ViewRank._instance != null )
		{
			ViewRank._instance.transform.localPosition = new Vector3(3000, -38, 0);
		}
	}

	/// <summary>
	/// A null response, a null list and an empty list all count as empty and show the no-gift text.
	/// Otherwise the accept-all button and help are shown.
	/// </summary>
	void RefreshUI()
	{
		if( sCloverList == null || sCloverList.data == null || sCloverList.data.Count == 0 )
		{
			_description.gameObject.SetActive(true);
			_description.text = Global.instance.GetString(EString.eGift_No);
			_noBg.SetActive(true);
			_bgYellow.SetActive(false);
			_butGetAll.SetActive(false);
			_bgHelp.SetActive(false);
			_helpText.gameObject.SetActive(false);
		}
		else
		{
			_noBg.SetActive(false);
			_bgYellow.SetActive(true);
			_butGetAll.SetActive(true);
			_bgHelp.SetActive(true);
			_helpText.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// The same message object goes into both lists, so removal by reference later affects both.
	/// The message count is updated only when the list is non-empty, but RefreshUI and HideLoading
	/// always run.
	/// </summary>
	IEnumerator GetMsgBoxListResponseResult(int in_result, string in_data)
	{
		sCloverList = PokopangJsonWrapper.Deserialize<Protocol_MessageList>(in_data);

		if( sCloverList.data != null && sCloverList.data.Count > 0 )
		{
			foreach ( Protocol_Message clover in sCloverList.data )
			{
				// Copies the reward's text and count onto the message itself.
				if( clover.reward != null )
				{
					clover.message = clover.reward.message;
					clover.value = clover.reward.count;
				}

				if( clover.fsno != null )
				{
					clover._user = GetUserProfile(clover.fsno);
				}
				_cloverListAll.Add(clover);
				_cloverList.Add(clover);
			}
			Global._messagCount = sCloverList.data.Count;
		}

		RefreshUI();

		DataManager.instance.HideLoading();

		yield return null;
	}

	/// <summary>
	/// Searches game friends before social friends and returns the first sno match, or null.
	/// </summary>
	private UserProfile GetUserProfile(string fsno)
	{
		foreach (UserProfile fr in DataManager.instance.gameFriendList)
		{
			if ( fr.sno == fsno )
				{
					return fr;
				}
		}

		foreach (UserProfile fr in DataManager.instance.socialFriendList)
		{
			if ( fr.sno == fsno )
				{
					return fr;
				}
		}
		return null;
	}

	/// <summary>
	/// Hidden rows are reactivated so Reposition lays them out with the others, then hidden again.
	/// If messages still wait for rows, _itemCount drops by one because _cloverListAll has shrunk.
	/// Example: after 7 rows, the next unbuilt message moves from index 7 to 6. One new row then
	/// keeps the visible count steady.
	/// </summary>
	public void RemoveItem(MessageItem in_item)
	{
		foreach( GameObject item in _itemHideSet )
		{
			item.SetActive(true);
		}

		// The message is removed from sCloverList as well; the empty check below relies on
		// _cloverListAll.
		sCloverList.data.Remove(in_item._data);

		_cloverListAll.Remove(in_item._data);
		DestroyImmediate(in_item.gameObject);
		_grid.Reposition();

		foreach (GameObject item in _itemHideSet)
		{
			item.SetActive(false);
		}

		if (_cloverList.Count > 0)
		{
			_itemCount--;
			AddItem();
		}
		else
		{
			dragPanel.Scroll(-0.005f);
		}

		if( _cloverListAll.Count <= 0 ) 
		{
			SetStateEmpty();
		}
	}

	private bool IsClover(Pokopang.MessageItemType type)
	{
		if ( type.Equals(Pokopang.MessageItemType.Clover) )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// True only for clover requests, which accept-all skips.
	/// </summary>
	private bool IsCloverRequest(Pokopang.MessageItemType type, Pokopang.DetailMessageType msgType)
	{
		if ( type.Equals(Pokopang.MessageItemType.Clover) && msgType.Equals(Pokopang.DetailMessageType.REQ_CLOVER) )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// REQ_DIAMOND is labelled OK; every other case is labelled Accept. Only GIFT_DIAMOND_FP uses
	/// the FP icon.
	/// </summary>
	private void SetItemUIToGem(MessageItem item, Pokopang.DetailMessageType messageType)
	{
		switch(messageType)
		{
		case Pokopang.DetailMessageType.GIFT_DIAMOND:
			item._btnSprite.spriteName = "nemo2";
			item._btnNameText.text = LanguagePack.GetString("AcceptMessage");
			item._btnState.spriteName = "gift_gem";
			break;
		case Pokopang.DetailMessageType.GIFT_DIAMOND_FP:
			item._btnSprite.spriteName = "nemo2";
			item._btnNameText.text = LanguagePack.GetString("AcceptMessage");
			item._btnState.spriteName = "gift_fp";
			break;
		case Pokopang.DetailMessageType.REQ_DIAMOND:
			item._btnSprite.spriteName = "nemo2";
			item._btnNameText.text = LanguagePack.GetString("OKMessage");
			item._btnState.spriteName = "gift_gem";
			break;
		default:
			item._btnSprite.spriteName = "nemo2";
			item._btnNameText.text = LanguagePack.GetString("AcceptMessage");
			item._btnState.spriteName = "gift_gem";
			break;
		}
	}

	private void SetItemUIToClover(MessageItem item, Pokopang.DetailMessageType messageType)
	{
		// Negated LeftTime of the message timestamp; GIFT_CLOVER messages with this value at most
		// 3600 get the nemo3 style.
		int time = -Global.LeftTime(item._data.ts);
		if (messageType.Equals(Pokopang.DetailMessageType.REQ_CLOVER) )
		{
			item._btnSprite.spriteName = "nemo2";
			item._btnState.spriteName = "sendIcon";
			item._btnNameText.text = LanguagePack.GetString("SendMessage");
		}
		else if (messageType.Equals(Pokopang.DetailMessageType.GIFT_CLOVER) && time <= 3600)
		{
			item._btnSprite.spriteName = "nemo3";
			item._btnState.spriteName = "acceptCloverIcon";
			item._btnNameText.text = LanguagePack.GetString("AcceptMessage");
			// Only this branch sets an outline color on the label.
			item._btnNameText.effectColor = new Color(0.600f, 0.447f, 0.000f, 1.000f);
		}
		else
		{
			item._btnSprite.spriteName = "nemo2";
			item._btnNameText.text = LanguagePack.GetString("AcceptMessage");
			item._btnState.spriteName = "gift_clover";
		}
	}

	/// <summary>
	/// Needs at least one queued message with a non-null reward, and _itemCount must index
	/// _cloverListAll. The row name is the zero-padded index, so 5 becomes "005".
	/// </summary>
	private void AddItem()
	{
		MessageItem item = NGUITools.AddChild(_grid.gameObject, _item).GetComponent<MessageItem>();
		_cloverListAll[_itemCount]._item = item;
		item.name = string.Format("{0:D3}", _itemCount);
		_itemCount++;

		item._data = _cloverList[0];
		
		var type = (Pokopang.MessageItemType)item._data.reward.type;
		var messageType = (Pokopang.DetailMessageType)(item._data.reward.msgType);
		var extra = item._data.reward.extra;

		if( item._data._user != null )
		{
			item._user = item._data._user;
		}
		
		MyDebugLogger.Log("[MessageItemType] name: "+item.name+", type: "+type+", messageType: "+messageType + ", extra : "+extra );

		switch (type)
		{
		case Pokopang.MessageItemType.Gem:
			SetItemUIToGem(item, messageType);
			break;
		case Pokopang.MessageItemType.Cafe:
			item._btnSprite.spriteName = "nemo2";
			item._btnNameText.text = LanguagePack.GetString("MoreInfoMessage");
			break;
		case Pokopang.MessageItemType.BronzeAnimalTicket:
		case Pokopang.MessageItemType.SilverAnimalTicket:
		case Pokopang.MessageItemType.GoldAnimalTicket:
		case Pokopang.MessageItemType.PlatinumAnimalTicket:
		case Pokopang.MessageItemType.Animal:
			item._btnSprite.spriteName = "nemo2";
			item._btnNameText.text = LanguagePack.GetString("SummonMessage");
			item._btnState.spriteName = "animalGift";
			break;
		case Pokopang.MessageItemType.Cherry:
			item._btnSprite.spriteName = "nemo2";
			item._btnNameText.text = LanguagePack.GetString("AcceptMessage"); ;
			item._btnState.spriteName = "gift_cherry";
			break;
		case Pokopang.MessageItemType.FP:
			item._btnSprite.spriteName = "nemo2";
			item._btnNameText.text = LanguagePack.GetString("AcceptMessage");
			item._btnState.spriteName = "gift_fp";
			break;
		case Pokopang.MessageItemType.Item:
			item._btnSprite.spriteName = "nemo2";
			item._btnNameText.text = LanguagePack.GetString("AcceptMessage");
			item._btnState.spriteName = "gift_item";
			break;
		case Pokopang.MessageItemType.Clover:
			SetItemUIToClover(item, messageType);
			break;
		default:
			item._btnSprite.spriteName = "nemo2";
			item._btnNameText.text = LanguagePack.GetString("AcceptMessage");
			item._btnState.spriteName = "gift_item";
			break;
		}


		item._btnState.MakePixelPerfect();
		item._btnSprite.MakePixelPerfect();
		item._nickName.text = item._data.reward.message;
		item._time = -Global.LeftTime(item._data.ts);
		// Each row sits 120 units below the previous one; with three children the new row goes to
		// y -240.
		item.transform.localPosition = Vector3.down * 120 * (_grid.transform.childCount - 1);

		_cloverList.RemoveAt(0);
	}

	/// <summary>
	/// Keeps about six rows beyond the scrolled offset. Example: grid y 250 gives ceil(2.08) + 6 =
	/// 9, so with 6 rows shown up to 3 more are added.
	/// </summary>
	void Update()
	{
		if (_cloverList.Count > 0)
		{
			int count = Mathf.CeilToInt(_gridTransform.localPosition.y / 120f) + 6;
			if ( count > _showItemCount )
			{
				for ( int i = 0; i < (count - _showItemCount); i++)
				{
					if ( _cloverList.Count > 0 )
						AddItem();
				}
				_showItemCount = count;
			}
		}

		// Matches are removed afterwards because a HashSet cannot change while it is being
		// enumerated.
		List<GameObject> remove = new List<GameObject>();
		foreach( GameObject item in _itemHideSet )
		{
			if( item.transform.position.y <= 1.9f && item.transform.position.y >= -1.9f )
				remove.Add(item);
		}

		foreach( GameObject item in remove )
		{
			_itemHideSet.Remove(item);
			item.SetActive(true);
		}
	}

	void BtnClose()
	{
		if( ViewRank._instance != null )
		{
			ViewRank._instance.transform.localPosition = new Vector3(0, -38, 0);
		}

		PopupBaseDestroy();
	}

	/// <summary>
	/// Counts clover gifts, excluding clover requests. With none it shows an info box. Otherwise a
	/// confirmation popup calls MessageBoxGetAll on this object by name when the user confirms.
	/// </summary>
	void BtnGetAll()
	{
		int cloverCount = 0;
		for (int i = sCloverList.data.Count; i > 0; i--)
		{
			var data = sCloverList.data[i - 1];
			if (IsClover((Pokopang.MessageItemType)data.reward.type) && !IsCloverRequest((Pokopang.MessageItemType)data.reward.type, (Pokopang.DetailMessageType)data.reward.msgType))
			{
				cloverCount++;
			}

		}

		if (cloverCount <= 0)
		{
			// 일단은 클로버 갯수만 세기
			TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eMessageGiftEmptyClover), BoxType.eAllText_OK);
		}
		else
		{
			var popup = TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eMessageBox_MessageAllGet), BoxType.eImageText_OK, SpriteType.Clover.ToString());
			popup.receiveObj = this.gameObject;
			popup.functionYes = "MessageBoxGetAll";
		}
	}

	void MessageBoxGetAll()
	{
		// Runs the accept-all flow only when at least one message was counted.
		if( Global._messagCount > 0 )
		{
			StartCoroutine( CoAllMessageGetNew() );
		}
	}

	/// <summary>
	/// Clearing the data list makes RefreshUI take its empty branch.
	/// </summary>
	void SetStateEmpty()
	{
		sCloverList.data.Clear();
		RefreshUI();
	}
	
	/// <summary>
	/// Set by RecvAllCloverResponseResult on every result, so the coroutine waiting on it always
	/// resumes.
	/// </summary>
	bool finishGet = false;
	IEnumerator CoAllMessageGetNew()
	{

		AllreceiverMidList.Clear();
		_pushMessages.Clear();
		finishGet = false;



		Dictionary<string, object> dic = new Dictionary<string, object>();


		CommandManager.instance.AddCommand("message/recvAllClover.privilix", dic, this.RecvAllCloverResponseResult);

		// Waits for the server callback to set finishGet. That flag is cleared before the request
		// is sent.
		while(true)
		{
			if( finishGet ) break;

			yield return null;
		}

		if( AllreceiverMidList.Count > 0 )
		{
			EString em = EString.eLineMessage_SendClover_vFP;

			string _message = Global.instance.GetString(em);
			_message = _message.Replace("[0]", DataManager.instance.userProfile.nickName);
		}

		// Waits until the result popup is closed before changing the list.
		TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eMessageBox_GiftAcceptAll), BoxType.eAllText_OK);

		while (true)
		{
			if (PopupMessage.instance == null)
				break;
			yield return null;
		}

		// Walks backwards so RemoveAt never shifts an index not yet visited.
		for (int i = sCloverList.data.Count; i > 0; i--)
		{
			var data = sCloverList.data[i - 1];
			if (IsClover((Pokopang.MessageItemType)data.reward.type) && !IsCloverRequest((Pokopang.MessageItemType)data.reward.type, (Pokopang.DetailMessageType)data.reward.msgType))
			{
				sCloverList.data.RemoveAt(i - 1);
			}
		}
		dragPanel.Scroll(-0.005f);

		// Destroys every row and clears all state, then re-queues the remaining messages with
		// freshly looked-up friend profiles. Update recreates the rows from index 0.
		if (sCloverList.data.Count > 0)
		{
			foreach (Protocol_Message clover in _cloverListAll)
			{
				if (clover._item != null && clover._item.gameObject != null)
				{
					GameObject.DestroyImmediate(clover._item.gameObject);
				}
			}

			_cloverListAll.Clear();
			_cloverList.Clear();
			_itemHideSet.Clear();

			Global._messagCount = 0;
			if (sCloverList.data.Count > 0)
			{
				_showItemCount = 0;
				_itemCount = 0;

				foreach (Protocol_Message clover in sCloverList.data)
				{
					clover._user = null;

					foreach (UserProfile fr in DataManager.instance.gameFriendList)
					{
						if (fr.sno == clover.fsno)
						{
							clover._user = fr;
							break;
						}
					}

					if (clover._user == null)
					{
						foreach (UserProfile fr in DataManager.instance.socialFriendList)
						{
							if (fr.sno == clover.fsno)
							{
								clover._user = fr;
								break;
							}
						}
					}

					_cloverListAll.Add(clover);
					_cloverList.Add(clover);
				}
				Global._messagCount = sCloverList.data.Count;
			}
			RefreshUI();
		}
		else
		{
			SetStateEmpty();
		}

		ViewRank._instance.RefleshCloverButtonState();
		
		yield return null;
	}

	/// <summary>
	/// On result 1, the clover and FP balances come from the response. With allMessageOldEnable
	/// set, each sender's stored timer is checked: if it has run out and the message value is at
	/// most 3600, the timer is stored as now plus 3600. A first-seen sender who can receive clovers
	/// is added while fewer than 50 are collected. All rows are then destroyed.
	/// </summary>
	IEnumerator RecvAllCloverResponseResult(int result, string response)
	{
		if (result == 1)
		{
			var output = PokopangJsonWrapper.Deserialize<PokopangProtocols.RecvAllCloverResponse>(response);
			Global.instance.CloverSet(output.balance.clover);
			Global._FPoint = output.balance.fp;

			for (int i=0; i<_cloverListAll.Count; i++)
			{
				Protocol_Message clover = _cloverListAll[i];
				
				if( Global.allMessageOldEnable )
				{
					int timer = SaveManager.GetInt("Clover_"+clover.fsno, 0 );
					int time = -Global.LeftTime(clover.ts);
					if (Global.LeftTime(timer) <= 0 && time <= 3600)
					{
						SaveManager.SetInt("Clover_"+clover.fsno, Global.GetTime() + 3600 );
						
						if( _pushMessages.Add(clover.fsno) && AllreceiverMidList.Count < 50 )
						{
							foreach( GameScoreInfo f in DataManager.instance.gameScoreList )
							{
								if( f.userProfile != null && f.userProfile.sno == clover.fsno )
								{
									if( f.receiveClover )
										AllreceiverMidList.Add(f.userProfile.sno);
									break;
								}
							}
						}
					}
				}
			}

			for (int i=0; i<_cloverListAll.Count; i++)
			{
				Protocol_Message clover = _cloverListAll[i];
				if (clover._item != null && clover._item.gameObject != null)
				{
					GameObject.DestroyImmediate(clover._item.gameObject);
				}
			}

			_itemHideSet.Clear();
			Global._messagCount = 0;
		}

		// !! 모든 클로버를 수락하여 메일함 갱신 
		finishGet = true;
		yield return null;
	}
}
