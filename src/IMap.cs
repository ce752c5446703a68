/*
 * Contracts for map objects that move by an integer state and that show or hide a MapCellVO.
 */
using UnityEngine;
using WelveLia;

public interface IMoveObj
{
    void Move(int state, float time = 0.3f, float height = 10);
}

public interface IMapBaseObj
{
    void Show(MapCellVO vo, int moveState);
    void Hide();
}
