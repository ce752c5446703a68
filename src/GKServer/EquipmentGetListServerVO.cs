/*
 * Payload types for equipment operations. Each carries only the parts of player state it touches:
 * the equipment row, string-keyed inventory counts, a job, player resources, rewards, or the
 * equipped map with player config. PlayerEqupment is the shared row type, with a 64-bit id, type
 * ids, a level and a status. None of the types hold logic, so callers read the fields directly.
 */
using System;
using System.Collections.Generic;
namespace GKServer {
    /// <summary>
    /// equipment api
    /// </summary>
    public class ApiEquipmentOnListVO : GKServerVO {
        public Dictionary<string,Int64> equip_on_list;
    }
    public class ApiEquipmentListVO : GKServerVO {
        public List<PlayerEqupment> equip_list;
    }

    public class ApiEquipmentCraftVO : GKServerVO {
        public PlayerEqupment equip_info;
        public Dictionary<string,int> inventory;
        public ApiJobVO job;
        public ApiResourceVO player_resource;
    }

    public class ApiEquipmentInstantCraftVO : GKServerVO {
        public PlayerEqupment equip_info;
        public Dictionary<string,int> inventory;
        public ApiResourceVO player_resource;
    }

    public class ApiEquipmentCancelCraftVO : GKServerVO {
        public Dictionary<string,int> inventory;
        public ApiJobVO job;
        public ApiResourceVO player_resource;
    }

    public class ApiEquipmentCollectVO : GKServerVO {
        public ApiJobVO job;
        public PlayerEqupment equip_info;
    }

    public class ApiEquipmentDecomposeVO : GKServerVO {
        public PlayerEqupment equip_info;
        public ApiReceiveRewardsVO rewards;
    }

    /// <summary>
    /// Equip and unequip return the same shape: the whole equipped map plus player config.
    /// </summary>
    public class ApiEquipmentEquipVO : GKServerVO {
        public Dictionary<string, Int64> equip_on_list;
        public ApiPlayerConfig player_config;
    }

    public class ApiEquipmentUnequipVO : GKServerVO {
        public Dictionary<string, Int64> equip_on_list;
        public ApiPlayerConfig player_config;
    }
    

    /// <summary>
    /// The one type in this file not derived from GKServerVO; it is used as a nested value inside
    /// the payloads above.
    /// </summary>
    public class PlayerEqupment {
        public Int64 id;
        public int e_type_id;
        public int e_type;
        public int e_lv;
        public int status;
    }

}
