/*
 * Builds an event reward popup that shows ten reward items and highlights the ones the player's
 * ball balance can pay for. Awake stores the instance in a static field. Start fills the labels,
 * loads the title background and clones the item template into the grid in two rows of five, each
 * with its price, count and icon. It then calls PopupBaseStart, and BtnClose tears the popup down
 * through PopupBaseDestroy.
 */
using UnityEngine;

public class PopupWorldCup : PopupBase 
{
    public UITexture    _titleBg;
    public UILabel      _title;

    public GameObject _item;
    public UILabel _descriptionInfo;
    public UILabel _ballCount;
    public GameObject _grid;


    [System.NonSerialized] public int[] _itemBallCount;
    [System.NonSerialized] public int[] _itemCount;

    static public PopupWorldCup _instance = null;

    Vector3 pos = new Vector3(-227f, -155f,0);

    void Awake()
    {
        _instance = this;
    }

	// Use this for initialization
	void Start () 
    {
        _descriptionInfo.text = Global.instance.GetString(EString.eDescription_Event);
        _ballCount.text = Global._edBall.ToString();

        // The two tables are paired by index, so entry i costs _itemBallCount[i] and grants
        // _itemCount[i], and both must hold the ten entries the loop reads.
        _itemBallCount = new int[10]{ 40, 80, 120, 170, 210, 270, 330, 400, 460, 540 };
        _itemCount = new int[10] { 3, 10000, 3, 5, 5, 20000, 3, 5, 2, 20 };
        _titleBg.mainTexture = Resources.Load("Texture/WorldCupBg") as Texture;

        for (int i = 0; i < 10; ++i)
        {
            GameObject item = NGUITools.AddChild(_grid.gameObject, _item);
            EventItem eventItem = item.GetComponent<EventItem>();
            // Indices 0 to 4 fill the top row and 5 to 9 the row 125 units lower, spaced 110
            // apart; for example i = 7 lands at (-227 + 2*110, -155 - 125) = (-7, -280).
            if (i < 5)
            {
                item.transform.localPosition = pos;
                item.transform.localPosition += new Vector3(i * 110, 0);
            }
            else
            {
                item.transform.localPosition = pos;
                item.transform.localPosition += new Vector3((i-5) * 110, -125);
            }

            eventItem._idx = i;
            // The D2 format pads the index to two digits, so i = 3 loads "Texture/EventDream/03".
            eventItem._itemTex.mainTexture = Resources.Load("Texture/EventDream/" + string.Format("{0:D2}", i)) as Texture;
            eventItem._bg.spriteName = "itemSelectBg";
            eventItem._count = _itemCount[i];
            eventItem._ballPrice = _itemBallCount[i];

            // A price equal to the balance still counts as affordable and gets the highlighted
            // sprite.
            if (eventItem._ballPrice <= Global._edBall)
            {
                eventItem._bg.spriteName = "itemSelectBg_";
            }
        }

        PopupBaseStart(false);
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void BtnClose()
    {
        PopupBaseDestroy(false);
    }
}
