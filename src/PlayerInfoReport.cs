/*
 * Fills one side's summary in a battle report: title, portrait, name, a clickable city coordinate,
 * power, troop counts and troop boost texts. SetData picks the attacking or defending fields of
 * the same ReportContent by the isAttacker flag and keeps both values in fields. Awake must run
 * first, because it sets the fixed labels and stores the defense label's placed position. SetData
 * later uses that position to move the label back after shifting it up.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;

public class PlayerInfoReport : MonoBehaviour
{
    public UILabel lblTitle;
    public UITexture playerIco;
    public UILabel lblName;
    public LinkButton linkCoord;
    public UILabel lblPower;

    public UILabel lblTroops;
    public UILabel lblTroopsNumber;

    public UILabel lblWounded;
    public UILabel lblWoundedNumber;

    public UILabel lblKilled;
    public UILabel lblKilledNumber;

    public UILabel lblSurvived;
    public UILabel lblSurvivedNumber;

    public UILabel lblTrap;
    public UILabel lblTrapNumber;

    public UILabel lblTroopBoost;

    public UILabel lblAttack;
    public UILabel lblDefense;
    public UILabel lblNone;

    private ReportContent report;
    private bool isAttacker;

    /// <summary>
    /// Saved once in Awake so the defense label can return here after being moved into the attack
    /// label's slot.
    /// </summary>
    private Vector3 lblDefensePos;
    public void Awake()
    {

        lblTroops.text = I18n.T("dialogs.report.troops.title");
        lblKilled.text = I18n.T("dialogs.report.killed.title");
        lblWounded.text = I18n.T("dialogs.report.wounded.title");
        lblSurvived.text = I18n.T("dialogs.report.survived.title");
        lblTrap.text = I18n.T("dialogs.report.trap.title");
        lblTroopBoost.text = I18n.T("dialogs.report.boost.title");
        lblDefensePos = lblDefense.transform.localPosition;

    }

    public void SetData(ReportContent report, bool isAttacker)
    {
        this.report = report;
        this.isAttacker = isAttacker;

        if (isAttacker)
        {
            lblTitle.text = I18n.T("dialgos.report.attacker.title");
            playerIco.mainTexture = Resources.Load<Texture2D>(report.attackerico);
            lblName.text = report.attackername;
            // The link text shows this side's city coordinates, and the same x and y are handed to
            // the link so the click handler receives them.
            linkCoord.SetLinkText(string.Format("x:{0} y:{1}", report.aCityX, report.aCityY), report.aCityX, report.aCityY);
            // The handler is removed first, so a reused row links to the map once per click.
            linkCoord.OnLinkHandler -= LinkHandler;
            linkCoord.OnLinkHandler += LinkHandler;
            lblPower.text = I18n.T("common.power") + ": " + ExtraMethods.FormatWithComma(report.aLostPower);
            lblTroopsNumber.text = ExtraMethods.FormatWithComma(report.totalATroops);
            lblWoundedNumber.text = ExtraMethods.FormatWithComma(report.woundedATroops);
            lblKilledNumber.text = ExtraMethods.FormatWithComma(report.killedATroops);
            lblSurvivedNumber.text = ExtraMethods.FormatWithComma(report.survivedATroops);
            lblTrapNumber.text = ExtraMethods.FormatWithComma(report.lostATraps);

            // The none text shows only when both boost strings are null or empty; if just one is
            // set, lblNone is cleared and the other label takes that empty value.
            if (string.IsNullOrEmpty(report.troopAttackBoostA) && string.IsNullOrEmpty(report.troopDDefenseBoostA))
            {
                lblNone.text = I18n.T("common.none");
                lblAttack.text = string.Empty;
                lblDefense.text = string.Empty;
            }
            else
            {
                lblNone.text = string.Empty;
                lblAttack.text = report.troopAttackBoostA;
                lblDefense.text = report.troopDDefenseBoostA;
            }
        }
        else
        {
            lblTitle.text = I18n.T("dialogs.report.defender.title");
            playerIco.mainTexture = Resources.Load<Texture2D>(report.defenderico);
            lblName.text = report.defendername;
            linkCoord.SetLinkText(string.Format("x:{0} y:{1}", report.dCityX, report.dCityY), report.dCityX, report.dCityY);
            linkCoord.OnLinkHandler -= LinkHandler;
            linkCoord.OnLinkHandler += LinkHandler;
            // The power line shows this side's lost power after a translated label and a colon.
            lblPower.text = I18n.T("common.power") + ": " + ExtraMethods.FormatWithComma(report.dLostPower);
            lblTroopsNumber.text = ExtraMethods.FormatWithComma(report.totalDTroops);
            lblWoundedNumber.text = ExtraMethods.FormatWithComma(report.woundedDTroops);
            lblKilledNumber.text = ExtraMethods.FormatWithComma(report.killedDTroops);
            lblSurvivedNumber.text = ExtraMethods.FormatWithComma(report.survivedDTroops);
            lblTrapNumber.text = ExtraMethods.FormatWithComma(report.lostDTraps);

            if (string.IsNullOrEmpty(report.troopAttackBoostD) && string.IsNullOrEmpty(report.troopDDefenseBoostD))
            {
                lblNone.text = I18n.T("common.none");
                lblAttack.text = string.Empty;
                lblDefense.text = string.Empty;
            }
            else
            {
                lblNone.text = string.Empty;
                lblAttack.text = report.troopAttackBoostD;
                lblDefense.text = report.troopDDefenseBoostD;
            }
        }

        // With no attack boost text, the defense label moves up into the attack label's place so
        // no gap is left. Otherwise it goes back to the position saved in Awake, undoing a shift
        // made by an earlier call on the same row.
        if (string.IsNullOrEmpty(lblAttack.text))
        {
            lblDefense.transform.localPosition = lblAttack.transform.localPosition;
        }
        else
        {
            lblDefense.transform.localPosition = lblDefensePos;
        }
    }

    /// <summary>
    /// Both sides' links share this handler, which asks MessageProxy to move to the clicked
    /// coordinate.
    /// </summary>
    private void LinkHandler(int x,int y)
    {
        MessageProxy.Instance.LinkToMapCoord(x, y);
    }
}
