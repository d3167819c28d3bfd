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
					BattleGround();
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

		// The UI kit's roots and the native bridge's receivers, in every scene with UI.
		static void Gui()
		{
			GameObject group = new GameObject("EZ_GUI_Group");
			Camera uiCamera = Child(group, "UICamera").AddComponent<Camera>();
			Child(group, "Camera").AddComponent<Camera>();
			new GameObject("UIManager").AddComponent<UIManager>().uiCameras = new[] { new EZCameraSettings { camera = uiCamera } };
			new GameObject("UIPanelManager").AddComponent<UIPanelManager>();
			GameObject bridge = new GameObject("EtceteraManager");
			bridge.AddComponent<EtceteraManager>();
			bridge.AddComponent("EtceteraEventCallBack");
			new GameObject("NativeEventCallback").AddComponent<NativeEventCallback>();
		}

		static void MainCamera()
		{
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
		}

		// A battle field: the camera's controller, the StartLocation markers (boss at the centre, five melee and five
		// ranged places in front of it, the walk-off places, the junior spawn points) and three GuideRect move zones.
		static void BattleGround()
		{
			GameObject.Find("Main Camera").AddComponent<CameraController>();
			new GameObject("Ground").transform.parent = new GameObject("Collider").transform;
			Mark(StartLocation.VikingType.NPCBoss, 0, new Vector3(0, 0, 0));
			Mark(StartLocation.VikingType.NPCBoss, 1, new Vector3(8, 0, 0));
			// The dragon's flight path around the boss's place (BossDragonActor's skill 0): 1 to 4, landing at 4.
			Mark(StartLocation.VikingType.NPCBoss, 2, new Vector3(0, 0, 10));
			Mark(StartLocation.VikingType.NPCBoss, 3, new Vector3(-8, 0, 0));
			Mark(StartLocation.VikingType.NPCBoss, 4, new Vector3(0, 0, 2));
			// The walk-off places of the juniors at the fight's end: each even exit leads on to the odd one after it.
			for (int i = 0; i < 8; i += 2)
			{
				float side = i % 4 == 0 ? -1 : 1;
				Mark(StartLocation.VikingType.Exit, i, new Vector3(side * 15, 0, i < 4 ? 4 : 16));
				Mark(StartLocation.VikingType.Exit, i + 1, new Vector3(side * 30, 0, i < 4 ? 4 : 28));
			}
			for (int i = 0; i < 5; i++)
			{
				Mark(StartLocation.VikingType.MeleeViking, i, new Vector3(-4 + 2 * i, 0, -6));
				Mark(StartLocation.VikingType.RangeViking, i, new Vector3(-4 + 2 * i, 0, -12));
				Mark(StartLocation.VikingType.Other, i + 1, new Vector3(-4 + 2 * i, 0, -20));
			}
			for (int i = 0; i < 10; i++) Mark(StartLocation.VikingType.Enemy, i, new Vector3(-9 + 2 * i, 0, 8));
			// Three zones: a ranged hero that steps away (BattleAreaManager.GetAdjustPosition) picks a zone other than
			// its own and the one it flees from.
			for (int i = 1; i <= 3; i++)
			{
				GameObject zone = new GameObject("GuideRect" + i);
				zone.transform.position = i == 3 ? new Vector3(-25, 0, 2) : new Vector3(0, 0, i == 1 ? -8 : 12);
				zone.transform.localScale = i == 3 ? new Vector3(20, 1, 40) : new Vector3(30, 1, 20);
			}
		}

		static void Mark(StartLocation.VikingType type, int index, Vector3 pos)
		{
			GameObject go = new GameObject("StartLocation");
			go.tag = "StartLocation";
			go.transform.position = pos;
			StartLocation loc = go.AddComponent<StartLocation>();
			loc.vikingType = type;
			loc.positionIndex = index;
		}

		// The island scene: the land loader, the camera that looks at it, and the island's ground.
		static void Land()
		{
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			// The camera's preset as the scene's inspector holds it: looking down on the island.
			MainCameraController controller = cam.AddComponent<MainCameraController>();
			controller.cameraMode = new[] { new CameraInfo(new Vector3(63, 90, 58), new Vector3(45, 225, 0), 30, null, false, true, true) };
			controller.cameraMode[0].cameraBoundary = controller.cameraBoundary;
			// The island: its ground, its two harbour labels and the five ground extensions that tech levels uncover.
			GameObject land = new GameObject("land_vc");
			Child(Child(land, "island"), "island_field_001");
			landText labels = land.AddComponent<landText>();
			labels.tex_ArrivalText = Child(land, "ArrivalText").AddComponent<SpriteText>();
			labels.tex_Departure = Child(land, "DepartureText").AddComponent<SpriteText>();
			labels.island_extension = new GameObject[5];
			for (int i = 0; i < 5; i++) labels.island_extension[i] = Child(land, "island_extension_00" + (i + 1));
			// The paths of the ships (a few points around the harbour), read by PathNodeInfo.
			GameObject storage = new GameObject("GameInfoStorage");
			storage.AddComponent<PathNodeInfo>();
			for (int n = 1; n <= 3; n++)
			{
				GameObject path = Child(storage, "shipNode" + n);
				for (int i = 0; i < 3; i++) Child(path, "node" + i).transform.position = new Vector3(20 + 10 * i, 0, -60 + 5 * n);
			}
			// The placement grid of the island (CollideMgr): made once on start from the tagged objects (LandMgr.MakeCollide).
			new GameObject("MakePathCollider").AddComponent<MakePathCollider>();
			new GameObject("LandUpdater").AddComponent<LandUpdater>();
			// The island's guest book, a scene object found by name: its tap opens the board of the island's owner (PopCon).
			new GameObject("building_base_guest_001").AddComponent<PopCon>();
		}
	}
}
