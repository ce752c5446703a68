/*
 * Describes one castle bonfire level. Setting Level looks up that level's row in GDSManager's
 * castleFireGDS table, and the other properties read the row's castle level, fire time,
 * durability, bonus and auto-refuel values.
 */
namespace WelveLia
{
    public class CastleFireVO : WelveLiaVO
    {
        private CastleFireGDS _castleFireGDS;
        private int _level;

        public CastleFireVO()
        {

        }


        public int Level
        {
            get
            {
                return _level;
            }
            set
            {
                // The row loads only when Level changes, and _level starts at 0, so assigning 0 to
                // a new instance loads nothing and the getters below read an unset row.
                if (_level != value)
                {
                    _level = value;
                    _castleFireGDS = GDSManager.Instance.castleFireGDS[_level];
                }
            }
        }
        public int CastleLevel
        {
            get//需要升级等级
            {
                return _castleFireGDS.CASTLE_LV;
            }
        }
        public int FireTime
        {
            get//持续时间
            {
                return _castleFireGDS.FIRE_TIME;
            }
        }
        public int Durability
        {
            get//篝火耐久度
            {
                return _castleFireGDS.DURABILITY;
            }
        }
        public int FireDurValue
        {
            get//篝火加成
            {
                return _castleFireGDS.FIRE_DUR_VALUE;
            }
        }
        public int AutoaddDur
        {
            get//自动添柴
            {
                return _castleFireGDS.AUTOADD_DUR;
            }
        }

    }
}
