/*
 * Congratulates the player on a finished daily mission and offers the bonus stage. Both buttons
 * set Global._dailyMissionClearFlag to 2. Choosing the bonus stage hands off to
 * ViewRank.PopupBonusStage. Closing shows a notice, and its OK both destroys this popup and calls
 * ViewRank.PopupBonusStageCancle.
 */
using UnityEngine;

public class PopupDailyComplete : PopupBase {
	
	public UILabel _btnBackgroundText;
	public UILabel _textInfo;
	public UILabel _title;
	public UITexture[] _textureList;
	
	private Texture _texture1;
	private Texture _texture2;
	
	void Awake()
	{
		_title.text = LanguagePack.GetString("DailyMissionCompleteTitle");
		_btnBackgroundText.text = LanguagePack.GetString("BonusStage");
		_textInfo.text = LanguagePack.GetString("MissionComplete");
	}
	
	void Start () 
	{
		//로드 및 텍스쳐 할당
		_texture1 = (Texture)Resources.Load("Texture/Public/light");
		// Slot 1 gets the light texture and slot 0 the rabbit art, so _textureList needs at least
		// two entries.
		_textureList[1].mainTexture = _texture1;
		
		_texture2 = (Texture)Resources.Load("Texture/DailyMission/cherryRabbit");
		_textureList[0].mainTexture = _texture2;
		
		transform.localPosition = new Vector3(0, 0, -50.0f);
		
		PopupBaseStart();
	}
	
	void BtnBonusStage()
	{
		Global._dailyMissionClearFlag = 2;
		//보너스 스테이지 쿼리 전송
		ViewRank.PopupBonusStage();
	}
	
	void BtnClose()
	{
		Global._dailyMissionClearFlag = 2;
		string msg = LanguagePack.GetString("MissionCompleteExit");
		PopupMessage popupMsg = TopUIManager.instance.OpenPopupMessage("INFO", msg, BoxType.eAllText_OK, string.Empty);
	
		popupMsg.receiveObj = this.gameObject;
		// OK on the notice calls OnCancleBonusStage by this exact name; the popup itself stays
		// open until then.
		popupMsg.functionYes = "OnCancleBonusStage";
	}
	
	void OnCancleBonusStage()
	{
		Global._dailyMissionClearFlag = 2;
		PopupBaseDestroy(false);
		ViewRank.PopupBonusStageCancle();
	}
	
	void OnDestory()
	{
		Resources.UnloadAsset(_texture1);
		Resources.UnloadAsset(_texture2);
	}
}
