using System.Collections;
using UnityEngine;

/// <summary>
/// PlatformBinder of the UC channel: sign-in, user id and payment go through UCGameSdk.
/// PlatformManager adds it by name and polls IsInitialized, IsLoginCompleted and GetPurchaseState.
/// </summary>
public class UCBinder : MonoBehaviour, PlatformBinder {
	private bool initialized = false;
	private bool loginCompleted = false;
	private string userId = null;
	private PurchaseState purchaseState = PurchaseState.NONE;

	void Awake() {
		UCGameSdk.initSDK(OnInitSDK);
	}

	private void OnInitSDK(bool success) {
		MyDebugLogger.Log("UCBinder init " + success);
		initialized = success;
	}

	public bool IsInitialized() {
		return initialized;
	}

	public void Login() {
		loginCompleted = false;
		UCGameSdk.login(OnLogin);
	}

	private void OnLogin(string id) {
		userId = id;
		loginCompleted = true;
	}

	public bool IsLoginCompleted() {
		return loginCompleted;
	}

	public void Logout() {
		UCGameSdk.logout();
		userId = null;
		loginCompleted = false;
	}

	public string GetUserId() {
		return userId;
	}

	/// <summary>
	/// Pays through the SDK and ends in SUCCESS only when the SDK answers paid, else in FAIL.
	/// </summary>
	public IEnumerator Purchase(string productId, int productType, float price) {
		purchaseState = PurchaseState.PROGRESS;
		bool answered = false;
		bool paid = false;
		UCGameSdk.pay(productId, price, (result) => {
			paid = result;
			answered = true;
		});
		while (!answered) {
			yield return null;
		}
		purchaseState = paid ? PurchaseState.SUCCESS : PurchaseState.FAIL;
	}

	public PurchaseState GetPurchaseState() {
		return purchaseState;
	}
}
