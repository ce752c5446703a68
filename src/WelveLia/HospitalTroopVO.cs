/*
 * Pairs a TroopVO with hold and cure counts for the hospital. The per-unit heal costs, level, type
 * and name are read through troopVO and its unitGDS on every access. troopVO must be set before
 * any of these properties is read.
 */
namespace WelveLia
{
    public class HospitalTroopVO : WelveLiaVO
    {
        public TroopVO troopVO;

        //部队数量
        public int hold_count;
        public int cure_count;

        /// <summary>
        /// Leaves troopVO null and both counts at 0, so every property after it throws until
        /// troopVO is assigned.
        /// </summary>
        public HospitalTroopVO() { }

        /// <summary>
        /// 单兵治疗所需时间
        /// </summary>
        /// <returns></returns>
        public int cost_time_heal
        {
            get { return troopVO.unitGDS.COST_TIME_HEAL; }
        }

        /// <summary>
        /// 单兵治疗所需粮食
        /// </summary>
        /// <returns></returns>
        public int cost_food_heal
        {
            get { return troopVO.unitGDS.COST_FOOD_HEAL; }
        }

        /// <summary>
        /// 单兵治疗所需木材
        /// </summary>
        /// <returns></returns>
        public int cost_wood_heal
        {
            get { return troopVO.unitGDS.COST_WOOD_HEAL; }
        }

        /// <summary>
        /// 单兵治疗所需金矿
        /// </summary>
        /// <returns></returns>
        public int cost_ore_heal
        {
            get { return troopVO.unitGDS.COST_ORE_HEAL; }
        }

        /// <summary>
        /// 单兵治疗所需石料
        /// </summary>
        /// <returns></returns>
        public int cost_stone_heal
        {
            get { return troopVO.unitGDS.COST_STONE_HEAL; }
        }

        /// <summary>
        /// Level, type id and name come from troopVO, while Type comes from its unitGDS.
        /// </summary>
        public int Level
        {
            get { return troopVO.Level; }
        }

        public int type_id
        {
            get { return troopVO.type_id; }
        }

        public int Type
        {
            get { return troopVO.unitGDS.TYPE; }
        }

        public string Name
        {
            get { return troopVO.name; }
        }
    }
}
