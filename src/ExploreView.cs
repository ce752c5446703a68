/*
 * Builds the dialog for exploring one fogged map cell: it shows the explore-point cost of that
 * cell, the explore duration, and a bar with current and maximum points that refreshes every
 * second. ExploreViewMediator calls UpdateData with the cell, which starts the refresh timer. The
 * view raises OnExploreHandler only when the player has enough points or the add-points button is
 * hidden. Otherwise it pulses the add button. Adding points goes through QuickWindow, whose
 * callback refreshes the bar.
 */
using System;
using SELSAVIO;
using SELSAVIO.I18N;
using UnityEngine;

[RequireComponent(typeof(__RegisterMediator))]
[SELSAVIO.MVC.Register(typeof(ExploreViewMediator))]
[ContentID("explore_view")]
public class ExploreView : GKContent
{
    public UILabel lblDesc;
    public UILabel lblExplorePoint;
    public UILabel lblDuration;
    public UILabel lblExplore;
    public UILabel lblSwitchDesc;
    public UIToggle cbxSwitch;
    public UILabel lblSlider;
    public UIProgressBar uislider;
    public UIButton btnAddPoint;

    private WelveLia.MapCellVO vo;

    /// <summary>
    /// Explore-point cost of the current cell, read once in UpdateData and compared with
    /// MapFogProxy.CurrentPoint in OnExplore.
    /// </summary>
    private int needPoint;

    private TweenScale addAnimationTS;
    /// <summary>
    /// Set when a pulse starts and cleared only by OnAddAnimationFinished, so repeated clicks don't
    /// restart a running tween.
    /// </summary>
    private bool isAnimationPlaying;

    /// <summary>
    /// Raised from OnExplore when the point check passes; the mediator subscribes to it to hide the
    /// window and start exploring.
    /// </summary>
    public event Action OnExploreHandler;

    public void Awake()
    {
        lblDesc.text = I18n.T("exploremap.view.desc");
        lblExplore.text = I18n.T("common.explore");
        lblSwitchDesc.text = I18n.T("common.nopopagain");
        // The "don't show again" toggle stays hidden, and OnChangeSwitch does nothing.
        cbxSwitch.gameObject.SetActive(false);
    }

    public void UpdateData(WelveLia.MapCellVO vo)
    {
        this.vo = vo;
        int cityX = CityProxy.Instance.City.xCoord;
        int cityY = CityProxy.Instance.City.yCoord;

        needPoint = MapFogProxy.Instance.NeedPoint(vo.localX, vo.localY);

        UpdatePoint();
        lblDuration.text = "[242217]" + I18n.T("common.duration") + ": [0C629E]"
                           + Formatter.FormatTime(GDSManager.Instance.viewPointsGDS.Find(v => v.TYPE == "Explore").ENDING, false);
        UpdatePoints();

        // Cancelling first keeps a second UpdateData call from stacking another one-second timer
        // on the view.
        if (IsInvoking("UpdatePoints")) CancelInvoke("UpdatePoints");
        InvokeRepeating("UpdatePoints", 0, 1);
    }

    private void UpdatePoints()
    {
        int currentPoint = MapFogProxy.Instance.CurrentPoint;
        int maxPoint = MapFogProxy.Instance.MaxPoint;
        // Ratio of current to maximum points, so 3 of 5 points fills the bar to 0.6.
        uislider.value = (float) currentPoint / MapFogProxy.Instance.MaxPoint;
        if (MapFogProxy.Instance.LeftTime > 0)
        {
            lblSlider.text = I18n.T("common.expoint") + ": " + currentPoint + "/" + maxPoint + "    "
                             + Formatter.FormatTime(MapFogProxy.Instance.LeftTime, false);
        }
        else
        {
            lblSlider.text = I18n.T("common.expoint") +": " + currentPoint + "/" + maxPoint;
        }


        // The add button shows only while points are below the maximum; at the maximum the quick
        // add-item window is also closed.
        btnAddPoint.gameObject.SetActive(currentPoint < maxPoint);

        if (currentPoint >= maxPoint)
        {
            QuickWindow.instance.Hide();
        }
    }

    private string PointDesc
    {
        get
        {
            // Yields a colour tag followed by the cost as a negative number, so a cost of 2 reads
            // "[9D1E00]-2".
            return string.Format("{0}-{1}", "[9D1E00]", needPoint);
        }
    }

    private void UpdatePoint()
    {
        lblExplorePoint.text = "[242217]" + I18n.T("common.expoint.cost") + ": " + PointDesc;
    }

    public void OnChangeSwitch()
    {

    }

    public void OnExplore()
    {
        // If points are short and the player can still add more, the button is pulsed instead of
        // exploring.
        if (needPoint > MapFogProxy.Instance.CurrentPoint && btnAddPoint.gameObject.activeInHierarchy)
        {
            playAddAnimation();
        }
        else if (OnExploreHandler != null)
        {
            OnExploreHandler();
        }
    }

    public void onClickAddExplorePoints()
    {
        //侦察点道具
        QuickWindow.instance.Show("getanduse_item_content", ItemProxy.Instance.getAddExplorePointItemData(()=> 
        {
			// The callback may fire after this view has been destroyed, so Unity's
			// destroyed-object checks guard the refresh.
			if(this != null)
			if (gameObject != null)
			UpdatePoints();
		}, ()=> MapFogProxy.Instance.CurrentPoint >= MapFogProxy.Instance.MaxPoint
        ));
    }
    
    private void playAddAnimation()
    {
        // A hidden button or a pulse that is still running makes this a no-op.
        if (!btnAddPoint.gameObject.activeSelf || isAnimationPlaying) return;
        isAnimationPlaying = true;
        if (addAnimationTS == null)
        {
            // The tween sits on the button or one of its parents and is looked up once, then
            // cached.
            addAnimationTS = btnAddPoint.GetComponentInParent<TweenScale>();
        }
        if (addAnimationTS != null)
        {
            addAnimationTS.ResetToBeginning();
            addAnimationTS.PlayForward();
        }
    }

    public void OnAddAnimationFinished()
    {
        // Re-arms playAddAnimation; if this is never called, no later pulse will play.
        isAnimationPlaying = false;
    }
}
