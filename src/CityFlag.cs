/*
 * Holds inspector-assigned CollectionFlag references for resource, troop, trap, hospital, castle
 * fire, help, free and equip flags, with no logic of its own.
 */
using UnityEngine;

public class CityFlag : MonoBehaviour
{
	public CollectionFlag woodPrefab;
	public CollectionFlag foodPrefab;
	public CollectionFlag stonePrefab;
	public CollectionFlag oreFlag;
	public CollectionFlag troopFlag;
	public CollectionFlag trapFlag;
    public CollectionFlag hospitalFlag;
	public CollectionFlag castleFireFlag;
	public CollectionFlag helpFlag;
	public CollectionFlag freeFlag;
	public CollectionFlag equipFlag;
}
