/*
 * Holds inspector-assigned anchor transforms for soldiers and heroes, one set for walking and one
 * for attacking.
 */
using UnityEngine;

public class MarchLineTroop : MonoBehaviour {
    public Transform soldierWalkingGroup;//步兵移动点
	public Transform heroWalkingGroup;
	public Transform soldierAttackingGroup;//步兵攻击点
	public Transform heroAttackingGroup;
}
