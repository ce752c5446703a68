/*
 * Troop detail section of a battle report for one side. SetData fetches that side's troops keyed
 * by player id and clears earlier rows. If one player is present, it shows a single grid of troop
 * rows; if there are several, it shows a stack of AllianceReportTroopItem blocks, one per player.
 * Each branch sizes the body background and border to fit its content.
 */
using System.Collections.Generic;
using WelveLia;
using UnityEngine;

using SELSAVIO.I18N;

public class TroopsReport : MonoBehaviour
{
    public UILabel lblTitle;
	public AllianceReportTroopItem allianceTemplate;
    public ReportTroopItem itemTemplate;
    public UIGrid grid;
	public GameObject rallys;
    public UISprite bodyBg;
    public UISprite border;
    public UILabel lblNoTroop;
    
	/// <summary>
	/// Passed to each alliance block; the single-player grid does not use it.
	/// </summary>
	public bool isRed;
    private Dictionary<int, List<ReportTroop>> troopDic;
    private List<ReportTroopItem> items;

    public void Awake()
    {
        lblTitle.text = I18n.T("dialogs.report.troopdetails.title");
    }

    public void SetData(ReportContent report, bool isAttacker)
    {
        lblTitle.text = I18n.T("dialogs.pvpreport.troopdetails");
        troopDic = report.GetReportTroops(isAttacker);
        // Rows of an earlier report are removed first, so a reused report row shows only its own troops.
        while (grid.transform.childCount > 0)
        {
            DestroyImmediate(grid.transform.GetChild(0).gameObject);
        }
        while (rallys.transform.childCount > 0)
        {
            DestroyImmediate(rallys.transform.GetChild(0).gameObject);
        }

        var playerIds = report.GetPlayerIds(isAttacker);
        var playerNames = report.GetPlayerNames(isAttacker);

        // One entry means one player, whose troops are read through playerIds[0], so the id list
        // must start with that key.
        if (troopDic.Count == 1)
        {
			rallys.gameObject.SetActive(false);
            grid.gameObject.SetActive(true);
            foreach (var item in troopDic[playerIds[0]])
            {
                ReportTroopItem troopItem = Instantiate(itemTemplate) as ReportTroopItem;
                troopItem.SetData(item);
                grid.AddChild(troopItem.transform);
                troopItem.transform.localScale = Vector3.one;
            }

            // An empty troop list still reserves one row for the no-troops text. With a cellHeight
            // of 90, 0 troops give 170 and 3 troops give 350.
            int rows = troopDic[playerIds[0]].Count;
            if (rows == 0)
            {
                rows = 1;
                lblNoTroop.gameObject.SetActive(true);
                lblNoTroop.text = I18n.T("common.nodefensetroops");
            }
            else
            {
                lblNoTroop.gameObject.SetActive(false);
            }

            bodyBg.height = (int)grid.cellHeight * rows + 80;
            border.height = bodyBg.height;
        }
        else
        {
            lblNoTroop.gameObject.SetActive(false);
			rallys.gameObject.SetActive(true);
            grid.gameObject.SetActive(false);

			int height = 0;
            // Names are matched to ids by position, and each id must be a key of troopDic.
            for (int i = 0; i < playerIds.Count; i++)
            {
                AllianceReportTroopItem troopItem = Instantiate(allianceTemplate) as AllianceReportTroopItem;
                troopItem.setData(playerNames[i], isRed, troopDic[playerIds[i]]);

				troopItem.transform.parent = rallys.transform;
				troopItem.transform.localPosition = new Vector3(0, -height, 0);
				troopItem.transform.localScale = Vector3.one;

				// Blocks stack with no gap between them. Heights of 120 and 200 give 320, so the
				// body becomes 400.
				height += troopItem.ItemHeight;
            }
            bodyBg.height = height + 80;
            border.height = bodyBg.height;
		}
    }

}
