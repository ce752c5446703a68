using System.Collections.Generic;

namespace SELSAVIO.AssetBundles
{
	/// <summary>
	/// The bundle version file (version.json):
	/// {"version": "1.0", "bundles": {"Textures/troop/avatar": 1, ...}, "assets": {"troop_avatar_101": "Textures/troop/avatar", ...}}.
	/// A bundle is named by the Resources folder that holds its assets; "assets" maps an asset name
	/// to its bundle and may leave assets out, which are then looked for in every bundle.
	/// </summary>
	public class BundleVO
	{
		public string version;
		public Dictionary<string, int> bundles = new Dictionary<string, int>();
		public Dictionary<string, string> assets = new Dictionary<string, string>();
	}
}
