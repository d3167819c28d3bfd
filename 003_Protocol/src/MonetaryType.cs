/// <summary>
/// Currencies of an item's sellType (Items.xml Sell_Type); GOLD and PEARL agree with the store
/// sell types (1 gold, 2 pearl) and their icons.
/// </summary>
public enum MonetaryType
{
	GOLD = 1,
	PEARL = 2,
	RUBY = 3
}
