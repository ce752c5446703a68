/*
 * Stores map data arrays in a ScriptableObject asset and unpacks a flat array into a
 * two-dimensional grid.
 */
using UnityEngine;

public class MapLib : ScriptableObject
{
	public const int MAP_WIDTH = 800;
	public const int MAP_HEIGHT = 800;
	public const string libPath = "Assets/Resources/-MapLib.asset";
	
	[SerializeField]
	public int[] rawData = default(int[]);
	
    [SerializeField]
	public int[] rawDecData = default(int[]);
	
	public static int[,] indexMap;
	
	public static int[,] ConvertRawData(int[] data, int rawRow, int rowCol)
	{
		int[,] _map = new int[rawRow,rowCol];
		// indexMap is shared static state, rebuilt on every call, that maps each cell back to its
		// flat index.
		indexMap = new int[rawRow,rowCol];
		
		for (int i = 0; i < data.Length; i++) {
			// Element i goes to (i % rawRow, i / rawRow); with rawRow 800, i = 1601 lands at (1,
			// 2).
			int x = i % rawRow;
			int y = i / rawRow;
			indexMap[x,y] = i;
			_map[x,y] = data[i];
		}
		
		return _map;
	}
}
