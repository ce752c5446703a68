/*
 * Resolves world coordinates to MapCellVO objects through a 30 by 30 buffer of reused cells.
 * Terrain and decoration types are read from a MapLib asset loaded from Resources when first
 * needed. GetCell normalizes world coordinates into the repeating map cycle and picks a buffer
 * slot from the local coordinate modulo 30. It then refreshes that cell's kingdom and terrain
 * type, and wipes its object data when the slot last held a different world position. FindPath
 * separately builds a three-point route through a corner.
 */
using GKServer;
using System.Collections.Generic;
using UnityEngine;


namespace WelveLia
{
	public class MapVO : WelveLiaVO
	{
		static public MapCoord MIDDLE = new MapCoord(399, 399);
		private MapCellVO[,] mapCells;
		public MapLib lib;

		public	MapVO()
		{
			// Local coordinates 30 apart share one slot, so a cell is overwritten when a farther
			// position lands on it.
			mapCells = new MapCellVO[30, 30];
		}

		public	MapCellVO GetCell(int worldX, int worldY)
		{
			//检测localx和y值
			int kid = ServerProxy.Instance.GetKingDomByWorldCoord(new MapCoord(worldX, worldY));
			int localX = Utils.NormalizeIndex(worldX, MapConstants.CYCLE_X);
			int localY = Utils.NormalizeIndex(worldY, MapConstants.CYCLE_Y);

			int q = GetBufferQ(localX);
			int r = GetBufferR(localY);
			MapCellVO mapCell = mapCells[q,r];//获取对应缓冲区的格子
			if (mapCell == null) {
				mapCell = new MapCellVO(localX, localY, kid);//没有则新建一个格子
			} 
			// The old world position is read before UpdateMapCoord changes the offset; comparing
			// it below detects a slot being reused for another position.
			int worldx = mapCell.worldx;
			int worldy = mapCell.worldy;
			mapCell.UpdateMapCoord(kid);

			CreateMapCellVOFromMapLib(localX, localY, mapCell);//根据村世界地图值和width查找type
			if (worldx != worldX || worldy != worldY) {//如果格子的坐标和世界地图坐标不对应，需要清除原数据并重设格子坐标
				mapCell.Clear();
				mapCell.localX = localX;
				mapCell.localY = localY;

			}
			SetCell (worldX, worldY, mapCell);//设置格子
			return mapCell;
		}
			
		public void	SetCell(int worldX, int worldY, MapCellVO vo)
		{
			int localX = Utils.NormalizeIndex(worldX, MapConstants.CYCLE_X);
			int localY = Utils.NormalizeIndex(worldY, MapConstants.CYCLE_Y);

			int q = GetBufferQ (localX);
			int r = GetBufferR (localY);

			mapCells [q, r] = vo;
		}

		/// <summary>
		/// Reads lib directly, so it depends on GetCell having already loaded it.
		/// </summary>
		public int GetDecType(int worldX, int worldY)
		{
			int localX = Utils.NormalizeIndex(worldX, MapConstants.CYCLE_X);
			int localY = Utils.NormalizeIndex(worldY, MapConstants.CYCLE_Y);

			return GetTypeFromRawData(localX, localY, lib.rawDecData);
		}

		private void CreateMapCellVOFromMapLib(int x, int y, MapCellVO mapCell)
		{ 
			if(lib == null)
			{
				LoadMapLib ();
			}

			x = Utils.NormalizeIndex (x, MapConstants.CYCLE_X);
			y = Utils.NormalizeIndex (y, MapConstants.CYCLE_Y);

			mapCell.type = GetTypeFromRawData (x, y, lib.rawData);
		}

		private void LoadMapLib()
		{
			lib = Resources.Load<MapLib> ("-MapLib");
		}

		private int GetTypeFromRawData(int x, int y, int[] rawData)
		{
			// index wraps x and y into one CHUNK_X by CHUNK_Y block of a table.
			int index = x % MapConstants.CHUNK_X + y % MapConstants.CHUNK_Y * MapConstants.CHUNK_X;

			// rawData holds 6400-entry tables, and this row-major coordinate picks one: below
			// 256000 (rows under 320) the first, below 384000 (rows up to 479) the second, except
			// the 360 to 439 square that reads an 80-wide third table, and above that the fourth.
			// For example, (400, 400) gives 320400, inside the square, so it reads rawData[12800 +
			// 40 + 40 * 80].
			int server_coord = x + y * 800;
			int type = 0;
			int chunkSize = 6400;
			int totalSwap = 10;
			if (server_coord < chunkSize * totalSwap * 4)
			{
				type = rawData[index];
			}
			if (server_coord >= chunkSize * totalSwap * 4 && server_coord < chunkSize * totalSwap * 6)
			{
				int specialX = 360;
				int specialWidth = 440;
				int specialY = 360;
				int specialHeight = 440;

				if (x >= specialX && x < specialWidth && y >= specialY && y < specialHeight)
				{
					index = (x - specialX) + (y - specialY) * 80;
					type = rawData[chunkSize * 2 + index];
				}
				else
				{
					type = rawData[chunkSize + index];      //交换data2数组
				}
			}
			if (server_coord >= chunkSize * totalSwap * 6)
			{
				type = rawData[chunkSize * 3 + index];
			}
			return type;
		}

		private int GetBufferQ(int q)
		{
			// Buffer slot for a local coordinate; for example, 95 maps to slot 5.
			return q % 30;
		}

		private int GetBufferR(int r)
		{
			return r % 30;
		}

		/// <summary>
		/// Returns start, a corner and end. When the offsets share a sign, the corner is (start.x,
		/// end.y) when moving positive and (end.x, start.y) when moving negative. With opposite
		/// signs, the corner shifts along the larger axis by their sum: from (0,0) to (3,-5), the
		/// sum is -2, so the corner is (3,-3). If either offset is zero or the two cancel, the
		/// corner stays MapCoord.zero.
		/// </summary>
		public static List<MapCoord> FindPath(MapCoord start, MapCoord end) {
			MapCoord corner = MapCoord.zero;
			int xOffset = end.x - start.x;
			int yOffset = end.y - start.y;
			int xysum = xOffset + yOffset;
			int mul = xOffset * yOffset;
			if (mul > 0) {
				if (xOffset > 0) {
					corner = new MapCoord (start.x, end.y);
				}
				if (xOffset < 0) {
					corner = new MapCoord (end.x, start.y);
				}
			}
			if (mul < 0 && xysum != 0) {
				if (Mathf.Abs (xOffset) < Mathf.Abs (yOffset)) {
					corner = new MapCoord (end.x, end.y - xysum);
				} else {
					corner = new MapCoord (start.x + xysum, start.y);
				}
			}

			//create result array.
			List<MapCoord> points = new List<MapCoord>() {
					start,
					corner,
					end
				};

			return points;
		}

		/// <summary>
		/// Clears each buffered cell's object data but leaves the cells in their slots.
		/// </summary>
		public void Clear() 
		{
			MapCellVO tempMapCell;
			for (int j = 0; j < mapCells.GetLength(0); j++) 
			{
				for (int k = 0; k < mapCells.GetLength(1); k++) 
				{
					tempMapCell = mapCells[j, k];
					if(tempMapCell != null)
					{
						tempMapCell.Clear();
					}
				}
			}
		}
	}
}
