/// <summary>
/// Exp and coin multipliers as UserAccountInfo.expMultiple/coinMultiple hold them (ItemProtocol sets
/// 2 or 4).
/// </summary>
public enum MultipleType
{
	double_exp = 2
}
