/// <summary>
/// Base mediator for a SimpleListView: it hooks the view's item-click and load-more events on
/// registration, unhooks them on removal, and forwards both to virtual methods that do nothing
/// here, so subclasses override those methods to react.
/// </summary>
public class SimpleListViewMediator : GKContentMediator
{
	public SimpleListViewMediator(string name, SimpleListView listView)
		:base(name, listView)
	{}
	
	public override void OnRegister() 
	{
		base.OnRegister();
		ListView.OnClickListItem += OnClickListItem;
		ListView.OnLoadMore += OnLoadMore;
	}

	public override void OnRemove() 
	{
		base.OnRemove();
		ListView.OnClickListItem -= OnClickListItem;
		ListView.OnLoadMore -= OnLoadMore;
	}

	protected SimpleListView ListView
	{
		get { return m_viewComponent as SimpleListView; }
	}
	
	protected virtual void OnLoadMore(int numLoadedPages)
	{}

	protected virtual void OnClickListItem(object itemData)
	{}
}
