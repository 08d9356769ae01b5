/*
 * Offers the event animal block1000 for FPoint. Start loads the artwork and computes the price.
 * BtnBuy checks the FPoint balance and sends the purchase command. Its reply raises that animal's
 * upgrade count, deducts the price locally, shows a result message and refreshes the rank view and
 * item shop. Confirming the message opens the animal's detail popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupFPAnimalEvent : PopupBase 
{
	public UILabel _title;
	public UILabel _description;
	public UILabel _price;
	public UISprite _btnBg;
	public UITexture[] _texture;
	Texture _texture1;
	Texture _texture2;
	Texture _texture3;
	
	public UIButtonPoko _closeButton;
	public UIButtonPoko _buyButton;

	void Start()
	{
		_texture1 = Resources.Load("Texture/Public/light") as Texture;
		if(Global.fpEventBear > 0)
		{
			 _texture2 = Resources.Load("Texture/Animal/block1000") as Texture;
		}
		else
		{
			_texture2 = Resources.Load("Texture/Animal/block1000") as Texture;
		}
		_texture3 = Resources.Load("Texture/5.Loading/bottomBg") as Texture;
		
		_texture[0].mainTexture = _texture1;
		_texture[1].mainTexture = _texture2;
		// Textures 1 and 2 share the animal image; both take texture 1's pixel-perfect scale times
		// 1.5.
		_texture[2].mainTexture = _texture2;
		_texture[3].mainTexture = _texture3;
		
		_texture[1].MakePixelPerfect();
		Vector3 scale = _texture[1].cachedTransform.localScale;
		if(Global.fpEventBear > 0)
		{
			_texture[1].cachedTransform.localScale = scale * 1.5f;
			_texture[2].cachedTransform.localScale = scale * 1.5f;
		}
		else
		{
			_texture[1].cachedTransform.localScale = scale * 1.5f;
			_texture[2].cachedTransform.localScale = scale * 1.5f;
		}
		_texture[3].MakePixelPerfect();
		_texture[3].cachedTransform.localScale *= 1.3f;
		
		transform.localPosition = new Vector3(0f,0f,-45f);
		PopupBaseStart(true);
		
		// The price is fixed here; the purchase reply deducts this same value.
		price = GetFpAnimalPrice();
		_price.text = price.ToString();
		
		_description.text = Global.instance.GetString(EString.eEventSummer_Info);
	}

	/// <summary>
	/// Price is 50 per upgrade of the first block1000 entry plus Global.fpEventBear: upgrade 2 with
	/// fpEventBear 100 gives 200. Without a block1000 entry the price is fpEventBear alone.
	/// </summary>
	public static int GetFpAnimalPrice()
	{
		int price = 0;
		
		for(int i=0; i<Global.instance._animalLevelData.Length; ++i)
		{
			if(Global.fpEventBear > 0)
			{
				if(Global.instance._animalLevelData[i]._type == BlockType.block1000)
				{
					price = Global.instance._animalLevelData[i].upgrade * 50;
					break;
				}
			}
			else
			{
				if(Global.instance._animalLevelData[i]._type == BlockType.block1000)
				{
					price = Global.instance._animalLevelData[i].upgrade * 50;
					break;
				}
			}
		}
		
		if(Global.fpEventBear > 0)
		{	
			price += Global.fpEventBear;
		}
		else
		{
			price += Global.fpEventBear;
		}
		return price;
	}
	
	/// <summary>
	/// Unloads the light and background textures from Start and destroys the particle spawned by a
	/// purchase.
	/// </summary>
	void OnDestroy()
	{
		if(_texture1 != null)
		{
			Resources.UnloadAsset(_texture1);
		}
		if(_texture3 != null)
		{
			Resources.UnloadAsset(_texture3);
		}
		if(particle != null)
		{
			Destroy(particle);
			particle = null;
		}
	}


	void BtnBuy()
	{
		// The local FPoint check only gates the request; the balance is lowered in the reply.
		if(Global._FPoint >= price)
		{
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("ctc", "J0");
			CommandManager.instance.AddCommand("shop/addanibss.privilix", dic, new CommandDelegate( CommandDelegate_UseItem ) );
		}
		else
		{
			TopUIManager.instance.OpenPopupMessage("INFO",Global.instance.GetString(EString.eMessageBox_EmptyFP), BoxType.eImageText_OK,"FPoint", false);
		}
	}

	int price;
	int _index;

	GameObject particle;

	IEnumerator CommandDelegate_UseItem(int in_result, string in_data)
	{
		if(in_result == 1)
		{
			// The first block1000 entry gets one more upgrade, and its index is kept for
			// BtnEventYes.
			for(int i=0; i<Global.instance._animalLevelData.Length; ++i)
			{
				if(Global.fpEventBear > 0)
				{
					if(Global.instance._animalLevelData[i]._type == BlockType.block1000)
					{
						_index = i;
						Global.instance._animalLevelData[i].upgrade++;
						break;
					}
				}
				else
				{
					if(Global.instance._animalLevelData[i]._type == BlockType.block1000)
					{
						_index = i;
						Global.instance._animalLevelData[i].upgrade++;
						break;
					}
				}
			}
			
			Global._FPoint -= price;
			
			string resultText = Global.instance.GetString(EString.eEventSummer_Result);
			
			PopupMessage popup = null;
			if(Global.fpEventBear > 0)
			{
				resultText = resultText.Replace( "[0]", Global.instance.GetString(EString.eAnimalNameEvent02));
				popup = TopUIManager.instance.OpenPopupMessage("INFO",resultText, BoxType.eImageText_OK,"block1000", false);
			}
			else
			{
				resultText = resultText.Replace( "[0]", Global.instance.GetString(EString.eAnimalNameEvent02));
				popup = TopUIManager.instance.OpenPopupMessage("INFO",resultText, BoxType.eImageText_OK,"block1000", false);
			}
			
			// Yes and close both call BtnEventYes, so dismissing the message either way opens the
			// animal's detail.
			popup.receiveObj = gameObject;
			popup.functionYes = "BtnEventYes";
			popup.functionClose = "BtnEventYes";
			popup._imageDir = "Texture/Animal/";
			
			AudioClip audio = Resources.Load("Audio/fanfare_S") as AudioClip;
			Global.AudioPlay(audio);
			
			GameObject obj = Resources.Load("Prefab/Particle") as GameObject;
			particle = null;
			particle = Instantiate(obj) as GameObject;
			particle.transform.position = new Vector3(0f,2.5f,1.8f);
	
			if(ViewRank._instance != null)
			{
				ViewRank._instance.RefleshFPAnimal();
			}
	
			if(PopupItemShopN._instance != null)
			{
				PopupItemShopN._instance.RefleshFPAnimal();
			}
		}
		yield return null;
	}
	
	/// <summary>
	/// Selects the bought animal as a non-monster for the detail popup, opens it, then closes this
	/// popup.
	/// </summary>
	void BtnEventYes()
	{
		PopupAnimalDetail._selectIndex = _index;
		PopupAnimalDetail._isMonster = false;
		TopUIManager.instance.OpenAnimalDetailWindow();
		PopupBaseDestroy( false );
	}
	
	void BtnClose()
	{
		PopupBaseDestroy( false );
	}
}
