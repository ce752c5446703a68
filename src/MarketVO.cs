/*
 * An empty value object deriving from WelveLiaVO with no members of its own.
 */
using UnityEngine;

public class MarketVO : WelveLiaVO {

	public MarketVO()
	{
	}
}
