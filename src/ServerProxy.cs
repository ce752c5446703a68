/*
 * Holds the list of kingdoms (game servers) received from the server, their map bounds and the
 * combined map extent. It also manages the single extra socket used to visit a kingdom other than
 * GKGameVO.kid. SeedServers replaces the list and widens the extent, and the lookup methods find a
 * kingdom by id or by world coordinate. EnterKingDom reuses or opens a socket through NetProxy,
 * closing the previous visit's socket first. currentKingDom records which kingdom has an open
 * extra socket.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GKServer;
using WelveLia;
using SELSAVIO.MVC;
using UnityEngine;
using SELSAVIO.Net;
using System.Linq;

public class ServerProxy : Proxy
{
    public new const string NAME = "ServerProxy";
    /// <summary>
    /// Extent of all kingdoms together, starting at 0 to 799 on both axes. SeedServers only widens
    /// it and never shrinks it back, even when the list is seeded again.
    /// </summary>
    private int _minX;
    private int _maxX = 799;
    private int _minY;
    private int _maxY = 799;
    List<ServerVO> servers = new List<ServerVO>();
    private ServerVO currentKingDom;
    public ServerProxy() : base(NAME)
    {

    }

    public override void OnRegister()
    {

    }
    public override void OnRemove()
    {

    }

    public static ServerProxy Instance
    {
        get { return (Facade.Instance.RetrieveProxy(NAME) as ServerProxy); }
    }

    public int minX
    {
        get { return _minX; }
    }

    public int maxX
    {
        get { return _maxX; }
    }

    public int minY
    {
        get { return _minY; }
    }

    public int maxY
    {
        get { return _maxY; }
    }

    public void SeedServers(ReceiveKingDomVO vo)
    {
        // The list is rebuilt from scratch on each call, but the extent fields are not reset, so
        // bounds from earlier calls remain.
        servers.Clear();
        if (vo.servers != null && vo.servers.Count > 0)
        {
            foreach (ApiKingdomVO server in vo.servers)
            {
                servers.Add(new ServerVO()
                {
                    world_id = server.world_id,
                    world_name = server.world_name,
                    open_status = server.open_status,
                    population = server.population,
                    age = server.age,
                    ip = server.ip,
                    port = server.port,
                    x_min = server.x_min,
                    y_min = server.y_min,
                    x_max = server.x_max,
                    y_max = server.y_max,
                    maintenance_time = server.maintaince_time
                });
                // Example: a kingdom with x_min 800 and x_max 1599 leaves _minX at 0 and raises
                // _maxX to 1599.
                if (server.x_min < _minX) _minX = server.x_min;
                if (server.x_max > _maxX) _maxX = server.x_max;
                if (server.y_min < _minY) _minY = server.y_min;
                if (server.y_max > _maxY) _maxY = server.y_max;
            }
            // Only the first two kingdoms are linked: the first gets the second as LEFT, and the
            // second gets the first as RIGHT. Later entries get no links here.
            if (servers.Count > 1)
            {
                servers[0].LEFT = servers[1].world_id;
                servers[1].RIGHT = servers[0].world_id;
            }
        }
    }

    public List<ServerVO> GetAllServers()
    {
        return servers;
    }

    public bool HasKingDom(int kid)
    {
        return servers.FindIndex((ServerVO s) =>{
            return s.world_id == kid;
        }) >= 0;
    }

    public List<ServerVO> getOtherServers(int selfKid)
    {
        // Copies every kingdom except selfKid into a new list, so changes to the returned list do
        // not touch the stored one.
        IEnumerable<ServerVO> queryList = servers.Where((item) => item.world_id != selfKid);
        List<ServerVO> returnList = new List<ServerVO>();
        foreach (ServerVO next in queryList)
        {
            returnList.Add(next);
        }
        return returnList;
    }

    /// <summary>
    /// Closes the connection to the kingdom's Address. An unknown id does nothing.
    /// </summary>
    public void quitKingDomSocket(int kid)
    {
        ServerVO server = servers.Find((ServerVO s) =>
        {
            return s.world_id == kid;
        });
        if (server != null)
        {
            GKNet.Instance.Close(server.Address, false);
        }
    }

    /// <summary>
    /// There are three cases. If the same foreign kingdom is already connected, its socket is
    /// reused and the callback runs at once. For a different foreign kingdom, any previous foreign
    /// socket is closed and a new one opened, with the callback running once it is open. For
    /// GKGameVO.kid, any foreign socket is closed and the callback runs at once. An unknown kid
    /// neither connects nor calls back.
    /// </summary>
    public void EnterKingDom(int kid, System.Action<ServerVO> callBack)
    {
        ServerVO kingdom = servers.Find((ServerVO s) =>
        {
            return s.world_id == kid;
        });
        if (kingdom != null)
        {
            if (kingdom.world_id != GKGameVO.kid)
            {
                if (currentKingDom != null && currentKingDom.world_id == kingdom.world_id)
                {
                    callBack(kingdom);
                }
                else
                {
                    if (currentKingDom != null && currentKingDom.world_id != GKGameVO.kid)
                    {
                        quitKingDomSocket(currentKingDom.world_id);
                        currentKingDom = null;
                    }
                    NetProxy.Instance.OpenExtraSocket(kingdom.Address, kid, delegate ()
                    {
                        // currentKingDom is set only after the socket has opened, so a failed
                        // open leaves it cleared.
                        currentKingDom = kingdom;
                        if (callBack != null)
                        {
                            callBack(kingdom);
                        }
                    });
                }
            }
            else
            {
                if (currentKingDom != null && currentKingDom.world_id != GKGameVO.kid)
                {
                    quitKingDomSocket(currentKingDom.world_id);
                    currentKingDom = null;
                }
                callBack(kingdom);
            }
        }
    }

    public MapCoord GetOffsetCoordByKid(int kid)
    {
        MapCoord offsetCoord = MapCoord.zero;
        ServerVO _serverVO = servers.Find((ServerVO s) => {
            return s.world_id == kid;
        });
        if (_serverVO != null)
        {
            // The kingdom's minimum corner is its offset in world coordinates. An unknown kid
            // gives the zero coordinate.
            offsetCoord = new MapCoord(_serverVO.x_min, _serverVO.y_min);
        }
        return offsetCoord;
    }

    public int GetKingDomByWorldCoord(MapCoord center)
    {
        int kid = GKGameVO.kid;
        // Bounds include both ends, and the first kingdom in list order that contains the point
        // wins. A point outside every kingdom falls back to GKGameVO.kid.
        foreach (ServerVO server in servers)
        {
            if (center.x >= server.x_min && center.x <= server.x_max
                && center.y >= server.y_min && center.y <= server.y_max)
            {
                kid = server.world_id;
                break;
            }
        }
        return kid;
    }

    public ServerVO GetCurrentServerVO()
    {
        // Looks up GKGameVO.CurrentKid, which may differ from GKGameVO.kid. Returns null when that
        // id is not in the list.
        return servers.Find((ServerVO s) =>
        {
            return s.world_id == GKGameVO.CurrentKid;
        });
    }

    public ServerVO GetSelfServerVO()
    {
        return servers.Find((ServerVO s) =>
        {
            return s.world_id == GKGameVO.kid;
        });
    }
    public string GetAddressByKid(int serverid)
    {
       // This lookup reads .Address directly from the result, so an unknown id throws a
       // NullReferenceException instead of returning null.
       return servers.Find((ServerVO s) =>
        {
            return s.world_id == serverid;
        }).Address;
    }
}
