/*
 * Connects the material combine view to the game's proxies and notifications. OnRegister and
 * OnRemove add and remove the view's CombineHandler and RefreshHandler. OnCreate receives the
 * clicked ItemVO and shows all six qualities of its material type, with its own quality selected.
 * A combine sends a network request, and the "material_combine_update" notification then starts
 * the view's step effect. When the view later calls RefreshHandler, the list is rebuilt, and the
 * success and count effects play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using I18N = SELSAVIO.I18N;

public class MaterialsCombineViewMediator : GKContentMediator
{
	public const string NAME = "MaterialsCombineViewMediator";

	public MaterialsCombineViewMediator(object viewComponent ) : base( NAME, viewComponent ){
	}

	public override void OnRegister(){
		base.OnRegister();
        // Each += here has a matching -= in OnRemove, so a re-registered mediator does not receive
        // every callback twice.
        combineView.CombineHandler += OnCombine;
        combineView.RefreshHandler += OnRefresh;
    }
	
	public override void OnRemove (){
		base.OnRemove ();
        combineView.CombineHandler -= OnCombine;
        combineView.RefreshHandler -= OnRefresh;
	}

    void OnCombine(int itemID)
    {
        NetProxy.Instance.OnMaterialCombine(itemID, new NetIndicatorVO()
        {
            trigger = combineView.gameObject,
            POS = INDICATOR_POS.DIALOG,
            mutexArray = new GameObject[] { combineView.combineButton.gameObject }
        });
    }

    void OnRefresh()
    {
        SoundManager.Instance.PlaySound("building_levelup");
        // The type comes from the selected item. The data is updated before PlayAddNumEffect so
        // the cells already show the new counts.
        combineView.UpdateData(GetMaterials(combineView.curItemVO.materialType));
        combineView.successEffect.gameObject.SetActive(true);
        combineView.PlayAddNumEffect();
    }

	protected override void OnCreate (object data){
        SetTitle(I18N.I18n.T("common.equipment.combine"));

        WelveLia.ItemVO itemvo = (WelveLia.ItemVO)data;
        // Converts quality to a grid index: quality 3 selects cell 2.
        combineView.InitUI(GetMaterials(itemvo.materialType), itemvo.quality - 1);

	}

    List<WelveLia.ItemVO> GetMaterials(int type)
    {
        List<WelveLia.ItemVO> rst = new List<WelveLia.ItemVO>(6);

        // This may return null; owned materials are then empty, and the list below consists only
        // of placeholders.
        Dictionary<int, WelveLia.ItemVO> materials = ItemProxy.Instance.GetMaterilasByType(type);

        if(materials != null)
        {
            foreach(var m in materials)
            {
                rst.Add(m.Value);
            }
        }

        // Ensures ids type*10+1 through type*10+6 all exist. For type 5, ids 51 to 56 are checked,
        // and a missing 53 is added as new ItemVO(53, 0).
        for(int i = 1; i <= 6; i++)
        {
            int entryID = type * 10 + i;
            if (rst.Find(f => f.id == entryID) == null)
            {
                rst.Add(new WelveLia.ItemVO(entryID, 0));
            }
        }

        // Sorts ascending by quality so that index i matches quality i+1, as the view's curQuality
        // expects.
        rst.Sort((x, y) => { return x.quality - y.quality; });

        return rst;
    }

    public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, System.Action<INotification>>()
        {
            {"material_combine_update",(arg)=>{
                // Only starts the animation. The data reload happens later, through the view's
                // RefreshHandler.
                combineView.PlayCombineSucessStepEffect();
            }}

        };
    }

    public MaterialsCombineView combineView
    {
        get
        {
            return ViewComponent as MaterialsCombineView;
        }
    }
}
