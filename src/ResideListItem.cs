/*
 * Shows a report of troops stationed at a location, with a title, a coordinate link, the time, the
 * total troop count, and a grid that holds two troops per row. SetData rebuilds the grid whenever
 * the content changes, sizes the background and border from the row count, and 0.2 seconds later
 * reports the row height through OnHeightChange. The rows it creates are kept in rows so that the
 * next SetData can destroy them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using WelveLia;
using SELSAVIO;
using SELSAVIO.I18N;

public class ResideListItem : ViewListItem {
    public static string TypeName = "ResideListItem";
    public UISprite bg;
    public UISprite border;
	public UILabel lblTitle;
    public LinkButton linkCoord;
    public UILabel lblTime;
    public UILabel lblTotal;
    public UILabel lblTroopNum;
    public ScoutDefenseDoubleTroopItem itemTemplate;
    public UIGrid grid;

    private List<TroopVO> troopList;
    /// <summary>
    /// Grid rows created by SetData; they are detached and destroyed at the start of the next
    /// rebuild.
    /// </summary>
    private List<ScoutDefenseDoubleTroopItem> rows = new List<ScoutDefenseDoubleTroopItem>();
    private ResideContent content;
    private float itemHeight;
	public ResideListItem () {
	}

	public override string Type {
		get { return TypeName;}
	}

    public event Action<int> OnHeightChange;

    public void Awake()
    {
    }

    public void SetData(ResideContent content)
    {
        // A reused row that already shows this entry is left as it is.
        if (this.content == content)
            return;
        this.content = content;
        lblTitle.text = content.subTitle;
        linkCoord.SetLinkText("X: " + content.x + " Y: " + content.y, content.x, content.y);
        // The handler is removed first, so a row that is filled again fires the map link once.
        linkCoord.OnLinkHandler -= OnLinkHandler;
        linkCoord.OnLinkHandler += OnLinkHandler;
        lblTime.text = content.formatTime();
        lblTotal.text = I18n.T("common.trooptotal"); 
        lblTroopNum.text = content.troopcount;
        troopList=content.troops;
        foreach (ScoutDefenseDoubleTroopItem oldRow in rows)
        {
            oldRow.transform.parent = null;
            GameObject.Destroy(oldRow.gameObject);
        }
        rows.Clear();

        // Troops are paired, so 5 troops give ceil(2.5) = 3 rows with the last right slot hidden,
        // and 0 troops give no rows.
        int rowCount = Mathf.CeilToInt(troopList.Count / 2f);
        for (int i = 0; i < rowCount; i++)
        {
            ScoutDefenseDoubleTroopItem row = (ScoutDefenseDoubleTroopItem)GameObject.Instantiate(itemTemplate);
            rows.Add(row);
            grid.AddChild(row.transform);
            row.transform.localScale = Vector3.one;
            int leftIndex = i * 2;
            row.left.SetData(troopList[leftIndex], false);
            int rightIndex = i * 2 + 1;
            bool hasRight = rightIndex < troopList.Count;
            if (hasRight)
            {
                row.right.SetData(troopList[rightIndex], false);
            }
            row.right.gameObject.SetActive(hasRight);
        }
        // 216 covers the first row and each further row adds cellHeight, e.g. 3 rows with
        // cellHeight 100 give 416 and an itemHeight of 471. With no rows the previous sizes stay.
        if (rowCount >= 1)
        {
            bg.height = 216 + (int)grid.cellHeight * (rowCount - 1);
            border.height = 216 + (int)grid.cellHeight * (rowCount - 1);
        }
        itemHeight = border.height + 55;
        Vector3 pos = linkCoord.transform.localPosition;
        // Places the link 10 units past the title's width.
        pos.x = lblTitle.transform.localPosition.x + lblTitle.width + 10;
        linkCoord.transform.localPosition = pos;
        Invoke("updateheight", 0.2f);
    }

    void updateheight()
    {
        // Fires once, scheduled by SetData.
        OnHeightChange((int)itemHeight);
        CancelInvoke("updateheight");
    }

    private void OnLinkHandler(int x, int y)
    {
        MessageProxy.Instance.LinkToMapCoord(x, y);
    }
}
