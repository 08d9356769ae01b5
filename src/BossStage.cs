/*
 * A boss stage that loads the "M" texture set and draws the boss mesh in render queue 2997. Before
 * the fight it holds on a support popup until that popup sets PopupSupport._isEndPopup. StartGame
 * runs a timed intro and shows the first-boss tutorial only on the first boss at full HP.
 * SendResult waits for game end and posts rewards and boss HP to "setresult_boss.nhn". It then
 * polls GameManager.state_result until it is nonzero, and ShowResult shows any tutorial before
 * opening the boss monster window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossStage : ItemEnabledStage
{
	public BossStage(TutorialInterface tutorial)
	{
		_tutorial = tutorial;
	}

	public override void Refresh()
	{
		_meshMountain.transform.localPosition = new Vector3(0.09849788f, 4.00983f, 11.3823f);
		_meshTree.renderer.sharedMaterial.mainTexture = Resources.Load("Texture/ObjectsM") as Texture;
		_meshMountain.transform.localScale = Vector3.one;
		_meshSky.renderer.material.mainTexture = Resources.Load("Texture/SkyM") as Texture;
		_meshMountain.renderer.material.mainTexture = Resources.Load("Texture/MountainM") as Texture;
		_meshGround.renderer.material.mainTexture = Resources.Load("Texture/GroundM") as Texture;
		_meshPlant.renderer.material.mainTexture = Resources.Load("Texture/GroundPlant") as Texture;
		
		_meshMountain.transform.localPosition = new Vector3(0.09849788f, 4.00983f, 11.3823f);
		_meshMountain.transform.localScale = Vector3.one;
		
		// 2997 sits just below Unity's Transparent queue of 3000, so the boss draws before
		// standard transparent objects.
		_meshBoss.renderer.material.renderQueue = 2997;
	}
	
	public override IEnumerator ShowStartPopup()
	{
		TopUIManager.instance.OpenPopupSupport().GetComponent<PopupSupport>();
		// Cleared before polling, so a true left over from an earlier popup cannot end the wait at
		// once.
		PopupSupport._isEndPopup = false;
		while (true) {
			if (PopupSupport._isEndPopup) {
				break;
			} else {
				yield return null;
			}
		}
		yield return StartCoroutine(base.ShowStartPopup());
	}

	public override IEnumerator StartGame(GameObject countdownText)
	{
		ShowEnemyAnimation();
		// The delays add up to 1.5 + 0.5 + 1 + 3 = 6 seconds before the blocks appear.
		yield return new WaitForSeconds(1.5f);
		Global.AudioPlay(GameManager.instance._audioBossLand);
		ShowCharacter();
		yield return new WaitForSeconds(0.5f);
		GameManager.instance._bossTPos.gameObject.SetActive(true);
		GameManager.instance._bossTPos.delay = 0.8f;
		yield return new WaitForSeconds(1f);
		AudioClip au = Resources.Load("Audio/boss_appear") as AudioClip;
		Global.AudioPlay(au);

		yield return new WaitForSeconds(3f);
		ShowBlock();
		
		// Runs only on the very first boss fight, and only while the boss is still at full HP.
		if (Global._bossCount == 0 && Global.bossHP == Global.bossHPMax) {
			GameManager.instance._bossFirstHelp = true;
			TutorialBoss._stringIndex = EString.eTutorialKey1;
			TopUIManager.instance.OpenPopupTutorial("TutorialBoss");
			// Holds the countdown until the tutorial popup clears LevelManager._tutorial.
			while (LevelManager._tutorial) {
				yield return null;
			}
		}
		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine(Countdown(countdownText));
	}

	public override void PlayBGM()
	{
		base.audio.clip = Resources.Load("Audio/bossBgm") as AudioClip;
		base.audio.Play();
	}

	public override IEnumerator SendResult()
	{
		yield return new WaitForSeconds(0.5f);
		while (true) {
			if (GameManager.instance.GameEnd()) {
				break;
			} else {
				yield return null;
			}
		}
		
		Dictionary<string,object> dic = new Dictionary<string, object>();
		// Adds 500 to the global coin total on each run before sending it, so the stored total
		// keeps the bonus.
		Global._cherryCount += 500;
		dic.Add("coin",Global._cherryCount + "");
		dic.Add("jewel",Global._rewardItemGemCount + "");
		dic.Add("bossKey",Global._rewardItemKeyCount + "");
		dic.Add("bossAtk",Global.bossAtkTmp + "");
		dic.Add("Ticket",Global._rewardItemAnimalTicketCount + "");
		// A defeated boss is sent as "-1". For example, HP of -30 sends "-1", while HP of 120
		// sends "120".
		if (Global.bossHP <= 0) {
			dic.Add("bossHp","-1");
		} else {
			dic.Add("bossHp",Global.bossHP + "");
		}
		CommandManager.instance.AddCommand("setresult_boss.nhn",dic,new CommandDelegate(GameManager.instance.CommandDelegate_Result),true,null,null);
		// Returns only once the result callback has changed state_result from 0.
		while(GameManager.instance.state_result == 0) {
			yield return null;
		}
	}

	public IEnumerator ShowResult()
	{
		// The clear tutorial takes precedence if both the clear and fail flags are set.
		if (GameManager.instance._bossFirstClearHelp) {
			MyDebugLogger.Log("2");
			TutorialBoss._stringIndex = EString.eTutorialKey3;
			TopUIManager.instance.OpenPopupTutorial("TutorialBoss");
			while (LevelManager._tutorial) {
				yield return null;
			}
		} else if (GameManager.instance._bossFirstFailHelp) {
			MyDebugLogger.Log("3");
			TutorialBoss._stringIndex = EString.eTutorialKey2;
			TopUIManager.instance.OpenPopupTutorial("TutorialBoss");
			while (LevelManager._tutorial) {
				yield return null;
			}
		}
		TopUIManager.instance.OpenBossMonsterWindow();
	}

	protected void CheckLevelUp()
	{
	}
}
