/// <summary>
/// The type of a GDS_monster row: 1 is a monster with a model, 2 a fog tower.
/// </summary>
public enum MonsterType
{
	FOG_TOWER = 2,
	MERCHANT = 3,
}
