/*
 * Shows a seven-day login reward row and lets the player claim a reward. UpdateData stores the
 * value object, and Refresh redraws every cell and, when a claim is open, enables the button and
 * highlights the next cell. OnClaim passes the day to the mediator, which calls Claimed from its
 * request callback to update the value object and redraw. A help panel is cloned from a template
 * in Awake.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using System.Collections.Generic;
using UnityEngine;

[ContentID("sevendays_login_content")]
[SELSAVIO.MVC.Register(typeof(SevenDaysLoginViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class SevenDaysLoginView : GKContent
{
    public System.Action<int> OnClaimHandler;
    public UIButton btnClaim;
    public UILabel lblClaim;
    public UILabel lblTips;
    public SevenDaysLoginViewCell[] cells;

    public UIHelpContent helpContent;
    public UIButton btnHelp;

    GKView.SevenDaysViewVO m_SevenDaysVO;

	void Awake()
    {
        lblClaim.text = I18n.T("common.claim");
        InitHelpContent();
    }

    public void InitHelpContent()
    {
        // Replaces the template reference with the new instance, so later calls use the copy. The
        // copy is parented under this view, placed at (250, -165, 0) and hidden until OnClickHelp.
        helpContent = GameObject.Instantiate(helpContent);
        helpContent.transform.parent = this.transform;
        helpContent.transform.Reset();
        helpContent.transform.localPosition = new Vector3(250, -165, 0);
        helpContent.Hide();

        helpContent.SetAttr(I18n.T("dialog.sevendaylogin.title"), I18n.T("dialog.sevendaylogin.desc"), () => {
            btnHelp.gameObject.SetActive(true);
			helpContent.Hide();
        },true);
    }

    public void UpdateData(GKView.SevenDaysViewVO vo)
    {
        m_SevenDaysVO = vo;
        Refresh();
    }

    private void Refresh()
    {   
        // cells needs at least as many entries as the list.
        for (int i = 0; i < m_SevenDaysVO.list.Count; i++)
        {
            cells[i].SetData(m_SevenDaysVO.list[i], m_SevenDaysVO.day);
        }
        if (m_SevenDaysVO.canClaim)
        {
            Utils.enabledButton(btnClaim);
            // day is used as a zero-based cell index, while cells are one-based by tag. With day
            // 2, the cells tagged 1 and 2 show claimed, and cells[2], tagged 3, gets the effect.
            cells[m_SevenDaysVO.day].PlayerEffect();
            lblClaim.text = I18n.T("common.claim");
        }
        else
        {
            Utils.disabledButton(btnClaim);
            lblClaim.text = I18n.T("common.claimed");
        }
        lblTips.text = I18n.T("dialog.sevendaylogin.tips", new Dictionary<string, object>(1) { { "Day", m_SevenDaysVO.day } });
    }

    public void OnClaim()
    {
        if (null != OnClaimHandler)
        {
            OnClaimHandler (m_SevenDaysVO.day);
        }
    }

    public void OnClickCell(GKView.SevenDayItemVO vo)
    {
        WelveLia.ItemVO item = ItemProxy.Instance.getGdsItemVO(vo.item_id);
        UITexture txt = cells[vo.tag - 1].ico;
        Vector3 pos = txt.transform.localPosition;
        // With an icon 100 wide, the tip anchor moves 70 left and 150 up, then is converted to
        // world and then screen space.
        pos.x -= txt.width / 2f + 20;
        pos.y += 150;
        pos = txt.transform.localToWorldMatrix.MultiplyPoint(pos);
        UIItemTip.Show(item.name, item.desc, 0, UICamera.current.GetComponent<Camera>().WorldToScreenPoint(pos));
    }

    public void OnClickHelp()
    {
        btnHelp.gameObject.SetActive(false);
        helpContent.Show();
    }

    public void Claimed()
    {
        m_SevenDaysVO.OnClaim();
        UpdateData(m_SevenDaysVO);
    }

    public Vector3 GetFlyPos()
    {
        return cells[m_SevenDaysVO.day].ico.transform.position;
    }
}
