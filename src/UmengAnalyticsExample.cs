/*
 * Starts Umeng analytics with logging on, then draws two buttons that report starting and
 * finishing a named level.
 */
using UnityEngine;
using Umeng;

public class UmengAnalyticsExample : MonoBehaviour
{
	private void Start()
	{
		Analytics.StartWithAppKeyAndChannelId("app key", "App Store");
		Analytics.SetLogEnabled(true);
	}

	private void OnGUI()
	{
		// GUI.Button is true only on the click event, so each click sends one report.
		if (GUI.Button (new Rect (150, 100, 500, 100), "StartLevel")) {

            // 关卡游戏 开始关卡,追踪玩家玩某一关的过程
            GA.StartLevel ("your level name");

		}
		if (GUI.Button (new Rect (150, 300, 500, 100), "FinishLevel")) {
            // 关卡游戏，完成关
            GA.FinishLevel ("your level name");

		}
		
	}



}
