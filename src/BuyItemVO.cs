using System;

/// <summary>
/// What the buy item window shows: the item, its price, how many the player can afford (total)
/// out of totalCoin, the currency icon, and BuyItemHandler(itemId, count) to buy.
/// </summary>
public class BuyItemVO
{
	public int itemId;
	public int use;
	public int price;
	public int total;
	public int totalCoin;
	public string icoSign;
	public string warning;
	public Action<int, int> BuyItemHandler;
}
