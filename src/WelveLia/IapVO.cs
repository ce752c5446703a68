/*
 * Wraps one purchase entry: setting Id looks up its IapGDS by IAP_ID, and Name and gifts read from
 * that entry.
 */
namespace WelveLia
{
    public class IapVO : WelveLiaVO
    {
        private IapGDS _iapGds;

        private int _id;

        private int[][] _gifts;

        public IapVO(){}

        public IapVO(int id)
        {
            Id = id;
        }

        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                // Setting the same Id again skips the lookup; an Id with no match leaves the
                // config null.
                if (_id != value)
                {
                    _id = value;
                    _iapGds = GDSManager.Instance.iapGDS.Find(v => v.IAP_ID == _id);
                }
            }
        }

        public string Name
        {
            get
            {
                return SELSAVIO.I18N.I18n.T(_iapGds.IAP_NAME);
            }
        }

        public IapGDS IapGDS
        {
            get
            {
                return _iapGds;
            }
        }

        //每日赠送遍历
        public int[][] gifts
        {
            get
            {
                // Parsed once on first read and then cached. The cache is not cleared when Id
                // changes, so a later Id keeps the gifts parsed first.
                if (_gifts == null)
                {
                    _iapGds.ParseGift(out _gifts);
                }
                return _gifts;
            }
        }
    }
}
