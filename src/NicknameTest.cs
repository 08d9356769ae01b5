/*
 * Unity calls Start once; it validates a one-character nickname and logs input and result.
 */
using UnityEngine;
using System.Diagnostics;
using System.Reflection;

public class NicknameTest : MonoBehaviour {

	// Use this for initialization
	void Start () {

		NicknameValidator nicknameValidator = new NicknameValidator();
	
		string str = "见";

		// StackFrame(0) supplies this method's name for the log prefix.
		MyDebugLogger.Log("NicknameTest::" + new System.Diagnostics.StackFrame(0, true).GetMethod().Name + " - str : " + str);

		bool ret = nicknameValidator.IsValid(str);

		MyDebugLogger.Log("NicknameTest::" + new System.Diagnostics.StackFrame(0, true).GetMethod().Name + " - ret : " + ret);
	}
}
