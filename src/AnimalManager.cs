/*
 * Manages the queue of animals for a stage and the row of icons that shows it. Awake sets the
 * static instance. Start waits on boss stages, then Reflesh appends an AnimalInfo to
 * _callAnimalList and a matching icon to _animalIcon for each used slot, a valid boss slot and
 * each boss-stage team pick. CallFirstAnimal and CallNextAnimal spawn the Animal at the head of
 * the queue; CallNextAnimal first drops the front icon and re-lays out the rest. CallAnimalBlock
 * and CallFriendAnimal spawn a flying AnimalBlock or a friend Animal from a block type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimalManager : MonoBehaviour {

	public static AnimalManager instance = null;

	public AnimalBlock objAnimalBlock;
	public GameObject objAnimaIcon;
	public EffectCall effectCall;
	public Animal _objAnimal;

	/// <summary>
	/// Cleared whenever CallAnimalBlock spawns a flying block.
	/// </summary>
	[System.NonSerialized]public bool _endAction;
	public GameObject _effectSmokeRun;
	public GameObject _effectAttack;
	public GameObject _effectPoison;

	List<GameObject> _animalIcon = new List<GameObject>();
	List<AnimalInfo> _callAnimalList = new List<AnimalInfo>();


	/// <summary>
	/// Y of the front icon; later icons sit higher by 40 plus 20 per index.
	/// </summary>
	float animal_iconY = 360.0f;
	
	void Awake()
	{
		instance = this; 
	}
	
	// Use this for initialization
	IEnumerator Start () {

		if(Global._gameEventBlueberry)
				animal_iconY = 345.0f;

		//잠시 체크
		if(Global.IsBossStage())
		{
			// Reflesh reads PopupSupport.selectId on boss stages, so it waits three frames and
			// then until the popup's instance is gone.
			yield return null;
			yield return null;
			yield return null;
			while(PopupSupport.instance != null)
				yield return null;
		}

		Reflesh ();
	}

	public void RemoveAllICon()
	{
		// Plays each icon's color tween from its start and then forgets the icons; they are not
		// destroyed here.
		foreach (GameObject icon in _animalIcon) {
						var tween = icon.GetComponent<TweenColor> ();
						tween.ResetToBeginning ();
						tween.Play (true);
		}	
		_animalIcon.Clear ();
	}

	public void CallFriendAnimal(BlockType in_fpType)
	{
		effectCall.ReCallEffect ();
		
		//다음 동물 불러오기
		Animal animal = Instantiate(_objAnimal) as Animal;
		//찾기
		int friendAnimal = 0;
		// Linear search for the first level entry of this type; with no match friendAnimal stays 0
		// and the first entry is used.
		for (int a = 0; a < Global.instance._animalLevelData.Length; ++a) {
			if(in_fpType == Global.instance._animalLevelData[a]._type )
			{
				friendAnimal = a;
				break;
			}
		}
		
		animal._info = Global.instance._animalLevelData [friendAnimal];
		animal._friendBy = true;
		
		Transform tr = animal.transform;
		tr.parent = BlockManager.instance._panelGame.gameObject.transform;
		tr.localPosition = Vector3.zero;
		tr.localRotation = Quaternion.identity;
		tr.localScale = Vector3.one;
		
		// The friend animal is neither taken from nor added to _callAnimalList.
		animal.StartFriendPowerAttack ();
	}

	public void Reflesh()
	{
		// Appends to both lists without clearing them; on bonus stages the existing icons are
		// destroyed instead.
		if (!Global.IsBonusStage ()) {		
			//애니멀 초기화
			int index = 0;
			foreach (AnimalSlotData data in Global.instance._animalSlotData) {
				// Negative slot indexes are empty slots and are skipped, so index counts only
				// icons actually created.
				if (data._index >= 0) {
					
					AnimalInfo info = Global.instance._animalLevelData [data._index];
					_callAnimalList.Add (info);
					
					//아이콘 화면에 그리기	
					GameObject icon = NGUITools.AddChild (UIManager.instance._uiPanel.gameObject, objAnimaIcon);
					_animalIcon.Add (icon);
					icon.transform.localScale = Vector3.one * 0.6f;
					
					if (index == 0) {
						icon.transform.localPosition = new Vector3 (-270, animal_iconY, 0);
					} else { 
						// Icons fan out up and back; e.g. index 2 sits at (-220, y+80, 200).
						icon.transform.localPosition = new Vector3 (-290 + index * 35, animal_iconY + 40 + index * 20, 100 + index * 50);
					}
					
					UITexture icon_texture = icon.transform.FindChild ("icon").GetComponent<UITexture> ();
					icon_texture.mainTexture = Resources.Load ("AnimalIcon/" + info._type.ToString ()) as Texture;
					icon_texture.MakePixelPerfect ();
					// Raising the render queue by one draws the icon after other objects that use
					// the material's original queue.
					icon_texture.material.renderQueue = icon_texture.material.renderQueue + 1;
					icon.transform.FindChild ("icon").GetComponent<UITexture> ().width = 80;
					icon.transform.FindChild ("icon").GetComponent<UITexture> ().height = 80;

					var statusBg = icon.transform.FindChild ("imgBg").GetComponent<UISprite>();
					// Earlier icons get higher depth, with index 0 at 5 and index 3 at 2, so the
					// front of the queue draws on top.
					statusBg.depth = 5 - index;
					statusBg.spriteName = "blockL" + info.classInfo;
					
					index++;
				}
			}


			// Boss slots run from 1 to _bossCount; the boss icon is named by the slot in three
			// digits, e.g. 7 gives AnimalIcon/007.
			if (Global.bossSlot > 0 && Global.bossSlot <= Global._bossCount) {
				AnimalInfo info = new AnimalInfo ();
				Global.instance.SetMonsterInfo (ref info);
				_callAnimalList.Add (info);
				
				GameObject icon = NGUITools.AddChild (UIManager.instance._uiPanel.gameObject, objAnimaIcon);
				_animalIcon.Add (icon);
				icon.transform.localScale = Vector3.one * 0.6f;
				
				if (index == 0) {
					icon.transform.localPosition = new Vector3 (-270, animal_iconY, 0);
				} else { 
					icon.transform.localPosition = new Vector3 (-290 + index * 35, animal_iconY + 40 + index * 20, 100 + index * 50);
				}
				
				UITexture icon_texture = icon.transform.FindChild ("icon").GetComponent<UITexture> ();
				icon_texture.mainTexture = Resources.Load ("AnimalIcon/" + string.Format("{0:D3}",Global.bossSlot)) as Texture;
				icon_texture.MakePixelPerfect ();
				icon_texture.material.renderQueue = icon_texture.material.renderQueue + 1;
				icon.transform.FindChild ("icon").GetComponent<UITexture> ().width = 80;
				icon.transform.FindChild ("icon").GetComponent<UITexture> ().height = 80;
				
				var statusBg = icon.transform.FindChild ("imgBg").GetComponent<UISprite>();
				statusBg.depth = 5 - index;
				statusBg.spriteName = "blockM";
				statusBg.cachedTransform.localScale = new Vector3(127,114,1);
				index++;
			}


			//4, 5, 6 Last Boss Team Call
			if(Global.IsBossStage())
			{
				// Three team picks; a negative selectId means no pick.
				for(int i=0;i<3;++i)
				{
					if(PopupSupport.selectId[i] >= 0)
					{
						AnimalInfo info =  Global.instance._animalLevelData[ PopupSupport.selectId[i] ];
						_callAnimalList.Add (info);
						
						GameObject icon = NGUITools.AddChild (UIManager.instance._uiPanel.gameObject, objAnimaIcon);
						_animalIcon.Add (icon);
						icon.transform.localScale = Vector3.one * 0.6f;
						
						if (index == 0) {
							icon.transform.localPosition = new Vector3 (-270, animal_iconY, 0);
						} else { 
							icon.transform.localPosition = new Vector3 (-290 + index * 35, animal_iconY + 40 + index * 20, 100 + index * 50);
						}
						
						UITexture icon_texture = icon.transform.FindChild ("icon").GetComponent<UITexture> ();
						icon_texture.mainTexture = Resources.Load ("AnimalIcon/" + info._type.ToString ()) as Texture;
						icon_texture.MakePixelPerfect ();
						icon_texture.material.renderQueue = icon_texture.material.renderQueue + 1;
						icon.transform.FindChild ("icon").GetComponent<UITexture> ().width = 80;
						icon.transform.FindChild ("icon").GetComponent<UITexture> ().height = 80;
						
						var statusBg = icon.transform.FindChild ("imgBg").GetComponent<UISprite>();
						statusBg.depth = 5 - index;
						statusBg.spriteName = "blockL" + info.classInfo;
						
						index++;

					}

				}
			}

			RefleshAnimalIcon ();
		} else {
			foreach (GameObject obj in _animalIcon) {
				Destroy(obj);
			}	
			_animalIcon.Clear();
		}
	}

	void RefleshAnimalIcon()
	{
		int index = 0;
		// The front icon spins, turns full white and moves to (-270, y, 0). The rest are greyed to
		// 0.7 and spaced 45 apart along x, e.g. index 2 goes to (-200, y+80, 200). Each tween
		// starts from the icon's current position.
		foreach (GameObject icon in _animalIcon) {
			TweenRotation tweenR = icon.GetComponent<TweenRotation>();
			if (index == 0){
				tweenR.ResetToBeginning();
				tweenR.Play(true);
			}
			TweenPosition tweenP = icon.GetComponent<TweenPosition>();
			tweenP.from = icon.transform.localPosition;
			UITexture icon_texture = icon.transform.FindChild ("icon").GetComponent<UITexture> ();
			UISprite statusBg = icon.transform.FindChild ("imgBg").GetComponent<UISprite> ();
			
			if (index == 0) {
				icon_texture.color = Color.white;
				statusBg.color = Color.white;
				tweenP.to = new Vector3(-270,animal_iconY,0);
			}else{
				icon_texture.color = new Color(0.7f, 0.7f, 0.7f);
				statusBg.color = icon_texture.color;
				tweenP.to = new Vector3(-290+index*45,animal_iconY+40+index*20,100+index*50);
			}
			tweenP.ResetToBeginning();
			tweenP.Play(true);
			index++;
		}		
	}

	void RemoveIcon()
	{
		// Only when an icon exists does it fade, get dropped and set requestAnimalBlock on
		// BlockManager.
		if (_animalIcon.Count > 0) {
			GameObject obj = _animalIcon [0];
			TweenColor tween = obj.GetComponent<TweenColor>();
			tween.ResetToBeginning();
			tween.Play(true);
			BlockManager.instance.requestAnimalBlock = true;
			_animalIcon.RemoveAt (0);
			RefleshAnimalIcon ();
		}
	}

	AnimalInfo FindAnimalInfo(BlockType blockType)
	{
		// Returns the first level entry of the type, or null if none matches, logging the method
		// name when found.
		foreach (AnimalInfo data in Global.instance._animalLevelData) {
			if(data._type  == blockType)
			{
				Debug.Log ("AnimalManager::" + new System.Diagnostics.StackFrame(0, true).GetMethod().Name + " - " + "blockType : " + blockType);
				
				return data;
			}
		}

		return null;
	}

	Vector3 GetAnimalScale(AnimalInfo info)
	{
		// Two event types are shown at three quarters size; all others at full size.
		if(info._type == BlockType.blockEventPandaboni ||
		   info._type == BlockType.blockEventCatboni ) {
			return Vector3.one * 0.75f;
		}	
		
		return Vector3.one;
	}


	public void CallFirstAnimal()
	{
		//첫판 체크
		if(Global._level == 1 && Global._userExp == 0)
		{
			AnimalInfo usedInfo = FindAnimalInfo( BlockType.blockRabbit1 ); 
			if( usedInfo != null)
				_callAnimalList.Add (usedInfo);
		}
		
		// With an empty queue nothing is spawned; otherwise the head is parented to the game panel
		// and removed from the queue.
		if (_callAnimalList.Count > 0) {
			effectCall.ReCallEffect ();
			
			//다음 동물 불러오기
			Animal animal = Instantiate(_objAnimal) as Animal;
			animal._info = _callAnimalList [0];
			
			Transform tr = animal.transform;
			tr.parent = BlockManager.instance._panelGame.gameObject.transform;
			tr.localPosition = Vector3.zero;
			tr.localRotation = Quaternion.identity;
			tr.localScale = GetAnimalScale(animal._info);
			
			_callAnimalList.RemoveAt (0);
		}
	}

	public void CallNextAnimal()
	{
		//아이콘 삭제
		RemoveIcon ();

		if (_callAnimalList.Count > 0) {
			effectCall.ReCallEffect ();
			
			//다음 동물 불러오기
			Animal animal = Instantiate(_objAnimal) as Animal;
			animal._info = _callAnimalList [0];
			
			Transform tr = animal.transform;
			tr.parent = BlockManager.instance._panelGame.gameObject.transform;
			tr.localPosition = Vector3.zero;
			tr.localRotation = Quaternion.identity;
			tr.localScale = GetAnimalScale(animal._info);
			
			_callAnimalList.RemoveAt (0);
		}
	}

	public void CallAnimalBlock(Block in_block)
	{
		Global.AudioPlay(Global.instance._audioAnimalBlock);
		// Friend-monster blocks take their info from SetMonsterInfo. Other blocks use the first
		// level entry of the same type; with no match nothing is spawned and _endAction is left as
		// it is.
		if(in_block.Type == BlockType.eMonsterFriend)
		{
			_endAction = false;
			AnimalBlock animal = Instantiate(objAnimalBlock) as AnimalBlock;
			Transform tr = animal.transform;
			tr.parent = BlockManager.instance._panelGame.gameObject.transform;
			tr.localPosition = Vector3.zero;
			tr.localRotation = Quaternion.identity;
			tr.localScale = Vector3.one;
			
			// The world position is copied after parenting, so _startPos holds the tile's place in
			// the game panel's local space. _info is set in this frame, before the block's Start
			// reads it.
			animal._transform.position = in_block._transform.position;
			animal._startPos = animal._transform.localPosition;

			AnimalInfo info = new AnimalInfo ();
			Global.instance.SetMonsterInfo (ref info);
			animal._info = info;

			return;
		}
		
		foreach (AnimalInfo data in Global.instance._animalLevelData) {
			if(data._type  == in_block.Type)
			{
				_endAction = false;
				AnimalBlock animal = Instantiate(objAnimalBlock) as AnimalBlock;
				Transform tr = animal.transform;
				tr.parent = BlockManager.instance._panelGame.gameObject.transform;
				tr.localPosition = Vector3.zero;
				tr.localRotation = Quaternion.identity;
				tr.localScale = Vector3.one;
				
				animal._transform.position = in_block._transform.position;
				animal._startPos = animal._transform.localPosition;
				animal._info = data;
				
				return;
			}
		}
	}
}
