using SELSAVIO.MVC;

/// <summary>
/// Paths, under Resources, of the prefabs for window contents, window styles and city buildings:
/// a content id (a view's [ContentID]) gives "Prefabs/UI/Content/&lt;contentId&gt;", a style id
/// (WindowStyle) gives "Prefabs/UI/Style/&lt;styleId&gt;", a building type name (GDS_buildings
/// TYPE in lower case) gives "Prefabs/Buildings/&lt;type&gt;".
/// </summary>
public class PrefabManager : Proxy
{
	public new const string NAME = "PrefabManager";

	private const string CONTENT_PATH = "Prefabs/UI/Content/";
	private const string STYLE_PATH = "Prefabs/UI/Style/";
	private const string BUILDING_PATH = "Prefabs/Buildings/";

	public PrefabManager() : base(NAME)
	{
	}

	public static PrefabManager Instance
	{
		get { return Facade.Instance.RetrieveProxy(NAME) as PrefabManager; }
	}

	public string GetContentPath(string contentId)
	{
		return CONTENT_PATH + contentId;
	}

	public string GetStylePath(string styleId)
	{
		return STYLE_PATH + styleId;
	}

	public string GetBuildingPath(string buildingType)
	{
		return BUILDING_PATH + buildingType;
	}
}
