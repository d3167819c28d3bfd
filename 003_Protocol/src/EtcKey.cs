/// <summary>
/// Etc text ids for item use results (InventoryPage). They sit beside 50764/50765 (exp and coin
/// boost started) and 50766 (boost time left).
/// </summary>
public enum EtcKey
{
	Item_Coin_Duplicate = 50763,	// 사용 완료
	Item_Duplicate_Fail = 50767		// 이미 사용 중
}
