/*
 * Component holding an inspector-assigned MeshRenderer for one mini map tile.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiniMapTile : MonoBehaviour
{
    public MeshRenderer tile;
    private List<MeshRenderer> tiles;
    public void Awake()
    {
    }
}
