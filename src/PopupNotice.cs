/*
 * Builds the notice popup from _notice. After one frame, Start adds an optional title image item
 * and then either an image item or a text item to the grid. The static instance refers to this
 * popup from Awake until OnDestroy. Closing while the check box is set stores a time for this
 * notice in SaveManager.
 */
using UnityEngine;
using System.Collections;
using PokopangProtocols;

public class PopupNotice : PopupBaseNotice
{
    public static PopupNotice instance = null;

    public UILabel _description;
    public UIGrid _grid;
    public GameObject _textureItem;
    public GameObject _textItem;

    public UILabel _loading;

    public UISprite _checkSprite;

    public LoginResponse_Notice _notice;

    bool _isCheck = false;
    
    
    enum ContentType
    {
        Image = 1,
        Text = 2,
    }

    void Awake()
    {
        base.Awake();
        instance = this;
    }

	IEnumerator Start()
	{
        PopupBaseStart(false);
        _description.text = Global.instance.GetString(EString.eNotice_DontShow);
        _loading.gameObject.SetActive(false);
        yield return null;

        // A topImageName of "00" means no title image. When a title image is added, the content
        // item is moved down 195 units to sit beneath it.
        if (_notice.topImageName != "00")
        {

            NoticeItem item = NGUITools.AddChild(_grid.gameObject, _textureItem).GetComponent<NoticeItem>();
            item.imagePath = "Texture/Notice/" + _notice.topImageName;
            item.titleImage = true;
        }

        bool itemImage = false;
        // A null or empty contentImage falls back to the text item.
        if (_notice.contentImage != null)
        {
            if (_notice.contentImage.Length > 0)
            {
                itemImage = true;
            }
        }

        if (itemImage)
        {
            NoticeItem item = NGUITools.AddChild(_grid.gameObject, _textureItem).GetComponent<NoticeItem>();
            if (_notice.topImageName != "00")
            {
                item.transform.localPosition += Vector3.down * 195;
            }
            item.imagePath = _notice.contentImage;
        }
        else
        {
            NoticeItem item = NGUITools.AddChild(_grid.gameObject, _textItem).GetComponent<NoticeItem>();
            if (_notice.topImageName != "00")
            {
                item.transform.localPosition += Vector3.down * 195;
            }
            item._text.text = _notice.contentText;
            item._text_.text = _notice.contentText;
        }
    }

    void OnDestroy()
    {
        instance = null;
    }
	
	void BtnCheck()
	{

		if(_isCheck == false)
		{
            _checkSprite.spriteName = "btnChkSel";
			_isCheck = true;
		}
		else
		{
            _checkSprite.spriteName = "btnChkNor";
			_isCheck = false;
		}
	}

	void BtnClose()
	{
        if (_isCheck == true)
        {
            // Rounds the time down to a multiple of 86400, then adds 3 days and 5 hours. For
            // example, 100000 gives 86400 + 259200 + 18000 = 363600.
            int _noticeTime = Global.GetTime9() - Global.GetTime9() % 86400 + 3 * 86400 + 5 * 3600;
            SaveManager.SetInt("notice_" + _notice.contentImage, _noticeTime);
        }

        PopupBaseDestroy(false);
	}
}
