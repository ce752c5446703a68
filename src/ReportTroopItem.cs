/*
 * List row that shows one troop type's icon and level, plus its wounded, killed and survived
 * counts. Awake fills the fixed captions, and SetData fills the numbers from a ReportTroop.
 */
using System;
using UnityEngine;
using WelveLia;
using SELSAVIO.I18N;

public class ReportTroopItem : ViewListItem
{
    public UITexture troopIco;

    public UILabel lblWounded;
    public UILabel lblWoundedNumber;

    public UILabel lblKilled;
    public UILabel lblKilledNumber;

    public UILabel lblSurvied;
    public UILabel lblSurviedNumber;

    public UILabel lblLevel;

    /// <summary>
    /// Returned by Type to name this row kind.
    /// </summary>
    public static string TypeName = "ReportTroopItem";

    public override string Type
    {
        get { return TypeName; }
    }

    public void Awake()
    {
        lblWounded.text = I18n.T("dialogs.report.wounded.title");
        lblKilled.text = I18n.T("dialogs.report.killed.title");
        lblSurvied.text = I18n.T("dialogs.report.survived.title");
    }

    public void SetData(ReportTroop report)
    {
        troopIco.mainTexture = Resources.Load<Texture2D>(report.troopico);
        // A wounded count of -1 is shown as "~"; every other value goes through FormatWithComma.
        lblWoundedNumber.text = report.wounded == -1 ? "~" : report.wounded.FormatWithComma();
        lblKilledNumber.text = report.killed.FormatWithComma();
        lblSurviedNumber.text = report.survied.FormatWithComma();
        lblLevel.text = Utils.getTroopLevel(report.troopLevel);
    }
}
