/*
 * Holds one hex map cell and routes work to its three layers: ground, content and fog. Show stores
 * the cell data, updates each layer, and decides fog visibility from three things: whether the
 * cell is in view, IsLevel5ResBound, and whether the cell's kingdom is the player's. The other
 * members either forward to the content layer or read the stored data, so most of them need Show
 * to have run first.
 */
using System;
using UnityEngine;

public class HexCell : MonoBehaviour {
	public HexCellBaseLayer baseLayer;
	public HexCellDataLayer dataLayer;
	public HexCellFogLayer fogLayer;
	public Vector3 worldPos;
	private MapCoord worldCoord;
	public void Show(WelveLia.MapCellVO vo)
	{
		MapTypeConstants type = (MapTypeConstants)vo.type;
		this.vo = vo;
		baseLayer.Show(vo);
		dataLayer.Show(vo);
		// Fog is first decided from the local cell alone; the kingdom check below can show it
		// again.
		if (vo.IsView || MapFogProxy.Instance.IsLevel5ResBound (vo.localX, vo.localY))
		{
			fogLayer.Hide ();
		}
		else
		{
			fogLayer.Show (vo);
		}
		
		// This reads worldx and worldy, so a world coordinate must be set with setWorldCoord
		// before Show is called.
		int kid = ServerProxy.Instance.GetKingDomByWorldCoord (new MapCoord (this.worldx, this.worldy));
		
		Color color = new Color (1f, 1f, 1f, 1f);
		Color fogColor = new Color (0f, 0f, 0f, 0.58f);
		int type1 = vo.type;
		int type2 = type1/1000;
		bool isSnowType = MapConstants.snowTypes.Contains(type1) || MapConstants.snowTypes.Contains(type2);			
		if (kid != GKGameVO.kid)
		{
			// In another kingdom, a cell in view is fogged anyway unless IsLevel5ResBound holds.
			if (vo.IsView && !MapFogProxy.Instance.IsLevel5ResBound (vo.localX, vo.localY))
			{
				fogLayer.Show (vo);
			}
			baseLayer.UpdateColor (color);
			dataLayer.UpdateColor (color);
			fogLayer.UpdateColor (fogColor);
		}
		else
		{
			baseLayer.UpdateColor (color);
			dataLayer.UpdateColor (color);
			fogLayer.UpdateColor (fogColor);
		}
	}

	private WelveLia.MapCellVO vo;
	public WelveLia.MapCellVO VO{
		get{
			return vo;
		}
	}

	public void ResetTeleportAnim(){
		dataLayer.ResetTeleportAnim();
	}

	/// <summary>
	/// Int32.MinValue marks a cell that has no data yet. kid, isMonster and obj_type read the data
	/// directly, so they need Show to have run first.
	/// </summary>
	public int localX{get{return vo == null ? Int32.MinValue : vo.localX;}}
	public int localY{get{return vo == null ? Int32.MinValue : vo.localY;}}
	public int kid{get{return vo.kid;}}
	public bool isMonster{get{return vo.isMonster;}}
	public int obj_type{get{return vo.obj_type;}}
	
	
	public MapCoord WorldCoord{
		get{
			return worldCoord;
		}
	}
	
	public void setWorldCoord(MapCoord worldCoord){
		this.worldCoord = worldCoord;
	}
	
	public void setWorldCoord(int worldX,int worldY){
		worldCoord = new MapCoord(worldX,worldY);
	}
	
	public int worldx{
		get{
			return worldCoord.x;
		}
	}
	
	public int worldy{
		get{
			return worldCoord.y;
		}
	}

	public bool needMove{
		get{
			return vo.isMonster || vo.isResource || vo.isCity || vo.obj_type == (int)MapTypeConstants.GVE;
		}
	}

	public GameObject tile{
		get{
			return baseLayer.tile.gameObject;
		}
	}

	public void Move(int state, float time = 0.3f, float height = 10)
	{
		dataLayer.Move (state, time, height);

	}

	public void HideCastleState()
	{
		dataLayer.HideCastleState();
	}

	public void ShowCastleState()
	{
		dataLayer.ShowCastleState();
	}
	
	public void PlayTeleportAnim(){
		dataLayer.PlayTeleportAnim();
	}

	public void SetMonsterState(int startX,int startY,int state){
		dataLayer.SetMonsterState(startX,startY,state);
	}

	
	public void setMonsterProgress(){
		dataLayer.setMonsterProgress();
	}
}
