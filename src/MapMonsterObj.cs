/*
 * Shows a monster on a map cell. It takes a 3D model from a pool keyed by avatar and draws a name
 * plate, level, HP bar, countdown and type flag. Show stores vo, then initAddMonster loads the
 * model and fills the widgets, unless a delayed removal is pending. Removal goes through
 * ReadyRemoveMonster. When the monster's HP reaches 0, the cell is turned into a normal tile and
 * the model is returned to the pool only after MONSTER_ATTACK_TIME seconds. delayDestroyMonster
 * then loads a new model if the cell is still a monster. vo is set only in Show, so Show must run
 * before Hide, Move or SetMonsterState.
 */
using UnityEngine;
using WelveLia;

public class MapMonsterObj : MonoBehaviour, IMapBaseObj, IMoveObj
{
    /// <summary>
    /// 怪物攻击城堡时间
    /// </summary>
    public const float MONSTER_ATTACK_TIME = 3.4f;

    public UIProgressBar monsterHP;
    public UILabel monsterName;
    public UILabel monsterCountDown;
    public UILabel lblMonsterLevel;
    public UISprite flag;
    /// <summary>
    /// True from the moment a delayed destroy is scheduled until delayDestroyMonster runs. While
    /// true, initAddMonster does nothing and ReadyRemoveMonster does not destroy immediately.
    /// </summary>
    private bool isDelayRemoveMonster = false;
    private Monster monster;
    public UISprite monsterNameBg;
    public UISprite monsterHPBg;
    private UISprite monsterClock;
    /// <summary>
    /// These hold the last seen obj_id and obj_typeid. They start at 0 and are updated only in
    /// ReadyRemoveMonster, so the first removal check treats any nonzero id as a change.
    /// </summary>
    private long preMonsterID = 0;
    private int preMonsterTypeID = 0;
    /// <summary>
    /// The avatar the current model was taken under, so DestroyMonster returns it to the matching
    /// pool.
    /// </summary>
    private int preAvatar = 0;
    private const int NAME_BG_WIDTH_MIN = 24;

    protected MapCellVO vo;
    protected MonsterVO monsterVO;

    public MapMonsterObj()
    {
    }

    public void Awake()
    {
        // The HP background moves down 2 and is set to height 8. The foreground is therefore 8 − 4
        // = 4 high, which setMonsterProgress later uses to centre the bar.
        Vector3 hpPos = monsterHPBg.transform.localPosition;
        hpPos.y -= 2;
        monsterHPBg.transform.localPosition = hpPos;
        monsterHPBg.height = 8;
        monsterHP.foregroundWidget.height = monsterHPBg.height - 4;
        Vector3 timePos = monsterCountDown.transform.localPosition;
        timePos.z -= 3;
        monsterCountDown.transform.localPosition = timePos;
        monsterCountDown.color = ColorConstants.COST_WHITE_COLOR_TINT;
        monsterCountDown.effectColor = ColorConstants.COST_WHITE_COLOR_OUTLINE;
        // The clock is cached from the countdown's children, and the flag starts hidden until
        // setMonsterProgress finds a type-2 monster.
        monsterClock = monsterCountDown.GetComponentInChildren<UISprite>();
        flag.gameObject.SetActive(false);
    }

    public void Show(MapCellVO vo, int moveState = -1)
    {
        this.vo = vo;

        initAddMonster();

        // The flag is coloured only when it is active, which setMonsterProgress arranges for
        // type-2 monsters. The priority is own occupation, then same alliance, then any other.
        if (flag != null && flag.gameObject.activeInHierarchy)
        {
            if (vo.IsBySelfOccupy)
            {
                flag.spriteName = "common_green_p";
            }
            else if (vo.IsSameAlliance)
            {
                flag.spriteName = "common_blue_point";
            }
            else
            {
                flag.spriteName = "common_red_point";
            }
        }

        // initAddMonster has just shown the widgets, so a cell that is not viewable has them
        // hidden again here.
        if (!vo.IsView)
        {
            hideMonsterProgress();
        }
    }

    protected virtual void initAddMonster()
    {
        if (!isDelayRemoveMonster)
        {
            AddMonster();

            showMonsterProgress();
            setMonsterProgress();
        }
    }

    protected virtual void AddMonster()
    {
        monsterVO = MonsterProxy.Instance.getMonster(vo.obj_id, vo.obj_typeid);
        // A model whose avatar differs from the new VO is destroyed outright, not pooled. A model
        // with the same avatar is kept and reused.
        if (monster != null && monster.monsterVO != null && monster.monsterVO.avatar != monsterVO.avatar)
        {
            Destroy(monster.gameObject);
            monster = null;
        }
        // Only type 1 monsters get a 3D model, taken from the pool and parented under this object.
        if (monsterVO.type == 1 && monster == null)
        {
            preAvatar = monsterVO.avatar;
            monster = MonsterProxy.Instance.loadMonsterFromPool(preAvatar, this.transform);
            monster.monsterVO = monsterVO;
        }
    }

    private void showMonsterProgress()
    {
        // The HP bar's parent is activated too. hideMonsterProgress leaves that parent on.
        monsterHP.transform.parent.gameObject.SetActive(true);
        monsterHP.gameObject.SetActive(true);
        monsterName.gameObject.SetActive(true);
        monsterCountDown.gameObject.SetActive(true);
        lblMonsterLevel.gameObject.SetActive(true);
    }

    public virtual void setMonsterProgress()
    {

        if (vo != null && vo.obj_typeid > 0)
        {
            // This local `monster` is the MonsterVO and hides the model field of the same name for
            // the rest of the method.
            MonsterVO monster = MonsterProxy.Instance.getMonster(vo.obj_id, vo.obj_typeid);
            monsterName.text = monster.name;
            int nameW = monsterName.width;
            int flagW = 0;
            // Type 2 shows the flag and adds its width to the plate. Type 1 hides it. Any other
            // type leaves the flag as it was and adds no width.
            if (monster.type == 2)
            {
                flag.gameObject.SetActive(true);
                flagW = flag.width;
            }
            else if (monster.type == 1)
            {
                flag.gameObject.SetActive(false);
                flagW = 0;
            }
            // Without a name background, only the name and flag are updated. Layout, HP and
            // countdown are skipped.
            if (monsterNameBg == null)
            {
                return;
            }
            // A 100-wide name with no flag gives a 148-wide plate and a 128-wide HP background.
            monsterNameBg.width = flagW + nameW + 48 ;
            monsterHPBg.width = monsterNameBg.width - 20;
            lblMonsterLevel.text = monster.level.ToString();
            Vector3 nameP = monsterName.transform.localPosition;
            // With a 148-wide plate, the level label sits at the name's x minus 74 minus 5.
            float X =nameP.x-(monsterNameBg.width>>1) -5;
            nameP = lblMonsterLevel.transform.localPosition;
            nameP.x = X;
            lblMonsterLevel.transform.localPosition = nameP;

            // HP is a fraction, for example 500 / 2000 = 0.25. The multiplication by 1.0F keeps it
            // from becoming integer division.
            monsterHP.value = vo.extraInfo.hp * 1.0F / monster.maxHP;
            monsterHP.foregroundWidget.width = monsterHPBg.width - 6;
            // The bar is first placed on the background's world position, then moved left by half
            // the background width minus 3 (64 − 3 = 61 for 128) and up by half the foreground
            // height (4 >> 1 = 2). This lines up its left edge with the background.
            monsterHP.transform.position = monsterHPBg.transform.position;
            nameP = monsterHP.transform.localPosition;
            nameP.x -= (monsterHPBg.width >> 1) - 3;
            nameP.z += monsterHP.foregroundWidget.height >> 1;
            monsterHP.transform.localPosition = nameP;
            monsterCountDown.text = Formatter.FormatTime(monster.getLeftTime(vo.extraInfo.start_time, vo.extraInfo.end_time),false);

            if (monsterClock != null)
            {
                nameP = monsterClock.transform.localPosition;
                // The clock is placed at the countdown's left edge, half the label width from its
                // centre, and then hidden.
                nameP.x = -(monsterCountDown.width >> 1);
                monsterClock.transform.localPosition = nameP;
                monsterClock.gameObject.SetActive(false);
            }
            if (flag != null && flag.gameObject.activeInHierarchy)
            {
                Vector3 p1 = flag.transform.localPosition;
                // With a 148-wide plate and a 20-wide flag, the flag's x is −74 + 20 + 6 = −48.
                p1.x = -(monsterNameBg.width >> 1) + flag.width + 6;
                flag.transform.localPosition = p1;
            }
        }
    }

    protected virtual void hideMonsterProgress()
    {
        monsterHP.gameObject.SetActive(false);
        monsterName.gameObject.SetActive(false);
        monsterCountDown.gameObject.SetActive(false);
        lblMonsterLevel.gameObject.SetActive(false);
    }

    protected virtual void RemoveMoster(bool isForce)
    {
        // The removal decision is skipped when no model is loaded, but the widgets are hidden in
        // every case.
        if (monster != null)
        {
            ReadyRemoveMonster(isForce);
        }

        hideMonsterProgress();
    }

    /// <summary>
    /// Decides whether the model must go. For a monster cell that is when it died or the cell now holds
    /// a different monster. For other types it is always. isForce also removes an unchanged
    /// monster.
    /// </summary>
    protected virtual void ReadyRemoveMonster(bool isForce)
    {
        bool monsterDieOrChange = false;
        if (vo.obj_type == (int)MapTypeConstants.MONSTER)
        {
            // HP 0 counts as a death before the ids are compared, so the stored ids are not
            // updated on that path.
            if (vo.extraInfo.hp == 0)
            {
                monsterDieOrChange = true;
            }
            else if (preMonsterID != vo.obj_id || preMonsterTypeID != vo.obj_typeid)
            {
                preMonsterID = vo.obj_id;
                preMonsterTypeID = vo.obj_typeid;
                monsterDieOrChange = true;
            }
        }
        else
        {
            monsterDieOrChange = true;
        }
        //如果不是改变的情况【还是原来的怪物】那么需要判断是否需要强行销毁
        if (!monsterDieOrChange && isForce)
        {
            monsterDieOrChange = isForce;
        }
        //如果怪物死亡或者改变，那么需要销毁或者销毁之后再生产【做阻塞队列】
        if (monsterDieOrChange)
        {
            // A death turns the cell into a normal tile and restarts the timer. Repeated deaths
            // therefore leave one pending call, running MONSTER_ATTACK_TIME after the latest one.
            if (vo.obj_type == (int)MapTypeConstants.MONSTER && vo.extraInfo.hp == 0)
            {
                vo.ToNormalTile();
                isDelayRemoveMonster = true;
                if (IsInvoking("delayDestroyMonster"))
                {
                    CancelInvoke("delayDestroyMonster");
                }
                Invoke("delayDestroyMonster", MONSTER_ATTACK_TIME);
            }
            else if (!isDelayRemoveMonster)
            {
                DestroyMonster();
            }
        }
    }

    protected virtual void DestroyMonster()
    {
        // Falls back to the current VO's avatar when no avatar was recorded at load time.
        int avatar = preAvatar == 0 ? monsterVO.avatar : preAvatar;
        MonsterProxy.Instance.addMonsterToPool(avatar, monster);
        monster = null;
    }

    protected virtual void delayDestroyMonster()
    {
        DestroyMonster();
        isDelayRemoveMonster = false;
        // Whatever vo the object holds when the timer fires decides the respawn. It loads a new
        // model only if that cell is still a monster type.
        if (vo.obj_type == (int)MapTypeConstants.MONSTER)
        {
            initAddMonster();
        }
    }

    public virtual void SetMonsterState(int startX, int startY, int state)
    {
        if (monster != null)
        {
            // Forwards the cell's local coordinates together with the caller's start cell and
            // state to the model.
            monster.ShowState(startX, startY, vo.localX, vo.localY, state);
        }
    }

    /// <summary>
    /// 取消选中物件
    /// </summary>
    public void Hide()
    {
        // A non-forced removal, so an unchanged, living monster keeps its model.
        RemoveMoster(false);
    }
    public void Hide(bool isForce)
    {
        RemoveMoster(isForce);
    }

    public virtual void Move(int state, float time = .3f, float height = 10)
    {
        //moveType:0上移，1下移,2默认不移动
        if (monster == null)
        {
            return;
        }
        Vector3 pos = monster.transform.localPosition;
        if (state == 1)
        {
            monster.transform.localPosition = new Vector3(pos.x, pos.y, pos.z + height);
            monster.animator.SetTrigger("click");
        }
        else if (state == 0)
        {
            monster.transform.localPosition = new Vector3(pos.x, pos.y, pos.z - height);
        }
    }
}
