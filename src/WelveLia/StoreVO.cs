/*
 * Wraps a StoreGDS row passed to Seed. The getters read that row, so Seed must be called before
 * them, since _storeGds starts null.
 */
namespace WelveLia
{
    public class StoreVO : WelveLiaVO
    {
        private StoreGDS _storeGds;
		public void Seed (StoreGDS storeGds)
		{
			_storeGds = storeGds;
		}
		public int storePrice { get { return _storeGds.STORE_PRICE; } }
		public int hotNum { get { return _storeGds.HOT_NUM; } }
		public StoreGDS storeGds { get { return _storeGds; } }
    }
}
