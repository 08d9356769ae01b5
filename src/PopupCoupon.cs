/*
 * Lets the player type a coupon code and redeem it on the server. BtnCommit runs the code through
 * StringValidator, and only a valid code is sent as "couponNo". UseCouponResponseResult reads the
 * reply's type field. For type 1 it copies the server's balances into the Global counters for each
 * granted reward and shows success; types 0, -1, -2 and -3 each show their own message. The popup
 * is destroyed after every response, whatever its type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PokopangProtocols;

public class PopupCoupon : PopupBase {
	
	public UISprite _btnBackground;
	public UILabel _textInfo;
	public UILabel _title;
	
	//쿠폰코드 텍스트 박스
	public UILabel _codeLabel;
	
	void Awake()
	{
		_title.text = LanguagePack.GetString("CouponTitle");
		_textInfo.text = Global.instance.GetString(EString.eCouponInfo);
	}
	
	void Start () 
	{
		PopupBaseStart();
	}

	public void BtnCommit()
	{
		
		StringValidator validator = new StringValidator();

		
		// The same label text that passed validation is the one sent as couponNo.
		bool isValidMessage = validator.IsValid(_codeLabel.text);
		
		if (isValidMessage == true)
		{
			Dictionary<string, object> query = new Dictionary<string, object>();
			query.Add("couponNo", _codeLabel.text);
			
			CommandManager.instance.AddCommand("etc/useCoupon.privilix", query, UseCouponResponseResult);	
		}
		else
		{
			Debug.Log("PopupCoupon::" + new System.Diagnostics.StackFrame(0, true).GetMethod().Name + " - " + validator.GetErrorMessage());
			// An invalid code is only logged and reported to the player; no request is sent and
			// the popup stays open.
			TopUIManager.instance.OpenPopupMessage("INFO", LanguagePack.GetString("InvalidCharacterDetected"), BoxType.eAllText_OK, string.Empty);			
		}
	}
	
	IEnumerator UseCouponResponseResult(int in_result, string in_data)
	{
		// The reply is deserialized without looking at in_result; only its type field decides what
		// happens.
		PokopangProtocols.UseCouponResponse response = PokopangJsonWrapper.Deserialize<PokopangProtocols.UseCouponResponse>(in_data);
		
		
        if (response.type == 1)
        {
            // A success reply without a reward list or balance cannot be applied, so an error
            // popup opens and this popup closes at once.
            if(response.reward == null || response.balance == null)
            {
                CommandManager.instance.OpenPopupError(ErrorCode.UNDEFINED, "Coupon Error");
                PopupBaseDestroy(false);
                yield break;
            }
            
            int rewardArrayLength = response.reward.Length;
            for(int i = 0; i < rewardArrayLength; i++)
            {
                RewardType reward = response.reward[i];
                // The balance fields are the server's totals, not increments, so they are assigned
                // rather than added. A reward type listed twice just writes the same total again.
                BalanceInfo balance = response.balance;
                
                if (reward.type == (int)Pokopang.MessageItemType.Gem)
                {
                    // DataManager 에서 balance 값으로부터 계산 되도록 수정
                    Global._gemCount = balance.jewel;
                }
                
                else if (reward.type == (int)RewardItemType.CHERRY)
                {
                    //체리 총 합체리에 데이타 Refresh
                    Global._allCherryCount = balance.coin;
                }
                
                else if (reward.type == (int)Pokopang.MessageItemType.FP)
                {
                    Global._FPoint = balance.fp;
                }
                
                else if (reward.type == (int)Pokopang.MessageItemType.Clover)
                {
                    // Clovers go through CloverSet instead of a direct field write like the other
                    // balances.
                    Global.instance.CloverSet(balance.clover);
                }
                else if (reward.type == (int)Pokopang.MessageItemType.GiftOfHavi)
                {
                    Global._haviCount = balance.havicnt;
                }
                else if (reward.type == (int)Pokopang.MessageItemType.Item)
                {
                   
                }
                else if (reward.type == (int)Pokopang.MessageItemType.Animal)
                {
                    // Finds the first animal level entry whose _type equals reward.extra, raises
                    // its upgrade by one and commits the best animal. If no entry matches, nothing
                    // changes.
                    for (int j=0; j<Global.instance._animalLevelData.Length; j++)
                    {
                        if ((int)Global.instance._animalLevelData[j]._type == reward.extra)
                        {
                            Global.instance._animalLevelData[j].upgrade++;
                            PopupAniSumm.CommitBestAnimal();
                            break;
                        }
                    }
                }
                else if (reward.type == (int)Pokopang.MessageItemType.BronzeAnimalTicket)
                {
                    
                }
                else if (reward.type == (int)Pokopang.MessageItemType.SilverAnimalTicket)
                {
                    
                }
                else if (reward.type == (int)Pokopang.MessageItemType.GoldAnimalTicket)
                {
                    
                }
                else if (reward.type == (int)Pokopang.MessageItemType.PlatinumAnimalTicket)
                {
                    
                }
            }
            
            // Shown once after the loop, whatever the number of rewards, including an empty reward
            // array.
            TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eCouponMessage_Success), BoxType.eAllText_OK, string.Empty);
        }
		else if (response.type == 0)
		{
			TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eCouponMessage_NotAvailable), BoxType.eAllText_OK, string.Empty);
		}
		else if (response.type == -1)
		{
			TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eCouponMessage_AlreadyUsed), BoxType.eAllText_OK, string.Empty);
		}
		else if (response.type == -2)
		{
			TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eCouponMessage_NotUsableForUser), BoxType.eAllText_OK, string.Empty);
		}
		else if (response.type == -3)
		{
			TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eCouponMessage_NotUsableDate), BoxType.eAllText_OK, string.Empty);
		}
		
		// Reached for every type other than the early exit above, including unlisted types, which
		// show no message.
		PopupBaseDestroy(false);
		yield return null;
	}
	
	void BtnClose()
	{
		PopupBaseDestroy(false);
	}
	
	void OnDestory()
	{
		
	}
}
