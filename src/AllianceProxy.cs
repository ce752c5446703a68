/*
 * Holds the current player's alliance state and wraps alliance actions for the UI. Most actions
 * read the alliance ID from PlayerProxy and hand off to NetProxy. Local checks (name and tag
 * rules, the quit confirmation) show a GKAlert and stop before any request is made. Alliance
 * details live in one AllianceVO, which SeedAllianceVO refreshes in place and ClearAlliance
 * replaces. The rally list setter regroups reinforcement entries under the cities they defend.
 */
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using WelveLia;
using GKServer;
using GKView;
using System;
using System.Collections.Generic;
using UnityEngine;


public class AllianceProxy : Proxy
{
	/// <summary>
	/// Each member reuses the numeric value of a MarchSubType, so casting between the two enums
	/// keeps the same number.
	/// </summary>
	public enum AttackMarchSubType { MERGING_RALLY_WAITING = (int)MarchSubType.RALLY_STARTUP, MERGED_RALLY = (int)MarchSubType.RALLY_ATTACK_MASTER, HALL_OF_WAR_WAR = (int)MarchSubType.RALLY_ATTACK_DONE }
	public new const string NAME = "AllianceProxy";
	public const int ALLIANCE_MEMBER_MAX = 50;//联盟成员最大数量
	public const int MANAGER_POSITION = 3;//达到此职位的玩家 可以申请重建联盟

    /// <summary>
    /// Only written through RallyListResponse, whose setter also regroups reinforcements.
    /// </summary>
    private HallofwarRallyListResponseVO rallyListResponseVO;

    public int LeaderX;
    public int LeaderY;
    public int RecommendX;
    public int RecommendY;

    public bool isLeader;

	#region Proxy
	public static AllianceProxy Instance
	{
		get{
			return Facade.Instance.RetrieveProxy(NAME) as AllianceProxy;
		}
	}

	public AllianceProxy():base(NAME){
		
	}

	public override void OnRegister(){

	}
	
	public override void OnRemove(){
		
	}
	#endregion

	public bool HasAlliance{
        // Any ID above zero counts as membership; 0 or a negative ID means none.
        get { return PlayerProxy.Instance.allianceID > 0; }
	}

	//是否允许建立联盟
	public bool EnableCreateAlliance{
		get{return false;}
	}

	public int AllianceFunds
	{
		// Read from the cached alliance, so it is only as current as the last SeedAllianceVO call.
		// BuyAllianceStoreItem uses it as the balance for fund purchases.
		get{ return alliance.allianceFunds; }
	}

	// example: 获取当前页所有推荐的联盟列表
	public List<AllianceVO> GetCurrentRecommendedAllianceByPage(int page = 1){
		var content = new List<AllianceVO>();
		return content;
	}

	public List<AllianceVO> GetRecommendedAllianceByName(string allianceName = ""){
		var content = new List<AllianceVO>();
		return content;
	}

	// example:申请加入指定联盟
	public void ApplyAlliance(int playerid,int allianceId){
	}



	// example: 获取指定联盟的留言列表
	public List<AllianceComment> GetAllianceComments(int page = 1){
		var content = new List<AllianceComment>();
		return content;
	}

	// example: 屏蔽留言
	public void BlockAllianceComment(AllianceComment comment){

	}

	// example: 更改公告
	public void SaveAllianceNotice(int allianceId,string notice){

	}

	//example: 将指定成员从长老降为普通成员
	public void DemoteAllianceMember(int allianceId,int memberId){

	}

	//example:请出联盟
	public void RemoteAllianceMember(int allianceId,int memberId){

	}

	//example:拒绝加入联盟申请
	public void RejectAllianceApply(int allianceId,int memberId){

	}

	//example:接受联盟申请
	public void AcceptAllianceApply(int allianceid,int memberId){

	}

	public void RejectInvite(AllianceContent alliance,Action<int> callback)
	{
				// Reply code 2 declines the invite, while AcceptInvite sends 1 for the same invite
				// and alliance.
				NetProxy.Instance.ReplyInvite(alliance.invite_id, 2, alliance.id, callback);
	}

	public void AcceptInvite(AllianceContent alliance,Action<int> callback)
	{
		NetProxy.Instance.ReplyInvite(alliance.invite_id, 1, alliance.id, callback);
	}

	public void ChangeAllianceName(string name)
	{
        // The gold cost sent with the rename comes from the cached alliance, so it must be seeded
        // first; the tag and badge changes below work the same way.
        NetProxy.Instance.OnChangeAllianceName(PlayerProxy.Instance.allianceID, alliance.ChangeNameGold, name);
	}
	public void ChangeAllianceTag(string tag)
	{
        NetProxy.Instance.OnChangeAllianceTag(PlayerProxy.Instance.allianceID, alliance.ChangeTagGold, tag);
	}
	public void ChangeAllianceBadge(string badge)
	{
        NetProxy.Instance.OnChangeAllianceBadge(PlayerProxy.Instance.allianceID, alliance.ChangeBadgeGold, badge);
	}
	public void ChangeAllianceLanguage(string lan)
	{
        NetProxy.Instance.OnChangeAllianceLanguage(PlayerProxy.Instance.allianceID, lan);
	}
	public void ChangeAllianceRecruitment(int needCheck)
	{
        NetProxy.Instance.OnChangeAllianceRecruitment(PlayerProxy.Instance.allianceID, needCheck);
	}
	public void ChangeAllianceDesc(string desc, Action errCallBack)
	{
        NetProxy.Instance.OnChangeAllianceDesc(PlayerProxy.Instance.allianceID, desc, errCallBack); 
	}

	public void InvitesPlayer(int playerId, Action callBack)
	{
        NetProxy.Instance.InvitesPlayer(PlayerProxy.Instance.allianceID, playerId, callBack);
	}

	public void SearchPlayer(string playerName, int page, Action<List<PlayerVO>, int> callBack)
	{
		NetProxy.Instance.SearchPlayer(playerName,page,(List<PlayerVO> players, int count) => {
				callBack(players, count);
		});
	}
    
	public void QuitAlliance()
	{
        // Only the R5 rank is treated as the manager here.
        bool isManager = PlayerProxy.Instance.alliancePos == (int)AlliancePosition.R5;
		// A manager cannot leave while others remain, so only a notice is shown and no request is
		// sent. When the manager is the only member, leaving disbands the alliance, so the warning
		// switches to the disband text.
		if (isManager && this.alliance.MemberCount > 1)
		{
			GKAlert.Show(
				I18n.T("alert.notice.alliance.disband"),
				string.Empty,
				ALERT_LEVEL.NOTICE,
				ALERT_STYLE.CLOSE);
		}
		else
		{
			string message = string.Empty;
			if (isManager)
			{
				message = I18n.T("redconfirm.warning.alliance.disband");
			}
			else
			{
				message = I18n.T("redconfirm.warning.alliance.quit");
			}

			GKAlert.Show(
				message,
				I18n.T("common.warning"),
				WelveLia.ALERT_LEVEL.WARNING,
				ALERT_STYLE.YESORNO,
				I18n.T("common.ok"),
				() =>
				{
					// Runs only after the player confirms. The cancel action is empty, so
					// cancelling sends nothing.
					NetProxy.Instance.QuitAlliance(PlayerProxy.Instance.playerId, PlayerProxy.Instance.allianceID);
				},
				() =>
				{
				},
				I18n.T("common.cancel"));
		}
	}

	public void OpenMarket(int PlayerID, string PlayerName, bool isChild = false, Action<MarketHelpInfo> callback = null)
	{
		// The market info is built from the server's reply, so nothing is shown until that reply
		// arrives.
		NetProxy.Instance.RequestCheckMarket(PlayerID,
			(posX,posY,CityID,Level) => 
			{
				
				MarketHelpInfo hInfo = new MarketHelpInfo{ 
					PlayerID = PlayerID, 
					name = PlayerName, 
					posX = posX,posY = posY, 
					CityID = CityID, 
					CityLevel = Level 
				}; 

				// isChild stops the market window from opening, but the callback still receives
				// the same info.
				if (!isChild)
				{GKFrameManager.Instance.Show("market_dialog", "market_content", hInfo, "popbigwindow");}

				if (null != callback)
				{
					callback (hInfo);
				}
			});
	}

	public void EditNotice(string notice)
	{
        NetProxy.Instance.EditNotice(PlayerProxy.Instance.allianceID, notice);
	}

	// example:获取待审批联盟申请列表
	public List<AllianceBlock> GetAllianceBlockList(){
		var content = new List<AllianceBlock>();
		return content;
	}

	// example:获取联盟邀请列表
	public List<AllianceInvite> GetAllianceInviteList(){
		var content = new List<AllianceInvite>();
		return content;
	}

	/// <summary>
	/// Loads the alliance ico texture.
	/// </summary>
	/// <returns>The alliance ico texture.</returns>
	/// <param name="allianceID">Alliance I.</param>
	public Texture2D loadAllianceIcoTexture(int allianceID)
	{
		// Falls back to the default texture when no asset exists at the per-alliance path. For
		// example, alliance 7 first tries Textures/Alliance/ico/alliance_ico_7.
		Texture2D  texture  = Resources.Load<Texture2D>( getAllianceIcoPath(allianceID) );

		if (texture == null) {
			texture = Resources.Load<Texture2D>( getDefaultAllianceIcoPath );
		}

		return texture;
	}

	/// <summary>
	/// Gets the alliance ico path.
	/// </summary>
	/// <returns>The alliance ico path.</returns>
	/// <param name="allianceID">Alliance I.</param>
	public string getAllianceIcoPath( int allianceID )
	{
		return String.Format("Textures/Alliance/ico/alliance_ico_{0}", allianceID);
	}

	/// <summary>
	/// Gets the default alliance ico path.
	/// </summary>
	/// <value>The default alliance ico path.</value>
	public string getDefaultAllianceIcoPath
	{
		get{
			return "Textures/Alliance/ico/default";
		}
	}


    public void CreateAlliance(string name, string tag, string lang, string badge, Action callBack)
	{
		NetProxy.Instance.OnCreateAlliance(name, tag, lang, badge, callBack);
	}

	public void SendMessageToAll(string message)
	{
        NetProxy.Instance.OnSendMessageToAll(PlayerProxy.Instance.allianceID, message);
	}

	public void ReinforcePlayer(int playerId)
	{
		// The confirm window opens only once the capacity reply arrives, and it receives that
		// reply as its data.
		NetProxy.Instance.GetReinforceCapacity(playerId, (capacityVO)=>
		                                       {
		                                       	GKFrameManager.Instance.Show("reinforce_confirm", "reinforce_confirm", capacityVO,
		                                       		"popsmallwindow");
		                                       });
	}

	//---- 联盟相关的数据是本地原始对象，直接保存 ---- //
	private AllianceVO _alliance = new AllianceVO();
    
    /// <summary>
    /// Starts empty and is not null unless a caller assigns null through the setter.
    /// </summary>
    private Dictionary<string, long> appliedDictionary = new Dictionary<string, long>();

    public Dictionary<string, long> AppliedDictionary
    {
        get { return appliedDictionary; }
        set
        {
            // The outgoing dictionary is emptied before being replaced, so any other holder of the
            // old instance sees it empty too.
            if (appliedDictionary.Count > 0)
            {
                appliedDictionary.Clear();
            }
            appliedDictionary = value;
        }
    }

	public void SeedAllianceVO(AllianceInfoVO seedVO, int apply_count = 0, int comment_count = 0)
	{
		_alliance.Seed(seedVO, apply_count, comment_count);
		// Views listening for update_alliance_info refresh after the cached alliance has been
		// updated in place.
		this.SendNotification(new DefaultNotication("update_alliance_info"));
	}

	public bool VerifyAllianceName(string alliancename)
	{
		// Checks run in this order, and the first failure shows its alert and returns false:
		// empty; length outside 3 to 20 (a length of 2 hits the range alert); characters other
		// than numbers, spaces and letters; then sensitive words. Length comes from
		// Utils.GetLength, not from string.Length.
		int length = Utils.GetLength(alliancename);
        if (length == 0)
        {
            GKAlert.Show(I18n.T("alert.notice.input.name.nothing"),
                    string.Empty,
                    ALERT_LEVEL.NOTICE,
                    ALERT_STYLE.CLOSE);

            return false;
        }

		if (length< 3 || length > 20) 
        {
            GKAlert.Show(I18n.T("alert.notice.alliance.search.range"),
                    string.Empty,
                    ALERT_LEVEL.NOTICE,
                    ALERT_STYLE.CLOSE);
		
			return false;
		}

        if(!Utils.Is_Number_Space_Letter(alliancename))
        {
			GKAlert.Show(I18n.T("alliance.name.rules"),
                    string.Empty,
                    ALERT_LEVEL.NOTICE,
                    ALERT_STYLE.CLOSE);
		
			return false;
        }

		if( WordFilterSystem.Ins.isSensitive(alliancename) ) 
		{
			GKAlert.Show(I18n.T("alert.notice.word.sensitive"),
                    string.Empty,
                    ALERT_LEVEL.NOTICE,
                    ALERT_STYLE.CLOSE);
		
			return false;
		}
		return true;
	}

	public bool VerifyAllianceTag(string tag)
	{
		int length = Utils.GetLength(tag);
        // A tag must measure exactly 3 by Utils.GetLength, then be alphanumeric and pass the word
        // filter. Each failure shows its own alert.
        if (length != 3)
        {
            GKAlert.Show(I18n.T("alert.notice.alliance.tag.len.rules"),
                    string.Empty,
                    ALERT_LEVEL.NOTICE,
                    ALERT_STYLE.CLOSE);
        
            return false;
        } 

        if(!Utils.Is_Alphanumeric(tag)) 
        {
            GKAlert.Show(I18n.T("alert.notice.alliance.tag.name.rules"),
                    string.Empty,
                    ALERT_LEVEL.NOTICE,
                    ALERT_STYLE.CLOSE);
        
            return false;
        }

        if(WordFilterSystem.Ins.isSensitive(tag)) 
        {
            GKAlert.Show(I18n.T("alert.notice.word.sensitive"),
                    string.Empty,
                    ALERT_LEVEL.NOTICE,
                    ALERT_STYLE.CLOSE);
        
            return false;
        }

        return true;
	}

	public bool isJoinAlliance()
	{
        return PlayerProxy.Instance.allianceID > 0;
	}

	public void ClearAlliance()
	{
		// A fresh instance replaces the old one instead of clearing it, so any reference taken
		// earlier from alliance keeps the previous data.
		_alliance = new AllianceVO();
	}

	public AllianceVO alliance
	{
		get{ return _alliance; }
	}

    public HallofwarRallyListResponseVO RallyListResponse
    {
        get { return rallyListResponseVO; }
        set
        {
            rallyListResponseVO = value;
            // Each defended city's reinforce list is rebuilt from the response's flat reinforce
            // list by matching city_id to d_city_id. For example, reinforcements for cities 5, 5
            // and 8 put two entries under the defense of city 5 and one under city 8. Clearing
            // first keeps a repeated assignment from adding duplicates. If the response has no
            // reinforce list, the defense entries are left unchanged.
            if (rallyListResponseVO != null &&  rallyListResponseVO.rally_defend != null)
            {
                foreach (RallyDefendVO vo in rallyListResponseVO.rally_defend)
                {
                    if (rallyListResponseVO.reinforce != null)
                    {
                        if (vo.reinforce == null)
                        {
                            vo.reinforce = new List<RallyReinforceVO>();    
                        }
                        else
                        {
                            vo.reinforce.Clear();    
                        }
                        foreach (RallyReinforceVO reinforceVO in rallyListResponseVO.reinforce)
                        {
                            if (reinforceVO.city_id == vo.d_city_id)
                            {
                                vo.reinforce.Add(reinforceVO);
                            }
                        }
                    }
                    
                }
            }
        }
    }

	#region tips
	public bool IsFirstOpen
	{
		get
		{
			// True until the OPEN_ALLIANCE first-time attribute exists for the player.
			return !PlayerProxy.Instance.IsExistFirstAttr(FIRST_ATTR.OPEN_ALLIANCE);
		}
	}
	#endregion
}
