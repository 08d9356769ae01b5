/*
 * A credits stage that makes its own CreditTutorial, shows the character after the base start, and
 * returns to the Menu scene one second after play ends.
 */
using UnityEngine;
using System.Collections;

public class CreditStage : Stage
{
	public CreditStage()
	{
		_tutorial = new CreditTutorial();
	}

	public override IEnumerator StartGame(GameObject countdownText)
	{
		yield return StartCoroutine(base.StartGame(countdownText));
		ShowCharacter();
	}

	public override IEnumerator ShowEndPopup()
	{
		yield return new WaitForSeconds(1f);
	
		// Time.timeScale carries across scene loads, so normal speed is restored before the Menu
		// scene loads.
		Time.timeScale = 1f;
		Global.LoadingScene("Menu");
		yield return null;
	}
}
