/*
 * Shows one notice picture, either bundled or downloaded, and sizes its colliders. Start loads the
 * image into _image and fits _boxCollider to its height. It also places the link collider from
 * PopupNotice's current notice. BtnUrl opens that link, and OnDestroy frees whichever texture was
 * loaded.
 */
using System;
using UnityEngine;
using System.Collections;

public class NoticeItem : MonoBehaviour 
{
	public BoxCollider	_boxCollider;
	public UILabel		_text;
	public UILabel		_text_;
	public UILabel		_title;
	public UILabel		_title_;
	public UITexture	_image;
	public GameObject	_urlObj;
	
	[NonSerialized]public string 	imagePath;
	[NonSerialized]public string 	text;
	[NonSerialized]public bool		titleImage;
	[NonSerialized]public int		wType;

	Texture2D textureResource;
	Texture2D textureWWW;

	// Use this for initialization
	IEnumerator Start () 
	{
		if( imagePath != null )
		{
			_image.material 	= null;
			
			// Paths under "Texture/Notice/" come from Resources. Any other path is fetched from
			// Global.cdnAddress plus the path, with the loading indicator on meanwhile.
			if(imagePath.Contains("Texture/Notice/"))
			{
				textureResource  = (Texture2D)Resources.Load(imagePath);
				
				_image.mainTexture = (Texture2D) textureResource;
			}
			else
			{
				PopupNotice.instance._loading.gameObject.SetActive(true);

				string path =  Global.cdnAddress + imagePath;

				IEnumerator e = DataManager.WWW_LoadImage(path);
				
				while(e.MoveNext()) yield return e.Current;
				

				PopupNotice.instance._loading.gameObject.SetActive(false);

				if(e.Current!=null)
				{
					textureWWW 		= e.Current as Texture2D;
					textureWWW.wrapMode = TextureWrapMode.Clamp;
					
					_image.mainTexture = (Texture2D) textureWWW;
				}
			}

			if(_image.mainTexture != null)
			{
				_image.MakePixelPerfect();
				// The collider is 350 wide and as tall as the image, and hangs below the origin.
				// An image 400 high gives center (0, -200, -1) and size (350, 400, 1).
				_boxCollider.center = new Vector3 ( 0, - (_image.mainTexture.height/2f), -1);
				_boxCollider.size   = new Vector3 ( 350, _image.mainTexture.height, 1);
			}

			
		}

		if(_urlObj != null && PopupNotice.instance._notice != null && PopupNotice.instance._notice.link != null)
		{
			BoxCollider coll = _urlObj.GetComponent<BoxCollider>();
			
			coll.size   = new Vector3( PopupNotice.instance._notice.link.width, PopupNotice.instance._notice.link.height,   0 );
			coll.center = new Vector3( PopupNotice.instance._notice.link.x,     PopupNotice.instance._notice.link.y    , -10);
		}

	}

	void BtnUrl()
	{
		if( PopupNotice.instance._notice.link.url != null && PopupNotice.instance._notice.link.url.Length > 0 )
		{
			string url = PopupNotice.instance._notice.link.url;
			
			// "[0]" in the link becomes the player's sno.
			url = url.Replace("[0]",DataManager.instance.userProfile.sno.ToString());
			
			Application.OpenURL(url);
		}
	}

	/// <summary>
	/// Resource textures are unloaded, and downloaded ones are destroyed as assets. Only one of the
	/// two is set.
	/// </summary>
	void OnDestroy()
	{
		if(textureResource!=null)
		{
			Resources.UnloadAsset(textureResource);
		}
		else if(textureWWW!=null)
		{
			DestroyImmediate(textureWWW, true);
		}
	}
}
