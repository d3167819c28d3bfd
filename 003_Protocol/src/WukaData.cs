/*
 * Stat and animation data for one pawn type. Fixed stats overwrite whatever the base Init sets.
 * Selected animation slots are replaced after the base method has filled in its names.
 */
using UnityEngine;

public class WukaData : PawnBaseData {
	
	public WukaData():base() {
	}

	public override void Init (GameObject owner) {
		base.Init (owner);
		
		hp = 200;
		maxHp = 200;
		damage = 25;
		defense = 5;
		attackDelay = 4.9f;
		attackRange = 150f;
		runSpeed = 4f;
		
		minDamageRate = 0.7f;
		maxDamageRate = 1.5f;
		
		hasRigidbody = false;
	}
	
	protected override void InitAnimNames () {
		base.InitAnimNames ();
		//0 idle
		aniNameArray[0] = "Ani_workman_0_idle0";
		//3 run
		aniNameArray[3] = "Ani_workman_0_run";
		//14 attack1 
		aniNameArray[14] = "Ani_workman_0_farm0";
		//16 skill1
		aniNameArray[16] = "Ani_workman_0_build0";
		//17 skill2
		aniNameArray[17] = "Ani_workman_0_build1";
		//2 walk
		aniNameArray[2] = "Ani_workman_0_walk";
		//21 joing
		aniNameArray[21] = "Ani_workman_0_joing";
		//25 house_out
		aniNameArray[25] = "Ani_workman_0_house_out";
		//26 dig out
		aniNameArray[26] = "Ani_workman_0_digout";
		//27 dig in
		aniNameArray[27] = "Ani_workman_0_digin";
		//18 skill3
		aniNameArray[18] = "Ani_workman_0_build2";
		//19 skill4 ranch
		aniNameArray[19] = "Ani_workman_0_ranch0";
		//20 skill5 product
		aniNameArray[20] = "Ani_workman_0_product0";
		//28 stretch
		aniNameArray[28] = "Ani_workman_0_stretch";
		// These two slots are overridden the same way as the commented ones above.
		aniNameArray[30] = "Ani_workman_0_cutwood0";
		aniNameArray[31] = "Ani_workman_0_redundant";

	}

}
