/*
 * Drives the map view's show and hide transitions, a live resource counter for one selected cell,
 * and a few timed helpers, mostly by handing work to hexLayer. ShowMap and HideMap each run an
 * iTween value tween named "CameraScale" between cameraScale and 1.0, and tweenUpdate passes every
 * step to hexLayer.TweenScale. When the hide tween completes, the city is switched back on, map
 * data is cleared and the stored callBack runs. UpdateResourcesCount stores resCell and, while
 * troops are on that cell, re-tweens the shown amount every second, sending each value as a menu
 * title notification.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;

[RegisterAttribute(typeof(MapMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class Map : MonoBehaviour
{
    public InMapUI mapUI;
    public HexLayer hexLayer;
    public CityCamera mapCamera;
    /// <summary>
    /// Small end of the show/hide tweens: showing runs 0.2 up to 1.0 and hiding runs 1.0 down to
    /// 0.2, each over 0.3 seconds.
    /// </summary>
    float cameraScale = 0.2f;
    bool isPopFteMapInfo;
    Action callBack;
    WelveLia.MapCellVO resCell;
    /// <summary>
    /// Last amount the resource counter showed; 0 means no previous value, so the next
    /// TweenResource starts from the current amount instead of counting up from zero.
    /// </summary>
    int lastLeftRes;

    public void ShowMap(int localX, int localY, int kid, bool isScale, bool isTween = false, bool fromUI = false )
    {
        WelveLia.MapCellVO mapcell = new WelveLia.MapCellVO(localX, localY, kid);
        if (isScale)
        { 
            // Snaps the layer to the small scale before recentering, so the tween below grows from
            // there.
            hexLayer.Scale(cameraScale, false);
        }
        // The cell object is built only to turn localX, localY and kid into world coordinates.
        hexLayer.RecenterMap(mapcell.worldx, mapcell.worldy, isTween);
        if (isScale)
        {
            iTween.ValueTo(this.gameObject, iTween.Hash(
                "name", "CameraScale",
                "from", cameraScale,
                "to", 1.0f,
                "time", 0.3f,
                "easetype", iTween.EaseType.linear,
                "onupdate", "tweenUpdate",
                "oncomplete", "tweenShowFinished"));
            GKScreen.Instance.HideTrans();
        }
        isPopFteMapInfo = false;
        TutorialProxy proxy = Facade.Instance.RetrieveProxy("Tutorial") as TutorialProxy;
        if (PlayerProxy.Instance.FTEComplete && proxy.CurrentTask == null && fromUI)
        {
        }
    }

    void ResetPop()
    {
        if (IsInvoking("popmapinfo"))
        {
            CancelInvoke("popmapinfo");
        }
        // Cancelling first keeps a single 15-second repeat, so each click while isPopFteMapInfo is
        // set restarts the countdown instead of adding another timer.
        InvokeRepeating("popmapinfo", 15f, 15f);
    }

    void popmapinfo()
    {
        if (NoOtherMenu)
        {
        }
    }

    private string firstEnterMapKey
    {
        get
        {
            return PlayerProxy.Instance.playerId + "_mapinfo";
        }
    }

    public void Update()
    {
        if (Input.GetMouseButtonDown(0) && isPopFteMapInfo)
        {
            ResetPop();
        }
    }

    bool NoOtherMenu
    {
        get 
        {
            // True only when the menu list is hidden and the frame has no open windows.
            return !MainGame.Instance.currentMenuList.Visible && !MainGame.Instance.frame.HaveOpenWindows;
        }
    }

    public void HideMap(Action callBack)
    {
        // Kept for tweenHideFinished, which calls it without a null check once the shrink ends, so
        // callers must pass a delegate.
        this.callBack = callBack;
        iTween.ValueTo(this.gameObject, iTween.Hash(
        "name", "CameraScale",
        "from", 1.0f,
        "to", cameraScale,
        "time", 0.3f,
        "easetype", iTween.EaseType.linear,
        "onupdate", "tweenUpdate",
        "oncomplete", "tweenHideFinished"));
        // Hiding also stops the repeating timer that ResetPop started.
        GKScreen.Instance.ShowTrans();
        if (IsInvoking("popmapinfo"))
        {
            CancelInvoke("popmapinfo");
        }
    }

    /// <summary>
    /// The argument is the interpolated scale between cameraScale and 1.0, not elapsed time.
    /// </summary>
    void tweenUpdate(float dt)
    {
        hexLayer.TweenScale(dt);
    }

    void tweenShowFinished()
    {
        hexLayer.TweenScale(1.0f);
        Facade.Instance.SendNotification(new CloudNotication("hide_cloud", null));
    }

    void tweenHideFinished()
    {
        hexLayer.Hide();
        // Deactivating this map object runs OnDisable, which stops the water effect; map data is
        // cleared before callBack runs.
        MainGame.Instance.city.gameObject.SetActive(true);
        MainGame.Instance.map.gameObject.SetActive(false);
        MapProxy.Instance.MapVO.Clear();
        callBack();
    }

    public void UpdateMapData(List<WelveLia.MapCellVO> updataList)
    {
        hexLayer.UpdateMapData(updataList); 
    }

    public void UpdateMapFogData()
    {
    }


    public void FollowMarchLine(MarchLine marchline)
    {
        hexLayer.FollowMarchLine(marchline);
    }

    public void StopFollowMarchLine()
    {
        hexLayer.StopFollowMarchLine();
    }

    public void UpdateResourcesCount(WelveLia.MapCellVO mapcell)
    {
       // TweenResource and UpdateResource read resCell on every tick.
       this.resCell = mapcell;
       UpdateResource(resCell.extraInfo.leftRes);
       // The current amount is shown at once, then any running counter is stopped, which also
       // resets lastLeftRes to 0.
       StopUpdateResourceCount();
       // The counter animates only while troops are on the cell; each repeat tweens over one
       // second, the same as the repeat interval.
       if (mapcell.extraInfo.troops != null && mapcell.extraInfo.troops.Count > 0)
       {
           TweenResource();
           InvokeRepeating("TweenResource", 0, 1.0f);
       }
    }

    public void StopUpdateResourceCount()
    {
        lastLeftRes = 0;
        if (IsInvoking("TweenResource"))
        {
            // iTween.Stop halts every tween on this object, including a CameraScale tween if one
            // is still running.
            iTween.Stop(gameObject);
            CancelInvoke("TweenResource");
        }
    }
    
    void TweenResource()
    {

        // A negative leftRes ends the counter.
        if (resCell.extraInfo.leftRes >= 0)
        {
            if (lastLeftRes == 0)
            {
                lastLeftRes = resCell.extraInfo.leftRes;
            }
            System.Collections.Hashtable hash = new System.Collections.Hashtable();
            // Example: lastLeftRes 1200 and leftRes 1150 tween 1200 down to 1150 over one second
            // and pass the intermediate values to onupdate; lastLeftRes then becomes 1150, so the
            // next tick continues from there.
            hash["from"] = lastLeftRes;
            hash["to"] = resCell.extraInfo.leftRes;
            hash["time"] = 1.0f;
            hash["easetype"] = iTween.EaseType.linear;
            hash["looptype"] = iTween.LoopType.none;
            hash["onupdate"] = "onupdate";
            hash["onupdatetarget"] = this.gameObject;
            iTween.ValueTo(this.gameObject, hash);
            lastLeftRes = resCell.extraInfo.leftRes;
        }
        else
        { 
            StopUpdateResourceCount();
        }
    }

    void onupdate(int d)
    {
        UpdateResource(d);
    }

    void UpdateResource(int d)
    {
        List<string> list = new List<string>();
        // The first title line is the cell's local coordinates; the second is the amount as
        // formatted by FormatWithComma.
        list.Add(String.Format("X: {0},Y:{1}", resCell.localX, resCell.localY));
        list.Add(d.FormatWithComma());
        Facade.Instance.SendNotification(new UpdateMenuListTitleNotification(list));
    }
    public void OnEnable()
    {
        hexLayer.waterManager.play();
    }

    public void OnDisable()
    {
        hexLayer.waterManager.stop();
    }

    public void OnDestroy()
    {
        // Stops pool filling if the map is destroyed before the pool is full.
        if (IsInvoking("initMonsterPoolRepeat"))
        {
            CancelInvoke("initMonsterPoolRepeat");
        }
    }

    /// <summary>
    /// Adds one pool entry every 0.05 seconds until isInitMonsterPoolFull reports full, spreading
    /// the work over time; a pool that is already full starts nothing.
    /// </summary>
    public void initMonsterPool()
    {
        if (MonsterProxy.Instance.isInitMonsterPoolFull())
        {
            return;
        }
        if (IsInvoking("initMonsterPoolRepeat"))
        {
            CancelInvoke("initMonsterPoolRepeat");
        }
        InvokeRepeating("initMonsterPoolRepeat", 0, 0.05f);
    }

    protected void initMonsterPoolRepeat()
    {
        MonsterProxy.Instance.initMonsterPoolOneByOne();
        if (MonsterProxy.Instance.isInitMonsterPoolFull())
        {
            CancelInvoke(@"initMonsterPoolRepeat");
        }
    }

    public Vector3 convert3D2NGUIPosition(Vector3 icoPos)
    {
        var cam = hexLayer.curCamera;
        // The point is projected to the screen through the hex layer camera, z is set to 0, and it
        // is unprojected with the UI camera, which gives a UI-space position at that camera's own
        // plane.
        var ScreenPos = cam.WorldToScreenPoint(icoPos);
        ScreenPos.z = 0;
        ScreenPos = UICamera.mainCamera.ScreenToWorldPoint(ScreenPos);
        return ScreenPos;
    }

    void OnMenuListCompleteShowMessage()
    {
        if (OnMenuListCompleteShow != null)
        {
            OnMenuListCompleteShow(this, EventArgs.Empty);
        }
    }

    public event EventHandler OnMenuListCompleteShow;

    public void Refresh()
    {
        hexLayer.Refresh();
    }

    public void Explore(int x, int y, int r, Action callback = null, float delay = 0f)
    {
        hexLayer.Explore(x, y, r, callback, delay);
    }


        public void collectDropItems(int[][] drops)
    {
        StartCoroutine(delayCollectDropItems(drops));
    }

    IEnumerator delayCollectDropItems(int[][] drops)
    {
        // An empty array shows nothing; otherwise the toast comes after 5 seconds and names only
        // drops[0] (item at [0], count at [1]), while every drop is passed to MapProxy.
        if (drops.Length > 0)
        {
            yield return new WaitForSeconds(5f);
            Dictionary<String, object> args = new Dictionary<string, object>();
            args["items"] = ItemProxy.Instance.getItemName(drops[0][0]);
            args["num"] = drops[0][1];
            ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.drop.dropped", args), "ico_drop_item");
            MapProxy.Instance.collectDropItems(drops);
        }
    }
}
