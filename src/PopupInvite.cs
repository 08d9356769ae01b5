/*
 * A Unity popup that lists social friends to invite and shows a progress gauge of counted invites.
 * Start restores the saved count and redraws the gauge. ActionLoad runs CoLoadList, which fetches
 * the invite list from the server only when no count is saved, then queues friends not yet invited
 * ahead of recently invited ones in _friendList and _friendTime. Update creates grid rows from
 * that queue as the grid scrolls, and RemoveItem pulls the next queued friend when a row goes.
 * Per-friend timestamps live in SaveManager under "Invite_n"+sno or "Invite_"+sno.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PokopangProtocols;

public class PopupInvite : PopupBase
{


	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it points at the most recently awakened popup.
	/// </summary>
	public static PopupInvite	instance;
	public UILabel				_description;
	public UILabel				_itemDescription;
	public Transform			_gridTransform;
	UIScrollView				dragPanel;
	public GameObject			_item;
	public GameObject			_yellowBg;
	public GameObject			_helpItem;
	public UIGrid				_grid;
	public UILabel				_title;
	public GameObject			_noBg;
	/// <summary>
	/// Parallel to _friendTime: index i of each list belongs to the same friend, and AddItem
	/// removes the front of both together, so they must be kept the same length.
	/// </summary>
	List<UserProfile>			_friendList = new List<UserProfile>();
	List<int>					_friendTime = new List<int>();

	public UISlider				_slide;
	public UILabel				_slideText;
	public UISprite				giftBox;
	public UILabel[]			_textComplete;
	[NonSerialized]
	public int					inviteCount;


	/// <summary>
	/// Highest row index Update has already filled from the scroll position; rows are only added
	/// when the computed index exceeds it.
	/// </summary>
	int							_showItemCount;


	/// <summary>
	/// Rows kept inactive; RemoveItem turns them on around Reposition, and Update turns on and
	/// drops any whose world y enters the -1.9 to 1.9 band.
	/// </summary>
	public HashSet<GameObject> _itemHideSet = new HashSet<GameObject>();

		
	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}
	

	void Start()
	{
		_slide.value  = 0f;
		_title.text = LanguagePack.GetString("InviteTitle");
		_yellowBg.SetActive(false);
		_helpItem.SetActive(false);
		_description.gameObject.SetActive(false);
		PopupBaseStart(false);
		dragPanel = _grid.transform.parent.GetComponent<UIScrollView>();
		_itemDescription.text = Global.instance.GetString( EString.eInvite_Comment );
		
		// Without a saved count the gauge stays at 0 here; CoLoadList fetches the count and
		// refreshes afterwards.
		if( SaveManager.HasKey("Invite_List_n")  )
		{
			inviteCount = SaveManager.GetInt("Invite_List_n");
			Reflesh();
		}
	}



	/// <summary>
	/// Picks a gauge tier of ten by count, e.g. 25 shows "(25/30)" with the slider at 0.833, and 40
	/// or more shows the end text with a full slider. Each _textComplete[k] is on when the count
	/// reaches 10*(k+1), so the array needs four entries. A negative count leaves the gauge
	/// unchanged.
	/// </summary>
	public void Reflesh()
	{
		if(inviteCount >= 30)
		{
			if(inviteCount < 40)
			{

				string str = Global.instance.GetString(EString.eInviteGauge);
				str = str.Replace("[0]", "(" + inviteCount.ToString()+"/40)" );

				_slideText.text = str;
				_slide.value = inviteCount / 40.0f;
			}else
			{
				_slideText.text = Global.instance.GetString(EString.eInviteGaugeEnd);
				_slide.value = 1.0f;
			}
		}else if(inviteCount >= 20)
		{ 
			string str = Global.instance.GetString(EString.eInviteGauge);
			str = str.Replace("[0]", "(" + inviteCount.ToString()+"/30)" );
			_slideText.text = str;
			_slide.value = inviteCount / 30.0f;
		}else if(inviteCount >= 10)
		{ 
			string str = Global.instance.GetString(EString.eInviteGauge);
			str = str.Replace("[0]", "(" + inviteCount.ToString()+"/20)" );
			_slideText.text = str;
			_slide.value = inviteCount / 20.0f;
		}else if(inviteCount >= 0)
		{ 
			string str = Global.instance.GetString(EString.eInviteGauge);
			str = str.Replace("[0]", "(" + inviteCount.ToString()+"/10)" );
			_slideText.text = str;
			_slide.value = inviteCount / 10.0f;
		}
		if(inviteCount >= 10)
		{
			_textComplete[0].gameObject.SetActive(true);
		}else
		{
			_textComplete[0].gameObject.SetActive(false);
		}
		if(inviteCount >= 20)
		{
			_textComplete[1].gameObject.SetActive(true);
		}else
		{
			_textComplete[1].gameObject.SetActive(false);
		}
		if(inviteCount >= 30)
		{
			_textComplete[2].gameObject.SetActive(true);
		}else
		{
			_textComplete[2].gameObject.SetActive(false);
		}
		if(inviteCount >= 40)
		{
			_textComplete[3].gameObject.SetActive(true);
		}else
		{
			_textComplete[3].gameObject.SetActive(false);
		}
		
		if( ViewRank._instance != null )
		{
			ViewRank._instance.RefleshEventState();
		}
	}

	void SetStateEmpty()
	{
		Destroy(_helpItem);
		_yellowBg.SetActive(false);
		_description.gameObject.SetActive(true);

		_description.text = Global.instance.GetString( EString.eInvite_NoFriend );
		_noBg.SetActive(true);
	}

	void ActionLoad()
	{
		StartCoroutine( CoLoadList() );

		if(ViewRank._instance != null)
		{
			// Moves the rank view out of sight while the popup is open; BtnClose puts it back at x
			// 0.
			ViewRank._instance.transform.localPosition = new Vector3(3000 , -38,0);
		}
	}

	/// <summary>
	/// Set by the response delegate; CoLoadList checks it once per frame to know the fetch
	/// finished.
	/// </summary>
	bool loadList=false;
	/// <summary>
	/// Each timestamp is raised to at least 1, so a stored value is never 0, which CoLoadList reads
	/// as never invited. A key is only written when the new time is later. Entries with flag 1 are
	/// counted, and that count replaces the saved total. in_result is not checked here.
	/// </summary>
	IEnumerator GetInvtdFrndsResponseDelegate (int in_result, string in_data)
	{
		GetInvtdFrndsResponse		invitelist = PokopangJsonWrapper.Deserialize<GetInvtdFrndsResponse>(in_data);
		int count_invite = 0;
		foreach (Protocol_GetInviteList_ mid in invitelist.data)
		{
			int		ts = Mathf.Max( mid.ts, 1 );
			if( mid.flag == 1 )
			{
				int		time = SaveManager.GetInt("Invite_n"+mid.fsno, 0);
				if( ts > time )
				{
					SaveManager.SetInt("Invite_n"+mid.fsno, ts);
				}
				count_invite++;
			}else
			{
				int time = SaveManager.GetInt("Invite_"+mid.fsno, 0);
				if( ts > time )
				{
					SaveManager.SetInt("Invite_"+mid.fsno, ts);
				}
			}
		}
		loadList = true;
		SaveManager.SetInt("Invite_List_n", count_invite);
		inviteCount = count_invite;
		SaveManager.Save();
		yield return null;
	}

	IEnumerator CoLoadList()
	{
		bool needReflesh = false;
		if(!SaveManager.HasKey("Invite_List_n"))
		{
			Dictionary<string, object>	dic = new Dictionary<string, object>();
			CommandManager.instance.AddCommand( "friends/getInvtdFrnds.privilix", dic, GetInvtdFrndsResponseDelegate, true, null, null );
			while( true )
			{
				if( loadList )
					break;
				yield return null;
			}
			needReflesh = true;
		}
		
		List<UserProfile> friendList_New			= new List<UserProfile>();
		List<int> friendTime_New					= new List<int>();
		List<UserProfile> friendList_Invited		= new List<UserProfile>();
		List<int> friendTime_Invited				= new List<int>();
		
		if( DataManager.instance.socialFriendList.Count > 0 )
		{
			foreach( UserProfile fr in DataManager.instance.socialFriendList)
			{
				// When both keys exist the plain key is deleted, so the "Invite_n" timestamp is
				// the one used from then on.
				bool haveN =  SaveManager.HasKey("Invite_n"+fr.sno);
				if( haveN && SaveManager.HasKey("Invite_"+fr.sno) )
				{
					SaveManager.DeleteKey("Invite_"+fr.sno);	
				}
				
				
				int	time = 0;
				if( haveN )
				{
					time = SaveManager.GetInt("Invite_n"+fr.sno, 0);
				}else
				{
					time = SaveManager.GetInt("Invite_"+fr.sno, 0);
				}
				
				// A friend is listed as new if never stored or if the delay has passed; with time
				// 1000 and a delay of 60, a current time of 1061 makes them new while 1060 keeps
				// them in the invited group.
				if ( time == 0 || time + InviteItem.GetInviteDelay() < Global.GetTime() )
				{
					friendTime_New.Add( time);
					friendList_New.Add( fr);
				}else
				{
					friendTime_Invited.Add(time);
					friendList_Invited.Add(fr);
				}
			}
		}
		
		// New friends are appended before invited ones; both list pairs were filled in the same
		// order, so the parallel lists stay aligned.
		foreach( int fr in friendTime_New)
		{
			_friendTime.Add( fr);
		}
		
		foreach( UserProfile fr in friendList_New)
		{
			_friendList.Add( fr);
		}
		
		foreach( int fr in friendTime_Invited)
		{
			_friendTime.Add( fr);
		}
		
		foreach( UserProfile fr in friendList_Invited)
		{
			_friendList.Add( fr);
		}

		friendTime_New.Clear();
		friendList_New.Clear();
		friendTime_Invited.Clear();
		friendList_Invited.Clear();

		if( needReflesh )
		{
			Reflesh();
		}
		
		// Only the help row and backgrounds are shown here; friend rows are created later by
		// Update.
		if( _friendList.Count > 0 )
		{
			_helpItem.SetActive( true );
			_yellowBg.SetActive( true );
			_noBg.SetActive(false);
			_grid.Reposition();
		}else
		{
			SetStateEmpty();
		}
		yield return null;
	} 


	/// <summary>
	/// Same storing and counting as GetInvtdFrndsResponseDelegate, but only when in_result is 1 and
	/// for the Protocol_GetInviteList response type.
	/// </summary>
	IEnumerator CommandDelegate_InviteList (int in_result, string in_data)
	{
		if( in_result == 1 )
		{
			Protocol_GetInviteList invitelist = PokopangJsonWrapper.Deserialize<Protocol_GetInviteList>(in_data);
			
			int count_invite = 0;
			foreach (Protocol_GetInviteList_ mid in invitelist.data)
			{
				
				int		ts = Mathf.Max( mid.ts, 1 );
				if( mid.flag == 1 )
				{
					int		time = SaveManager.GetInt("Invite_n"+mid.fsno, 0);
					if( ts > time )
					{
						SaveManager.SetInt("Invite_n"+mid.fsno, ts);
					}
					count_invite++;
				}else
				{
					int time = SaveManager.GetInt("Invite_"+mid.fsno, 0);
					if( ts > time )
					{
						SaveManager.SetInt("Invite_"+mid.fsno, ts);
					}
				}
				
			}
			
			loadList = true;
			
			SaveManager.SetInt("Invite_List_n", count_invite);
			inviteCount = count_invite;
			
			SaveManager.Save();
		}
		yield return null;
	}
	
	


	public void RemoveItem(GameObject in_item)
	{
		//다 킨다.
		foreach( GameObject temp in _itemHideSet)
		{
			temp.SetActive(true);
		}
				
		// Destroyed immediately so Reposition and the childCount check below no longer include it.
		DestroyImmediate(in_item);
		_grid.Reposition();
		
		//다시 끈다.
		foreach( GameObject temp in _itemHideSet)
		{
			temp.SetActive(false);
		}
		
		if( _friendList.Count > 0 )
		{
			AddItem();
		}else
		{
			//스크롤 한번 움직여줬지 하는짓
			dragPanel.Scroll(-0.005f);
		}
		
		// One or no child left in the grid means no friend rows remain, so the empty state is
		// shown.
		if( _grid.transform.childCount <= 1 )
		{
			SetStateEmpty();
		}
	}

	void AddItem()
	{

		// Takes the friend at the front of the queue; callers must check that _friendList is not
		// empty. The row is placed 120 units per existing row below the top, e.g. with three
		// children after adding, at y -240.
		GameObject item = NGUITools.AddChild(_grid.gameObject, _item );
		InviteItem		sItem = item.GetComponent<InviteItem>();
		sItem._nickName.text = _friendList[0].nickName;
		sItem._url = _friendList[0]._photoURL;
		sItem._user = _friendList[0];
		item.transform.localPosition = Vector3.down * 120 * (_grid.transform.childCount - 1);
		sItem._sendTimer = _friendTime[0];
		
		_friendList.RemoveAt(0); 
		_friendTime.RemoveAt(0); 
	}

	void Update()
	{

		if( _friendList.Count > 0 )
		{
			// Rows needed for the current scroll plus four ahead, e.g. a grid y of 250 gives
			// ceil(2.08) + 4 = 7.
			int	index = Mathf.CeilToInt( _gridTransform.localPosition.y / 120 ) + 4;
			
			if( index > _showItemCount )
			{
				for( int i = 0; i< index - _showItemCount; i++)
				{
					if( _friendList.Count > 0 )
					{
						AddItem();
					}
				}
				
				_showItemCount = index;
			}
		}
		
		// Matches are gathered first because removing from the HashSet while iterating it would
		// throw.
		List<GameObject>		findSet = new List<GameObject>();
		foreach( GameObject go in _itemHideSet )
		{
			if( go.transform.position.y <= 1.9f)
			{
				if( go.transform.position.y >= -1.9f)
				{
					findSet.Add(go);
				}
			}
		}
		
		foreach( GameObject go in findSet)
		{
			_itemHideSet.Remove( go );
			go.SetActive(true);
		}
	}

	void BtnClose()
	{
		// Closing is ignored while an animal detail popup is open.
		if( PopupAnimalDetail._instance != null )
			return;

		if(ViewRank._instance != null)
		{
			ViewRank._instance.transform.localPosition = new Vector3(0 , -38,0);
		}
		PopupBaseDestroy(false );
	}

}
