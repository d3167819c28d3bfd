/// <summary>
/// Equipment parts as the Part column of Equipments.xml gives them (EquipItemInfo.equipPart). They
/// start at 1: ShopPage reads equipPart - 1 as PartsType {Head, Chest, Weapon}.
/// </summary>
public enum EQUIP_PART
{
	Helmet = 1,
	Armor,
	Weapon
}
