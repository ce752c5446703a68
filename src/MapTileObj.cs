/*
 * Draws a single map tile. It picks a texture path from the cell's type and, for cells in the
 * player's own kingdom, turns on side renderers for edges whose neighbouring server fields are
 * set. Show and Hide switch every side renderer off, so a reused object keeps no edges from its
 * previous cell. DisplayPath calls SetPath, which builds up to six bit values from the tile's
 * local coordinate. SetSide then activates the renderer named after each bit and gives it a
 * material shared through the base class cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WelveLia;

public class MapTileObj : MapRenderObj
{

	public List<MeshRenderer> sides;
	public static Dictionary<int, int> tileLib = new Dictionary<int, int>(){{ 1, 16 }, { 2, 16 }, { 4, 16 }, { 8, 16 }, { 16, 16 }, { 32, 16 }, { 3, 6 }, { 6, 6 }, { 12, 6 }, { 24, 6 }, { 48, 6 }, { 33, 6 }, { 5, 20 }, { 10, 20 }, { 20, 20 }, { 40, 20 }, { 17, 20 }, { 34, 20 }, { 7, 14 }, { 14, 14 }, { 28, 14 }, { 56, 14 }, { 49, 14 }, { 35, 14 }, { 9, 9 }, { 18, 9 }, { 36, 9 }, { 11, 25 }, { 22, 25 }, { 44, 25 }, { 25, 25 }, { 50, 25 }, { 37, 25 }, { 19, 25 }, { 38, 25 }, { 13, 25 }, { 26, 25 }, { 52, 25 }, { 41, 25 }, { 15, 51 }, { 30, 51 }, { 60, 51 }, { 57, 51 }, { 51, 51 }, { 39, 51 }, { 23, 23 }, { 46, 23 }, { 29, 23 }, { 58, 23 }, { 53, 23 }, { 43, 23 }, { 27, 27 }, { 54, 27 }, { 45, 27 }, { 21, 21 }, { 42, 21 }, { 31, 59 }, { 62, 59 }, { 61, 59 }, { 59, 59 }, { 55, 59 }, { 47, 59 }, { 63, 63 }, { 0, 0 }};
	public static Dictionary<int, int> tileRotateLib = new Dictionary<int, int>(){{ 1, -120 }, { 2, 180 }, { 4, 120 }, { 8, 60 }, { 16, 0 }, { 32, -60 }, { 3, 60 }, { 6, 0 }, { 12, -60 }, { 24, -120 }, { 48, 180 }, { 33, 120 }, { 5, 120 }, { 10, 60 }, { 20, 0 }, { 40, -60 }, { 17, -120 }, { 34, 180 }, { 7, 60 }, { 14, 0 }, { 28, -60 }, { 56, -120 }, { 49, 180 }, { 35, 120 }, { 9, 0 }, { 18, -60 }, { 36, -120 }, { 11, 180 }, { 22, 120 }, { 44, 60 }, { 25, 0 }, { 50, -60 }, { 37, -120 }, { 19, 180 }, { 38, 120 }, { 13, 60 }, { 26, 0 }, { 52, -60 }, { 41, -120 }, { 15, -120 }, { 30, 180 }, { 60, 120 }, { 57, 60 }, { 51, 0 }, { 39, -60 }, { 23, 0 }, { 46, -60 }, { 29, -120 }, { 58, 180 }, { 53, 120 }, { 43, 60 }, { 27, 0 }, { 54, -60 }, { 45, -120 }, { 21, 0 }, { 42, -60 }, { 31, 180 }, { 62, 120 }, { 61, 60 }, { 59, 0 }, { 55, -60 }, { 47, -120 }, { 63, 0 }, { 0, 0 }};
	public static List<int> tileScaleLib = new List<int>(){19, 38, 13, 26, 52, 41};

	/// <summary>
	/// One row per side bit, in the order 1, 2, 4, 8, 16, 32 that setSideMaterial picks; each row
	/// holds texture scale x, scale y, then offset x, offset y.
	/// </summary>
	private readonly float[][] TEXTURES_POS = new float[][]{new float[]{2f, 2f, 0.07813f, 0.5314f}, new float[]{2f, 2f, 0.07813f, -1.47f}, new float[]{2f, 2f, -1.92f, -1f}, new float[]{2f, 2f, 0.07813f, 0.5314f}, new float[]{2f, 2f, 0.07813f, -1.47f}, new float[]{2f, 2f, -1.92f, -1f}};


	public override void Show(MapCellVO vo, int moveState = -1)
	{
		// Sides are hidden before the base show, so edges from a previous cell are not left on.
		this.Unload();
		base.Show(vo, moveState);
	}

	protected override void DisplayPath()
	{
		int type = this.vo.type;
		// The thousands part picks the category and the remainder the tile number. Type 3012 gives
		// category 3 and index 12, so a fill category yields a path ending in the category's
		// folder plus 012, padded to three digits. Any other type yields tile/3012.
		int category = type / 1000;
		if (MapConstants.needFillTypes.Contains(category))
		{
			int tileIndex = type % 1000;
			string dir = MapConstants.dirDic[category];
			int id = tileIndex;
			this.tilePath = "Textures/Map/tile/" + dir + "/" + string.Format("{0:D3}", id);
		}
		else
		{
			this.tilePath = "Textures/Map/tile/" + type;
		}
		MapCoord world = new MapCoord(this.vo.worldx, this.vo.worldy);
		int kingDomByWorldCoord = ServerProxy.Instance.GetKingDomByWorldCoord(world);
		// Side edges are only worked out for cells whose world coordinate belongs to the local
		// kingdom; other cells get no sides from this call.
		if (kingDomByWorldCoord == GKGameVO.kid)
		{
			this.SetPath();
		}
	}

	private void SetPath()
	{
		ServerVO selfServerVO = ServerProxy.Instance.GetSelfServerVO();
		int localX = this.vo.localX;
		int localY = this.vo.localY;
		// Row parity picks between two sets of bits for cells in column 0 or 799 that are away
		// from the corners.
		bool isEvenRow = localY % 2 == 0;
		int side32 = 0;
		int side16 = 0;
		int side8 = 0;
		int side4 = 0;
		int side2 = 0;
		int side1 = 0;
		bool hasLeft = selfServerVO.LEFT > 0;
		bool hasLeftTop = selfServerVO.LEFT_TOP > 0;
		bool hasLeftBottom = selfServerVO.LEFT_BOTTOM > 0;
		bool hasTop = selfServerVO.TOP > 0;
		bool hasBottom = selfServerVO.BOTTOM > 0;
		bool hasRight = selfServerVO.RIGHT > 0;
		bool hasRightTop = selfServerVO.RIGHT_TOP > 0;
		bool hasRightBottom = selfServerVO.RIGHT_BOTTOM > 0;
		// Each sideN holds N or 0. Only cells with a coordinate of 0 or 799 can get a bit, and
		// each bit needs the matching neighbour field above zero. Example: localX 0 and localY 0
		// with LEFT and LEFT_TOP set gives 32, 16, 8 and 1.
		if (localX == 0)
		{
			if (localY == 0)
			{
				if (hasLeft)
				{
					side32 = 32;
					side1 = 1;
				}
				if (hasLeftTop)
				{
					side16 = 16;
					side8 = 8;
				}
			}
			else if (localY == 799)
			{
				if (hasLeft)
				{
					side32 = 32;
				}
				if (hasLeftBottom)
				{
					side2 = 2;
					side1 = 1;
				}
			}
			else if (hasLeft)
			{
				if (isEvenRow)
				{
					side32 = 32;
					side16 = 16;
					side1 = 1;
				}
				else
				{
					side32 = 32;
				}
			}
		}
		else if (localY == 0)
		{
			if (localX == 799)
			{
				if (hasRightTop)
				{
					side16 = 16;
					side8 = 8;
				}
				if (hasRight)
				{
					side4 = 4;
				}
			}
			else if (hasTop)
			{
				side16 = 16;
				side8 = 8;
			}
		}
		else if (localX == 799)
		{
			if (localY == 799)
			{
				if (hasRight)
				{
					side8 = 8;
					side4 = 4;
				}
				if (hasRightBottom)
				{
					side2 = 2;
					side1 = 1;
				}
			}
			else if (hasRight)
			{
				if (isEvenRow)
				{
					side4 = 4;
				}
				else
				{
					side8 = 8;
					side4 = 4;
					side2 = 2;
				}
			}
		}
		else if (localY == 799 && hasBottom)
		{
			side2 = 2;
			side1 = 1;
		}
		// All six calls are made even for unset bits; a value of 0 only finds a renderer if one is
		// named s_0.
		this.SetSide(side32);
		this.SetSide(side16);
		this.SetSide(side8);
		this.SetSide(side4);
		this.SetSide(side2);
		this.SetSide(side1);
	}

	/// <summary>
	/// Turns on the first side renderer named s_ plus the bit value, then stops; if none matches,
	/// nothing changes.
	/// </summary>
	private void SetSide(int index)
	{
		Color color = new Color(1f, 1f, 1f, 0.58f);
		string path = "Textures/Map/tile/fog/sides";
		foreach (MeshRenderer meshRenderer in this.sides)
		{
			if (meshRenderer.name == "s_" + index)
			{
				meshRenderer.gameObject.SetActive(true);
				// Every side of every tile shares this single cache entry. The first call builds
				// the material with alpha 0.58 and stores it; later calls reuse it and apply that
				// side's tiling through setSideMaterial.
				if (MapRenderObj.materialLib.ContainsKey(path))
				{
					meshRenderer.material = MapRenderObj.materialLib[path];
					this.setSideMaterial(index, meshRenderer.material);
				}
				else
				{
					Material material = new Material(Shader.Find(MapRenderObj.SHADER_NAME))
					{
						mainTexture = Resources.Load<Texture2D>(path)
					};
					meshRenderer.material = material;
					meshRenderer.material.color = color;
					MapRenderObj.materialLib.Add(path, material);
				}
				break;
			}
		}
	}

	private void setSideMaterial(int index, Material material)
	{
		// Maps the bit to its TEXTURES_POS row; any other value, including 0, falls back to row 0.
		// Example: 8 gives row 3, so offset (0.07813, 0.5314) and scale (2, 2).
		int posIndex = 0;
		switch (index)
		{
		case 1:
			posIndex = 0;
			break;
		case 2:
			posIndex = 1;
			break;
		case 4:
			posIndex = 2;
			break;
		case 8:
			posIndex = 3;
			break;
		case 16:
			posIndex = 4;
			break;
		case 32:
			posIndex = 5;
			break;
		}
		material.mainTextureOffset = new Vector2(this.TEXTURES_POS[posIndex][2], this.TEXTURES_POS[posIndex][3]);
		material.mainTextureScale = new Vector2(this.TEXTURES_POS[posIndex][0], this.TEXTURES_POS[posIndex][1]);
	}

	public override void Hide()
	{
		base.Hide();
		this.Unload();
	}

	private void Unload()
	{
		foreach (MeshRenderer meshRenderer in this.sides)
		{
			meshRenderer.gameObject.SetActive(false);
		}
	}
}
