/*
 * Runs a friend-power draw popup built around the shared selection PopupItemShopN._selectFriend.
 * On start it asks the server for friends' best animals, picks either a random real friend or a
 * virtual friend into that selection, greys out both buttons and loads the friend's photo.
 * EndNoise starts ShowAnimal, which waits, shows the animal and class badge, and enables the
 * buttons. A paid retry (BtnRetry, then PopupBuy, then the server) or the free tutorial retry
 * (BtnRetryFree) reaches CallStrongestAniResponseResult. That method replaces the selection with a
 * friend holding the player's strongest open animal and redraws the popup. The static
 * freeUseBestAnimal flag switches both the start and the reveal to the free tutorial path.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class PopupFriendPoint : PopupBase {
	/// <summary>
	/// Cap on friends scanned for one best-animal request. Virtual friends count toward it even
	/// though they are not sent.
	/// </summary>
	private const int MAX_REQUEST_FRIEND_LIST = 500;
	public UITexture textureAnimal;
	public UITexture texturePhoto;
	public UITexture textureClass;
	public UILabel _text;
	public UILabel _retryPrice;
	public UISprite _sale;
	public UIButtonPoko _btnRetry;
	public UILabel _btnRetryText;
	public UILabelShadowOutline _title;
	public UISprite _btnBackground;
	public UILabel _btnText;
	public AudioClip _audioEnd;
	
	public TweenNoise _noise;

	/// <summary>
	/// Set to true when the popup is destroyed; nothing in this class resets it.
	/// </summary>
	[NonSerialized]
	public static bool _sEndPopup = false;
	
	public static PopupFriendPoint _instance = null;
	
	void Awake () {
		_instance = this;
	}

	private Texture _ttAnimal;
	private Texture _ttClass;

	private Texture _photoTexture;
	/// <summary>
	/// Read in Start, ShowAnimal and the retry result. Only a successful
	/// CallStrongestAniResponseResult clears it.
	/// </summary>
	public static bool freeUseBestAnimal;
	
	// Use this for initialization
	IEnumerator Start () {
		// Start does not wait for the reply to this request. The handler updates friends'
		// scoreInfo whenever it runs, so the pick below may not see those updates.
		LoadFriendBestAnimalInfo();
		PopupItemShopN._selectFriend = null;
		if (freeUseBestAnimal) {
			Global.freeItem [0] = 0;
			PopupItemShopN._selectFriend = new GameScoreInfo (-1, BlockType.none);
			UserProfile user = new UserProfile ("0", "BONI", string.Empty);
			user.isVirtualFriend = true;
			PopupItemShopN._selectFriend.userProfile = user;
			PopupItemShopN._selectFriend.bestAnimal = BlockType.none;
		} else {
			PopupItemShopN._selectFriend = SelectRandomAnimalFriend();
		}
		
		// Both buttons stay grey and unclickable until ShowAnimal enables them.
		_btnBackground.color = new Color(0.6f, 0.6f, 0.6f);
		_btnText.color = new Color(0.6f, 0.6f, 0.6f);
		_btnBackground.transform.parent.parent.collider.enabled = false;
		_btnRetry.color = new Color(0.6f, 0.6f, 0.6f);
		_btnRetry.collider.enabled = false;
		
		transform.localPosition = new Vector3( 0.0f, 0.0f, 550.0f );
		

		PopupBaseStart(true);
		
		_text.text = Global.instance.GetString( EString.eMessageBox_SelectFriendPower );
		_retryPrice.text = Global._fpRetryPrice.ToString();
		
		// The sale badge is destroyed outright when no retry event is active.
		if( !Global._fpRetryEvent )
			DestroyImmediate( _sale.gameObject );
		
		// Loads the photo only when the URL is non-empty. The loader is pumped by hand so that its
		// last yielded value can be read as the texture.
		if( PopupItemShopN._selectFriend != null && PopupItemShopN._selectFriend.userProfile != null &&
			PopupItemShopN._selectFriend.userProfile._photoURL != null && PopupItemShopN._selectFriend.userProfile._photoURL.Length > 0 )
		{
			IEnumerator e = DataManager.WWW_LoadImage(PopupItemShopN._selectFriend.userProfile._photoURL);
			while(e.MoveNext()){ yield return e.Current; }
		
			if( e.Current != null )
				_photoTexture = e.Current as Texture;
		}
	}
	


	private void LoadFriendBestAnimalInfo() {
		string fsno = string.Empty;
		int requestCount = 0;
		foreach( UserProfile p in DataManager.instance.gameFriendList )
		{
			if (!p.isVirtualFriend) {
				// Builds a list with a trailing separator, for example "a|b|".
				fsno += p.sno + "|";
			}
			requestCount++;
			if (requestCount == MAX_REQUEST_FRIEND_LIST) {
				break;
			}
		}
		if (!string.IsNullOrEmpty( fsno ) ) {
			Dictionary<string, object> requestParams = new Dictionary<string, object>();
			requestParams.Add( "fsno", fsno );
			// The reply arrives in GetFriendBestAnimalInfoResponse.
			CommandManager.instance.AddCommand( "friends/getBestAnimalList.privilix", requestParams, GetFriendBestAnimalInfoResponse );
		}
	}
	
	private IEnumerator GetFriendBestAnimalInfoResponse(int result, string response) {
		if (result == 1) {
			// Entries are comma-separated "sno:type:upgrade" triples. For example, "12:103:2" sets
			// best animal 103 and upgrade 2 on the friend whose sno is "12". Each entry is checked
			// against every friend.
			string data = PokopangJsonWrapper.Deserialize<PokopangProtocols.GetBestAnimalListResponse>( response ).data;
			string[] bestAnimalInfoList = data.Split( new char[] {','});
			foreach (var bestAnimalInfo in bestAnimalInfoList) {
				string[] info = bestAnimalInfo.Split( new char[] {':'});
				foreach (UserProfile friend in DataManager.instance.gameFriendList) {
					if (friend.sno == info[0]) {
						friend.scoreInfo.bestAnimal = (BlockType)Convert.ToInt32( info[1] );
						friend.scoreInfo.bestAnimalUpgrade = Convert.ToInt32( info[2] );
					}
				}
			}
		}
		yield return null;
	}
	
	private bool HasRealFriend() {
		foreach (UserProfile friend in DataManager.instance.gameFriendList) {
			if (!friend.isVirtualFriend) {
				return true;
			}
		}
		return false;
	}


	private GameScoreInfo SelectRandomAnimalFriend() {
	    Debug.Log("SelectRandomAnimalFriend");
		// With no real friend at all, a virtual friend holding the rabbit animal is returned.
		if (!HasRealFriend()) {
			var tsi = new GameScoreInfo(-1, BlockType.none);
			UserProfile user = new UserProfile("0", "BONI", string.Empty);
			user.isVirtualFriend = true;
			tsi.userProfile = user;
			tsi.bestAnimal = BlockType.blockRabbit1;
			return tsi;
		}
		// Integer Random.Range excludes its upper bound, so the index runs over the first 499
		// friends at most. Landing on a virtual friend starts a fresh draw.
		int count = Mathf.Min( 499, DataManager.instance.gameFriendList.Count );
		var ri = UnityEngine.Random.Range(0, count);
		var si = DataManager.instance.gameFriendList[ri].scoreInfo;
		if (si.userProfile.isVirtualFriend) {
			return SelectRandomAnimalFriend();
		}
		return si;
    }

	/// <summary>
	/// Picks at random among friends whose best animal equals the player's strongest open animal.
	/// With no such friend (as with no real friend), a virtual POKO carries that animal.
	/// </summary>
	private GameScoreInfo SelectBestAnimalFriend() {
	    Debug.Log("SelectBestAnimalFriend");
	    BlockType bestAnimalType = FindStrongestAnimal();
		// Scans the whole friend list, virtual friends included, for an exact match on the animal
		// type.
		List<UserProfile> bestAnimalFriends = DataManager.instance.gameFriendList.FindAll( delegate( UserProfile user ) { return user.scoreInfo.bestAnimal.Equals( bestAnimalType ); } );
		if (bestAnimalFriends.Count == 0) {
			var tsi = new GameScoreInfo(-1, BlockType.none);
			UserProfile user = new UserProfile("0", "POKO", string.Empty);
			user.isVirtualFriend = true;
			tsi.userProfile = user;
			tsi.bestAnimal = bestAnimalType;
			return tsi;
		}
		int ri = UnityEngine.Random.Range(0, bestAnimalFriends.Count );
		return bestAnimalFriends[ri].scoreInfo;
    }

	private BlockType FindStrongestAnimal() {
		// The scan starts from entry 0 even when it is closed. A later entry wins only if it is
		// open and strictly stronger, so ties keep the earlier one. For example, powers [5 closed,
		// 3 open, 8 open] give index 2.
		int strongIndex = 0;
		int count = Global.instance._animalLevelData.Length;
		for (int i = 0; i < count; i++) {
			AnimalInfo ai = Global.instance._animalLevelData[i];
			if (ai.open && ai.power > Global.instance._animalLevelData[strongIndex].power ) {
				strongIndex = i;
			}
		}
		return  Global.instance._animalLevelData[strongIndex]._type;
	}

    IEnumerator ShowAnimal() {
		yield return new WaitForSeconds(0.6f);
		
		if (!freeUseBestAnimal) {
			_btnBackground.transform.parent.parent.collider.enabled = true;
			_btnBackground.color = Color.white;
			_btnText.color = Color.white;
			BlockType strongestAnimal = FindStrongestAnimal();
			Debug.Log("PopupFriendPoint::" + new System.Diagnostics.StackFrame(0, true).GetMethod().Name + " - strongestAnimal : " + strongestAnimal);
			// Retry is offered only when the drawn animal is not already the strongest open one.
			if (PopupItemShopN._selectFriend.bestAnimal != strongestAnimal) {
				_btnRetry.color = Color.white;
				_btnRetry.collider.enabled = true;
			}
		}

		if(Global.instance._soundEffect)
			audio.Stop();
		Global.AudioPlay( _audioEnd );
		
    	_text.text = Global.instance.GetString( EString.eMessageBox_SelectFriendPowerResult ).Replace("[0]", PopupItemShopN._selectFriend.userProfile.nickName);
		
    	int animalClass = 1;
    	// Types above 100 load their own texture and take their class from _animalLevelData. Any
    	// other type, such as none, falls back to the rabbit texture at class 1.
    	if( (int)PopupItemShopN._selectFriend.bestAnimal > 100 )
    	{
	        textureAnimal.mainTexture = Resources.Load( "Texture/Animal/" +PopupItemShopN._selectFriend.bestAnimal.ToString() ) as Texture;
	        
	        for( int i = 0; i < Global.instance._animalLevelData.Length; ++i )
			{
				if( PopupItemShopN._selectFriend.bestAnimal == Global.instance._animalLevelData[i]._type )
				{
					animalClass = Global.instance._animalLevelData[i].classInfo;	
					break;
				}
			}
		}
		else
		{
			// _ttAnimal is set only in this fallback branch; OnDestroy unloads it together with
			// _ttClass.
			_ttAnimal = (Texture)Resources.Load( "Texture/Animal/" +BlockType.blockRabbit1.ToString() );
	        textureAnimal.mainTexture = _ttAnimal;
	        animalClass = 1;
		}
		
		// Classes 1 to 4 map in reverse to the lv4 to lv1 badges. Any other class leaves _ttClass
		// as it was.
		if( animalClass == 1 )
	        _ttClass = (Texture)Resources.Load( "Texture/Public/lv4" );
	    else if( animalClass == 2 )
	        _ttClass = (Texture)Resources.Load( "Texture/Public/lv3" );
	    else if( animalClass == 3 )
	        _ttClass = (Texture)Resources.Load( "Texture/Public/lv2" );
	    else if( animalClass == 4 )
	        _ttClass = (Texture)Resources.Load( "Texture/Public/lv1" );
	    
	    textureClass.mainTexture = _ttClass;
	    
	    textureClass.MakePixelPerfect();
		textureClass.cachedTransform.localScale *= 0.8f;

	    textureAnimal.MakePixelPerfect();
	    textureAnimal.cachedTransform.localScale *= 0.8f;
	    
		TweenPosition tPos = textureAnimal.GetComponent<TweenPosition>();
	    tPos.ResetToBeginning();
		tPos.Play( true );

	    TweenScale tScale = _noise.GetComponent<TweenScale>();
	    tScale.ResetToBeginning();
		tScale.Play( true );
	    
	    // The photo is shown only if Start finished loading it before the reveal.
	    if( _photoTexture )
		{
	        texturePhoto.material = null;
	        texturePhoto.mainTexture = _photoTexture as Texture2D;
	        texturePhoto.color = Color.white;
	    }
	    
	    if (freeUseBestAnimal) {
	    	// In free mode, the tutorial popup opens one second after the reveal.
	    	Invoke("OpenFreePopup", 1.0f);
	    }
    }

	private void OpenFreePopup() {
		TopUIManager.instance.OpenPopupTutorial("TutorialFpFree");
	}

	public void TutorialShow() {
		// Rewires the retry button to BtnRetryFree and shows it as free and clickable.
		_btnRetry.functionName = "BtnRetryFree";
		_retryPrice.text = "FREE";
		_btnRetry.color = Color.white;
		_btnRetry.collider.enabled = true;
	}
	
	public void EndNoise()
	{
		StartCoroutine( ShowAnimal() );
	}
	
	void ActionLoad() {
		if(Global.instance._soundEffect)
			audio.Play();
	}
	
	void OnDestroy()
	{
		_sEndPopup = true;
		TopUIManager.instance.HideAll();
		Resources.UnloadAsset( _ttAnimal );
		Resources.UnloadAsset( _ttClass );
		
		if( _photoTexture != null )
			_photoTexture = null;
	}

	private IEnumerator CallStrongestAniResponseResult(int result, string response) {
		// The main button is re-enabled whatever the result is.
		_btnBackground.transform.parent.parent.collider.enabled = true;
		_btnBackground.color = Color.white;
		_btnText.color = Color.white;
		if (result == 1) {
			if (!freeUseBestAnimal) {
				// In free mode no balance is read, because BtnRetryFree passes an empty response.
				Global._gemCount = PokopangJsonWrapper.Deserialize<PokopangProtocols.CallStrongestAniResponse>( response ).balance.jewel;
			}
	        _btnRetry.color = new Color(0.6f, 0.6f, 0.6f);
	        _btnRetry.collider.enabled = false;
			Global.AudioPlay( _audioEnd );
	        _text.text = Global.instance.GetString( EString.eMessageBox_SelectFriendPowerResult ).Replace("[0]", PopupItemShopN._selectFriend.userProfile.nickName);

			// Overwrites the shared selection, so later readers of PopupItemShopN._selectFriend
			// get the new friend.
			PopupItemShopN._selectFriend = SelectBestAnimalFriend();
	        _text.text = Global.instance.GetString( EString.eMessageBox_SelectFriendPowerResult ).Replace("[0]", PopupItemShopN._selectFriend.userProfile.nickName);
			
	    	int animalClass = 1;
	    	if( (int)PopupItemShopN._selectFriend.bestAnimal > 100 )
	    	{
		        textureAnimal.mainTexture = Resources.Load( "Texture/Animal/" + PopupItemShopN._selectFriend.bestAnimal.ToString() ) as Texture;
		        
		        for( int i = 0; i < Global.instance._animalLevelData.Length; ++i )
				{
					if( PopupItemShopN._selectFriend.bestAnimal == Global.instance._animalLevelData[i]._type )
					{
						animalClass = Global.instance._animalLevelData[i].classInfo;
						break;
					}
				}
			}
			else
			{
				_ttAnimal = (Texture)Resources.Load( "Texture/Animal/" +BlockType.blockRabbit1.ToString() );
		        textureAnimal.mainTexture = _ttAnimal;
		        animalClass = 1;
			}
			
			if( animalClass == 1 )
		        _ttClass = (Texture)Resources.Load( "Texture/Public/lv4" );
		    else if( animalClass == 2 )
		        _ttClass = (Texture)Resources.Load( "Texture/Public/lv3" );
		    else if( animalClass == 3 )
		        _ttClass = (Texture)Resources.Load( "Texture/Public/lv2" );
		    else if( animalClass == 4 )
		        _ttClass = (Texture)Resources.Load( "Texture/Public/lv1" );
		    
	
		    textureClass.mainTexture = _ttClass;
		    textureClass.MakePixelPerfect();
			textureClass.cachedTransform.localScale *= 0.7f;
	
		    textureAnimal.MakePixelPerfect();
		    textureAnimal.cachedTransform.localScale *= 0.8f;
		    
		    TweenPosition tPos = textureAnimal.GetComponent<TweenPosition>();
		    tPos.ResetToBeginning();
			tPos.Play( true );
	
		    TweenScale tScale = _noise.GetComponent<TweenScale>();
		    tScale.ResetToBeginning();
			tScale.Play( true );
		    
			texturePhoto.material = null;
	    	// Drops the old photo. If the new friend has no URL or the load yields nothing, the
	    	// transparent frame texture is shown instead.
	    	_photoTexture = null;
	    	if (PopupItemShopN._selectFriend != null && PopupItemShopN._selectFriend.userProfile != null &&
				PopupItemShopN._selectFriend.userProfile._photoURL != null && PopupItemShopN._selectFriend.userProfile._photoURL.Length > 0 )
			{
				IEnumerator e2 = DataManager.WWW_LoadImage(PopupItemShopN._selectFriend.userProfile._photoURL);
				while(e2.MoveNext()){ yield return e2.Current; }
			
				if( e2.Current != null )
					_photoTexture = e2.Current as Texture;
			}
		    if( _photoTexture )
			{
		        texturePhoto.material = null;
		        texturePhoto.mainTexture = _photoTexture as Texture2D;
		        texturePhoto.color = Color.white;
		    }
			else
			{
		        texturePhoto.material = null;
				texturePhoto.mainTexture = Resources.Load( "Texture/UI/photoFrameAlpha" ) as Texture;
				texturePhoto.color = Color.white;
			}
			// Clears free mode so that any later retry is paid.
			freeUseBestAnimal = false;
		}
		yield return null;
	}

	void BtnRetryFree() { // 튜토리얼에서 무료화 강제시키기
		TutorialFpFree.instance.BtnOk();
		// Runs the success path directly with result 1 and no server request.
		StartCoroutine( CallStrongestAniResponseResult(1, string.Empty) );
	}

	void BtnRetry()
    {
		// Only opens a confirmation popup. PopupBuy runs when the player confirms, through
		// functionYes.
		if( Global._gemCount >= Global._fpRetryPrice )
		{
		    PopupMessage popup = TopUIManager.instance.OpenPopupMessage( "INFO", Global.instance.GetString( EString.eSpecialItem_GemPopup ), BoxType.eImageText_OK, "Gem", false, "Prefab/PopupMessage", true );
		    popup.receiveObj = this.gameObject;
		    popup.functionYes = "PopupBuy";
		}
		else
		{
			TopUIManager.instance.OpenGemEmpty();	
		}
	}
	
	void PopupBuy()
	{
		Dictionary<string, object> dic = new Dictionary<string, object>();
		// Sends no parameters; the reply goes to CallStrongestAniResponseResult.
		CommandManager.instance.AddCommand("play/callStrongestAni.privilix", dic, CallStrongestAniResponseResult );
	}
	
	void BtnYes()
	{
		PopupBaseDestroy(false);	
	}
}
