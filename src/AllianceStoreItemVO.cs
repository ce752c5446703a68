/*
 * Describes one alliance store entry: prices, ordering, tab and owned count. Display data comes
 * from the item definition looked up when id is set, so id must be assigned before Name, Ico or
 * UnlockLevel are read.
 */
using UnityEngine;
using WelveLia;
using SELSAVIO.I18N;

public class AllianceStoreItemVO 
{
	private int _id;
	private ItemVO item;

	public AllianceStoreItemVO() 
	{

	}
	/// <summary>
	/// -1 means there is no count to show; BuyAllianceStoreItem then omits the owned-count warning.
	/// </summary>
	public int number = -1;

    public int order = 0;
    
	public int loyalty_price = 0;

	public int funds_price = 0;

    public int catalog = 0;
    
    public int id
    {
        get
        {
            return _id;
        }

        set
        {
            _id = value;
            this.item = ItemProxy.Instance.getGdsItemVO( value );
        }
    }

    public string Name
    {
        get 
        {
            return this.item.name; 
        }

    }

    public string Ico
    {
        get 
        {
            return this.item.getIcoPath();
        }
    }

    public int UnlockLevel
    {
        get
        {
            return this.item.unlockLevel;
        }
    }

}
