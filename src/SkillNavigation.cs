/*
 * Runs the skills screen as a two-tab panel: a development skill tree and a monster skill tree,
 * each instantiated from a prefab once by initData. It replaces the tab panel's own selection
 * handler with Tab_ToggleSelected, which opens the chosen tree and refreshes the shared skill
 * point label, reset button and tab titles. Each tab has a "more_points" marker that is shown
 * while the player has unspent points of that kind, then positioned and layered by
 * setSkillMorePoints. Reset opens an item window for the reset item that matches the current tab.
 */
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using System;
using UnityEngine;

[ContentIDAttribute("skill_navigation_content")]
[Register(typeof(SkillNavigationMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class SkillNavigation : GKContent
{
	public TabPanel tabPage;

	public SkillTreeViewDevelop developSkillPrefab;
	public SkillTreeViewMonster attackMonsterSkillPrefab;

    /// <summary>
    /// 0 means the development tab and 1 the monster tab, following the order the pages are added
    /// in initData.
    /// </summary>
    private int currentIndex = 0;
	private SkillTreeViewDevelop developSkillView;
	private SkillTreeViewMonster attackSkillView;
	
	public UILabel skillPointLabel;
	public UILabel resetLabel;
	/// <summary>
	/// Stops initData from building a second set of pages; cleared again in OnDestroy.
	/// </summary>
	public bool isInit;
	
	private GameObject developMorePoints;
	private GameObject monsterMorePoints;
	
	public void initData()
    {
        if (isInit)
        {
            return;
        }
        isInit = true;

		resetLabel.text = I18n.T("common.reset");

        developSkillView = UnityEngine.Object.Instantiate(developSkillPrefab) as SkillTreeViewDevelop;
		if (developSkillView != null) {
			string developID = 1.ToString();
			tabPage.AddPage(developID, getNormalSkillTitle() ,developSkillView.gameObject);
			developSkillView.gameObject.transform.Reset();
			TabButton button = tabPage.tab.GetTabById(developID);
			// Assumes each tab button has a child named "more_points"; FindChild returns null
			// otherwise and .gameObject then throws.
			developMorePoints = button.transform.FindChild("more_points").gameObject;
			setDevelopSkillTitle();
		}
		

		attackSkillView = UnityEngine.Object.Instantiate(attackMonsterSkillPrefab) as SkillTreeViewMonster;
		if (attackSkillView != null) {
			string monsterID = 2.ToString();
			tabPage.AddPage(monsterID ,getMonsterSkillTitle() ,attackSkillView.gameObject);
			attackSkillView.gameObject.transform.Reset();
			// The monster page starts hidden because the development tab is selected first.
			attackSkillView.gameObject.SetActive(false);
			TabButton button = tabPage.tab.GetTabById(monsterID);
			monsterMorePoints = button.transform.FindChild("more_points").gameObject;
			setMonsterSkillTitle();
		}
		
        tabPage.tab.setColorButtonColor(0);
		tabPage.DrawLayout();
		
		// The panel's built-in page switching is unhooked so only this handler opens pages.
		tabPage.tab.ToggleSelected -= tabPage.Tab_ToggleSelected;
		tabPage.tab.ToggleSelected += Tab_ToggleSelected;
		
		currentIndex = 0;
		setPageTitle();
		setSkillPoints();
    }
	
	public void Tab_ToggleSelected(int index, string id) {
		// Selecting the tab that is already open does nothing.
		if (currentIndex == index) {
			return;
		}
		
		currentIndex = index;
		// Tab id "1" is the development page; any other id opens the monster page.
		if (id == 1.ToString()) {
			tabPage.OpenPageAt(index, developSkillView.gameObject);
		} else {
			tabPage.OpenPageAt(index, attackSkillView.gameObject);
		}
		setSkillPoints();
		setPageTitle();
	}
	
	public void setSkillPoints() {
		string key;
		if (currentIndex == 0) {
			key = I18n.T("skill.points.value");
			skillPointLabel.text = String.Format(key, PlayerProxy.Instance.skillPointNormal.FormatWithComma());
			
			// The reset button is taken from resetLabel's parent and is enabled only if the player
			// owns at least one skill of the current tab's kind.
			UIButton button = resetLabel.transform.parent.GetComponent<UIButton>();
			if (SkillProxy.Instance.getPlayerNormalSkills().Count > 0) {
				Utils.enabledButton(button);
			} else {
				Utils.disabledButton(button);
			}
			
		} else {
			key = I18n.T("monster.skill.points.value");
			skillPointLabel.text = String.Format(key, PlayerProxy.Instance.skillPointMonster.FormatWithComma());
			
			UIButton button = resetLabel.transform.parent.GetComponent<UIButton>();
			if (SkillProxy.Instance.getPlayerMonsterSkills().Count > 0) {
				Utils.enabledButton(button);
			} else {
				Utils.disabledButton(button);
			}
		}
	}
	
	public void setPageTitle() {
		if (currentIndex == 0) {
			setDevelopSkillTitle();
		} else {
			setMonsterSkillTitle();
		}
		setSkillMorePoints();
	}

	private void setDevelopSkillTitle()
	{
		tabPage.setTitle(1.ToString(), getNormalSkillTitle());
		
		developMorePoints.SetActive(PlayerProxy.Instance.skillPointNormal > 0);
	}
	
	private void setMonsterSkillTitle() {
		tabPage.setTitle(2.ToString(), getMonsterSkillTitle());
		monsterMorePoints.SetActive(PlayerProxy.Instance.skillPointMonster > 0);
	}
	
	private void setSkillMorePoints() {
		// The marker sits 45 units left of the right edge of the tab's check sprite: a check
		// sprite at x 100 with width 150 puts it at x 205.
		if (developMorePoints.activeSelf) {
			TabButton devTab = tabPage.tab.GetTabById(1.ToString());
			UISprite devMP = developMorePoints.GetComponent<UISprite>();
			
			Vector3 localDevPos = developMorePoints.transform.localPosition;
			
			localDevPos.x = devTab.checkSprite.transform.localPosition.x + 
				devTab.checkSprite.width - 45;
			
			// On the selected tab the marker moves to y -12 and draws above the active sprite; on
			// the other tab it sits at y -19 above the check sprite.
			if (currentIndex == 0) {
				localDevPos.y = -12;
				devMP.depth = devTab.toggle.activeSprite.depth + 1;
			} else {
				localDevPos.y = -19;
				devMP.depth = devTab.checkSprite.depth + 1;
			}
			developMorePoints.transform.localPosition = localDevPos;
		}
		
		if (monsterMorePoints.activeSelf) {
			TabButton monTab = tabPage.tab.GetTabById(2.ToString());
			UISprite monMP = monsterMorePoints.GetComponent<UISprite>();
			
			Vector3 localMonPos = monsterMorePoints.transform.localPosition;
			
			localMonPos.x = monTab.checkSprite.transform.localPosition.x + 
				monTab.checkSprite.width - 45;
			
			
			if (currentIndex == 1) {
				localMonPos.y = -12;
				monMP.depth = monTab.toggle.activeSprite.depth + 1;
			} else {
				localMonPos.y = -19;
				monMP.depth = monTab.checkSprite.depth + 1;
			}
			monsterMorePoints.transform.localPosition = localMonPos;
		}
	}
	
	private string getNormalSkillTitle() {
		return I18n.T("common.development");
	}
	
	private string getMonsterSkillTitle() {
		return I18n.T("attack.monster");
	}
	
	/// <summary>
	/// 重置的点击事件
	/// </summary>
	public void onClickReset(){
		
		//有技能点才可以重置
		if((currentIndex == 0 && SkillProxy.Instance.getPlayerNormalSkills().Count > 0) || (currentIndex == 1 && SkillProxy.Instance.getPlayerMonsterSkills().Count > 0))
		{
			showResetSkillPointWindow();
		}
	}

	public void OnDestroy() {
		// Unsubscribes first so a destroyed navigation no longer receives tab events.
		tabPage.tab.ToggleSelected -= Tab_ToggleSelected;
		UnityEngine.Object.Destroy(developSkillView.gameObject);
		UnityEngine.Object.Destroy(attackSkillView.gameObject);
		developSkillView = null;
		developSkillView = null;

		// Lets a later instance run initData again.
		isInit = false;
	}
	
	public void showResetSkillPointWindow()
	{
		// The skill reset item is used on the development tab and the monster skill reset item on the monster tab.
		int id = currentIndex == 0 ? ItemProxy.ID_SKILL_RESET : ItemProxy.ID_MONSTER_SKILL_RESET;

        //貌似策划需要用获取并使用物品的窗口
        GetAndUseItemData data = new GetAndUseItemData(new int[] { id }, null, string.Empty, null, null, null, true);
        QuickWindow.instance.Show("getanduse_item_content", data);
	}
	
	/// <summary>
	/// Refreshes labels and titles, then only the tree on the current tab; the other tree picks up
	/// changes when it next loads its data.
	/// </summary>
	public void playerSkillChange()
    {
        setSkillPoints();
        setPageTitle();
        if (currentIndex == 0)
        {
            developSkillView.playerSkillChange();
        }
        else
        {
            attackSkillView.playerSkillChange();
        }
    }
}
