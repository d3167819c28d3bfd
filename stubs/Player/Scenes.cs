// Stand-in of the Unity player: the scenes of the build. No scene files exist, so loading scene N creates just
// the root objects that the game's code looks up there (by name or component); everything else comes from
// prefabs (Resources) or from the scripts themselves.
using UnityEngine;

namespace StandInPlayer
{
	public static class Scenes
	{
		// Inspector settings of the Startup object in scene 0.
		public static TargetServer Server = TargetServer.Real;
		public static TargetAuthPlatform Platform = TargetAuthPlatform.Cyronex;
		public static CountryType Country = CountryType.JAPAN;
		public static PurchaseType Purchase = PurchaseType.GooglePlay;

		public static readonly string[] Names = {
			"Loading", "Logo", "Login", "Menu", "Main", "CombatLobby", "Battle_Pig", "Battle_Bear", "Battle_Cow",
			"Battle_Crab", "Battle_Dragon", "AnotherLand", "Maintenance", "Empty" };

		public static void Load(int index)
		{
			switch ((SceneType)index)
			{
				case SceneType.Loading:
					GameObject go = new GameObject("Startup");
					go.AddComponent<AudioSource>();
					Startup startup = go.AddComponent<Startup>();
					startup.mTargetServer = Server;
					startup.mAuthPlatform = Platform;
					startup.mCountryType = Country;
					startup.mPurchaseType = Purchase;
					break;
				case SceneType.Logo:
					Gui();
					new GameObject("SceneController").AddComponent<SceneController>();
					GameObject logo = new GameObject("LogoObject");
					logo.AddComponent<SimpleSprite>();
					Child(logo, "ValvotoObject").AddComponent<SpriteText>();
					new GameObject("CyronexStartup").AddComponent<CyronexStartup>();
					break;
				case SceneType.Login:
					Gui();
					new GameObject("LoginProcess").AddComponent<LoginProcess>();
					break;
				case SceneType.Main:
				case SceneType.AnotherLand:
					Gui();
					Land();
					break;
				case SceneType.CombatLobby:
					Gui();
					MainCamera();
					break;
				case SceneType.Battle_Pig:
				case SceneType.Battle_Bear:
				case SceneType.Battle_Cow:
				case SceneType.Battle_Crab:
				case SceneType.Battle_Dragon:
					Gui();
					MainCamera();
					new GameObject("GameControllerAlvevik").AddComponent<GameControllerAlvevik>();
					break;
				case SceneType.Maintenance:
					Gui();
					new GameObject("MaintenanceScene").AddComponent<MaintenanceScene>();
					break;
			}
		}

		static GameObject Child(GameObject parent, string name)
		{
			GameObject c = new GameObject(name);
			c.transform.parent = parent.transform;
			return c;
		}

		// The UI kit's roots and the native bridge's receiver, in every scene with UI.
		static void Gui()
		{
			GameObject group = new GameObject("EZ_GUI_Group");
			Child(group, "UICamera").AddComponent<Camera>();
			Child(group, "Camera").AddComponent<Camera>();
			new GameObject("UIManager").AddComponent<UIManager>();
			new GameObject("UIPanelManager").AddComponent<UIPanelManager>();
			GameObject bridge = new GameObject("EtceteraManager");
			bridge.AddComponent<EtceteraManager>();
			bridge.AddComponent("EtceteraEventCallBack");
		}

		static void MainCamera()
		{
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
		}

		// The island scene: the land loader, the camera that looks at it, and the island's ground.
		static void Land()
		{
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			cam.AddComponent<MainCameraController>();
			GameObject land = new GameObject("land_vc");
			Child(Child(land, "island"), "island_field_001");
			new GameObject("LandUpdater").AddComponent<LandUpdater>();
		}
	}
}
