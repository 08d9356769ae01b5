/*
 * Shows a one-button message box. Show instantiates the prefab under parentGO and sets _title and
 * _message; Start, which runs afterwards, copies them into the labels, centres the yes button
 * horizontally and uses the default sprite when no button sprite name was given. BtnYes destroys
 * the box.
 */
using UnityEngine;

public class PopupSimpleMessage : MonoBehaviour
{
	public UILabel _text;
	public UILabel _textTitle;
	
	[System.NonSerialized]
	public string buttonSptiteName;
	public UISprite _buttonYes;
	public UISprite _buttonYesBg;
	public UIButtonPoko _btnYes;
	
	[System.NonSerialized]
	public bool _leftAlignment;

	[System.NonSerialized]
	public string _message = string.Empty;
	[System.NonSerialized]
	public string _title = string.Empty;

	void Start ()
	{
		if(_leftAlignment)
		{
			_text.alignment = NGUIText.Alignment.Left;
		}
		
		_btnYes.gameObject.SetActive(true);
		// Only x is zeroed, so the button keeps its height in the layout.
		Vector3 p = _buttonYes.transform.parent.localPosition;
		p.x = 0.0f;
		_buttonYes.transform.parent.localPosition = p;
		
		if(buttonSptiteName == null)
		{
			_buttonYes.spriteName = "ok_e";
			_buttonYes.MakePixelPerfect();
		}
			
		_textTitle.text = _title;
		_textTitle.MakePixelPerfect();
		_text.text = _message;
	}
	
	void BtnYes()
	{
		Destroy(gameObject);
	}
	
	public static void Show( string title, string msg, GameObject parentGO = null)
	{
		GameObject resObj = Resources.Load("Prefab/PopupSimpleMessage" ) as GameObject;
		GameObject go = NGUITools.AddChild(parentGO, resObj );
		PopupSimpleMessage pc = go.GetComponent<PopupSimpleMessage>();
		
		pc._title = title;
		pc._message = msg;
	}
}
