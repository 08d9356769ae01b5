// Stand-in for UCGameSdk, the UC channel SDK's bridge; its sign-in and billing are not rebuilt.
// Written from the calls in src/ (showFloatButton, exitSDK) and the entry points UCBinder uses: init
// answers at once, login answers with the user id of the UC_USER_ID setting (environment variable)
// or else "uc" and the device id (a channel account, not the device's own id), and every payment
// answers unpaid unless a test has called SetPaymentAnswerForTest(true).
using System;
using UnityEngine;

public static class UCGameSdk {
	private static bool paymentAnswer = false;

	public static void initSDK(Action<bool> onInit) {
		Debug.Log("UCGameSdk.initSDK");
		onInit(true);
	}

	public static void login(Action<string> onLogin) {
		string userId = Environment.GetEnvironmentVariable("UC_USER_ID");
		if (string.IsNullOrEmpty(userId)) {
			userId = "uc" + SystemInfo.deviceUniqueIdentifier;
		}
		Debug.Log("UCGameSdk.login " + userId);
		onLogin(userId);
	}

	public static void logout() {
		Debug.Log("UCGameSdk.logout");
	}

	/// <summary>Answers whether the product was paid for: unpaid, unless a test set otherwise.</summary>
	public static void pay(string productId, float price, Action<bool> onPayResult) {
		Debug.Log("UCGameSdk.pay " + productId + " " + price + " paid=" + paymentAnswer);
		onPayResult(paymentAnswer);
	}

	/// <summary>For tests only: the answer every later payment gets.</summary>
	public static void SetPaymentAnswerForTest(bool paid) {
		paymentAnswer = paid;
	}

	public static void showFloatButton(float x, float y, bool visible) {
		Debug.Log("UCGameSdk.showFloatButton " + x + "," + y + " " + visible);
	}

	public static void exitSDK() {
		Debug.Log("UCGameSdk.exitSDK");
	}
}
