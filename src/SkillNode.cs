/*
 * One node in a skill tree: it shows a skill's icon, grade badge and level, and greys everything
 * out when the skill is locked at its level. set loads the skill's type and max level from
 * SkillProxy when the ID changes, then chooses the locked or unlocked display. In the unlocked
 * display the prerequisite lines light up for each requirement the player has met, and the "own"
 * line lights when all of them are met. A click sends showSkillInfoWindow up the hierarchy, where
 * SkillTreeView handles it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WelveLia;

public class SkillNode : MonoBehaviour
{
    public UITexture ico;//技能图标
    public UISprite grade;//技能等级图标
    public UILabel level;//技能的等级
    /// <summary>
    /// Lines are matched by game object name: a prerequisite skill ID, or "own" for the line into
    /// this node.
    /// </summary>
    public List<GameObject> lines;//用来绘制出需求技能（等级）和当前技能的间线(为一幅图)

    #region fields

    private UISprite icoBG;
    private UISprite levelBG;

    #endregion

    public string ID { get; set; }

    public int Level { get; set; }

    public int Type { get; set; }

    public bool isSkillLock { get; set; }

    public int maxLevel { get; set; }

    // Use this for initialization

    public void Awake()
    {
        // Icon and level backgrounds are looked up once here; setGrade greys or restores them.
        icoBG = ico.GetComponentInChildren<UISprite>();
        levelBG = level.GetComponentInChildren<UISprite>();
    }
	
	public void set(string id, int level, bool isCondition=false) { 
		
		// 监听渲染.
		if (ico.onRender != HandleOnRenderCallback) {
			ico.onRender = HandleOnRenderCallback;
		}
		
		// Icon, type and max level are reloaded only when the ID changes; a change of level alone
		// keeps them.
		if (ID != id) {
			ID = id;
			// No icon is loaded while the game object's name equals the new ID.
			if (gameObject.name != ID) {// 重新设置icon.
				setIco();
			}
			Type = SkillProxy.Instance.getSkillType(ID);
			maxLevel = SkillProxy.Instance.getSkillMaxLevel(ID);
		}
		
		//设置等级
		Level = level;
		// Lock state is checked again on every call because it depends on the level.
		isSkillLock = SkillProxy.Instance.isSkillLock(ID, Level);

		//设置连线为灰色, 线连接不同阶段的技能.
		if (isSkillLock) {
			setLockSkill(isCondition);
		} else {

			setGrade(false);
			setLevel(isCondition);
			
			foreach (GameObject go in lines) {
				go.SetActive(false);//把六条线的都置灰
			}
			
			if (lines.Count > 0) {
				SkillVO nextSkillVO = SkillProxy.Instance.getSkillVO(ID, Level);
				bool isOwn = false;
				
				string req1 = nextSkillVO.reqSkill1.ToString();
				int req1Num = nextSkillVO.reqSkill1;
				if (req1Num != 0) {
					isOwn = setLine(req1, nextSkillVO.reqSkill1Lv);
				}
				
				string req2 = nextSkillVO.reqSkill2.ToString();
				int req2Num = nextSkillVO.reqSkill2;
				if (req2Num != 0) {
					// When both prerequisites exist, both must be met for isOwn.
					isOwn = setLine(req2, nextSkillVO.reqSkill2Lv) && (req1Num == 0 || isOwn);
				}
				
				if (isOwn) {
					//点亮连线
					GameObject own = lines.Find(l=>l.name == "own");
					
					if (own != null) {
						own.SetActive(true);
					}
				}
				
			}

		}
	}
	
	private void setLockSkill(bool isCondition) {

		setLevel(isCondition);
		setGrade(true);
		
        foreach (GameObject go in lines)
        {
			go.SetActive(false);//把六条线的都置灰
		}
	}

	private void setIco() {
		SkillVO skillVO = SkillProxy.Instance.getSkillVO(ID, Level);
        ico.mainTexture = SkillProxy.Instance.loadIcoTexture(skillVO);
	}

	private void setLevel(bool isCondition) {
		if (isCondition) {
			// Condition nodes show only the required level, such as "3"; others show level over
			// max, such as "3/10".
			level.text = String.Format("{0}", Level);
		} else {
			level.text = String.Format("{0}/{1}", Level, maxLevel);
		}
	}
	
	public void OnSkillClick()
    {
        // Goes up the parent chain, where SkillTreeView.showSkillInfoWindow takes this node.
        SendMessageUpwards("showSkillInfoWindow", this);
    }
	
	private void HandleOnRenderCallback(Material mat) {
		// Shaders with an _isGray property get 0 when locked and 1 when unlocked; other materials
		// are switched through ImageEffect instead.
		if (mat.HasProperty("_isGray")) {
			mat.SetInt("_isGray", isSkillLock ? 0 : 1);
		} else if (isSkillLock) {
			ImageEffect.TurnGray(ico);
		} else {
			ImageEffect.TurnNormal(ico);
		}
	}

	private bool setLine(string skillID, int skillLv) {
		bool isOwn = false;
		
		int playerSkillLv = SkillProxy.Instance.getPlayerSkillLevel(skillID);
		if (playerSkillLv >= skillLv) {
			isOwn= true;
			
			// A met prerequisite with no line named after its ID still counts as owned.
			GameObject go = lines.Find(l=>l.name == skillID);
			if (go != null) {
				go.SetActive(true);
			}
		}
		return isOwn;
	}

	private void setGrade(bool isLock) {
		// The grade comes from the level 1 VO, so it does not change with the node's level; a
		// grade of 0 or a missing VO hides the badge.
		SkillVO skillVO = SkillProxy.Instance.getSkillVO(ID, 1);
		
		if (skillVO != null) {
			int ger = SkillProxy.Instance.getGrade(skillVO.SkillGDS.NAME);
			if (ger > 0) {
				grade.gameObject.SetActive(true);
				grade.spriteName = String.Format("level{0}",ger);
				if (isLock) {
					// Locked nodes use the grey sprite, for example "level2_gray".
					grade.spriteName = grade.spriteName + "_gray";
				}
			} else {
				grade.gameObject.SetActive(false);
			}
		} else {
			grade.gameObject.SetActive(false);
		}
		
		if (isLock) {
			icoBG.color = Color.gray;
			levelBG.color = Color.gray;
		} else {
			icoBG.color = Color.white;
			levelBG.color = Color.white;
		}

	}
}
