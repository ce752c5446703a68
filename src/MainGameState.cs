/// <summary>
/// LOADING is the scene state MainGame holds before the player first switches view.
/// </summary>
public static class MainGameState
{
	public const SceneState LOADING = SceneState.CitySene;
}
