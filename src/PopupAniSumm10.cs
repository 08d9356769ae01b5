/*
 * Runs the ten-animal jewel summon popup. Start sends the draw request and hides the popup until
 * the response arrives. The response handler then shows the popup, records each drawn animal in
 * Global.instance._animalLevelData and flags new ones on the matching SummonAnimalItem. It then
 * reveals the items one by one with a shake between them. OnAnimationCompleted starts
 * CoCallAnimal, which plays the end sound, shows the particle if any animal is new, and enables
 * the buttons. Retry reopens the same window with IsRedrawing set.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using PokopangProtocols;



public class PopupAniSumm10 : PopupBase {
    public UILabel _title;
    public GameObject _btnOk;
    public UIButtonPoko _btnRetry;
    public UISprite _btnText;
    public UILabel _btnTextRetry;
    public UISprite _btnSpriteRetry;
    [NonSerialized]
    public int _selectIndex = 0;
    public AudioClip _audioEnd;
    public TweenNoise _noise;
    public static PopupAniSumm10 _instance = null;
    public static Protocol_GetAnimal _messageReceive = null;
    public static bool IsRedrawing { get; set; }

    /// <summary>
    /// Slots filled in order by ShowSummonAnimalItemAnimation; summonedAnimalIndex in the response
    /// handler follows the same order.
    /// </summary>
    public SummonAnimalItem[] _summonAnimalItems;
    /// <summary>
    /// Set when any drawn animal had upgrade 0 before the draw; it decides whether CoCallAnimal
    /// creates the particle.
    /// </summary>
    public bool _hasSummonedNewAnimal = false;

    bool receiveResult = false;

    GameObject _particle = null;

    void Awake () {
        _instance = this;
    }
    void OnDestroy () {
        _messageReceive = null;
        if (_instance == this) {
            _instance = null;
        }
    }
    /// <summary>
    /// The object stays inactive until the response handler activates it, so nothing is shown while
    /// the request is pending.
    /// </summary>
    void Start () {
        SendRequest();
        gameObject.SetActive(false);
    }
    void ActionLoad () {
    }

    void SendRequest() {
        receiveResult = false;
        Dictionary<string, object> param = new Dictionary<string, object>();
        param["isRedraw"] = IsRedrawing ? 1 : 0;
        // The isRedraw flag comes from the static IsRedrawing, which the previous popup's
        // ActionDestroy sets to true after a retry.
        CommandManager.instance.AddCommand("shop/drawAni10ByJewel.privilix", param, DrawAni10ByJewelResponseResult);
    }

    public static void CommitBestAnimal() {
        BlockType lastAnimal = BlockType.none;
        int bestAnimalLevel = 1;
        foreach (var item in Global.instance._animalLevelDataOrder) {
            if (item.upgrade > 0) {
                lastAnimal = item._type;
                bestAnimalLevel = item.upgrade;
                break;
            }
        }

        if ((lastAnimal != DataManager.instance.userProfile.scoreInfo.lastAnimal && (int)lastAnimal > 100) ||
            (lastAnimal == DataManager.instance.userProfile.scoreInfo.lastAnimal && bestAnimalLevel > DataManager.instance.userProfile.scoreInfo.bestAnimalLevel && (int)lastAnimal > 100)) {
            DataManager.instance.userProfile.scoreInfo.lastAnimal = lastAnimal;
            DataManager.instance.userProfile.scoreInfo.bestAnimalLevel = bestAnimalLevel;
            if (ViewRank._instance != null && ViewRank._instance._myUpRankItem != null) {
                ViewRank._instance._myUpRankItem.bestAnimal = lastAnimal;
                ViewRank._instance._myUpRankItem.AnimalIconReflesh();
            }
        }
    }

    /// <summary>
    /// A failed CheckJson ends here with the popup still inactive. On success it shows the popup
    /// and sets the retry price to Global._summonsPriceTenCon. It then updates the animals, applies
    /// the jewel balance and refreshes the shop through PopupUpgradeShopN._instance before starting
    /// the item reveal.
    /// </summary>
    IEnumerator DrawAni10ByJewelResponseResult(int in_result, string in_data) {
        if (CommandManager.CheckJson<DrawAni10ByJewelResponse>(in_data)) yield break;

        gameObject.SetActive(true);
        _title.text = LanguagePack.GetString("SummonTitle");
        _btnTextRetry.text = Global._summonsPriceTenCon.ToString();
        _btnRetry.gameObject.SetActive(false);
        _btnOk.SetActive(false);
        PopupBaseStart(false);

        var response = PokopangJsonWrapper.Deserialize<DrawAni10ByJewelResponse>(in_data);

        int summonedAnimalIndex = 0;
        List<int> indexList = new List<int>();
        
        // summonedAnimalIndex advances once per response entry, while indexList gains an index
        // only for entries whose ano matches an animal type. The IsNew check must run before upg
        // is written, because it reads the old upgrade.
        foreach(var userAniType in response.data) {
            for (int i = 0; i < Global.instance._animalLevelData.Length; i++) {
                if ((int)Global.instance._animalLevelData[i]._type == userAniType.ano) {
                    if (Global.instance._animalLevelData[i].upgrade == 0) {
                        _hasSummonedNewAnimal = true;
                        _summonAnimalItems[summonedAnimalIndex].IsNew = true;
                    }
                    Global.instance._animalLevelData[i].upgrade = userAniType.upg;
                    indexList.Add(i);
                    break;
                }
            }
            summonedAnimalIndex++;
        }

        Global._gemCount = response.balance.jewel;

        PopupUpgradeShopN._instance.RefreshAnimal();
        receiveResult = true;

        CommitBestAnimal();

        if (Global.instance._soundEffect) {
            audio.Play();
        }

        yield return StartCoroutine(ShowSummonAnimalItemAnimation(indexList));
    }

    /// <summary>
    /// Each item in _summonAnimalItems takes indexList at its own position, so indexList needs at
    /// least as many entries as there are items. Items appear 0.4 s apart, and each one is followed
    /// by a shake.
    /// </summary>
    IEnumerator ShowSummonAnimalItemAnimation(List<int> indexList) {
        if (Global.instance._soundEffect) {
            audio.Play();
        }

        yield return new WaitForSeconds(0.4f);

        int i = 0;
        foreach(var item in _summonAnimalItems) {
            int animalIndex = indexList[i];
            item.gameObject.SetActive(true);
            item.PlayAnimation();

            AnimalInfo randomAnimal = Global.instance._animalLevelData[animalIndex];
            item.Animal = randomAnimal;
            item.Index = animalIndex;
            item.OnClicked = OnAnimalDetailClicked;

            yield return new WaitForSeconds(0.4f);

            ShowShakeAnimation();
            
            i++;
        }
    }

    void ShowShakeAnimation() {
        _noise.ResetToBeginning();
        _noise.PlayForward();
    }


    /// <summary>
    /// Waits for receiveResult, although OnAnimationCompleted has already set it, then finishes the
    /// result screen. Retry is greyed and loses its collider when a message result is held.
    /// </summary>
    IEnumerator CoCallAnimal () {
        while (true) {
            if (receiveResult) break;
            yield return null;
        }

        CommitBestAnimal();

        if (PopupAnimalList._instance != null) {
			PopupAnimalList._instance.Reflesh();
		}

        Global.AudioPlay(_audioEnd);

        if (_hasSummonedNewAnimal) {
            GameObject pt = Resources.Load("Prefab/Particle") as GameObject;
            _particle = Instantiate(pt) as GameObject;
            _particle.transform.position = new Vector3(0f, 2.5f, 1.5f);
        }

        _btnOk.SetActive(true);
        _btnRetry.gameObject.SetActive(true);

        if (_messageReceive != null) {
            _btnRetry.collider.enabled = false;
            _btnRetry.color = new Color(0.6f, 0.6f, 0.6f);
        }
    }

    public void OnAnimationCompleted() {
        receiveResult = true;
        StartCoroutine(CoCallAnimal());
    }

    public void OnAnimalDetailClicked() {
        HideParticle();
    }

    void HideParticle() {
        if (_particle != null) {
            Destroy(_particle);
            _particle = null;
        }
    }

    /// <summary>
    /// Retry is priced at _summonsPriceTenCon. Too few jewels pushes the popup to z -250 and opens
    /// the gem-empty window; otherwise the particle is removed and the popup closes for a retry.
    /// </summary>
    void BtnRetry () {
        if (Global._gemCount < Global._summonsPriceTenCon) {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -250f);
            TopUIManager.instance.OpenGemEmpty();
        } else {
            HideParticle();
            summon_retry = true;
            PopupBaseDestroy(false);
        }
    }

    void BtnOk () {
        if (_particle != null) {
            Destroy(_particle);
            _particle = null;
        }
        PopupBaseDestroy(false);
    }

    bool summon_retry = false;
    /// <summary>
    /// A retry reopens the ten-draw window and sets IsRedrawing so the next request sends isRedraw
    /// 1; closing with OK clears it.
    /// </summary>
    void ActionDestroy () {
        base.ActionDestroy();
        if (summon_retry) {
            TopUIManager.instance.OpenAniSumm10Window();
            IsRedrawing = true;
        } else {
            IsRedrawing = false;
        }
    }
}
