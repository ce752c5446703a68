/*
 * Holds the map tile coordinates that a minimap marker jumps to when it is clicked.
 */
using UnityEngine;

public class MapPos : MonoBehaviour {
    public int x;
    public int y;
}
