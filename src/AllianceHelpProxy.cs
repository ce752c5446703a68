/*
 * Keeps the player's view of alliance help requests. It fetches the list from the server through
 * NetProxy, converts each API entry into an AllianceHelpVO, and caches both the full list and the
 * entries not marked as the player's own. Sending a request, answering one request and answering
 * all go through NetProxy; the last two show a success toaster after the caller's callback. The
 * alliance ID is always read from PlayerProxy at call time. Setting ShowIco broadcasts a
 * ShowUINoticeNotication so views can update their help icon.
 */
using UnityEngine;
using SELSAVIO.MVC;
using WelveLia;
using GKView;
using GKServer;
using System;
using System.Collections.Generic;
using SELSAVIO.I18N;

public class AllianceHelpProxy : Proxy
{
	public new const string NAME = "AllianceHelpProxy";
	public AllianceHelpProxy():base(NAME){

	}
	#region Proxy
	public static AllianceHelpProxy Instance
	{
		get{
			return Facade.Instance.RetrieveProxy(NAME) as AllianceHelpProxy;
		}
	}
	
	public override void OnRegister(){

	}

	public override void OnRemove(){
	}
	#endregion

	/// <summary>
	/// Both lists start null and are created empty on first read. GetAllianceHelpList replaces them
	/// wholesale rather than merging.
	/// </summary>
	private List<AllianceHelpVO> _helpList;
	private List<AllianceHelpVO> _otherHelpList;

	public List<AllianceHelpVO> otherHelpList{
		get{
			if(null == _otherHelpList){
				_otherHelpList = new List<AllianceHelpVO>();
			}
			return _otherHelpList;
		}
	}
	public List<AllianceHelpVO> helpList{
		get{
			if(null == _helpList){
				_helpList = new List<AllianceHelpVO>();
			}
			return _helpList;
		}
	}

    /// <summary>
    /// True when the worker already has a help request (forHelp non-zero) or the player has no
    /// alliance (ID 0 or below). Either case means no new request should be sent.
    /// </summary>
    public bool HaveSendHelp(WelveLia.Worker worker)
    {
        return worker.forHelp != 0 || PlayerProxy.Instance.allianceID <= 0;
    }
    
	public void SendAllianceHelp(long workerId, Action callback = null, Action error = null)
	{
        NetProxy.Instance.RequestAllianceHelp(workerId, PlayerProxy.Instance.allianceID, callback, error);	
	}

	public void GetAllianceHelpList(Action<ReceiveAllianceHelpListVO> callBack = null)
	{
        NetProxy.Instance.GetAllianceHelpList(PlayerProxy.Instance.allianceID, (ReceiveAllianceHelpListVO receive) =>
                                              {
                                                  // GetHelps never returns null, so _otherHelpList is
                                                  // always rebuilt from the fresh list and never
                                                  // carries rows from an earlier fetch.
                                                  _helpList = GetHelps(receive.list);
                                                  if (_helpList != null)
                                                  {
                                                  	_otherHelpList = _helpList.FindAll(vo => !vo.isSelf);
                                                  }

                                                  if (callBack != null)
                                                  {
                                                      callBack(receive);
                                                  }
                                              });
	}

	public void HelpMembers(long workerId, Action callBack)
	{
		// The caller's callback runs before the toaster, and only on the success path handed to
		// NetProxy.
		NetProxy.Instance.HelpAllianceMembers(workerId, ()=>{
			callBack();
			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.alliancehelp.helpsucc"), "common_help", 0f);
				});
	}

	public void HelpAll(Action callBack)
	{
		NetProxy.Instance.HelpAll(
            PlayerProxy.Instance.allianceID,
            ()=>{
			callBack();
			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.alliancehelp.helpsucc"), "common_help", 0f);}
			);
	}

	/// <summary>
	/// Maps server fields one to one, and a null input yields an empty list. workerId takes the
	/// request's id, which is the value HelpMembers later sends back.
	/// </summary>
	public List<AllianceHelpVO> GetHelps(List<ApiAllianceHelpListVO> list)
	{
		List<AllianceHelpVO> result = new List<AllianceHelpVO>();
		if(null != list){
			foreach(ApiAllianceHelpListVO vo in list){
				AllianceHelpVO helpVO = new AllianceHelpVO();
				helpVO.avatarPath = PlayerProxy.Instance.getIcoPath(vo.player_avatar);
				helpVO.playerId = vo.player_id;
				helpVO.name = vo.player_name;
				helpVO.current = vo.help_count;
				helpVO.total = vo.max_help_count;
				helpVO.workerId = vo.id;
				helpVO.jw_type = vo.jw_type;
				helpVO.jw_subtype = vo.jw_subtype;
				helpVO.content = vo.jw_content;
				result.Add(helpVO);
			}
		}
		return result;
	}

	private bool haveIco = false;
	public bool ShowIco{
		get{ return haveIco; }
		// The notification is sent on every assignment, even when the value does not change.
		set{ haveIco = value; this.SendNotification(new ShowUINoticeNotication(haveIco));}
	}
}
