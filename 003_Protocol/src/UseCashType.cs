/// <summary>
/// What pearls are spent on, passed to UserInfo.selectCashType.
/// </summary>
public enum UseCashType
{
	INVEN = 0		// 인벤토리 확장
}
