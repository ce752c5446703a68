/*
 * Shows a map cell's coordinates and passes an attack tap to OnAttackHandler subscribers along
 * with that cell.
 */
using UnityEngine;
using System;
using SELSAVIO;
using WelveLia;

[ContentIDAttribute("map_dialog")]
[SELSAVIO.MVC.Register(typeof(MapDialogMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class MapDialog : GKContent
{
    public UILabel lblCoord;

    MapCellVO cell;

    /// <summary>
    /// 攻击事件
    /// </summary>
    public event Action<MapCellVO> OnAttackHandler;

    public void SetData(object data)
    {
        // Any payload that is not a MapCellVO leaves cell null, and the next line would then
        // throw.
        cell = data as MapCellVO;
        lblCoord.text = "X: " + cell.localX+" Y: " + cell.localY;
    }

    public void OnAttack()
    {
        // With no subscribers, a tap does nothing.
        if (OnAttackHandler != null)
        {
            OnAttackHandler(cell);
        }
    }
}
