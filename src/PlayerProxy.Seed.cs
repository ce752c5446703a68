/*
 * Keeps the player's model in step with server data. Seed takes the full initial record,
 * SeedResource only the resource counts, and SeedConfig the player config. Each method records the
 * changes (the diff fields) against the old values before overwriting them, then sends
 * notifications so listeners refresh. It then starts follow-ups (stamina push timer, leaderboard
 * post, fog explore points) when stamina or level changed. playerVO exists only between OnRegister
 * and OnRemove, so the seed methods need the proxy to be registered.
 */
using UnityEngine;
using GKServer;
using SELSAVIO.MVC;

public partial class PlayerProxy : SELSAVIO.MVC.Proxy {

    #region 单例

    /// <summary>
    /// Instance looks the proxy up by this key, so it returns null unless this proxy was registered
    /// under the same ProxyName.
    /// </summary>
    public const string NAME = "PlayerProxy";

    /// <summary>
    /// Looked up through the facade on every access. It returns null before registration and after
    /// removal.
    /// </summary>
    public static PlayerProxy Instance
    {
        get
        {
            return SELSAVIO.MVC.Facade.Instance.RetrieveProxy(NAME) as PlayerProxy;
        }
    }

    #endregion

    public override void OnRegister()
    {
        // Each registration starts from a new model, not from values left by an earlier one.
        playerVO = new WelveLia.PlayerVO();
    }

    public override void OnRemove()
    {
        playerVO = null;
    }

    /// <summary>
    /// The deltas are taken before the fields are overwritten; in reverse order every delta would
    /// be zero.
    /// </summary>
    public void Seed(ReceiveInitPlayerVO obj)
    {
        // Each diff is the new value minus the held one: held food 500 and received 800 give
        // diffFood 300.
        diffFood = obj.food - playerVO.food;
        diffWood = obj.wood - playerVO.wood;
        diffStone = obj.stone - playerVO.stone;
        diffOre = obj.ore - playerVO.ore;
        diffPower = obj.power - playerVO.power;
        diffGold = obj.gold - playerVO.gold;
        // Experience is compared against totalExp, the field that exp is stored into below.
        diffExp = obj.exp - playerVO.totalExp;
        diffSilver = obj.silver - playerVO.silver;
        // The old stamina and level are kept for the change checks that follow the notifications.
        int staminaNow = playerVO.stamina;
        int levelNow = playerVO.level;
        
        playerVO.id = obj.player_id;
        playerVO.name = obj.player_name;
        playerVO.avatar = obj.avatar;
        playerVO.level = obj.level;
        playerVO.totalExp = obj.exp;
        playerVO.stamina = obj.stamina;
        playerVO.staminaTime = obj.stamina_update;
        playerVO.power = obj.power;
        playerVO.vip = obj.vip_level;
        playerVO.gold = obj.gold;
        playerVO.food = obj.food;
        playerVO.wood = obj.wood;
        playerVO.stone = obj.stone;
        playerVO.ore = obj.ore;
        playerVO.silver = obj.silver;
        playerVO.monsterLevel = obj.monster_level;
        playerVO.skillPointNormal = obj.hero_skill_point;
        playerVO.skillPointMonster = obj.hero_monster_point;
        playerVO.allianceID = obj.alliance_id;
        playerVO.alliancePos = obj.alliance_pos;
        playerVO.loyalty = obj.clan_point;
        playerVO.fte_step = obj.fte_step;
        playerVO.attacks_won = obj.attacks_won;
        playerVO.attacks_lost = obj.attacks_lost;
        playerVO.defenses_won = obj.defenses_won;
        playerVO.defenses_lost = obj.defenses_lost;
        playerVO.scout_count = obj.scout_count;
        playerVO.troops_killed = obj.troops_killed;
        playerVO.troops_lost = obj.troops_lost;
        playerVO.troops_healed = obj.troops_healed;
        playerVO.traps_detroyed = obj.traps_detroyed;
        playerVO.traps_lost = obj.traps_lost;
        playerVO.monsters_killed = obj.monsters_killed;
        playerVO.vip_exp = obj.vip_exp;
        playerVO.vip_continu_day = obj.vip_continu_day;
        playerVO.states = obj.states;//首次状态
        playerVO.currentViewPoint = obj.view_point;
        playerVO.last_view_update_time = obj.last_view_update_time;
        playerVO.equip_max_slot = obj.equip_max_slot;

        // The facade calls handlers at once, so these notifications are sent only after every
        // field is written, letting handlers read the new values.
        this.SendNotification(new DefaultNotication("resource_change"));
        this.SendNotification(new DefaultNotication("init_player_status"));

        // A stored value of 0 is read as not yet initialised, so the first seed after registration
        // never schedules the stamina push or posts to the leaderboard.
        if (staminaNow != 0 && playerVO.stamina != staminaNow)
        {
            PushNotificationProxy.Instance.AddStaminaFinishedTimerNotification();
        }

        if (levelNow != 0 && playerVO.level != levelNow)
        {
            AccountProxy.Instance.PostingScoretoLeaderboard();
        }

        // Runs on every seed, whether or not anything changed.
        MapFogProxy.Instance.UpdateExploerPoint();
        // Overwrites any ban end time set earlier by SeedBan.
        Instance.banEndtime = obj.forbid_chat_endtime;
    }

    public void SeedResource(ApiResourceVO player_source)
    {
        // A null payload changes nothing and sends no notification.
        if (player_source == null)
        {
            return;
        }

        diffFood = player_source.food - playerVO.food;
        diffWood = player_source.wood - playerVO.wood;
        diffStone = player_source.stone - playerVO.stone;
        diffOre = player_source.ore - playerVO.ore;
        diffGold = player_source.gold - playerVO.gold;
        diffSilver = player_source.silver - playerVO.silver;

        // This payload carries no power, so diffPower is cleared; diffExp is left as it was.
        diffPower = 0;

        playerVO.food = player_source.food;
        playerVO.wood = player_source.wood;
        playerVO.stone = player_source.stone;
        playerVO.ore = player_source.ore;
        playerVO.gold = player_source.gold;
        playerVO.silver = player_source.silver;

        this.SendNotification(new DefaultNotication("resource_change"));
    }

    public void SeedConfig(ApiPlayerConfig player_config)
    {
        if (player_config == null)
        {
            // A null config is ignored, with no fields changed and no notification sent.
            return;
        }

        // Kept so the join check further down can see whether the player had no alliance before
        // this update.
        long allianceIDNow = playerVO.allianceID;

        // Must run before playerVO.level is replaced, since playerLevelup stores the current level
        // when nothing is saved yet.
        PlayerProxy.Instance.playerLevelup(player_config.level);
        // Config carries no resources, so the resource diffs are cleared; power 1200 becoming 1500
        // gives diffPower 300.
        diffFood = 0;
        diffWood = 0;
        diffStone = 0;
        diffOre = 0;
        diffGold = 0;
        diffSilver = 0;
        diffPower = player_config.power - playerVO.power;
        diffExp = player_config.exp - playerVO.totalExp;
        // Captured after playerLevelup but before the fields are overwritten.
        int vipLevelNow = playerVO.vip;
        int staminaNow = playerVO.stamina;
        int levelNow = playerVO.level;
        
        playerVO.id = player_config.id;
        playerVO.name = player_config.name;
        playerVO.avatar = player_config.avatar;
        playerVO.totalExp = player_config.exp;
        playerVO.stamina = player_config.stamina;
        playerVO.power = player_config.power;
        playerVO.vip = player_config.vip_level;
        playerVO.level = player_config.level;
        playerVO.status = player_config.status;
        playerVO.monsterLevel = player_config.monster_level;
        playerVO.skillPointNormal = player_config.hero_skill_point;
        playerVO.skillPointMonster = player_config.hero_monster_point;
        playerVO.staminaTime = player_config.stamina_update;
        playerVO.allianceID  = player_config.alliance_id;
        playerVO.alliancePos = player_config.alliance_pos;
        playerVO.loyalty = player_config.clan_point;
        playerVO.fte_step = player_config.fte_step;
        playerVO.vip_exp = player_config.vip_exp;
        playerVO.vip_continu_day = player_config.vip_continu_day;
        playerVO.states = player_config.states;
        playerVO.currentViewPoint = player_config.view_point;
        playerVO.last_view_update_time = player_config.last_view_update_time; 
        playerVO.equip_max_slot = player_config.equip_max_slot;

        this.SendNotification(new DefaultNotication("player_status_change"));

        // Fires only when the player goes from no alliance (0 or below) into one, not when moving
        // between alliances.
        if (allianceIDNow <= 0 && playerVO.allianceID > 0)
        {
            //update all player's alliance when player join an alliance
            NetProxy.Instance.OnGetAllianceInfo(playerVO.allianceID);
        }
        
        // The toast is shown only when a nonzero VIP level changes, so the first config after
        // registration stays silent.
        if (vipLevelNow != 0 && player_config.vip_level != vipLevelNow)
        {
            ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.vip.vip_levelup"), "common_tanhao");
        }
        
        if (staminaNow != 0 && playerVO.stamina != staminaNow)
        {
            PushNotificationProxy.Instance.AddStaminaFinishedTimerNotification();
        }
        
        if (levelNow != 0 && playerVO.level != levelNow)
        {
            AccountProxy.Instance.PostingScoretoLeaderboard();
        }

        MapFogProxy.Instance.UpdateExploerPoint();
    }
}
