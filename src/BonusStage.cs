/*
 * A bonus round stage whose Refresh re-enables the ground, plant, sky and mountain meshes, loads
 * the "N" texture set, stretches the mountain and destroys the boss mesh. ShowStage places one
 * prefab under the game panel and a second under the UI panel. The end sequence sets
 * TimesUp.popupEnd when boss HP is at or below zero, then waits for game end, pauses 1.5 seconds
 * and shows the end popup. The magic seconds popup is skipped, and ShowSpinWindow clears the bonus
 * flag as it opens the spin window.
 */
using UnityEngine;
using System.Collections;

public class BonusStage : Stage
{
	public BonusStage(TutorialInterface tutorial)
	{
		_tutorial = tutorial;
	}

	public override void Refresh()
	{
		// Turning the whole scene root off and back on makes Unity run OnDisable and then OnEnable
		// across its hierarchy.
		_meshAll.SetActive(false);
		_meshAll.SetActive(true);

		_meshGround.SetActive(true);
		_meshPlant.SetActive(true);
		_meshSky.SetActive(true);
		_meshMountain.SetActive(true);

		_meshSky.renderer.material.mainTexture = Resources.Load("Texture/SkyN") as Texture;
		_meshMountain.renderer.material.mainTexture = Resources.Load("Texture/MountainN") as Texture;
		_meshGround.renderer.material.mainTexture = Resources.Load("Texture/GroundN") as Texture;
		_meshPlant.renderer.material.mainTexture = Resources.Load("Texture/GroundPlantN") as Texture;

		_meshMountain.transform.localPosition = new Vector3(0.09849788f, 5f, 11.3823f);
		// Stretches the mountain to 1.65 times its depth along z.
		_meshMountain.transform.localScale = new Vector3(1f, 1f, 1.65f);

		// Destroy is deferred to the end of the frame and removes the boss object for the rest of
		// this scene.
		Object.Destroy(_meshBoss.gameObject);
	}

	public override void ShowStage()
	{
		GameObject basePrefab = Resources.Load("BonusStage") as GameObject;
		NGUITools.AddChild(BlockManager.instance._panelGame.gameObject, basePrefab);
		
		GameObject basePrefab2 = Resources.Load("BonusStage up") as GameObject;
		GameObject go = NGUITools.AddChild(UIManager.instance._uiPanel.gameObject, basePrefab2);
		// Moves the second prefab 377 units down within the UI panel.
		go.transform.localPosition = new Vector3(0f, -377f, 156f);
	}

	public override void PlayBGM()
	{
		base.audio.clip = Resources.Load("Audio/bonusBgm") as AudioClip;
		base.audio.Play();
	}

	public override IEnumerator ShowEndPopup()
	{
		if (Global.bossHP <= 0) {
			TimesUp.popupEnd = true;
		}
		yield return StartCoroutine(WaitForGameEnd());
		yield return new WaitForSeconds(1.5f);
		yield return StartCoroutine(WaitForEndPopup());
	}

	public override IEnumerator ShowMagicSecondsPopup(GameObject countdownText)
	{
		// Ends at once, so no magic seconds popup appears in a bonus round.
		yield break;
	}

	public override bool ShowSpinWindow()
	{
		Global.AudioPlay(GameManager.instance._audioBonusResult);
		Global._isBonusStage = false;
		TopUIManager.instance.OpenSpinWindow();
		// Returns true after opening the spin window.
		return true;
	}
}
