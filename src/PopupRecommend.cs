/*
 * Lists game friends as recommend rows that are created lazily while scrolling. ActionLoad copies
 * DataManager.instance.gameFriendList into the pending queue _friendList, and Update builds rows
 * from the front of that queue as the grid scrolls down. RemoveItem deletes a row, re-lays out the
 * grid and refills it from the queue. Rows in _itemHideSet stay inactive until they come near the
 * visible area. Closing asks for confirmation first.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupRecommend : PopupBase
{
	static public PopupRecommend instance = null;
	public UILabel _description;
	public Transform _gridTransform;
	public GameObject _item;
	public UIGrid _grid;
	private int _showItemCount = 0;
	private UIScrollView dragPanel;
	List<UserProfile> _friendList = new List<UserProfile>();
	public HashSet<GameObject> _itemHideSet = new HashSet<GameObject>();
	
	public UILabel _title;
	public UILabel _textInfo;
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
		_textInfo.text = Global.instance.GetString(EString.eRecommendInfo);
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
		foreach (var user in DataManager.instance.gameFriendList)
		{
			_friendList.Add( user );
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
	}

	void SetStateEmpty()
	{
		_yellowBg.SetActive(false);
		_noBg.SetActive(true);
		_description.text = Global.instance.GetString(EString.eRequestNobody);
	}
	public void RemoveItem(GameObject in_item)
	{
		// Hidden rows are briefly reactivated around Reposition so they take part in the layout,
		// then hidden again.
		foreach( GameObject item in _itemHideSet )
		{
			item.SetActive(true);
		}
		
		// Immediate destruction makes the removed row drop out of childCount and Reposition right
		// away.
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
			// When no friend is queued, the panel gets a tiny scroll nudge instead of a new row.
			dragPanel.Scroll(-0.005f);
		}
		
		if ( _grid.transform.childCount <= 0 )
		{
			SetStateEmpty();
		}
	}
	
	void AddItem()
	{
		RecommendItem item = NGUITools.AddChild(_grid.gameObject, _item).GetComponent<RecommendItem>();
		item._nickName.text = _friendList[0].nickName;
		item._url = _friendList[0]._photoURL;
		item._user = _friendList[0];
		// Rows are stacked 120 units apart, using childCount minus 1 because the new row is
		// already counted; the third row lands at y -240.
		item.transform.localPosition = Vector3.down * 120f * (_grid.transform.childCount -1);
		
		_friendList.RemoveAt(0);
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		if (_friendList.Count > 0)
		{
			// Target row count is scroll rows plus 5, so a grid y of 250 gives ceil(2.08)=3, plus
			// 5, for 8; with 5 shown, up to 3 rows are added. _showItemCount stores the target
			// even if the queue runs out.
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
			// Hidden rows whose world y lies within -1.9 to 1.9 are collected first and shown
			// afterwards, because the set cannot change while it is being iterated.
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
	
	
	public void BtnCloseBy()
	{
		TopUIManager.instance.DestoryWindow(this.gameObject, false);
	}

	public void BtnClose()
	{
		PopupMessage popupMessage = TopUIManager.instance.OpenPopupMessage(
				"INFO", Global.instance.GetString(EString.eRecommend_Warning), BoxType.eAllText_OK, string.Empty, true, "Prefab/PopupMessage", true);
		popupMessage.receiveObj = gameObject;
		popupMessage.functionYes = "BtnCloseBy";
	}

	public static int selectIetm = 0;
}
