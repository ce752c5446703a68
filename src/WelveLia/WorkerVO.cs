/*
 * Mirrors one server job as a local work slot. Seed copies an ApiJobVO, keeps the first span it
 * sees in resDuration, and turns the job's loose content dictionary into one typed part chosen by
 * type, by writing it to JSON and reading it back. Time properties compare start_time and end_time
 * with Settings.ServerTime, and the status setter keeps the previous value. Idle resets the slot
 * so the next Seed starts fresh. The small classes at the end are the typed parts, filled by field
 * name.
 */
using GKServer;
using UnityEngine;

namespace WelveLia
{
    public class Worker : WelveLiaVO
    {
        /// <summary>
        /// 工位类型
        /// </summary>
        public WorkerType type;

        /// <summary>
        /// 子类型
        /// </summary>
        public int sub_type;

        public int playerId;

        /// <summary>
        /// 所绑定的BuildingId
        /// </summary>
        public long id;

        /// <summary>
        /// 工位被帮助的状态
        /// </summary>
        public int forHelp;

        /// <summary>
        /// 可帮助的最大人数
        /// </summary>
        public int maxHelpCount;

        /// <summary>
        /// 已经帮助的人数
        /// </summary>
        public int helpCount;

        public int start_time;  //开始时间
        public int end_time;    //结束时间

        public int resDuration;

        /// <summary>
        /// python 替换为Job后保留, python已弃用
        /// </summary>
        public BuildingWorker buildingWorker;

        /// <summary>
        /// python 替换为Job后保留, python已弃用
        /// </summary>
        public ResearchWorker researchWorker;

        /// <summary>
        /// Python 替换为Job后保留, python已弃用
        /// </summary>
        public TroopWorker troopWorker;

        /// <summary>
        /// Python 替换为Job后保留, python已弃用
        /// </summary>
        public MarchWorker marchWorker;

        /// <summary>
        /// python 替换为Job后保留, python已弃用
        /// </summary>
        public HospitalWorker hospitalWorker;

        /// <summary>
        /// python 替换为Job后保留, python已弃用
        /// </summary>
        public EquipWorker equipWorker;

        /// <summary>
        /// 治疗部队
        /// </summary>
        public HealTroops healTroops;

        /// <summary>
        /// 联盟任务
        /// </summary>
        public ApiAllianceTaskVO allianceTaskWorker;


        public Worker()
        {

        }

        public void Seed(ApiJobVO job)
        {
            type = (WorkerType)job.type;
            sub_type = job.sub_type;
            playerId = job.player_id;
            id = job.id;
            start_time = job.start_time;
            end_time = job.end_time;
            forHelp = job.for_help;
            helpCount = job.help_count;
            maxHelpCount = job.max_help_count;
            // Assigning through the property moves the old status into previousStatus on each
            // Seed.
            status = (WorkerStatus)job.status;

            // resDuration is set only while it is 0, so the span from the first Seed survives
            // later reseeds. Seeded with start 100 and end 700, it is 600. A reseed with end 400
            // keeps 600, so at server time 300 Progress reads (300 + 600 - 400) * 100 / 600, about
            // 83.
            if (resDuration == 0)
            {
                resDuration = end_time - start_time;
            }
            // This runs after the status update above because IsFinish needs both a passed
            // end_time and IDLE. A finished job drops its span so the next job can set a new one.
            if (IsFinish)
            {
                resDuration = 0;
            }

            // Empty or missing content clears the typed parts instead of leaving the previous
            // job's data.
            if (job.content != null && job.content.Count > 0)
            {
                Parse(job.content);
            }
            else
            {
                ClearContent();
            }

        }

        #region 状态数据

        /// <summary>
        /// 修改前工位状态
        /// </summary>
        private WorkerStatus _previousStatus;

        public WorkerStatus previousStatus
        {
            get
            {
                return _previousStatus;
            }
        }

        private WorkerStatus _currentStatus;
        public WorkerStatus status
        {
            get
            {
                return _currentStatus;
            }
            set
            {
                // Every assignment shifts, even with the same value, so setting BUSY twice leaves
                // previousStatus BUSY as well.
                _previousStatus = _currentStatus;
                _currentStatus = value;
            }
        }

        /// <summary>
        /// 判断是否繁忙 且job正常执行
        /// </summary>
        public bool isBusy
        {
            get
            {
                return status == WorkerStatus.BUSY;
            }
        }

        #endregion

        public string uid
        {
            get
            {
                // Enums format as their names, so id 5001, type BUILDING and sub type 2 give
                // "5001_BUILDING_2".
                return id + "_" + type + "_" + sub_type;
            }
        }

        #region 静态变量

        /// <summary>
        /// Built per instance. workerico indexes it directly, so a type missing here, such as
        /// ALLIANCE_QUEST, throws KeyNotFoundException.
        /// </summary>
        private System.Collections.Generic.Dictionary<WorkerType, string> picLib = new System.Collections.Generic.Dictionary<WorkerType, string>{
        {WorkerType.BUILDING,"ico_building"},
        {WorkerType.BARRACKS,"ico_bu_training"},
        {WorkerType.RANGE,   "ico_gong_training"},
        {WorkerType.STABLES, "ico_qi_training"},
        {WorkerType.CHAIOT, "ico_che_training"},
        {WorkerType.TRAP, "ico_trap_training"},
        {WorkerType.RESEARCH,"ico_researching"},
        {WorkerType.HOSPITAL,"ico_healing"},
        {WorkerType.EQUIPMENT,"ico_crafting"},
        {WorkerType.MARCH,string.Empty},
    };
        #endregion

        public string workerico
        {
            get
            {
                if (type == WorkerType.BUILDING)
                {
                    switch (sub_type)
                    {
                        // A building level-up uses its own icon. Any other sub type uses the
                        // default building icon.
                        case (int)BuildingSubType.LEVELUP:
                            return "ico_upgrading";
                        default:
                            return picLib[type];
                    }
                }
                else
                {
                    return picLib[type];
                }
            }
        }

        private void Parse(System.Collections.Generic.Dictionary<string, object> content)
        {
            // Picks the target class from type. Types with no case keep their parts untouched.
            // Seed calls this only with non-empty content.
            switch (type)
            {
                case WorkerType.BUILDING:
                    buildingWorker = GetContent<BuildingWorker>(content);
                    break;
                case WorkerType.RESEARCH:
                    researchWorker = GetContent<ResearchWorker>(content);
                    break;
                case WorkerType.MARCH:
                    if (content != null)
                        marchWorker = GetContent<MarchWorker>(content);
                    break;
                case WorkerType.BARRACKS:
                case WorkerType.RANGE:
                case WorkerType.STABLES:
                case WorkerType.CHAIOT:
                case WorkerType.TRAP:
                    if (content != null)
                        troopWorker = GetContent<TroopWorker>(content);
                    break;
                case WorkerType.HOSPITAL:
                    if (content != null)
                    {
                        hospitalWorker = GetContent<HospitalWorker>(content);
                        // When the content has no troops, troops becomes an empty dictionary and
                        // the same content is read again as HealTroops. After this branch
                        // completes, troops is non-null, which ClearContent depends on.
                        if (hospitalWorker.troops == null)
                        {
                            hospitalWorker.troops = new System.Collections.Generic.Dictionary<string, int>();
                            healTroops = GetContent<HealTroops>(content);
                        }
                    }
                    break;
                case WorkerType.ALLIANCE_QUEST:
                    if (content != null)
                    {
                        allianceTaskWorker = GetContent<ApiAllianceTaskVO>(content);
                    }
                    break;
                case WorkerType.EQUIPMENT:

                    if (content != null)
                        equipWorker = GetContent<EquipWorker>(content);
                    break;
            }
        }

        /// <summary>
        /// 当前工位是否是陷阱Worker
        /// </summary>
        public bool isTrapWorker
        {
            get
            {
                return type == WorkerType.TRAP;
            }
        }

        public bool isTroopWorker
        {
            get
            {
                // TRAP is left out here and has its own check, although Parse reads both into
                // TroopWorker.
                return type == WorkerType.BARRACKS || type == WorkerType.CHAIOT
                    || type == WorkerType.RANGE || type == WorkerType.STABLES;
            }
        }

        #region 基础数据

        /// <summary>
        /// 数据清理
        /// </summary>
        private void ClearContent()
        {

            buildingWorker = null;

            researchWorker = null;

            troopWorker = null;

            marchWorker = null;

            // The hospital parts are emptied in place rather than set to null, so every reference
            // to those dictionaries sees them cleared. equipWorker and allianceTaskWorker are
            // kept.
            if (hospitalWorker != null)
                hospitalWorker.troops.Clear();
            if (healTroops != null)
                healTroops.troop_list.Clear();
        }

        public T GetContent<T>(System.Collections.Generic.Dictionary<string, object> content)
        {
            // Round-trips through a JSON string: the dictionary is written out and read back as T,
            // matching keys to field names. Each part class below must therefore name its fields
            // exactly as the content keys.
            string jsonStr = JsonFx.Json.JsonWriter.Serialize(content);
            return JsonFx.Json.JsonReader.Deserialize<T>(jsonStr);
        }

        public float Progress
        {
            get
            {
                if (IsFinish)
                {
                    return 100;
                }

                // Percent of resDuration elapsed, counted back from end_time. With resDuration 600
                // and end_time 1000, server time 700 gives (700 + 600 - 1000) * 100 / 600 = 50.
                return ((float)(Settings.ServerTime + resDuration - end_time)) * 100 / resDuration;
            }
        }

        public int RallyLefttime
        {
            get
            {
                // Needs a march part, so read it only on a MARCH worker whose content was parsed.
                // The result is clamped to the range 0 through rally_duration.
                return Mathf.Max(0, Mathf.Min(marchWorker.rally_duration, marchWorker.rally_end_time - Settings.ServerTime));
            }
        }

        /// <summary>
        /// 剩余时间
        /// </summary>
        public int Lefttime
        {
            get
            {
                // Clamped to the range 0 through duration. With start 100 and end 700, server time
                // 650 gives 50 and server time 50 gives 600.
                return Mathf.Max(0, Mathf.Min(duration, end_time - Settings.ServerTime));
            }
        }

        public float percent
        {
            get
            {

                // Same ratio as Progress but as a fraction. A finished worker or a zero
                // resDuration gives 1 instead of dividing by zero.
                if (IsFinish || resDuration == 0)
                {
                    return 1;
                }
                return ((float)(Settings.ServerTime + resDuration - end_time)) / resDuration;
            }
        }

        /// <summary>
        /// 是否结束  且状态不在等待反馈中
        /// </summary>
        public bool IsFinish
        {
            get
            {
                // At exactly end_time this is still false, because the time check is strictly
                // greater.
                return Settings.ServerTime > end_time && status == WorkerStatus.IDLE;
            }
        }

        /// <summary>
        /// 时间已到但可能未收到反馈
        /// </summary>
        public bool ReachEndTime
        {
            get
            {
                // Requiring end_time above 0 excludes a reset slot, since Idle sets end_time to 0.
                return end_time > 0 && Settings.ServerTime > end_time;
            }
        }

        public bool IsIdle
        {
            get
            {
                return status == WorkerStatus.IDLE;
            }
        }

        public int duration
        {
            get
            {

                return end_time - start_time;
            }
        }

        public void Idle()
        {
            // Resetting resDuration to 0 lets the next Seed record a fresh span. status goes
            // through the property, so previousStatus gets the old value.
            start_time = end_time = 0;
            buildingWorker = null;
            researchWorker = null;
            troopWorker = null;
            status = WorkerStatus.IDLE;
            resDuration = 0;
        }
        #endregion
    }

    public class BuildingWorker
    {
        /// <summary>
        /// Filled by GetContent from job content, so each field name must equal its content key;
        /// the part classes below follow the same rule.
        /// </summary>
        public long b_id;
        public int b_type;
        public int to_level;
        public int slot;
    }

    public class ResearchWorker
    {
        public int t_id;
        public int to_level;
    }

    public class EquipWorker
    {
        public int equip_type;
        public System.Collections.Generic.List<CraftMaterial> material_list;
    }
    public class TroopWorker
    {
        public int t_type;
        public int t_count;
    }

    public class MarchWorker
    {
        public int start_x;
        public int start_y;
        public int end_x;
        public int end_y;
        public int corner_x;
        public int corner_y;
        public System.Collections.Generic.Dictionary<string, int> troops;
        public int last_march_type;
        public int march_type;
        public int target_objtype;
        public long target_objid;
        public int route_id;
        public long rally_job_id;
        public int rally_job_subtype;
        public int rally_start_time;
        public int rally_end_time;

        public int res_amount;
        public int res_amount_got;
        public int rally_duration
        {
            get
            {
                // Rally span from its start and end; RallyLefttime caps the remaining time at this
                // value.
                return rally_end_time - rally_start_time;
            }
        }

        public int res_total
        {
            get
            {
                // Sum of the two amount fields, so 300 and 200 give 500.
                return res_amount + res_amount_got;
            }
        }
    }

    public class HospitalWorker
    {
        public System.Collections.Generic.Dictionary<string, int> troops;
    }

    public class HealTroops
    {
        public System.Collections.Generic.Dictionary<string, int> troop_list;
    }

    public class CraftMaterial
    {
        public int pos;
        public int m_id;
        public int count;
    }


}
