using UnityEngine;
using System;

/// <summary>
/// A boss icon on the result screen. Its rotation tween drives horizontal scrolling of the result
/// panel, and after the tween's delay it can add its score and show a rising score label.
/// </summary>
public class ItemBoss : MonoBehaviour
{
	public UITexture _spriteBoss;
	public UISprite _spriteNew;
	public TweenRotation _tweenRot;
	public TweenPosition _tweenPos;
	public UILabel _numberLabel;
	
	[System.NonSerialized]
	public PopupResult _window;
	[System.NonSerialized]
	public float _move = 0f;
	[System.NonSerialized]
	public int _score = 0;
	
	private float mFactor = 0.0f;
	
	public string Number
	{
		set
		{
			_numberLabel.text = value;
		}
	}
	
	/// <summary>
	/// Only false has an effect, and it switches the number label to the outline font.
	/// </summary>
	public bool Killed
	{
		set
		{
			if (value == false)
			{
				_numberLabel.bitmapFont = Global.instance._outLineFont_e;
			}
		}	
	}
	
	void Start()
	{
		// The score appears 0.4 s after the rotation tween's delay, and only when the score is
		// positive.
		if (_score > 0)
		{
			Invoke("ShowScore", _tweenRot.delay + 0.4f);
		}
	}
	
	/// <summary>
	/// Each frame the panel scrolls left by the change in the tween factor times _move. For
	/// example, a change from 0.2 to 0.3 with _move 500 moves it 50 units.
	/// </summary>
	void Update()
	{
		float delta = _tweenRot.mFactor - mFactor;
		mFactor = _tweenRot.mFactor;
		
		if (delta != 0)
		{
			_window._dragPanel.MoveRelative(Vector3.left * delta * _move);
		}	
	}
	
	private void ShowScore()
	{
		_window.AddScore(_score);

		GameObject go = Resources.Load("Prefab/ScoreText") as GameObject;
		GameObject childObj = NGUITools.AddChild(_window.gameObject, go);
		childObj.transform.localScale = Vector3.one * 60f;
		childObj.GetComponent<UILabel>().text = _score.ToString();
		
		TweenPosition tween = childObj.GetComponent<TweenPosition>();
		tween.delay = 0.0f;
		
		// Three levels of local positions are added to place the label in the window's space, 40
		// units up and 30 toward the camera, and it then rises another 60 units.
		tween.from = transform.parent.parent.localPosition + transform.parent.localPosition + transform.localPosition + new Vector3(0f, 40f, -30f);
		tween.to = tween.from + Vector3.up * 60f;
		
		TweenColor tweenColor = childObj.GetComponent<TweenColor>();
		tweenColor.delay = 0.0f;
	}
}
