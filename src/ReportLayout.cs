/*
 * Holds a page's preferred size, which GKContent passes to its window when the page is shown.
 */
using UnityEngine;

public class ReportLayout : MonoBehaviour {

	public int width = 1000;
	public int height = 556;
	public Color outline = new Color(1, 0, 0, 1);
}
