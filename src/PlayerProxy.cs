/*
 * Holds the local player's state in one PlayerVO and exposes it as properties. Most properties
 * read or write that object directly; others are worked out from the per-level hero table, such as
 * experience, stamina caps, lord power, skill points, rewards and march speed, with levels clamped
 * to the table's range. Stamina is not stored as a live count: the current value comes from the
 * stamina saved at a timestamp plus the server time elapsed since then times a recovery rate.
 * Player-info views are filled by getApiPlayerInfoVO or getOtherPlayerInfo, which share one cached
 * ApiPlayerInfoVO. Level-up notices, login checks and ban or silence state use PlayerPrefs and the
 * banEndtime field.
 */
using System;
using UnityEngine;
using GKServer;
using System.Collections.Generic;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using System.Collections;
using System.Linq;
using SELSAVIO.AssetBundles;
using SELSAVIO.Net;
using WelveLia;

public partial class PlayerProxy : SELSAVIO.MVC.Proxy
{
    /// <summary>
    /// Backing store for nearly every property below, so it must be assigned before any of them is
    /// read.
    /// </summary>
    public WelveLia.PlayerVO playerVO;

    /// <summary>
    /// Single instance reused by both info builders, so each call overwrites what an earlier caller
    /// received.
    /// </summary>
    private ApiPlayerInfoVO apivo = new ApiPlayerInfoVO();

    /// <summary>
    /// Lazily loaded by getBaseStaminaRecovery; zero means not loaded yet.
    /// </summary>
    private float baseStaminaRecovery;

    /// <summary>
    /// Ban or silence end time as a Unix timestamp, written by SeedBan and compared by IsSilence.
    /// </summary>
    public int banEndtime;

    public PlayerProxy() : base(NAME){ }

    public int CurrentExp
    {
        get
        {
            // Returns the stored totalExp unchanged.
            return playerVO.totalExp;
        }
    }

    public int TotalExp
    {
        get
        {
            // Requirement for the current level, read from that level's XP_REQUIRED row.
            return GetTotalExpByLevel(playerVO.level);
        }
    }

    public int Loyalty
    {
        get
        {
            return playerVO.loyalty;
        }
    }

    public int Level
    {
        get
        {
            return playerVO.level;
        }
    }

    public int MonsterLevel
    {
        get { return playerVO.monsterLevel; }
    }

    public int CurrentStamina
    {
        get
        {
            // Stamina grows linearly from the stored value since staminaTime, floored, then capped
            // at TotalStamina. Example: stored 40, 100 time units elapsed, rate 0.0694 gives 40 +
            // 6.94 = 46.94, floored to 46, unless the cap is lower.
            return Math.Min(Mathf.FloorToInt((Settings.ServerTime - playerVO.staminaTime)*StaminaRecovery + playerVO.stamina), TotalStamina);
        }
    }

    public int LordPower
    {
        // POWER_GAIN from the current level's hero table row.
        get { return GetPowerByLevel(Level); }
    }

    public float StaminaRecovery
    {
        // The base rate from getBaseStaminaRecovery is passed in as the starting value of the
        // property lookup.
        get { return PropertyProxy.Instance.GetProperty1(PropertyConstants.HERO_STAMINA_RECOVERY, getBaseStaminaRecovery()); }
    }

    public int StaminaLeftTime
    {
        get
        {
            // Time to refill from the stored stamina, e.g. cap 100, stored 50, rate 0.5 gives 100.
            float totalTime = (TotalStamina - playerVO.stamina) / StaminaRecovery;
            int gapTime = Settings.ServerTime - playerVO.staminaTime;
            // Subtracts time already elapsed: 100 needed and 30 elapsed gives 70. Once the refill
            // time has passed, the result is zero or negative.
            int leftTime = Convert.ToInt32(totalTime - gapTime);
            return leftTime;
        }
    }

    public int TotalStamina
    {
        // STAMINA_MAX for the current level is the base for the property lookup; Convert.ToInt32
        // rounds the float result to the nearest integer.
        get { return Convert.ToInt32(PropertyProxy.Instance.GetProperty1(PropertyConstants.HERO_MAX_STAMINA, GetTotalStaminaByLevel(playerVO.level))); }
    }

    public float HeroMarchSpeedBuff
    {
        // Both march speed properties pass the table march speed as the base value; they differ
        // only in which PropertyProxy call they make.
        get { return PropertyProxy.Instance.GetAbsBuff(PropertyConstants.HERO_MARCH_SPEED, getGDSHeroMarchSpeed()); }
    }

    public float HeroMarchSpeed
    {
        get { return PropertyProxy.Instance.GetProperty1(PropertyConstants.HERO_MARCH_SPEED, getGDSHeroMarchSpeed()); }
    }


    public int getGDSHeroMarchSpeed()
    {
        // Fallback used when no hero table row matches the current level.
        int heroMarchSpeed = 10;
        // Looks up the row by the player's level through the Instance, not through this object.
        HeroGDS heroGDS = GDSManager.Instance.heroGDS.Find((HeroGDS h) => {return h.LEVEL == PlayerProxy.Instance.Level; });
        if (heroGDS != null)
        {
            heroMarchSpeed = heroGDS.MARCH_SPEED;
        }
        return heroMarchSpeed;
    }

    private int GetCurrentExpByTotalExp(int totalExp)
    {
        // Subtracts the XP needed for all levels below the current one. Example: level 3 with
        // XP_REQUIRED 100 and 200 for levels 1 and 2 turns a total of 350 into 50.
        int currentExp = totalExp - GetTotalExpToCurrentLevel(playerVO.level - 1);
        return currentExp;
    }

    /// <summary>
    /// Clamps the level to 0..max. Level 0 returns 0 without touching the table. Each loop pass
    /// adds the requirement for level i, so the result is the sum of XP_REQUIRED for levels 1 to
    /// level.
    /// </summary>
    private int GetTotalExpToCurrentLevel(int level)
    {
        level = Mathf.Clamp(level, 0, getPlayerMaxLevel());
        if (level == 0)
        {
            return 0;
        }

        // Example: levels 1 to 3 needing 100, 200 and 400 give 700.
        int totalExp = 0;

        for (int i = 1; i <= level; i++)
        {
            totalExp += GetTotalExpByLevel(i);
        }

        return totalExp;
    }

    private int GetTotalExpByLevel(int level)
    {
        // The clamp keeps lv within 1 and the last table row's LEVEL, so Find looks only for
        // levels the table should contain.
        int lv = Mathf.Clamp(level, 1, getPlayerMaxLevel());
        return GDSManager.Instance.heroGDS.Find((HeroGDS h) => {return h.LEVEL == lv; }).XP_REQUIRED;
    }

    private int GetCurrentPowerByTotalPower(int totalPower)
    {
        // Subtracts the summed STAMINA_MAX of every level below the current one from the given
        // total.
        int currentPower = totalPower - GetTotalPowerToCurrentLevel(playerVO.level - 1);
        return currentPower;
    }

    /// <summary>
    /// Follows the same pattern as GetTotalExpToCurrentLevel: each pass adds STAMINA_MAX for
    /// level i.
    /// </summary>
    private int GetTotalPowerToCurrentLevel(int level)
    {
        level = Mathf.Clamp(level, 0, getPlayerMaxLevel());
        if (level == 0)
        {
            return 0;
        }

        int totalPower = 0;
        for (int i = 1; i <= level; i++)
        {
            totalPower += GetTotalStaminaByLevel(i);
        }

        return totalPower;
    }

    private int GetTotalStaminaByLevel(int level)
    {
        // Same clamp and lookup pattern as GetTotalExpByLevel, reading STAMINA_MAX instead.
        level = Mathf.Clamp(level, 1, getPlayerMaxLevel());
        return GDSManager.Instance.heroGDS.Find((HeroGDS h) => {return h.LEVEL == level;}).STAMINA_MAX;
    }

    public float getBaseStaminaRecovery()
    {
        // A zero value triggers a load, so the game config is read once and then cached.
        if (baseStaminaRecovery == 0 )
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(101009))
            {
                // If parsing fails, TryParse leaves the field at zero, so the next call tries the
                // lookup again.
                if (!float.TryParse(GDSManager.Instance.gameconfigGDS[101009], out baseStaminaRecovery))
                {
                                   Debug.Log("-----Get Base Stamina Recovery error!");
                }
            }
            else
            {
                // Used when the config has no entry for that key; once set it is cached.
                baseStaminaRecovery = 0.0694f;
            }
        }
        return baseStaminaRecovery;
    }

    public int GetPowerByLevel(int level)
    {
        level = Mathf.Clamp(level, 1, getPlayerMaxLevel());
        // GetPowerByLevel and the two skill point getters below share one pattern: clamp the
        // level, find the row, and read one column.
        return GDSManager.Instance.heroGDS.Find((HeroGDS h) => {return h.LEVEL == level; }).POWER_GAIN;
    }

    public int GetSkillPointByLevel(int level)
    {
        level = Mathf.Clamp(level, 1, getPlayerMaxLevel());
        return GDSManager.Instance.heroGDS.Find((HeroGDS h) => {return h.LEVEL == level; }).SKILL_POINT;
    }

    public int GetMonsterSkillPointByLevel(int level)
    {
        level = Mathf.Clamp(level, 1, getPlayerMaxLevel());
        return GDSManager.Instance.heroGDS.Find((HeroGDS h) => {return h.LEVEL == level; }).MONSTER_SKILL_POINT;
    }

    /// <summary>
    /// Get the reward items from client gds.
    /// </summary>
    /// <param name="level">player level</param>
    /// <returns>reward items list</returns>
    public List<WelveLia.ItemVO> GetRewardItemsByLevel(int level)
    {
        List<WelveLia.ItemVO> rewards = new List<WelveLia.ItemVO>();
        level = Mathf.Clamp(level, 1, getPlayerMaxLevel());
        // The level is clamped first, so levels above the maximum use the last row's rewards.
        HeroGDS gds = GDSManager.Instance.heroGDS.Find((HeroGDS h) => {return h.LEVEL == level; });

        // Each of the four reward slots is added only when its id is positive, so the list holds
        // zero to four items in slot order.
        if (gds.REWARD_1 > 0)
        {
            WelveLia.ItemVO item = new WelveLia.ItemVO(gds.REWARD_1, gds.VALUE1);
            rewards.Add(item);
        }

        if (gds.REWARD_2 > 0)
        {
            WelveLia.ItemVO item = new WelveLia.ItemVO(gds.REWARD_2, gds.VALUE2);
            rewards.Add(item);
        }

        if (gds.REWARD_3 > 0)
        {
            WelveLia.ItemVO item = new WelveLia.ItemVO(gds.REWARD_3, gds.VALUE3);
            rewards.Add(item);
        }

        if (gds.REWARD_4 > 0)
        {
            WelveLia.ItemVO item = new WelveLia.ItemVO(gds.REWARD_4, gds.VALUE4);
            rewards.Add(item);
        }

        return rewards;
    }

    public int UserId
    {
        get;
        set;
    }

    public int playerId
    { get { return playerVO.id; } }

    public string Name
    { get { return playerVO.name; } }
        
    public long allianceID
    {
        get { return playerVO.allianceID; }
    }

    public int alliancePos
    { get { return playerVO.alliancePos; } }

    public int equipSlot
    { get { return playerVO.equip_max_slot; } }

    public void QuitAlliance()
    {
        // -1 marks no alliance; the position is reset to 0 with it.
        playerVO.allianceID = -1;
        playerVO.alliancePos = 0;
    }

    public bool isNewPlayer
    {
        get
        {
            // True while the castle building's level is 5 or lower.
            return CityProxy.Instance.City.getCastleBuilding().level > 5 ? false : true;
        }
    }

    public string GetStamina()
    {
        // Stamina, food, stone, ore and wood use FormatWithSimlify, while gold, silver, power and
        // VIP use FormatWithComma.
        return CurrentStamina.FormatWithSimlify();
    }

    public string GetFood()
    {
        return Food.FormatWithSimlify();
    }

    public string GetGold()
    {
        return Gold.FormatWithComma();
    }

    public string GetStone()
    {
        return Stone.FormatWithSimlify();
    }

    public string GetOre()
    {
        return Ore.FormatWithSimlify();
    }

    public string GetWood()
    {
        return Wood.FormatWithSimlify();
    }

    public string GetSilver()
    {
        return Silver.FormatWithComma();
    }

    public string GetPower()
    {
        return Power.FormatWithComma();
    }

    public string GetVip()
    {
        return VIP.FormatWithComma();
    }

    public int GetResWeightByType(MapTypeConstants type)
    {
        return GetResWeightByType((int)type);
    }

    public int GetResWeightByType(int obj_type)
    {
        // Types not matched below, including any int that is no MapTypeConstants value, keep this
        // weight of 1.
        int weight = 1;

        // Each gatherable map type reads its weight from the resource entry of the same kind.
        switch ((MapTypeConstants)obj_type)
        {
            case MapTypeConstants.FOOD:
                weight = GDSManager.Instance.gatheringResource[ResourceConstants.FOOD].WEIGHT;
                break;
            case MapTypeConstants.WOOD:
                weight = GDSManager.Instance.gatheringResource[ResourceConstants.WOOD].WEIGHT;
                break;
            case MapTypeConstants.STONE:
                weight = GDSManager.Instance.gatheringResource[ResourceConstants.STONE].WEIGHT;
                break;
            case MapTypeConstants.ORE:
                weight = GDSManager.Instance.gatheringResource[ResourceConstants.ORE].WEIGHT;
                break;
            case MapTypeConstants.GOLD:
                weight = GDSManager.Instance.gatheringResource[ResourceConstants.GOLD].WEIGHT;
                break;
        }

        return weight;
    }

    /// <summary>
    /// 获取和设置玩家食物
    /// </summary>
    /// <value>玩家粮食.</value>
    public int Food
    {
        get { return playerVO.food; }
        set
        {
            playerVO.food = value;
        }
    }

    /// <summary>
    /// 获取和设置玩家木材
    /// </summary>
    /// <value>玩家木材.</value>
    public int Wood
    {
        get { return playerVO.wood; }
        set
        {
            playerVO.wood = value;
        }
    }

    /// <summary>
    /// 获取和设置玩家石材
    /// </summary>
    /// <value>玩家石材.</value>
    public int Stone
    {
        get { return playerVO.stone; }
        set
        {
            playerVO.stone = value;
        }
    }

    /// <summary>
    /// 获取和设置玩家氧气
    /// </summary>
    /// <value>玩家氧气.</value>
    public int Ore
    {
        get { return playerVO.ore; }
        set
        {
            playerVO.ore = value;
        }
    }

    /// <summary>
    /// 获取和设置玩家金币
    /// </summary>
    /// <value>玩家金币.</value>
    public int Gold
    {
        get { return playerVO.gold; }
        set
        {
            playerVO.gold = value;
        }
    }

    /// <summary>
    /// 获取和设置玩家力量
    /// </summary>
    /// <value>玩家力量.</value>
    public long Power
    {
        get { return playerVO.power; }
        set
        {
            playerVO.power = value;
        }
    }

    /// <summary>
    /// 获取和设置玩家vip
    /// </summary>
    /// <value>玩家VIP.</value>
    public int VIP
    {
        get
        {
            // Reads never go below 1, so a stored vip of 0 shows as 1; the setter stores the value
            // unchanged.
            return Math.Max(playerVO.vip, 1);
        }
        set
        {
            playerVO.vip = value;
        }
    }

    public int Silver
    {
        get { return playerVO.silver; }
        set
        {
            playerVO.silver = value;
        }
    }

    /// <summary>
    /// The private setters leave these differences writable only from inside this class;
    /// GetDiffResources reports the positive ones.
    /// </summary>
    public int diffFood{get;private set;}
    public int diffWood{get;private set;}
    public int diffStone{get;private set;}
    public int diffOre{get;private set;}
    public long diffPower{get;private set;}
    public int diffGold{get;private set;}
    public int diffExp{ get; private set; }
    public int diffSilver{get;private set;}

    public int skillPointNormal
    {
        get { return playerVO.skillPointNormal; }
        set
        {
            playerVO.skillPointNormal = value;
        }
    }

    public int skillPointMonster
    {
        get { return playerVO.skillPointMonster; }
        set
        {
            playerVO.skillPointMonster = value;
        }
    }

    public int GetTrainNum(WelveLia.TroopVO troop, CostConstants cost)
    {
        // Cost types not listed below, such as gold, return 0.
        int num = 0;
        switch (cost)
        {
            case CostConstants.COST_FOOD:
                // Integer division gives the whole number of troops one resource can pay for: 1050
                // food at 100 each gives 10.
                num = playerVO.food / troop.cost[CostConstants.COST_FOOD];
                break;
            case CostConstants.COST_WOOD:
                num = playerVO.wood / troop.cost[CostConstants.COST_WOOD];
                break;
            case CostConstants.COST_STONE:
                num = playerVO.stone / troop.cost[CostConstants.COST_STONE];
                break;
            case CostConstants.COST_ORE:
                num = playerVO.ore / troop.cost[CostConstants.COST_ORE];
                break;
        }
        return num;
    }

    /// <summary>
    /// 是否有足够的资源
    /// </summary>
    /// <returns><c>true</c>, if enough res was ised, <c>false</c> otherwise.</returns>
    /// <param name="resType">Res type.</param>
    /// <param name="needRes">Need res.</param>
    public bool IsEnoughRes(ResourceConstants resType, int needRes)
    {
        // Resource types without a case, such as gold, report false.
        bool isEnough = false;
        switch (resType)
        {
            case ResourceConstants.FOOD:
                isEnough = needRes <= playerVO.food;
                break;
            case ResourceConstants.WOOD:
                isEnough = needRes <= playerVO.wood;
                break;
            case ResourceConstants.STONE:
                isEnough = needRes <= playerVO.stone;
                break;
            case ResourceConstants.ORE:
                isEnough = needRes <= playerVO.ore;
                break;
        }
        return isEnough;
    }

    /// <summary>
    /// 修改或增加一个玩家头像后发送通知
    /// </summary>
    public void sendAvatarChangeNotification()
    {
        this.SendNotification(new DefaultNotication("player_avatar_change"));
    }

    public bool HasEnoughGold(int needGold, bool openPayment = true)
    {
        // Reads gold through the Instance rather than this object.
        bool isEnoughtGold = PlayerProxy.Instance.Gold >= needGold;
        // The payment dialog opens only when gold is short and openPayment is true; the method
        // still returns false in that case.
        bool needShowPayment = isEnoughtGold == false && openPayment == true;
        if (needShowPayment == true)
        {
            GKFrameManager.Instance.Show("paymentDialog", "iapview", null, "popbigwindow");
        }
        return isEnoughtGold;
    }

    public bool IsFristLoginToday
    {
        get
        {
            // IsNewDay compares the current server time with a stored last login time. When the
            // per-player key is missing, the current time is stored and the comparison uses 0.
            int currentTime = Settings.ServerTime;
            int lastLoginTime = 0;
            if (PlayerPrefs.HasKey(PlayerProxy.Instance.playerId + "_login_time"))
            {
                lastLoginTime = PlayerPrefs.GetInt("login_time");
            }
            else
            {
                PlayerPrefs.SetInt(PlayerProxy.Instance.playerId + "_login_time", currentTime);
            }
            return currentTime.IsNewDay(lastLoginTime);
        }
    }

    /// <summary>
    /// 获取头像VO信息
    /// </summary>
    /// <returns>The API player info V.</returns>
    public ApiPlayerInfoVO getApiPlayerInfoVO()
    {
        // Fills the shared apivo from live local data; a caller that keeps the returned object
        // sees it change on the next call to either builder.
        apivo.id = this.playerId;
        apivo.name = this.Name;
        apivo.level = Level;
        apivo.totalEXP = TotalExp;//角色的总经验
        apivo.currentEXP = CurrentExp;
        apivo.totalStamina = TotalStamina;
        apivo.currentStamina = CurrentStamina;
        apivo.avatar = this.Avatar;

        // Battle and troop counters are copied straight from the VO, while power, VIP, kills and
        // loyalty are turned into formatted strings.
        var pvo = PlayerProxy.Instance.playerVO;
        apivo.power = this.GetPower();
        apivo.vip = this.GetVip();
        apivo.kills = pvo.troops_killed.FormatWithComma();//击杀数
        apivo.loyalty = PlayerProxy.Instance.Loyalty.FormatWithComma();

        // The power breakdown comes from the city, research and equipment proxies; TotalPower is
        // the stored Power, not their sum.
        apivo.LordPower = PlayerProxy.Instance.LordPower;
        apivo.TroopPower = CityProxy.Instance.City.troopPower();
        apivo.BuildingPower = CityProxy.Instance.City.buildingPower();
        apivo.SciencePower = ResearchProxy.Instance.researchPower();
        apivo.TrapPower = CityProxy.Instance.City.trapPower();
        apivo.EquipmentPower = EquipProxy.Instance.equipmentsPower();
        apivo.TotalPower = Power;

        apivo.battles_won = pvo.attacks_won + pvo.defenses_won;//胜利数
        apivo.battles_lost = pvo.attacks_lost + pvo.defenses_lost;//失败数
        apivo.attacks_won = pvo.attacks_won;
        apivo.attacks_lost = pvo.attacks_lost;
        apivo.defenses_won = pvo.defenses_won;
        apivo.defenses_lost = pvo.defenses_lost;
        // Integer percentage rounded down: 3 wins and 1 loss give 300 / 4 = 75. With no battles
        // the rate is 0, which avoids dividing by zero.
        apivo.victory_rate = (apivo.battles_won + apivo.battles_lost == 0) ? 0 : (apivo.battles_won * 100 / (apivo.battles_won + apivo.battles_lost));;//胜利率
        apivo.scout_count = pvo.scout_count;//侦查次数
        apivo.troops_killed = pvo.troops_killed;//杀兵数
        apivo.troops_lost = pvo.troops_lost;//损兵数
        apivo.troops_healed = pvo.troops_healed;//治疗数
        apivo.traps_detroyed = pvo.traps_detroyed;//破坏陷阱
        apivo.traps_lost = pvo.traps_lost;//损失陷阱
        apivo.monsters_killed = pvo.monsters_killed;//击杀怪物
                
        return apivo;
    }

    /// <summary>
    /// 获取其他玩家VO
    /// </summary>
    /// <param name="other">Other.</param>
    public ApiPlayerInfoVO getOtherPlayerInfo(ServerResponseOtherPlayerInfo other)
    {
        // Fills the same shared apivo from a server response for another player.
        apivo.id = other.player_id;
        apivo.alliance_id = other.alliance_id;
        apivo.name = other.player_name;
        apivo.level = other.level;
        // Total experience and stamina caps come from the local hero table using the other
        // player's level, while current values come from the response.
        apivo.totalEXP = GetTotalExpByLevel(other.level);//角色的总经验
        apivo.currentEXP = other.exp;
        apivo.totalStamina = GetTotalStaminaByLevel(other.level);
        apivo.currentStamina = other.stamina;
        apivo.avatar = other.avatar;
        apivo.power = other.power.FormatWithComma();
        apivo.vip = other.vip_level.FormatWithComma();
        apivo.kills = other.troops_killed.FormatWithComma();//击杀数
        apivo.loyalty = other.clan_point.FormatWithComma();
        apivo.battles_won = other.attacks_won + other.defenses_won;//胜利数
        apivo.battles_lost = other.attacks_lost + other.defenses_lost;//失败数
        apivo.attacks_won = other.attacks_won;
        apivo.attacks_lost = other.attacks_lost;
        apivo.defenses_won = other.defenses_won;
        apivo.defenses_lost = other.defenses_lost;
        apivo.victory_rate = (apivo.battles_won + apivo.battles_lost == 0) ? 0 : (apivo.battles_won * 100 / (apivo.battles_won + apivo.battles_lost));;//胜利率
        apivo.scout_count = other.scout_count;//侦查次数
        apivo.troops_killed = other.troops_killed;//杀兵数
        apivo.troops_lost = other.troops_lost;//损兵数
        apivo.troops_healed = other.troops_healed;//治疗数
        apivo.traps_detroyed = other.traps_detroyed;//破坏陷阱
        apivo.traps_lost = other.traps_lost;//损失陷阱
        apivo.monsters_killed = other.monsters_killed;//击杀怪物
        apivo.equip_player_list = other.equip_player_list;

        return apivo;
    }

    public int Avatar
    {
        get
        {
            return playerVO.avatar;
        }
        set
        {
            playerVO.avatar = value;
        }
    }

    /// <summary>
    /// 频道头座头像
    /// </summary>
    /// <returns>The ico texture.</returns>
    /// <param name="avatar">Avatar.</param>
    public Texture2D loadIcoTexture(int avatar)
    {
        // Resources.Load returns null for a missing path, and then the level-one default icon is
        // loaded instead.
        Texture2D tex = Resources.Load<Texture2D>(getIcoPath(avatar));
        if (tex == null)
        {
            tex = Resources.Load<Texture2D>(DefaultIco);
        }
        return tex;
    }

    /// <summary>
    /// 列表玩家头像
    /// </summary>
    /// <returns>The avatar texture.</returns>
    /// <param name="avatar">Avatar.</param>
    public Texture2D loadAvatarTexture(int avatar)
    {
        // Same fallback as loadIcoTexture, using the avatar folder and the default avatar.
        Texture2D tex = Resources.Load<Texture2D>(getAvatarPath(avatar));
        if (tex == null)
        {
            tex = Resources.Load<Texture2D>(DefaultAvatar);
        }
        return tex;
    }

    public string getIcoPath(int avatar)
    {
        return string.Format("Textures/hero/ico/hero_ico_{0}", avatar);
    }
       
    public string getAvatarPath(int avatar)
    {
        return string.Format("Textures/hero/avatar/hero_avatar_{0}", avatar);
    }

	public void loadHeroAvatar(int avatar, UnityEngine.Object obj, GameObject indictor, UITexture texture,System.Action callBack, string indictorName = "hero_avatar")
	{
        // The asset name must match the check in the callback, which compares it against the
        // view's current avatar.
        string iconAssetName = "hero_avatar_" + avatar;
        // The indicator is hidden only on the path that applies the texture; every early return
        // leaves it shown.
        NetIndicatorManager.Instance.ShowIndicator(indictorName,new NetIndicatorVO(){
            trigger= indictor,
            POS = INDICATOR_POS.CUSTOM,Mask=false});
        // The load finishes asynchronously, so the requesting view may have switched to another
        // avatar by the time this runs.
        Bundles.Instance.LoadAsset(obj, iconAssetName, typeof(Texture2D), (UnityEngine.Object resulut) => {
            if(resulut != null)
            {
                // Stays -1 when obj is null or none of the four listed view types, and then no
                // loaded name can match.
                int currentAvatar = -1;
                if(obj != null)
                {
                    if(obj is PlayerAvatarView)
                    {
                        currentAvatar = (obj as PlayerAvatarView).avatar;
                    }
                    else if(obj is ChangePlayerAvatarListView)
                    {
                        currentAvatar = (obj as ChangePlayerAvatarListView).avatar;
                    }
                    else if(obj is AttackMonsterView)
                    {
                        currentAvatar = (obj as AttackMonsterView).avatar;
                    }
                    else if(obj is PlayerAvatarItem)
                    {
                        currentAvatar = (obj as PlayerAvatarItem).avatar;
                    }
                }
                // Drops a result whose name differs from the view's current avatar, so a slower
                // earlier load cannot overwrite a newer one.
                if(resulut.name != "hero_avatar_" + currentAvatar)
                {
                    return;
                }

                NetIndicatorManager.Instance.HideIndicator(indictorName);
                texture.mainTexture = resulut as Texture2D;
                if(callBack != null)
                {
                    callBack();
                }
            }
        });
    }

    public string DefaultIco
    {
        get { return "Textures/hero/ico/hero_ico_1"; }
    }

    public string DefaultAvatar
    {
        get { return "Textures/hero/avatar/hero_avatar_1"; }
    }

    /// <summary>
    /// Plaers levelup.
    /// </summary>
    /// <param name="desLevel">Des level.</param>
    public void playerLevelup(int desLevel)
    {
        // A saved level of 0 means nothing has been stored yet for this player.
        int savedLevel = PlayerProxy.Instance.getSavedPlayerLevel();

        if (savedLevel != 0 && savedLevel < desLevel)
        {
            // Caps the announced jump at three levels: saved 5 and target 10 give max(5, 7) = 7,
            // so the notice names level 8; saved 9 and target 10 give level 10.
            savedLevel = Mathf.Max(savedLevel, desLevel - 3);
            this.SendNotification(new PlayerLevelupNotication(PlayerLevelupNotication.PLAYER_LEVELUP, savedLevel + 1));
        }

        // On first run the current level is stored and no level-up notice is sent.
        if (savedLevel == 0)
        {
            PlayerProxy.Instance.savePlayerLevel(PlayerProxy.Instance.playerVO.level);
        }
    }

    public void savePlayerLevel(int level)
    {
        PlayerPrefs.SetInt(playerLevelPrefsKey(), level);
    }

    public int getSavedPlayerLevel()
    {
        return PlayerPrefs.GetInt(playerLevelPrefsKey(), 0);
    }

    private string playerLevelPrefsKey()
    {
        // The PlayerPrefs key is just the player id as a string.
        return PlayerProxy.Instance.playerId.ToString();
    }
    /// <summary>
    /// 通知玩家行军到达目的地
    /// </summary>
    public void NotifyPlayerMarch(string playerName)
    {
        // An empty name skips the alert; otherwise the name is quoted and put into the localized
        // text.
        if (playerName != string.Empty)
        {
            Dictionary<string, object> para = new Dictionary<string, object>();
            para["name"] = playerName.getDoubleQuotationMarks();
            string text = I18n.T("alert.warning.marchtotarget", para);
            GKAlert.Show(text);
        }
    }

    public int FTEStep
    {
        get { return this.playerVO.fte_step; }
    }

    public bool FTEComplete
    {
        get 
        {
            // Either the skip flag or a step value of exactly 100 counts as complete.
            if (FTECommand.SkipFTE || PlayerProxy.Instance.FTEStep == 100)
            {
                return true;
            }
            return false;
        }
    }

    public void SearchPlayer(string playerName, int page = 0)
    {
        // Sends the name and page index to the game server; the callback turns the reply into
        // PlayerVOs and announces them.
        GKNet.Instance.Send<object>(NetAPI.GAME_SERVER, 13103,
            new Dictionary<string, object>(){{"s_name",playerName},{"page",page}}, (args) =>
            {
                var json = args as IDictionary<string, object>;
                var jsonList = json["list"] as IList;
                // Each entry's short keys fill only id, name, power and avatar; other fields keep
                // their defaults.
                List<WelveLia.PlayerVO> list = jsonList.Cast<IDictionary<string, object>>().Select((dic) =>{
                    return new WelveLia.PlayerVO
                    {
                        id = int.Parse(dic["id"].ToString()),
                        name = dic["na"].ToString(),
                        power = int.Parse(dic["po"].ToString()),
                        avatar = int.Parse(dic["ic"].ToString())
                    };
                }).ToList();
                // The reply's count goes out with the list in the notification.
                SendNotification(new SearchPlayerResultNotification(list,int.Parse(json["count"].ToString())));
            },null);
    }

    public bool IsExistFirstAttr(FIRST_ATTR attr)
    {
        // A null states list counts as having no attributes.
        if (playerVO.states == null)
        {
            return false;
        }

        // Linear scan of the states list for the enum's integer value.
        int n = (int)attr;
        for(int i = 0, max = playerVO.states.Count; i < max; i++)
        {
            if (playerVO.states[i] == n)
            {
                return true;
            }
        }


        return false;
    }

    private int getPlayerMaxLevel()
    {
        // The maximum level is the last row's LEVEL, so the clamps elsewhere depend on the table
        // being ordered by level.
        return GDSManager.Instance.heroGDS.Last().LEVEL;
    }

    /// <summary>
    /// 验证玩家的名称有效性
    /// </summary>
    /// <param name="name">玩家的名称</param>
    public bool VerifyPlayerName(string name)
    {
        // Emoji are removed before measuring, so they count toward neither the empty check nor the
        // length range.
        name = name.FilterEmoji();

        // Valid lengths are 3 to 16 as measured by GetLength; each failure shows its own alert and
        // returns false.
        int n = name.GetLength();
        if (n == 0)
        {
            GKAlert.Show(I18n.T("alert.notice.input.name.nothing"), I18n.T("common.notice"));
            return false;
        }
        else if(n < 3 || n > 16)
        {
            GKAlert.Show(I18n.T("alert.notice.input.name.range"), I18n.T("common.notice"));
            return false;
        }
        else
        {
            // The sensitive word check runs only after the length checks pass.
            if (WordFilterSystem.Ins.isSensitive(name, (int)CHATSENSITIVEWORDSCODE.PLAYER_NAME))
            {
                GKAlert.Show(I18n.T("alert.notice.word.sensitive"));
                return false;
            }
            else
            {
                return true;
            }
        }      
    }

    public bool CheckIsSilence()
    {
        // Shows the silence toast as a side effect whenever the player is silenced.
        bool tag = IsSilence();
        if (tag)
        {
            ShowSilence();
        }
        return tag;
    }

    public void SeedBan(int type,int ornot,int endtime)
    {
        // Stored for every call, whatever the type, so IsSilence compares against the latest end
        // time received.
        banEndtime = endtime;
        // Any nonzero ornot enforces; zero lifts.
        bool enforceBan = Convert.ToBoolean(ornot);//1封禁0解除
        // An enforced ban shows a crash-level alert whose button quits the application; lifting
        // the ban hides the alert frame.
        if(type == (int)BANTYPE.BAN)
        {
            if(enforceBan)
            {
                string text = I18n.T("common.ban.msg",new Dictionary<string, object>(){{"time", endtime.formatterTimestampToLocal()}});
                GKAlert.Show(text, I18n.T("common.warning"), WelveLia.ALERT_LEVEL.CRASH, 2, I18n.T("common.quit.game"), delegate {
                    UnityEngine.Application.Quit();
                });
            }
            else
            {
                GKFrameManager.Instance.Hide("alert");
            }
        }
        else if(type == (int)BANTYPE.SILENCE && enforceBan)
        {
            // Lifting a silence shows nothing here; only banEndtime is updated.
            ShowSilence();
        }
    }

    public bool IsSilence()
    {
        // Compares with the device's current UTC clock converted to Unix time, not with
        // Settings.ServerTime.
        if (banEndtime > ExtraMethods.ToUnixTime(System.DateTime.UtcNow))
            return true;
        else
            return false;
    }

    public void ShowSilence()
    {
        ToasterProxy.Instance.ShowToaster(I18n.T("toaster.silence.msg",new Dictionary<string, object>(){{"time",banEndtime.formatterTimestampToLocal()}}), "common_tanhao");
    }

    public List<int[]> GetDiffResources()
    {
        // Pairs of resource type and amount, added in the order food, wood, ore, stone, gold;
        // power, experience and silver differences are not included.
        List<int[]> resList = new List<int[]>();

        // Zero or negative differences are left out, so the list can be empty.
        if(diffFood > 0)
        {
            resList.Add(new int[]{(int)ResourceConstants.FOOD, diffFood});
        }

        if(diffWood > 0)
        {
            resList.Add(new int[]{(int)ResourceConstants.WOOD, diffWood});
        }

        if(diffOre > 0)
        {
            resList.Add(new int[]{(int)ResourceConstants.ORE,diffOre});
        }

        if(diffStone > 0)
        {
            resList.Add(new int[]{(int)ResourceConstants.STONE,diffStone});
        }

        if(diffGold > 0)
        {
            resList.Add(new int[]{(int)ResourceConstants.GOLD,diffGold});
        }

        return resList;
    }
}
