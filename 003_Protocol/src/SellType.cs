/// <summary>
/// How a store item is paid (StoreInfo.selltype): 0 real money through the market (tstore, google),
/// 1 gold, 2 pearls; ProductMaker shows the matching icons.
/// </summary>
public enum SellType
{
	BlackBarry = 0,
	Gold = 1,
	Cash = 2
}
