/*
 * Builds the clover-request friend list with the same lazy row loading as the recommend list.
 * ActionLoad queues only non-virtual friends whose last clover request is at least 3600 seconds
 * old, and rows for users whose temp flag is false get a greyed, disabled button. While the popup
 * is open, ViewRank is moved off to x 3000, and BtnClose puts it back at x 0. Removing a row
 * refills the grid from the queue, and an empty grid switches to the empty state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PopupRequest : PopupBase
{
	static public PopupRequest instance = null;
	public UILabel _description;
	public Transform _gridTransform;
	public GameObject _item;
	public UIGrid _grid;
	private int _showItemCount = 0;
	private UIScrollView dragPanel;
	List<UserProfile> _friendList = new List<UserProfile>();
	public HashSet<GameObject> _itemHideSet = new HashSet<GameObject>();
	
	public UILabel _title;
	public GameObject _yellowBg;
	public GameObject _noBg;
	
	void Awake()
	{
		instance = this;
		_yellowBg.SetActive(false);
	}
	
	// Use this for initialization
	void Start ()
	{
		_title.text = LanguagePack.GetString("RequestCloverTitle");
		_description.gameObject.SetActive(false);
		PopupBaseStart(false);
		dragPanel = _grid.transform.parent.GetComponent<UIScrollView>();
	}
	
	void OnDestroy ()
	{
		instance = null;
	}
	void ActionLoad()
	{
		// Ticks are 100-nanosecond units, so dividing by 10,000,000 gives seconds; the filter
		// below needs a gap of at least 3600 of these.
		long now = System.DateTime.Now.Ticks / 10000000;
		
		foreach (var user in DataManager.instance.gameFriendList)
		{
			if (user.isVirtualFriend == false && ((now - user.GetLastCloverRequestTime()) >= 3600))
			{
				_friendList.Add( user );
			}

			Debug.Log("fr.isVirtualFriend = " + user.isVirtualFriend);
			Debug.Log("now = " + now);
			Debug.Log("fr.GetLastCloverRequestTime() = " + user.GetLastCloverRequestTime());
		}

		if(_friendList.Count > 0)
		{
			_yellowBg.SetActive(true);
			_noBg.SetActive(false);
			_grid.Reposition();
		}else
		{
			SetStateEmpty();
		}
		
		if (ViewRank._instance != null)
		{
			ViewRank._instance.transform.localPosition = new Vector3(3000, -38, 0);
		}
	}
	
	void SetStateEmpty()
	{
		_yellowBg.SetActive(false);
		_noBg.SetActive(true);
		_description.text = Global.instance.GetString(EString.eRequestNobody);
		// Unlike the recommend popup, this also makes the empty-state description visible.
		_description.gameObject.SetActive(true);
	}
	
	void RemoveItem(GameObject in_item)
	{
		foreach( GameObject item in _itemHideSet )
		{
			item.SetActive(true);
		}
		
		// DestroyImmediate takes the row out of childCount at once, so the empty check below sees
		// the updated count.
		DestroyImmediate(in_item);
		_grid.Reposition();
		
		foreach( GameObject item in _itemHideSet )
		{
			item.SetActive(false);
		}

		if ( _friendList.Count > 0 )
		{
			AddItem();
		}
		else
		{
			dragPanel.Scroll(-0.005f);
		}
		
		if ( _grid.transform.childCount <= 0 )
		{
			SetStateEmpty();
		}
	}
	
	void AddItem()
	{
		Debug.Log("AddItem");
		
		RequestItem item = NGUITools.AddChild(_grid.gameObject, _item).GetComponent<RequestItem>();
		item._nickName.text = _friendList[0].nickName;
		item._url = _friendList[0]._photoURL;
		item._user = _friendList[0];
		item.transform.localPosition = Vector3.down * 120f * (_grid.transform.childCount -1);
		
		// A false temp flag greys out the row's button and disables its collider, so no request
		// can be sent from that row.
		if (_friendList[0].temp == false)
		{
			item._button.color = new Color(0.6f, 0.6f, 0.6f);
			item._button.collider.enabled = false;
		}
		_friendList.RemoveAt(0);
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		if (_friendList.Count > 0)
		{
			// The same window is used: the scrolled row count plus 5 rows.
			int childCount = (Mathf.CeilToInt(_gridTransform.localPosition.y / 120f) + 5);
			if ( childCount > _showItemCount)
			{
				for(int i=0; i<(childCount - _showItemCount); ++i)
				{
					if (_friendList.Count > 0)
					{
						AddItem();
					}
				}
				_showItemCount = childCount;
			}
		}
		
		List<GameObject> temp = new List<GameObject>();
		foreach( GameObject item in _itemHideSet )
		{
			if ( item.transform.position.y <= 1.9f )
			{
				if ( item.transform.position.y >= -1.9f )
				{
					temp.Add(item);
				}
			}
		}
		foreach( GameObject item in temp )
		{
			_itemHideSet.Remove(item);
			item.SetActive(true);
		}
	}
	
	void BtnClose()
	{
		if (ViewRank._instance != null)
		{
			// Undoes the off-screen move made in ActionLoad before the popup is destroyed.
			ViewRank._instance.transform.localPosition = new Vector3(0, -38, 0);
		}
		PopupBaseDestroy(false);
	}
}
