/*
 * Declares result shapes for alliance management, messages and chat, blacklists, kingdoms, tasks,
 * rallies and reinforcement, wishes, rankings and activities, along with the entity types they
 * nest, such as AllianceInfoVO, AllianceMemberVO, ApiMessageVO and RallyMemberVO. Nearly all
 * members are public fields with null or zero initial values. The only logic is in RallyAttackVO
 * and RallyDefendVO, whose helpers compare IDs in their nested lists with
 * PlayerProxy.Instance.playerId to decide what the current player may do. Those helpers walk
 * rally_members, reinforce and each reinforce_members without checking for null, so the lists have
 * to be filled before they are called.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GKServer
{
    /// <summary>
    /// 推荐联盟列表
    /// </summary>
    public class AllianceRecommentResponseVO : GKServerVO
    {
        /// <summary>
        /// count arrives as its own field and is not computed from list, so the two are independent
        /// values.
        /// </summary>
        public int count = 0;                       //总数
        public List<AllianceInfoVO> list = null;    //推荐列表
    }
    /// <summary>
    /// 玩家申请列表
    /// </summary>
    public class PlayerAllianceAppliedResponseVO : GKServerVO
    {
        /// <summary>
        /// The keys are strings, so a long alliance id must be converted with ToString before it
        /// can be looked up here.
        /// </summary>
        public Dictionary<string, long> list = null;  //申请列表 联盟id 申请id
    }
    /// <summary>
    /// 取消联盟申请
    /// </summary>
    public class CancelAllianceAppliedResponseVO : GKServerVO
    {
        /// <summary>
        /// This holds one PlayerAllianceAppliedVO, whose id is an alliance id and whose status uses
        /// 0, 1 and 2.
        /// </summary>
        public PlayerAllianceAppliedVO player_apply = null; //玩家联盟申请item

    }

    /// <summary>
    /// 联盟成员列表
    /// </summary>
    public class AllianceMemberResponseVO : GKServerVO
    {
        public List<AllianceMemberVO> list = null;  //成员列表
    }
    /// <summary>
    /// 踢出联盟成员
    /// </summary>
    public class AllianceKickMemberResponseVO : GKServerVO
    {
        /// <summary>
        /// Kick, promote and demote each return only the updated AllianceInfoVO and no member list.
        /// </summary>
        public AllianceInfoVO alliance;
    }
    /// <summary>
    /// 联盟职位晋升
    /// </summary>
    public class AlliancePromoteMemberResponseVO : GKServerVO
    {
        public AllianceInfoVO alliance;
    }
    /// <summary>
    /// 联盟职位罢免
    /// </summary>
    public class AllianceDemoteMemberResponseVO : GKServerVO
    {
        public AllianceInfoVO alliance;
    }
    /// <summary>
    /// 转让盟主身份
    /// </summary>
    public class AllianceTransferResponseVO : GKServerVO
    {
        /// <summary>
        /// A transfer also returns player_config, unlike kick, promote and demote, which return
        /// only the alliance.
        /// </summary>
        public AllianceInfoVO alliance;
        public ApiPlayerConfig player_config = null;      //玩家配置信息
    }


    /// <summary>
    /// 接受加入联盟
    /// </summary>
    public class AllianceAcceptResponseVO : GKServerVO
    {
        /// <summary>
        /// The invite record uses long ids for itself and the alliance, but int ids for the invited
        /// player and the sender.
        /// </summary>
        public ApiReplyAllianceInviteVO alliance_invite = null; //被邀请对象
        public ApiPlayerConfig player_config = null;      //玩家配置信息
    }

    public class ReceiveAllianceHelpVO : GKServerVO
    {
        /// <summary>
        /// A help request returns only the job it applies to.
        /// </summary>
        public ApiJobVO job;
    }


    public class ReceiveAllianceCataLogBuyVO : GKServerVO
    {
        /// <summary>
        /// A catalog purchase returns alliance info and the shop item, while a store purchase below
        /// returns player config and the item map instead.
        /// </summary>
        public AllianceInfoVO alliance;                                         //联盟信息
        public ApiShopItemVO shop_item;
    }

    public class ReceiveAllianceStoreBuyVO : GKServerVO
    {
        public ApiPlayerConfig player_config;               //玩家信息
        public Dictionary<string, int> item;            //背包物品
        public ApiShopItemVO shop_item;
    }

    public class ReceiveAllianceStoreListVO : GKServerVO
    {
        public List<ApiShopItemVO> list = null;
    }

    /// <summary>
    /// 联盟贡献排名
    /// </summary>
    public class ReceiveAllianceShopPointListVO : GKServerVO
    {
        /// <summary>
        /// Each entry is an ApiAllianceShopVO holding one player's alliance_point and clan_point.
        /// </summary>
        public List<ApiAllianceShopVO> list;
    }

    /// <summary>
    /// 购买记录
    /// </summary>
    public class ReceiveAllianceShopBuyListVO : GKServerVO
    {
        public List<ApiAllianceShopBuyVO> list;
    }

    public class ApiAllianceShopBuyVO
    {
        /// <summary>
        /// A purchase record holds the buyer's name and avatar with the item and count, so a list
        /// can be shown without another player lookup.
        /// </summary>
        public long id;
        public int player_id;
        public string player_name;
        public int avatar;
        public int item_id;
        public int item_count;
        public int time;
    }

    public class ApiAllianceShopVO
    {
        public int player_id;
        public string player_name;
        public int avatar;
        public long alliance_id;
        public int alliance_point;
        /// <summary>
        /// clan_point sits beside alliance_point in the same entry, and last_update is an int time.
        /// </summary>
        public int clan_point;
        public int last_update;
    }
    public class ApiShopItemVO
    {
        /// <summary>
        /// id is a long shop record key, kept separate from the int item_id of the goods.
        /// </summary>
        public long id;
        public int item_id;
        public int count;
    }

    public class ReceiveAllianceHelpListVO : GKServerVO
    {
        public List<ApiAllianceHelpListVO> list;
        /// <summary>
        /// cur_point and max_point are sent with the help list as two separate ints.
        /// </summary>
        public int cur_point;
        public int max_point;
    }

    public class ApiAllianceHelpListVO
    {
        public long id;
        public int jw_type;
        public int jw_subtype;
        public int type_key_id;
        public int end_time;
        public int for_help;
        public int help_count;
        /// <summary>
        /// help_count and max_help_count are the current and ceiling counts for one help request.
        /// </summary>
        public int max_help_count;
        public int player_id;
        public string player_name;
        public int player_avatar;
        public int status;
        /// <summary>
        /// The values are object, so each entry has to be cast to its real type before use.
        /// </summary>
        public Dictionary<string, object> jw_content;
    }


    /// <summary>
    /// 联盟邀请
    /// </summary>
    public class ApiReplyAllianceInviteVO
    {
        public long id = 0;                  //主键id
        public long alliance_id = 0;           //联盟id
        public int invited_id = 0;             //被邀请ID
        public int send_id = 0;                //邀请ID
        public int send_time = 0;              //邀请时间
        public int status = 0;                 //邀请状态 0 邀请 1接受 2拒绝
    }


    /// <summary>
    /// 加入联盟
    /// </summary>
    public class AllianceJoinResponseVO : GKServerVO
    {
        /// <summary>
        /// The comment lists 0, 1 and 2 as the join outcomes; AllianceInfoVO.need_check uses the
        /// same 0 to 2 values with its own comments.
        /// </summary>
        public int need_check = 0;                      //0自动加入联盟 1申请加入联盟 2被邀请
        public ApiPlayerConfig player_config = null;      //玩家配置信息
        public AllianceInfoVO alliance;
    }

    /// <summary>
    /// 批复联盟申请
    /// </summary>
    public class AllianceApplyReplyResponseVO : GKServerVO
    {
        /// <summary>
        /// Replying to an application returns the AllianceApplyVO, which also carries all member
        /// fields through inheritance.
        /// </summary>
        public AllianceApplyVO alliance_apply;
    }

    /// <summary>
    /// 创建联盟返回
    /// </summary>
    public class CreateAllianceInfoVO : GKServerVO
    {
        public AllianceInfoVO alliance;
        /// <summary>
        /// Creation returns player_config together with the new alliance.
        /// </summary>
        public ApiPlayerConfig player_config = null;  //玩家配置信息，操作后创建者必返        
    }
    /// <summary>
    /// 联盟信息
    /// </summary>
    public class AllianceInfoResponseVO : GKServerVO
    {
        public AllianceInfoVO alliance;
        /// <summary>
        /// apply_count and comment_count are separate ints sent with the alliance info.
        /// </summary>
        public int apply_count = 0;                 //申请数
        public int comment_count = 0;                  //关联评论
    }

    /// <summary>
    /// 联盟申请列表
    /// </summary>
    public class AllianceApplyResponseVO : GKServerVO
    {
        public List<AllianceApplyVO> list = null;           //入会申请列表
    }
    /// <summary>
    /// 联盟更改
    /// </summary>
    public class AllianceChangeVO : GKServerVO
    {
        public AllianceInfoVO alliance;                                  //联盟信息
        /// <summary>
        /// A change returns resources besides the alliance, since it can cost player resources.
        /// </summary>
        public ApiResourceVO player_resource = null;
    }










    /// <summary>
    /// 搜索玩家返回
    /// </summary>
    public class SearchPlayerVO : GKServerVO
    {
        /// <summary>
        /// count is a separate int and is not derived from list.
        /// </summary>
        public List<ApiSearchPlayerVO> list = null;
        public int count;
    }

    /// <summary>
    /// 联盟战争 野外出征数据
    /// </summary>
    public class HallofwarRallyListResponseVO : GKServerVO
    {
        /// <summary>
        /// rally_defend elements already carry their own reinforce lists, and the top-level
        /// reinforce uses the same RallyReinforceVO type.
        /// </summary>
        public List<RallyAttackVO> rally_attack = null;
        public List<RallyDefendVO> rally_defend = null;
        public List<RallyReinforceVO> reinforce = null;
    }

    /// <summary>
    /// 搜索玩家返回
    /// </summary>
    public class ApiSearchPlayerVO
    {
        public int id;      //玩家角色id
        public string na;    //玩家昵称
        public int ic;      //玩家头像
        public int po;      //玩家实力
    }

    //出征中对象
    public class ApiMarchInfo
    {
        /// <summary>
        /// ApiMarchInfo describes one march: who sent it, its target (by target_objtype and
        /// target_objid), its start point and times, its troops and the resources it carries.
        /// </summary>
        public int player_id = 0;        //出征者id
        public string player_name = null;  //出征者名称
        public int player_avatar = 0;    //出征者头像
        public int player_level = 0;     //出征者等级

        public long alliance_id = 0;         //出征联盟id
        public string alliance_tag = null;    //出征者联盟alliance_tag

        public int march_type = 0;           //出征类型
        public int target_objtype = 0;
        public long target_objid = 0;         //出征目标id
        public int start_x = 0;     //出征的开始点
        public int start_y = 0;     //出征的开始点

        public int start_time = 0;           //开始时间
        public int end_time = 0;             //结束时间

        /// <summary>
        /// troops_power has no initializer, but as an int it still starts at zero.
        /// </summary>
        public int troops_power;              //士兵总实力

        public Dictionary<string, int> troops = null;   //部队
        public List<int> troops_bonus = null;       //部队加成 0,陆地兵 1 空陆兵
        public int wood = 0;                    // 木头
        public int food = 0;                     // 食物
        public int stone = 0;                   // 石头
        public int ore = 0;                     // 矿石

        //其他人
        public List<int> other_player_ids;
        /// <summary>
        /// other_player_ids, names, avatars and troops are four separate lists, and nothing in this
        /// type links their lengths.
        /// </summary>
        public List<string> other_player_names;
        public List<int> other_player_avatars;
        public List<Dictionary<string, int>> other_troops;
    }
    //出征通知
    public class ApiMarchNotify
    {
        /// <summary>
        /// The target player's id and name, used in being_marched_notify of ServerResponseVO.
        /// </summary>
        public int player_id = 0;           //目标玩家id
        public string player_name = null;    //目标玩家昵称
    }




/// <summary>
/// It does not derive from GKServerVO, unlike most results here, and pairs a message list with the
/// long max_id.
/// </summary>
public class ReceiveMessageVO
{
    public List<ApiMessageVO> list = null;
    public long max_id = 0;
}

public class ReceiveMessageMaxID
{
    /// <summary>
    /// Maps a channel, keyed as a string, to that channel's long max id.
    /// </summary>
    public Dictionary<string, long> channel_max;
}

public class ReceiveKingDomVO
{
    public List<ApiKingdomVO> servers = null;
}
/// <summary>
/// A kingdom entry gives the server address, the map bounds (x_min and y_min at the lower left,
/// x_max and y_max at the upper right), and status figures.
/// </summary>
public class ApiKingdomVO
{
    public int world_id = 0;            //国度ID
    public string ip = null;             //ip
    public int port = 0;                 //端口
    public int x_min = 0;                //地图左下坐标
    public int y_min = 0;            //地图左下坐标
    public int x_max = 0;            //地图右上坐标
    public int y_max = 0;            //地图右上坐标
    public string world_name = null;     //区名称
    public int open_status = 0;          //区状态
    public int population = 0;           //人口
    public int age = 0;                  //引擎年龄0,1,2,3
    public int maintaince_time = 0;      //维护开启时间
}

/// <summary>
/// Holds only a world_id and its int state.
/// </summary>
public class ApiKingdomState : GKServerVO
{
    public int world_id = 0;
    public int state = 0;
}

public class SingleMessageVO
{
    /// <summary>
    /// Wraps one ApiMessageVO under the message key.
    /// </summary>
    public ApiMessageVO message;     //邮件内容
}


public class ApiMessageVO
{
    // 基本信息
    public long id = 0;                      // 消息ID
    public int channel = 0;                   // 频道
    /// <summary>
    /// type is a long and channel an int, matching the type and channel fields of ApiUpdateMessage.
    /// </summary>
    public long type = 0;                    // 消息类型， 具体值在messageProxy.cs中维护
    public int from_id = 0;                  // 发送方ID
    public string from_name = null;          // 发送方的游戏角色名（兼容NPc/系统发送的消息）
    public int from_icon = 0;                // 发送方的头像ID（兼容NPc/系统发送的消息）
    public int to_id = 0;                    // 接受方的游戏角色ID
    public string to_name = null;            // 接受方的游戏角色名
    public int to_icon = 0;                  // 接收方的头像ID
    public string title = null;              // 消息标题(兼容系统、App服务器推送消息的情况)
    public string content = null;            // 消息内容(兼容系统、App服务器推送消息的情况)

    // 奖励相关的字段
    public object reward_list = null;         // 奖励的物品列表（Map类型）     

    // 时间、状态相关的字段
    public int send_time = 0;                 // 消息发送时间（时间戳）   // 以客户端本地时间为准
    public int life_time = 0;                // 消息有效期 
    public int reward_time = 0;              // 领取时间
    public int reward_status = 0;            // 奖励领取状态
    public int status = 0;                   // 消息状态 0 -隐藏，1- 显示
}
/// <summary>
/// Each entry in the three lists of ChatListVO is one of these.
/// </summary>
public class ChatServerVO : GKServerVO
{
    public int player_id = 0;          //聊天玩家id
    public string player_name = null;  //聊天玩家名
    public string msg = null;          //聊天内容
    public int avatar = 0;             //玩家头像
    public string alliance_name = null;//联盟tag如果没有为null
    public int vip_level = 0;          //玩家vip等级
    public int time = 0;               //聊天时间
    public int chat_type = 0;          //聊天类型
}
public class ChatListVO : GKServerVO
{
    public List<ChatServerVO> world = null;          //世界聊天信息列表
    public List<ChatServerVO> alliance = null;       //联盟聊天信息列表
    public List<ChatServerVO> alliance_dyn = null;       //联盟动态信息列表
    /// <summary>
    /// Each max_count int is sent with its list and is separate from that list's length.
    /// </summary>
    public int world_max_count = 0;
    public int alliance_max_count = 0;
    public int alliance_dyn_max_count = 0;
}
public class AllianceCommentVO : GKServerVO
{
    /// <summary>
    /// Here player and alliance fields are named without underscores, unlike most types in this
    /// file.
    /// </summary>
    public int playerid = 0;
    public long allianceid = 0;
    public long from_allianceid = 0;
    public string from_alliance_tag = "";
    public string playername = null;
    public string badge = null;//旗子
    public string content = null;
    public int sendtime = 0;
    /// <summary>
    /// inblacklist is an int flag, not a bool.
    /// </summary>
    public int inblacklist = 0;
    public long id = 0; //主键id c# 长整形不要随便用
}


public class ApiAllianceCommentVo
{
    public List<AllianceCommentVO> comment_list;
    /// <summary>
    /// commentTotal is sent next to comment_list and is not computed from it.
    /// </summary>
    public int commentTotal = 0;
}


public class ApiBlackList_player : GKServerVO
{
    public string player_name = null;
    public long player_power = 0;
    public int player_icon = 0;
    /// <summary>
    /// blockid is int here but long in ApiBlackList_alliance and ApiAddOrDeleteBlackResponse.
    /// </summary>
    public int blockid = 0;
}


public class ApiBlackList_alliance : GKServerVO
{
    public string alliance_tag = null;
    public string alliance_name = null;
    public string alliance_icon = null;
    public string alliance_leader = null;
    public long blockid = 0;
}

//全部返回
public class ApiBlackListAlliance : GKServerVO
{
    /// <summary>
    /// The full blacklist returns players and alliances as two separate lists.
    /// </summary>
    public List<ApiBlackList_player> player;
    public List<ApiBlackList_alliance> alliance;
}

//查询到进行添加和删除操作返回
public class ApiAddOrDeleteBlackResponse : GKServerVO
{
    /// <summary>
    /// Add and delete return one entry with blockid, uid, channel and subchannel together with
    /// player display data.
    /// </summary>
    public long blockid = 0;
    public long uid = 0;
    public int channel = 0;
    public int subchannel = 0;
    public string player_name = null;
    public long player_power = 0;
    public int player_icon = 0;
}

/// <summary>
/// 联盟信息
/// </summary>
public class AllianceInfoVO
{
    /// <summary>
    /// The alliance id is long, like every alliance id in these files, while founder_id and
    /// leader_id are int player ids.
    /// </summary>
    public long id = 0;                 //联盟id
    public string name = null;       //联盟名称
    public string icon = null;       //联盟图标
    public string tag = null;        //联盟简称
    public string language = null;   //联盟语言
    public string desc = null;       //联盟公告
    public int alliance_point = 0;     //联盟点数
    public string notice = null;     //联盟论坛
    public int member_count = 0;        //联盟成员总数
    public int founder_id = 0;          //创建者id
    public int leader_id = 0;           //领袖id
    public string leader_name = null;  //领袖名
    public int leader_avatar = 0;       //领袖头像
    public long alliance_power = 0;
    public int need_check = 0;          //是否已经加入联盟 0直接加入 1申请加入 2被邀请
    public int create_time = 0;         //创建时间
    public int status = 0;              //激活状态
    public int gift_exp = 0;            //礼包经验
    public int gift_level = 0;          //礼包等级
}
/// <summary>
/// 成员申请
/// </summary>
public class PlayerAllianceAppliedVO
{
    /// <summary>
    /// Despite the class name, the comment marks id as the alliance id, and status uses 0, 1 and 2.
    /// </summary>
    public long id = 0;                     //联盟id
    public int status = 0;                   //申请状态0申请中 1已同意 2已拒绝 
}
/// <summary>
/// 联盟成员
/// </summary>
public class AllianceMemberVO
{
    /// <summary>
    /// The player ID is held as a long here, while most other types store player ids as an int
    /// player_id.
    /// </summary>
    public long id = 0;                         //玩家ID
    public string name = null;               //玩家昵称
    public int avatar = 0;                   //玩家头像
    public long power = 0;                    //玩家实力
    public long alliance_id = 0;              //联盟id
    public int alliance_pos = 0;         //职位
    public int last_update = 0;          //最后在线
    public int online_flag = 0;          //是否在线 1为在线 
}

public class AllianceMemberListMapPosVO
{
    public List<AllianceMemberMapPosVO> member_pos_list;
}

/// <summary>
/// Holds map positions for alliance members, with x, y and the member's rank.
/// </summary>
public class AllianceMemberMapPosVO
{
    public long id = 0;                         //玩家ID
    public string name = null;               //玩家昵称
    public long power = 0;                    //玩家实力
    public int alliance_pos = 0;         //职位
    public int x = 0;
    public int y = 0;
}
/// <summary>
/// 入会申请
/// </summary>
public class AllianceApplyVO : AllianceMemberVO
{
    /// <summary>
    /// AllianceApplyVO inherits the member fields, including the long id, and adds its own int
    /// player_id, so an applicant carries two player ids of different types.
    /// </summary>
    public int player_id = 0;              //玩家ID
    public int apply_time = 0;       //申请时间
    public long reply_id = 0;             //申请批复的ID
    public int reply_time = 0;       //批复时间
    public int status = 0;                      //申请状态 0为申请中 1已同意 2已拒绝
}

public class ApiResourceHelpCheck : GKServerVO
{
    /// <summary>
    /// A resource-help check returns only the ReceiveInitCityVO city.
    /// </summary>
    public ReceiveInitCityVO city;
}

public class ApiEmbassyReinforce : GKServerVO
{
    /// <summary>
    /// job_id and march_id are separate longs; the comments say job_id is used to recall the march.
    /// </summary>
    public long job_id = 0;                                           //行军任务返回所属行军队列  召回行军
    public long march_id = 0;           //友军行军
    public int player_id = 0;          //玩家id
    public string player_name = null;  //玩家名
    public int player_icon = 0;         //玩家头像
    public int march_type = 0;         //行军类型 5友军支援6部队转移
    public Dictionary<string, int> troops = null;         //部队概要 兵种ID:count数量
    public int status = 0;                               //状态 0是等待中 1驻守中
}

public class ApiEmbassyReinforceList : GKServerVO
{
    public List<ApiEmbassyReinforce> list = null;
}

/// <summary>
/// 初始化玩家任务
/// </summary>
public class ReceiveInitTaskVO : GKServerVO
{
    public List<ApiTaskVO> mission_list = null;
}
/// <summary>
/// Although it is used as a list element, ApiTaskVO still derives from GKServerVO.
/// </summary>
public class ApiTaskVO : GKServerVO
{
    public int type = 0;                //  0-玩家任务  1-联盟任务
    public int mtype = 0;               //  mtype  任务的父类  建造 科技 ...另外Missiondb 用来区分任务类型 1-city 2-building 3-tech 4-heal 5-explore 6-resource 7-arsenal
    public int id = 0;                  //  idmission Id
    public int count = 0;               //  countMission counter
    public int status = 0;              //  statusMission status
    public int prize_id = 0;            //  prize_idPrize Id
}

public class AcceptTaskVO
{
    /// <summary>
    /// Accepting a task returns resources, inventory and the refreshed mission_list together, and
    /// this type does not derive from GKServerVO.
    /// </summary>
    public ApiResourceVO player_resource = null;    //玩家资源信息
    public Dictionary<string, int> inventory = null;            //玩家背包物品
    public List<ApiTaskVO> mission_list = null;//领取后的任务列表
}


public class GetAllianceTaskListVO : GKServerVO
{
    /// <summary>
    /// Every alliance task result here pairs a refresh time with the list of ApiAllianceTaskVO
    /// entries.
    /// </summary>
    public int refresh;//重置时间
    public List<ApiAllianceTaskVO> list;
}

public class ApiAllianceTaskVO : GKServerVO
{
    /// <summary>
    /// pos is the task's position and mid its mission id, per the comments; status and time are
    /// plain ints.
    /// </summary>
    public int pos;//位置
    public int mid;//任务id
    public int status;//状态
    public int time;
}



public class AcceptIAPList : GKServerVO
{
    /// <summary>
    /// Product ids come with the same four card times that ReceivePaymentVO returns.
    /// </summary>
    public List<int> product_ids;               //商品id列表
    public int weekly_card_draw_time;            //周卡领奖时间
    public int weekly_card_end_time;                //周卡结束时间
    public int monthly_card_draw_time;            //月卡领奖时间
    public int monthly_card_end_time;                //月卡结束时间
}



public class AcceptAllianceTaskVO
{
    /// <summary>
    /// Accepting an alliance task returns the widest set: list and refresh, alliance, config, job
    /// and resources.
    /// </summary>
    public int refresh;//重置时间
    public List<ApiAllianceTaskVO> list;
    public AllianceInfoVO alliance;                         //联盟信息
    public ApiPlayerConfig player_config = null;           //玩家配置信息 
    public ApiJobVO job; // 任务数据
    public ApiResourceVO player_resource = null;    //玩家资源信息
}

public class StartAllianceTaskVO
{
    /// <summary>
    /// Starting a task returns the list and a job but no resources, while a refresh below returns
    /// resources but no job.
    /// </summary>
    public int refresh;//重置时间
    public List<ApiAllianceTaskVO> list;
    public ApiJobVO job;
}
public class RefreshAllianceTaskListVO
{
    public int refresh;//重置时间
    public List<ApiAllianceTaskVO> list;
    public ApiResourceVO player_resource = null;    //玩家资源信息
}

/// <summary>
/// 解锁槽位
/// </summary>
public class WarRallUnlockSlotResponseVO : GKServerVO
{
    public ApiResourceVO player_resource = null;    //玩家资源信息
    public int slots_num = 0;        //集结槽数量
    /// <summary>
    /// Values are strings even though they hold the states 0 to 3, so comparisons need string
    /// values or a parse.
    /// </summary>
    public Dictionary<string, string> slots_special = null;//私有槽数量 0表示没有相应权限 1表示需要解锁 2表示常驻 3表示临时
    public Dictionary<string, int> inventory = null;//背包信息
}

/// <summary>
/// 攻击方集结信息--展示给攻击方
/// </summary>
public class RallyAttackVO : WelveLiaVO
{
    /// <summary>
    /// An attack rally's view for the attacking side, giving both sides' areas, players, alliances,
    /// the target city, the hall of war capacity, the slots and the members already in the rally.
    /// </summary>
    public int a_x = 0;                                        //攻击方联盟area x
    public int a_y = 0;                                        //攻击方联盟area y
    public int d_x = 0;                                       //防守方联盟area x
    public int d_y = 0;                                      //防守方联盟area y
    public int a_member_count = 0;                        //攻击方联盟出征人数
    public int d_member_count = 0;                        //防守方联盟出征人数
    public int a_player_id = 0;                        //攻击方玩家id
    public string a_player_name = null;                //攻击方玩家名
    public int a_player_icon = 0;                     //攻击方玩家头像
    public int d_player_id = 0;                       //防守方玩家id
    public string d_player_name = null;               //防守方玩家名
    public long a_alliance_id = 0;                      //攻击方联盟id
    public string a_alliance_tag = null;             //攻击方联盟名
    public long d_alliance_id = 0;                      //防守方联盟id
    public string d_alliance_tag = null;             //防守方联盟名
    public long a_city_id = 0;                      //对方id
    public long d_city_id = 0;                          //主城id
    public int d_city_level = 0;                        //主城等级
    public int a_hallofwar_capacity = 0;                 //攻击方战争大厅容量
    public int a_march_type = 0;                         //攻击方行军的行军类型
    public int a_rally_start = 0;                        //行军投入开始时间
    public int a_rally_end = 0;                          //实际行军结束时间
    public int a_slots_num = 0;                            //集结队列的数量
    public Dictionary<string, string> a_slots_special = null;   //攻击方私有槽数量 0表示没有相应权限 1表示需要解锁 2表示常驻 3表示临时
    public List<RallyMemberVO> rally_members = null;        //队列中的人员
    /// <summary>
    /// The result is true only when the rally's starter is the logged-in player; for example, with
    /// a_player_id 1001 and PlayerProxy.Instance.playerId 1001 it returns true.
    /// </summary>
    public bool isAttackPlayer()
    {
        return a_player_id == PlayerProxy.Instance.playerId;
    }
    public bool isInRallyMembers()
    {
        // A linear scan that returns on the first match; an empty list gives false and a null list
        // throws NullReferenceException.
        foreach (RallyMemberVO rMember in rally_members)
        {
            if (rMember.player_id == PlayerProxy.Instance.playerId)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// The result is true when the current player either started the rally or is already in it;
    /// cantUnlockSelf returns exactly the same expression.
    /// </summary>
    public bool cantRally()//只决定显示 联盟没权限也归于错误提示
    {
        return isAttackPlayer() || isInRallyMembers();
    }
    public bool cantUnlockSelf()//只决定显示 联盟没权限也归于错误提示
    {
        return isAttackPlayer() || isInRallyMembers();
    }
}

public class RallyMemberVO
{
    public long march_id = 0;                  //行军job_id      //召回部队需要参数
    public long job_id = 0;                    //职业job_id    //取消集结需要参数
    public int player_id = 0;        //玩家id
    public string player_name = null;  //玩家名
    public int player_icon = 0;       //玩家头像
    public int march_type = 0;           //行军类型
    public int start_time = 0;               //行军开始时间
    public int end_time = 0;                   //行军结束时间
    public Dictionary<string, int> troops = null;   //部队
}


/// <summary>
/// 联盟防守方集结信息--展示给防守方
/// </summary>
public class RallyDefendVO : WelveLiaVO
{
    /// <summary>
    /// A rally's view for the defending side, with a target embassy capacity in place of the hall
    /// of war capacity and slots, and groups of reinforcements in place of rally members.
    /// </summary>
    public int a_x = 0;                                        //攻击方联盟area x
    public int a_y = 0;                                        //攻击方联盟area y
    public int d_x = 0;                                       //防守方联盟area x
    public int d_y = 0;                                      //防守方联盟area y
    public int a_member_count = 0;                        //攻击方联盟出征人数
    public int d_member_count = 0;                        //防守方联盟出征人数
    public int a_player_id = 0;                        //攻击方玩家id
    public string a_player_name = null;                //攻击方玩家名
    public int a_player_icon = 0;                     //攻击方玩家头像
    public int d_player_id = 0;                       //防守方玩家id
    public string d_player_name = null;               //防守方玩家名   
    public long a_alliance_id = 0;                      //攻击方联盟id
    public string a_alliance_tag = null;             //攻击方联盟名
    public long d_alliance_id = 0;                      //防守方联盟id
    public string d_alliance_tag = null;             //防守方联盟名
    public long a_city_id = 0;                      //对方id                       
    public long d_city_id = 0;                          //主城id
    public int d_city_level = 0;                        //主城等级
    public int d_embassy_capacity = 0;                   //防守方大使馆容量
    public int a_march_type = 0;                         //攻击方行军的行军类型
    public int a_rally_start = 0;                        //行军投入开始时间
    public int a_rally_end = 0;                          //实际行军结束时间
    public List<RallyReinforceVO> reinforce = null;        //防守方集结对象
    public bool isDefendPlayer()
    {
        return d_player_id == PlayerProxy.Instance.playerId;
    }
    public bool isInReiforceMembers()
    {
        // This scans every group and then every member in it; for example, with groups [7, 8] and
        // [42] and playerId 42, the first group finds no match and the method returns true inside
        // the second group.
        foreach (RallyReinforceVO r in reinforce)
        {
            foreach (RallyMemberVO rMember in r.reinforce_members)
            {
                if (rMember.player_id == PlayerProxy.Instance.playerId)
                {
                    return true;
                }
            }
        }
        return false;
    }
    //无reinference队伍
    //有哪几种情况不能出发：  被攻击者是本人或者已派遣了队伍
    //                  已派遣了队伍的情况下查看战斗态就复位为非派遣态即可
    public bool canntReinforce()//只决定显示 联盟没权限也归于错误提示
    {
        // The result is true when the current player is the one defended or has already sent
        // troops; both checks need reinforce and every reinforce_members list to be non-null.
        return isDefendPlayer() || isInReiforceMembers();
    }
}
public class RallyReinforceVO
{
    /// <summary>
    /// This groups the reinforcing members by the city they support, identified by city_id.
    /// </summary>
    public long city_id = 0;                       //集结部队的 主城 ID
    public List<RallyMemberVO> reinforce_members;
}







/// <summary>
/// 祈愿树数据类
/// </summary>
public class WishTypeVO
{
    public int t = 0;
    public int f = 0;
    public int i = 0;
    public int g = 0;
    
    
}

/// <summary>
/// 祈愿树数据类
/// </summary>
public class WishTreeVO : GKServerVO
{
    /// <summary>
    /// A player's wish state, with wish_content holding WishTypeVO entries.
    /// </summary>
    public int wish_exp = 0;
    public int wish_level = 0;
    public int last_wish_time = 0;
    public int free_count = 0;
    public int item_count = 0;
    public List<WishTypeVO> wish_content = null;
}
/// <summary>
/// 祈愿树访问数据
/// </summary>
public class WishTreeResultVO
{
    /// <summary>
    /// A wish result returns the new wish state, the resources and an int reward_rate together.
    /// </summary>
    public WishTreeVO player_wish;
    public ApiResourceVO player_resource;
    public int reward_rate;
}

public class RankServerVO : GKServerVO
{
    public int player_id = 0;
    public string player_name = null;
    /// <summary>
    /// score is long while rank and rank_delta are int, and is_new is an int flag.
    /// </summary>
    public long score = 0;
    public long alliance_id = 0;
    public string alliance_name = null;
    public string alliance_tag = null;
    public int rank = 0;
    public int rank_delta = 0;
    public int is_new = 0;
    public int avatar = 0;
    public string badge = null;
    public int leader_id = 0;
    public string leader_name = null;
}

public class RankListServerVO : GKServerVO
{ 
    /// <summary>
    /// my_rank is sent separately from top_list, so it can be given even when the player is not in
    /// that list.
    /// </summary>
    public int type;
    public int my_rank = 0;
    public List<RankServerVO> top_list;
}

public class FTEServerVO : GKServerVO
{
    /// <summary>
    /// Returns inventory and player_config together.
    /// </summary>
    public Dictionary<string, int> inventory;
    public ApiPlayerConfig player_config = null;
}

public class ActivityServerVO : GKServerVO
{
 
    /// <summary>
    /// Describes an activity's grouping, its show and active time windows, its status and label,
    /// with extra data in ActivityExtServerVO.
    /// </summary>
    public int event_type = 0;
    public int event_floor = 0;
    public int event_group = 0;
    public int event_id = 0;
    public string asset_name = null;
    public int event_order = 0;
    public int event_date = 0;
    public int show_time = 0;
    public int show_end_time = 0;
    public int start_time = 0;
    public int end_time = 0;
    public int status = 0;
    public int label = 0;
    public int access_leadboard = 0;
    public ActivityExtServerVO ext;
}
}
