/*
 * Represents one recommended user in a scrolling list. The creator must set _url and _user before
 * Start runs. Start downloads the photo from _url, and Update deactivates the item once it has
 * stayed too far off screen. Sending a recommendation runs BtnSendGift, then a confirm popup, then
 * PopupYes, then a server command. CommandDelegate_Gift then reports the outcome and always closes
 * the PopupRecommend popup. OnDestroy frees the downloaded texture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class RecommendItem : MonoBehaviour 
{
    public UITexture    _photo;
    public UILabel      _nickName;

    [NonSerialized]public string        _url;
    [NonSerialized]public UserProfile   _user;

    private Texture                     _photoTexture;
    public UISprite _btnBackground;

    private float hideTimer;

    void Awake()
    {

    }

    IEnumerator Start()
    {
        // The loader is stepped by hand so that its last yielded value, the image, can still be
        // read from Current after the loop ends.
        IEnumerator enumerator = DataManager.WWW_LoadImage(_url);
        while (enumerator.MoveNext())
        {
            yield return enumerator.Current;
        }
        // A null final value leaves the existing photo in place.
        if (enumerator.Current != null)
        {
            _photoTexture = enumerator.Current as Texture;
            _photo.material = null;
            _photo.mainTexture = (Texture2D)_photoTexture;
            _photo.color = Color.white;
        }
    }

    void Update()
    {
        // The item hides once its world y stays outside the range from -2 to 2 for more than 0.5
        // seconds in total. Adding to the shared set returns false when the item is already there,
        // so only the first such frame deactivates it.
        if (transform.position.y > 2f)
        {
            this.hideTimer = this.hideTimer + Time.deltaTime;
            if (this.hideTimer > 0.5f && PopupRecommend.instance._itemHideSet.Add(base.gameObject))
            {
                base.gameObject.SetActive(false);
            }
        }
        else
        {
            // Coming back into range resets the timer; for example, 0.3 s at y = 2.5 followed by a
            // frame at y = 1 starts the count over.
            if (transform.position.y >= -2f)
            {
                this.hideTimer = 0f;
                return;
            }
            this.hideTimer = this.hideTimer + Time.deltaTime;
            if (this.hideTimer > 0.5f && PopupRecommend.instance._itemHideSet.Add(base.gameObject))
            {
                base.gameObject.SetActive(false);
            }
        }
    }

    void OnDestroy()
    {
        if (_photoTexture != null)
        {
            // The texture came from the download and belongs to this item, so it is destroyed here
            // along with the item.
            Destroy(_photoTexture);
        }
    }

    IEnumerator CommandDelegate_Gift(int in_result, string in_data)
    {
        if (in_result == 1)
        {
            Protocol_Recommend bResult = PokopangJsonWrapper.Deserialize<Protocol_Recommend>(in_data);
            if (bResult.result == 1)
            {
                ++Global._messagCount;
                if (QuanelioPluginManager.instance != null)
                {
                    TopUIManager.instance.SendCloverMsg(_user.sno, "777", DataManager.instance.userProfile.nickName, null,EString.eMessageBox_SendCloverNoMessage);
                }
            }
            else
            {
                TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eRecommendError), BoxType.eAllText_OK, string.Empty, true);
            }
        }
        else if (in_result == 0)
        {
            // With result 0, only error code 34 shows the server's message; other codes show
            // nothing here.
            ResponseErrorMsg errMsg = PokopangJsonWrapper.Deserialize<ResponseErrorMsg>(in_data);
            if (errMsg.code == 34)
            {
                TopUIManager.instance.OpenPopupMessage("INFO", errMsg.message, BoxType.eImageText_OK, "ERROR", false);
            }

        }

        // Runs for every outcome, so the list popup closes whether or not the send succeeded.
        PopupRecommend.instance.BtnCloseBy();
        yield return null;
    }

    void PopupYes()
    {
        Dictionary<string, object> commandData = new Dictionary<string, object>();
        commandData.Add("fsno", string.Empty + _user.sno);
        // Both listed network exceptions are passed to AddCommand along with the callback.
        List<int> exceptList = Global.MakeExceptionList(NetworkException.MsgTargetUserNotFound, NetworkException.RewardAlreadyPaid);
        CommandManager.instance.AddCommand("etc/sendRecommend.privilix", commandData, CommandDelegate_Gift,true , exceptList);
    }

    void BtnSendGift()
    {
        string message = Global.instance.GetString(EString.eRecommendPopup);
        // The "[0]" placeholder in the localized text is replaced with the target user's nickname.
        message = message.Replace("[0]", _user.nickName);
        PopupMessage bResult = TopUIManager.instance.OpenPopupMessage("INFO", message, BoxType.eImageText_OK, "Gem", true);
        bResult.receiveObj = gameObject;
        // The confirm popup sends "PopupYes" to this object when the player accepts, and that
        // starts the server command.
        bResult.functionYes = "PopupYes";  
    }
}
