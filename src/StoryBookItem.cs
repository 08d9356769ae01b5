using System;
using UnityEngine;

/// <summary>
/// One page of PopupStoryBook. The popup sets _page and _index and places the page; the page
/// shows its name, the level it needs, its price and reward, its pieces, and whether it is done,
/// the current page or still locked (Global._storyBookPage is the current page).
/// </summary>
public class StoryBookItem : MonoBehaviour
{
	public UILabel _title;
	public UILabel _condition;
	public UILabel _price;
	public UILabel _reward;
	public GameObject _lock;
	public GameObject _complete;
	/// <summary>
	/// Template of one piece: a label copied once per XML_Piece to the piece's position.
	/// </summary>
	public GameObject _piece;

	[NonSerialized]
	public XML_Page _page;
	[NonSerialized]
	public int _index;

	void Start()
	{
		_title.text = _page._name;
		_condition.text = "LV." + _page._level;
		_price.text = _page._price.ToString();
		_reward.text = "x" + _page._rewardc;

		bool done = _index < Global._storyBookPage;
		bool locked = _index > Global._storyBookPage || Global._level < _page._level;

		_complete.SetActive(done);
		_lock.SetActive(!done && locked);

		if (_page._piece != null)
		{
			foreach (XML_Piece piece in _page._piece)
			{
				GameObject go = NGUITools.AddChild(gameObject, _piece);
				go.transform.localPosition = new Vector3(piece._posX, piece._posY, piece._posZ);
				go.GetComponent<UILabel>().text = "x" + piece._count;
			}
		}
		_piece.SetActive(false);
	}
}
