/*
 * One entry of the "Gifts" text asset: an item that can be sent to a friend, with its rarity
 * (eItemRarity), price, texts and its social id. The catalogue also passes the store item of the
 * same uid, which nothing reads.
 */
public class GiftItem
{
	public long uid;
	public int rarity;
	public int price;
	public string name;
	public string description;
	public string iconName;
	public string fbid;

	public GiftItem(long uid, int rarity, int price, string name, string description, string iconName, StoreItem storeItem, string fbid)
	{
		this.uid = uid;
		this.rarity = rarity;
		this.price = price;
		this.name = name;
		this.description = description;
		this.iconName = iconName;
		this.fbid = fbid;
	}
}
