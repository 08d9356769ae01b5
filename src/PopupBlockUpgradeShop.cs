/*
 * Block upgrade shop popup offering a one-level upgrade for cherries (or gems in a boss stage)
 * and, outside boss stages, a five-level upgrade for cherries or gems. Start fills labels and
 * prices from Global's block tables and decides whether the five-level panel is locked; ActionLoad
 * spawns preview block textures. A buy button checks the balance and opens a confirmation
 * PopupMessage whose yes handler sends the server command. On success the response balances are
 * stored, MessageBosBlockUpgrade raises the level in Global, and its OK handler refreshes
 * PopupItemShopN and closes this popup.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class PopupBlockUpgradeShop : PopupBase
{
    public enum Upgrade5BuyOptionType
    {
        Both,
        Gem,
        Cherry
    }

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is non-null only while this popup exists.
    /// </summary>
    public static PopupBlockUpgradeShop instance = null;

    public UIButtonPoko _btnUpgrade_1;
    public UIButtonPoko _btnUpgrade_5;
    public UIButtonPoko _btnUpgrade_jewel;
    public UILabel _upgradeinfo1;
    public UILabel _upgradeinfo5;
    
    public UILabel _upgrade1LevelTitleText;
    public UILabel _upgrade5LevelTitleText;
    
    public UILabel[] _cherryPrice;
    public UILabel _jewelPrice;
    
    public UISprite[] _event;
    public UITexture[] _blocktex;
    public GameObject _throw;

    private GameObject curBlock;
    private GameObject nextBlock;

    private GameObject curBlock5;
    private GameObject nextBlock5;

    public GameObject _panel5;
    public UITexture _Lock;

    /// <summary>
    /// True when the five-level panel is hidden; ActionLoad then skips building its previews.
    /// </summary>
    private bool _isLevelMaxLock = false;
    public AudioClip _audioUpgrade;
    public UISprite _type;
    /// <summary>
    /// Records the pending purchase: 1 one-level cherry, 2 five-level cherry, 3 five-level gem, 4
    /// boss; reset to 0 after a successful upgrade.
    /// </summary>
    public int _isLvType = 0;
    /// <summary>
    /// 0 for a one-level upgrade, 1 for five levels; BlockUpgrade sends it as upgradeType and
    /// MessageBosBlockUpgrade uses it to pick how far the level rises.
    /// </summary>
    private int in_lvUpgradeType = 0;
    /// <summary>
    /// Price of the pending purchase; only BossBlockUpgrade sends it to the server.
    /// </summary>
    private int in_price = 0;

    private float blockAttackSize = 1f;
    /// <summary>
    /// Local positions of the spawned preview blocks: current and next for the one-level panel,
    /// then current and next for the five-level panel.
    /// </summary>
    private Vector3 blockAttackePosCur1 = new Vector3(-242, 19, -35);
    private Vector3 blockAttackePosNext1 = new Vector3(-137, 19, -35);
    private Vector3 blockAttackePosCur5 = new Vector3(-41, 19, -35);
    private Vector3 blockAttackePosNext5 = new Vector3(227, 19, -35);

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    private void Start()
    {
        // 텍스트 현지화
        string uLevelTitle1 = LanguagePack.GetString("LevelUpgrade1");
        // The localized titles carry a [0] placeholder that is replaced with the number of levels
        // gained.
        uLevelTitle1 = uLevelTitle1.Replace("[0]", "1");
        string uLevelTitle5 = LanguagePack.GetString("LevelUpgrade5");
        uLevelTitle5 = uLevelTitle5.Replace("[0]", "5");
        _upgrade1LevelTitleText.text = uLevelTitle1;
        _upgrade5LevelTitleText.text = uLevelTitle5;

        // Boss stages use the gem icon and the boss table, and always lock the five-level upgrade.
        if (Global.IsBossStage())
        {
            _type.spriteName = "gift_gem";
            _type.SetDimensions(32, 29);
            _type.cachedTransform.localPosition = new Vector3(-58, 2, -6);

            // Level is shown 1-based: bossBlockLevel 0 displays LV. 1 with the power of entry 0,
            // floored.
            _upgradeinfo1.text = "[FFE719]LV.[FFFFFF] " + (Global.bossBlockLevel + 1) + "\n[FFE719]" + LanguagePack.GetString("PopupBlockUpgradeShop_BlockPower") + ". [FFFFFF]" + Mathf.FloorToInt(Global.instance._bossBlockAttack[Global.bossBlockLevel]._power);
            _cherryPrice[0].text = Global.instance._bossBlockAttack[Global.bossBlockLevel]._cost.ToString();

            _panel5.gameObject.SetActive(false);
            _Lock.gameObject.SetActive(true);
            _isLevelMaxLock = true;
            _event[0].gameObject.SetActive(false);
            _event[1].gameObject.SetActive(false);
        }
        else
        {
            _type.spriteName = "cherrySmall";
            _type.SetDimensions(40, 34);

            // The sale badge shows when the level lies inside the sale range and the sale factor
            // is below 1, for example range 3 to 7, level 5 and factor 0.8.
            if (Global._blockSaleS <= Global._userUpgrade && Global._blockSaleE >= Global._userUpgrade && Global.blockSale < 1f)
            {
                _event[0].gameObject.SetActive(true);
            }
            else
            {
                _event[0].gameObject.SetActive(false);
            }

            _upgradeinfo1.text = "[FFE719]LV.[FFFFFF] " + (Global._userUpgrade + 1) + "\n[FFE719]" + LanguagePack.GetString("PopupBlockUpgradeShop_BlockPower") + ". [FFFFFF]" + Mathf.FloorToInt(Global.instance._blockAttackData[Global._userUpgrade]._power);
            _cherryPrice[0].text = Global.instance.GetBlockCost().ToString();

            // The five-level panel reads entries up to _userUpgrade + 4, so with maxBlockLevel 30
            // it opens only up to level 25. It also reads _userUpgrade - 1, so it opens only from
            // level 1.
            if (Global._userUpgrade >= 1 && Global._userUpgrade <= Global.maxBlockLevel - 5)
            {
                // An entry whose two five-level prices are both 0 means the five-level upgrade is
                // not sold from this level.
                if (Global.instance._blockAttackData[Global._userUpgrade - 1]._pr1 == 0 && Global.instance._blockAttackData[Global._userUpgrade - 1]._pr2 == 0)
                {
                    _panel5.gameObject.SetActive(false);
                    _Lock.gameObject.SetActive(true);
                    _isLevelMaxLock = true;
                    _event[1].gameObject.SetActive(false);
                }
                else
                {
                    // Shows the level after five upgrades: at _userUpgrade 2 it displays LV. 7
                    // with the power of entry 6, while both prices come from entry 1.
                    _upgradeinfo5.text = "[FFE719]LV.[FFFFFF] " + (Global._userUpgrade + 5) + "\n[FFE719]" + LanguagePack.GetString("PopupBlockUpgradeShop_BlockPower") + ". [FFFFFF]" + Mathf.FloorToInt(Global.instance._blockAttackData[Global._userUpgrade + 4]._power);

                    _cherryPrice[1].text = Global.instance._blockAttackData[Global._userUpgrade - 1]._pr1.ToString();
                    _jewelPrice.text = Global.instance._blockAttackData[Global._userUpgrade - 1]._pr2.ToString();
                }
            }
            else
            {
                _panel5.gameObject.SetActive(false);
                _Lock.gameObject.SetActive(true);
                _isLevelMaxLock = true;
                _event[1].gameObject.SetActive(false);
            }
        }

        PopupBaseStart(true);
    }

    /// <summary>
    /// Gem hides the cherry price block (the price label's grandparent) and moves the gem price
    /// block to x 90, keeping its y and z; Cherry and Both leave the layout with both prices.
    /// </summary>
    public void SetUpgrade5BuyOption(Upgrade5BuyOptionType opt)
    {
        if (opt == Upgrade5BuyOptionType.Gem)
        {
            this._cherryPrice[1].cachedTransform.parent.parent.gameObject.SetActive(false);
            var basePos = this._jewelPrice.cachedTransform.parent.parent.localPosition;
            this._jewelPrice.cachedTransform.parent.parent.localPosition = new Vector3(90, basePos.y, basePos.z);
        }
        else if (opt == Upgrade5BuyOptionType.Cherry)
        {
            // 체리의 경우 기본값이 체리 결제이므로 처리할  것이 없음
        }
    }

    private void OnDestroy()
    {
        instance = null;
    }

    private void BtnClose()
    {
        PopupBaseDestroy(false);
    }


    /// <summary>
    /// Each preview is a clone of _throw under the window with child 0 hidden. Texture names are
    /// the level as three digits, with an m prefix in boss stages: bossBlockLevel 4 loads m004 and
    /// m005.
    /// </summary>
    private void ActionLoad()
    {
        if (Global.IsBossStage())
        {
            curBlock = NGUITools.AddChild(_window, _throw);
            curBlock.transform.localPosition = blockAttackePosCur1;
            curBlock.GetComponent<TweenScale>().to = Vector3.one * blockAttackSize;
            UITexture curTex = curBlock.GetComponent<UITexture>();
            curTex.material = null;
            curBlock.transform.GetChild(0).gameObject.SetActive(false);
            curTex.mainTexture = Resources.Load("Texture/ThrowShop/" + string.Format("m{0:D3}", Global.bossBlockLevel)) as Texture;
            curTex.MakePixelPerfect();

            nextBlock = NGUITools.AddChild(_window, _throw);
            nextBlock.transform.localPosition = blockAttackePosNext1;
            nextBlock.GetComponent<TweenScale>().to = Vector3.one * blockAttackSize;
            UITexture nextTex = nextBlock.GetComponent<UITexture>();
            nextTex.material = null;
            nextBlock.transform.GetChild(0).gameObject.SetActive(false);
            nextTex.mainTexture = Resources.Load("Texture/ThrowShop/" + string.Format("m{0:D3}", Global.bossBlockLevel + 1)) as Texture;
            nextTex.MakePixelPerfect();
        }
        else
        {
            curBlock = NGUITools.AddChild(_window, _throw);
            curBlock.transform.localPosition = blockAttackePosCur1;
            curBlock.GetComponent<TweenScale>().to = Vector3.one * blockAttackSize;
            UITexture curTex = curBlock.GetComponent<UITexture>();
            curTex.material = null;
            curBlock.transform.GetChild(0).gameObject.SetActive(false);
            curTex.mainTexture = Resources.Load("Texture/ThrowShop/" + string.Format("{0:D3}", Global._userUpgrade)) as Texture;
            curTex.MakePixelPerfect();

            nextBlock = NGUITools.AddChild(_window, _throw);
            nextBlock.transform.localPosition = blockAttackePosNext1;
            nextBlock.GetComponent<TweenScale>().to = Vector3.one * blockAttackSize;
            UITexture nextTex = nextBlock.GetComponent<UITexture>();
            nextTex.material = null;
            nextBlock.transform.GetChild(0).gameObject.SetActive(false);
            nextTex.mainTexture = Resources.Load("Texture/ThrowShop/" + string.Format("{0:D3}", Global._userUpgrade + 1)) as Texture;
            nextTex.MakePixelPerfect();
        }

        // Five-level panel: the current level on the left, the four levels between in _blocktex[0]
        // to [3], and level +5 on the right; at level 10 these are 010, 011 to 014, and 015.
        if (_isLevelMaxLock == false)
        {
            curBlock5 = NGUITools.AddChild(_window, _throw);
            curBlock5.transform.localPosition = blockAttackePosCur5;
            curBlock5.GetComponent<TweenScale>().to = Vector3.one * blockAttackSize;
            UITexture curTex = curBlock5.GetComponent<UITexture>();
            curTex.material = null;
            curBlock5.transform.GetChild(0).gameObject.SetActive(false);
            curTex.mainTexture = Resources.Load("Texture/ThrowShop/" + string.Format("{0:D3}", Global._userUpgrade)) as Texture;
            curTex.MakePixelPerfect();

            for (int i = 0; i < 4; i++)
            {
                _blocktex[i].material = null;
                _blocktex[i].mainTexture = Resources.Load("Texture/ThrowShop/" + string.Format("{0:D3}", Global._userUpgrade + (i + 1))) as Texture;
            }

            nextBlock5 = NGUITools.AddChild(_window, _throw);
            nextBlock5.transform.localPosition = blockAttackePosNext5;
            nextBlock5.GetComponent<TweenScale>().to = Vector3.one * blockAttackSize;
            UITexture nextTex = nextBlock5.GetComponent<UITexture>();
            nextTex.material = null;
            nextBlock5.transform.GetChild(0).gameObject.SetActive(false);
            nextTex.mainTexture = Resources.Load("Texture/ThrowShop/" + string.Format("{0:D3}", Global._userUpgrade + 5)) as Texture;
            nextTex.MakePixelPerfect();
        }
    }

    private void BlockUpgrade()
    {
        Dictionary<string, object> body = new Dictionary<string, object>();
        // Concatenating with the empty string sends the type as text, "0" or "1".
        body.Add("upgradeType", string.Empty + this.in_lvUpgradeType);

        // Both upgrade commands share CommandDelegate_UpgradeBlock as their response handler.
        CommandManager.instance.AddCommand(
            "shop/upAttackLvl.privilix",
            body,
            new CommandDelegate(this.CommandDelegate_UpgradeBlock),
                                      true);
    }

    private void BossBlockUpgrade()
    {
        Dictionary<string, object> body = new Dictionary<string, object>();
        body.Add("blabla", string.Empty + in_price);

        CommandManager.instance.AddCommand(
            "shop/upbossatk.privilix",
            body,
            new CommandDelegate(this.CommandDelegate_UpgradeBlock),
                                      true);
    }

    /// <summary>
    /// On result 1 the local balances are replaced by the server's; any other result leaves the
    /// popup and Global unchanged.
    /// </summary>
    private IEnumerator CommandDelegate_UpgradeBlock(int in_result, string in_data)
    {
        // 성공시
        if (in_result == 1)
        {
            PokopangProtocols.UpAttackLvlResponse resopnseData = PokopangJsonWrapper.Deserialize<PokopangProtocols.UpAttackLvlResponse>(in_data);
            // 데이터 갱신
            Global._allCherryCount = resopnseData.balance.coin;
            Global._gemCount = resopnseData.balance.jewel;

            _isLvType = 0;

            Global.AudioPlay(_audioUpgrade);
            Invoke("MessageBosBlockUpgrade", 0);
        }

        yield return null;
    }

    private void MessageBosBlockUpgrade()
    {
        // Disables all three buy buttons so no further purchase can start before the popup closes.
        _btnUpgrade_1.gameObject.collider.enabled = false;
        _btnUpgrade_5.gameObject.collider.enabled = false;
        _btnUpgrade_jewel.gameObject.collider.enabled = false;

        string str = Global.instance.GetString(EString.eMessageBox_BlockUpgrade);

        PopupMessage pop = null;
        if (Global.IsBossStage())
        {
            // The texture name is built from the old level + 1 before bossBlockLevel is
            // incremented, so the message shows the new level.
            pop = TopUIManager.instance.OpenPopupMessage("SHOP", str, BoxType.eImageText_OK, string.Format("m{0:D3}", Global.bossBlockLevel + 1), false);
            // The preview texture updated belongs to PopupItemShopN's curBlock, not this popup's.
            UITexture curTex = PopupItemShopN._instance.curBlock.GetComponent<UITexture>();
            curTex.material = null;
            curTex.mainTexture = Resources.Load("Texture/ThrowShop/" + string.Format("m{0:D3}", Global.bossBlockLevel + 1)) as Texture;
            Global.bossBlockLevel++;
        }
        else
        {
            if (in_lvUpgradeType == 0)
            {
                pop = TopUIManager.instance.OpenPopupMessage("SHOP", str, BoxType.eImageText_OK, string.Format("{0:D3}", Global._userUpgrade + 1), false);
                UITexture curTex = PopupItemShopN._instance.curBlock.GetComponent<UITexture>();
                curTex.material = null;
                curTex.mainTexture = Resources.Load("Texture/ThrowShop/" + string.Format("{0:D3}", Global._userUpgrade + 1)) as Texture;
                Global._userUpgrade++;
            }
            else
            {
                // Five-level branch: at _userUpgrade 7 the image is 012 and the level becomes 12.
                pop = TopUIManager.instance.OpenPopupMessage("SHOP", str, BoxType.eImageText_OK, string.Format("{0:D3}", Global._userUpgrade + 5), false);
                UITexture curTex = PopupItemShopN._instance.curBlock.GetComponent<UITexture>();
                curTex.material = null;
                curTex.mainTexture = Resources.Load("Texture/ThrowShop/" + string.Format("{0:D3}", Global._userUpgrade + 5)) as Texture;
                Global._userUpgrade += 5;
            }
        }
        

        // Both OK and close route to MessageBosBlockUpgradeOk, so the shop refresh and close
        // happen either way.
        pop._imageDir = "Texture/ThrowShop/";
        pop._imageScale = 1.7f;
        pop.receiveObj = this.gameObject;
        pop.functionYes = "MessageBosBlockUpgradeOk";
        pop.functionClose = "MessageBosBlockUpgradeOk";
        
    }

    private void MessageBosBlockUpgradeOk()
    {
        PopupItemShopN._instance.RefleshUpgrade();
        BtnClose();
    }

    private void BlockUpgradeLv1()
    {
        // Ignores the press while a PopupMessage is already open, so confirmations do not stack.
        if (PopupMessage.instance != null) return;

        int price = 0;

        if (Global.IsBossStage())
        {
            price = Global.instance._bossBlockAttack[Global.bossBlockLevel]._cost;
            // Boss upgrades are paid in gems; the price is stored in in_price for BossBlockUpgrade
            // to send.
            if (price <= Global._gemCount)
            {
                in_price = price;
                _isLvType = 4;
                string str = Global.instance.GetString(EString.eMessageBox_BlockUpgradeInfo);
                PopupMessage pop = TopUIManager.instance.OpenPopupMessage("SHOP", str, BoxType.eImageText_OK, string.Format("m{0:D3}", Global.bossBlockLevel), false);
                pop._imageDir = "Texture/ThrowShop/";
                pop._imageScale = 1.7f;
                pop.receiveObj = this.gameObject;
                pop.functionYes = "BossBlockUpgrade";
            }
            else
            {
                TopUIManager.instance.OpenGemEmpty();
            }

        }
        else
        {
            price = Global.instance.GetBlockCost();
            // Cherry check for the one-level upgrade; the confirmation image shows the current
            // level's block.
            if (price <= Global._allCherryCount)
            {
                in_lvUpgradeType = 0;
                in_price = price;
                _isLvType = 1;
                string str = Global.instance.GetString(EString.eMessageBox_BlockUpgradeInfo);
                PopupMessage pop = TopUIManager.instance.OpenPopupMessage("SHOP", str, BoxType.eImageText_OK, string.Format("{0:D3}", Global._userUpgrade), false);
                pop._imageDir = "Texture/ThrowShop/";
                pop._imageScale = 1.7f;
                pop.receiveObj = this.gameObject;
                pop.functionYes = "BlockUpgrade";
            }
            else
            {
                TopUIManager.instance.OpenCherryEmpty();
            }
        }
    }

    private void BlockUpgradeLv5_C()
    {
        // Five-level prices come from the entry before the current level, matching the prices
        // Start displays; _pr1 is the cherry price.
        int price = Global.instance._blockAttackData[Global._userUpgrade - 1]._pr1;

        if (price <= Global._allCherryCount)
        {
            in_lvUpgradeType = 1;
            in_price = price;
            _isLvType = 2;
            string str = Global.instance.GetString(EString.eMessageBox_BlockUpgradeInfo);
            PopupMessage pop = TopUIManager.instance.OpenPopupMessage("SHOP", str, BoxType.eImageText_OK, string.Format("{0:D3}", Global._userUpgrade), false);
            pop._imageDir = "Texture/ThrowShop/";
            pop._imageScale = 1.7f;
            pop.receiveObj = this.gameObject;
            pop.functionYes = "BlockUpgrade";
        }
        else
        {
            TopUIManager.instance.OpenCherryEmpty();
        }
    }

    private void BlockUpgradeLv5_J()
    {
        // _pr2 is the gem price from the same entry.
        int price = Global.instance._blockAttackData[Global._userUpgrade - 1]._pr2;
        if (price <= Global._gemCount)
        {
            in_lvUpgradeType = 1;
            in_price = price;
            _isLvType = 3;
            string str = Global.instance.GetString(EString.eMessageBox_BlockUpgradeInfo);
            PopupMessage pop = TopUIManager.instance.OpenPopupMessage("SHOP", str, BoxType.eImageText_OK, string.Format("{0:D3}", Global._userUpgrade), false);
            pop._imageDir = "Texture/ThrowShop/";
            pop._imageScale = 1.7f;
            pop.receiveObj = this.gameObject;
            pop.functionYes = "BlockUpgrade";
        }
        else
        {
            TopUIManager.instance.OpenGemEmpty();
        }
    }
}
