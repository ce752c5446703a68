/*
 * Loads the badge's border, decoration and icon textures from Resources by the paths in the badge
 * data.
 */
using UnityEngine;

public class AllianceBadge : MonoBehaviour
{
	public UITexture border;

	public UITexture deco;

	public UITexture ico;

	public void SetBadge(WelveLia.AllianceBadgeVO badge)
	{
		this.border.mainTexture = Resources.Load<Texture2D>(badge.Border);
		this.deco.mainTexture = Resources.Load<Texture2D>(badge.Deco);
		this.ico.mainTexture = Resources.Load<Texture2D>(badge.Ico);
	}
}
