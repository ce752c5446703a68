/*
 * Popup listing obtained items from an ObtainViewVO. InitUI sets the title, button and effect, and
 * reloads the list, with one ObtainItem per vo.items entry reused through the list's dequeue. It
 * may also play an opening scale tween. Closing plays that tween in reverse when it was used, and
 * the window closes once the reverse finishes.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;

[ContentID("obtain_content")]
[RegisterAttribute(typeof(ObtainViewMediator))]
[RequireComponent (typeof (__RegisterMediator))]

public class ObtainView : GKContent
{
	public UIButton btnConfirm;

	public UILabel lblConfirm;

	public GKListView listView;

	//the reusuable item
	public ObtainItem itemTemplate;
    
    public UILabel lblTitle;

    public GameObject effect;
	private GKView.ObtainViewVO vo;

	private bool isReverse = false;

	private void Awake(){
		listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
		listView.numOfRows = GetTotalNum;
	}

	/// <summary>
	/// vo must not be null; GetTotalNum and ItemForRowAtIndexPath read vo.items during ReloadData.
	/// </summary>
	public void InitUI (GKView.ObtainViewVO vo) {
		this.vo = vo;
        lblTitle.text = vo.title;
		lblConfirm.text = vo.btnLabel;
		btnConfirm.gameObject.SetActive (vo.displayButton);
		effect.gameObject.SetActive (vo.hasEffect);

        this.gameObject.SetActive(true);

        listView.ReloadData();

		if (vo.playAnim) {
			PlayAnimation();
		}
	}

	void PlayAnimation () {
		// Grows the window from 0.25 to full scale over 0.15 seconds; OnFinish runs after both the
		// forward and the reverse play.
		TweenScale tweenScale = this.window.gameObject.AddComponent<TweenScale>();
		tweenScale.duration = 0.15f;
		tweenScale.from = new Vector3(0.25f, 0.25f, 0.25f);
		tweenScale.to = new Vector3(1f, 1f, 1f);
		EventDelegate onFinishedCallback = new EventDelegate();
		onFinishedCallback.target = this;
		onFinishedCallback.methodName = "OnFinish";
		tweenScale.onFinished.Add (onFinishedCallback);
	}

	public void OnClose () {
		if (!vo.playAnim) {
			window.CloseWindow();
			return;
		}
		// A close request is ignored until the opening tween has finished and set isReverse.
		if (!isReverse){
			return;
		}
		window.gameObject.GetComponent<TweenScale>().PlayReverse();
	}

	/// <summary>
	/// The first finish is the opening tween; the second is the reverse, after which the window is
	/// disposed.
	/// </summary>
	void OnFinish () {
		if (!isReverse){
			isReverse = true;
			return;
		}
		Dispose();
	}

	void Dispose () {
		Destroy (this.window.gameObject.GetComponent<TweenScale>());
		this.window.CloseWindow ();
	}

	public IListItem ItemForRowAtIndexPath (GKListView listView,int index)
	{
		ObtainItem item = listView.DequeueReusableItem (ObtainItem.TypeName) as ObtainItem;
		if (item == null) {
			item = listView.CreateNewItem (itemTemplate) as ObtainItem;
		}
		item.SetData (vo.items[index], index);
		return item;
	}

	public int GetTotalNum (GKListView listView)
	{
		return vo.items.Count;
	}

	/// <summary>
	/// The callback runs before the close begins.
	/// </summary>
	public void OnConfirm () {
		if (null != vo.callBack) {
			vo.callBack ();
		}
        OnClose();
	}
}
