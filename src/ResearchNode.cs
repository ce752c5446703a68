/*
 * A single research tile showing the icon, level text, grade badge and state-dependent colors.
 * Callers drive it through set, which records the level and reloads identity data only when the ID
 * changes. set then asks ResearchProxy for the lock state and recolors the tile. The icon's render
 * callback reads that same state on every draw to gray or restore the texture. PlayEffect and
 * StopEffect add and remove a worker progress circle over the icon, and clicks are forwarded to
 * parent objects.
 */
using UnityEngine;
using WelveLia;

public class ResearchNode : MonoBehaviour
{
    private static readonly Color COLOR_NORMAL = new Color(143 / 255f, 175 / 255f, 193 / 255f);
    /// <summary>
    /// Locked level text uses the normal colors, so a locked tile differs only through the gray
    /// backgrounds and the gray grade sprite.
    /// </summary>
    private static readonly Color COLOR_LOCK = COLOR_NORMAL;                   
    private static readonly Color COLOR_BLOCK = new Color(255 / 255f, 104 / 255f, 21 / 255f);
    private static readonly Color COLOR_MAXLEVEL = new Color(255 / 255f, 248 / 255f, 67 / 255f);

    private static readonly Color COLOR_EFFECT_NORMAL = new Color(7 / 255f, 27 / 255f, 39 / 255f);
    private static readonly Color COLOR_EFFECT_LOCK = COLOR_EFFECT_NORMAL;                 
    private static readonly Color COLOR_EFFECT_BLOCK = new Color(6 / 255f, 27 / 255f, 18 / 255f);
    private static readonly Color COLOR_EFFECT_MAXLEVEL = new Color(100 / 255f, 97 / 255f, 76 / 255f);    

    public UITexture ico;
    public UISprite grade;
    public UILabel level;
    public Worker worker;
	public UILabel name;

    public string ID { get; set; }
    public int Level { get; set; }
    public int Type { get; set; }
    public int researchState { get; set; }
    public int maxLevel { get; set; }

    private UISprite icoBG;
    private UISprite levelBG;
    private WorkerCircle workerCircle = null;
    /// <summary>
    /// When false, all state-based tinting is skipped and the tile draws in normal colors.
    /// </summary>
    private bool isChangeColor = true;
	/// <summary>
	/// Each background is the first UISprite found on or beneath the icon and level widgets.
	/// </summary>
	public void Awake()
    {
        icoBG = ico.GetComponentInChildren<UISprite>();
        levelBG = level.GetComponentInChildren<UISprite>();

    }

    public void set(string id, int level, int type, bool isCondition = false, bool isChangeColor = true)
    {
        // The callback is assigned only when it differs, so repeated set calls keep one handler.
        if (ico != null && ico.onRender != new UIDrawCall.OnRenderCallback(HandleOnRenderCallback))
        {
            ico.onRender = new UIDrawCall.OnRenderCallback(HandleOnRenderCallback);
        }
        Level = level;
        // Type, max level, icon and name reload only for a new ID. For the same ID only the level
        // and state change.
        if (ID != id)
        {     
			ID = id;
            Type = type;
            maxLevel = ResearchProxy.Instance.getResearchMaxLevel(ID);
            // The icon is reloaded only when the GameObject's name differs from the research id.
            if (this != null && gameObject != null && gameObject.name != ID)
            {
                setIco();
            }
            if (name != null)
            {
                name.text = ResearchProxy.Instance.getResearchName(ID);
                //BoardView用的名稱特效
                name.color = new Color(0.9647f, 0.945f, 0.8705f);
                name.effectColor = new Color(0.0392f, 0, 0);
            }
        }
        this.isChangeColor = isChangeColor;
        // State is recomputed on every call from the new ID and level.
        researchState = ResearchProxy.Instance.researchState(ID, Level);

        // Both paths update the level text and the grade colors.
        if (isLock())
        {
            setLockResearch(isCondition);
        }
        else
        {
            setGrade();
            setLevel(isCondition);
        }
    }

    public void PlayEffect(Worker worker)
    {
        // The circle is built once from Resources and reused until StopEffect destroys it.
        if (workerCircle == null)
        {
            WorkerCircle pre = Resources.Load<WorkerCircle>("Prefabs/UI/Widget/WorkerCircle");
            workerCircle = Instantiate<WorkerCircle>(pre);
            workerCircle.transform.parent = transform;
            workerCircle.transform.Reset();
            workerCircle.transform.localPosition = Vector3.zero;
            workerCircle.transform.FindChild("in").gameObject.SetActive(false);
            workerCircle.transform.FindChild("out").gameObject.SetActive(false);
            workerCircle.circle.spriteName = "common_effect_squre";
            // The effect frame is sized to match the icon.
            workerCircle.circle.width = ico.width;
            workerCircle.circle.height = ico.height;
            workerCircle.isRevert = true;
        }
        workerCircle.gameObject.SetActive(true);
        workerCircle.SetWorker(worker);
    }

    public void StopEffect()
    {
        if (workerCircle != null)
        {
            workerCircle.gameObject.SetActive(false);
            // Destroyed rather than hidden, so the next PlayEffect builds a new circle.
            Destroy(workerCircle.gameObject);
            workerCircle = null;
        }
    }

    private void setLockResearch(bool isCondition)
    {
        setLevel(isCondition);
        setGrade();
    }

    private void setIco()
    {

		if (ico == null) {
			
			return;
			
		}
        // Uses Level as already updated by set, so the icon matches the current level.
        ResearchVO vo = ResearchProxy.Instance.getResearchVO(ID, Level);
        ico.mainTexture = ResearchProxy.Instance.loadIcoTexture(vo);
    }

    private void setLevel(bool isCondition)
    {
        if (level == null)
        { 
            return;
        }

		// Condition mode shows only the level, such as "3". Otherwise it shows level over max,
		// such as "3/10".
		if (isCondition)
		{
			level.text = string.Format("{0}", Level);
		}
		else
		{

			level.text = string.Format("{0}/{1}", Level, maxLevel);
		}
    }

    public void OnResearchClick()
    {
        // Any parent component with an onResearchNodeClick method receives this tile.
        SendMessageUpwards("onResearchNodeClick", this);
    }

    private void HandleOnRenderCallback(Material mat)
    {
        if (!isChangeColor)
        {
            ImageEffect.TurnNormal(ico);
            return;
        }

        // Shaders with an _isGray property get 0 when locked and 1 otherwise. Other materials fall
        // back to the ImageEffect helpers.
        if (mat.HasProperty("_isGray"))
        {
            mat.SetInt("_isGray", isLock() ? 0 : 1);
        }
        else if (isLock())
        {
            ImageEffect.TurnGray(ico);
        }
        else
        {
            ImageEffect.TurnNormal(ico);
        }
    }

    private void setGrade()
    {
        // Without a grade sprite, this method changes no colors at all.
        if (grade == null)
        {
            return;
        }

        if (!isChangeColor)
        {
            icoBG.color = Color.white;
            levelBG.color = Color.white;
        }
        else if (isLock())
        {
            icoBG.color = Color.gray;
            levelBG.color = Color.gray;
        }
        else
        {
            icoBG.color = Color.white;
            levelBG.color = Color.white;
        }

        // Label color priority is lock, then block, then max level, then normal.
        if (!isChangeColor)
        {
            level.color = COLOR_NORMAL;
            level.effectColor = COLOR_EFFECT_NORMAL;
        }
        else if (isLock())
        {
            level.color = COLOR_LOCK;
            level.effectColor = COLOR_EFFECT_LOCK;
        }
        else if (isBLock())
        {
            level.color = COLOR_BLOCK;
            level.effectColor = COLOR_EFFECT_BLOCK;
        }
        else if (isMaxlevel())
        {
            level.color = COLOR_MAXLEVEL;
            level.effectColor = COLOR_EFFECT_MAXLEVEL;
        }
        else
        {
            level.color = COLOR_NORMAL;
            level.effectColor = COLOR_EFFECT_NORMAL;
        }


        // The grade is looked up from the level-1 data name, whatever the current level.
        ResearchVO vo = ResearchProxy.Instance.getResearchVO(ID, 1);
        if (vo != null)
        {
            int _grade = SkillProxy.Instance.getGrade(vo.ResearchGDS.NAME);
            if (_grade > 0)
            {
                grade.gameObject.SetActive(true);
                // Grade 3 gives "level3", or "level3_gray" for a locked tile with color changes
                // on.
                grade.spriteName = string.Format("level{0}", _grade);
                if (isLock() && isChangeColor)
                    grade.spriteName += "_gray";
            }
            else
            {
                grade.gameObject.SetActive(false);
            }
        }
        else
        {
            grade.gameObject.SetActive(false);
        }
    }

    private bool isLock()
    {
        return researchState == ResearchProxy.RESEARCHSTATE_LOCK;
    }

    private bool isBLock()
    {
        return researchState == ResearchProxy.RESEARCHSTATE_BLOCK;
    }

    private bool isNormal()
    {
        return researchState == ResearchProxy.RESEARCHSTATE_NORMAL;
    }

    private bool isMaxlevel()
    {
        // Only an exact match counts as max here.
        return Level == maxLevel;
    }
}
