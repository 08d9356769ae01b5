using UnityEngine;
using System.Collections;

/// <summary>
/// Stage의 인터페이스
/// </summary>
public interface StageInterface
{
	/// <summary>
	/// 튜토리얼 셋팅
	/// </summary>
    void SetTutorial(TutorialInterface tutorial);
	
	/// <summary>
	/// 튜토리얼 출력하기 시도
	/// </summary>
	void ShowTutorial();
	
	/// <summary>
	/// Has no documented contract; implementers define what is redrawn.
	/// </summary>
	void Refresh();
	
	/// <summary>
	/// 적 기물 생성 Mesh를 동일하게 설정
	/// </summary>
    void SetMesh(GameObject meshAll, GameObject meshGround, GameObject meshPlant, GameObject meshMountain, GameObject meshSky, GameObject meshTree, GameObject meshBoss);
	
	/// <summary>
	/// 스테이지 화면 출력
	/// </summary>
    void ShowStage();
	
	/// <summary>
	/// 게임 시작 전 팝업 출력
	/// </summary>
	IEnumerator ShowStartPopup();
	
	/// <summary>
	/// Members from here follow the order of a game session, from start through end, result and
	/// sound.
	/// </summary>
	void InitFriendPower();
	
	/// <summary>
	/// 게임 시작 (게임오버시 리턴함)
	/// </summary>
	IEnumerator StartGame(GameObject countdownText);
	
	/// <summary>
	/// 게임 종료 후 팝업 출력
	/// </summary>
	IEnumerator ShowEndPopup();
	
	/// <summary>
	/// Takes the same countdown object as StartGame.
	/// </summary>
	IEnumerator ShowMagicSecondsPopup(GameObject countdownText);
	
	IEnumerator BonusTime();
	
	/// <summary>
	/// Returns a bool instead of an enumerator, so the caller can branch on the result.
	/// </summary>
	bool ShowSpinWindow ();
	
	IEnumerator FriendPower();
	
	void CalculateExperience();
	
	IEnumerator RankUp();
	
	IEnumerator SendResult();
		
	IEnumerator ShowSendThanksCloverToFriendPopup();
	
	/// <summary>
	/// 게임 종료 후 결과 화면 출력
	/// </summary>
	IEnumerator ShowResult();
		
	//Sound Method
	void PlayBGM();
	void PauseBGM();
	void StopBGM();
}
