using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One of the ten results of PopupAniSumm10. The popup turns it on, plays its appear animation,
/// then sets Animal, Index and OnClicked. When the last item's animation ends, it tells the popup
/// (OnAnimationCompleted), which then shows the OK and retry buttons.
/// </summary>
public class SummonAnimalItem : MonoBehaviour
{
	public UITexture _animalTexture;
	public UISprite _bg;
	public GameObject _new;

	public bool IsNew { get; set; }
	public int Index { get; set; }
	public Action OnClicked;

	private AnimalInfo _animal;

	public AnimalInfo Animal
	{
		get { return _animal; }
		set
		{
			_animal = value;

			_animalTexture.material = null;
			_animalTexture.mainTexture = Resources.Load("Texture/Animal/" + _animal._type) as Texture;
			_animalTexture.MakePixelPerfect();

			_bg.spriteName = "blockL" + _animal.classInfo;
			_new.SetActive(IsNew);
		}
	}

	/// <summary>
	/// Scales the item up from nothing over 0.3 s.
	/// </summary>
	public void PlayAnimation()
	{
		transform.localScale = Vector3.one * 0.01f;
		TweenScale.Begin(gameObject, 0.3f, Vector3.one);
		StartCoroutine(CoAnimationEnd(0.3f));
	}

	IEnumerator CoAnimationEnd(float in_time)
	{
		yield return new WaitForSeconds(in_time);

		// Nothing else reports the end of the draw, so the last item does it.
		PopupAniSumm10 popup = PopupAniSumm10._instance;
		if (popup != null && popup._summonAnimalItems[popup._summonAnimalItems.Length - 1] == this)
		{
			popup.OnAnimationCompleted();
		}
	}

	void BtnClick()
	{
		// Ignores clicks while a detail popup is already open.
		if (PopupAnimalDetail._instance != null)
		{
			return;
		}

		PopupAnimalDetail._selectIndex = Index;
		PopupAnimalDetail._isMonster = false;
		TopUIManager.instance.OpenAnimalDetailWindow();

		if (OnClicked != null)
			OnClicked();
	}
}
