/*
 * Adds equipment slot lookup to BattleActor. GetWearType maps an item name to a WearPosition,
 * whose non-negative values index WearPositionNames and BoneNames.
 */
using UnityEngine;

public class HeroActor : BattleActor
{
	#region variables
    public bool bEnterAnim = false;

	#endregion


	#region equip
	public enum WearPosition
	{
		POSITION_NONE = -1,
		POSITION_LWEAPON = 0,
		POSITION_RWEAPON,
		POSITION_ARMOR,
		POSITION_HELMET
	};
	
	string[] WearPositionNames = {
									"AttachedLWeapon"
									,"AttachedRWeapon"
									,"AttachedArmor"
									,"AttachedHelmet"
								 };
	
	string[][] BoneNames = {
		new string[]{"Bone_weapon_001"}
		,new string[]{"Bone_weapon_001"}
		,new string[]{"Bip001 Head"}
		,new string[]{"Bip001 Head"}
	};


	public WearPosition GetWearType(string ItemName, int WearCnt)
	{
		// The substring checks are case-sensitive and run in order. A weapon with WearCnt 0 goes
		// right and 1 goes left; any other count falls through to the armor and helmet checks,
		// then NONE.
		if(ItemName.Contains("weapon"))
		{
			if(WearCnt == 0)
			{
				return WearPosition.POSITION_RWEAPON;
			}
			else if(WearCnt == 1)
			{
				return WearPosition.POSITION_LWEAPON;
			}
		}

		if(ItemName.Contains("armor"))
		{
			return WearPosition.POSITION_ARMOR;
		}

		if(ItemName.Contains("helmet"))
		{
			return WearPosition.POSITION_HELMET;
		}

		return WearPosition.POSITION_NONE;
	}

	#endregion

}
