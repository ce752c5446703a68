/*
 * Picks and shows the content object for one cell, such as decoration, resource, castle, king
 * castle, monster, tower or merchant. Show builds the matching object from the cell data, hides
 * the previous object when it changes, and shows the new one with the last move state. A monster
 * at 0 hp stays on screen for 0.1 s before the swap, through delayHideMonster.
 */
using UnityEngine;
using WelveLia;

public class HexCellDataLayer : MonoBehaviour
{
	public MapDecoObj deco;
	public MapResObj res;
	public MapCastleObj castle;
	public MapResideObj reside;
	public MapKingCastleObj kingCastle;
	public MapMonsterObj monsterObj;
	public MapTowerObj towerObj;
	public MapMerchantObj merchantObj;
	public MapExploreEffect effect;
	public bool ForceInactive;
	private IMapBaseObj dataObj;
	private WelveLia.MapCellVO vo;
	/// <summary>
	/// Type ID and hp of a monster seen at 0 hp. A type ID of -1 means no dead monster is pending.
	/// </summary>
	private int preMonsterTypeID = -1;
	private int preMonsterHP = 0;
	private IMapBaseObj preCurrentObj;
	/// <summary>
	/// The last state passed to Move, reused whenever an object is shown later.
	/// </summary>
	private int currentMoveState = -1;
	public void Show(WelveLia.MapCellVO vo)
	{
		// The outgoing data is checked first, so a monster that was at 0 hp is recorded even when
		// the new data is something else.
		if(this.vo != null && this.vo.isMonster)
		{
			if(this.vo.extraInfo.hp == 0)
			{
				preMonsterTypeID = this.vo.obj_type;
				preMonsterHP = this.vo.extraInfo.hp;
			}
		}
		else if(vo != null && vo.isMonster)
		{
			if(vo.extraInfo.hp == 0)
			{
				preMonsterTypeID = vo.obj_type;
				preMonsterHP = vo.extraInfo.hp;
			}
		}
		
		this.vo = vo;

		// With ForceInactive set, Show updates the data but leaves the GameObject's active state
		// as it is.
		if( !ForceInactive ){
			gameObject.SetActive (true);
		}

		IMapBaseObj currentObj = CreateDataObj();
		bool preMonsterIsDeath = isMonsterDeath ();
		// Example: a monster at 0 hp is replaced by a deco cell. The monster stays for 0.1 s, then
		// delayHideMonster hides it and shows the deco.
		if( dataObj != currentObj || preMonsterIsDeath )
		{
			if(dataObj != null || preMonsterIsDeath)
			{
				if( preMonsterIsDeath )
				{
					preCurrentObj = currentObj;
					Invoke("delayHideMonster",0.1f);
				}
				else
				{
					if( dataObj is MapMonsterObj || dataObj is MapTowerObj || dataObj is MapMerchantObj )
					{
						(dataObj as MapMonsterObj).Hide(true);
					}
					else
					{
						dataObj.Hide();
					}
				}
			}

			// While a dead monster is pending, dataObj stays the monster so that delayHideMonster
			// can hide it later.
			if( !preMonsterIsDeath ){
				dataObj = currentObj;
			}
		}
		
		if (dataObj != null && !preMonsterIsDeath)
			dataObj.Show(vo,currentMoveState);
		if (null != effect)
			effect.Clear();
	}
	
	/// <summary>
	/// Reads the stored data, so Show assigns this.vo before calling this. An empty cell at
	/// MapVO.MIDDLE gets the king castle and other empty cells get decoration. An obj_type that
	/// matches no case gives null, and then no object is shown.
	/// </summary>
	IMapBaseObj CreateDataObj()
	{
		IMapBaseObj obj = null;
		if (vo.IsEmpty)
		{
			if (vo.localX == WelveLia.MapVO.MIDDLE.x && vo.localY == WelveLia.MapVO.MIDDLE.y)
			{
				obj = kingCastle;
			}
			else
			{
				obj = deco;
			}
		}
		else
		{
			switch ((MapTypeConstants)vo.obj_type)
			{
			case MapTypeConstants.CITY:		
				obj = castle;
				break;
			case MapTypeConstants.FOOD:
			case MapTypeConstants.WOOD:
			case MapTypeConstants.STONE:
			case MapTypeConstants.ORE:
				obj = res;
				break;
			case MapTypeConstants.RESIDE:
				obj = reside;
				break;
			case MapTypeConstants.MONSTER:			
				if (vo.IsFogTower)
				{
					obj = towerObj;
				}
				else if (vo.IsMapMerchant)
				{
					obj = merchantObj;
				}
				else
				{
					obj = monsterObj;
				}
				break;
			}
		}
		return obj;
	}

	public void UpdateColor(Color color)
	{
		if(dataObj is MapRenderObj)
		{
			(dataObj as MapRenderObj).UpdateColor(color);
		}
	}

	public void Hide()
	{
		gameObject.SetActive (false);
	}
	
	public void setMonsterProgress(){
		if(dataObj != null && dataObj is MapMonsterObj){
			(dataObj as MapMonsterObj).setMonsterProgress();
		}
	}
	
	public void SetMonsterState(int startX,int startY,int state){
		if(dataObj != null && dataObj is MapMonsterObj){
			(dataObj as MapMonsterObj).SetMonsterState(startX,startY,state);
		}
	}
	
	public void ShowCastleState()
	{
		if( dataObj != null && dataObj is MapCastleObj ){
			(dataObj as MapCastleObj).setStates();
		}

		// After the castle is refreshed, overlays that do not fit the cell are hidden. An empty
		// cell loses the castle; any other cell loses the resource level or the castle name when
		// showLevel or showName returns false.
		if (vo.IsEmpty)
		{
			castle.Hide();
		}
		else
		{
			MapTypeConstants type = (MapTypeConstants)vo.obj_type;
			if (!res.showLevel (type))
			{
				res.Hide ();
			}
			if (!castle.showName (type))
			{
				castle.Hide ();
			}
		}
	}
	
	public void Move(int state, float time, float height)
	{
		if( dataObj is IMoveObj ){
			(dataObj as IMoveObj).Move(state,time,height);
			currentMoveState = state;
		}
	}
	
	public void HideCastleState()
	{
		if( dataObj is MapCastleObj ){
			if (castle.safeMask.gameObject.activeSelf)
			{
				castle.safeMask.gameObject.SetActive (false);
			}
			if (castle.fire.activeSelf)
			{
				castle.fire.SetActive (false);
			}
			if (castle.lblGroup.activeSelf)
			{
				castle.lblGroup.SetActive(false);
			}
			if (castle.lblName.gameObject.activeSelf)
			{
				castle.lblName.gameObject.SetActive (false);
			}
		}
	}
	
	public void PlayTeleportAnim()
	{
		if( dataObj is MapCastleObj ){
			(dataObj as MapCastleObj).castle.GetComponent<CityTeleportAnimation>().play();
		}
	}
	
	public void ResetTeleportAnim(){
		if( dataObj is MapCastleObj ){
			(dataObj as MapCastleObj).castle.GetComponent<CityTeleportAnimation>().reset();
		}
	}

	private bool isMonsterDeath(){
		// Type MONSTER with 0 hp counts as a dead monster.
		return preMonsterTypeID == (int)MapTypeConstants.MONSTER && preMonsterHP == 0;
	}

	protected void delayHideMonster(){
		if (dataObj != null)
			dataObj.Hide ();
		// Shows the replacement with the data that is current when the delay ends. It then clears
		// the pending type so that isMonsterDeath is false on the next Show.
		dataObj = preCurrentObj;
		if (dataObj != null)
			dataObj.Show (vo, currentMoveState);
		preMonsterTypeID = -1;
	}
}
