/*
 * Shows invite-reward progress. Start fetches the platform friend list, reports its size to the
 * server and waits for a success reply. It then marks each reward step the count has reached and
 * fills the title, texts and progress bar. RecvInviteRwdResponse only raises the success flag that
 * Start polls every frame.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using PokopangProtocols;

public class PopupFriendReward : PopupBase
{
    public static PopupFriendReward instance;
    public UILabel _titleLabel;
    public UISlider progressBar;
    public UISprite[] _itemSprites;
    public UISprite[] _completeSprites;
    public UISprite[] _effectSprites;
    public UILabel description;
    public UILabel progressBarDescription;

    private int friendCount;
    private bool success;



    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    // Use this for initialization
    private IEnumerator Start()
    {
        this.PopupBaseStart(false);

        // If no friend list comes back, the count stays 0, the step sprites are left as they are
        // and the bar shows 0.
        this.friendCount = 0;
        KTUser[] friendList = null;
        IEnumerator e = PlatformManager.Instance.GetFriendList();
        // The loader is pumped by hand so its last yielded value can be read as the friend array.
        while (e.MoveNext()) { yield return e.Current; }
        if (e.Current != null)
        {
            friendList = e.Current as KTUser[];
        }

        if (friendList != null)
        {
            this.friendCount = friendList.Length;

            this.success = false;
            Dictionary<string, object> requestParams = new Dictionary<string, object>();
            requestParams.Add("friendCnt", this.friendCount);
            CommandManager.instance.AddCommand("etc/recvInviteRwd.privilix", requestParams, this.RecvInviteRwdResponse);
            // Start does not move past this loop until a reply with result 1 arrives.
            while (success == false)
            {
                yield return null;
            }

            List<int> rewardStep = new List<int>();
            // Only reward events of type 4 count as steps, and each value is a friend-count
            // threshold.
            foreach (RewardEvent rewardEvent in Global.loginResponse.inviteReward.rewardEvent)
            {
                if (rewardEvent.type == 4)
                {
                    rewardStep.Add(rewardEvent.value);
                }
            }

            // Sorted ascending so that sprite index i matches the i-th smallest threshold. For
            // example, steps [10, 5, 20] become [5, 10, 20]. With 12 friends, the first two are
            // dimmed with the check shown, and the third stays white with its effect on.
            rewardStep.Sort();
            int item_index = 0;
            foreach (int step in rewardStep)
            {
                if (this.friendCount >= step)
                {
                    this._itemSprites[item_index].color = new Color(0.29411766f, 0.29411766f, 0.29411766f);
                    this._completeSprites[item_index].enabled = true;
                    this._effectSprites[item_index].enabled = false;
                }
                else
                {
                    this._itemSprites[item_index].color = Color.white;
                    this._completeSprites[item_index].enabled = false;
                    this._effectSprites[item_index].enabled = true;
                }
                item_index++;
            }
        }

        this._titleLabel.text = LanguagePack.GetString("PopupFriendRewardTitle");
        this.description.text = LanguagePack.GetString("PopupFriendRewardDescription");
        string invitedCountDescription = LanguagePack.GetString("PopupFriendRewardInvitedCountDescription");
        invitedCountDescription = invitedCountDescription.Replace("[0]", this.friendCount.ToString());
        invitedCountDescription = invitedCountDescription.Replace("[1]", Global.instance.FRIEND_REWARD_MAX_FRIEND_COUNT.ToString());
        this.progressBarDescription.text = invitedCountDescription;
        // The bar value is the invited count over the maximum; for example, 3 of 10 gives 0.3.
        this.progressBar.value = (float)this.friendCount / (float)Global.instance.FRIEND_REWARD_MAX_FRIEND_COUNT;
    }

    // Update is called once per frame
    private void Update()
    {
    }

    void BtnKTPlay()
    {
        // Closes this popup before opening the external view.
        this.BtnClose();
        KTPlay.Show();
    }

    void BtnClose()
    {
        this.PopupBaseDestroy(false);
    }

    IEnumerator RecvInviteRwdResponse(int result, string response)
    {
        if (result == 1)
        {
            this.success = true;
        }

        yield return null;
    }
}
