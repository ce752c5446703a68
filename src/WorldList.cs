/*
 * Kingdom picker in which children of worldLayer named world_N stand for world id N+1. SetData
 * puts the border on the current kingdom, the player marker on the player's own kingdom and a
 * title on each server's item. Clicking an item closes the list and, if it names another kingdom
 * that exists, switches to that kingdom at the middle of the map.
 */
using SELSAVIO.MVC;
using UnityEngine;
using WelveLia;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(WorldListMediator))]
public class WorldList : MonoBehaviour
{
    public GameObject playerPosition;
    public Transform worldLayer;
    public UISprite border;
    public event System.Action CloseHandler;
    public void OnClickItem(WorldListItem item)
    {
        
        border.transform.localPosition = item.transform.localPosition;
        // Close fires before the kingdom check, so clicking the current kingdom still closes the
        // list.
        Close();
        // Substring(6) drops the world_ prefix, so world_4 means kingdom 5.
        int kid = Convert.ToInt32(item.name.Substring(6))+1;
        
        if (ServerProxy.Instance.HasKingDom(kid) && GKGameVO.CurrentKid != kid)
        {
            GKGameVO.CurrentKid = kid;
            MapProxy.Instance.GoToMap(MapVO.MIDDLE.x, MapVO.MIDDLE.y, GKGameVO.CurrentKid,true);
        }
    }

	public void SetData ()
	{
        Transform selected = worldLayer.FindChild ("world_" + (GKGameVO.CurrentKid - 1));
		Transform player = worldLayer.FindChild ("world_" + (GKGameVO.kid - 1));
		border.transform.localPosition = selected.transform.localPosition;
		playerPosition.transform.localPosition = player.transform.localPosition;
		List<ServerVO> servers = ServerProxy.Instance.GetAllServers ();
		foreach (ServerVO server in servers) {
			selected = worldLayer.FindChild ("world_" + (server.world_id - 1));
			selected.GetComponent<WorldListItem> ().SetTitle (server);
		}
	}

    void Close()
    {
        if (CloseHandler != null)
        {
            CloseHandler();
        }
    }
}
