/// <summary>
/// Which view the main game shows. CitySene is the state the game starts in, the city.
/// </summary>
public enum SceneState
{
	CITY = 0,
	CitySene = CITY,
	MAP = 1,
	WORLD = 2,
}
