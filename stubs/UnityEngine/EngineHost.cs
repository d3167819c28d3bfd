// Plain stand-in of the Unity engine: the host (frame loop, scene registry, lifecycle messages, coroutines, Time).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const float FrameStep = 1f / 30f;
		public static Action<int> SceneLoader;
		public static string[] SceneNames = new string[0];
		public static string ResourcesRoot = Path.Combine(FindRepo(), "003_Protocol", "Resources");
		public static string DataRoot = Path.Combine(Path.GetTempPath(), "engine-data");
		public static Dictionary<string, string> HostMap = new Dictionary<string, string>();
		public static RuntimePlatform Platform = RuntimePlatform.Android;

		// The repository: found above the working folder, the program, or (for builds elsewhere) this source file.
		static string FindRepo([System.Runtime.CompilerServices.CallerFilePath] string source = "")
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory, Path.GetDirectoryName(source) })
				for (string d = start; !string.IsNullOrEmpty(d); d = Path.GetDirectoryName(d))
					if (File.Exists(Path.Combine(d, "Assembly-CSharp.csproj"))) return d;
			return Directory.GetCurrentDirectory();
		}

		// Destroys every object and sets the clock back; settings (roots, host map, platform) stay. Root objects
		// in keep stay alive or come back (their scripts stay awake, their coroutines and invokes end).
		public static void Reset(params GameObject[] keep)
		{
			foreach (GameObject go in Scene.all.ToArray()) if (go.tr.parent == null && Array.IndexOf(keep, go) < 0) Scene.DestroyNow(go);
			Scene.Clear();
			foreach (GameObject go in keep) if ((object)go != null) Scene.Rejoin(go);
			Time.Reset();
			Application.Reset();
			PlayerPrefs.loaded = null;
			Resources.cache.Clear();
		}

		public static void Step() { Scene.Frame(); }

		// Sends OnApplicationPause(paused) to every live script, as the device does when the app goes to the background.
		public static void Pause(bool paused) { Scene.Broadcast("OnApplicationPause", paused); }

		public static bool RunUntil(Func<bool> cond, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (cond()) return true;
				Step();
			}
			return cond();
		}
	}

	public static class Time
	{
		/// <summary>
		/// deltaTime is always FrameStep times timeScale, set once per Step, instead of the
		/// measured frame time that Unity gives.
		/// </summary>
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = EngineHost.FrameStep;
		internal static float unscaledTime;
		/// <summary>
		/// realtimeSinceStartup grows by FrameStep per Step here, not with the wall clock as in
		/// Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		internal static void Reset() { deltaTime = 0; time = 0; unscaledTime = 0; timeScale = 1f; fixedDeltaTime = EngineHost.FrameStep; }
	}

	internal static class Scene
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static bool creatingAsset;
		static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		class Invocation { public MonoBehaviour target; public string method; public float at, rate; }
		static List<Invocation> invokes = new List<Invocation>();
		internal static Action endOfFrame;

		internal static void Clear()
		{
			all.Clear(); behaviours.Clear(); routines.Clear(); destroyQueue.Clear(); invokes.Clear(); endOfFrame = null;
		}

		internal static void Register(GameObject go) { if (!go.isAsset) all.Add(go); }
		// A kept object joins the new scene list (alive again if an earlier Reset destroyed it).
		internal static void Rejoin(GameObject go)
		{
			go.destroyed = false;
			all.Add(go);
			foreach (Component c in go.components)
			{
				c.destroyed = false;
				if (c is MonoBehaviour) { ((MonoBehaviour)c).coroutines.Clear(); behaviours.Add((MonoBehaviour)c); }
			}
			foreach (Transform t in go.tr.children) Rejoin(t.go);
		}
		internal static IEnumerable<GameObject> Objects() { return all.ToArray(); }

		internal static Type FindType(string name)
		{
			// The game's assemblies may not be loaded yet when a prefab first names one of their types.
			foreach (string asm in new[] { "Assembly-CSharp", "Assembly-CSharp-firstpass" })
			{
				Type t = Type.GetType(name + ", " + asm, false);
				if (t != null) return t;
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null) return t;
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types) if (t != null && t.Name == name) return t;
			}
			return null;
		}

		// ---- messages ----
		static Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethodDefinition) { found = m; break; }
			if (found == null && args == 1) found = FindMethod(type, name, 0);
			methodCache[key] = found;
			return found;
		}

		internal static object Call(Object target, string name)
		{
			MethodInfo m = FindMethod(target.GetType(), name, 0);
			if (m == null) return null;
			try { return m.Invoke(target, null); }
			catch (Exception e) { Debug.LogException(e is TargetInvocationException ? e.InnerException : e); }
			return null;
		}

		internal static bool CallMessage(Component target, string name, object value)
		{
			MethodInfo m = FindMethod(target.GetType(), name, 1);
			if (m == null) return false;
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				if (value is AnimationEvent && ps.Length == 1) value = ((AnimationEvent)value).ArgumentFor(ps[0].ParameterType);
				object r = m.Invoke(target, ps.Length == 0 ? null : new object[] { value });
				if (r is IEnumerator && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, (IEnumerator)r, null);
			}
			catch (Exception e) { Debug.LogException(e is TargetInvocationException ? e.InnerException : e); }
			return true;
		}

		// ---- lifecycle ----
		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.go.isAsset) return;
			behaviours.Add(mb);
			if (c.go.activeInHierarchy) Activate(mb);
		}

		static void Activate(MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabled && !mb.onEnableCalled && !mb.destroyed && mb.go.activeInHierarchy)
			{
				mb.onEnableCalled = true;
				Call(mb, "OnEnable");
			}
		}

		static void Deactivate(MonoBehaviour mb)
		{
			if (mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb.go == null || mb.go.isAsset || !mb.awoken || !mb.go.activeInHierarchy) return;
			if (mb.enabled) Activate(mb); else Deactivate(mb);
		}

		internal static void ActivationChanged(GameObject go, bool was)
		{
			if (go.isAsset) return;
			bool now = go.activeInHierarchy;
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			CollectBehaviours(go, list);
			foreach (MonoBehaviour mb in list)
			{
				if (mb.go.activeInHierarchy) Activate(mb);
				else if (mb.onEnableCalled || mb.coroutines.Count > 0)
				{
					Deactivate(mb);
					foreach (Coroutine c in mb.coroutines.ToArray()) EndCoroutine(c);
				}
			}
		}

		static void CollectBehaviours(GameObject go, List<MonoBehaviour> list)
		{
			foreach (Component c in go.components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			foreach (Transform t in go.tr.children) CollectBehaviours(t.go, list);
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.go.activeInHierarchy; }

		// ---- frame ----
		internal static void Frame()
		{
			Time.deltaTime = EngineHost.FrameStep * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += EngineHost.FrameStep;

			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!mb.started && Live(mb) && mb.awoken)
				{
					mb.started = true;
					object r = Call(mb, "Start");
					if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, null);
				}
			}
			// FixedUpdate runs exactly once per Step and bodies then move by the scaled deltaTime,
			// unlike Unity, which runs as many fixed steps of fixedDeltaTime as the elapsed time
			// needs.
			Each("FixedUpdate");
			foreach (GameObject go in all.ToArray())
			{
				Rigidbody body = go.destroyed || !go.activeInHierarchy ? null : go.GetComponent<Rigidbody>();
				if (body != null) body.Step(Time.deltaTime);
			}
			Resume(w => w is WaitForFixedUpdate);
			Each("Update");
			foreach (Invocation inv in invokes.ToArray())
			{
				if (!invokes.Contains(inv) || inv.at > Time.time) continue;
				if (inv.target.destroyed) { invokes.Remove(inv); continue; }
				if (inv.rate < 0) invokes.Remove(inv); else inv.at += Math.Max(inv.rate, 1e-4f);
				Call(inv.target, inv.method);
			}
			foreach (GameObject go in all.ToArray())
			{
				Animation anim = go.destroyed || !go.activeInHierarchy ? null : go.GetComponent<Animation>();
				if (anim != null && anim.enabled) anim.Tick();
			}
			Resume(w => !(w is WaitForEndOfFrame) && !(w is WaitForFixedUpdate));
			Each("LateUpdate");
			Resume(w => w is WaitForEndOfFrame);
			Action eof = endOfFrame;
			endOfFrame = null;
			if (eof != null) eof();
			ProcessDestroyQueue();
			WWW.PaceFrame();
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && Live(mb)) Call(mb, message);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, methodName = name };
			if (routine == null) { c.done = true; return c; }
			c.stack.Push(routine);
			owner.coroutines.Add(c);
			routines.Add(c);
			Advance(c);
			return c;
		}

		internal static void EndCoroutine(Coroutine c)
		{
			c.done = true;
			routines.Remove(c);
			if (c.owner != null) c.owner.coroutines.Remove(c);
		}

		static bool Ready(Coroutine c, Func<object, bool> phase)
		{
			object w = c.waitFor;
			if (!phase(w)) return false;
			if (w is WaitForSeconds) return Time.time >= c.resumeAt;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return true;
		}

		static void Resume(Func<object, bool> phase)
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done || !routines.Contains(c)) continue;
				if (c.owner.destroyed) { EndCoroutine(c); continue; }
				if (Ready(c, phase)) Advance(c);
			}
		}

		static void Advance(Coroutine c)
		{
			while (!c.done && c.stack.Count > 0)
			{
				IEnumerator e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); EndCoroutine(c); return; }
				if (c.done) return;
				if (!more) { c.stack.Pop(); continue; }
				object w = e.Current;
				if (w is IEnumerator) { c.stack.Push((IEnumerator)w); continue; }
				c.waitFor = w;
				if (w is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)w).seconds;
				return;
			}
			EndCoroutine(c);
		}

		// ---- invoke ----
		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
		{
			invokes.Add(new Invocation { target = mb, method = method, at = Time.time + time, rate = rate });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			invokes.RemoveAll(i => i.target == (object)mb && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour mb, string method)
		{
			return invokes.Exists(i => i.target == (object)mb && (method == null || i.method == method));
		}

		// ---- destroy ----
		internal static void QueueDestroy(Object obj, float t) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		static void ProcessDestroyQueue()
		{
			foreach (KeyValuePair<Object, float> p in destroyQueue.ToArray())
			{
				if (p.Value > Time.time) continue;
				destroyQueue.Remove(p);
				if (!p.Key.destroyed) DestroyNow(p.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.tr.parentT != null) go.tr.parentT.children.Remove(go.tr);
				go.tr.parentT = null;
				DestroyTree(go);
				return;
			}
			Component c = obj as Component;
			if (c is Transform) { DestroyNow(c.go); return; }
			if (c != null) { DestroyComponent(c); c.go.components.Remove(c); return; }
			obj.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform t in go.tr.children.ToArray()) DestroyTree(t.go);
			foreach (Component c in go.components.ToArray()) DestroyComponent(c);
			go.destroyed = true;
			all.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (!c.go.isAsset)
				{
					Deactivate(mb);
					if (mb.awoken) Call(mb, "OnDestroy");
				}
				foreach (Coroutine r in mb.coroutines.ToArray()) EndCoroutine(r);
				CancelInvoke(mb, null);
				behaviours.Remove(mb);
			}
			c.destroyed = true;
		}

		// Application messages (OnApplicationPause / OnApplicationQuit / OnLevelWasLoaded) to every live behaviour.
		internal static void Broadcast(string message, object value)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.go.activeInHierarchy) CallMessage(mb, message, value);
		}

		// A script whose class has no constructor without arguments is made like the engine makes it: its own
		// constructor does not run, the engine's base classes' do.
		internal static Component NewComponent(Type type)
		{
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return (Component)Activator.CreateInstance(type, true);
			object o = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			Type b = type.BaseType;
			while (b.Assembly != typeof(Component).Assembly) b = b.BaseType;
			b.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(o, null);
			return (Component)o;
		}

		// ---- instantiate ----
		internal static Object Instantiate(Object original, Vector3? pos, Quaternion? rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).go : null);
			if (srcGo == null)
			{
				Object copy = original is Material ? new Material((Material)original) : (Object)CloneValue(original, null, true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>();
			bool asset = creatingAsset;
			creatingAsset = true;
			GameObject clone;
			try { clone = CloneTree(srcGo, null, map); }
			finally { creatingAsset = asset; }
			foreach (KeyValuePair<object, object> p in map)
				if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map);
			clone.name = srcGo.name + "(Clone)";
			if (pos.HasValue) { clone.tr.position = pos.Value; clone.tr.rotation = rot.Value; }
			// Join the scene: register, then Awake / OnEnable like Unity.
			List<GameObject> gos = new List<GameObject>();
			foreach (object o in map.Values) if (o is GameObject) gos.Add((GameObject)o);
			foreach (GameObject g in gos) { g.isAsset = asset; Register(g); }
			if (!asset)
				foreach (GameObject g in gos)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour) ComponentAdded(c);
			return original is Component ? (Object)map[original] : clone;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(src.name);
			g.tag = src.tag; g.layer = src.layer; g.activeSelfValue = src.activeSelfValue;
			map[src] = g;
			map[src.tr] = g.tr;
			g.tr.parentT = parent;
			if (parent != null) parent.children.Add(g.tr);
			g.tr.localPosition = src.tr.localPosition; g.tr.localRotation = src.tr.localRotation; g.tr.localScale = src.tr.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = NewComponent(c.GetType());
				n.go = g;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform ch in src.tr.children) CloneTree(ch.go, g.tr, map);
			return g;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Every instance field not marked NonSerialized is copied, private ones
					// included, whereas Unity's Instantiate copies only serialized fields, so
					// there a private field without SerializeField keeps its constructor value.
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					object v = f.GetValue(src);
					object fresh = f.GetValue(dst);
					f.SetValue(dst, CopyValue(v, fresh, map));
				}
		}

		// Unity-like copy of a serialized value: engine objects remapped into the copy, arrays and lists copied,
		// the project's [Serializable] classes copied member by member; other objects are not serialized, so the
		// copy keeps what its own constructor made.
		static object CopyValue(object v, object fresh, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object) { object m; return map != null && map.TryGetValue(v, out m) ? m : v; }
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (t.IsArray)
			{
				Array a = (Array)v;
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), a.GetValue(i), map), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)v) n.Add(CopyValue(o, o, map));
				return n;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !t.Assembly.FullName.StartsWith("System") && t.GetConstructor(Type.EmptyTypes) != null)
				return CloneValue(v, map, false);
			return fresh;
		}

		static object CloneValue(object v, Dictionary<object, object> map, bool engineObject)
		{
			object n = engineObject ? System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType()) : Activator.CreateInstance(v.GetType());
			if (engineObject)
				foreach (FieldInfo f in AllFields(v.GetType(), typeof(object)))
				{
					if (f.Name == "instanceId") f.SetValue(n, Object.NewId());
					else f.SetValue(n, CopyValue(f.GetValue(v), f.GetValue(v), map));
				}
			else
				foreach (FieldInfo f in AllFields(v.GetType(), typeof(object)))
					f.SetValue(n, CopyValue(f.GetValue(v), f.GetValue(n), map));
			return n;
		}

		static IEnumerable<FieldInfo> AllFields(Type type, Type stop)
		{
			for (Type t = type; t != null && t != stop; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}
	}
}
