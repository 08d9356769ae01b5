/*
 * Share popup: the caller sets Text, ImagePath and optionally OnBragFinished. Each share button
 * then passes the text and image path to PlatformManager.ShareSNS for its platform, invokes
 * OnBragFinished and closes the popup. Each time the popup is enabled, the child button named
 * btnWeibo is enabled or greyed out depending on the time since PlatformManager's
 * WeiboLastPostingTime.
 */
using System;

using UnityEngine;

public class PopupBrag : PopupBase
{
	/// <summary>
	/// Compared against TimeSpan.Minutes, which is the minutes component of the span, not its total
	/// minutes.
	/// </summary>
	public const int WeiboPostingCooltime = 0;

    public System.Action OnBragFinished;

    public UILabel _title = null;

    /// <summary>
    /// Settable from outside but readable only here, by the share handlers.
    /// </summary>
    public string Text { private get; set; }
    public string ImagePath { private get; set; }

    private void Awake()
    {
        // 텍스트 현지화
        _title.text = LanguagePack.GetString("BragTitle");
    }

	private void OnEnable()
	{
        UIButtonPoko[] pokoButtons = GetComponentsInChildren<UIButtonPoko>();
        UIButtonPoko weiboBtn = null;
        foreach (UIButtonPoko poko in pokoButtons)
        {
            if (poko.name == "btnWeibo")
            {
                weiboBtn = poko;
                break;
            }
        }

        if (weiboBtn != null)
        {
            DateTime current = DateTime.Now;
            DateTime last = PlatformManager.Instance.WeiboLastPostingTime;
            // Time since the last post, built from the tick difference between now and the stored
            // time.
            long elapsedTicks = current.Ticks - last.Ticks;
            TimeSpan elapsed = new TimeSpan(elapsedTicks);
            if (elapsed.Minutes >= WeiboPostingCooltime)
            {
                SetButtonPokoEnable(weiboBtn);
            }
            else
            {
                SetButtonPokoEnable(weiboBtn, false);
            }
        }
        else
        {
            SetButtonPokoEnable(weiboBtn);
        }
	}

    private void Start()
    {
        PopupBaseStart(true);
    }

    /// <summary>
    /// Sets the button component's enabled state and tints every child sprite gray when disabled or
    /// white when enabled; a null button is ignored.
    /// </summary>
    private void SetButtonPokoEnable(UIButtonPoko btn, bool enabled = true)
    {
        if (btn == null) return;
        btn.enabled = enabled;

        UISprite[] sprites = btn.GetComponentsInChildren<UISprite>();
        foreach(UISprite sp in sprites)
        {
            if(enabled == false)
            {
                sp.color = Color.gray;
            }
            else
            {
                sp.color = Color.white;
            }
        }
    }

    public void OnClickWeibo()
    {
        Debug.Log("PopupBrag::" + new System.Diagnostics.StackFrame(0, true).GetMethod().Name + " - Weibo");
        PlatformManager.Instance.ShareSNS(
            Platform.SINA, // 시나 웨이보
            this.Text,
            this.ImagePath);

        // The callback runs after the share request is made and before the popup starts closing.
        if (this.OnBragFinished != null)
        {
            this.OnBragFinished();
        }

        this.BtnClose();
    }

    public void OnClickWechat()
    {
        Debug.Log("PopupBrag::" + new System.Diagnostics.StackFrame(0, true).GetMethod().Name + " - Wechat");
        PlatformManager.Instance.ShareSNS(
            Platform.WEIXIN, // 위챗
            this.Text,
            this.ImagePath);

        if(this.OnBragFinished != null)
        {
            this.OnBragFinished();
        }

        this.BtnClose();
    }

    private void BtnClose()
    {
        PopupBaseDestroy(false);
    }

    private void OnDestory()
    {
    }
}
