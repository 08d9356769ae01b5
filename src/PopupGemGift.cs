/*
 * Lists every game friend as a gift target in a lazily filled scroll grid and sends a gem gift to
 * the chosen one. ActionLoad queues all friends. Update and RemoveItem then create rows from the
 * head of that queue with the same 120-unit spacing and 5-row lead as the free gem popup. SendGift
 * starts a coroutine that posts the friend and the static selectIetm as the product.
 * CommandDelegate_Gift applies the reply: it updates the gem balance and notifies the friend. The
 * static first flag is raised in Start when the first-buy event is active and cleared on every
 * send.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupGemGift : PopupBase {

	private List<UserProfile> _friendList = new List<UserProfile>() ;
	public UILabel _description;
	public Transform _gridTransform;
	public GameObject _item;
	public UIGrid _grid;
	
	/// <summary>
	/// Rows hidden while off-screen. Update switches on, and drops, any row whose world y falls
	/// between -1.9 and 1.9.
	/// </summary>
	public HashSet<GameObject> _itemHideSet = new HashSet<GameObject>();
	
	private int _showItemCount = 0;
	
	private UIScrollView dragPanel;
	
	public UILabel _title;
	
	public UILabel _textInfo;
	
	public GameObject _yellowBg;
	public GameObject _noBg;
	
	public static PopupGemGift instance = null;
	/// <summary>
	/// Static product id read at send time, so it keeps its value across popup instances.
	/// </summary>
	public static int selectIetm;
	/// <summary>
	/// Start only ever sets this to true, and StartSendGift clears it.
	/// </summary>
	public static bool first = false;
	/// <summary>
	/// Kept so the reply handler knows which friend to notify.
	/// </summary>
	private UserProfile _giftUser;
	
	void Awake () {
		instance = this;
		_yellowBg.SetActive( false );
	}
	
	// Use this for initialization
	void Start () {
		
		_textInfo.text = Global.instance.GetString(EString.eGemPresentInfo);
		
		_description.gameObject.SetActive( false );
		
		PopupBaseStart(false);
		
		dragPanel = _grid.transform.parent.GetComponent<UIScrollView>();
		
		if(Global._eventFirstBuy)
			first = true;
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	void ActionLoad()
	{
		// No filtering is applied; every friend gets a row in list order.
		foreach( UserProfile p in DataManager.instance.gameFriendList )
		{
			_friendList.Add( p );	
		}
		
		if( _friendList.Count > 0 )
		{
			_yellowBg.SetActive( true );
			_noBg.SetActive( false );
			// Only re-lays the grid here, because rows are created later by Update.
			_grid.Reposition();		
		}
		else
		{
			SetStateEmpty();	
		}
		
		if( ViewRank._instance != null )
			ViewRank._instance.transform.localPosition = new Vector3( 3000.0f, -38.0f, 0.0f );	
	}
	
	void SetStateEmpty()
	{
		_yellowBg.SetActive( false );
		_noBg.SetActive( true );
		_description.text = Global.instance.GetString( EString.eRequestNobody );	
	}
	
	public void RemoveItem( GameObject in_item )
	{
		// Hidden rows are switched on while Reposition runs so they are laid out, then hidden
		// again.
		foreach( GameObject obj in _itemHideSet )
		{
			obj.SetActive( true );
		}
		
		DestroyImmediate( in_item );

		_grid.Reposition();
		
		foreach( GameObject obj in _itemHideSet )
		{
			obj.SetActive( false );
		}
		
		// Replaces the destroyed row with the next queued friend. When the queue is empty, the
		// panel is nudged instead.
		if( _friendList.Count > 0 )
		{
			AddItem();
		}
		else
		{
			dragPanel.Scroll(-0.005f) ;
		}

		if( _grid.transform.childCount <= 0 )
		{

			SetStateEmpty();	
		}
	}
	

	private void AddItem()
	{
		GemGiftItem comp = NGUITools.AddChild( _grid.gameObject, _item ).GetComponent<GemGiftItem>();
		
		comp._nickName.text = _friendList[0].nickName;
		
		comp._url = _friendList[0]._photoURL;
		
		comp._user = _friendList[0];
		
		// Rows are stacked 120 units apart by child index; for example, the second child sits at y
		// = -120.
		comp.transform.localPosition = Vector3.down * 120.0f * (float)(_grid.transform.childCount - 1) ;
		
		_friendList.RemoveAt( 0 );	
	}
	
	void Update()
	{	
		if( _friendList.Count > 0 )
		{
			// For example, y = 130 gives Ceil(1.08) = 2, so 7. With _showItemCount at 5, up to two
			// rows are added.
			int currentIndex = Mathf.CeilToInt( _gridTransform.localPosition.y / 120.0f ) + 5;
			
			if( currentIndex > _showItemCount )
			{
				for( int i = 0; i < currentIndex - _showItemCount; ++i )
				{
					if( _friendList.Count > 0 )
					{
						AddItem();
					}
				}
				_showItemCount = currentIndex;
			}
		}
		
		// Matches are collected first because the set cannot change while it is being enumerated.
		List<GameObject> removeList = new List<GameObject>();
		foreach( GameObject obj in _itemHideSet )
		{
			if( obj.transform.position.y <= 1.9f )
			{
				if( obj.transform.position.y >= -1.9f )
				{
					removeList.Add( obj );
				}
			}
			
		}
		
		foreach( GameObject obj in removeList )
		{
			_itemHideSet.Remove( obj );	
			obj.SetActive(true);
		}

	}
	
	void BtnClose()
	{
		if( ViewRank._instance != null )
			ViewRank._instance.transform.localPosition = new Vector3( 0.0f, -38.0f, 0.0f );
		
		PopupBaseDestroy(false);
	}
	
	private IEnumerator StartSendGift( UserProfile in_giftUser ) {
		_giftUser = in_giftUser;

		Dictionary<string, object> dic = new Dictionary<string, object>();

		// Both values are sent as strings by prefixing them with an empty string.
		dic.Add("fsno", string.Empty + _giftUser.sno);
		dic.Add("productId", string.Empty + selectIetm);

		// Cleared before the request goes out, whatever the result turns out to be.
		first = false;

		var expectedExceptionList = Global.MakeExceptionList( NetworkException.MsgTargetUserNotFound );
		CommandManager.instance.AddCommand("shop/sendDiamond.privilix", dic, CommandDelegate_Gift, true, expectedExceptionList, null);
		
		yield return null;
	}
	
	/// <summary>
	/// On success the gem count is replaced by the server balance. The friend is notified only when
	/// QuanelioPluginManager exists. A result of 0 shows a message only for error code 34, and
	/// other errors show nothing here.
	/// </summary>
	private IEnumerator CommandDelegate_Gift(int in_result, string in_data) {
		if( in_result == 1 ) {
			var data = PokopangJsonWrapper.Deserialize<Protocol_Jewelry>(in_data);
			// The balance is replaced with the server value, not incremented.
			Global._gemCount = data.jewel;
	
			if( QuanelioPluginManager.instance != null ) 
				TopUIManager.instance.SendCloverMsg( _giftUser.sno, "607", DataManager.instance.userProfile.nickName, null, EString.eMessageBox_SendCloverNoMessage );
		} else if (in_result == 0) {
			ResponseErrorMsg errMsg = PokopangJsonWrapper.Deserialize<ResponseErrorMsg>( in_data );
			if (errMsg.code == 34) {
				TopUIManager.instance.OpenPopupMessage("INFO", errMsg.message, BoxType.eImageText_OK, "ERROR", false, "Prefab/PopupMessage", true );
			}
		}
		yield return null;
	}
	
	public void SendGift( UserProfile in_giftUser ) {
		// Returns at once, because the request runs inside the coroutine.
		StartCoroutine( StartSendGift( in_giftUser ) );
	}
}
