/*
 * Holds a VIP level together with its VIP service table row, which is found again each time the
 * level changes.
 */
namespace WelveLia
{
    public class VIPVO : WelveLiaVO
    {
        public VIPVO()
        {

        }

        public VIPVO(int level)
        {
            Level = level;
        }

        private VIPServiceGDS _vipgds;
        public int point;   

        public int VIPStart;
        public int VIPEnd;

        private int _level;
        public int Level {
            get
            {
                return _level;
            }
            set
            {
                // The lookup runs only on a real change. _level starts at 0, so setting 0 on a
                // fresh instance leaves VIPServiceGDS null.
                if(_level != value)
                {
                    _level = value;

                    _vipgds = GDSManager.Instance.vipServiceGDS.Find(v => v.VIP_LV == _level);
                }
            }
        }

        public VIPServiceGDS VIPServiceGDS
        {
            get
            {
                return _vipgds;
            }
        }
    }
}
