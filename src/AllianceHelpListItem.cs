/*
 * Shows a single alliance help request and builds its readable description. AllianceHelpVO holds
 * the request data. Its desc property turns the work type and content dictionary into a localized
 * sentence, and isSelf compares the owner with the local player. AllianceHelpListItem copies those
 * values into labels, an avatar and a progress slider, and on click passes the request's workerId
 * and its button to helpHandler.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using WelveLia;
using SELSAVIO;
using I18N = SELSAVIO.I18N;

public class AllianceHelpListItem : ViewListItem
{
    public static string TypeName = "AllianceHelpListItem";

    public Action<long, UIButton> helpHandler;
    public UITexture icoPlayer;
    public UILabel lblName;
    public UILabel lblDesc;

    public UILabel lblProgress;
    public UISlider slider;

    public UILabel lblHelp;

    public UIButton btnHelp;

    /// <summary>
    /// Kept from SetData so OnHelp reports the id of the request currently shown in this recycled
    /// half row.
    /// </summary>
    AllianceHelpVO vo;

    public override string Type
    {
        get
        {
            return TypeName;
        }
    }

    public void Awake()
    {
        lblHelp.text = I18N.I18n.T("common.alliancehelp");
    }

    public void SetData(AllianceHelpVO helpVO)
    {
        vo = helpVO;
        icoPlayer.mainTexture = Resources.Load<Texture2D>(helpVO.avatarPath);
        lblName.text = helpVO.name;
        lblDesc.text = helpVO.desc;
        lblProgress.text = helpVO.current + "/" + helpVO.total;
        // Fraction of help received; for example, 3 of 5 gives 0.6. Multiplying by 1f makes this
        // float division, because integer division would give 0.
        slider.value = helpVO.current * 1f / helpVO.total;
        // The help button is hidden on the local player's own request.
        btnHelp.gameObject.SetActive(!helpVO.isSelf);
    }

    public void OnHelp()
    {
        if (helpHandler != null)
        {
            helpHandler(vo.workerId, btnHelp);
        }
    }
}

public class AllianceHelpVO
{
    public int playerId;
    public long workerId;
    public int helpType;

    public string avatarPath;
    public string name;
    public int current;
    public int total;

    public int jw_type;
    public int jw_subtype;
    public Dictionary<string, object> content;

    /// <summary>
    /// Work types not listed in the switch return an empty string. The building and research cases
    /// read content through the indexer, so a missing key throws instead of falling back to a
    /// default.
    /// </summary>
    public string desc
    {
        get
        {
            var d = string.Empty;
            var type = (WorkerType)jw_type;
            Dictionary<string, object> para = new Dictionary<string, object>();
            switch (type)
            {
                case WorkerType.BUILDING:
                    var jobType = Convert.ToInt32(content["b_type"]);
                    var toLevel = Convert.ToInt32(content["to_level"]);
                    para["level"] = toLevel;
                    // The building type number is cast to BuildingConstants, and its lowercase
                    // enum name forms the lookup key building.<name>.name.
                    para["build"] = I18N.I18n.T("building." + ((BuildingConstants)jobType).ToString().ToLower() + ".name");
                    d = I18N.I18n.T("alliancehelp.helpbuild.tip", para);
                    break;
                case WorkerType.CASTLE_FIRE:
                    d = I18N.I18n.T("alliancehelp.helpfire.tip");
                    break;
                case WorkerType.RESEARCH:
                    para = new Dictionary<string, object>();
                    var research = content["t_id"].ToString();
                   
                    para["research"] = ResearchProxy.Instance.getResearchName(research);
                    para["level"] = Convert.ToInt32(content["to_level"]);
                    d = I18N.I18n.T("alliancehelp.helpresearch.tip", para);
                    break;
                case WorkerType.HOSPITAL:
                    d = I18N.I18n.T("alliancehelp.helpheal.tip");
                    break;
                case WorkerType.ALLIANCE_QUEST:
                    d = I18N.I18n.T("alliancehelp.helpalliancequest.tip");
                    break;
            }
            return d;
        }
    }

    

    public bool isSelf
    {
        get
        {
            // True when the request was made by the local player.
            return playerId == PlayerProxy.Instance.playerId;
        }
    }
}
