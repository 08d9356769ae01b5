using UnityEngine;

/// <summary>
/// The top bar in the MenuTopUIRoot top panel: cherries, gems, level with its experience gauge,
/// and the option button. TopUIManager turns the option button off while a bonus offer popup is
/// up and back on with every ShowTopUI.
/// </summary>
public class TopUI : MonoBehaviour
{
	public static TopUI instance = null;

	public UILabel _cherryCount;
	public UILabel _gemCount;
	public UILabel _level;
	public UISlider _expBar;
	public UIButtonPoko _btnOption;

	private bool _isOptionButtonEnabled = true;

	/// <summary>
	/// A disabled option button loses its collider and is greyed, like the locked buttons in
	/// PopupSupport.
	/// </summary>
	public bool isOptionButtonEnabled
	{
		get { return _isOptionButtonEnabled; }
		set
		{
			_isOptionButtonEnabled = value;
			_btnOption.collider.enabled = value;
			_btnOption.color = value ? Color.white : new Color(0.7f, 0.7f, 0.7f);
		}
	}

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	void Update()
	{
		_cherryCount.text = string.Format("{0:N0}", Global._allCherryCount);
		_gemCount.text = string.Format("{0:N0}", Global._gemCount);
		_level.text = Global._level.ToString();

		int needExp = Global.instance.GetExData();
		_expBar.value = needExp > 0 ? Mathf.Clamp01((float)Global._userExp / needExp) : 0f;
	}

	void BtnOption()
	{
		if (!_isOptionButtonEnabled)
			return;

		TopUIManager.instance.OpenOptionWindow();
	}
}
