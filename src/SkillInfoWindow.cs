/*
 * Fills the skill info popup for the node the skill tree last stored as currentNode. A locked
 * skill shows its prerequisite skills as cloned SkillNodes spread evenly around the prefab's
 * position. An unlocked skill shows its current and next effect values, with progress bars for
 * percentage effects, and a learn button enabled only if the player has points of the skill's
 * type. A learn click goes to the server, and a "player_skill_change" notification reaches
 * playerSkillChange, which rebuilds everything.
 */
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using System;
using System.Collections.Generic;
using UnityEngine;
using WelveLia;

[ContentIDAttribute("skillinfo_window_content")]
[Register(typeof(SkillInfoWindowMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class SkillInfoWindow : GKContent
{
	protected const string KEY_REQCONDITION = "required.skill";
	protected const string KEY_THISRANK = "this.rank";
	protected const string KEY_NEXTRANK = "next.rank";
	protected const string KEY_RESEARCH = "common.learn";
	
	public UILabel skillDescLabel;
	public UILabel requirementLabel;
	public UILabel researchLabel;
	public UILabel thisRankLabel;
	public UILabel nextRankLabel;
	
	public UIProgressBar thisRankProgress;
	public UIProgressBar nextRankProgress;
	
	public UIButton researchButton;
	
	public UILabel maxlevelLabel;
	
	public SkillNode mainSkill;
	public SkillNode reqSkillPrefab;
	
	public GameObject infoGO;
	public GameObject requirementGO;
	public GameObject skillChangeAnimation;
	
	/// <summary>
	/// Clones of reqSkillPrefab owned by this window; clearRequirement destroys them before a
	/// rebuild and on destroy.
	/// </summary>
	private List<SkillNode> reqSkills;

	/// <summary>
	/// Stays null when the skill is locked or already at max level.
	/// </summary>
	private SkillVO nextSkillVO;
	private SkillTreeView skillTreeView;

	/// <summary>
	/// Original label colour, restored whenever the learn button is enabled.
	/// </summary>
	private Color resButtonTextColor;
	
	public void initData(SkillTreeView skillTreeView)
	{
		// Kept so playerSkillChange can rebuild the view later without new arguments.
		this.skillTreeView = skillTreeView;
		
		// main skill node.
		SkillNode currentSkillNode = skillTreeView.currentNode;
		
		requirementLabel.text = I18n.T(KEY_REQCONDITION);
		resButtonTextColor = researchLabel.color;
		
		mainSkill.set(currentSkillNode.ID, currentSkillNode.Level, false);
		
		nextSkillVO = null;

		SkillVO currentSkillVO = SkillProxy.Instance.getSkillVO(currentSkillNode.ID, currentSkillNode.Level);
		skillDescLabel.text = currentSkillVO.desc;

		// is max level.
		bool isMaxLevel = mainSkill.Level >= currentSkillNode.maxLevel;

		if (currentSkillNode.isSkillLock) {// skill lock.
			infoGO.SetActive(false);
			requirementGO.SetActive(true);
			
			// Created on the first locked display; later calls destroy the old clones instead, so
			// they never pile up.
			if (reqSkills == null) {
				reqSkills = new List<SkillNode>();
			} else {
				clearRequirement();
			}
			
			if (currentSkillVO.reqSkill1 != 0) {
				reqSkills.Add(InstantiateSkillNode(currentSkillVO, 1));
			}
			
			if (currentSkillVO.reqSkill2 != 0) {
				reqSkills.Add(InstantiateSkillNode(currentSkillVO, 2));
			}
			
			int reqSkillCount = reqSkills.Count;
			if (reqSkillCount > 0) {
				// Spacing of 120 keeps the group centred on the prefab's x. Two nodes: x - 1×120 +
				// 60 = x - 60, then x + 60; one node stays at x; three: x - 120, x, x + 120.
				int offsetX_Req = 120;
				Vector3 lPos = reqSkillPrefab.transform.localPosition;
				lPos.x -= (reqSkillCount >> 1) * offsetX_Req;
				
				if (reqSkillCount % 2 == 0) {
					lPos.x += (offsetX_Req >> 1);
				}
				
				foreach (SkillNode node in reqSkills) {
					node.transform.localPosition = lPos;
					lPos.x += offsetX_Req;
				}
			}
			
			// The prefab is only a template and is hidden once the clones exist.
			reqSkillPrefab.gameObject.SetActive(false);

		} else {//skill unlock
			infoGO.SetActive(true);
			requirementGO.SetActive(false);

			// skill effect values.
			int effectID = 0;
			float currentValue = 0f;
			float nextValue = 0f;
			
			// At level 0 nothing is learned yet: the current value shows 0 and the next rank uses
			// the effect value of the VO at the node's current level.
			if (mainSkill.Level == 0) {
				effectID = currentSkillVO.effect1;
				nextSkillVO = currentSkillVO;
				nextValue = Mathf.Abs(nextSkillVO.effect1Value);
				currentValue = 0f;

			} else {
				effectID = currentSkillVO.effect1;
				currentValue = Mathf.Abs(currentSkillVO.effect1Value);
				
				// At max level no next-level VO is fetched, so nextValue stays 0 and nextSkillVO
				// stays null.
				if (!isMaxLevel) {
					nextSkillVO = SkillProxy.Instance.getSkillVO(mainSkill.ID, mainSkill.Level + 1);
					nextValue = Mathf.Abs(nextSkillVO.effect1Value);
				}
			}

			// Effect IDs divisible by 10 are percentages; for example 20 gives "%" and 21 gives no
			// unit.
			string unit = unitType(effectID);
			
			if (isMaxLevel) {//max skill level
				// set values.
				thisRankLabel.text = I18n.T(KEY_THISRANK) + ": " + currentValue + unit;
				if (unit == "%") {
					thisRankProgress.gameObject.SetActive(true);
					// Percentage values are mapped onto the 0 to 1 bar range; 35% sets the bar to
					// 0.35.
					thisRankProgress.value = currentValue / 100f;
				} else {
					thisRankProgress.gameObject.SetActive(false);
				}
				
				nextRankLabel.gameObject.SetActive(false);
				researchButton.gameObject.SetActive(false);
				
				maxlevelLabel.gameObject.SetActive(true);
				maxlevelLabel.text = I18n.T("common.skillmastered");
				
			} else {// not is max level.
				// set values
				thisRankLabel.text = I18n.T(KEY_THISRANK) + ": " + currentValue + unit;
				if (unit == "%") {
					thisRankProgress.gameObject.SetActive(true);
					thisRankProgress.value = currentValue / 100f;
				} else {
					thisRankProgress.gameObject.SetActive(false);
				}

				nextRankLabel.gameObject.SetActive(true);
				nextRankLabel.text = I18n.T(KEY_NEXTRANK) + ": " + nextValue + unit;
				if (unit == "%") {
					nextRankProgress.gameObject.SetActive(true);
					nextRankProgress.value = nextValue / 100f ;
				} else {
					nextRankProgress.gameObject.SetActive(false);
				}

				researchButton.gameObject.SetActive(true);
				
				maxlevelLabel.gameObject.SetActive(false);
			}
			
			// The learn button only appears below max level. Normal skills spend normal points and
			// monster skills monster points; other types leave the enabled flag as it is.
			if (researchButton.gameObject.activeSelf) {
				if (mainSkill.Type == SkillProxy.SKILLTYPE_NORMAL) {
					researchButton.enabled = PlayerProxy.Instance.skillPointNormal > 0;
				} else if (mainSkill.Type == SkillProxy.SKILLTYPE_MONSTER) {
					researchButton.enabled = PlayerProxy.Instance.skillPointMonster > 0;
				}

				// sync button collider.
				BoxCollider researchButtonBoxCollider = researchButton.GetComponent<BoxCollider>();
				// The collider follows the button's enabled flag so a disabled button also stops
				// receiving clicks.
				researchButtonBoxCollider.enabled = researchButton.enabled;
				researchButton.defaultColor = researchButton.enabled ? Color.white : Color.gray;
				researchLabel.color = researchButton.enabled ? resButtonTextColor : researchButton.defaultColor;
				researchLabel.text = I18n.T(KEY_RESEARCH);
		}
	}
	}
	
	public void OnClickResearch() {
        // Disabled while the request is pending so it cannot be sent twice; re-enabled by the
        // callback.
        Utils.disabledButton(researchButton);
		NetProxy.Instance.OnLevelUpSkill(mainSkill.ID, mainSkill.Level, delegate {
            // The window may be destroyed before the reply arrives; Unity's overloaded null check
            // then makes this test false and the button is left alone.
            if (this != null && researchButton != null) {
                Utils.enabledButton(researchButton);
            }
		});
	}
	
	private void clearRequirement() {
		if (reqSkills != null) {
			foreach (SkillNode node in reqSkills) {
				UnityEngine.Object.Destroy(node.gameObject);
			}
			reqSkills.Clear();
		}
	}

	public void OnDestroy() {
		clearRequirement();
	}
	
	
	private string unitType(int effectID) {
		return effectID % 10 == 0 ? "%" : string.Empty;
	}

	private SkillNode InstantiateSkillNode(SkillVO mainSkillVO, int i) {
		SkillNode reqSkill = UnityEngine.Object.Instantiate(reqSkillPrefab) as SkillNode;
		reqSkill.gameObject.SetActive(true);
		reqSkill.transform.parent = reqSkillPrefab.transform.parent;
		// The clone is placed under the prefab's parent; its final x is set by the centring loop
		// in initData.
		reqSkill.transform.Reset();
		
		if (i == 1) {
			// The clone is shown as a condition node, so its label shows the required level
			// without a maximum.
			reqSkill.set(mainSkillVO.reqSkill1.ToString(), mainSkillVO.reqSkill1Lv, true);
		} else if (i == 2) {
			reqSkill.set(mainSkillVO.reqSkill2.ToString(), mainSkillVO.reqSkill2Lv, true);
		}
		return reqSkill;
	}

	/// <summary>
	/// if player change skills, call me
	/// </summary>
	public void playerSkillChange()
	{
		initData(skillTreeView);
		// Re-runs the whole setup from the stored tree view, then activates the change animation
		// object.
		skillChangeAnimation.SetActive(true);
	}
}
