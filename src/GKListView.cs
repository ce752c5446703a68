/*
 * Implements a recycling scroll list on top of a UIScrollView and its UIPanel. The caller supplies
 * numOfRows and itemForRowAtIndexPath, and optionally heightForRowAtIndexPath, then calls
 * ReloadData. ReloadData computes scroll bounds, finds the first visible row (startIndex) and how
 * much of it is scrolled past (clippedItemSize), and lays out just enough items to fill the clip
 * region. Each scroll move reaches SwapItems through the scroll view's movingHandler. It
 * recomputes startIndex, pushes items that left the viewport onto per-type stacks in buffers, and
 * appends or prepends newly visible rows, which the item callback can take back with
 * DequeueReusableItem or make with CreateNewItem. itemList always holds the visible items in row
 * order starting at startIndex.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 列表视图
/// 
/// 使用：
/// 列表视图中的列表项目都存储在一个MonoBehiour中，不同的列表项目通过设置PrefabPath来确定使用本地的那一个项目模板。
/// 要设置一个列表numOfRows和itemForRowAtIndexPath必须都设置，不等行高的时候还要设置heightForRowAtIndexPath。
/// heightForRowAtIndexPath和itemForRowAtIndexPath回调在绘制和列表刷新的时候会被调用。
/// 
/// 
/// 问题：
/// 当可见的区域仅展示一个item，同时移动一个item之外的距离的时候可能会触发boundary bug，表现为列表项靠近上侧
/// 可以在列表项的SetPosition中监听检查一下position是否溢了，如果溢了在ResetPosition一下
/// </summary>
[ExecuteInEditMode]
public class GKListView : MonoBehaviour {
	///listview的行列数委托函数类型
	public delegate int NumOfRows(GKListView listView);
    ///listview的item行高列宽委托函数类型
	public delegate float ItemHeight(GKListView listView, int index);
    
	///listview的获取item的委托函数类型
	public delegate IListItem GetItem(GKListView listView, int index);

	///listview的拖动开始的回调类型
	public delegate void OnListViewDragBegin();
	
	///listview拖动结束接触回弹结束后的回调类型
	public delegate void OnListViewDragFinished();

	/// <summary>
	/// 获取列表高度委托函数
	/// ListView的高度是要计算出来的，根据动态列表项的高度
	/// 数值等于所有项的高度之和
	/// </summary>
	/// <returns>The total height.</returns>
	public delegate float GetTotalHeightHandle();
	
	/// <summary>
	/// 行高.
	/// </summary>
	public float cellHeight = 100f;
	/// <summary>
	/// 列宽.
	/// </summary>
	public float cellWidth = 400f;

	/// <summary>
	/// 获取列表项的委托方法
	/// </summary>
	public GetItem itemForRowAtIndexPath;
	/// <summary>
	/// Height for row at index path
	/// </summary>
	public ItemHeight heightForRowAtIndexPath;

	/// <summary>
	/// GetTotalHeight委托，如果是动态行高或者不等行高的时候，应该实现这个而不是用RowHeight属性
	/// </summary>
	public GetTotalHeightHandle GetTotalHeight;


	/// <summary>
	/// DataCount calls this delegate on every access, so a null delegate means zero rows and every
	/// layout path stops early.
	/// </summary>
	public NumOfRows numOfRows;

	/// <summary>
	/// 中间的位置.
	/// </summary>
	public float focusOffset = 200f;
	
	/// <summary>
	/// The focus scale.
	/// </summary>
	public float focusScale = 1f;

	/// <summary>
	/// 作用区域，这个区域内的item会被放大，其他的会缩小
	/// 1. 结果应该就像一条线成平滑曲线，这条曲线的左街点4坐标是（offset - focusArea/2, 1/focusScale）右节点是（offset+focusArea/2, 1/focusScale）
	/// 中间点（offset, focusScale）
	/// 
	/// float zooom = abs(offset - pos0.x);
	/// return ( 1 - ( zoom/ (focusArea/2)) ) * (focusScale - 1/ focusScale) + 1/focusScale
	/// </summary>
	public float focusArea = 400f;
	
	/// <summary>
	/// Hysteresis factor for Recenter. The runner-up wins only if the nearest item is already
	/// focused and the runner-up's squared distance is under smoothPara times the nearest one's.
	/// With 9 that means within three times the plain distance.
	/// </summary>
	public float smoothPara = 9;

	/// <summary>
	/// Strength passed to SpringPanel.Begin when Recenter snaps the list to the chosen item.
	/// </summary>
	public float springStrength = 8;

	/// <summary>
	/// 列表项目队列
	/// </summary>
	private List<IListItem> itemList;

	/// <summary>
	/// Set by EnterEditMod and QuitEditMod. ItemForRowAtIndexPath reads it so every fetched or
	/// recycled item is switched into the same mode without animation.
	/// </summary>
	private bool bEditMod = false;

	/// <summary>
	/// 中间的item序号
	/// </summary>
	private int focusedItemIndex;
	
	/// <summary>
	/// Gets the focused index of the item.
	/// 中间item的序号
	/// </summary>
	/// <value>The index of the focused item.</value>
	public int FocusedItemIndex
	{
		get { return focusedItemIndex; }
	}



	/// <summary>
	/// 起始索引
	/// 从这个序号开始绘制列表
	/// </summary>
	private int startIndex = 0;



	/// <summary>
	/// Value of startIndex before the latest CaculateStartIndex. MoveItemsRight and MoveItemsDown
	/// prepend rows from oldStartIndex - 1 down to the new startIndex.
	/// </summary>
	private int oldStartIndex = 0;

	/// <summary>
	/// 被剪掉的，没有绘制的像素点
	/// </summary>
	private float clippedItemSize = 0;



	/// <summary>
	/// NaN until the first UpdateBounds records the panel's clipOffset. offsetX and offsetY are
	/// measured from these values, and SwapItems ignores movement while both are still NaN.
	/// </summary>
	private float listZeroOffsetX = float.NaN;
	private float listZeroOffsetY = float.NaN;

	/// <summary>
	/// Returns a copy of the visible items, so changing it does not affect layout; VisibleItems
	/// returns the live list instead.
	/// </summary>
	public List<IListItem> ItemList{ get{ return new List<IListItem> (itemList); } }

	// 能够复用的个数队列
	private Stack<IListItem> swapQueue;
	// 向组件放入列表项
	private Dictionary<string, Stack<IListItem>> buffers;


	//container,宿主
	public UIScrollView dragPanel;
	/// <summary>
	/// When init has to create this component it also adds a BoxCollider sized to the clip region.
	/// ResetClipRange later resizes that collider.
	/// </summary>
	public UIDragScrollView content;

	/// <summary>
	/// 列表的阴影遮罩
	/// </summary>
	public GKListViewShadow shadow;

	/// <summary>
	/// UIPanel on dragPanel. Its baseClipRegion (centre x, centre y, width in z, height in w) is
	/// the viewport size used by every layout calculation.
	/// </summary>
	private UIPanel panel;

	/// <summary>
	/// Invoked by OnSpringFinished once the Recenter spring animation ends.
	/// </summary>
	public SpringPanel.OnFinished onFinished;

	/// <summary>
	/// Latch for CheckEnd so that onEndHandler fires once each time the end of the list comes into
	/// view, not on every frame.
	/// </summary>
	private bool bEnd = false;

	public delegate void OnMoveFinished();
	/// <summary>
	/// Invoked from OnMovingComp when an animated Focus finishes.
	/// </summary>
	public OnMoveFinished onMoveFinished;

	/// <summary>
	/// Blocks a second animated Focus while one is running. It is set by the horizontal animated
	/// branch of Focus and cleared in OnMovingComp.
	/// </summary>
	private bool moving = false;

	/// <summary>
	/// 是否启用焦点项目效果。
	/// </summary>
	public bool focusItem;

	/// <summary>
	/// Most methods test only for Vertically and treat every other value as horizontal;
	/// getTotalHeight tests for Horizontally instead.
	/// </summary>
	public UIScrollView.Movement movement;
	
	/// <summary>
	/// init runs first because it may create dragPanel, which the handler wiring below
	/// dereferences. GetTotalHeight is replaced here with getTotalHeight, so a custom total-height
	/// delegate must be assigned after Awake.
	/// </summary>
	private void Awake ()
	{
		init ();

		itemList = new List<IListItem> ();
		swapQueue = new Stack<IListItem> ();
		buffers = new Dictionary<string, Stack<IListItem>> ();
		// Every scroll movement goes through SwapItems, which drives item recycling.
		dragPanel.movingHandler += SwapItems;
        dragPanel.onDragStarted = new UIScrollView.OnDragNotification(OnDragBegin);
        dragPanel.onDragFinished = new UIScrollView.OnDragNotification(OnDragFinished);
		GetTotalHeight = new GetTotalHeightHandle(this.getTotalHeight);

		// The shadow stays hidden until the first layout computes the item edges.
		if(shadow != null)
			shadow.HideAll();
	}

	/// <summary>
	/// 初始化
	/// 生成列表的内容节点
	/// </summary>
	private void init ()
	{
		this.name = "ListView";

		//panel
		if (dragPanel == null) {
			// An existing child scroll view is reused before a new one is built.
			if(this.gameObject.GetComponentInChildren<UIScrollView>() != null)
			{
				dragPanel = this.gameObject.GetComponentInChildren<UIScrollView>();
			} else {
				// A new scroll view is parented under this object and given an identity local
				// transform so its origin matches the list's.
				GameObject dp = new GameObject();
				UIScrollView sView = dp.AddComponent<UIScrollView>();
				dragPanel = sView;
				sView.gameObject.transform.parent = this.gameObject.transform;
				sView.transform.Reset();
				dp.name = "scrollView";
			}
			
			panel = dragPanel.GetComponent<UIPanel>();
			
			//大概来说和view相同就可以，大于一点也可以，view要按照item的个数来增大缩小，这样滚动的时候就补跳了。
			panel.clipping = UIDrawCall.Clipping.SoftClip;
			// A centre of (400, -200) with size 800x400 puts the viewport's top-left corner at the
			// local origin, spanning x 0..800 and y 0..-400. Items are laid out from that origin
			// rightward and downward.
			panel.baseClipRegion = new Vector4(400f, -200f, 800f, 400f);
		} else {
			panel = dragPanel.GetComponent<UIPanel>();
		}
		
		if(content == null)
		{//添加触摸拖动的组件
			// A collider matching the clip region lets drags anywhere in the viewport reach the
			// scroll view.
			content = this.gameObject.AddComponent<UIDragScrollView>();
			BoxCollider bc = this.gameObject.AddComponent<BoxCollider>();

			bc.center = new Vector3(panel.baseClipRegion.x, panel.baseClipRegion.y, 1);
			bc.size = new Vector3(panel.baseClipRegion.z, panel.baseClipRegion.w, 1);
		}

		//滚动条适配
		if(dragPanel.verticalScrollBar != null)
		{
			// The scrollbar is placed at the right edge of the clip width, minus the foreground's
			// x scale, and its background is stretched to the clip height.
			float ftmp = dragPanel.verticalScrollBar.foregroundWidget.transform.localScale.x;
			
			float x = panel.baseClipRegion.z;
			float z = dragPanel.verticalScrollBar.transform.localPosition.z;
			dragPanel.verticalScrollBar.transform.localPosition = new Vector3(x - ftmp, 0, z);
			
			Vector3 scale = dragPanel.verticalScrollBar.backgroundWidget.transform.localScale;
			dragPanel.verticalScrollBar.backgroundWidget.width = (int)scale.x;
			
			dragPanel.verticalScrollBar.backgroundWidget.height = (int)panel.baseClipRegion.w;
		}
	}

	/// <summary>
	/// 应该要在设置完datasource和所有的回调之后执行一次执行
	/// </summary>
	public void ReloadData ()
	{
		// All reload work happens in UpdateBounds, so the delegates must be set before this call.
		UpdateBounds ();
	}
	
	public bool IsEditMode { get { return bEditMod; } }

	/// <summary>
	/// 更新滚动反弹和阴影等部件
	/// </summary>
	private void UpdateBounds ()
	{
		// Bounds are at least the clip size, so a short list does not scroll. They are centred at
		// (width/2, -height/2), spanning from the origin rightward and downward. For example, 5
		// rows of 100 in a 400-high clip give height 500 and centre y -250.
		float width = GetTotalWidth ();
		float height = GetTotalHeight != null ? GetTotalHeight () : 0;
		
		width = Mathf.Max (width, panel.baseClipRegion.z);
		height = Mathf.Max (height, panel.baseClipRegion.w);
		
		dragPanel.bounds = new Bounds (new Vector3 (width / 2, -height / 2, 0), new Vector3 (width, height, 0));
		// With true, the content snaps back into the new bounds at once instead of animating.
		dragPanel.RestrictWithinBounds (true);
		// The zero offsets are captured only on the first call; later calls keep measuring scroll
		// distance from that same origin.
		if(float.IsNaN(this.listZeroOffsetX) || float.IsNaN(this.listZeroOffsetY))
		{
			this.listZeroOffsetX = panel.clipOffset.x;
			this.listZeroOffsetY = panel.clipOffset.y;
		}
		
		if (dragPanel.showScrollBars == UIScrollView.ShowCondition.Always) {
			dragPanel.UpdateScrollbars (true);
		}
		
		// startIndex and clippedItemSize must be computed before UpdateData positions items from
		// them.
		CaculateStartIndex ();
		UpdateData ();

		if (movement == UIScrollView.Movement.Vertically)
			UpdateVerticallyShadow ();
		else
			UpdateHorizontalShadow ();
	}
	
	/// <summary>
	/// 计算出总宽度
	/// </summary>
	/// <returns>The total width.</returns>
	private float GetTotalWidth ()
	{
		// A vertical list is one cell wide, while a horizontal list's width is columns times
		// CellWidth.
		if (movement == UIScrollView.Movement.Vertically) {
			return CellWidth;
		} else {//水平
			float width = 0;
			if (this.DataCount > 0) {
				width = this.DataCount * CellWidth;
			}
			
			return width;
		}
	}

	/// <summary>
	/// 计算出列表项的开始的index
	/// 通过此index开始绘制
	/// </summary>
	private void CaculateStartIndex ()
	{
		// The previous value is kept so the move handlers know which rows lie between the old and
		// new first rows.
		oldStartIndex = startIndex;
		if (movement == UIScrollView.Movement.Vertically) {
			float _offset = offsetY;
			float _height = 0f;

			//垂直滚动
			startIndex = 0;


			// Variable heights are handled by walking the rows and summing heights until the sum
			// would pass the scroll offset. For heights 100,150,80 and offsetY 180, row 0 fits
			// (100<180), then row 1 reaches 250, so startIndex is 1 and clippedItemSize is 80.
			// With offset 0 or negative (overscroll) the loop is skipped and clippedItemSize
			// equals the offset.
			if (heightForRowAtIndexPath != null) {//有回调接口
				while (_offset > 0 && startIndex < DataCount - 1) {
					_height += HeightForRowAtIndexPath (startIndex);
					//不是最后一个
					if (_height < _offset) {
						startIndex++;
					} else {
						_height -= HeightForRowAtIndexPath (startIndex);
						break;
					}
				}
				clippedItemSize = _offset - _height;
			} else {
				// Fixed heights use division. offsetY 250 with RowHeight 100 gives startIndex 2
				// and clippedItemSize 50. A negative offset such as -30 floors to -1, is clamped
				// to 0 below, and leaves clippedItemSize at -30.
				startIndex = Mathf.FloorToInt (_offset / this.RowHeight);
				clippedItemSize = _offset % this.RowHeight;
			}



		} else {
			//水平滚动
			float _offset = offsetX;

			startIndex = Mathf.FloorToInt (_offset / CellWidth);
			clippedItemSize = _offset % CellWidth;
		}
		// With no rows the upper bound is -1 and Mathf.Clamp yields -1; UpdateData returns before
		// using it in that case.
		startIndex = Mathf.Clamp (startIndex, 0, DataCount - 1);
	}
	
	/// <summary>
	/// 计算指定行的宽度
	/// 列宽永远一样
	/// </summary>
	/// <returns>The col at index path.</returns>
	/// <param name="index">Index.</param>
	private float WidthForColAtIndexPath (int index)
	{
		return CellWidth;
	}

	
	/// <summary>
	/// 计算出某个item的高度
	/// </summary>
	/// <returns>The for row at index path.</returns>
	/// <param name="index">Index.</param>
	private float HeightForRowAtIndexPath (int index)
	{
		// Out-of-range indices return 0. Callers ask for ItemIndex - 1 of the first item, which
		// can be -1.
		if (index < 0 || index >= this.DataCount) {
			return 0;
		}

		if (heightForRowAtIndexPath != null)
			return heightForRowAtIndexPath (this, index);
		else
			return this.RowHeight;
		
	}
	
	/// <summary>
	/// 绘制出列表的内容项目
	/// 首先重用前一批的列表项目，然后实例化不够的
	/// 最后销毁没有用的
	/// 要取得更多的高度进行绘制的时候在自动触发列表item的load，如果指定的item不存在就会出现空白列表项目
	/// 
	/// Recycle() 以前是主要逻辑，这次改变为：
	/// 先取得显示区域内所有的item指针及其类型。然后查看缓冲区是否存在此item不存在则创建检查类型是否存在不存在则创建
	/// 显示item的时候先从类型组织的缓冲区中查看是否缓存了此item，如果不存在则返回创建
	/// </summary>
	private void UpdateData ()
	{
        // Every visible item is first pushed back onto its type's stack, and its type is recorded
        // in typeLib. Next, the number of rows needed to fill the viewport is counted, and each
        // row is fetched through the callback, which is expected to pop from those stacks.
        // Finally, whatever remains in the touched stacks is hidden.
        Dictionary<string, object> typeLib = new Dictionary<string, object>();
        
		IListItem item = null;
		
		// Items are removed from the end, so itemList[0] is pushed last and is the first popped
		// when the callback asks for row startIndex.
		while (itemList != null && itemList.Count > 0) {
			item = itemList [itemList.Count - 1];
			EnqueueReusableItem (item);
            
			if (!typeLib.ContainsKey(item.Type))
				typeLib.Add(item.Type, null);
			itemList.RemoveAt (itemList.Count - 1);
		}
		// With no rows, every recycled item of the touched types is hidden and nothing stays
		// visible.
		if (DataCount == 0)
        {
            DisableQueueVisible(typeLib);
            return;
        }

		//取得当前窗体绘制的item个数
		int itemsShouldInGPU = 0;
		float totalHeight = 0;

		if (movement == UIScrollView.Movement.Vertically) {
			float height = 0;
			totalHeight = offsetY;

			// Rows are counted until their summed height, less the part clipped above, covers the
			// clip height. With clip 400, clippedItemSize 30 and rows of 100, the checks see -30,
			// 70, 170, 270 and 370, then stop at 470, so 5 rows are used.
			while (itemsShouldInGPU < (DataCount - startIndex) && (height - clippedItemSize) < panel.baseClipRegion.w) {
				height += HeightForRowAtIndexPath (startIndex + itemsShouldInGPU);
				itemsShouldInGPU++;
			}

		}else{		
			float curWidth = 0;
			totalHeight = offsetX;

			//水平
			while (itemsShouldInGPU < (DataCount - startIndex) && (curWidth - clippedItemSize) < panel.baseClipRegion.z) {
				curWidth += WidthForColAtIndexPath (startIndex + itemsShouldInGPU);
				itemsShouldInGPU++;
			}
		}
		
		if (itemsShouldInGPU < 0)
			itemsShouldInGPU = 0;
		for (int i = 0; i < itemsShouldInGPU; i++) {
			if(i < itemList.Count)
				item = itemList[i];
			
			item = ItemForRowAtIndexPath (startIndex + i);
			if(!typeLib.ContainsKey(item.Type))
				typeLib.Add(item.Type, null);
            
			item.ItemIndex = startIndex + i;
			// The first item goes at the top edge of row startIndex in content coordinates.
			// offsetY 250 and clippedItemSize 50 put it at y -200. Each later item sits directly
			// below the previous one, offset by the previous row's height.
			if (itemList.Count == 0) {//设置第一个
				if (movement == UIScrollView.Movement.Vertically) {
					Vector3 pos = (item as MonoBehaviour).transform.localPosition;
					pos.x = 0;
					pos.y = -(totalHeight - clippedItemSize);
					(item as MonoBehaviour).transform.localPosition = pos;
				} else {
					Vector3 pos = (item as MonoBehaviour).transform.localPosition;
					pos.x = totalHeight - clippedItemSize;
					pos.y = 0;
					(item as MonoBehaviour).transform.localPosition = pos;
				}
			} else {
				if (movement == UIScrollView.Movement.Vertically) {
					Vector3 pos = item.Position;
					pos.x = 0;
					pos.y = itemList [itemList.Count - 1].Position.y - this.HeightForRowAtIndexPath (itemList [itemList.Count - 1].ItemIndex);
					(item as MonoBehaviour).transform.localPosition = pos;
				} else {
					Vector3 pos = item.Position;
					pos.x = itemList [itemList.Count - 1].Position.x + this.WidthForColAtIndexPath (itemList [itemList.Count - 1].ItemIndex);
					pos.y = 0;
					(item as MonoBehaviour).transform.localPosition = pos;
				}
			}
			
			// AddItem appends in row order, which keeps itemList[k] equal to row startIndex + k.
			AddItem ((item as MonoBehaviour).gameObject);
		}
        DisableQueueVisible(typeLib);
	}
	
	/// <summary>
	/// 将指定类型的渲染项目置入到复用队列中
	/// </summary>
	/// <param name="item">Item.</param>
	private void EnqueueReusableItem (IListItem item)
	{
		// Stacks are created per type on first use. The swapQueue field is only a scratch
		// reference to whichever stack is being used. Pushing does not hide the item.
		if (buffers.ContainsKey (item.Type)) {
			swapQueue = buffers [item.Type];
		} else {
			swapQueue = new Stack<IListItem> ();
			buffers [item.Type] = swapQueue;
		}
		swapQueue.Push (item);
	}

	/// <summary>
	/// 回收展示过的并且没有被重用的非活跃组件
	/// </summary>
	/// <param name="typeLib">暂存size>0的组件队列</param>
    private void DisableQueueVisible(Dictionary<string, object> typeLib)
    {
        // Only the types listed as keys are processed; the values are ignored. Every item in those
        // stacks is hidden, including items pushed on earlier passes.
        if (typeLib == null)
            return;
        foreach (KeyValuePair<string, object> k in typeLib)
        {
            if (buffers.ContainsKey(k.Key)){
				swapQueue = buffers[k.Key];
                foreach (IListItem item in swapQueue)
                {
                    item.Visible = false;
                }
            }
        }
    }

	/// <summary>
	/// 获取特定排序的列表项目
	/// 如果没有那么会调用回调创建
	/// 此方法必须调用处理事件的回调，所以不需要切换editmode进行补助回调
	/// 因为编辑模式切换的时候已经切换过一次了
	/// </summary>
	/// <returns>The for row at index path.</returns>
	/// <param name="index">Index.</param>
	private IListItem ItemForRowAtIndexPath (int index)
	{
		// The callback must be set and must return an item. The row index is stamped on the item,
		// and the item is synced to the list's edit mode without animation.
		IListItem item = itemForRowAtIndexPath (this, index);
		item.ItemIndex = index;
		
		if(IsEditMode){
			item.EnterEditMod(false);
		}
		else
			item.QuitEditMod(false);
		return item;
	}
	
	/// <summary>
	/// 增加可视的列表控制项
	/// </summary>
	/// <param name="obj">Object.</param>
	private void AddItem (GameObject obj)
	{
		// GetComponent with the interface type finds the component on the object that implements
		// IListItem.
		IListItem renderer = obj.GetComponent (typeof(IListItem)) as IListItem;
		itemList.Add (renderer);
		
		// Setting transform.parent keeps the world position, so the local position and scale are
		// saved before reparenting and restored after. Reparenting is skipped when the item is
		// already under the scroll view.
		if (obj.transform.parent != dragPanel.transform) {
			Vector3 pos = obj.transform.localPosition;
			Vector3 scale = obj.transform.localScale;
			obj.transform.parent = dragPanel.transform;
			obj.transform.localPosition = pos;
			obj.transform.localScale = scale;
		}
		if (focusItem &&
		    movement == UIScrollView.Movement.Horizontally) {
		}
	}
	
	/// <summary>
	/// 交换项目
	/// </summary>
	/// <param name="relative">Relative.</param>
	private void SwapItems (Vector3 relative)
	{
		// Moves are ignored when there are no rows or before UpdateBounds has recorded the zero
		// offsets.
		if (DataCount == 0 || (float.IsNaN(listZeroOffsetX) && float.IsNaN(listZeroOffsetY)))
			return;
		Move (relative);
	}
	
	/// <summary>
	/// 绘制列表项
	/// </summary>
	/// <param name="delta">Delta.</param>
	private void Move (Vector3 delta)
	{
		// startIndex is recomputed from the new clip offset first. The sign of the delta then
		// picks which edge is trimmed and which is filled.
		CaculateStartIndex ();
		if (movement == UIScrollView.Movement.Vertically) {
			MoveItemsVertically (delta);
		} else {
			MoveItemsHorizontally (delta);
		}
	}
	
	/// <summary>
	/// 垂直移动时候的逻辑
	/// </summary>
	/// <param name="delta">Delta.</param>
	private void MoveItemsVertically (Vector3 delta)
	{
		// A positive y delta moves content up and reveals later rows, so items are trimmed from
		// the top and appended at the bottom.
		if (delta.y > 0) {
			MoveItemsUp ();
			UpdateVerticallyShadow ();
		} else if (delta.y < 0) {
			MoveItemsDown ();
			UpdateVerticallyShadow ();
		}
	}

	/// <summary>
	/// 水平移动时候的逻辑
	/// </summary>
	/// <param name="delta">Delta.</param>
	private void MoveItemsHorizontally(Vector3 delta){
		// With focus scaling on, visible items are repacked edge to edge before the edges are
		// trimmed and filled.
		if (focusItem && focusScale > 1)
        {
			ItemsAutoLayout();
		}
		// A negative x delta moves content left and reveals later columns.
		if (delta.x < 0)
        {
			MoveItemsLeft ();
			UpdateHorizontalShadow ();
		}
        else if (delta.x > 0)
        {
			MoveItemsRight ();
			UpdateHorizontalShadow ();
		}
	}
	
	/// <summary>
	/// 更新水平排列的阴影遮罩
	/// </summary>
	private void UpdateHorizontalShadow(){
		// The shadow receives the viewport's left and right edges, the x of the first and last
		// items, and the last item's width.
		if (shadow != null) {
			if (itemList != null && itemList.Count > 0) {
				float _atop = offsetX;
				float _abottom = offsetX + panel.baseClipRegion.z;
				float _btop = itemList[0].Position.x;
				float _bbottom = itemList[itemList.Count-1].Position.x;
				float _bHeight = WidthForColAtIndexPath(itemList[itemList.Count-1].ItemIndex);
				shadow.UpdateHorizontalShadow(_atop, _abottom, _btop, _bbottom, _bHeight);
			}
			else
				shadow.HideAll();
		}
	}
	
	/// <summary>
	/// 更新垂直列表时候的阴影遮罩
	/// </summary>
	private void UpdateVerticallyShadow ()
	{
		if (shadow != null) {
			if (itemList != null && itemList.Count > 0) {
				float _atop = offsetY;
				// Bottom edge of the viewport in content y, which grows more negative downward.
				// offsetY 250 with clip height 400 gives -650.
				float _abottom = -offsetY - panel.baseClipRegion.w;
				float _btop = itemList[0].Position.y;
				float _bbottom = itemList[itemList.Count-1].Position.y;
				float _bHeight = HeightForRowAtIndexPath(itemList[itemList.Count-1].ItemIndex);
				shadow.UpdateVerticallyShadow (_atop, _abottom, _btop, _bbottom, _bHeight);
			} else {
				shadow.HideAll ();
			}
		}
	}
	
	/// <summary>
	/// 向左移动
	/// </summary>
	private void MoveItemsLeft ()
	{
		// top and bottom here mean the viewport's left and right edges along x. No recycling
		// happens when all columns fit on one page.
		float top = offsetX;
		float bottom = top + panel.baseClipRegion.z;
		
		if (IsOnePage)
			return;
		
		// Columns whose right edge has passed the viewport's left edge are recycled from the
		// front, but at least one item is always kept.
		while (itemList.Count > 1 &&
			itemList [0].Position.x + WidthForColAtIndexPath (itemList [0].ItemIndex) < top) {
			EnqueueReusableItem (itemList [0]);
			itemList.RemoveAt (0);
		}
		
		if (!HasData)
			return;

		// Columns are appended while the last one ends before the viewport's right edge and rows
		// remain. The new index startIndex + itemList.Count relies on itemList[0] holding row
		// startIndex.
		while ((itemList.Count == 0 ||
		       itemList[itemList.Count - 1].Position.x + WidthForColAtIndexPath(itemList[itemList.Count - 1].ItemIndex) < bottom) &&
		       startIndex + itemList.Count <= (DataCount - 1)) {
			IListItem item = ItemForRowAtIndexPath (startIndex + itemList.Count);
			item.ItemIndex = startIndex + itemList.Count;
			
			//计算这个item的位置
			if (itemList.Count == 0) {//设置第一个
				Vector3 pos = item.Position;
				// Left edge of column startIndex. CellWidth 400 and offsetX 900 give startIndex 2
				// and clippedItemSize 100, so x is 800.
				pos.x = top - this.clippedItemSize;
				pos.y = 0;
				item.Position = pos;
			} else {
				Vector3 pos = item.Position;
				pos.x = itemList [itemList.Count - 1].Position.x + WidthForColAtIndexPath(itemList [itemList.Count - 1].ItemIndex);
				pos.y = 0;
				item.Position = pos;
			}
			
			AddItem ((item as MonoBehaviour).gameObject);
		}
	}
	
	/// <summary>
	/// 向右移动
	/// </summary>
	private void MoveItemsRight ()
	{
		// Columns whose left edge is at or beyond the viewport's right edge are recycled from the
		// end.
		float top = offsetX;
		float bottom = top + panel.baseClipRegion.z;
		
		if (IsOnePage)
			return;
		
		while (itemList.Count > 1 &&
		       (this.itemList[itemList.Count-1] as MonoBehaviour).transform.localPosition.x >= bottom) {
			EnqueueReusableItem (itemList[itemList.Count-1]);
			itemList.RemoveAt (itemList.Count - 1);
		}
		
		int i = 1;
		
		// When every item was recycled, the row is rebuilt rightward from startIndex.
		if (itemList.Count == 0) {
			IListItem item = ItemForRowAtIndexPath (startIndex);
			item.ItemIndex = startIndex;
			Vector3 pos = (item as MonoBehaviour).transform.localPosition;
			pos.x = top - this.clippedItemSize;
			pos.y = 0;
			(item as MonoBehaviour).transform.localPosition = pos;
			AddItem ((item as MonoBehaviour).gameObject);
			
			while ((this.itemList[itemList.Count - 1] as MonoBehaviour).transform.localPosition.x + WidthForColAtIndexPath (itemList [itemList.Count - 1].ItemIndex) < bottom &&
			       (startIndex + itemList.Count <= DataCount - 1)) {
				item = ItemForRowAtIndexPath (startIndex + itemList.Count);
				item.ItemIndex = startIndex + itemList.Count;
				pos = (item as MonoBehaviour).transform.localPosition;
				pos.x = (this.itemList[itemList.Count-1] as MonoBehaviour).transform.localPosition.x + WidthForColAtIndexPath (itemList [itemList.Count-1].ItemIndex);
				pos.y = 0;
				(item as MonoBehaviour).transform.localPosition = pos;
				
				AddItem ((item as MonoBehaviour).gameObject);
				
			}
		} else {
			// Columns oldStartIndex-1, oldStartIndex-2 and so on, down to startIndex, are
			// prepended while the first item's left edge is still right of the viewport. Each one
			// is placed one width left of the current first item.
			while ((itemList[0] as MonoBehaviour).transform.localPosition.x >
				top && (oldStartIndex - i) >= 0 && (oldStartIndex - i) >= startIndex) {
				IListItem item = ItemForRowAtIndexPath (oldStartIndex - i);
				item.ItemIndex = oldStartIndex - i;
				Vector3 pos = (item as MonoBehaviour).transform.localPosition;
				pos.x = (itemList[0] as MonoBehaviour).transform.localPosition.x - WidthForColAtIndexPath (itemList [0].ItemIndex - 1);
				pos.y = 0;
				(item as MonoBehaviour).transform.localPosition = pos;
				// Inserting at position 0 keeps itemList in row order.
				InsertItem (0, item);
				if (focusItem) {
				}
				i++;
			}
		}
	}
	
	/// <summary>
	/// 垂直方向的回调
	/// 向上移动的时候调用
	/// </summary>
	private void MoveItemsUp ()
	{
		// bottom is the viewport's lower edge as a negative content y, matching the sign of item
		// positions.
		float top = offsetY;
		float bottom = -offsetY - panel.baseClipRegion.w;
		
		if (IsOnePage)
			return;
		
		// Types touched by recycling are collected here so their leftover stacked items can be
		// hidden at the end.
		Dictionary<string, object> updateQueue = new Dictionary<string, object>();
		while (itemList.Count > 1 &&
		       itemList [0].Position.y - HeightForRowAtIndexPath (itemList [0].ItemIndex) > -top) {
			EnqueueReusableItem (itemList [0]);
			if(!updateQueue.ContainsKey(itemList[0].Type))
				updateQueue.Add(itemList[0].Type, null);
			itemList.RemoveAt (0);
		}
		
		if (!HasData)
			return;
		
		// Rows are appended while the last row's bottom edge is still above the viewport's bottom
		// and more rows exist.
		while ((itemList.Count == 0 ||
		       itemList[itemList.Count - 1].Position.y - this.HeightForRowAtIndexPath(itemList[itemList.Count-1].ItemIndex) > bottom) &&
		       startIndex + itemList.Count <= (DataCount - 1)) {
			IListItem item = ItemForRowAtIndexPath (startIndex + itemList.Count);
			item.ItemIndex = startIndex + itemList.Count;
			
			//计算这个item的位置
			if (itemList.Count == 0) {//设置第一个
				Vector3 pos = item.Position;
				pos.x = 0;
				// Same top-of-row position UpdateData uses for the first item.
				pos.y = -(top - this.clippedItemSize);
				item.Position = pos;
			} else {
				Vector3 pos = item.Position;
				pos.y = itemList [itemList.Count - 1].Position.y - this.HeightForRowAtIndexPath(itemList[itemList.Count-1].ItemIndex);
				pos.x = 0;
				item.Position = pos;
			}
			
			AddItem ((item as MonoBehaviour).gameObject);
		}
        
        DisableQueueVisible(updateQueue);
	}
	
	/// <summary>
	/// 垂直方向的回调
	/// 向下移动的时候调用
	/// </summary>
	private void MoveItemsDown ()
	{
		float top = offsetY;
		float bottom = -offsetY - panel.baseClipRegion.w;
		
		if (IsOnePage)
			return;

		Dictionary<string, object> updateQueue = new Dictionary<string, object>();
		// Rows whose top edge lies below the viewport's bottom are recycled from the end.
		while (itemList.Count > 1 &&
		       itemList [itemList.Count-1].Position.y < bottom) {
			EnqueueReusableItem (itemList [itemList.Count-1]);
			if(!updateQueue.ContainsKey(itemList[itemList.Count-1].Type))
				updateQueue.Add(itemList[itemList.Count-1].Type, null);
			itemList.RemoveAt (itemList.Count - 1);
		}
		
		int itemsShouldInGPU = 0;
		float totalHeight = 0;

		while (itemsShouldInGPU < (DataCount - startIndex) && (totalHeight - clippedItemSize - top) < panel.baseClipRegion.w) {
			totalHeight += HeightForRowAtIndexPath (startIndex + itemsShouldInGPU++);
		}
		
		int i = 1;
		
		// When every item was recycled, the rows are rebuilt downward from startIndex.
		if (itemList.Count == 0) {
			if (startIndex >= DataCount) {
				return;
			} else {
				IListItem item = ItemForRowAtIndexPath (startIndex + itemList.Count);
				item.ItemIndex = startIndex + itemList.Count;
				Vector3 pos = item.Position;
				pos.y = -(top - this.clippedItemSize);
				pos.x = 0;
				item.Position = pos;
				AddItem ((item as MonoBehaviour).gameObject);


				while (itemList [itemList.Count - 1].Position.y - this.HeightForRowAtIndexPath(itemList[itemList.Count-1].ItemIndex) > bottom &&
				       (startIndex + itemList.Count <= DataCount - 1)) {
					item = ItemForRowAtIndexPath (startIndex + itemList.Count);
					item.ItemIndex = startIndex + itemList.Count;

					pos = item.Position;
					pos.x = 0;
					pos.y = itemList [itemList.Count - 1].Position.y - this.HeightForRowAtIndexPath(itemList[itemList.Count-1].ItemIndex);
					item.Position = pos;
					AddItem ((item as MonoBehaviour).gameObject);
				}
			}
		} else {
			// Rows oldStartIndex-1 down to startIndex are prepended. The height looked up belongs
			// to the row just before the current first item, which is the row being inserted, so
			// each new row sits directly above the current first one.
			while (this.oldStartIndex - i >= this.startIndex) {
				IListItem item = ItemForRowAtIndexPath (this.oldStartIndex - i);
				item.ItemIndex = this.oldStartIndex - i;
				Vector3 pos = item.Position;
				pos.x = 0;
				pos.y = itemList [0].Position.y + HeightForRowAtIndexPath (itemList [0].ItemIndex - 1);
				item.Position = pos;
				InsertItem (0, item);
				i++;
			}
		}
        DisableQueueVisible(updateQueue);
	}
	
	/// <summary>
	/// 水平方向相对初始位置的偏移
	/// </summary>
	/// <value>The offset x.</value>
	private float offsetX {
		// Grows as the content scrolls left, because clipOffset.x increases.
		get {
			return this.panel.clipOffset.x - listZeroOffsetX;
		}
	}
	
	/// <summary>
	/// 垂直方向相对初始位置的偏移
	/// </summary>
	/// <value>The offset y.</value>
	private float offsetY {
		get {
			// Grows as the content scrolls down. With the zero offset at 0 and clipOffset.y at
			// -250, offsetY is 250.
			return listZeroOffsetY - this.panel.clipOffset.y;
		}
	}
	
	/// <summary>
	/// <para>重设列表项目的位置</para>
	/// <para>此方法一般在列表被清空，以及数据子列表被clear之后调用. </para>
	/// <para>此方法会调用dragpanel的resetposition，然后遍厉节点设置位置</para>
	/// <para>这个方法隐藏了一个事实就是：panel和itemlist管理的节点是父子关系，把护逻辑应该在itemlist里头，</para>
	/// <para>这个函数当没有节点的时候不回调用父类的resetposition，如果有格式调用。这里会导致保存到panel的clipfinalregion信息不同步的问题</para>
	/// <para>目前发生的bug：从edit mode返回重新载入界面是本地的cliprange信息没有初始化。</para>
	/// <para>此方法在视图复位（比如reloadview）之前应该被调用，以便保证节点的位置信息被panel的clipfinalregion接受，不然panel会第二次计算计算节点的位置从而触发bug</para>
	/// </summary>
	public void ResetPosition ()
	{
		// The scroll view is reset before the items so the panel's clip data matches the new item
		// positions. The first item goes to the origin and each later one is chained from its
		// predecessor using the previous row's height or one CellWidth.
		dragPanel.ResetPosition ();

		if (itemList == null || itemList.Count == 0)
			return;

		//先刷新第一个项目的位置
		Vector3 pos = (itemList[0] as MonoBehaviour).transform.localPosition;
		pos.x = 0;
		pos.y = 0;
		(itemList[0] as MonoBehaviour).transform.localPosition = pos;

		if (movement == UIScrollView.Movement.Vertically) {//垂直排列
			for (int i = 1; i < itemList.Count; i++) {
				IListItem item = itemList [i];
				if((itemList[i-1] as MonoBehaviour).transform.localPosition.x == 0){//换行
					pos = (item as MonoBehaviour).transform.localPosition;
					pos.x = 0;
					pos.y = (itemList [i - 1] as MonoBehaviour).transform.localPosition.y - this.HeightForRowAtIndexPath (itemList [i - 1].ItemIndex);
					(item as MonoBehaviour).transform.localPosition = pos;
				} else {
					pos = (item as MonoBehaviour).transform.localPosition;
					pos.x = (itemList[i-1] as MonoBehaviour).transform.localPosition.x + this.CellWidth;
					pos.y = (itemList[i-1] as MonoBehaviour).transform.localPosition.y;
					(item as MonoBehaviour).transform.localPosition = pos;
				}
			}
		} else {
			for (int i = 1; i < itemList.Count; i++) {
				IListItem item = itemList [i];
				pos = (item as MonoBehaviour).transform.localPosition;
				pos.x = (itemList[i-1] as MonoBehaviour).transform.localPosition.x + this.CellWidth;
				pos.y = 0;
				(item as MonoBehaviour).transform.localPosition = pos;
			}
		}

		// After a reset the first item is the focused one.
		if (focusItem) {
			focusedItemIndex = 0;
		}
	}
	
	/// <summary>
	/// 通过类型获取复用的列表节点
	/// 如果没有找到则返回null
	/// </summary>
	/// <returns>The reusable item.</returns>
	/// <param name="itemType">Item type.</param>
	public IListItem DequeueReusableItem (string itemType)
	{
		// Returns null when the type has no stack yet or its stack is empty; in that case the item
		// callback is expected to call CreateNewItem. A popped item is made visible again.
		if (buffers.ContainsKey (itemType)) {
			swapQueue = buffers [itemType];
		} else {
			return null;
		}
		
		if (swapQueue.Count > 0) {
			IListItem item = swapQueue.Pop () as IListItem;
			item.Visible = true;
			return item;
		}
		
		return null;
	}
	
	/// <summary>
	/// 创建一个新的列表组件，并将其放置在listview目录下
	/// 还不一定能被放置到panel节点下
	/// </summary>
	/// <returns>The new item.</returns>
	/// <param name="itemTemplate">Item template.</param>
	public IListItem CreateNewItem(IListItem itemTemplate){
		// The clone is parented under the scroll view but not added to itemList. UpdateData and
		// the move handlers add it through AddItem once it is positioned.
		IListItem item = UnityEngine.Object.Instantiate (itemTemplate as MonoBehaviour) as IListItem;
		item.ListView = this;
		AddChilde ((item as MonoBehaviour).gameObject);
		return item;
	}

	/// <summary>
	/// 宽度
	/// </summary>
	/// <value>The width of the cell.</value>
	public float CellWidth {
		get { return cellWidth; }
		set { cellWidth = value; }
	}

	/// <summary>
	/// 每行的高度
	/// </summary>
	/// <value>The height of the row.</value>
	public float RowHeight {
		get { return cellHeight; }
		set { cellHeight = value; }
	}
	
	/// <summary>
	/// 获取特定index的列表项目
	/// </summary>
	/// <returns>The at index path.</returns>
	/// <param name="index">Index.</param>
	public IListItem CellForRowAtIndexPath (int index)
	{
		// Only visible rows are returned. The index is mapped to a slot by subtracting startIndex:
		// with startIndex 3 and 5 items, index 5 gives itemList[2], and 8 gives null.
		if (index < 0 || index >= (this.startIndex + this.itemList.Count) || (index - this.startIndex) < 0)
			return null;
		return this.itemList [index - this.startIndex];
	}
	
	/// <summary>
	/// 用于重设名字的列表项目个数
	/// </summary>
	/// <value>The items.</value>
	public int NumItems { get { return this.itemList.Count; } }
	
	/// <summary>
	/// 进入编辑模式
	/// </summary>
	public void EnterEditMod ()
	{
		// Visible items switch with animation; rows fetched later are switched without animation
		// by ItemForRowAtIndexPath.
		foreach (IListItem item in itemList) {
			item.EnterEditMod (true);
		}
		this.bEditMod = true;
	}
	
	/// <summary>
	/// 退出编辑模式
	/// </summary>
	public void QuitEditMod ()
	{
		foreach (IListItem item in itemList) {
			item.QuitEditMod (true);
		}
		this.bEditMod = false;
	}
	
	/// <summary>
	/// 设置列表项目的处理事件集合
	/// </summary>
	/// <param name="handlers">Handlers.</param>
	public void SetHandlers(Dictionary<string, EventHandler<ItemEventArgs>> handlers){
		// Stores the caller's dictionary by reference, not a copy.
		this.eventHandlers = handlers;
	}

	public Dictionary<string, EventHandler<ItemEventArgs>> eventHandlers;

	/// <summary>
	/// The live visible list; changing it changes what the move handlers operate on.
	/// </summary>
	public List<IListItem> VisibleItems { get { return this.itemList; } }

	/// <summary>
	/// ListView是否可视
	/// 绘制列表项目数据的时候先创建，然后让列表复用
	/// </summary>
	/// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
	public bool Visible { 
		set { 
			// Toggles scrolling and the visible items only; items waiting in the reuse stacks are
			// not touched.
			dragPanel.enabled = value;
			
			for (int i = 0; i < itemList.Count; i++) {
				itemList [i].Visible = value;
			}
		} 
	}
	
	/// <summary>
	/// 列表是否为空
	/// </summary>
	/// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
	public bool IsEmpty { get { return (DataCount == 0);} }
	
	/// <summary>
	/// 是否有数据
	/// </summary>
	/// <value><c>true</c> if this instance has data; otherwise, <c>false</c>.</value>
	private bool HasData { get { return (DataCount > 0); } }
	
	/// <summary>
	/// 设置重设列表显示窗口的大小
	/// </summary>
	/// <param name="clip">Clip.</param>
	public void ResetClipRange (Vector4 clip)
	{
		// Expects a BoxCollider on the content's object, as created by init, then relays out the
		// list for the new viewport.
		panel.baseClipRegion = clip;
		BoxCollider bc = content.GetComponent<BoxCollider> ();
		bc.center = new Vector3 (clip.x, clip.y, 1);
		bc.size = new Vector3 (clip.z, clip.w, 1);
		
		ReloadData ();
	}
	
	/// <summary>
	/// 获取重设的显示窗口大小
	/// </summary>
	/// <returns>The clip range.</returns>
	public Vector4 GetClipRange ()
	{
		return panel.finalClipRegion;
	}
	
	/// <summary>
	/// 插入多个列表项
	/// </summary>
	/// <param name="indexArray">Index array.</param>
	public void InsertRows (List<int> indexArray)
	{
		// The caller's list is sorted ascending in place. Then, if the current bounds are narrower
		// or no taller than the clip, a full UpdateBounds runs. Otherwise only the bounds height
		// is updated to the new total, keeping the width and the current items.
		indexArray.Sort ((x1, x2) => {
			return x1 >= x2 ? 1 : -1;
		});

		Bounds b = dragPanel.bounds;
		if (b.size.x < panel.baseClipRegion.z || b.size.y <= panel.baseClipRegion.w) {
			UpdateBounds ();
		} else {
			float width = b.size.x;
			float height = GetTotalHeight ();
			dragPanel.bounds = new Bounds (new Vector3 (width / 2, -height / 2, 0), new Vector3 (width, height, 0));
		}
	}
	
	/// <summary>
	/// 用于删除指定序号的行
	/// </summary>
	/// <param name="indexArray">Index array.</param>
	public void DeleteRows (List<int> indexArray)
	{
		// Sorts the caller's list into descending order in place.
		indexArray.Sort ((x1, x2) => {
			return x1 <= x2 ? 1 : -1;
		});
	}
	
	/// <summary>
	/// 清除所有与绘制该列表相关的items.
	/// </summary>
	/// <param name="destroy">If set to <c>true</c> destroy.</param>
	public void RemoveAll (bool destroy = true)
	{
		// The list is laid out again from row 0 with the current row count, then item positions
		// are reset.
		startIndex = 0;
		UpdateBounds ();
		this.ResetPosition ();
	}

	/// <summary>
	/// 滚动到item
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="time">Time.</param>
	/// <param name="instant">If set to <c>true</c> instant.</param>
	public void Focus (int index, float time = 0f, bool instant = false)
	{
		// Indices outside 0..DataCount-1 are ignored.
		if (index < 0 || index >= this.DataCount) {
			return;
		}
		
		if (movement == UIScrollView.Movement.Vertically) {
			// h is the top of the target row: with rows of 100, index 3 gives 300. The panel is
			// moved until its local y equals h.
			float h = 0f;
			for (int i = 0; i < index; i++) {
				h += HeightForRowAtIndexPath (i);
			}
			Vector2 clipOffset = this.panel.clipOffset;
			clipOffset.y = -h / 2 - panel.baseClipRegion.w/2;
			Vector3 localPosition = this.panel.transform.localPosition;
			localPosition.y = h;
			if (instant) {
				if (focusItem) {
					focusedItemIndex = index;
				}
				dragPanel.MoveRelative (new Vector3 (0, h - panel.transform.localPosition.y, 0));
				return;
			} else {
				if (moving) {
					return;
				}
				
				if (focusItem) {
					focusedItemIndex = index;
				}
				// iTween interpolates from the panel's current y to h over time, calling
				// OnMovingUpdateV on this object each step and OnMovingComp at the end.
				Hashtable ht = new Hashtable ();
				ht.Add ("from", panel.transform.localPosition.y);
				ht.Add ("to", h);
				ht.Add ("time", time);
				ht.Add ("easetype", iTween.EaseType.linear);
				ht.Add ("onupdate", "OnMovingUpdateV");
				ht.Add ("oncomplete", "OnMovingComp");
				iTween.ValueTo (gameObject, ht);
			}
		} else {
			// Target panel x is -index * CellWidth; index 2 with width 400 gives -800.
			float w = index * CellWidth;
			Vector2 clipOffset = this.panel.clipOffset;
			clipOffset.x = w / 2 + panel.baseClipRegion.z / 2;
			Vector3 localPosition = this.panel.transform.localPosition;
			localPosition.x = -w;
			if (instant) {
				if (focusItem) {
					focusedItemIndex = index;
				}
				
				this.dragPanel.MoveRelative (new Vector3 (-w - panel.transform.localPosition.x, 0, 0));
				// After an instant horizontal jump, the list is laid out again for the new offset.
				ReloadData ();
				return;
			} else {
				if (moving) {
					return;
				}
				moving = true;
				if (focusItem) {
					focusedItemIndex = index;
				}
				Hashtable ht = new Hashtable ();
				ht.Add ("from", panel.transform.localPosition.x);
				ht.Add ("to", -w);
				ht.Add ("time", time);
				ht.Add ("easetype", iTween.EaseType.linear);
				ht.Add ("onupdate", "OnMovingUpdateH");
				ht.Add ("oncomplete", "OnMovingComp");
				iTween.ValueTo (gameObject, ht);
			}
		}
	}
	
	/// <summary>
	/// 计算出总高度
	/// </summary>
	/// <returns>The total height.</returns>
	public float getTotalHeight ()
	{
		// A horizontal list is one row tall. A vertical list sums each row height through the
		// callback, or multiplies when no height callback is set.
		if (movement == UIScrollView.Movement.Horizontally) {
			return this.RowHeight;
		} else {
			float height = 0;
			if (this.DataCount > 0) {
				if (heightForRowAtIndexPath != null) {
					for (int i = 0; i < DataCount; i++) {
						height += HeightForRowAtIndexPath (i);
					}
				} else {
					height = this.DataCount * this.RowHeight;
				}
			}
			
			return height;
		}
	}
	
	/// <summary>
	/// 存储记录最接近中心点的点
	/// </summary>
	/// <returns>Scale for item at index path</returns>
	/// <param name="index">Index.</param>
	private float ScaleForItemAtIndexPath (int index)
	{
		// Returns 1 when focus scaling is off, focusScale is at most 1, or the index is not among
		// the visible items. It also returns 1 when the item's span, shifted by the scroll view's
		// x, lies wholly outside the band focusOffset ± focusArea/2.
		if (!focusItem || focusScale <= 1f || index < startIndex || index >= startIndex + itemList.Count || itemList.Count == 0) {
			return 1f;
		}
		Vector3 pos = this.dragPanel.transform.localPosition;
		float itemPos = (itemList [index - startIndex] as MonoBehaviour).transform.localPosition.x;

		if (itemPos + pos.x + CellWidth <= focusOffset - focusArea / 2 ||
				itemPos + pos.x >= focusOffset + focusArea / 2) {
			return 1f;
		}
		
		bool mark = itemPos + pos.x <= focusOffset - focusArea / 2;
		float finalScale = 1.0f;
		if(mark){
			finalScale = (2 * (focusScale - 1) * (itemPos + pos.x - focusOffset)
			              + focusScale * (CellWidth + focusArea));
			finalScale /= (focusArea + CellWidth * (2 - focusScale));
		}else{
			finalScale = (-2 * (focusScale - 1) * (itemPos + pos.x - focusOffset)
			              + focusScale * (CellWidth + focusArea));
			finalScale /= (focusArea = CellWidth * focusScale);
		}
		return finalScale;
	}
	
	/// <summary>
	/// 设置列表项的大小
	/// </summary>
	/// <param name="scale">Scale.</param>
	/// <param name="item">Item.</param>
	private void ScaleItem (float scale, IListItem item)
	{
		// Only x and y scale are set; z is kept.
		Vector3 pos = (item as MonoBehaviour).transform.localScale;
		pos.x = scale;
		pos.y = scale;
		(item as MonoBehaviour).transform.localScale = pos;
	}

	/// <summary>
	/// 当只有一个屏幕的时候就取消掉滑动的功能
	/// 而对于FocusItem的水平滚动，必须要填充一个屏距，所以要减去这么一个屏距，然后保证列表正好会滚动到一个屏距
	/// </summary>
	/// <value><c>true</c> if this instance is one page; otherwise, <c>false</c>.</value>
	private bool IsOnePage {
		// With a height callback, the list counts as one page unless the summed heights exceed
		// half the clip height: with clip 400, three rows of 60 (180) count as one page, but a
		// fourth (240) does not. With fixed heights, floor(400/100) = 4 rows fit. Horizontal lists
		// subtract FocusSpace first.
		get{
			if (movement == UIScrollView.Movement.Vertically) {
				if(heightForRowAtIndexPath != null)
				{
					float height = 0;
					for(int i=0; i<DataCount; i++)
					{
						height += HeightForRowAtIndexPath(i);
						if(height > (panel.baseClipRegion.w/2))
							return false;
					}
					return true;
				} else 
					return Mathf.FloorToInt(panel.finalClipRegion.w / RowHeight) >= DataCount;
				
			} else {
				return Mathf.FloorToInt((panel.finalClipRegion.z - FocusSpace) / CellWidth) >= DataCount;
			}
		}
	}
	
	/// <summary>
	/// 检查是否到底端，滚动到底部的时候要触发load事件
	/// </summary>
	private void CheckEnd ()
	{
		// An empty list clears the latch so the next fill can fire the event again.
		if (itemList == null || itemList.Count == 0) {
			if(bEnd)
				bEnd = false;
			return;
		}
		
		// Bottom edge of the clip region in panel coordinates.
		float bottom = panel.baseClipRegion.y - panel.baseClipRegion.w / 2;
		
		//之前不在底部，滚动之后进入底部
		if ((itemList [itemList.Count - 1] as MonoBehaviour).transform.localPosition.y - HeightForRowAtIndexPath (itemList [itemList.Count - 1].ItemIndex) > bottom && !bEnd){
			bEnd = true;
			
			if (onEndHandler != null){
				onEndHandler(this, EventArgs.Empty);
			}
		}
		
		// The latch clears once the last row's bottom edge drops back below the clip bottom.
		if ((itemList [itemList.Count - 1] as MonoBehaviour).transform.localPosition.y - HeightForRowAtIndexPath (itemList [itemList.Count - 1].ItemIndex) <= bottom && bEnd)
			bEnd = false;
	}
	
	/// <summary>
	/// Raised by CheckEnd with EventArgs.Empty when the end of the list comes into view.
	/// </summary>
	public event EventHandler<EventArgs> onEndHandler;


	
	/// <summary>
	/// 列表自动滚动效果
	/// </summary>
	private void ItemsAutoLayout ()
	{
		float offset = offsetX;
		float tmp = offset - clippedItemSize;
		// Items are repacked from the first item's current x, each placed one width after the
		// previous, with y and z set to 0.
		tmp = (itemList[0] as MonoBehaviour).transform.localPosition.x;
		foreach (IListItem item in itemList) {
			(item as MonoBehaviour).transform.localPosition = new Vector3 (tmp, 0, 0);
			tmp += WidthForColAtIndexPath (item.ItemIndex);
		}
	}
	
	/// <summary>
	/// List中插入一项
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="item">Item.</param>
	private void InsertItem (int index, IListItem item)
	{
		// Reparenting keeps the world position, so local position and scale are restored
		// afterward.
		itemList.Insert (index, item);


		Vector3 pos = item.Position;
		Vector3 scale = (item as MonoBehaviour).transform.localScale;
		(item as MonoBehaviour).transform.parent = this.dragPanel.transform;
		(item as MonoBehaviour).transform.localPosition = pos;
		(item as MonoBehaviour).transform.localScale = scale;
	}
	
	/// <summary>
	/// 父类更新垂直偏移之后调用
	/// </summary>
	/// <param name="v">V.</param>
	private void OnMovingUpdateV (float v)
	{
		// iTween supplies an absolute panel y, which is turned into a relative move so the scroll
		// view's normal move path and SwapItems run.
		Vector3 relative = new Vector3 (0, v - panel.transform.localPosition.y, 0);
		dragPanel.MoveRelative (relative);
	}
	
	private void OnMovingUpdateH (float v)
	{
		Vector3 relative = new Vector3 (v - panel.transform.localPosition.x, 0, 0);
		dragPanel.MoveRelative (relative);
	}
	
	/// <summary>
	/// 滚动完成后触发
	/// </summary>
	private void OnMovingComp ()
	{
		// Clears the guard so another animated Focus can start.
		moving = false;
		if (onMoveFinished != null)
			onMoveFinished ();
	}

	/// <summary>
	///列表拖动开始触发的委托回调
	/// </summary>
	public OnListViewDragBegin onListViewDragBegin;
    private void OnDragBegin()
    {
		if (onListViewDragBegin != null) {//用于点击弹起侧栏
			onListViewDragBegin ();
		}
    }
    
	/// <summary>
	/// 完成拖动列表，回弹之后触发的回调
	/// </summary>
	public OnListViewDragFinished onListViewDragFinished;
	private void OnDragFinished ()
	{
        // With focus effects on, the list snaps to the nearest item before listeners are notified.
        if (focusItem)
            Recenter();
		if (onListViewDragFinished != null) {
			onListViewDragFinished ();
		}
	}
	
	/// <summary>
	/// 绘制数据
	/// </summary>
	/// <param name="obj">Object.</param>
	private void AddChilde (GameObject obj)
	{
		Vector3 pos = obj.transform.localPosition;
		Vector3 scale = obj.transform.localScale;
		obj.transform.parent = this.dragPanel.transform;
		obj.transform.localPosition = pos;
		obj.transform.localScale = scale;
	}
	
	/// <summary>
	/// 滚动完成之后接近中线的位置().
	/// 有周边的三中情况
	/// | N-1 |      N       | N+1 | 最接近的是n，则滚动到N的位置，N-1和n位置没有影响
	/// |             N-1 |      N       | 最接近的是N-1，那么N的中心点和滚动之后的中点之间会相距一个view，所以总体滚动到比N所在的中心点大一个视窗范围
	/// |     N       |    N+1         | 最接近的是N+1，滚动范围偏小
	/// </summary>
	private void Recenter ()
	{
		// The two visible items nearest FocusCenter are found in world space. Vertical rows are
		// measured at their mid-height and at the focus x; horizontal items at their left x and
		// the focus y.
		Transform mTrans = this.dragPanel.panel.cachedTransform;
		Vector3 tcpvFrom = FocusCenter;
		tcpvFrom = mTrans.parent.TransformPoint (tcpvFrom);
		Vector3 tcpvTo = tcpvFrom;
		// Momentum is cleared so the drag does not keep moving the list against the spring.
		dragPanel.currentMomentum = Vector3.zero;
		float leftShortest = float.MaxValue, rightShortest = float.MaxValue;
		Transform leftIndex = null, rightIndex = null;
		Vector3 leftPos = Vector3.zero, rightPos = Vector3.zero;
		int leftItemIndex = 0, rightItemIndex = 0;
		
		for (int i = 0, imax = itemList.Count; i < imax; ++i) {
			Vector3 pos = (itemList[i] as MonoBehaviour).transform.localPosition;
			if (movement == UIScrollView.Movement.Vertically) {
				pos.y -= HeightForRowAtIndexPath (itemList [i].ItemIndex) / 2;
				pos.x = this.FocusCenter.x;
			} else {
				pos.y = FocusCenter.y;
			}
			pos = mTrans.TransformPoint (pos);
			
			float sqr = Vector3.SqrMagnitude (pos - tcpvFrom);
			// left* holds the nearest item and right* the second nearest. When a new nearest is
			// found, the old nearest is demoted only if it beat the current second.
			if (sqr < leftShortest) {
				if (leftShortest < rightShortest) {
					rightShortest = leftShortest;
					rightIndex = leftIndex;
					rightPos = leftPos;
					rightItemIndex = leftItemIndex;
				}
				
				leftShortest = sqr;
				leftIndex = (itemList[i] as MonoBehaviour).transform;
				leftPos = pos;
				leftItemIndex = itemList[i].ItemIndex;
			} else if (sqr < rightShortest) {
				rightShortest = sqr;
				rightIndex = (itemList[i] as MonoBehaviour).transform;
				rightPos = pos;
				rightItemIndex = itemList[i].ItemIndex;
			}
		}
		
		// If the nearest item is already focused and the runner-up is close enough, the runner-up
		// is chosen, so a short drag still moves focus.
		if (smoothPara * leftShortest > rightShortest) {
			if (FocusedItemIndex == leftItemIndex) {
				
				leftShortest = rightShortest;
				leftIndex = rightIndex;
				leftPos = rightPos;
				leftItemIndex = rightItemIndex;
			}
		}
		
		if (leftIndex != null) {
			// The offset between the chosen item and the focus centre is computed in panel-local
			// space, and the panel springs by that amount.
			Vector3 v0 = mTrans.InverseTransformPoint (leftPos);
			Vector3 v1 = mTrans.InverseTransformPoint (tcpvTo);
			
			Vector3 v2 = v0 - v1;
			
			if (leftItemIndex > 0) {
				// WidthForColAtIndexPath returns CellWidth for every column, so this adjustment is
				// zero.
				v2.x -= WidthForColAtIndexPath (leftItemIndex - 1) - CellWidth;
			}
			focusedItemIndex = leftItemIndex;
			SpringPanel.Begin (this.dragPanel.gameObject,
			                   mTrans.localPosition - v2, springStrength).onFinished = OnSpringFinished;
		}
	}
	
	/// <summary>
	/// 焦点item的位置
	/// </summary>
	/// <value>The focus center.</value>
	private Vector3 FocusCenter {
		get {
			// Panel position plus clip centre, shifted along the scroll axis by focusOffset from
			// the clip's centre and by half a scaled cell. Horizontally, with clip centre x 400,
			// width 800, focusOffset 200, CellWidth 400 and focusScale 1: 400 + 200 - 400 - 200 =
			// 0.
			Vector4 clip = panel.finalClipRegion;
			Transform mTrans = panel.cachedTransform;
			Vector3 localPos = mTrans.localPosition;
			localPos.x += clip.x;
			localPos.y += clip.y;
			
			if (movement == UIScrollView.Movement.Vertically) {
				localPos.y += focusOffset - clip.w / 2;
				localPos.y += RowHeight * focusScale / 2;
			} else {
				localPos.x += focusOffset - clip.z / 2;
				localPos.x -= CellWidth * focusScale / 2;
			}
			return localPos;
		}
	}
	
	/// <summary>
	/// 列表滚动完成之后触发此事件
	/// </summary>
	private void OnSpringFinished ()
	{
		// Unity's overloaded bool check on this is false once the component is destroyed, so no
		// callback fires for a dead list.
		if (this && onFinished != null)
			onFinished ();
	}

	/// <summary>
	/// 移动列表
	/// </summary>
	/// <param name="relative">Relative.</param>
	private void MoveRelative (Vector3 relative)
	{
		dragPanel.MoveRelative (relative);
	}
	
	/// <summary>
	/// 设置移动的中间点到焦点的距离
	/// </summary>
	/// <value>The focus space.</value>
	private float FocusSpace {
		get {
			if (!focusItem)
				return 0;
			if (movement == UIScrollView.Movement.Vertically)
				return 0;
			// Extra width a scaled focus item needs: focusScale 1.5 with CellWidth 400 gives 200.
			return (focusScale - 1) * CellWidth;
		}
	}
	
	/// <summary>
	/// 用于更新大小重新绘制的标志
	/// </summary>
	private bool bRefresh;
	
	/// <summary>
	/// 刷新列表
	/// </summary>
	public void Update ()
	{
		// With ExecuteInEditMode this also runs in the editor. The flag makes the refresh run once
		// per request.
		if (bRefresh) {
			bRefresh = false;
			UpdateBounds ();
			panel.Refresh ();
		}
	}

	private int DataCount {
		get {
			// Calls the callback on every access, so loops that test DataCount invoke numOfRows on
			// each pass.
			return numOfRows == null ? 0 : numOfRows (this);
		}
	}
}
