/*
 * Returns only the string-keyed inventory counts as a payload.
 */
using System.Collections.Generic;

namespace GKServer {
    public class MaterialCombineVO : GKServerVO {
        public Dictionary<string, int> inventory;
    }
}
