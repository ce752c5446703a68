/*
 * Declares the typed result shapes for skill tree, research, mail, VIP worker, payment, alliance
 * gift, login chest and reward, merchant and bookmark calls, and none of them holds any logic.
 * Most derive from GKServerVO and carry only the parts of player state that a call returns, such
 * as player_config, player_resource, an item or inventory map, or a job. Helper shapes such as
 * ApiUpdateMessage, ApiAllianceGiftVO, ApiLoginChestVO, ApiReceiveRewardsVO, ApiMerchantItemVO and
 * ApiReceiveBookMarkVO are nested inside those results. Reference fields start as null and numeric
 * fields as zero unless a value is assigned.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GKServer
{
    /// <summary>
    /// 初始化技能树
    /// </summary>
    public class ReceiveInitSkillVO : GKServerVO
    {
        /// <summary>
        /// Keys are strings and values are ints, so a numeric key has to be turned into text before
        /// a lookup; the same holds for every Dictionary&lt;string, int&gt; in this file.
        /// </summary>
        public Dictionary<string, int> skills = null;
    }
    /// <summary>
    /// 升级技能
    /// </summary>
    public class ReceiveLevelUpSkillVO : GKServerVO
    {
        /// <summary>
        /// A level-up returns both the skill map and player_config, so one response is enough to
        /// refresh both.
        /// </summary>
        public Dictionary<string, int> skills = null;
        public ApiPlayerConfig player_config = null;
    }
    /// <summary>
    /// 重置技能树
    /// </summary>
    public class ReceiveResetSkillVO : GKServerVO
    {
        /// <summary>
        /// A reset is the widest skill result here, carrying config, resources, the item map and
        /// the rebuilt skill map together.
        /// </summary>
        public ApiPlayerConfig player_config = null;
        public ApiResourceVO player_resource = null;
        public Dictionary<string, int> item = null;
        public Dictionary<string, int> skills = null;
    }

    /// <summary>
    /// 初始化科技
    /// </summary>
    public class ReceiveInitResearchVO : GKServerVO
    {
        public Dictionary<string, int> techs = null;
    }

    /// <summary>
    /// 研究科技
    /// </summary>
    public class ReceiveStudyResearchVO : GKServerVO
    {
        /// <summary>
        /// Starting a study returns a job rather than a techs map, unlike the instant variant
        /// below, which returns techs directly.
        /// </summary>
        public ApiResourceVO player_resource = null;
        public ApiJobVO job = null;
    }

    /// <summary>
    /// 即时研究科技
    /// </summary>
    public class ReceiveInstantStudyResearchVO : GKServerVO
    {
        public ApiPlayerConfig player_config = null;
        public ApiResourceVO player_resource = null;
        public Dictionary<string, int> techs = null;
    }
    /// <summary>
    /// 取消研究科技
    /// </summary>
    public class ReceiveCancelResearchVO : GKServerVO
    {
        /// <summary>
        /// Cancelling returns config and resources alongside the job, because the job is returned
        /// in the same response as the refunded state.
        /// </summary>
        public ApiPlayerConfig player_config = null;
        public ApiResourceVO player_resource = null;
        public ApiJobVO job = null;
    }

    /// <summary>
    /// 发送邮件接口返回
    /// </summary>
    public class ReceiveSendMessageVO : GKServerVO
    {
        /// <summary>
        /// ApiUpdateMessage carries a channel, a type and a max value for the new message.
        /// </summary>
        public ApiUpdateMessage update_message = null;  //新消息刷新
    }
    /// <summary>
    /// 添加VIP-Worker接口回调
    /// </summary>
    public class ReceiveVIPWorkerVO : GKServerVO
    {
        public ApiJobVO job = null;//任务信息
    }
    /// <summary>
    /// 主控建造接口回调
    /// </summary>
    public class ReceiveVIPStartVO : GKServerVO
    {
        public Dictionary<string, int> item = null;                //背包物品
        public ApiResourceVO player_resource = null;    //玩家资源信息，操作后创建者必返
        public ApiJobVO job = null;//任务信息
    }
    /// <summary>
    /// 领取VIP点数
    /// </summary>
    public class ReceiveVIPPointVO : GKServerVO
    {
        public Dictionary<string, int> item = null;                //背包物品
        public ApiResourceVO player_resource = null;    //玩家资源信息，操作后创建者必返
        public ApiPlayerConfig player_config = null;//玩家配置信息，操作后创建者必返
    }
    /// <summary>
    /// 推送信息参数
    /// </summary>
    public class ApiUpdateMessage
    {
        public int channel = 0;         //频道类型
        /// <summary>
        /// type and max are long while channel is int, which matches the long type and id fields of
        /// ApiMessageVO and the long max_id of ReceiveMessageVO.
        /// </summary>
        public long type = 0;            //消息类型
        public long max = 0;             //消息最大值
    }



    /// <summary>
    /// 联盟tip提示
    /// </summary>
    public class AllianceTipListVO : GKServerVO
    {
        /// <summary>
        /// There is no initializer, unlike most fields here, but C# still leaves this reference
        /// null until it is assigned.
        /// </summary>
        public Dictionary<string, int> tip_list;  
    }

    /// <summary>
    /// 内购
    /// </summary>
    public class ReceivePaymentVO : GKServerVO
    {
        public ApiResourceVO player_resource = null;    //玩家资源  创建者必返
        /// <summary>
        /// These four int times match the four card time fields of AcceptIAPList, so both results
        /// describe weekly and monthly card state in the same way.
        /// </summary>
        public int weekly_card_draw_time = 0;               //周卡领奖时间
        public int weekly_card_end_time = 0;                   //周卡结束时间
        public int monthly_card_draw_time = 0;              //月卡领奖时间
        public int monthly_card_end_time = 0;               //月卡结束时间
    }

    public class ReceiveAllianceGiftVO : GKServerVO
    {
        public List<ApiAllianceGiftVO> list = null;
    }

    public class ReceiveOpenAllianceGiftVO : GKServerVO
    {
        public ApiAllianceGiftVO alliance_gift = null;                                  //联盟礼包
        public AllianceInfoVO alliance = null;                                         //联盟信息
        public Dictionary<string, int> inventory = null;            //玩家背包物品
        public ApiPlayerConfig player_config = null;      //玩家配置信息
    }

    public class ReceiveClearAllianceGiftVO : GKServerVO
    {
        /// <summary>
        /// Typed as object, so its runtime type has to be checked or cast before its contents can
        /// be read.
        /// </summary>
        public object del_list;
    }

    public class ApiAllianceGiftVO
    {
        /// <summary>
        /// The record key is long while player_id and gift_id are int, so the three cannot be
        /// compared or stored interchangeably.
        /// </summary>
        public long id;//礼包编号
        public int player_id;//玩家id
        public int gift_id;//礼包id
        /// <summary>
        /// Held as object, so the gift contents have no fixed shape at compile time and must be
        /// inspected at runtime.
        /// </summary>
        public object gift_content;//礼包内容
        public int create_time;//生成时间
        public int end_time;//失效时间
        public int status;//0 未领取 1 已领取
    }


    /// <summary>
    /// 登录奖励宝箱数据
    /// </summary>
    public class ReceiveLoginChestVO : GKServerVO
    {
        public List<ApiLoginChestVO> chest_list;//宝箱列表
    }

    public class ApiLoginChestVO
    {
        public long id;                 //宝箱id
        public int player_id;        //玩家Id
        public int chest_type;       //宝箱类型
        /// <summary>
        /// This is separate from the long id above: id identifies this chest record and chest_id is
        /// the int number described in the comment.
        /// </summary>
        public int chest_id;         //  宝箱id号，服务端维护
        public int start_time;       //  宝箱创建时间
        public int end_time;         //  宝箱失效时间
        public int continu_count;      //   宝箱进度
        public int max_count;          //   宝箱最大进度
              
    }

    /// <summary>
    /// 登录奖励
    /// </summary>
    public class ReceiveLoginRewardsVO : GKServerVO
    {
        public int id;
        public int type;
        public int next_id;
        public int reward;
        public int next_reward;
    }

    /// <summary>
    /// 开宝箱
    /// </summary>
    public class ReceiveOpenChestVO : GKServerVO
    {
        /// <summary>
        /// Opened-chest rewards come nested inside ApiReceiveRewardsVO, while the unlock result
        /// below puts inventory at the top level next to daily_chest.
        /// </summary>
        public ApiReceiveRewardsVO rewards;
        public ApiLoginChestVO daily_chest;
    }



    /// <summary>
    /// 解锁宝箱
    /// </summary>
    public class ReceiveUnLockChestVO : GKServerVO
    {
        public Dictionary<string, int> inventory;                                   //玩家背包
        public ApiLoginChestVO daily_chest;
    }


    /// <summary>
    /// 领取资源
    /// </summary>
    public class ApiReceiveRewardsVO
    {
        /// <summary>
        /// This group of inventory, config and resources is shared by chest opening and merchant
        /// exchange results.
        /// </summary>
        public Dictionary<string, int> inventory = null;            //玩家背包物品
        public ApiPlayerConfig player_config = null;      //玩家配置信息
        public ApiResourceVO player_resource = null;    //玩家资源信息
    }

    /// <summary>
    /// 商店列表
    /// </summary>
    public class ReceiveMerchantItemListVO : GKServerVO
    {
        public List<ApiMerchantItemVO> merchant_saled_list = null;
    }

    /// <summary>
    /// The same element type is used by both ReceiveMerchantItemListVO and
    /// ReceiveExchangeMerchantItemVO.
    /// </summary>
    public class ApiMerchantItemVO
    {
        public int id;
        public int c;
        public int s;
    }


    /// <summary>
    /// 购买商店物品
    /// </summary>
    public class ReceiveExchangeMerchantItemVO : GKServerVO
    {
        /// <summary>
        /// An exchange returns the reward bundle together with the full merchant list rather than a
        /// single changed entry.
        /// </summary>
        public ApiReceiveRewardsVO rewards;
        public List<ApiMerchantItemVO> merchant_saled_list = null;
    }

    /// <summary>
    /// 出征中的盟领
    /// </summary>
    public class ReceiveAllianceLeaderPOS : GKServerVO
    {
        public ApiPlayerConfig player_config;
        /// <summary>
        /// leader_pos and recommend_pos are both string-to-int maps, and is_leader is sent as an
        /// int rather than a bool.
        /// </summary>
        public Dictionary<string, int> leader_pos;
        public Dictionary<string, int> recommend_pos;
        public int is_leader;
    }

    /// <summary>
    /// 添加书签
    /// </summary>
    public class ReceiveBookmarkVO : GKServerVO
    {
        /// <summary>
        /// One added bookmark and the bookmark list use the same ApiReceiveBookMarkVO element.
        /// </summary>
        public ApiReceiveBookMarkVO bookmark_info = null;
    }


    /// <summary>
    /// 书签列表
    /// </summary>
    public class ReceiveBookmarkListVO : GKServerVO
    {
        public List<ApiReceiveBookMarkVO> bookmark_list = null;
    }

    public class ApiReceiveBookMarkVO
    {
        public int id = 0;                    //主键
        public int type = 0;                    //类型
        public string name = null;          //名称
        /// <summary>
        /// world_id together with x and y locates the bookmark, and id is the record key used to
        /// tell bookmarks apart.
        /// </summary>
        public int world_id = 0;             //地图id
        public int x = 0;
        public int y = 0;
    }


}
