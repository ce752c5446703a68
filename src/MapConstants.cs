/*
 * Holds static lookup data for world-map tiles: fixed map dimensions, tables that map 6-bit masks
 * to a tile value and a rotation angle, and integer type lists grouped by terrain kind. IsIce and
 * IsFire test membership with a linear List.Contains. Every collection is a public mutable static,
 * so a change made anywhere affects all readers.
 */
using System.Collections.Generic;
using SELSAVIO.MVC;

public class MapConstants
{
	/// <summary>
	/// MAX_X and MAX_Y are one below the 800 cycle length, and CHUNK_X times GRID_LEN is 80 × 10 =
	/// 800.
	/// </summary>
	public const int MAX_X = 799;
	public const int MAX_Y = 799;
	public const int CYCLE_X = 800;
	public const int CYCLE_Y = 800;
	public const int GRID_LEN = 10;
	public const int CELL_LEN = 3;
	public const int CHUNK_X = 80;
	public const int CHUNK_Y = 80;
	/// <summary>
	/// The range 100 to 126 covers ice types 100–105 and fire types 106–126 from the lists below.
	/// </summary>
	public const int MIN_TYPE_100 = 100;
	public const int MAX_TYPE_100 = 126;

	/// <summary>
	/// Keys are 6-bit masks, and masks that are cyclic rotations of each other within six bits
	/// share one value. For example 3 (000011), 6, 12, 24, 48 and 33 (100001) all map to 30. Masks
	/// 0 and 63 have no entry.
	/// </summary>
	public static Dictionary<int, int> tileLib = new Dictionary<int, int>
	{
		{ 1, 10 },
		{ 2, 10 },
		{ 4, 10 },
		{ 8, 10 },
		{ 16, 10 },
		{ 32, 10 },
		{ 3, 30 },
		{ 6, 30 },
		{ 12, 30 },
		{ 24, 30 },
		{ 48, 30 },
		{ 33, 30 },
		{ 5, 50 },
		{ 10, 50 },
		{ 20, 50 },
		{ 40, 50 },
		{ 17, 50 },
		{ 34, 50 },
		{ 7, 70 },
		{ 14, 70 },
		{ 28, 70 },
		{ 56, 70 },
		{ 49, 70 },
		{ 35, 70 },
		{ 9, 90 },
		{ 18, 90 },
		{ 36, 90 },
		{ 11, 110 },
		{ 22, 110 },
		{ 44, 110 },
		{ 25, 110 },
		{ 50, 110 },
		{ 37, 110 },
		{ 19, 110 },
		{ 38, 110 },
		{ 13, 110 },
		{ 26, 110 },
		{ 52, 110 },
		{ 41, 110 },
		{ 15, 150 },
		{ 30, 150 },
		{ 60, 150 },
		{ 57, 150 },
		{ 51, 150 },
		{ 39, 150 },
		{ 23, 230 },
		{ 46, 230 },
		{ 29, 230 },
		{ 58, 230 },
		{ 53, 230 },
		{ 43, 230 },
		{ 27, 270 },
		{ 54, 270 },
		{ 45, 270 },
		{ 31, 310 },
		{ 62, 310 },
		{ 61, 310 },
		{ 59, 310 },
		{ 55, 310 },
		{ 47, 310 }
	};

	/// <summary>
	/// Keys match tileLib's. For example 1, 2, 4, 8, 16 and 32 give -120, -60, 0, 60, 120 and 180,
	/// one 60-degree step per one-bit cyclic left shift.
	/// </summary>
	public static Dictionary<int, int> tileRotateLib = new Dictionary<int, int>
	{
		{ 1, -120 },
		{ 2, -60 },
		{ 4, 0 },
		{ 8, 60 },
		{ 16, 120 },
		{ 32, 180 },
		{ 3, -120 },
		{ 6, -60 },
		{ 12, 0 },
		{ 24, 60 },
		{ 48, 120 },
		{ 33, 180 },
		{ 5, -180 },
		{ 10, -120 },
		{ 20, -60 },
		{ 40, 0 },
		{ 17, 60 },
		{ 34, 120 },
		{ 7, -60 },
		{ 14, 0 },
		{ 28, 60 },
		{ 56, 120 },
		{ 49, 180 },
		{ 35, -120 },
		{ 9, -120 },
		{ 18, -60 },
		{ 36, 0 },
		{ 11, 120 },
		{ 22, 60 },
		{ 44, 0 },
		{ 25, -60 },
		{ 50, -120 },
		{ 37, -180 },
		{ 19, 120 },
		{ 38, 180 },
		{ 13, -120 },
		{ 26, -60 },
		{ 52, 0 },
		{ 41, 60 },
		{ 15, 0 },
		{ 30, 60 },
		{ 60, 120 },
		{ 57, 180 },
		{ 51, -120 },
		{ 39, -60 },
		{ 23, -60 },
		{ 46, 0 },
		{ 29, 60 },
		{ 58, 120 },
		{ 53, 180 },
		{ 43, -120 },
		{ 27, 0 },
		{ 54, 60 },
		{ 45, 120 },
		{ 31, 0 },
		{ 62, 60 },
		{ 61, 120 },
		{ 59, 180 },
		{ 55, -120 },
		{ 47, -60 }
	};

	/// <summary>
	/// Keys are the snow and sand types; the values number the snow types 0–5 and the sand types
	/// 0–3.
	/// </summary>
	public static Dictionary<int, int> repeatRand = new Dictionary<int, int>
	{
		{ 16, 0 },
		{ 17, 1 },
		{ 18, 2 },
		{ 19, 3 },
		{ 20, 4 },
		{ 27, 5 },
		{ 21, 0 },
		{ 22, 1 },
		{ 23, 2 },
		{ 24, 3 }
	};

	public static Dictionary<int, int> typeRand = new Dictionary<int, int>
	{
		{ 1600, 7 },
		{ 1601, 2 },
		{ 1603, 4 },
		{ 1635, 2 },
		{ 2100, 4 },
		{ 2102, 2 },
		{ 2103, 3 },
		{ 2135, 2 },
		{ 2614, 3 },
		{ 2633, 3 },
		{ 2649, 3 }
	};

	/// <summary>
	/// Starts empty and is not filled by this class.
	/// </summary>
	public static List<int> typeFile = new List<int>();

	/// <summary>
	/// Holds exactly the snow, sand and water types listed below.
	/// </summary>
	public static List<int> needFillTypes = new List<int>
	{
		16,
		17,
		18,
		19,
		20,
		21,
		22,
		23,
		24,
		26,
		27
	};

	/// <summary>
	/// Holds the water type and the first entries of stonetypes and fireTypes.
	/// </summary>
	public static List<int> blockList = new List<int>
	{
		26,
		70,
		78
	};

	public static List<int> watertypes = new List<int>
	{
		26
	};

	public static List<int> iceTypes = new List<int>
	{
		83,
		88,
		89,
		90,
		91,
		92,
		93,
		94,
		95,
		96,
		97,
		98,
		99,
		100,
		101,
		102,
		103,
		104,
		105
	};

	public static List<int> fireTypes = new List<int>
	{
		78,
		79,
		80,
		81,
		82,
		84,
		85,
		86,
		87,
		106,
		107,
		108,
		109,
		110,
		111,
		112,
		113,
		114,
		115,
		116,
		117,
		118,
		119,
		120,
		121,
		122,
		123,
		124,
		125,
		126,
		127,
		128,
		129,
		130,
		131,
		132,
		133,
		134,
		135,
		136,
		137,
		138,
		139,
		140,
		141,
		142,
		143
	};

	public static List<int> stonetypes = new List<int>
	{
		70,
		71,
		72,
		73,
		74,
		75,
		76,
		77
	};

	public static List<int> snowTypes = new List<int>
	{
		16,
		17,
		18,
		19,
		20,
		27
	};

	public static List<int> sandTypes = new List<int>
	{
		21,
		22,
		23,
		24
	};

	public static List<int> decTypes = new List<int>
	{
		31,
		32,
		33,
		34,
		35,
		36,
		37,
		38,
		39,
		40,
		41,
		42,
		43,
		44,
		45,
		46,
		47,
		48,
		49,
		50,
		51,
		58,
		59,
		60,
		61,
		63,
		64,
		65,
		66
	};

	/// <summary>
	/// Every entry also appears in decTypes, which adds 58–61 and 63–66.
	/// </summary>
	public static List<int> treeTypes = new List<int>
	{
		31,
		32,
		33,
		34,
		35,
		36,
		37,
		38,
		39,
		40,
		41,
		42,
		43,
		44,
		45,
		46,
		47,
		48,
		49,
		50,
		51
	};

	public static List<int> grassTypes = new List<int>
	{
		1,
		2,
		3,
		4,
		5,
		6,
		7,
		8,
		9,
		10,
		11
	};

	/// <summary>
	/// Keys are the first type of snowTypes, sandTypes and watertypes.
	/// </summary>
	public static Dictionary<int, string> dirDic = new Dictionary<int, string>
	{
		{ 16, "snow" },
		{ 21, "sand" },
		{ 26, "water" }
	};

	public static bool IsIce(int type)
	{
		return iceTypes.Contains(type);
	}

	public static bool IsFire(int type)
	{
		return fireTypes.Contains(type);
	}

	public MapConstants()
	{
	}
}
