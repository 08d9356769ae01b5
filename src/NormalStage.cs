/*
 * A stage with items enabled that runs the base start sequence and then shows the character.
 */
using UnityEngine;
using System.Collections;

public class NormalStage : ItemEnabledStage
{	
	public NormalStage(TutorialInterface tutorial)
	{
		_tutorial = tutorial;
	}

	public override IEnumerator StartGame(GameObject countdownText)
	{
		yield return StartCoroutine(base.StartGame(countdownText));
		ShowCharacter();
	}
}
