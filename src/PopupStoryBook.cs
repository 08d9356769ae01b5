/*
 * Downloads book.xml from Global.cdnAddress and deserializes it into Global._storyBookData. The
 * data is then laid out as a horizontal row of page items, followed by a coming-soon item. The
 * arrow buttons scroll the panel half a step either way and snap to the nearest child 0.2 seconds
 * later.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml.Serialization;

public class PopupStoryBook : PopupBase
{
	public UILabel _mission;
	public UIGrid _grid;
	public UIScrollView _dragPanel;
	public UICenterOnChild _centerOnChild;

	public UIButtonPoko _closeButton;
	public UIButtonPoko _skipButton;
	
	public UILabel _textPiece;

	public StoryBookItem _objItem;
	public GameObject _comingSoonItem;

	void Start()
	{
		transform.localPosition = new Vector3(0f, 0f, 800f);
		PopupBaseStart(true);

		StartCoroutine(LoadData());
	}

	//----------------------------------------------
	// 스토리북 데이타를 읽어 들인다.
	//----------------------------------------------
	IEnumerator LoadData()
	{
		string fileName = "book.xml";

		WWW wwwXml = new WWW(Global.cdnAddress + fileName);

		// Waits for the download to finish before its bytes are read.
		yield return wwwXml;

		MemoryStream  memoryStream = new MemoryStream(wwwXml.bytes);

		XmlSerializer serializer = new XmlSerializer(typeof(XML_Book));

		wwwXml.Dispose();

		Global._storyBookData = (XML_Book)serializer.Deserialize(memoryStream);
	}

	void ActionLoad()
	{
		//-----------------------------
		// 스토리북 페이지 추가 및 출력.
		//-----------------------------
		for (int i = 0; i < Global._storyBookData._pages.Length; i++)
		{
			StoryBookItem item = NGUITools.AddChild(_grid.gameObject, _objItem.gameObject).GetComponent<StoryBookItem>();

			item._page  = Global._storyBookData._pages[i];
			item._index = i;
			// Offsets each page by its distance from Global._storyBookPage, so the saved page sits
			// at x 0. For example, with page 2 and cellWidth 600, page 0 lands at -1200.
			item.transform.localPosition = Vector3.right * _grid.cellWidth * (i - Global._storyBookPage);
		}

		//-----------------------------
		// COMING SOON! 추가 출력
		//-----------------------------
		GameObject objItem = NGUITools.AddChild(_grid.gameObject, _comingSoonItem);
		// Placed one cell past the last page, using the same offset rule.
		objItem.transform.localPosition = Vector3.right * _grid.cellWidth * (Global._storyBookData._pages.Length - Global._storyBookPage);
	}

	void OnDestroy()
	{
	}

	void BtnArrowL()
	{
		_dragPanel.Scroll(0.5f);
		Invoke("Recenter", 0.2f);
	}

	void BtnArrowR()
	{
		_dragPanel.Scroll(-0.5f);
		Invoke("Recenter", 0.2f);
	}

	void Recenter()
	{
		_centerOnChild.Recenter();
	}

	void BtnSkip()
	{
	}

	void BtnClose()
	{
		PopupBaseDestroy(false);
	}
}
