/*
 * Builds one MonsterItem row under a UITable for every entry in Global.instance._bossData. Rows
 * whose index is below Global._bossKillLevel get their boss picture and keep their index; the rest
 * get index -1. ActionLoad moves ViewRank and PopupResult to x 3000, and BtnClose moves them back.
 */
using UnityEngine;
using System.Collections;

public class PopupMonsterList : PopupBase
{
    public UITable _grid;
    public UIDragScrollView _clippedPanel;
    public GameObject _objItem;

    public UILabel _title;
	
	// Use this for initialization
    void Awake()
    {
        _title.text = LanguagePack.GetString("MonsterListTitle");
    }

    IEnumerator Start()
    {
        PopupBaseStart(false);

        // Rows are added a frame after PopupBaseStart, and Reposition runs once, after every row
        // exists.
        yield return null;
        
        for (int i = 0; i < Global.instance._bossData.Count; i++)
        {
            GameObject obj = NGUITools.AddChild(_grid.gameObject, _objItem);
            
            MonsterItem item = obj.GetComponent<MonsterItem>();
            
			// D3 zero-pads the one-based number, so i = 0 gives "001" and i = 11 gives "012". This
			// string names the file under Texture/Boss.
			string indexString = string.Format("{0:D3}", (i+1));
			item._animalName.text = Global.instance.GetString((EString)((int)EString.eBossName00 + i));

            item._index      = i;
			// With a `_bossKillLevel` of 3, rows 0 to 2 get pictures, and row 3 onward keeps its
			// name but gets index -1.
			if(Global._bossKillLevel > i)
			{
	            item._textureUp.mainTexture = Resources.Load("Texture/Boss/"+indexString) as Texture;
	            item._textureUp.color = new Color(1, 1, 1, 1);
	            item._textureUp.SetDimensions(128, 128);
			}			
			else
			{
				item._index = -1;
			}
        }
		
        _grid.Reposition();
    }
    

	void ActionLoad()
	{
        if (ViewRank._instance != null)
            ViewRank._instance.transform.localPosition = new Vector3(3000, -38 , 0);

        if (PopupResult.instance != null)
            PopupResult.instance.transform.localPosition = new Vector3(3000, 00, 900);
	}
	
	void Update()
	{
		
	}
	
	/// <summary>
	/// Restores the x that ActionLoad changed, keeping the same y and z.
	/// </summary>
	void BtnClose()
	{
        PopupBaseDestroy(false);

        if (ViewRank._instance != null)
            ViewRank._instance.transform.localPosition = new Vector3(0, -38, 0);

        if (PopupResult.instance != null)
            PopupResult.instance.transform.localPosition = new Vector3(0, 0, 900);
	}
}
