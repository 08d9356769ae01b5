using UnityEngine;

/// <summary>
/// The first-level tutorial: opens the Tutorial prefab, whose Awake sets the LevelManager
/// tutorial flags for the fixed board.
/// </summary>
public class BasicTutorial : TutorialInterface
{
	public BasicTutorial()
	{

	}

	public void Show()
	{
		TopUIManager.instance.OpenPopupTutorial("Tutorial");
	}
}
