/*
 * Runs a prize-drawing popup in which eight physics balls are shaken and the lowest ball, once it
 * has settled, decides the reward. Awake decides whether this visit opens with a free spin.
 * ActionLoad spawns the balls, and BallReflesh assigns their prizes from a free set or a paid set.
 * BtnSpin, or BtnSpinDai followed by PopupBuy, starts CoRunSpin. CoRunSpin drives the shared
 * static _power, picks the ball, sends the draw request and animates the win. It then waits for
 * both the server callback (sendMessage) and the OK press (state 3) before resetting the machine
 * for paid spins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupItemSpin : PopupBase {
    public UILabel _text;
    public GameObject _ballObj;
    [System.NonSerialized]
    public EString _textData;

    [System.NonSerialized]
    public string _imageData = string.Empty;

    /// <summary>
    /// Shake strength that CoRunSpin ramps from 2 down to 0. It is static, so other code can read
    /// it without a reference to this popup.
    /// </summary>
    public static float _power;

    /// <summary>
    /// Filled once in ActionLoad, with eight entries in spawn order. BallReflesh relies on that
    /// order to assign each prize, and BtnClose destroys and clears them.
    /// </summary>
    private List<ItemBall> _balls = new List<ItemBall>();

    public UISprite btnGemSpinText;
    public UISprite[] _lights;
    public UISprite[] _lightS;

    public TweenPosition _scaleBody;

    public UIButtonPoko btnClose;
    public UIButtonPoko btnSpin;
    public UISprite btnSpinText;
    public UIButtonPoko btnSpinDai;
    public UILabel btnDaiCount;

    public UITexture selectLight;

    public UITexture _body;
    private Texture _bodyTexture;

    public AudioClip audioSpin;

    public GameObject _sale;

    /// <summary>
    /// True only until the first spin finishes: CoRunSpin clears it, so every later spin in the
    /// same popup costs gems.
    /// </summary>
    bool _freeSpin = false;

    /// <summary>
    /// Reward slot and amount chosen in CoRunSpin; the callback later adds the amount into
    /// Global.freeItem at this slot.
    /// </summary>
    int selectItem_index = 0;
    int selectItem_count = 0;

    /// <summary>
    /// Item shop position saved before ActionLoad moves the shop off-screen; BtnClose puts it back.
    /// </summary>
    private Vector3 itemShopPos = Vector3.zero;
    private Color disableColor = new Color(0.4f, 0.4f, 0.4f);

    ItemBall.EItemBall selectItemType = ItemBall.EItemBall.itemballAnimal01;

    public static PopupItemSpin instance = null;

    /// <summary>
    /// Picks the free or paid mode before base.Awake finishes setup, so the body texture matches
    /// the mode.
    /// </summary>
    void Awake() {

        instance = this;

        btnSpinDai.gameObject.SetActive(false);

        if (Global.systemLanguage == SystemLanguage.Japanese) {
            btnGemSpinText.spriteName = "spin_j";
            btnGemSpinText.MakePixelPerfect();

            btnSpinText.spriteName = "spin_j";
            btnSpinText.MakePixelPerfect();
        }

        base.Awake();
        
        // A free spin is granted when the play counter has reached its threshold, or once per day
        // through hasGivenDailyFreeSpinItem; otherwise the paid VIP body is shown.
        if(Global._spinItem_playCount >= Global._spinItem_playCountFree) {
            SetFreeSpin();
        }
        else {
            if(Global.hasGivenDailyFreeSpinItem == false) {
                Global.hasGivenDailyFreeSpinItem = true;
                SetFreeSpin();
            }
            else
                _bodyTexture = Resources.Load("Texture/ItemSpin/body_vip") as Texture;
        }

        _body.material = null;
        _body.mainTexture = _bodyTexture;
        btnDaiCount.text = (Global.spinItemCost).ToString();
        selectLight.enabled = false;

        // Pauses the menu music and plays this popup's own clip; OnDestroy resumes the menu music.
        if(Global.instance._soundBgm) {
            if (M_UIManager._instance != null) {
                M_UIManager._instance.audio.Stop();
            }
            audio.Play(1);
        }
    }

    // Use this for initialization
	void Start () {
        // Greys out and disables the spin button until ActionLoad turns it on, and hides whichever
        // of the two spin buttons the current mode does not use.
        btnSpin.color = new Color(0.7f, 0.7f, 0.7f);
        btnSpin.collider.enabled = false;
        if(_freeSpin == false) {
            btnSpin.gameObject.SetActive(false);
        }
        else {
            btnSpinDai.gameObject.SetActive(false);
        }

        // The sale badge survives only while the old cost is above the current cost, i.e. while
        // there is a real discount.
        if (Global.spinItemCost_old <= Global.spinItemCost) {
            DestroyImmediate(_sale);
        }

        transform.localPosition = new Vector3(0, 0, 650);
        PopupBaseStart(true);
	}

    /// <summary>
    /// Enables the button that matches the mode, starts the light loop, spawns the balls, hides the
    /// item shop and, on the first paid visit only, shows a one-time info popup.
    /// </summary>
    private void ActionLoad() {
        StartCoroutine(CoLight());

        if (_freeSpin) {
            btnSpinDai.gameObject.SetActive(false);
            btnSpin.gameObject.SetActive(true);
            btnSpin.color = Color.white;
            btnSpin.collider.enabled = true;
        }
        else {
            btnSpin.gameObject.SetActive(false);
            btnSpinDai.gameObject.SetActive(true);
            btnSpinDai.color = Color.white;
            btnSpinDai.collider.enabled = true;
        }

        List<Vector3> ballPos = new List<Vector3>();
        ballPos.Add(new Vector3(26, -54, -50));
        ballPos.Add(new Vector3(-71, 102, -50));
        ballPos.Add(new Vector3(-60, -43, -50));
        ballPos.Add(new Vector3(14, 130, -50));

        ballPos.Add(new Vector3(100, -6, -50));
        ballPos.Add(new Vector3(93, 78, -50));
        ballPos.Add(new Vector3(-106, 25, -50));
        ballPos.Add(new Vector3(0, 33, -50));

        // Each ball takes a random unused slot, because every chosen position is removed from
        // ballPos. All eight slots are filled exactly once, with up to 5 units of random jitter in
        // x and y.
        for (int i = 0; i < 8; i++) {
            GameObject ball = Instantiate(_ballObj) as GameObject;
            ball.transform.parent = transform;

            int posi = Random.Range(0, ballPos.Count);
            ball.transform.localPosition = ballPos[posi] + new Vector3(Random.value * 5, Random.value * 5, 0);;
            ball.transform.localScale = Vector3.one;
            ballPos.RemoveAt(posi);

            ItemBall ib = ball.GetComponent<ItemBall>();
            // This type is only provisional: BallReflesh overwrites every ball's itemType and
            // texture straight after.
            ib.itemType = (ItemBall.EItemBall)i;
            _balls.Add(ib);
        }
        BallReflesh();

        // Parks the shop far off-screen at x 3000 so it does not show through this popup.
        if(PopupItemShopN._instance != null) {
            itemShopPos = PopupItemShopN._instance.transform.localPosition;
            PopupItemShopN._instance.transform.localPosition = new Vector3(3000, -38, 900);
        }

        // The PlayerPrefs key makes this explanation appear only once per install. "[0]" in the
        // text becomes the number of plays needed for a free spin.
        if (_freeSpin == false) {
            if (PlayerPrefs.HasKey("SpinItemInfo_nnn") == false) {
                PlayerPrefs.SetInt("SpinItemInfo_nnn", 1);

                string str = Global.instance.GetString(EString.eItemSpin_Info);
                str = str.Replace("[0]", Global._spinItem_playCountFree.ToString());
                PopupMessage new_popup = TopUIManager.instance.OpenPopupMessage("INFO", str, BoxType.eImageText_OK, "SpinItem", false, "Prefab/PopupMessage", true);
                new_popup._imageScale = 1.4f;
            }
        }
    }
	
    /// <summary>
    /// Updates the countdown label and re-skins the balls by list position. The texture path always
    /// matches the enum name it assigns.
    /// </summary>
    private void BallReflesh()
    {
        if (Global._spinItem_playCount >= Global._spinItem_playCountFree) {
            _text.gameObject.SetActive(false);
        }
        else {
            _text.gameObject.SetActive(true);
            string txt = Global.instance.GetString(EString.eItemSpin_state);
            // Shows how many plays remain until a free spin. For example, with a threshold of 10
            // and a play count of 7, "[0]" becomes "3". The label is hidden once the threshold is
            // reached.
            txt = txt.Replace("[0]", (Global._spinItem_playCountFree - Global._spinItem_playCount).ToString());
            _text.text = txt;
        }


        int i = 0;
        foreach (ItemBall ball in _balls) {
            ball.texture.material = null;

            // The free set holds one of each single item (11–71) plus one Animal01 ball. The paid
            // set holds 51, 61 and 71 with their 53, 63 and 73 counterparts, plus both animal
            // balls.
            if (_freeSpin) {
                if (i == 0) {
                    ball.texture.mainTexture = Resources.Load("Texture/ItemSpin/itemball51") as Texture;
                    ball.itemType = ItemBall.EItemBall.itemball51;
                }
                else if (i == 1) {
                    ball.texture.mainTexture = Resources.Load("Texture/ItemSpin/itemball11") as Texture;
                    ball.itemType = ItemBall.EItemBall.itemball11;
                }
                else if (i == 2) {
                    ball.texture.mainTexture = Resources.Load("Texture/ItemSpin/itemball61") as Texture;
                    ball.itemType = ItemBall.EItemBall.itemball61;
                }
                else if (i == 3) {
                    ball.texture.mainTexture = Resources.Load("Texture/ItemSpin/itemball21") as Texture;
                    ball.itemType = ItemBall.EItemBall.itemball21;
                }
                else if (i == 4) {
                    ball.texture.mainTexture = Resources.Load("Texture/ItemSpin/itemball71") as Texture;
                    ball.itemType = ItemBall.EItemBall.itemball71;
                }
                else if (i == 5) {
                    ball.texture.mainTexture = Resources.Load("Texture/ItemSpin/itemball31") as Texture;
                    ball.itemType = ItemBall.EItemBall.itemball31;
                }
                else if (i == 6) {
                    ball.texture.mainTexture = Resources.Load("Texture/ItemSpin/itemball41") as Texture;
                    ball.itemType = ItemBall.EItemBall.itemball41;
                }
                else if (i == 7) {
                    ball.texture.mainTexture = Resources.Load("Texture/ItemSpin/itemballAnimal01") as Texture;
                    ball.itemType = ItemBall.EItemBall.itemballAnimal01;
                }
            }
            else {
                // Paid-set layout by index: 0→51, 1→53, 2→61, 3→63, 4→71, 5→73, 6→Animal01,
                // 7→Animal02.
                if (i == 0) {
                    ball.texture.mainTexture = Resources.Load("Texture/ItemSpin/itemball51") as Texture;
                    ball.itemType = ItemBall.EItemBall.itemball51;
                }
                else if (i == 1) {
                    ball.texture.mainTexture = Resources.Load("Texture/ItemSpin/itemball53") as Texture;
                    ball.itemType = ItemBall.EItemBall.itemball53;
                }
                else if (i == 2) {
                    ball.texture.mainTexture = Resources.Load("Texture/ItemSpin/itemball61") as Texture;
                    ball.itemType = ItemBall.EItemBall.itemball61;
                }
                else if (i == 3) {
                    ball.texture.mainTexture = Resources.Load("Texture/ItemSpin/itemball63") as Texture;
                    ball.itemType = ItemBall.EItemBall.itemball63;
                }
                else if (i == 4) {
                    ball.texture.mainTexture = Resources.Load("Texture/ItemSpin/itemball71") as Texture;
                    ball.itemType = ItemBall.EItemBall.itemball71;
                }
                else if (i == 5) {
                    ball.texture.mainTexture = Resources.Load("Texture/ItemSpin/itemball73") as Texture;
                    ball.itemType = ItemBall.EItemBall.itemball73;
                }
                else if (i == 6) {
                    ball.texture.mainTexture = Resources.Load("Texture/ItemSpin/itemballAnimal01") as Texture;
                    ball.itemType = ItemBall.EItemBall.itemballAnimal01;
                }
                else if (i == 7) {
                    ball.texture.mainTexture = Resources.Load("Texture/ItemSpin/itemballAnimal02") as Texture;
                    ball.itemType = ItemBall.EItemBall.itemballAnimal02;
                }
            }

            i++;
        }
    }

    /// <summary>
    /// Free-spin path: the close and spin buttons are disabled before the coroutine starts, so the
    /// spin cannot be started twice or the popup closed mid-draw.
    /// </summary>
    private void BtnSpin()
    {
        btnClose.color = disableColor;
        btnClose.collider.enabled = false;

        btnSpin.color = disableColor;
        btnSpin.collider.enabled = false;

        StartCoroutine(CoRunSpin());
    }

    /// <summary>
    /// Opens a confirmation only when the player can afford the spin; otherwise the shared
    /// not-enough-gems popup is shown.
    /// </summary>
    private void BtnSpinDai() {
        if (Global._gemCount >= Global.spinItemCost) {
            PopupMessage popup = TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eSpecialItem_GemPopup), BoxType.eImageText_OK, "Gem", false, "Prefab/PopupMessage", true);
            // The message popup calls PopupBuy on this object by name when the player confirms.
            popup.receiveObj = gameObject;
            popup.functionYes = "PopupBuy";
        }
        else {
            TopUIManager.instance.OpenGemEmpty();
        }
    }

    /// <summary>
    /// Confirmed paid spin: locks the close and paid buttons, then takes the cost from the local
    /// gem count before the draw starts.
    /// </summary>
    private void PopupBuy() {
        btnClose.color = disableColor;
        btnClose.collider.enabled = false;

        btnSpinDai.color = disableColor;
        btnSpinDai.collider.enabled = false;

        if (!_freeSpin) {
            Global._gemCount -= Global.spinItemCost;
        }
        StartCoroutine(CoRunSpin());
    }

    /// <summary>
    /// Set by the server callback; CoRunSpin will not reset the machine until this is true and the
    /// player has pressed OK.
    /// </summary>
    bool sendMessage = false;
    /// <summary>
    /// Server reply for the draw request. Only a result of 1 applies the reward locally and sets
    /// sendMessage.
    /// </summary>
    private IEnumerator CommandDelegate_ItemSpin(int in_result, string in_data) {
        if (in_result == 1) {
            if (_freeSpin == false) {
            }
            else {
                PopupItemShopN._instance.SpinItemReflesh();
            }

            // Animal prizes raise the message counter instead of an item slot: Animal01 adds 1,
            // Animal02 adds 2.
            if (selectItemType == ItemBall.EItemBall.itemballAnimal01) {
                Global._messagCount ++;
            }
            else if (selectItemType == ItemBall.EItemBall.itemballAnimal02) {
                Global._messagCount++;
                Global._messagCount++;
            }
            else {
                // For example, an itemball63 win sets index 6 and count 3, so freeItem[6] rises by
                // 3.
                Global.freeItem[selectItem_index] += selectItem_count;
            }
            sendMessage = true;

            // Each item entry in the shop list redraws its counts after the reward.
            foreach (ItemSelect item in PopupItemShopN._instance.itemList) {
                item.ItemSpinReflesh();
            }
        }
        yield return null;
    }

    /// <summary>
    /// Bound to the spin button only after a win, when CoRunSpin renames its function to this; it
    /// releases the final wait.
    /// </summary>
    private void BtnOk() {
        state = 3;
    }

    // 0:선택 대기, 1:출발, 2:선택, 3:OK 대기
    int state = 0;
	/// <summary>
	/// Endless light animation started by ActionLoad, stopped only when the object is destroyed.
	/// timer drives the big lights and timer2 drives the small ones. Lights that are not lit fade
	/// at 5 alpha per second, so they go dark in 0.2 s.
	/// </summary>
	private IEnumerator CoLight()
    {
        float timer = 0;
        float timer2 = 0;
        while(true) {
            // While idle or spinning, a chase runs: only the light at index floor(timer), 0 to 4,
            // is lit, so a light at a higher index just fades.
            if (state == 0 || state == 1) {
                for (int i = 0; i < _lights.Length; i++) {
                    if (i == Mathf.FloorToInt(timer)) {
                        _lights[i].color = Color.white;
                    }
                    else {
                        float a = _lights[i].color.a;
                        a -= Global._deltaTime * 5f;
                        a = Mathf.Clamp01(a);
                        _lights[i].color = new Color(1, 1, 1, a);
                    }
                }
            }
            else {
                // After a pick (state 2 or 3), all big lights blink together, lit while
                // floor(timer) is odd.
                for (int i = 0; i < _lights.Length; i++) {
                    if (Mathf.FloorToInt(timer) % 2 == 1) {
                        _lights[i].color = Color.white;
                    }
                    else {
                        float a = _lights[i].color.a;
                        a -= Global._deltaTime * 5f;
                        a = Mathf.Clamp01(a);
                        _lights[i].color = new Color(1, 1, 1, a);
                    }
                }
            }

            // The small lights alternate: even indices are lit while floor(timer2) is odd, and odd
            // indices are lit while it is even.
            for (int i = 0; i < _lightS.Length; i++) {
                if (Mathf.FloorToInt(timer2) % 2 == 1) {
                    if (i % 2 == 0) {
                        _lightS[i].color = Color.white;
                    }
                    else {
                        float a = _lightS[i].color.a;
                        a -= Global._deltaTime * 5f;
                        a = Mathf.Clamp01(a);
                        _lightS[i].color = new Color(1, 1, 1, a);
                    }
                }
                else {
                    if (i % 2 == 1) {
                        _lightS[i].color = Color.white;
                    }
                    else {
                        float a = _lightS[i].color.a;
                        a -= Global._deltaTime * 5f;
                        a = Mathf.Clamp01(a);
                        _lightS[i].color = new Color(1, 1, 1, a);
                    }
                }
            }
            // Speed depends on state: 3 steps/s when idle, 10 while spinning, 6 after a pick. For
            // example, the idle chase of 5 steps takes about 1.7 s.
            if (state == 0) {
                timer += Global._deltaTime * 3;
                timer2 += Global._deltaTime * 3;
            }
            else if (state == 1) {
                timer += Global._deltaTime * 10;
                timer2 += Global._deltaTime * 10;
            }
            else {
                timer += Global._deltaTime * 6;
                timer2 += Global._deltaTime * 6;
            }
            // Wrapping keeps timer in the 0–5 chase range and timer2 on a 4-step period.
            if (timer > 5.0f)
                timer -= 5;
            if (timer2 > 4.0f)
                timer2 -= 4;
            yield return null;
        }
	}

    /// <summary>
    /// Plays the spin sound six times, 0.5 s apart, covering about 3 s of the shake.
    /// </summary>
    private IEnumerator CoRunSpinAudio()
    {
        for(int i = 0; i < 6; i++) {
            Global.AudioPlay(audioSpin);
            yield return new WaitForSeconds(0.5f);
        }
        yield return null;
    }

    /// <summary>
    /// Full draw sequence. It sets the shake power, waits for the result ball to settle, sends the
    /// request, animates the win, waits for OK and the reply, then resets to paid mode.
    /// </summary>
    private IEnumerator CoRunSpin()
    {
        // Power curve: 2 for 0.4 s, then 1 for 1 s, then a linear fall from 1 to 0.5 over 0.5 s.
        state = 1;
        _power = 2;
        yield return new WaitForSeconds(0.4f);
        StartCoroutine(CoRunSpinAudio());
        _power = 1;
        yield return new WaitForSeconds(1);

        float timer = 2;
        while(timer > 1) {
            timer -= Global._deltaTime * 2;
            _power = timer * 0.5f;
            yield return null;
        }

        // For the next 2 s, power keeps falling at 0.5 per second and is clamped at 0, so it
        // reaches 0 after 1 s and then holds.
        timer = 2;
        while (timer > 0) {
            timer -= Global._deltaTime;
            _power -= Global._deltaTime * 0.5f;
            if (_power < 0)
                _power = 0;
            yield return null;
        }
        _power = 0;
        
        // The lowest ball (smallest local y) is chosen again every frame until the current lowest
        // one moves slower than 0.2. A ball still rolling down can therefore replace an earlier
        // candidate.
        ItemBall selectBall = null;
        while(true) {
            selectBall = null;
            foreach (ItemBall ball in _balls) {
                if (selectBall == null) {
                    selectBall = ball;
                }
                else {
                    if (ball.transform.localPosition.y < selectBall.transform.localPosition.y) {
                        selectBall = ball;
                    }
                }
            }
            if (selectBall.rigidbody.velocity.magnitude < 0.2f) {
                break;
            }
            yield return null;
        }
        _power = 0;

        // The enum value is the default slot; the chain below maps each prize family to its item
        // slot, and the animal balls go to slot 10.
        selectItem_index = (int)selectBall.itemType;
        selectItemType = selectBall.itemType;

        if (selectBall.itemType == ItemBall.EItemBall.itemball11) {
            selectItem_index = 1;
        }
        else if (selectBall.itemType == ItemBall.EItemBall.itemball21) {
            selectItem_index = 2;
        }
        else if (selectBall.itemType == ItemBall.EItemBall.itemball31) {
            selectItem_index = 3;
        }
        else if (selectBall.itemType == ItemBall.EItemBall.itemball41) {
            selectItem_index = 4;
        }

        //또또셀렉트 선택
        else if (selectBall.itemType == ItemBall.EItemBall.itemball51 || selectBall.itemType == ItemBall.EItemBall.itemball53) {
            selectItem_index = 5;
        }
        else if (selectBall.itemType == ItemBall.EItemBall.itemball61 || selectBall.itemType == ItemBall.EItemBall.itemball63) {
            selectItem_index = 6;
        }
        else if (selectBall.itemType == ItemBall.EItemBall.itemball71 || selectBall.itemType == ItemBall.EItemBall.itemball73) {
            selectItem_index = 7;
        }

        else if (selectBall.itemType == ItemBall.EItemBall.itemballAnimal01 || selectBall.itemType == ItemBall.EItemBall.itemballAnimal02) {
            selectItem_index = 10;
        }

        // Amount per prize: the x1 variants (11–71) and Animal01 give 1, Animal02 gives 2, and the
        // 53, 63 and 73 variants give 3.
        selectItem_count = 1;
        if (selectBall.itemType == ItemBall.EItemBall.itemball11 || selectBall.itemType == ItemBall.EItemBall.itemball21 ||
            selectBall.itemType == ItemBall.EItemBall.itemball31 || selectBall.itemType == ItemBall.EItemBall.itemball41 ||
            selectBall.itemType == ItemBall.EItemBall.itemball51 || selectBall.itemType == ItemBall.EItemBall.itemball61 || selectBall.itemType == ItemBall.EItemBall.itemball71) {
            selectItem_count = 1;
        }
        else if (selectBall.itemType == ItemBall.EItemBall.itemballAnimal02) {
            selectItem_count = 2;
        }
        else if (selectBall.itemType == ItemBall.EItemBall.itemball53 || selectBall.itemType == ItemBall.EItemBall.itemball63 || selectBall.itemType == ItemBall.EItemBall.itemball73) {
            selectItem_count = 3;
        }

        // Cleared before sending, so only the reply to this request can release the final wait.
        sendMessage = false;

        Dictionary<string, object> dic = new Dictionary<string, object>();
        //jewel Amount ⇒ usedJewel
        //item0 Amount ⇒ item0
        //item1 Amount ⇒ item1
        //item2 Amount ⇒ item2
        //item3 Amount ⇒ item3
        //item4 Amount ⇒ item4
        //item5 Amount ⇒ item5
        //item6 Amount ⇒ item6
        //item7 Amount ⇒ item7
        //item8 Amount ⇒ item8
        //item9 Amount ⇒ item9
        //item10 Amount ⇒ item10

        //freeSpin이면 usedJewel=0
        if (_freeSpin)
            dic.Add("usedJewel", "0");
        else
            dic.Add("usedJewel", string.Empty + Global.spinItemCost);

        // The request always carries all eleven slots, item0 to item10; only the won slot is
        // non-zero. For example, a 63 win sends item6="3".
        for (int i = 0; i < 11; i++) {
            if(i == selectItem_index) {
                dic.Add("item" + i, string.Empty + selectItem_count);
            }
            else {
                dic.Add("item" + i, "0");
            }
        }

		// The ctc value differs between iPhone and every other platform.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			dic.Add ("ctc", "J0");
		else
			dic.Add ("ctc", "J1");
        // The request is queued and the animation continues without waiting;
        // CommandDelegate_ItemSpin runs whenever the reply arrives.
        CommandManager.instance.AddCommand("shop/drawItem.privilix", dic, CommandDelegate_ItemSpin, true, null, null);

        // Stops physics on the winning ball so its TweenPosition can move it, starting from where
        // the ball settled.
        state = 2;
        selectBall.rigidbody.isKinematic = true;
        selectBall.collider.enabled = false;
        TweenPosition tPos = selectBall.GetComponent<TweenPosition>();
        tPos.from = selectBall.transform.localPosition;
        tPos.ResetToBeginning();
        tPos.Play(true);

        yield return new WaitForSeconds(1);

        timer = 0;
        AudioClip fanfare_S = Resources.Load("Audio/fanfare_S") as AudioClip;
        Global.AudioPlay(fanfare_S);

        // The ball is pulled 30 units toward the camera and grown to 1.6×. At 1.3 per second the
        // lerp takes about 0.77 s, while the glow fades in and rotates at 200° per second.
        Vector3 startP = selectBall.transform.localPosition + Vector3.back * 30;
        Vector3 endP = new Vector3(0, 125, -100);
        Vector3 startS = selectBall.transform.localScale;
        Vector3 endS = selectBall.transform.localScale * 1.6f;

        selectLight.enabled = true;
        while (true) {
            timer += Global._deltaTime * 1.3f;
            // Clamping to exactly 1 makes the equality test below end the loop after the final
            // frame.
            if (timer > 1)
                timer = 1;
            selectBall.transform.localPosition = Vector3.Lerp(startP, endP, timer);
            selectBall.transform.localScale = Vector3.Lerp(startS, endS, timer);
            selectLight.color = new Color(1, 1, 1, timer);
            selectLight.transform.Rotate(Vector3.forward * Global._deltaTime * 200);
            selectLight.transform.localPosition = selectBall.transform.localPosition + Vector3.forward * 5;
            if (timer == 1)
                break;
            yield return null;
        }
        
        // The spin button is reused as an OK button: its sprite changes and its click now calls
        // BtnOk.
        btnSpinDai.gameObject.SetActive(false);
        btnSpin.gameObject.SetActive(true);
        btnSpin.color = Color.white;
        btnSpin.collider.enabled = true;
        btnSpinText.spriteName = "ok_e";
        btnSpinText.MakePixelPerfect();
        btnSpin.functionName = "BtnOk";

        //도움말을 1회성으로 보여준다.
        if (selectBall.itemType == ItemBall.EItemBall.itemball51 || selectBall.itemType == ItemBall.EItemBall.itemball53) {//페인트
            // Each help key belongs to one prize family (51/53, 61/63, 71/73), so each family's
            // explanation is shown once per install.
            if (PlayerPrefs.HasKey("HelpSpinItem01") == false) {
                PopupMessage popup = TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eMessageBox_SpinItemPaintInfo), BoxType.eImageText_OK, selectBall.itemType.ToString(), false, "Prefab/PopupMessage", true);
                popup._imageDir = "Texture/ItemSpin/";
                popup._imageScale = (1.5f);

                PlayerPrefs.SetInt("HelpSpinItem01", 1);
            }
        }
        else if (selectBall.itemType == ItemBall.EItemBall.itemball61 || selectBall.itemType == ItemBall.EItemBall.itemball63) {//block
            if (PlayerPrefs.HasKey("HelpSpinItem02") == false) {
                PopupMessage popup = TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eMessageBox_SpinItemBlueberry), BoxType.eImageText_OK, selectBall.itemType.ToString(), false, "Prefab/PopupMessage", true);
                popup._imageDir = "Texture/ItemSpin/";
                popup._imageScale = (1.5f);

                PlayerPrefs.SetInt("HelpSpinItem02", 1);
            }
        }
        else if (selectBall.itemType == ItemBall.EItemBall.itemball71 || selectBall.itemType == ItemBall.EItemBall.itemball73) {//itemstar
            if (PlayerPrefs.HasKey("HelpSpinItem03") == false) {
                PopupMessage popup = TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eMessageBox_SpinItemItemStar), BoxType.eImageText_OK, selectBall.itemType.ToString(), false, "Prefab/PopupMessage", true);
                popup._imageDir = "Texture/ItemSpin/";
                popup._imageScale = (1.5f);

                PlayerPrefs.SetInt("HelpSpinItem03", 1);
            }
        }

        // Keeps the glow spinning until both the OK press and the server reply have happened, in
        // either order.
        while(true) {
            selectLight.transform.Rotate(Vector3.forward * Global._deltaTime * 200);
            if (state == 3 && sendMessage) {
                break;
            }
            yield return null;
        }
        // Puts the ball back at the top of the machine, restores its size and turns its physics on
        // again.
        selectLight.enabled = false;
        selectBall.transform.localScale = startS;
        selectBall.transform.localPosition = new Vector3(0, 100, -50);
        selectBall.rigidbody.isKinematic = false;
        selectBall.collider.enabled = true;

        // After a free spin, the body switches to the VIP texture, and the texture from the free
        // mode is unloaded first.
        if(_freeSpin) {
            _scaleBody.Play(true);
            Resources.UnloadAsset(_bodyTexture);
            _bodyTexture = Resources.Load("Texture/ItemSpin/body_vip") as Texture;
            _body.material = null;
            _body.mainTexture = _bodyTexture;
        }
        // Every reset returns to paid mode: the paid button is active and the spin button is
        // dimmed and disabled again.
        _freeSpin = false;
        btnSpin.gameObject.SetActive(false);
        btnSpinDai.gameObject.SetActive(true);
        btnSpinDai.color = Color.white;
        btnSpinDai.collider.enabled = true;

        btnSpin.color = new Color(0.7f, 0.7f, 0.7f);
        btnSpin.collider.enabled = false;

        btnClose.color = Color.white;
        btnClose.collider.enabled = true;

        // Returning to state 0 puts CoLight back into the slow chase; BallReflesh then loads the
        // paid prize set.
        state = 0;
        BallReflesh();
        yield return null;
    }

    /// <summary>
    /// Destroys the popup and its balls, then returns the item shop to the position saved in
    /// ActionLoad.
    /// </summary>
    private void BtnClose()
    {
        PopupBaseDestroy(false);
        foreach(ItemBall ball in _balls) {
            Destroy(ball.gameObject);
        }
        _balls.Clear();
        if(PopupItemShopN._instance != null) {
            PopupItemShopN._instance.transform.localPosition = itemShopPos;
        }
    }

    /// <summary>
    /// Clears the static reference and resumes the menu music that Awake paused, if music is on.
    /// </summary>
    void OnDestroy() {
        instance = null;

        if(Global.instance._soundBgm) {
            if (M_UIManager._instance != null) {
                M_UIManager._instance.audio.Play();
            }
        }
    }

    /// <summary>
    /// Only marks the free mode and loads its texture; Awake applies the texture to _body
    /// afterwards.
    /// </summary>
    private void SetFreeSpin() {
        _freeSpin = true;
        _bodyTexture = Resources.Load("Texture/ItemSpin/body") as Texture;
    }
}
