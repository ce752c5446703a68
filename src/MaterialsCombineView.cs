/*
 * Shows a combine panel for one material type, with one grid cell per quality, four input slots
 * and the item that combining produces. The selected cell index i maps to quality i+1, and most
 * lookups go through curItemVO. OnCombine passes the selected item's id to CombineHandler.
 * PlayCombineSucessStepEffect disables the combine and back buttons and plays the slot tweens, and
 * ResetState clears the slots after 0.72 s. When StepEffectFinish is called, it runs
 * RefreshHandler, and RestoreState re-enables the buttons 0.5 s later.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using System.Collections.Generic;
using I18N = SELSAVIO.I18N;

[RequireComponent(typeof(__RegisterMediator))]
[RegisterAttribute( typeof(MaterialsCombineViewMediator) )]
[ContentID("equip_materials_combine_content")]
public class MaterialsCombineView : GKContent {
    public UIButton combineButton;
    public UILabel notEnough;
    public UILabel lblCombine;

    public UILabel lblTargetName;

    public UITexture targetIco;
    public UITexture targetQuality;

    public GameObject targetEffect;
    public GameObject pointEffect;
    public GameObject successEffect;

    public UITexture[] cellIco;
    public UITexture[] cellBg;

    public MaterialsCombineGridCell[] gridcells;


    /// <summary>
    /// Index i is expected to hold quality i+1. curQuality and curItemVO depend on that ordering.
    /// </summary>
    List<WelveLia.ItemVO> materialList;

    /// <summary>
    /// Called with the id of the item at the selected quality. The mediator turns this into the
    /// network combine request.
    /// </summary>
    public System.Action<int> CombineHandler;
    public System.Action RefreshHandler;

    public UIHelpContent helpContent;
    public UIButton lblHelp;

    void Awake()
    {
        lblCombine.text = I18N.I18n.T("common.equipment.combine");
        notEnough.text = I18N.I18n.T("equipment.material_not_enough");

        InitHelpContent();
    }

    /// <summary>
    /// Starts at 0, so the first clickGridCell call only deselects cell 0 before selecting the
    /// requested cell.
    /// </summary>
    private int curIndex = 0; 
    
    public void InitHelpContent()
    {
        // Replaces the prefab reference with a clone parented under this view. Later Show and Hide
        // calls act on that instance.
        helpContent = GameObject.Instantiate(helpContent) as UIHelpContent;
        helpContent.transform.parent = transform;
        helpContent.transform.Reset();
        helpContent.transform.localPosition = new Vector3(300, -190, 0);

        helpContent.Hide();

        // The close callback brings the help button back, reversing what OnClickHelp hides.
        helpContent.SetAttr(I18N.I18n.T("dialogs.materialcombine.title"), I18N.I18n.T("storage.combine.help.helpcontent"), () =>
        {
            lblHelp.gameObject.SetActive(true);
            helpContent.Hide();
        });
    }

    /// <summary>
    /// index is a grid cell index, not a quality; the mediator passes quality - 1.
    /// </summary>
    public void InitUI(List<WelveLia.ItemVO> itemList, int index = 0)
    {
        materialList = itemList;
        // The cells must hold data before clickGridCell, because it reads curItemVO.
        RefreshGridCells();
                
        clickGridCell(index);
    }

    public void OnCombine()
    {
        if(CombineHandler != null)
        {
            WelveLia.ItemVO itemvo = materialList.Find(f => f.quality == curQuality);
            CombineHandler(itemvo.id);
        }
    }

    public void UpdateData(List<WelveLia.ItemVO> itemList)
    {
        // curIndex is kept, so after a refresh the same quality stays selected, now with its new
        // count.
        materialList = itemList;

        RefreshGridCells();
        RefreshMaterials();
    }

    private void RefreshMaterials()
    {

        WelveLia.ItemVO itemvo = curItemVO;

        // A combine needs four of the selected quality. With count 2, slots 0 and 1 show the item,
        // slots 2 and 3 are cleared, and the button gives way to the "not enough" label.
        int maxCount = 4;
        int num = 0;
        if(itemvo.count < maxCount)
        {
            num = itemvo.count;
            combineButton.gameObject.SetActive(false);
            notEnough.gameObject.SetActive(true);
            SwitchAnimation(false);
        }
        else
        {
            combineButton.gameObject.SetActive(true);
            notEnough.gameObject.SetActive(false);
            num = maxCount;
            SwitchAnimation(true);
        }

        // The target preview comes from ComposeID and its quality, not from the selected material
        // itself.
        targetIco.mainTexture = ItemProxy.Instance.loadIcoTexture(itemvo.ComposeID);
        targetQuality.mainTexture = ItemProxy.Instance.loadIcoBGTexture(itemvo.ComposeID);
        targetQuality.color = Utils.getQualityColor(itemvo.GetComposeItemQuality);
        lblTargetName.text = itemvo.MaterialTypeName;
        
        int i = 0;
        for (i = 0; i < num; i++)
        {
            cellIco[i].mainTexture = ItemProxy.Instance.loadIcoTexture(itemvo);
            cellBg[i].mainTexture = ItemProxy.Instance.loadIcoBGTexture(itemvo);
            cellBg[i].color = Utils.getQualityColor(itemvo.getIcoQuality());
        }

        // Continues from where the first loop stopped, clearing the remaining slots up to four.
        for (; i < maxCount; i++)
        {
            cellIco[i].mainTexture = null;
            cellBg[i].mainTexture = null;
        }
     
    }

    void RefreshGridCells()
    {
        for (int i = 0; i < materialList.Count; i++)
        {
            gridcells[i].SetData(materialList[i]);
        }
     
    }

    public void clickGridCell(int index)
    {
        // Deselects the old cell before selecting the new one. When index equals curIndex, the
        // cell ends up selected.
        gridcells[curIndex].SetSelect(false);
        gridcells[index].SetSelect(true);

        curIndex = index;

        RefreshMaterials();
    }

    int curQuality
    {
        get
        {
            // Cell index 0 gives quality 1, and index 2 gives quality 3.
            return curIndex + 1;
        }
    }

    public WelveLia.ItemVO curItemVO
    {
        get
        {
            // Returns the first item with that quality, or null if there is none.
            return materialList.Find(f => f.quality == curQuality);
        }
    }

    void SwitchAnimation(bool isOpen)
    {
        if (isOpen)
        {
            targetEffect.gameObject.SetActive(true);
            pointEffect.gameObject.SetActive(true);
        }
        else
        {
            targetEffect.gameObject.SetActive(false);
            pointEffect.gameObject.SetActive(false);
        }
    }

    public void PlayAddNumEffect()
    {
        // Plays on the next cell down, which holds the next quality up: the one a combine
        // produces.
        gridcells[curIndex + 1].PlayEffect();
    }

    public void PlayCombineSucessStepEffect()
    {
        Utils.disabledButton(combineButton);
        Utils.disabledButton(window.head.backButton);
        // Clears the slot icons 0.72 s after the tweens start. The tweens are reset first, so
        // repeated combines replay from the start.
        Invoke("ResetState", 0.72f);
        foreach (UITexture tex in cellIco)
        {
            TweenPosition tp = tex.GetComponent<TweenPosition>();
            TweenScale ts = tex.GetComponent<TweenScale>();
            tp.ResetToBeginning();
            tp.PlayForward();
            ts.ResetToBeginning();
            ts.PlayForward();
        }
    }

    private void ResetState()
    {
        // Drops any other ResetState still scheduled, so extra pending calls cannot clear slots
        // later.
        if (IsInvoking("ResetState"))
        {
            CancelInvoke("ResetState");
        }
        foreach (UITexture tex in cellIco)
        {
            tex.mainTexture = null;
        }
    }

    public void StepEffectFinish()
    {
        // In the mediator this reloads the materials and turns on successEffect, which
        // RestoreState later turns off.
        if (RefreshHandler != null)
        {
            RefreshHandler();

        }
        Invoke("RestoreState", 0.5f);
    }

    private void RestoreState()
    {
        if (IsInvoking("RestoreState"))
        {
            CancelInvoke("RestoreState");
        }
        Utils.enabledButton(combineButton);
        Utils.enabledButton(window.head.backButton);
        successEffect.gameObject.SetActive(false);
    }

    public void OnClickMaterialCell(GameObject btn)
    {

    }

    public void OnClickHelp()
    {
        lblHelp.gameObject.SetActive(false);
        helpContent.Show();
    }
}
