/*
 * Picks a loading-screen tip kind at start from the player's Global._level, then fills _img with a
 * texture loaded from Resources and _text with a localized string. Some kinds get their image
 * scaled up. Update spins the image while the kind is BlockUpgrade, and OnDestroy unloads the
 * loaded texture. For animal icons, SetTipLoad picks at random from the block types that
 * GetAnimalBlockTypeList gathers from Global.instance._animalLevelDataOrder, so it needs that list
 * to have entries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class PopupTipLoad : MonoBehaviour {
    public GameObject _clipping;
    public GameObject _window;
    public UITexture _img;
    public UILabel _text;
    /// <summary>
    /// Kept after Start so Update can check it every frame.
    /// </summary>
    TipLoadType _type;
    /// <summary>
    /// Holds the texture loaded in SetTipLoad so OnDestroy can unload it.
    /// </summary>
    Texture _textureIcon;

	void Start () {
        if(Global._level < 3){// 레벨 3미만일 경우 팁 && 보상
            // Random.Range with int arguments excludes the upper bound, so this yields 0 or 1.
            int random = UnityEngine.Random.Range(0, 2);// 둘중 하나를 보여주자
            if (random == 0) _type = TipLoadType.Level3DailyMission;
            else _type = TipLoadType.Level3Reward;
        }
        else if(Global._level < 5){// 레벨 3, 4일 경우
            // Three outcomes: 0 and 1 pick fixed rewards, and 2 casts a random int from 0 to 5 to
            // a tip kind.
            int random = UnityEngine.Random.Range(0, 3);   
            if (random == 0) _type = TipLoadType.Level5Reward;   
            else if (random == 1) _type = TipLoadType.Level7Reward;
            else _type = (TipLoadType)UnityEngine.Random.Range(0, 6);
        }
        else if (Global._level < 7){// 레벨 5, 6일 경우
            // Of the four outcomes only 1 forces Level7Reward; 0, 2 and 3 fall to the random cast.
            int random = UnityEngine.Random.Range(0, 4);
            if(random == 1) _type = TipLoadType.Level7Reward;
            else _type = (TipLoadType)UnityEngine.Random.Range(0, 6);
        }
        else _type = (TipLoadType)UnityEngine.Random.Range(0, 6);
        
        SetTipLoad(_type);
	}


    /// <summary>
    /// Each branch pairs a texture path with a string. The last else covers the reward kinds and
    /// any kind not matched above, showing an animal icon and falling back to the AnimalLevelUp
    /// text.
    /// </summary>
    void SetTipLoad(TipLoadType type)
    {
        if (type == TipLoadType.BlockUpgrade)
        {
            // The icon name is the next upgrade level padded to three digits, so
            // Global._userUpgrade 4 loads Texture/ThrowShop/005.
            _textureIcon = Resources.Load("Texture/ThrowShop/" + string.Format("{0:D3}", Global._userUpgrade + 1)) as Texture;
            _text.text = Global.instance.GetString(EString.eTip_BlockUpgradeLoading) ;

        }
        else if (type == TipLoadType.AnimalBlock)
        {   // 팁에 있는 애니멀 블록만 랜덤으로 보여주자
            List<BlockType> animalList = GetAnimalBlockTypeList();
            // Range over Count gives an index from 0 to Count-1, which is valid only when the list
            // has entries.
            _textureIcon = Resources.Load("AnimalIcon/" + animalList[UnityEngine.Random.Range(0, animalList.Count)].ToString()) as Texture;
            _text.text = Global.instance.GetString(EString.eTip_AnimalBlockLoading) ;

        }
        else if (type == TipLoadType.Mission)
        {
            _textureIcon = Resources.Load("Help/TipMission") as Texture;
            _text.text = Global.instance.GetString(EString.eTip_Mission) ;
        }
        else if (type == TipLoadType.Blueberry)
        {
            _textureIcon = Resources.Load("Help/TipBlueberry") as Texture;
            _text.text = Global.instance.GetString(EString.eTip_Blueberry);
        }
        else if (type == TipLoadType.Invite)
        {
            _textureIcon = Resources.Load("Help/CherryGet") as Texture;
            _text.text = Global.instance.GetString(EString.eLoadTip_Invite);
        }
        else if (type == TipLoadType.Level3DailyMission)
        {
            // 레벨 1, 2의 경우 특정 팁만 보여지도록 한다
            _textureIcon = Resources.Load("Help/TipMission") as Texture;
            _text.text = LanguagePack.GetString("PopupTipLoad_Level3DailyMission");
        }
        else
        {
            List<BlockType> animalList = GetAnimalBlockTypeList();
            _textureIcon = Resources.Load("AnimalIcon/" + animalList[UnityEngine.Random.Range(0, animalList.Count)].ToString()) as Texture;

            if (type == TipLoadType.Level3Reward)
            {
                _text.text = LanguagePack.GetString("PopupTipLoad_Level3Reward");
            }
            else if (type == TipLoadType.Level5Reward)
            {
                _text.text = LanguagePack.GetString("PopupTipLoad_Level5Reward");
            }
            else if (type == TipLoadType.Level7Reward)
            {
                _text.text = LanguagePack.GetString("PopupTipLoad_Level7Reward");
            }
            else
            {
                _text.text = LanguagePack.GetString("PopupTipLoad_AnimalLevelUp");
            }
        }


        _img.mainTexture = _textureIcon;
        // The image is first resized to the texture's own size, so the scale multipliers below act
        // on that size.
        _img.MakePixelPerfect();

        if (type == TipLoadType.BlockUpgrade)
        {
            _img.cachedTransform.localScale *= 1.4f;
        }
        else if (type == TipLoadType.AnimalBlock)
        {
            _img.cachedTransform.localScale *= 1.6f;
        }
    }

    /// <summary>
    /// Only the most recently loaded texture is tracked and released here.
    /// </summary>
    void OnDestroy()
    {
        if(_textureIcon != null)
            Resources.UnloadAsset(_textureIcon);
    }


    void Update () {
        if (_type == TipLoadType.BlockUpgrade)
        {
            // Turns the image 200 degrees per unit of Global._deltaTime around the z axis.
            _img.cachedTransform.Rotate(Vector3.forward * Global._deltaTime * 200.0f);
        }
	}

    /// <summary>
    /// The first pass keeps open animals whose upgrade is 0 or less, and the fallback keeps any
    /// open animal. The Count &gt; 10 check runs after each add, so a pass stops at 11 entries. The
    /// list comes back empty when no animal is open.
    /// </summary>
    List<BlockType> GetAnimalBlockTypeList()
    {
        List<BlockType> animalList = new List<BlockType>();
        foreach (AnimalInfo info in Global.instance._animalLevelDataOrder)
        {
            if (info.open && info.upgrade <= 0)
            {
                animalList.Add(info._type);
            }
            if (animalList.Count > 10) break;
        }

        // 레벨업 할 수 있는 공 리스트가 없을 경우, 그냥 동물 공 리스트를 뽑아오자
        if(animalList.Count == 0)
        {
            foreach (AnimalInfo info in Global.instance._animalLevelDataOrder)
            {
                if (info.open)
                {
                    animalList.Add(info._type);
                }
                if (animalList.Count > 10) break;
            }
        }

        return animalList;
    }

    int GetEnumLength(Type enumType)
    {
        // Counts every value defined on the enum, including values that share a number.
        return Enum.GetValues(enumType).Length;
    }
}
