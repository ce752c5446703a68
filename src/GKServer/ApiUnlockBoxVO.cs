/*
 * Bundles player config, string-keyed inventory counts and player resources into one payload.
 */
using System.Collections.Generic;
using WelveLia;

namespace GKServer {
    public class ApiUnlockBoxVO : GKServerVO {
        public ApiPlayerConfig player_config;
        public Dictionary<string, int> inventory;
        public ApiResourceVO player_resource;
    }
}
