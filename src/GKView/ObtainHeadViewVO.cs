/*
 * Read-only header for the obtain view: an item plus its item description and exchange
 * description, all set once in the constructor.
 */
using WelveLia;

namespace GKView
{
    public class ObtainHeadViewVO
    {
        public readonly ItemVO item;
        public readonly string itemDesc;
        public readonly string exchangeDesc;

        public ObtainHeadViewVO(ItemVO item, string itemDesc, string exchangeDesc)
        {
            this.item = item;
            this.itemDesc = itemDesc;
            this.exchangeDesc = exchangeDesc;
        }
    }
}
