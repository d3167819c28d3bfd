/*
 * Per-player team entry for a battle. ToString reports only the hero's index, attack, defence and
 * equipment types.
 */
using UnityEngine;

public struct BattleTeamInfo
{
	public long				uidx;
	public int 				level;
	public string 			name;
	public UserInfo.HeroInfo hero;
	public double			fidx;
	
	public override string ToString() 
	{
		return string.Format("[BattleTeamInfo] HeroIdx : {0}/ Atk : {1}/ Def : {2}/ ArmorType : {3}/ WeaponeType : {4}/ HelmetType : {5}",
			hero.hIdx, hero.atk, hero.def, hero.armorType, hero.weaponType, hero.helmetType);
	}
}
