/*
 * Lists requirements as id-to-amount dictionaries for resources, items, buildings and research.
 */
using System.Collections.Generic;

namespace WelveLia
{
    public class RequireVO : WelveLiaVO
    {
        public Dictionary<int,int> resources = new Dictionary<int,int>();
        public Dictionary<int,int> items = new Dictionary<int,int>();
        public Dictionary<int,int> buildings = new Dictionary<int,int>();
        public Dictionary<int,int> research = new Dictionary<int,int>();

        /// <summary>
        /// The resource getters read fixed keys through the Dictionary indexer, so they throw
        /// KeyNotFoundException when that key is absent.
        /// </summary>
        public int wood
        {
            get { return resources[2]; }
        }
        public int food
        {
            get { return resources[1]; }
        }
        public int store
        {
            get { return resources[3]; }
        }
        public int ore
        {
            get { return resources[4]; }
        }

    }
}
