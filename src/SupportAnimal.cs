using UnityEngine;

/// <summary>
/// One of the three helper animals drawn in PopupSupport. The popup sets order (the slot, 0 to 2)
/// and idx (index into Global.instance._animalLevelData, -1 when nothing was drawn) right after
/// adding it; Start places it and shows the animal with its name and class background.
/// </summary>
public class SupportAnimal : MonoBehaviour
{
	public UITexture _animalTexture;
	public UISprite _bg;
	public UILabel _animalName;

	public int order;
	public int idx = -1;

	void Start()
	{
		// The three slots sit side by side, 180 units apart, centred on the window.
		transform.localPosition = new Vector3(-180f + 180f * order, -20f, -10f);

		if (idx < 0)
		{
			gameObject.SetActive(false);
			return;
		}

		AnimalInfo data = Global.instance._animalLevelData[idx];

		_animalTexture.material = null;
		_animalTexture.mainTexture = Resources.Load("Texture/Animal/" + data._type) as Texture;
		_animalTexture.MakePixelPerfect();
		_animalTexture.cachedTransform.localScale *= 0.6f;

		_bg.spriteName = "blockL" + data.classInfo;
		_animalName.text = LanguagePack.GetString("AnimalName_" + data.no);

		// Appears by scaling up from nothing.
		transform.localScale = Vector3.one * 0.01f;
		TweenScale.Begin(gameObject, 0.2f, Vector3.one);
	}
}
