/// <summary>
/// Inventory constants.
/// </summary>
public class Define
{
	/// <summary>
	/// Item sell types (Items.xml Sell_Type). RUBY items sell for gold: InventoryPage drops coins for
	/// them and shows the gold icon.
	/// </summary>
	public enum SellType
	{
		RUBY = 1
	}

	/// <summary>
	/// Inventory item image kinds (ItemBase.page); Building items show a building model.
	/// </summary>
	public enum LandItemSortType
	{
		Building = 1
	}
}
