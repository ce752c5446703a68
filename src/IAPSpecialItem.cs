using UnityEngine;

/// <summary>
/// Special card: an advance card with a picture and an "only once" label.
/// </summary>
public class IAPSpecialItem : IAPAdvanceItem
{
	// Picture
	public UITexture picTexture;
	
	// only once
	public UILabel onlyone;
}
