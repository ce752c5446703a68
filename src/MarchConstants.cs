/*
 * Holds march and gathering numbers as constants. Three properties read integer values from the
 * game config table by numeric key and fall back to a fixed default while the key is absent.
 */
using SELSAVIO.MVC;

public class MarchConstants
{
	public const int DEFAULT_SPEED = 10;
	public const int DEFAULT_LOAD = 1;
	public const int BUILD_FOG_TOWER_SPEED = 24;
	public const int GATHER_FOOD_PER_HOUR = 54000;
	public const int GATHER_WOOD_PER_HOUR = 54000;
	public const int GATHER_STONE_PER_HOUR = 9000;
	public const int GATHER_ORE_PER_HOUR = 2250;
	public const int GATHER_GOLD_PER_HOUR = 3;
	public const float LOAD_COEF_RES_FOOD = 1f;
	public const float LOAD_COEF_RES_WOOD = 1f;
	public const float LOAD_COEF_RES_STONE = 6f;
	public const float LOAD_COEF_RES_ORE = 24f;
	public const float LOAD_COEF_RES_GOLD = 1000f;

	public static int SECONDS_BASE_PER_TILE
	{
		get
		{
			// Rechecked on every read, so the value switches from 120 to the configured one once
			// the table holds key 101005. A stored value that Convert.ToInt32 cannot convert
			// throws.
			if (GDSManager.Instance.gameconfigGDS.ContainsKey(101005))
			{
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[101005]);
			}
			return 120;
		}
	}

	public static int SECONDS_PER_TILE_TO_SCOUT_MULTIPLER
	{
		get
		{
			if (GDSManager.Instance.gameconfigGDS.ContainsKey(101006))
			{
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[101006]);
			}
			return 24;
		}
	}

	public static int RESOURCE_HELP_SPEED
	{
		get
		{
			if (GDSManager.Instance.gameconfigGDS.ContainsKey(101011))
			{
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[101011]);
			}
			return 20;
		}
	}
}
