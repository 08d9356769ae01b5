/*
 * Runs the single animal summon popup, from sending the draw request to revealing the result.
 * Start hides the result widgets, may open a free-summon tip and sets the retry price. When
 * ActionLoad runs, it either applies a result already held in the static _messageReceive or calls
 * SeverCommend after 0.5 s to send a draw request. The response callback writes the drawn animal
 * into Global.instance._animalLevelData, records its index in _selectIndex and raises
 * receiveResult. EndNoise starts CoCallAnimal, which waits for that flag before animating the
 * reveal. The static _summonPremium and IsRedrawing carry the mode and the redraw state from one
 * popup into the popup that replaces it on retry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PokopangProtocols;
public class PopupAniSumm : PopupBase {
    public UILabel _title;
    public UILabel _textMulti;
    public UILabel _textInfo;
    public UILabel _powerLabel;
    public UITexture _highLight;
    public UITexture _s1;
    public UITexture _s2;
    public UITexture _s3;
    public UITexture _s4;
    public UITexture _s;
    public GameObject _animalAnimation;
    public UITexture _animal;
    public UITexture _animal_;
    public GameObject _btnOk;
    public UIButtonPoko _btnRetry;
    public UISprite _btnText;
    public UILabel _btnTextRetry;
    public UISprite _btnSpriteRetry;
    public UITexture _textureClass;
    [NonSerialized]
    public int _selectIndex = 0;
    public AudioClip _audioEnd;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy only if it still points at this popup, so a newer
    /// popup's reference is kept.
    /// </summary>
    public static PopupAniSumm _instance = null;
    /// <summary>
    /// Chooses jewel pricing and the jewel draw command when true, and cherry pricing and the
    /// cherry command when false; ActionDestroy carries it over to the reopened popup.
    /// </summary>
    public static bool _summonPremium = false;
    /// <summary>
    /// When not null, the result came from outside the shop, so no request is sent and the retry
    /// button is disabled after the reveal.
    /// </summary>
    public static Protocol_GetAnimal _messageReceive = null;
    /// <summary>
    /// True only for the first-animal case detected in Start; it disables retry in the same way as
    /// a message result.
    /// </summary>
    bool summonRabbit = false;
    /// <summary>
    /// Polled every frame by CoCallAnimal; the reveal cannot start until a response handler or
    /// ActionLoad sets it.
    /// </summary>
    bool receiveResult = false;
    /// <summary>
    /// Set only by a successful BtnRetry, so that ActionDestroy reopens the summon window instead
    /// of the detail window.
    /// </summary>
    bool summon_retry = false;
    /// <summary>
    /// Slot written into the animal's data when a draw returns upg 1; every path here resets it to
    /// -1 before use.
    /// </summary>
    int _slot = -1;
    /// <summary>
    /// Created at most once per popup for a new animal, and destroyed by BtnOk or BtnRetry before
    /// closing.
    /// </summary>
    GameObject particle = null;
    public static bool IsRedrawing { get; set; }
    void Awake () {
        _instance = this;
    }
    /// <summary>
    /// Clears the shared message result so the next popup sends a real request, and refreshes the
    /// shop and list views, which may now show changed free-summon state.
    /// </summary>
    void OnDestroy () {
        _messageReceive = null;
        PopupUpgradeShopN.freeSummon = false;
        if (PopupUpgradeShopN._instance != null) {
            PopupUpgradeShopN._instance.RefreshSummonEvent();
        }
        if (PopupAnimalList._instance != null) {
            PopupAnimalList._instance.RefleshEventSummon();
        }
        if (_instance == this) {
            _instance = null;
        }
    }
    void Start () {
        // Example: with the first animal still at upgrade 0, no message result and Global._level
        // equal to 2, summonRabbit becomes true and retry will be disabled.
        if (Global.instance._animalLevelData[0].upgrade == 0 && _messageReceive == null && Global._level == 2) {
            summonRabbit = true;
        }
        _textMulti.gameObject.SetActive(false);
        _textInfo.gameObject.SetActive(false);
        _powerLabel.gameObject.SetActive(false);
        _title.text = LanguagePack.GetString("SummonTitle");
        // The tip only opens for the currency that matches the current mode and only while a free
        // summon of that kind is available.
        if (_summonPremium && Global.CanFreeSummonPremiumAnimal()) {
            ShowFreePremiumAnimalSummonTip();
        } else if (!_summonPremium && Global.CanFreeSummonAnimal()) {
            ShowFreeAnimalSummonTip();
        }
        SetRetryPriceText();
        _btnRetry.gameObject.SetActive(false);
        _btnOk.SetActive(false);
        _animalAnimation.SetActive(false);
        PopupBaseStart(false);
        _s.SetDimensions(445, 260);
    }
    /// <summary>
    /// Restarts the popup's AudioSource when sound is on; CoCallAnimal stops it once a result is
    /// in.
    /// </summary>
    void ActionLoad () {
        if (Global.instance._soundEffect) {
            audio.Play();
        }
        _slot = -1;
        // With no message result, the request is sent after a 0.5 s delay. Otherwise the message's
        // ano is matched against each animal's type and its upg is written in directly, with no
        // server call.
        if (_messageReceive == null) {
            Invoke("SeverCommend", 0.5f);
        } else {
            for (int i = 0; i < Global.instance._animalLevelData.Length; i++) {
                if ((int)Global.instance._animalLevelData[i]._type == _messageReceive.ano) {
                    Global.instance._animalLevelData[i].upgrade = _messageReceive.upg;
                    _selectIndex = i;
                    break;
                }
            }
            receiveResult = true;
        }
    }

    /// <summary>
    /// Handles the response to the empty-parameter draw. A failed CheckJson ends the coroutine
    /// without setting receiveResult, so CoCallAnimal keeps waiting. On success it records the
    /// animal, refreshes the shop through PopupUpgradeShopN._instance, updates the profile's best
    /// animal and applies the returned balance.
    /// </summary>
    IEnumerator drawRabbitResponseResult(int result, string responseStirng) {
        if (CommandManager.CheckJson<DrawAniResponse>(responseStirng)) yield break;
        var response = PokopangJsonWrapper.Deserialize<DrawAniResponse>(responseStirng);
        
        // Finds the one entry whose type equals the returned ano. A first copy (upg 1) also gets
        // the current _slot. If no entry matches, _selectIndex keeps its previous value.
        for (int i = 0; i < Global.instance._animalLevelData.Length; i++) {
            var aniType = response.data;
            if ((int)Global.instance._animalLevelData[i]._type == aniType.ano) {
                Global.instance._animalLevelData[i].upgrade = aniType.upg;
                if (aniType.upg == 1) {
                    Global.instance._animalLevelData[i].slot = _slot;
                }
                _selectIndex = i;
                break;
            }
        }
        PopupUpgradeShopN._instance.RefreshAnimal();
        CommitBestAnimal();

        Global.SetBalance(response.balance);
        receiveResult = true;
        
        yield return null;
    }

    /// <summary>
    /// Returns true as soon as any animal has upgrade above 0; an empty array gives false.
    /// </summary>
    bool HaveAnimal() {
        int count = Global.instance._animalLevelData.Length;
        bool check = false;
        for (int i = 0; i <= count - 1; i++) {
            if (Global.instance._animalLevelData[i].upgrade > 0) {
                check = true;
                break;
            }
        }
        return check;
    }

    void SeverCommend() {
        _slot = -1;
        // The first-draw case applies only when no animal is owned yet, Global._level is at most 2
        // and the mode is cherry. It sends the cherry command with no isRedraw field and uses
        // drawRabbitResponseResult as its handler.
        if (!HaveAnimal() && Global._level <= 2 && _summonPremium == false) {
            Dictionary<string, object> pData = new Dictionary<string, object>();
            CommandManager.instance.AddCommand("shop/drawAniByCherry.privilix", pData, drawRabbitResponseResult);
        } else {
            Dictionary<string, object> param = new Dictionary<string, object>();
            // isRedraw is 1 when ActionDestroy marked the previous retry as a paid redraw and 0
            // otherwise.
            param["isRedraw"] = IsRedrawing ? 1 : 0;
            if (_summonPremium) {
                CommandManager.instance.AddCommand("shop/drawAniByJewel.privilix", param, CommandDelegate_Summons);
            } else {
                CommandManager.instance.AddCommand("shop/drawAniByCherry.privilix", param, CommandDelegate_Summons);
            }
        }
    }
    /// <summary>
    /// Takes the first entry in _animalLevelDataOrder with upgrade above 0 as the best animal. It
    /// writes that type and level into the profile only when the type's integer value is above 100
    /// and either differs from the stored type or has a higher level than the stored one. Example:
    /// stored type X at level 2 and found type X at level 3 updates the level to 3. Found X at
    /// level 2 changes nothing. If no animal is owned, the type stays BlockType.none and the level
    /// stays 1.
    /// </summary>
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
            // Also pushes the new best animal into the rank view's own row, if that view and row
            // exist.
            if (ViewRank._instance != null && ViewRank._instance._myUpRankItem != null) {
                ViewRank._instance._myUpRankItem.bestAnimal = lastAnimal;
                ViewRank._instance._myUpRankItem.AnimalIconReflesh();
            }
        }
    }

    /// <summary>
    /// Marks the first animal as owned at upgrade 1 with the current slot, but only when in_result
    /// is 1.
    /// </summary>
    IEnumerator CommandDelegate_SummonsTu(int in_result, string in_data) {
        if (in_result == 1) {
            Global.instance._animalLevelData[0].upgrade = 1;
            Global.instance._animalLevelData[0].slot = _slot;
            PopupUpgradeShopN._instance.RefreshAnimal();
            receiveResult = true;
            CommitBestAnimal();
        }
        yield return null;
    }

    /// <summary>
    /// Handles a normal cherry or jewel draw. It updates the matching animal the same way as
    /// drawRabbitResponseResult. It takes only the balance field for the current mode, then stores
    /// both free-summon timestamps, which later drive Global.CanFreeSummonAnimal and
    /// Global.CanFreeSummonPremiumAnimal.
    /// </summary>
    IEnumerator CommandDelegate_Summons(int in_result, string in_data) {
        if (CommandManager.CheckJson<DrawAniResponse>(in_data)) yield break;

        var response = PokopangJsonWrapper.Deserialize<DrawAniResponse>(in_data);

        for (int i = 0; i < Global.instance._animalLevelData.Length; i++) {
            var aniType = response.data;
            if ((int)Global.instance._animalLevelData[i]._type == aniType.ano) {
                Global.instance._animalLevelData[i].upgrade = aniType.upg;
                if (aniType.upg == 1) {
                    Global.instance._animalLevelData[i].slot = _slot;
                }
                _selectIndex = i;
                break;
            }
        }
        
        if (_summonPremium) {
            Global._gemCount = response.balance.jewel;
        } else {
            Global._allCherryCount = response.balance.coin;
        }

        Global.SetFreeSummonAnimalTimeStamp(response.balance.fsummonets);
        Global.SetFreeSummonPremiumAnimalTimeStamp(response.balance.fprsummonets);
        
        receiveResult = true;
        yield return null;
    }

    /// <summary>
    /// Drives the reveal. It waits for receiveResult, then moves _s1 to _s4 away with a 0.7 s
    /// easeInBack, one per frame, to x -512, 512, -512 and 512. It then shows the animal texture
    /// and its class badge, plays the end sound and tweens, and sets up the result text and
    /// buttons.
    /// </summary>
    IEnumerator CoCallAnimal () {
        while (true) {
            if (receiveResult) break;
            yield return null;
        }
        // A single Hashtable is reused; only "position" is replaced between the four MoveTo calls,
        // so time, islocal and easetype stay the same.
        Hashtable table = new Hashtable();
        table.Add("time", 0.7f);
        table.Add("position", new Vector3(-512, 0, -4));
        table.Add("islocal", true);
        table.Add("easetype", iTween.EaseType.easeInBack);
        iTween.MoveTo(_s1.gameObject, table);
        yield return null;
        table["position"] = new Vector3(512, 0, -6);
        iTween.MoveTo(_s2.gameObject, table);
        yield return null;
        table["position"] = new Vector3(-512, -150, -8);
        iTween.MoveTo(_s3.gameObject, table);
        yield return null;
        table["position"] = new Vector3(512, -150, -10);
        iTween.MoveTo(_s4.gameObject, table);
        if (Global.instance._soundEffect) {
            audio.Stop();
        }

        yield return null;
        yield return new WaitForSeconds(0.4f);

        _animalAnimation.SetActive(true);
        TweenScale tScale = _animalAnimation.GetComponent<TweenScale>();
        tScale.ResetToBeginning();
        tScale.Play(true);

        _animal.material = null;
        // The texture is loaded by the animal type's enum name under Texture/Animal. _animal_ then
        // copies its texture, scale and size so both tweened layers line up.
        _animal.mainTexture = Resources.Load("Texture/Animal/" + Global.instance._animalLevelData[_selectIndex]._type.ToString()) as Texture;
        _animal.MakePixelPerfect();
        _animal.transform.localScale *= 1.6f;
        
        _animal_.material = null;
        _animal_.mainTexture = _animal.mainTexture;
        _animal_.transform.localScale = _animal.transform.localScale;
        _animal_.SetDimensions(_animal.width, _animal.height);
        
        _textureClass.material = null;
        // The badge index runs opposite to classInfo: 1 loads lv4 and 4 loads lv1. Any other value
        // leaves the previous badge texture in place.
        if(Global.instance._animalLevelData[_selectIndex].classInfo == 1) {
            _textureClass.mainTexture = Resources.Load("Texture/Public/lv4") as Texture;
        } else if(Global.instance._animalLevelData[_selectIndex].classInfo == 2) {
            _textureClass.mainTexture = Resources.Load("Texture/Public/lv3") as Texture;
        } else if(Global.instance._animalLevelData[_selectIndex].classInfo == 3) {
            _textureClass.mainTexture = Resources.Load("Texture/Public/lv2") as Texture;
        } else if(Global.instance._animalLevelData[_selectIndex].classInfo == 4) {
            _textureClass.mainTexture = Resources.Load("Texture/Public/lv1") as Texture;
        }
        
        _textureClass.MakePixelPerfect();
        TweenScale scale = _textureClass.GetComponent<TweenScale>();
        // The tween ends at the pixel-perfect scale and starts 1.3 times larger. The transform is
        // first shrunk to 0.01 so no full-size frame shows before the tween starts.
        scale.to = _textureClass.transform.localScale;
        scale.from = scale.to * 1.3f;
        
        _textureClass.transform.localScale = Vector3.one * 0.01f;
        scale.Play(true);
        
        // 동물 크기별로 특별공개시 클래스 표시 위치 차등 적용
        _animalAnimation.transform.parent.localPosition = new Vector3(Global.instance._animalLevelData[_selectIndex]._offsetX * 1.6f, -(130 - _animal.height * _animal.transform.localScale.y * 0.5f), 0);
        
        Global.AudioPlay(_audioEnd);

        TweenColor color = _animal.GetComponent<TweenColor>();
        color.ResetToBeginning();
        color.Play(true);

        TweenColor color_ = _animal_.GetComponent<TweenColor>();
        color_.ResetToBeginning();
        color_.Play(true);

        yield return new WaitForSeconds(0.1f);

        _animalAnimation.animation.Play();

        yield return new WaitForSeconds(0.2f);

        // Enlarges the rotating highlight and sets it to 70 % alpha; Update spins it.
        _highLight.transform.localScale = Vector3.one * 200;
        _highLight.color = new Color(1, 1, 1, 0.7f);

        // Called again after the response handler, so the profile and rank view also update for
        // results applied by ActionLoad.
        CommitBestAnimal();
        
        yield return new WaitForSeconds(1f);
        if (PopupUpgradeShopN._instance != null) {
            PopupUpgradeShopN._instance.RefreshAnimal();
        }
        if (PopupAnimalList._instance != null) {
            PopupAnimalList._instance.Reflesh();
        }

        // For a duplicate, a copy of the animal texture at depth 15 shrinks from 1.6 times to its
        // normal scale over 0.6 s and fades from alpha 0.6 to 0.1 over 0.8 s.
        if (Global.instance._animalLevelData[_selectIndex].upgrade > 1) {
            GameObject effect = Instantiate(_animal.gameObject) as GameObject;
            effect.transform.parent = _animal.transform.parent;
            effect.transform.localScale = _animal.transform.localScale;
            effect.transform.rotation = _animal.transform.rotation;
            effect.transform.localPosition = _animal.transform.localPosition;
            effect.GetComponent<UITexture>().depth = 15;

            TweenScale sc = effect.AddComponent<TweenScale>();
            sc.from = effect.transform.localScale * 1.6f;
            sc.to = effect.transform.localScale;
            sc.duration = 0.6f;
            sc.Play(true);

            TweenColor co = effect.GetComponent<TweenColor>();
            co.ResetToBeginning();
            co.from = new Color(1, 1, 1, 0.6f);
            co.to = new Color(1, 1, 1, 0.1f);
            co.duration = 0.8f;
            co.Play(true);
        }
        // Upgrade 1 means a first copy: it shows the new-animal text and the particle prefab.
        // Higher upgrades show the power label and the upgrade count.
        if (Global.instance._animalLevelData[_selectIndex].upgrade == 1) {
            _textInfo.gameObject.SetActive(true);
            _textInfo.text = LanguagePack.GetString("GotNewAnimal");
			_powerLabel.gameObject.SetActive(false);
            if (particle == null) {
                GameObject pt = Resources.Load("Prefab/Particle") as GameObject;
                particle = Instantiate(pt) as GameObject;
                particle.transform.position = new Vector3(0f, 2.5f, 1.5f);
            }
        } else {
            _textMulti.gameObject.SetActive(true);
            _textInfo.gameObject.SetActive(true);
            _powerLabel.gameObject.SetActive(true);
            int power_now = Global.instance._animalLevelData[_selectIndex].power;
            // power_before holds GetAnimalPower(animal, 0) minus the current power. Example: power
            // 100 with a computed value of 120 shows "100 + 20", and upgrade 3 shows "X3".
            int power_before = (int)Global.GetAnimalPower(Global.instance._animalLevelData[_selectIndex], 0) - power_now;
            string power = power_now.ToString() + " + " + power_before.ToString();
            _textInfo.text = LanguagePack.GetString("PowerUp");
            _powerLabel.text = power;
            _textMulti.text = "X" + Global.instance._animalLevelData[_selectIndex].upgrade;
        }
        _btnOk.SetActive(true);
        _btnRetry.gameObject.SetActive(true);
        // Retry stays visible but loses its collider and is greyed for message results and the
        // first-animal case.
        if (summonRabbit || _messageReceive != null) {
            _btnRetry.collider.enabled = false;
            _btnRetry.color = new Color(0.6f, 0.6f, 0.6f);
        }
    }

    /// <summary>
    /// Entry point that starts the reveal coroutine; the reveal itself still waits for
    /// receiveResult.
    /// </summary>
    public void EndNoise () {
        StartCoroutine(CoCallAnimal());
    }

    void BtnRetry () {
        // The price comes back from the label that SetRetryPriceText filled, so the label must
        // keep holding a plain integer.
        int price = int.Parse(_btnTextRetry.text);
        if (_summonPremium && Global._gemCount < price) {
            // With too little currency, the popup's z is set to -250 and the matching
            // empty-currency window opens; this popup stays open.
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -250f);
            TopUIManager.instance.OpenGemEmpty();
        } else if (_summonPremium == false && Global._allCherryCount < price) {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -250f);
            TopUIManager.instance.OpenCherryEmpty();
        } else {
            if (particle != null) {
                Destroy(particle);
                particle = null;
            }
            summon_retry = true;
            PopupBaseDestroy(false);
        }
    }

    void BtnOk () {
        if (particle != null) {
            Destroy(particle);
            particle = null;
        }
        PopupBaseDestroy(false);
    }

    /// <summary>
    /// On retry, it opens a new summon window and marks the next draw as a redraw when the price
    /// differs from the base price. Otherwise it hands _selectIndex to the detail window and clears
    /// IsRedrawing.
    /// </summary>
    void ActionDestroy () {
        base.ActionDestroy();
        if (summon_retry) {
            // The mode is saved before OpenAniSummWindow and written back after it, so the
            // reopened popup keeps the same mode even if opening it changes the static.
            bool premium_cash = _summonPremium;
            TopUIManager.instance.OpenAniSummWindow();
            _summonPremium = premium_cash;
            int price = int.Parse(_btnTextRetry.text);
            // Example: in cherry mode with a free summon available, GetRetryPrice returned
            // Global._summonsPrice. The prices match, so isRedraw is sent as 0. The
            // _summonsPriceCon price sends 1.
            if (_summonPremium && price == Global._summonsPriceP || _summonPremium == false && price == Global._summonsPrice) {
                IsRedrawing = false;
            } else {
                IsRedrawing = true;
            }
        } else {
            PopupAnimalDetail._selectIndex = _selectIndex;
            PopupAnimalDetail._isMonster = false;
            TopUIManager.instance.OpenAnimalDetailWindow();
            IsRedrawing = false;
        }
    }
    
    void Update() {
        // Spins the highlight 100 degrees per second around the z axis.
        _highLight.transform.Rotate(Vector3.forward * Time.deltaTime * 100f);
    }

    /// <summary>
    /// Fills the retry price and currency icon for the current mode. It places the icon at x -20
    /// for jewels or -35 for cherries and the text at x 5, keeping the y and z already set.
    /// </summary>
    void SetRetryPriceText() {
        _btnTextRetry.text = GetRetryPrice().ToString();
        _btnSpriteRetry.spriteName = _summonPremium ? "shopBuyGemIcon2" : "gift_cherry";

        Vector3 spritePosition = _btnSpriteRetry.cachedTransform.localPosition;
        Vector3 textPosition = _btnTextRetry.cachedTransform.localPosition;
        float xPositionSprite = _summonPremium ? -20f : -35f;
        float xPositionText = 5f;
        _btnSpriteRetry.cachedTransform.localPosition = new Vector3(xPositionSprite, spritePosition.y, spritePosition.z);
        _btnTextRetry.cachedTransform.localPosition = new Vector3(xPositionText, textPosition.y, textPosition.z);

        // The shop is not open when a ticket from the message box opens this popup.
        if (PopupUpgradeShopN._instance != null && _summonPremium && Global.CanFreeSummonPremiumAnimal()) {
            PopupUpgradeShopN._instance.RefreshPremiumSummonEvent();
        } else if (PopupUpgradeShopN._instance != null && !_summonPremium && Global.CanFreeSummonAnimal()) {
            PopupUpgradeShopN._instance.RefreshSummonEvent();
        }
    }

    /// <summary>
    /// Uses the base price while a free summon of the current mode is available, and the Con price
    /// otherwise.
    /// </summary>
    int GetRetryPrice() {
        if (_summonPremium) {
            if (Global.CanFreeSummonPremiumAnimal()) {
                return Global._summonsPriceP;
            }
            return Global._summonsPricePCon;
        } else if (Global.CanFreeSummonAnimal()) {
            return Global._summonsPrice;
        }
        return Global._summonsPriceCon;
    }

    /// <summary>
    /// Opens the tip above this popup by giving its panel depth 9 and sorting order 900.
    /// ShowFreeAnimalSummonTip does the same for the cherry tip.
    /// </summary>
    private void ShowFreePremiumAnimalSummonTip() {
        PopupTip popupTip = TopUIManager.instance.OpenPopupTip();
        popupTip._type = TipType.FreePreminumAnimalSummon;
        UIPanel panel = popupTip.gameObject.GetComponent<UIPanel>();
        panel.depth = 9;
        panel.sortingOrder = 900;
    }

    private void ShowFreeAnimalSummonTip() {
        PopupTip popupTip = TopUIManager.instance.OpenPopupTip();
        popupTip._type = TipType.FreeAnimalSummon;
        UIPanel panel = popupTip.gameObject.GetComponent<UIPanel>();
        panel.depth = 9;
        panel.sortingOrder = 900;
    }
}
