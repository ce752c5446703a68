/*
 * Shows one trap in a grid cell. SetData fills the name, count, level and icon, and marks the trap
 * trainable or locked from the city defense research level. It shows the worker circle when the
 * given worker is training this trap type. A click sends the TroopVO up the hierarchy as
 * ClickTrap.
 */
using UnityEngine;
using SELSAVIO;
using WelveLia;

public class TrapCellItem : MonoBehaviour
{
    public WorkerCircle workerCircle;
    private TroopVO _trapVO;
    private Worker worker;
    public UILabel lblTrapName;
    public UILabel lblTrapCount;
    public UILabel lblLevel;
    public UITexture icon;
    public UISprite bg;

    public void SetData(Worker worker, TroopVO data)
    {
        this.worker = worker;
        _trapVO = data;
        lblTrapCount.text = _trapVO.count.ToString();
        this.icon.mainTexture = Resources.Load<Texture2D>(ResourceManager.Instance.GetTrapIcon(_trapVO.type_id));
        this.lblTrapName.text = _trapVO.name;
        lblLevel.text = Utils.getTroopLevel(_trapVO.Level);
        checkLock();
        icon.onRender = HandleOnRenderCallback;
        if (this.worker != null && this.worker.troopWorker.t_type == data.type_id)
        {
            PlayEffect();
        }
        else
        {
            HideEffect();
        }
    }

    private void PlayEffect()
    {
        workerCircle.gameObject.SetActive(true);
        workerCircle.SetWorker(worker);
    }

    private void HideEffect()
    {
        workerCircle.gameObject.SetActive(false);
    }

    public void checkLock()
    {
        // Writes CanTrain onto the TroopVO object itself, so the detail view opened from this cell
        // reads the same flag when it picks its panels.
        if (ResearchProxy.Instance.getCityDefResearchLevel(_trapVO.unitGDS.REQ_SCIENCE.ToString()) > 0)
        {
            _trapVO.CanTrain = true;
            bg.spriteName = "common_itembg";
        }
        else
        {
            bg.spriteName = "common_itembg_purple";
            _trapVO.CanTrain = false;
        }
    }

    private void HandleOnRenderCallback(Material mat)
    {
        // Runs on every render of the icon; a material without the _isGray property is left
        // untouched.
        if (mat.HasProperty("_isGray"))
        {
            mat.SetInt("_isGray", (_trapVO.CanTrain ? 1 : 0));
        }
    }

    public void onClickTrap()
    {
        SendMessageUpwards("ClickTrap", _trapVO);
    }
}
