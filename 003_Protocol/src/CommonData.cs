/*
 * Maps a hero class to its prefab and component class names and builds hero GameObjects from them.
 * CreateViking instantiates the prefab and attaches data and actor components by their string
 * names. It initialises them in that order and puts the actor into its default state.
 * SpawnHeroForUI places such a hero under a UI parent with the chosen equipment and a fresh box
 * collider.
 */
using UnityEngine;

public class CommonData
{
	public static string GetVikingResourceName( CharClass charClass )
	{
		switch( charClass )
		{
		case CharClass.Warrior:
			return "pc_warrior_001";
		case CharClass.Archer:
			return "pc_archer_001";
		case CharClass.Wizard:
			return "pc_wizard_001";
		case CharClass.Sorcerer:
			return "pc_sorcerer_001";
		case CharClass.Berserker:
			return "pc_berserker_001";
		}
		
		// Unknown classes fall back to this prefab name, while the two name helpers below return
		// null for them.
		return "vc_worrior_t1_0";
	}

	public static string GetHeroNameByCharClass(CharClass charClass)
	{
		switch( charClass )
		{
		case CharClass.Warrior:
			return "Warrior";
		case CharClass.Archer:
			return "Archer";
		case CharClass.Wizard:
			return "Wizard";
		case CharClass.Sorcerer:
			// Sorcerer maps to Sorceress, so its components are named SorceressData and
			// SorceressActor.
			return "Sorceress";
		case CharClass.Berserker:
			return "Berserker";
		}

		return null;
	}
	
	public static string GetVikingDataClassName( CharClass charClass )
	{
		string heroName = GetHeroNameByCharClass(charClass);
		if (heroName == null)
			return null;
		
		return heroName + "Data";
	}
	
	public static string GetVikingActorClassName( CharClass charClass )
	{
		string heroName = GetHeroNameByCharClass(charClass);
		if (heroName == null)
			return null;
		
		return heroName + "Actor";
	}

	public static GameObject CreateViking( int type )
	{
		if (Singleton<TableInfo>.instance.heroDataInfoTable.Contains(type) == false)
		{
			return null;
		}
		
		// The table key doubles as the CharClass value.
		CharClass charClass = (CharClass)type;
		
		GameObject go = Object.Instantiate (Singleton<ResourceMgr>.instance.Load("Prefab/" +GetVikingResourceName (charClass)) ) as GameObject;
		
		go.name = charClass.ToString ();
			
		// Components are added by type name. The data is initialised before the actor, which
		// receives it in Init.
		PawnBaseData data = go.AddComponent (GetVikingDataClassName (charClass)) as PawnBaseData;
		data.Init (go);
		data.SetCharClass (charClass);
		
		BaseActor actor = go.AddComponent (GetVikingActorClassName (charClass)) as BaseActor;
		actor.Init (data, null);
		
		// States
		actor.StateMachine.ChangeState (actor.GetNewState (EActorState.Default));
		
		return go;
	}
	
	public static GameObject SpawnHeroForUI(CharClass heroClass, Transform parent, int weaponType, int armorType, int helmetType)
	{
		GameObject hero = CreateViking((int)heroClass);
		hero.transform.parent = parent;
		hero.transform.localPosition = Vector3.zero;
		hero.transform.localRotation = Quaternion.identity;
		hero.transform.localScale = new Vector3(70.0f, 70.0f, 70.0f);
		UIPanelManager.SetLayerRecursively(hero, LayerMask.NameToLayer("EzGui"));
		
		// Show the parts.
		BattleActor battleActor = hero.GetComponent<BattleActor>();
		// All parts are hidden first so only the three given equipment types show.
		battleActor.HideAllParts();
		battleActor.ChangeParts(weaponType);
		battleActor.ChangeParts(armorType);
		battleActor.ChangeParts(helmetType);

		battleActor.StateMachine.ChangeState (battleActor.GetNewState (EActorState.Idle));
		
		// Remove existing collider.
		if (hero.collider != null)
			Object.DestroyImmediate(hero.collider);
		// The previous collider was destroyed immediately, not at frame end, before this box is
		// added. The box is 1 by 2 by 1 and centred one unit up, or two for the Wizard.
		BoxCollider newCollider = hero.AddComponent<BoxCollider>();
		newCollider.size = new Vector3(1, 2, 1);

		if (heroClass == CharClass.Wizard)
		{
			// The Wizard is lowered 60 world units and its collider centre set higher than for
			// other classes.
			Vector3 originalPosition = hero.transform.position;
			originalPosition.y -= 60.0f;
			hero.transform.position = originalPosition;
			newCollider.center = new Vector3(0, 2, 0);
		}
		else
		{
			newCollider.center = new Vector3(0, 1, 0);
		}
		
		return hero;
	}
}
