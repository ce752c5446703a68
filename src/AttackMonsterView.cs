/*
 * Runs the dialog for attacking a map monster or fog tower. initData fills in the hero and monster
 * details, builds the reward list shown through the inherited list view, narrows that list when it
 * has fewer than five entries, and starts a refresh that repeats every second. Each refresh
 * updates the stamina, the attack-streak labels and the max-attack cost, and sets the flags that
 * the two attack handlers check before asking NetProxy to create a march. setAttackMonsterInfo
 * decides whether the attack controls or an error panel are shown. The repeating refresh keeps
 * running until clearInvoks cancels it.
 */
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;
using System;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using WelveLia;

[ContentIDAttribute("attackmonsterview_content")]
[SELSAVIO.MVC.Register(typeof(AttackMonsterViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class AttackMonsterView : BaseListView
{
    public UITexture heroAvatarTex;
    public Transform monsterAvatar;
    public UITexture tower;
    public UILabel heroNameLabel;
    public UILabel monsterNameLabel;
    public UILabel heroLevelLabel;
    public UILabel monsterLevelLabel;
    public UIProgressBar stamina_progress;
    public UILabel stamina_label;
    public UIProgressBar monster_hp_progress;
    public UILabel monster_hp_label;
    public UILabel dropLabel;
    public UILabel sttackStreakLabel0;
    public UILabel sttackStreakLabel1;
    public UILabel sttackStreakLabel2;
    public UILabel sttackStreakLabel3;
    public UILabel heroMarchtimeLabel;
    public UILabel heroMarchTimeboostLabel;
    public UILabel heroMarchTimeboostValueLabel;
    public UILabel attackonceLabel;
    public UILabel maxattackLabel;
    public UISprite onceContainer;
    public UILabel attackonceValue;
    public UISprite icoOnce;
    public UISprite maxContainer;
    public UILabel maxattackValue;
    public UISprite icoMax;
    public UISprite listviewBGSprite;
    public UIButton addstamina_btn;
    public UIButton attackonceBtn;
    public UIButton maxattackBtn;
    public GameObject error_info;
    public UILabel errorInfoLabel;
    public UIButton researchButton;
    public UILabel lblReaearch;
    public GameObject indictor;

    /// <summary>
    /// Set by initData and read by the timer and the button handlers, so initData must run before
    /// any of those callbacks.
    /// </summary>
    private MapCellVO cell;
    private MonsterVO monster;
    /// <summary>
    /// Both flags are recomputed on every refresh tick by setButtonStamina and stay false until its
    /// first run.
    /// </summary>
    private bool cantAttackonce;
    private bool cantMaxattack;
    /// <summary>
    /// The stamina cost of one attack on the current monster, set in initData and used as the
    /// divisor in setButtonStamina.
    /// </summary>
    private int staminaCost;
    /// <summary>
    /// The remaining stamina time seen on the last tick; setStamina compares against it so the
    /// full-stamina notification fires only on a change.
    /// </summary>
    private int preStaminaTime;
    /// <summary>
    /// These three hold the list's designed layout, captured on the first initData; a zero clip
    /// region means nothing has been captured yet.
    /// </summary>
    Vector4 clipRegion = Vector4.zero;
    Vector3 clipPosition = Vector3.zero;
    int bgWidth = 0;
    public int avatar { get; set; }

    /// <summary>
    /// Gives the reward list an empty list before any initData call adds to it.
    /// </summary>
    public void Awake()
    {
        base.Awake();
        datas = new List<WelveLiaVO>();
    }

    public override void initUI()
    {
        base.initUI();
        // The static texts are set only once, because OnCreate calls initUI on every opening of
        // the dialog.
        if (!isInitUI)
        {
            isInitUI = true;
            dropLabel.text = I18n.T("chance.drop");
            lblReaearch.text = I18n.T("common.research");
            attackonceLabel.text = I18n.T("attack.once");
            maxattackLabel.text = I18n.T("max.attack");
        }
    }

    public void initData(MapCellVO cell, MonsterVO monster)
    {
        this.cell = cell;
        this.monster = monster;

		avatar = PlayerProxy.Instance.Avatar;
        PlayerProxy.Instance.loadHeroAvatar(PlayerProxy.Instance.Avatar, this, indictor , heroAvatarTex, null, "hero_monster");
		heroNameLabel.text = PlayerProxy.Instance.Name;

        setHeroLevle(PlayerProxy.Instance.Level);

		GameObject avatarAnimation= null;
        // Any avatar left under monsterAvatar from an earlier opening is removed so it isn't shown
        // for the wrong monster.
        while (monsterAvatar.childCount > 0)
        {
            DestroyImmediate(monsterAvatar.GetChild(0).gameObject);
        }
        // A fog tower shows a fixed tower texture, while a monster shows an instance of its
        // animator prefab parented under monsterAvatar.
        if (cell.IsFogTower)
        {
            tower.gameObject.SetActive(true);
            tower.mainTexture = MonsterProxy.Instance.loadFogTowerTexture(0);
        }
        else
        {
		    avatarAnimation = MonsterProxy.Instance.loadAvatarAnimator(monster.avatar);
		    if (avatarAnimation != null)
		    {
			    avatarAnimation = Instantiate(avatarAnimation) as GameObject;
			    avatarAnimation.transform.parent = monsterAvatar;
                // The sprite is moved to the "UI" layer, and the instance's local transform is
                // reset and then turned -90° about X.
                avatarAnimation.GetComponentInChildren<SpriteRenderer>().gameObject.layer = LayerMask.NameToLayer("UI");
                avatarAnimation.transform.Reset();
                avatarAnimation.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
		    }
		    else
		    {
			    // When no animator prefab exists, the avatar area is left empty.
			    while (monsterAvatar.childCount > 0)
			    {
				    DestroyImmediate(monsterAvatar.GetChild(0).gameObject);
			    }
		    }
            tower.gameObject.SetActive(false);
        }

		monsterNameLabel.text = monster.name;
        monsterLevelLabel.text = string.Format(I18n.T("common.level.value"), monster.level);
        // Current HP comes from the cell's live info and maximum HP from the monster definition.
        setMonsterHP(this.cell.extraInfo.hp, monster.maxHP);

        // A monster lists its item drops, parsed from a JSON int array; ids that have no item
        // definition are skipped. A fog tower instead lists each cost entry as a resource with its
        // amount.
        if (!this.monster.isFogTower)
        {
            int[] itemDrop = JsonReader.Deserialize<int[]>(monster.itemDrop);
            foreach (int id in itemDrop)
            {
                ItemVO item = ItemProxy.Instance.getGdsItemVO(id);
                if (item != null)
                {
                    datas.Add(new AttackMonsterItemVo
                    {
                        ico = item.getIcoPath(),
                        type = RewardTypeConstants.ITEM,
                        count = 0
                    });
                }
            }
        }
        else
        {
            foreach (KeyValuePair<CostConstants, int> kvp in monster.cost)
            {
                object[] obs = Utils.getRewardParseData(2, (int)kvp.Key);
                datas.Add(new AttackMonsterItemVo
                {
                    ico = (string)obs[0],
                    type = RewardTypeConstants.RESOURCE,
                    count = kvp.Value
                });
            }

        }

        // The designed clip region, position and background width are captured only on first use,
        // so later openings can restore them after a narrower list shrank the panel.
        if (clipRegion == Vector4.zero)
        {
            clipRegion = listView.dragPanel.panel.baseClipRegion;
            clipPosition = listView.transform.localPosition;
            bgWidth = listviewBGSprite.width;
        }

        int count = datas.Count;

        // With fewer than five entries the list may be narrower than its panel. For example, with
        // cellWidth 100 and 3 entries the width is 300; against a 500-wide clip the list moves
        // right by (500-300)/2 = 100, and its clip becomes 300 wide with x 150, so the entries sit
        // centred where the full list was.
        if (count < 5)
        {
            Vector4 region = listView.dragPanel.panel.baseClipRegion;
            float width = count * listView.cellWidth;
            // If the entries fill the designed width anyway, the designed layout is restored
            // instead.
            if (width >= clipRegion.z)
            {
                listView.transform.localPosition = clipPosition;
                listView.dragPanel.panel.baseClipRegion = clipRegion;
                // The drag collider is kept the same size as the clip so that touches match the
                // visible area.
                BoxCollider collider = listView.GetComponent<BoxCollider>();
                collider.center = new Vector3(clipRegion.z * 0.5f, clipRegion.y, 0f);
                collider.size = new Vector3(clipRegion.z, clipRegion.w, 1f);
            }
            else
            {
                float x = width * 0.5f;
                Vector3 position = listView.transform.localPosition;
                position.x += (region.z - width) * 0.5f;
                listView.transform.localPosition = position;
                listView.dragPanel.panel.baseClipRegion = new Vector4(x, region.y, width, region.w);
                BoxCollider collider = listView.GetComponent<BoxCollider>();
                collider.center = new Vector3(x, region.y, 0f);
                collider.size = new Vector3(width, region.w, 1f);
            }

            listviewBGSprite.width = Convert.ToInt32(width);
        }
        else
        {
            // Five or more entries always use the designed clip, position, collider and background
            // width.
            listView.transform.localPosition = clipPosition;
            listView.dragPanel.panel.baseClipRegion = clipRegion;
            BoxCollider collider = listView.GetComponent<BoxCollider>();
            collider.center = new Vector3(clipRegion.z * 0.5f, clipRegion.y, 0f);
            collider.size = new Vector3(clipRegion.z, clipRegion.w, 1f);
            listviewBGSprite.width = bgWidth;
        }

        heroMarchtimeLabel.text = Formatter.FormatTime(getMarchTime(), false);
        // Boost percent = buff × 100 / base speed; for example, buff 20 with base 200 gives
        // "+10%". The boost labels are blanked when there is no positive boost.
        float pre = PlayerProxy.Instance.HeroMarchSpeedBuff * 100f / PlayerProxy.Instance.getGDSHeroMarchSpeed();
         if(pre > 0)
        {
            heroMarchTimeboostLabel.text = I18n.T("common.boost") + ": ";
            heroMarchTimeboostValueLabel.text = "+" + pre + "%";
        }
        else
        {
            heroMarchTimeboostLabel.text = string.Empty;
            heroMarchTimeboostValueLabel.text = string.Empty;
        }


        // Converts the monster's stamina cost value through MonsterProxy into the per-attack cost
        // used by the labels and the flags.
        staminaCost = MonsterProxy.Instance.getStaminaCost(monster.staminaCost);

        attackonceValue.text = staminaCost.FormatWithComma();
        Utils.ConnectLabelAndIco(onceContainer.width, icoOnce, attackonceValue, 5);

        setAttackMonsterInfo();
        listView.ReloadData();

        // The guard stops a reopened dialog from starting a second repeating refresh; the first
        // call runs with no delay.
        if (!IsInvoking("setTimeChanged"))
        {
            InvokeRepeating("setTimeChanged", 0, 1);
        }
    }

    public override ViewListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        AttackMonsterItem item = base.ItemForRowAtIndexPath(listView, index) as AttackMonsterItem;
        // The cast requires every datas entry to be an AttackMonsterItemVo, which initData
        // guarantees.
        item.initData(datas[index] as AttackMonsterItemVo);
        return item;
    }

    void setTimeChanged()
    {
        setStamina(PlayerProxy.Instance.CurrentStamina, PlayerProxy.Instance.TotalStamina, PlayerProxy.Instance.StaminaLeftTime);
        setHeroAttackStreak();
        setButtonStamina();
    }

    void setStamina(int currentStamina, int totalStamina, int staminaTime)
    {
        // A totalStamina of zero would make this fraction non-finite.
        stamina_progress.value = (float)currentStamina / (float)totalStamina;
        string d = I18n.T("common.stamina") + " {0}/{1}";
        var value = string.Format(d, currentStamina.FormatWithComma(), totalStamina.FormatWithComma());
        // While stamina is refilling, the remaining time is appended. At zero, "stamina_full" is
        // sent only if the previous tick differed: a tick of 1 followed by 0 sends it, 0 followed
        // by 0 does not. The first tick does not send it either, because preStaminaTime starts at
        // 0.
        if (staminaTime > 0)
        {
            value += "  " + Formatter.FormatTime(staminaTime, false);
        }
        else if (preStaminaTime != staminaTime)
        {
            Facade.Instance.SendNotification(new DefaultNotication("stamina_full"));
        }
        preStaminaTime = staminaTime;
        stamina_label.text = value;
        // The add-stamina button appears only while stamina is below maximum.
        addstamina_btn.gameObject.SetActive(currentStamina < totalStamina);
    }

    void setHeroAttackStreak()
    {
        int attackTime = MonsterProxy.Instance.getHeroAttackStreakLeftTime(cell.extraInfo.attackTime);
        if (!sttackStreakLabel0.gameObject.activeSelf)
        {
            sttackStreakLabel0.gameObject.SetActive(true);
        }
        int value = MonsterProxy.Instance.getHeroAttackStreakValue(cell.extraInfo.streakLevel);
        Dictionary<string, object> d = new Dictionary<string, object>();
        d.Add("level", cell.extraInfo.streakLevel);
        sttackStreakLabel0.text = I18n.T("attack.monster.streak_level", d) + " ";
        sttackStreakLabel1.text = value + "%";
        sttackStreakLabel2.text = I18n.T("attack.monster.streak_ending") + " ";
        sttackStreakLabel3.text = Formatter.FormatTime(attackTime, false);

        // The four labels are placed one after another by their rendered widths, with an extra 24
        // after the percent label. For example, widths 120, 40 and 90 put labels 1, 2 and 3 at x
        // 120, 184 and 274.
        float startX = sttackStreakLabel0.width;
        Vector3 temp = sttackStreakLabel1.transform.localPosition;
        temp.x = startX;
        sttackStreakLabel1.transform.localPosition = temp;

        temp = sttackStreakLabel2.transform.localPosition;
        startX += sttackStreakLabel1.width + 24;
        temp.x = startX;
        sttackStreakLabel2.transform.localPosition = temp;

        temp = sttackStreakLabel3.transform.localPosition;
        startX += sttackStreakLabel2.width;
        temp.x = startX;
        sttackStreakLabel3.transform.localPosition = temp;
    }

    public void setAttackMonsterInfo()
    {
        // A null from getMarchWork counts as busy. Otherwise a march worker with sub_type 1 aimed
        // at object type 3 counts as busy; if there is none, or it is finished, a sub_type 2
        // worker with last_march_type 1 aimed at type 3 is checked instead, and only an unfinished
        // one counts.
        Worker work = getMarchWork();
        bool isDoing = work == null;
        if (!isDoing)
        {
            var workers = CityProxy.Instance.GetWorkers(WorkerType.MARCH);
            work = workers.Find((w) => w.sub_type == 1 && w.marchWorker.target_objtype == 3);
            if (work == null || work.IsFinish)
            {
                work = workers.Find((w) => w.sub_type == 2 && w.marchWorker.last_march_type == 1 && w.marchWorker.target_objtype == 3);
            }
            isDoing = work != null && !work.IsFinish;
        }
        // Being busy takes priority over the research check and shows no research button. The
        // mediator calls this method again whenever a worker finishes or is cancelled.
        if (isDoing)
        {
            errorInfoLabel.text = I18n.T("attack.monster.onlyone");
            showAttackMonsterOne();
        }
        else if (!ResearchProxy.Instance.checkMatchAttackMonster(this.monster.level) && !monster.isFogTower) // 需要研究xxx
        {
            string d = Utils.getDoubleQuotationMarks(ResearchProxy.Instance.getResearchAbilitiesName(this.monster.level));
            errorInfoLabel.text = string.Format(I18n.T("attack.monster.level.notenough"), d);
            showAttackMonsterOne(true);
        }
        else
        {
            showAttackButton();
        }
    }

    void setButtonStamina()
    {
        int totalStamina = PlayerProxy.Instance.CurrentStamina;
        // The max attack uses as many whole attacks as stamina allows, but never fewer than two.
        // For example, stamina 95 at cost 10 shows 90, while stamina 15 shows 20, and
        // cantMaxattack is then true because 15 < 20 (the shift doubles the cost).
        int one = totalStamina / staminaCost;
        if (one < 2)
        {
            one = 2;
        }
        maxattackValue.text = (one * staminaCost).FormatWithComma();
        Utils.ConnectLabelAndIco(maxContainer.width, icoMax, maxattackValue, 5);
        cantAttackonce = totalStamina < staminaCost;
        cantMaxattack = totalStamina < staminaCost << 1;
    }

    public void setMonsterHP(int currentHP, int totalHP)
    {
        // For example, 750 of 1000 gives 0.75 and a label of "75.0%".
        monster_hp_progress.value = (float)currentHP / (float)totalHP;
        monster_hp_label.text = string.Format("{0:N1}", (monster_hp_progress.value * 100)) + "%";
    }

    public void setHeroLevle(int level)
    {
        heroLevelLabel.text = string.Format(I18n.T("common.level.value"), level);
    }

    /// <summary>
    /// Shows the error panel and hides the group that holds the march time and attack controls;
    /// showAttackButton reverses both.
    /// </summary>
    public void showAttackMonsterOne(bool isShowResearch = false)
    {
        error_info.SetActive(true);
        researchButton.gameObject.SetActive(isShowResearch);
        heroMarchtimeLabel.transform.parent.gameObject.SetActive(false);
    }

    public void showAttackButton()
    {
        error_info.gameObject.SetActive(false);
        heroMarchtimeLabel.transform.parent.gameObject.SetActive(true);
    }

    public void onClickAddStamina()
    {
        Debug.Log("-----onClickAddStamina");
		QuickWindow.instance.Show("getanduse_item_content",ItemProxy.Instance.getAddStaminaItemData());
    }

    // 按下攻击1次
    public void onClickAttackOnce()
    {
        if (!AllianceProxy.Instance.isJoinAlliance() && !monster.isFogTower)
        {
            GKFrameManager.Instance.Hide(window.id);
            Utils.PressAllianceButton(false);
        }
        else if (cantAttackonce)
        {
			playAddAnimation ();
        }
        else
        {
            Worker work = getMarchWork();
            if (work != null)
            {
                NetProxy.Instance.OnCreateMarch(work, MarchSubType.ATTACK, getMarchLineVO(), cell, new Dictionary<int, int>(), 0, 0, null, 0, 0L, 0);
                GKFrameManager.Instance.Hide("attackmonsterview_dialog");
            }
        }
    }

    // 按下攻击n次
    public void onClickMaxAttack()
    {
        if (!AllianceProxy.Instance.isJoinAlliance() && !monster.isFogTower)
        {
            GKFrameManager.Instance.Hide(window.id);
            Utils.PressAllianceButton(false);
        }
        else if (cantMaxattack)
        {
			playAddAnimation ();
        }
        else
        {
            Worker work = getMarchWork();
            if (work != null)
            {
                NetProxy.Instance.OnCreateMarch(work, MarchSubType.ATTACK, getMarchLineVO(), cell, new Dictionary<int, int>(), 0, 1, null, 0, 0L, 0);
                GKFrameManager.Instance.Hide("attackmonsterview_dialog");
            }
        }
    }

    /// <summary>
    /// The dialog closes first. With no college building a notice is shown; otherwise the scene
    /// switches to the city, moves to the building's slot, and opens the research dialog from the
    /// move's callback.
    /// </summary>
    public void onClickResearch()
    {
        GKFrameManager.Instance.Hide("attackmonsterview_dialog");
        BuildingVO building = CityProxy.Instance.City.FindCollegeBuilding();
        if (building == null)
        {
            GKAlert.Show(I18n.T("attack.research.level"), string.Empty, ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
        }
        else
        {
           SceneProxy.Instance.ChangeScene(SceneState.CITY, false);
           Facade.Instance.SendNotification(new MoveSlotNotication(building.slot, 1, ()=>
           {
                GKFrameManager.Instance.Show("researchabilitiesview_dialog", "researchabilitiesview_content", null, "popwindow");
           }));
        }
    }

    MarchLineVO getMarchLineVO()
    {
        MarchLineVO march = new MarchLineVO();
        MapCoord city = new MapCoord(CityProxy.Instance.City.xCoord, CityProxy.Instance.City.yCoord);
        MapCoord cell = new MapCoord(this.cell.localX, this.cell.localY);
        // FindPath must return at least three points, which are used as the start, the corner and
        // the end of the march line.
        List<MapCoord> result = MapVO.FindPath(city, cell);
        march.startX = result[0].x;
        march.startY = result[0].y;
        march.cornerX = result[1].x;
        march.cornerY = result[1].y;
        march.endX = result[2].x;
        march.endY = result[2].y;
        march.avatar = PlayerProxy.Instance.Avatar;
        return march;
    }

    int getMarchTime()
    {
        // March time comes from the distance between the player's city and this cell combined with
        // the hero's march speed.
        int distance = cell.Distance(CityProxy.Instance.City.xCoord, CityProxy.Instance.City.yCoord);
        return MarchLineVO.MarchTime(distance, PlayerProxy.Instance.HeroMarchSpeed);
    }

    public Worker getMarchWork()
    {
        return new Worker();
    }

    /// <summary>
    /// CancelInvoke with no arguments stops every pending Invoke on this behaviour, including the
    /// repeating refresh; the mediator calls this on removal.
    /// </summary>
    public void clearInvoks()
    {
        CancelInvoke();
    }

	/// <summary>
	/// Blocks restarts while the pulse is running; OnAddAnimationFinished clears it.
	/// </summary>
	bool isAnimationPlaying = false;
    // 播放堆叠动画
    void playAddAnimation()
    {
        // Nothing plays while the add-stamina button is hidden. The TweenScale is found once, on
        // the button or one of its parents, and then cached.
        if (!addstamina_btn.gameObject.activeSelf || isAnimationPlaying)
        {
            return;
        }

        isAnimationPlaying = true;

        if (addAnimationTS == null)
        {
            addAnimationTS = addstamina_btn.GetComponentInParent<TweenScale>();
        }
        if (addAnimationTS != null)
        {
            addAnimationTS.ResetToBeginning();
            addAnimationTS.PlayForward();
        }
	}

	TweenScale addAnimationTS;
	public void OnAddAnimationFinished()
	{
        isAnimationPlaying = false;
	}
}
