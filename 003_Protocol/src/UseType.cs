/// <summary>
/// Item use kinds (Items.xml Use, ItemBase.useType). HeroCoupon is 4: it goes through
/// LandMgr.SendUseLandItem, which accepts only useType 4.
/// </summary>
public enum UseType
{
	Soul = 1,			// 건물 아이템
	HeroCharge = 2,
	Banis = 3,			// 증폭기
	HeroCoupon = 4,		// 뽑기
	BoxOpen = 5
}
