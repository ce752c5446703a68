/*
 * Holds a list of strings named cols, which starts empty.
 */
using System.Collections.Generic;

namespace GKView {
	public class BuildingInfoDetailsVO : GKViewVO
	{
		public List<string> cols = new List<string>();
		public BuildingInfoDetailsVO ()
		{
		}
	}
}
