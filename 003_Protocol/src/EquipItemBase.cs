/*
 * Turns an equipment table row into an inventory item: it repacks the row into a generic ItemInfo,
 * runs the shared ItemBase initialization, then copies the equipment-only stat bonuses, class and
 * part.
 */
using UnityEngine;

public class EquipItemBase : ItemBase
{
    public int effectHp;
    public int effectAtk;
    public int effectDef;
    public int equipClass;
    public int equipParts;

    public EquipItemBase(InventoryMgr.ItemGroup itemGroup, TableInfo.EquipItemInfo equipInfo)
    {
        int tmpHatch = 0;
        int tmpRead = 0;
        int tmpPermit = 0;
        int tmpLevel = 0;
        int tmpExp = 0;
        // Fields the equipment row lacks are filled with zeros, empty vectors or the string
        // "NULL", and the row's isOverlap is passed negated.
        TableInfo.ItemInfo itemInfo = new TableInfo.ItemInfo(equipInfo.type, equipInfo.keyString, equipInfo.name, equipInfo.explanation, (int)equipInfo.payType, equipInfo.buyPrice, true, equipInfo.sellPrice, 0, equipInfo.useType, !(equipInfo.isOverlap), 0, 0, Vector2.zero, Vector3.zero, tmpHatch, tmpRead, tmpPermit, tmpLevel, tmpExp, "NULL", 0, 0, 0, 0);
        base.Initialize(itemGroup, itemInfo);

        effectHp = equipInfo.effectHp;
        effectAtk = equipInfo.effectAtk;
        effectDef = equipInfo.effectDef;
        equipClass = equipInfo.equipClass;
        equipParts = equipInfo.equipPart;
    }
}
