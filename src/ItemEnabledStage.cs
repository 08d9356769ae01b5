/*
 * Runs the pre-game popup sequence for stages that allow items, and builds the friend-power UI
 * object. ShowStartPopup is a coroutine. When a friend was picked it first waits for the
 * friend-power popup to close. From level 4 up, outside the tutorials, it then opens an item
 * popup: a fixed one on certain levels for players with zero experience, otherwise one chosen by a
 * random roll. Each path that opens an item popup sets GameManager.bShowRandomItem, and all paths
 * end by waiting for that flag to turn false. InitFriendPower stores the new FriendPower in the
 * inherited fpObj, which Stage.FriendPower later starts.
 */
using System.Collections;
using UnityEngine;

public abstract class ItemEnabledStage : Stage
{
    public override IEnumerator ShowStartPopup()
    {
		// The static _sEndPopup flag is cleared after opening and before polling, so a true value
		// left by an earlier popup cannot end the wait at once.
		if(PopupItemShopN._selectFriend != null) {
			GameObject go = TopUIManager.instance.OpenPopupFriendPower();
			PopupFriendPoint popup = go.GetComponent<PopupFriendPoint>();
			PopupFriendPoint._sEndPopup = false;
			// Polls once per frame until the popup sets PopupFriendPoint._sEndPopup.
			while(true) {
				if(PopupFriendPoint._sEndPopup) {
					break;
				}
				yield return null;
			}
		}

        // No item offer is made below level 4, during the level tutorial, or while
        // _tutorialAnimalBuy is set.
        if(Global._level >= 4 && !LevelManager._tutorial && !Global.instance._tutorialAnimalBuy)
        {
            // Reseeds Unity's shared generator from Global.GetTime(), so later Random calls
            // anywhere also follow this seed.
            Random.seed = Global.GetTime();
            // Integer Random.Range excludes its upper bound, so index spans 0..randomItemPro, and
            // only 1, 2 and 3 can open a popup below. For example, randomItemPro 9 gives ten
            // outcomes, three of which may offer an item.
            int index = Random.Range(0,Global.randomItemPro + 1);

            // With a friend selected, the roll is redone. The friend's best animal is looked up in
            // _animalLevelData, falling back to entry 0 when nothing matches. A classInfo of 3 or
            // more narrows the range to 0..5 (three hits in six); otherwise it is 0..10 (three in
            // eleven).
            if(PopupItemShopN._selectFriend != null)
            {
				int animalIndex = 0;
				for(int i = 0; i < Global.instance._animalLevelData.Length; i++) {
					if(PopupItemShopN._selectFriend.bestAnimal == Global.instance._animalLevelData[i]._type) {
						animalIndex = i;
						break;
					}
				}
				if(Global.instance._animalLevelData[animalIndex].classInfo >= 3) {
                    index = Random.Range(0,6);
                }
                else
                {
                    index = Random.Range(0,11);
                }
            }

            // Zero-experience players on odd levels from 13 up get an offer fixed by level % 4,
            // with the free flag withheld on boss stages. For example, level 13 gives 1 and opens
            // the rainbow party, while level 15 gives 3, which opens nothing.
            if(Global._level >= 13 && (Global._level % 2) == 1 && Global._userExp == 0)
            {
                yield return new WaitForSeconds(0.5f);
                int random = Global._level % 4;
                if(random == 0)
                {
                    if(!Global.IsBossStage())
                    {
                        PopupTimeBonus._free = true;
                    }
                    GameManager.bShowRandomItem = true;
                    TopUIManager.instance.OpenPopupTimePlus();
                }
                else if(random == 1)
                {
                    if(!Global.IsBossStage())
                    {
                        PopupRainbowParty._free = true;
                    }
                    GameManager.bShowRandomItem = true;
                    TopUIManager.instance.OpenPopupRainbowParty();
                }
                else if(random == 2)
                {
                    if(!Global.IsBossStage())
                    {
                        PopupimaPainter._free = true;
                    }
                    GameManager.bShowRandomItem = true;
                    TopUIManager.instance.OpenPopupImaPainter();
                }
            }
            else
            {
                // For zero-experience players, levels 4/8 give a free time bonus, 5/9 a free
                // rainbow party and 6/10 a free painter. Levels 7/11 give nothing. Each case jumps
                // to End, so the random offer below is skipped.
                if(Global._level == 4 || Global._level == 8)
                {
                    if(Global._userExp == 0)
                    {
                        PopupTimeBonus._free = true;

                        yield return new WaitForSeconds(0.5f);
                        GameManager.bShowRandomItem = true;
                        TopUIManager.instance.OpenPopupTimePlus();

                        goto End;
                    }
                }
                if(Global._level == 5 || Global._level == 9)
                {
                    if(Global._userExp == 0)
                    {
                        PopupRainbowParty._free = true;
                        
                        yield return new WaitForSeconds(0.5f);
                        GameManager.bShowRandomItem = true;
                        TopUIManager.instance.OpenPopupRainbowParty();

                        goto End;
                    }
                }
                if(Global._level == 6 || Global._level == 10)
                {
                    if(Global._userExp == 0)
                    {
                        PopupimaPainter._free = true;
                        
                        yield return new WaitForSeconds(0.5f);
                        GameManager.bShowRandomItem = true;
                        TopUIManager.instance.OpenPopupImaPainter();

                        goto End;
                    }
                }
                if(Global._level == 7 || Global._level == 11)
                {
                    if(Global._userExp == 0)
                    {
                        goto End;
                    }
                }

                // The random index picks the offer. The time offer is skipped while
                // Global._itemGameTime is set, and the rainbow and painter offers need levels 5
                // and 6 respectively.
                if(index == 1 && !Global._itemGameTime)
                {
                    yield return new WaitForSeconds(0.5f);
                    GameManager.bShowRandomItem = true;
					TopUIManager.instance.OpenPopupTimePlus();
                }
                else if(Global._level >= 5 && index == 2)
                {
                    yield return new WaitForSeconds(0.5f);
                    GameManager.bShowRandomItem = true;
                    TopUIManager.instance.OpenPopupRainbowParty();
                }
                else if(Global._level >= 6 && index == 3)
                {
                    yield return new WaitForSeconds(0.5f);
                    GameManager.bShowRandomItem = true;
                    TopUIManager.instance.OpenPopupImaPainter();
                }
            }
        
            // All branches meet here and wait frame by frame until the opened popup clears
            // bShowRandomItem.
            End:
            while(GameManager.bShowRandomItem)
            {
                yield return null;
            }
        }
    }

    public override void InitFriendPower()
    {
        if (PopupItemShopN._selectFriend != null)
        {
            GameObject fp = Resources.Load("FriendPower") as GameObject;
            fpObj = NGUITools.AddChild(UIManager.instance._uiPanel.gameObject, fp).GetComponent<FriendPower>();
            // Places the new object 2000 units to the left of the panel's origin until FriendPower
            // starts it.
            fpObj.transform.localPosition = Vector3.right * -2000;
        }
    }
}
