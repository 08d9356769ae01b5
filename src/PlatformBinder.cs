using System.Collections;


/// <summary>
/// 플랫폼별 유저 바인딩 인터페이스
/// </summary>
public interface PlatformBinder
{
    #region 초기화 메서드    
    /// <summary>
	/// 초기화 완료 여부 확인
    /// </summary>    
    bool IsInitialized();
    #endregion
	
	#region 로그인 메서드    
    /// <summary>
	/// 로그인
    /// </summary>    
	void Login();
	
	/// <summary>
	/// 로그인 완료 여부 확인
	/// </summary>
	bool IsLoginCompleted(); 
	
	/// <summary>
	/// 로그아웃
	/// </summary>
	void Logout(); 
	
	/// <summary>
	/// 유저 ID 조회
	/// </summary>
	string GetUserId();
    #endregion
	
	#region 결제 메서드    
    /// <summary>
	/// 결제
    /// </summary>    
    IEnumerator Purchase(string productId, int productType, float price);
	
	/// <summary>
	/// 구매 상태 조회
	/// </summary>
	PurchaseState GetPurchaseState();	
    #endregion
}
