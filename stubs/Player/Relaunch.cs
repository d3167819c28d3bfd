// Stand-in of the Unity player: a later start in the same process (tests start the game once per test class)
// begins as a new process would: the game's static state is made again, not kept from the last run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace StandInPlayer
{
	static class Relaunch
	{
		const BindingFlags Statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Plain static flags and counters of the game that a run changes (their first value is the default).
		static readonly string[] Flags = { "SceneController.alreadyExisted", "SceneController.IsTableLoad", "CyronexStartup.msPatchComplete",
			"Immotal.isLive", "popupObject.isLive", "NoahHandler.mConnectCount", "MainSceneState.requestedTimeForBestFriends",
			"LandMgr.landUseItemCount", "CameraController.viewMode" };

		// Handlers that a class sets where it declares them (once per process): they stay.
		static readonly string[] Initialized = { "LanguageMgr.tm" };

		// Classes whose static constructor makes their shared instance (and scene object).
		static readonly Type[] MadeByStaticConstructor = { typeof(EventSystem), typeof(SoundMgr), typeof(GUIPopupController), typeof(ProtocolMgr) };

		// What those static constructors do (the runtime runs a static constructor once per process).
		static void RunStaticConstructors()
		{
			Set(typeof(EventSystem), "instance", new GameObject("EventSystem", typeof(EventSystem)).GetComponent<EventSystem>());
			GameObject sound = new GameObject("SoundMgr");
			sound.AddComponent<AudioListener>();
			sound.AddComponent<JukeBox>();
			Set(typeof(SoundMgr), "instance", sound.GetComponent<JukeBox>());
			Set(typeof(GUIPopupController), "instance", new GameObject("GlobalPopupController", typeof(PopupController)).AddComponent<PopupController>());
			ProtocolMgr protocols = (ProtocolMgr)Activator.CreateInstance(typeof(ProtocolMgr), true);
			protocols.Initialize();
			Set(typeof(ProtocolMgr), "instance", protocols);
		}

		// A new process makes GameInfo when it is first used, after the run has read its tables (its constructor sorts
		// the shop lists from them); the GameInfo made here sorts them once this run's tables are read (after a frame).
		static bool sortPending;
		public static void TablesRead()
		{
			if (!sortPending || Singleton<TableInfo>.instance.buildingUIFarm == null) return;
			sortPending = false;
			Singleton<GameInfo>.instance.ShopSortDataInit();
		}

		static void Set(Type t, string property, object value) { t.GetProperty(property, Statics).GetSetMethod(true).Invoke(null, new[] { value }); }

		// The objects of the game's static readonly fields: a process makes them once.
		public static GameObject[] Kept()
		{
			List<GameObject> keep = new List<GameObject>();
			foreach (Type t in new[] { typeof(EZGUIController), typeof(BundleMgr) })
				foreach (FieldInfo f in t.GetFields(Statics))
					if (f.IsInitOnly && f.GetValue(null) is Component) keep.Add(((Component)f.GetValue(null)).gameObject);
			return keep.ToArray();
		}

		// Destroys the last run's objects and makes the game's statics new (on the new data folder). The objects
		// held in static readonly fields (made once per process by their class) are kept; everything else starts again.
		public static void Reset(string dataRoot)
		{
			List<Type> remade = new List<Type>();
			List<FieldInfo> cleared = new List<FieldInfo>();
			foreach (Assembly a in new[] { typeof(Startup).Assembly, typeof(StandInSettings).Assembly })
				foreach (Type t in a.GetTypes())
				{
					if (t.ContainsGenericParameters) continue;
					foreach (FieldInfo f in t.GetFields(Statics))
					{
						if (f.IsLiteral || f.IsInitOnly || Array.IndexOf(Initialized, t.Name + "." + f.Name) >= 0) continue;
						Type ft = f.FieldType;
						// Scene objects, handlers of dead objects, self-made singletons and the flags: back to nothing.
						if (typeof(UnityEngine.Object).IsAssignableFrom(ft) || typeof(Delegate).IsAssignableFrom(ft) || ft == t || Array.IndexOf(Flags, t.Name + "." + f.Name) >= 0)
							cleared.Add(f);
					}
					// Managers shared through Singleton<T> / ManagerBase<T> (T derives from it).
					for (Type b = t.BaseType; b != null; b = b.BaseType)
						if (b.IsGenericType && b.GetGenericArguments()[0] == t && (b.GetGenericTypeDefinition() == typeof(Singleton<>)
							|| b.GetGenericTypeDefinition() == typeof(ManagerBase<>) || b.GetGenericTypeDefinition() == typeof(ManagerBase<,>)))
							remade.Add(b);
				}
			// Each class is made once first (as the last run may not have used it), so what it made goes with the
			// old scene; then its shared instance is made anew for this run.
			foreach (Type t in remade) RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			foreach (Type t in MadeByStaticConstructor) RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			EngineHost.Reset(Kept());
			EngineHost.DataRoot = dataRoot;
			foreach (FieldInfo f in cleared) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			// The shared manager's static constructor makes one with its hidden constructor (and an empty table).
			foreach (Type t in remade)
				foreach (FieldInfo f in t.GetFields(Statics))
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType == typeof(Hashtable) ? new Hashtable() : Activator.CreateInstance(f.FieldType, true));
			RunStaticConstructors();
			sortPending = true;
			// What the device bridge and the SDKs recorded belongs to the last run.
			foreach (Type t in typeof(StandInSettings).Assembly.GetTypes())
			{
				FieldInfo calls = t.GetField("Calls", BindingFlags.Static | BindingFlags.Public);
				if (calls != null && calls.GetValue(null) is IList) ((IList)calls.GetValue(null)).Clear();
			}
		}
	}
}
