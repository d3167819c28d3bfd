/// <summary>
/// Pearl amounts checked with UserInfo.canBuyItemByCash. rubby is the price of one inventory slot
/// expansion, which InventoryPage.BuyCompleteAction takes off with setCashMoneyByType(..., -2).
/// </summary>
public enum CashType
{
	rubby = 2
}
