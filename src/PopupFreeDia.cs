/*
 * Shows a scrolling list of game friends, splitting them into friends whose row button is enabled
 * and friends still on a stored timer, and creates rows lazily as the grid scrolls. ActionLoad
 * fills the pending queue _friendList with enabled friends first and timed friends after. Update
 * turns the head of that queue into rows through AddItem whenever the scroll offset asks for more.
 * RemoveItem destroys a row, re-lays the grid and tops it up from the same queue. Rows in
 * _itemHideSet stay inactive until they move back near the world origin.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupFreeDia : PopupBase {

	/// <summary>
	/// Friends not yet turned into rows. AddItem always consumes index 0, so the order here is the
	/// display order.
	/// </summary>
	private List<UserProfile> _friendList = new List<UserProfile>() ;
	public UILabel _description;
	public Transform _gridTransform;
	public GameObject _item;
	public UIGrid _grid;
	
	public HashSet<GameObject> _itemHideSet = new HashSet<GameObject>();
	
	/// <summary>
	/// Row count already requested by Update. It only grows.
	/// </summary>
	private int _showItemCount = 0;
	
	private UIScrollView dragPanel;
	
	public UILabel _title;
	
	public GameObject _yellowBg;
	public GameObject _noBg;
	
	public static PopupFreeDia instance = null;

	void Awake () {
		instance = this;
		_yellowBg.SetActive( false );
	}
	
	// Use this for initialization
	void Start () {
		_description.gameObject.SetActive( false );
		
		PopupBaseStart(false);
		
		dragPanel = _grid.transform.parent.GetComponent<UIScrollView>();
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	void ActionLoad()
	{
		List<UserProfile> yellow = new List<UserProfile>() ;
		List<UserProfile> gray = new List<UserProfile>() ;
		
		foreach( UserProfile p in DataManager.instance.gameFriendList )
		{
			// A missing key reads as 0 and marks the friend as available. Any other value is a
			// time checked through Global.LeftTime, and p.temp carries the outcome to AddItem.
			int oldTime = PlayerPrefs.GetInt( "RequestGem_" + p.sno, 0 );
			if( oldTime == 0 )
			{
				p.temp = true;
				yellow.Add( p );
			}	
			else
			{
				if( Global.LeftTime( oldTime ) > 0 )
				{
					p.temp = false;
					gray.Add( p );
				}
				else
				{
					// The timer has run out, so the key is removed and the next load reads 0
					// again.
					PlayerPrefs.DeleteKey( "RequestGem_" + p.sno );
					p.temp = true;
					yellow.Add( p );
				}
			}
		}
		
		foreach( UserProfile p in yellow )
		{
			_friendList.Add( p );	
		}
		
		foreach( UserProfile p in gray )
		{
			_friendList.Add( p );	
		}
		
		// Only re-lays the grid here, because rows are created later by Update.
		if( _friendList.Count > 0 )
		{
			_yellowBg.SetActive( true );
			_noBg.SetActive( false );
			_grid.Reposition();		
		}
		else
		{
			SetStateEmpty();	
		}
		
		// Moves the rank view far off to the side while the popup is open. BtnClose puts x back to
		// 0.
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
		// Hidden rows are switched on while Reposition runs so the grid lays them out, then hidden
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
		
		if( _friendList.Count > 0 )
		{
			AddItem();
		}
		else
		{
			dragPanel.Scroll(-0.005f) ;
		}
		
		// Counts children after the destroy, so removing the last row switches to the empty state.
		if( _grid.transform.childCount <= 0 )
		{
			SetStateEmpty();	
		}
	}
	

	private void AddItem()
	{
		FreeGiftItem comp = NGUITools.AddChild( _grid.gameObject, _item ).GetComponent<FreeGiftItem>();
		
		comp._nickName.text = _friendList[0].nickName;
		
		comp._url = _friendList[0]._photoURL;
		
		comp._user = _friendList[0];
		
		// Rows are stacked 120 units apart by child index. The third child (count 3) sits at y =
		// -240.
		comp.transform.localPosition = Vector3.down * 120.0f * (float)(_grid.transform.childCount - 1) ;
		
		if( !_friendList[0].temp )
		{
			comp._button.color = new Color( 0.6f, 0.6f, 0.6f );
			comp._button.collider.enabled = false;
		}
		
		_friendList.RemoveAt( 0 );	
	}
	
	void Update()
	{	
		if( _friendList.Count > 0 )
		{
			// Target row count is the scroll offset in rows plus a 5-row lead. For example, y =
			// 250 gives Ceil(2.08) = 3, so 8; with _showItemCount at 5, up to three rows are
			// added.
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
		
		List<GameObject> removeList = new List<GameObject>();
		// Matches are collected first and removed afterwards, because the set cannot change while
		// it is being enumerated.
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
}
