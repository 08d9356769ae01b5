/*
 * Three TutorialInterface implementations: two open a named tutorial popup, and NoTutorial does
 * nothing.
 */
using UnityEngine;

public class CreditTutorial : TutorialInterface
{
	public CreditTutorial()
	{

	}

	public void Show()
	{	
		TopUIManager.instance.OpenPopupTutorial("TutorialCredit");
	}
}

public class FriendPointTutorial : TutorialInterface
{
	public FriendPointTutorial()
	{
		
	}

	public void Show()
	{
		// Clears this global flag before the friend point tutorial popup opens.
		Global.instance._tutorialAnimalBuy_Use = false;
		TopUIManager.instance.OpenPopupTutorial("TutorialFP");
	}
}

public class NoTutorial : TutorialInterface
{
	public NoTutorial()
	{

	}

	public void Show()
	{	
	}
}
