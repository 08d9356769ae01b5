/*
 * Drives one slot of the pre-game item shop. Start sets the slot's sprites, price and lock state
 * from its item type, the stage kind and the player level. BtnSelect toggles the slot and moves
 * cherries or friend points into escrow. Refresh mirrors the selection into labels, the background
 * and Global item flags. Slots coordinate through PopupItemShopN: its itemList is scanned in order
 * to unselect siblings or fold the basic power-ups into the all-items bundle, and its static
 * _select array keeps each slot's choice by _itemIdx between openings. Locked slots destroy their
 * widgets, null the fields and disable the collider, which Refresh checks first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class ItemSelect : MonoBehaviour {
	/// <summary>
	/// The backing field holds 123 plus the price XORed with Global.mk. Subtraction binds tighter
	/// than ^, so the getter computes (_price - 123) ^ Global.mk; setting 50 and reading it back
	/// yields 50 because the two XORs cancel.
	/// </summary>
	private int _price = 123;
	public int price
	{
		get { return _price - 123 ^ Global.mk; }
		set { _price = 123 + (value ^ Global.mk); }
	}
	/// <summary>
	/// _type is compared with &lt;, &gt;= and &lt;= against ItemTypeN members, so slot behaviour
	/// depends on the enum's order: every value from paint upward is handled as a spin item.
	/// </summary>
	[System.NonSerialized]
	public ItemTypeN _type;
	/// <summary>
	/// Indexes Global.freeItem, Global.ItemUseTemp and PopupItemShopN._select; most reads guard it
	/// to 0..9, and Refresh gives index 10 a price label but no free count.
	/// </summary>
	[System.NonSerialized]
	public int _itemIdx;
	public UISprite _spriteBG;
	public UISprite _spriteSale;
	public UISprite _cherryIcon;
	public UISprite _spriteItem;
	public UILabel _textCount;
	public UILabel _textPrice;
	public UILabel _levelLabel;
	[System.NonSerialized]
	public bool bSelect = false;
	[System.NonSerialized]
	public int priceOld = 0;
	[System.NonSerialized]
	public bool saleEvent = false;
	/// <summary>
	/// Set only when a basic item is selected by paying cherries, so ItemSpinReflesh can refund
	/// that charge once a free copy covers it.
	/// </summary>
	[System.NonSerialized]
	public bool useCherry = false;
	/// <summary>
	/// Cleared while Start replays a stored selection, so a failed check clears the _select entry
	/// instead of opening an out-of-stock popup.
	/// </summary>
	bool showEmptyPopup = true;
	/// <summary>
	/// Boss stages offer the five priced power-ups with no level gate and grey out every other
	/// slot. Normal stages gate rainbow and FP at level 3, clock at 5, and skip-color and all-items
	/// at 7. Super bomb is always open, and spin items show a free count instead of a price.
	/// </summary>
	void Start () {
		if (Global.IsBossStage()){
			if (_type == ItemTypeN.rainbowBlockIcon){
				price = Global.powerUpCost_Rainbow;
				priceOld = Global.powerUpCost_Rainbow_old;
				// Without a sale event the sale badge is destroyed; otherwise saleEvent records
				// the sale.
				if (!Global.powerUpCost_Rainbow_event){
					Destroy(_spriteSale.gameObject);
				}
				else{
					saleEvent = true;
				}
				
				_spriteItem.spriteName = "shop_item_icon_rainbow";
				_spriteItem.atlas = PopupItemShopN._instance.AtlasChina;
			}
			else if (_type == ItemTypeN.clock){
				price = Global.powerUpCost_Time;
				priceOld = Global.powerUpCost_Time_old;
				if (!Global.powerUpCost_Time_event){
					Destroy(_spriteSale.gameObject);
				}
				else{
					saleEvent = true;
				}

				_spriteItem.spriteName = _type.ToString();
			}
			else if (_type == ItemTypeN.removeColor){ 
				price = Global.powerUpCost_SkipBlock;
				priceOld = Global.powerUpCost_SkipBlock_old;
				if (!Global.powerUpCost_SkipBlock_event){
					Destroy(_spriteSale.gameObject);
				}
				else{
					saleEvent = true;
				}

				_spriteItem.spriteName = _type.ToString();
			}
			else if (_type == ItemTypeN.superBomb){ 
				price = Global.powerUpCost_SuperBomb;
				priceOld = Global.powerUpCost_SuperBomb_old;
				if (!Global.powerUpCost_SuperBomb_event){
					Destroy(_spriteSale.gameObject);
				}
				else{
					saleEvent = true;
				}

				_spriteItem.spriteName = _type.ToString();
			}
			else if (_type == ItemTypeN.allitemUse){
				price = Global.powerUpCost_AllSelect;
				priceOld = Global.powerUpCost_AllSelect_old;
				if (!Global.powerUpCost_AllSelect_event){
					Destroy(_spriteSale.gameObject);
				}
				else{
					saleEvent = true;
				}
				
				_spriteItem.spriteName = "shop_item_icon_all";
				_spriteItem.atlas = PopupItemShopN._instance.AtlasChina;
			}
			else{
				// Other types are unavailable on boss stages: their widgets are hidden and nulled,
				// and the collider is disabled, so Refresh returns before touching the background.
				_spriteBG.spriteName = "itemSelectBgLock";
				_cherryIcon.spriteName = "spinItemIconS";
				_cherryIcon.MakePixelPerfect();
				_cherryIcon.gameObject.SetActive(false);
				_spriteItem.gameObject.SetActive(false);
				_spriteSale.gameObject.SetActive(false);
				_textPrice.gameObject.SetActive(false);
				_textCount.gameObject.SetActive(false);

				Destroy(_cherryIcon.gameObject);
				_cherryIcon = null;
				_spriteItem = null;
				_spriteSale = null;
				_textPrice = null;
				_textCount = null;

				collider.enabled = false;
			}
		}
		else {
			if (_type == ItemTypeN.rainbowBlockIcon){
				if (Global._level >= 3){
					price = Global.powerUpCost_Rainbow;
					priceOld = Global.powerUpCost_Rainbow_old;
					if (!Global.powerUpCost_Rainbow_event){
						Destroy(_spriteSale.gameObject);
					}
					else{
						saleEvent = true;
					}
					
					_spriteItem.spriteName = "shop_item_icon_rainbow";
					_spriteItem.atlas = PopupItemShopN._instance.AtlasChina;
					
					// The level-requirement label is only needed while the slot is locked.
					Destroy(_levelLabel.gameObject);
				}
				else{
					// Lock destroys the priced widgets but keeps _levelLabel, which then shows the
					// required level.
					Lock();
					_levelLabel.text = "Lv.3";
				}
			}
			else if (_type == ItemTypeN.clock){
				if (Global._level >= 5){
					price = Global.powerUpCost_Time;
					priceOld = Global.powerUpCost_Time_old;
					if (!Global.powerUpCost_Time_event){
						Destroy(_spriteSale.gameObject);
					}
					else{
						saleEvent = true;
					}
					
					_spriteItem.spriteName = _type.ToString();
					
					Destroy(_levelLabel.gameObject);
				}
				else{
					Lock();
					_levelLabel.text = "Lv.5";
				}
			}
			else if (_type == ItemTypeN.removeColor){ 
				if (Global._level >= 7){
					price = Global.powerUpCost_SkipBlock;
					priceOld = Global.powerUpCost_SkipBlock_old;
					if (!Global.powerUpCost_SkipBlock_event){
						Destroy(_spriteSale.gameObject);
					}
					else{
						saleEvent = true;
					}
					
					_spriteItem.spriteName = _type.ToString();
					
					Destroy(_levelLabel.gameObject);
				}
				else{
					Lock();
					_levelLabel.text = "Lv.7";
				}
			}
			else if (_type == ItemTypeN.superBomb){ 
				price = Global.powerUpCost_SuperBomb;
				priceOld = Global.powerUpCost_SuperBomb_old;
				if (!Global.powerUpCost_SuperBomb_event){
					Destroy(_spriteSale.gameObject);
				}
				else{
					saleEvent = true;
				}
				
				_spriteItem.spriteName = _type.ToString();
			}
			else if (_type == ItemTypeN.allitemUse){
				if (Global._level >= 7){
					price = Global.powerUpCost_AllSelect;
					priceOld = Global.powerUpCost_AllSelect_old;
					if (!Global.powerUpCost_AllSelect_event){
						Destroy(_spriteSale.gameObject);
					}
					else{
						saleEvent = true;
					}
					
					_spriteItem.spriteName = "shop_item_icon_all";
					_spriteItem.atlas = PopupItemShopN._instance.AtlasChina;
					
					Destroy(_levelLabel.gameObject);
				}
				else{
					Lock();
					_levelLabel.text = "Lv.7";
				}
			}
			else if (_type == ItemTypeN.feverFP){
				if (Global._level >= 3){
					price = Global.powerUpCost_FP;
					priceOld = Global.powerUpCost_FP_old;
					if (!Global.powerUpCost_FP_event){
						Destroy(_spriteSale.gameObject);
					}
					else{
						saleEvent = true;
					}
					// The FP slot reuses the cherry icon to show friend points, scaled to 80% of
					// its pixel-perfect size.
					_cherryIcon.spriteName = "fp";
					_cherryIcon.MakePixelPerfect();
					_cherryIcon.cachedTransform.localScale *= 0.8f;

					_spriteItem.spriteName = _type.ToString();
					
					Destroy(_levelLabel.gameObject);
				}
				else{
					Lock();
					_levelLabel.text = "Lv.3";
				}
			}
			else if (_type == ItemTypeN.paint){
				_cherryIcon.spriteName = "spinItemIconS";
				_cherryIcon.MakePixelPerfect();

				// Spin items are taken only from the free count, so the price label and sale badge
				// go, and both ends of the count label's tween move 25 units down into the freed
				// space.
				Destroy(_spriteSale.gameObject);
				Destroy(_textPrice.gameObject);
				_textPrice = null;
				var tweenPosition = _textCount.GetComponent<TweenPosition>();
				tweenPosition.from += Vector3.down * 25f;
				tweenPosition.to += Vector3.down * 25f;

				_spriteItem.spriteName = _type.ToString();
			}
			else if (_type == ItemTypeN.itemBlueberry){
				_cherryIcon.spriteName = "spinItemIconS";
				_cherryIcon.MakePixelPerfect();
				
				Destroy(_spriteSale.gameObject);
				Destroy(_textPrice.gameObject);
				_textPrice = null;
				var tweenPosition = _textCount.GetComponent<TweenPosition>();
				tweenPosition.from += Vector3.down * 25f;
				tweenPosition.to += Vector3.down * 25f;
				
				_spriteItem.spriteName = _type.ToString();
			}
			else if (_type == ItemTypeN.throwStar){
				_cherryIcon.spriteName = "spinItemIconS";
				_cherryIcon.MakePixelPerfect();
				
				Destroy(_spriteSale.gameObject);
				Destroy(_textPrice.gameObject);
				_textPrice = null;
				var tweenPosition = _textCount.GetComponent<TweenPosition>();
				tweenPosition.from += Vector3.down * 25f;
				tweenPosition.to += Vector3.down * 25f;
				
				_spriteItem.spriteName = _type.ToString();
			}
			else {
				Lock();
			}

			if (_spriteItem != null){
				_spriteItem.MakePixelPerfect();
			}
			
			//선택 처리
			if (_itemIdx >= 0 && _itemIdx < 10)
			{
				// Replays a stored selection through BtnSelect, so costs, flags and sibling rules
				// apply as for a tap. Only slots with a free copy are restored, with popups
				// suppressed meanwhile.
				if (PopupItemShopN._select[_itemIdx])
				{
					if (Global.freeItem[_itemIdx] > 0)
					{
						showEmptyPopup = false;
						BtnSelect();
						showEmptyPopup = true;
					}
				}
			}
		}
		// Passing true marks the first pass, so a stored bundle selection turns the basic flags on
		// without clearing any.
		Refresh(true);
	}

	/// <summary>
	/// The six level-gated types get the level-lock background; any other type is handled by
	/// ComingSoon instead.
	/// </summary>
	void Lock () {
		if (_type == ItemTypeN.rainbowBlockIcon ||
		    _type == ItemTypeN.clock ||
		    _type == ItemTypeN.removeColor ||
		    _type == ItemTypeN.superBomb ||
		    _type == ItemTypeN.feverFP ||
		    _type == ItemTypeN.allitemUse){
			Destroy (_cherryIcon.gameObject);
			_cherryIcon = null;

			_spriteBG.atlas = PopupItemShopN._instance.AtlasChina;
			_spriteBG.spriteName = "shop_item_slot_level-lock";
			_spriteBG.MakePixelPerfect();
		}
		else {
			ComingSoon();
			return;
		}
		
		// Nulled widget fields make Refresh skip the price and count labels, and the disabled
		// collider makes it return early.
		Destroy(_spriteItem.gameObject);
		Destroy(_spriteSale.gameObject);
		Destroy(_textPrice.gameObject);
		Destroy(_textCount.gameObject);

		_spriteItem = null;
		_textPrice = null;
		_spriteSale = null;
		_textCount = null;

		collider.enabled = false;
	}

	void ComingSoon () {
		// Keeps _spriteBG on its current atlas, whereas Lock's level-lock sprite comes from
		// AtlasChina.
		_spriteBG.spriteName = "itemCLock";
		
		Destroy (_cherryIcon.gameObject);
		_cherryIcon = null;
		Destroy(_spriteItem.gameObject);
		Destroy(_spriteSale.gameObject);
		Destroy(_textPrice.gameObject);
		Destroy(_textCount.gameObject);
		
		_spriteItem = null;
		_spriteSale = null;
		_textPrice = null;
		_textCount = null;
		
		collider.enabled = false;
	}

	/// <summary>
	/// A selection attempt first checks the cost. The toggle then updates sibling slots, moves the
	/// cost between the player's balance and the escrow totals Global._itemCoin or
	/// Global._itemFPoint, and notifies the popup.
	/// </summary>
	public void BtnSelect()
	{
		useCherry = false;

		if (!bSelect)
		{
			// Items from paint upward can only be taken from the free count, never bought.
			if (_type >= ItemTypeN.paint && Global.freeItem[_itemIdx] <= 0)
			{
				if (showEmptyPopup)
				{
					TopUIManager.instance.OpenSpinItemEmpty();
				}
				else
				{
					PopupItemShopN._select[_itemIdx] = bSelect;
				}
				return;
			}

			//아이템이 무료가 아닌 경우
			if (_itemIdx >= 0 && _itemIdx < 10 && Global.freeItem[_itemIdx] > 0)
			{}
			else
			if (_type == ItemTypeN.feverFP)
			{
				if (price > Global._FPoint){
					if (showEmptyPopup)
						TopUIManager.instance.OpenPopupMessage("INFO",Global.instance.GetString(EString.eMessageBox_EmptyFP),BoxType.eImageText_OK,"FPoint",false,"Prefab/PopupMessage",true);
					else
					{
						PopupItemShopN._select[_itemIdx] = bSelect;
					}
					return;
				}
			}
			else if (price > Global._allCherryCount)
			{
				if (showEmptyPopup)
				{
					TopUIManager.instance.OpenCherryEmpty();
				}
				else
				{
					PopupItemShopN._select[_itemIdx] = bSelect;
				}
				return;
			}
		}

		// The toggle happens only after the checks pass; deselecting never needs a check.
		bSelect = !bSelect;

		bool isReset = false;
		bool isReset2 = false;

		//전체선택했을경우
		//전체선택부터 이전 리스트까지는 풀어버림
		//기이템선택아니면 전체 해제로 변경
		if (_type == ItemTypeN.allitemUse){
			foreach (var item in PopupItemShopN._instance.itemList)
			{
				if (item == this)
					break;
				item.bSelect = false;
				PopupItemShopN._select[item._itemIdx] = item.bSelect;
				item.Refresh();
			}
		}
		else if (_type >= ItemTypeN.paint){
			foreach (var item in PopupItemShopN._instance.itemList){
				if (bSelect &&
				    item._type >= ItemTypeN.paint &&
				    item.bSelect && item != this){
					item.bSelect = false;
					PopupItemShopN._select[item._itemIdx] = item.bSelect;
					item.Refresh();
				}
			}
		}
		else {
			//3번째 리스트 이전
			if (bSelect){
				// Stays true only if every slot before the first one of type superBomb or later is
				// selected and not free. The set is then swapped for the bundle: it is selected,
				// and every slot before it, this one included, is unselected.
				isReset2 = true;
				foreach (var item in PopupItemShopN._instance.itemList)
				{
					if (item._type >= ItemTypeN.superBomb)
						break;
					//전체
					if (!item.bSelect || Global.freeItem[item._itemIdx] > 0){
						isReset2 = false;
					}
				}
				
				if (isReset2){
					isReset = true;
					foreach (var item in PopupItemShopN._instance.itemList)
					{
						//전체선택
						if (item._type == ItemTypeN.allitemUse){
							item.bSelect = true;
							item.Refresh();
							PopupItemShopN._instance.SelectItem(item.bSelect,item);
							PopupItemShopN._select[item._itemIdx] = item.bSelect;
							break;
						}
						//기타
						else{
							item.bSelect = false;
							item.Refresh();
							PopupItemShopN._select[item._itemIdx] = item.bSelect;
						}
					}
				}
			}

			//전체선택 풀림
			if (!isReset2 && _type <= ItemTypeN.superBomb){
				bool resetAll = false;
				foreach (var item in PopupItemShopN._instance.itemList)
				{
					if (item._type == ItemTypeN.allitemUse && item.bSelect){
						resetAll = true;
					}
				}

				if (resetAll){
					for (int i=0;i<PopupItemShopN._instance.itemList.Count;i++)
					{
						if (PopupItemShopN._instance.itemList[i] != this && PopupItemShopN._instance.itemList[i]._type == ItemTypeN.allitemUse)
						{
							Global._allCherryCount += Global._itemCoin;
							Global._itemCoin = 0;
							PopupItemShopN._instance.itemList[i].bSelect = false;
							PopupItemShopN._instance.itemList[i].Refresh();
							PopupItemShopN._select[PopupItemShopN._instance.itemList[i]._itemIdx] = PopupItemShopN._instance.itemList[i].bSelect;
						}
					}
				}
			}
		}
		
		if (_itemIdx >= 0 && _itemIdx < 10 && Global.freeItem[_itemIdx] > 0)
		{}
		else
		if (_type == ItemTypeN.feverFP)
		{
			if (bSelect){
				Global._FPoint -= price;
				Global._itemFPoint += price;
			}
			else {
				Global._FPoint += price;
				Global._itemFPoint -= price;
			}
		}
		//전체선택으로바뀜
		else if (isReset){
			Global._allCherryCount += Global._itemCoin;
			Global._itemCoin = 0;
			Global._allCherryCount -= Global.powerUpCost_AllSelect;
			Global._itemCoin += Global.powerUpCost_AllSelect;
		}
		else if (bSelect){
			if (_type == ItemTypeN.allitemUse){
				Global._allCherryCount += Global._itemCoin;
				Global._itemCoin = 0;
			}
			else {
				useCherry = true;
			}
			Global._allCherryCount -= price;
			Global._itemCoin += price;
		}
		else {
			Global._allCherryCount += price;
			Global._itemCoin -= price;
		}

		//화면에 표시
		if (!isReset2)
		{
			// A conversion skips this redraw because the loop above already unselected and
			// refreshed this slot.
			Refresh();
		}

		//전체선택 해제는 아래 로직이 필요없다
		if (isReset) return;

		// On boss stages only the five available power-ups are forwarded to the popup.
		if (Global.IsBossStage())
		{
			if (_type == ItemTypeN.rainbowBlockIcon ||
			    _type == ItemTypeN.clock ||
			    _type == ItemTypeN.removeColor ||
			    _type == ItemTypeN.superBomb ||
			    _type == ItemTypeN.allitemUse)
				PopupItemShopN._instance.SelectItem(bSelect, this);
		}
		else
		{
			PopupItemShopN._instance.SelectItem(bSelect, this);
		}

		//FP 도움말
		if (!PopupItemShopN._select[this._itemIdx] && GameManager.instance == null && bSelect && _type == ItemTypeN.feverFP && !PlayerPrefs.HasKey("HelpFp")){
			PlayerPrefs.SetInt("HelpFp",1);
			PopupHelp popupHelp = TopUIManager.instance.OpenPopupHelp().GetComponent<PopupHelp>();
			popupHelp._textData = EString.eHelp_FP;
			popupHelp._imageData = "Texture/helpFP";
		}
		
		PopupItemShopN._select[this._itemIdx] = bSelect;

		// If superBomb, rainbow, clock and removeColor slots are all selected and none is free, a
		// tap is simulated on the bundle slot; slots of other types are skipped.
		bool allBonusUse = true;
		ItemSelect allItem = null;
		foreach (var item in PopupItemShopN._instance.itemList)
		{
			if (item._type == ItemTypeN.allitemUse) {
				allItem = item;
				continue;
			}
			
			if (item._type != ItemTypeN.superBomb &&
			    item._type != ItemTypeN.rainbowBlockIcon &&
			    item._type != ItemTypeN.clock &&
			    item._type != ItemTypeN.removeColor) {
				continue;
			}

			if (!item.bSelect || Global.freeItem[item._itemIdx] > 0){
				allBonusUse = false;
				break;
			}
		}

		if (allBonusUse) {
			allItem.BtnSelect();
		}
	}

	//스핀에서 아이템 창이 다시 켜졌을때
	public void ItemSpinReflesh(){
		// If a copy became free while this slot was held with cherries, the cherry charge is
		// refunded because the free copy now covers it.
		if (bSelect && _itemIdx >=0 && _itemIdx < 10 && Global.freeItem[_itemIdx] > 0 && useCherry){
			Global._allCherryCount += price;
			Global._itemCoin -= price;
			useCherry = false;
		}

		Refresh(true);
	}

	/// <summary>
	/// in_first is true only when called from Start and ItemSpinReflesh. The Global flags written
	/// here carry the selection out of the popup.
	/// </summary>
	private void Refresh(bool in_first = false) {
		//체리 아이콘
		if (_textPrice != null && _itemIdx >=0 && _itemIdx < 10)
		{
			if (Global.freeItem[_itemIdx] > 0)
			{
				//textPrice 의 그림이 . 이 있더라서 방법을 찾을수 없어서 그냥 체리를 제거한다
				if (_cherryIcon != null)
				{
					// The icon's presence acts as a done flag, so the label moves 8 units left
					// only once however often Refresh runs.
					Destroy(_cherryIcon.gameObject);
					_cherryIcon = null;
					_textPrice.text = "FREE";
					_textPrice.transform.localPosition += Vector3.left * 8f;
				}
			}
			else
			{
				_textPrice.text = price.ToString();
			}
		}

		//체리 아이콘
		if (_textPrice != null && _itemIdx == 10)
		{
			_textPrice.text = price.ToString();
		}

		// Locked and coming-soon slots disabled their collider and stop here.
		if (!collider.enabled) return;

		if (bSelect){
			if (_type < ItemTypeN.paint){
				_spriteBG.spriteName = "itemSelectBg_";
			}
			else {
				_spriteBG.spriteName = "itemSelectBgS_";
			}
		}
		else {
			if (_type < ItemTypeN.paint){
				_spriteBG.spriteName = "itemSelectBg";
			}
			else {
				_spriteBG.spriteName = "itemSelectBgS";
			}
		}
		
		// Shows the free copies left after this selection: with 2 free and the slot selected, it
		// reads 1.
		if (_textCount != null){
			if (_itemIdx >= 0 && _itemIdx < 10)
			{
				if (Global.freeItem[_itemIdx] > 0){
					_textCount.gameObject.SetActive(true);
					if (bSelect){
						_textCount.text = (Global.freeItem[_itemIdx]-1).ToString();
					}
					else{
						_textCount.text = Global.freeItem[_itemIdx].ToString();		
					}
				}
				else{
					_textCount.gameObject.SetActive(false);
				}
			}
			else
			{
				_textCount.gameObject.SetActive(false);
			}
		}

		if (_type == ItemTypeN.rainbowBlockIcon ){
			Global._itemAddRainbow = bSelect;
		}
		else if (_type == ItemTypeN.clock){
			Global._itemGameTime = bSelect;
		}
		else if (_type == ItemTypeN.removeColor){
			Global._itemRemoveColor = bSelect;
		}
		else if (_type == ItemTypeN.superBomb){
			Global._itemSuperBomb = bSelect;
		}
		else if (_type == ItemTypeN.allitemUse){
			//팝업 처음 열때만 동작함.
			if (in_first){
				// On the first pass a stored bundle only turns the rainbow, time and remove-color
				// flags on. Later toggles mirror bSelect into them and into ItemUseTemp 1 to 3;
				// super bomb is not among them.
				if (bSelect){
					Global._itemAddRainbow = bSelect;
					Global._itemGameTime = bSelect;
					Global._itemRemoveColor = bSelect;
				}
			}
			else{
				Global._itemAddRainbow = bSelect;
				Global._itemGameTime = bSelect;
				Global._itemRemoveColor = bSelect;
				
				for (int i=1;i < 4;i++){
					if (bSelect){
						Global.ItemUseTemp[i] = true;
					}
					else{
						Global.ItemUseTemp[i] = false;
					}
				}
			}
		}
		else if (_type == ItemTypeN.feverFP){
			Global._itemFriendPower = bSelect;
			if (bSelect){
				List<int> bestRabbitList = new List<int>();

				// Scans from a random start within the first min(Count, 500) friends, wrapping at
				// that bound, for Count steps. With 3 friends starting at 1 it visits 1, 2, 0;
				// beyond 500 friends indices repeat. Virtual friends and the user are skipped, and
				// the last eAnimalStart match wins.
				int max = Mathf.Min(DataManager.instance.gameFriendList.Count,500);
				int i = Random.Range(0,max);

				int c = 0;
				GameScoreInfo eAnimalStartInfo = null;
				while(c < DataManager.instance.gameFriendList.Count)
				{
					if (!DataManager.instance.gameFriendList[i].isVirtualFriend
					    && DataManager.instance.gameFriendList[i].sno != DataManager.instance.userProfile.sno)
					{
						if (DataManager.instance.gameFriendList[i].scoreInfo.bestAnimal == BlockType.blockRabbit1)
						{
							bestRabbitList.Add(i);
						}
						else if (DataManager.instance.gameFriendList[i].scoreInfo.bestAnimal == BlockType.eAnimalStart)
						{
							eAnimalStartInfo = DataManager.instance.gameFriendList[i].scoreInfo;
						}
					}

					c++;
					i++;
					if (i >= max)
						i = 0;
				}

				// One chance in ten picks a random rabbit friend. Otherwise the eAnimalStart
				// friend is used, or else a placeholder virtual profile with no best animal.
				if (Random.Range(0,10) < 1 && bestRabbitList.Count > 0)
				{
					PopupItemShopN._selectFriend = DataManager.instance.gameFriendList[bestRabbitList[Random.Range(0,bestRabbitList.Count)]].scoreInfo;
				}
				else if (eAnimalStartInfo != null)
				{
					PopupItemShopN._selectFriend = eAnimalStartInfo;
				}
				else
				{
					PopupItemShopN._selectFriend = new GameScoreInfo(-1,BlockType.none);

					UserProfile user = new UserProfile("0","BONI",string.Empty);
					user.isVirtualFriend = true;
					PopupItemShopN._selectFriend.userProfile = user;
					PopupItemShopN._selectFriend.bestAnimal = BlockType.none;
				}
			}
			else {
				PopupItemShopN._selectFriend = null;
			}

			// True only when the selected slot's index 0 entry holds exactly one free copy.
			PopupFriendPoint.freeUseBestAnimal = Global.freeItem[0] == 1 && bSelect? true : false;
		}
		else if (_type == ItemTypeN.paint){
			Global._itemSpin_paint = bSelect;
		}
		else if (_type == ItemTypeN.itemBlueberry){
			Global._itemSpin_blueberry = bSelect;
		}
		else if (_type == ItemTypeN.throwStar){
			Global._itemSpin_star = bSelect;
		}
		
		//무료아이템일 경우 무료는 평균 1번이기 때문에 기본 아이템을 변경해서 체리를 날리지 않는다
		if (_itemIdx >=0 && _itemIdx < 10){
			// Free uses are recorded in freeItemUseTemp and paid ones in ItemUseTemp, under the
			// same index.
			if (Global.freeItem[_itemIdx] > 0){
				if (bSelect){
					Global.freeItemUseTemp[_itemIdx] = true;
				}
				else{
					Global.freeItemUseTemp[_itemIdx] = false;
				}
			}
			else{
				if (bSelect){
					Global.ItemUseTemp[_itemIdx] = true;
				}
				else{
					Global.ItemUseTemp[_itemIdx] = false;
				}
			}
		}
	}
}
