/// <summary>
/// Item atlas pages passed to MtrlMgr.ItemSetTexture (1-based). Gold is the page with the coin
/// image at cell (2, 0), the one AutoFarmInfo also uses (page 3).
/// </summary>
public enum ItemSubType
{
	Gold = 3,
	SpecialKrong = 4
}
