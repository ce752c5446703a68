using UnityEngine;
using GameStructInProtocol.Common.Constant;
using GameStructInProtocol.Map.ClientRequest;
using GameStructInProtocol.Map.ClientResponse;
using GameStructInProtocol.Map.ServerRequest;
using GameStructInProtocol.Map.ServerResponse;
using GameStructInProtocol.Message.Content;
using GameStructInProtocol.Common.Protecting;
using GameStructInProtocol.Common.MaintainVO;
using GameStructInProtocol.Common;
using GameStructInProtocol.Resource;
using GameStructInProtocol.Monster;
using Skin.TimerSpace;
using GameStructInProtocol.Mission.ServerResponse;
using GameStructInProtocol.Mission;
using GameStructInProtocol.Mission.ClientResponse;
using GameStructInProtocol.Mission.ClientRequest;
using OpenPlayer.Models;

/// <summary>
/// Fog tile. Every fog cell uses the same texture path, so all of them share one cached material.
/// </summary>
public class MapFogObj : MapRenderObj
{
    public MapFogObj()
    {
    }

    /// <summary>
    /// 更新物件贴图路径
    /// </summary>
    protected override void DisplayPath()
    {
        this.tilePath = "Textures/Map/tile/fog/fog_-1";
    }
}
