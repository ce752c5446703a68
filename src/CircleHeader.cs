/*
 * Holds the title and number labels of a circle menu header.
 */
using UnityEngine;
public class CircleHeader : MonoBehaviour
{
	public UILabel lblTitle;

	public UILabel lblNumber;
}
