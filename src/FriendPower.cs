/*
 * Shows the selected friend's photo in a frame. On StartCall it slides this object to (-200, 320,
 * 0) while spinning a light texture. Start is a coroutine that steps DataManager.WWW_LoadImage by
 * hand and uses its last yielded value as the photo. If there is no friend or URL, or that value
 * is not a texture, the default image stays.
 */
using System.Collections;
using UnityEngine;

public class FriendPower : MonoBehaviour
{
	public UITexture _texturePhoto;
	public UITexture _textureLight;
	public UITexture _textureFrame;

	private bool _callAnimal = false;

	IEnumerator Start ()
	{
		_textureLight.gameObject.SetActive (false);

		// Queues 3001 and 3002 draw the frame over the photo.
		_texturePhoto.material.renderQueue = 3001;
		_textureFrame.material.renderQueue = 3002;

		if (PopupItemShopN._selectFriend != null) {
			if (PopupItemShopN._selectFriend.userProfile._photoURL != null && PopupItemShopN._selectFriend.userProfile._photoURL.Length > 0) {
				Texture _photoTexture = null;
				IEnumerator loadImage = DataManager.WWW_LoadImage (PopupItemShopN._selectFriend.userProfile._photoURL);
				while (loadImage.MoveNext ()) {
					yield return loadImage.Current;
				}
				if (loadImage.Current != null) {
					_photoTexture = loadImage.Current as Texture;
				}

				if (_photoTexture) {
					_texturePhoto.material = null;
					_texturePhoto.mainTexture = (Texture2D)_photoTexture;
					_texturePhoto.material.renderQueue = 3001;
					_texturePhoto.color = Color.white;
				}
			}
		}
	}

	public void StartCall ()
	{
		_textureLight.gameObject.SetActive (true);

		TweenPosition _tweenPosition = gameObject.GetComponent<TweenPosition> ();

		// Starting from the previous target makes each slide continue from where the last tween
		// ended.
		_tweenPosition.from = _tweenPosition.to;
		_tweenPosition.to = new Vector3 (-200, 320, 0);
		_tweenPosition.delay = 0;
		_tweenPosition.ResetToBeginning ();
		_tweenPosition.Play (true);

		_callAnimal = true;
	}

	void Update ()
	{
		if (_callAnimal) {
			_textureLight.transform.Rotate (Vector3.forward * Global._deltaTime * 100);
		}
	}
}
