using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// A friend row in the gem-gift list that downloads the friend's photo and hides itself once it has
/// stayed outside the visible band for a while. The rows are registered in PopupGemGift's hide set.
/// Its button handler is empty.
/// </summary>
public class GemGiftItem : MonoBehaviour
{
	public UITexture _photo;
	public UILabel _nickName;
	
	[System.NonSerialized]
	public string _url;
	[System.NonSerialized]
	public UserProfile _user;
	
	private Texture _photoTexture;
	public UISprite _btnBackground;

	private float hideTimer = 0f;

	void Awake()
	{
	}
	
	/// <summary>
	/// The loader is stepped by hand, and the last value it yields is used as the photo texture
	/// when it is not null.
	/// </summary>
	IEnumerator Start()
	{
		IEnumerator enumer = DataManager.WWW_LoadImage(_url);

		while(enumer.MoveNext())
			yield return enumer.Current;
		
		if (enumer.Current != null)
		{
			_photoTexture = enumer.Current as Texture;
			
			
			
			_photo.material = null;
			_photo.mainTexture = _photoTexture;
			_photo.color = Color.white;
		}
	}
	
	/// <summary>
	/// The row hides after staying more than 2 world units above or below the origin for over 0.5
	/// s, and only on the first successful add to the hide set.
	/// </summary>
	void Update ()
	{
		if (transform.position.y > 2.0f)
		{
			hideTimer += Time.deltaTime;
			
			if (hideTimer > 0.5f)
			{
				if (PopupGemGift.instance._itemHideSet.Add(gameObject))
				{
					gameObject.SetActive(false);
				}	
			}
		}
		else if (transform.position.y < -2.0f)
		{
			hideTimer += Time.deltaTime;
			
			if (hideTimer > 0.5f)
			{
				if (PopupGemGift.instance._itemHideSet.Add(gameObject))
				{
					gameObject.SetActive(false);
				}	
			}
		}
		else
		{
			hideTimer = 0f;
		}	
	}
	
	/// <summary>
	/// The downloaded texture belongs to this row and is released when the row is destroyed.
	/// </summary>
	void OnDestroy()
	{
		if(_photoTexture != null)
			Destroy(_photoTexture);	
	}

	void BtnSendGift()
	{
	}
}
