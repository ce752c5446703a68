/*
 * Holds the circle menu reference for the map view.
 */
using UnityEngine;

public class InMapUI : MonoBehaviour {

	public MenuList circleMenu;

}
