// Plain stand-in of the Unity engine: sound, animation, physics, particles, immediate GUI, gizmos, Android bridge, attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; set; }
		public int samples { get; set; }
		public int channels { get; set; } = 1;
	}
	// Plays nothing; isPlaying lasts the clip's length when known.
	public sealed class AudioSource : Behaviour
	{
		float startedAt = -1;
		public AudioClip clip { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool ignoreListenerVolume { get; set; }
		/// <summary>
		/// Setting time is ignored in this stub, whereas Unity moves the playback position; the
		/// getter gives the time since Play while isPlaying holds.
		/// </summary>
		public float time { get { return isPlaying ? Time.time - startedAt : 0f; } set { } }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public bool isPlaying { get { return startedAt >= 0 && clip != null && clip.length > 0 && (loop || Time.time - startedAt < clip.length); } }
		public void Play() { startedAt = Time.time; }
		/// <summary>
		/// The delay is ignored and the clip starts at once, unlike Unity, which waits before
		/// playing.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void Pause() { startedAt = -1; }
		public void Stop() { startedAt = -1; }
	}
	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
		public void AddEvent(AnimationEvent evt) { List<AnimationEvent> l = new List<AnimationEvent>(events); l.Add(evt); events = l.ToArray(); }
	}
	// A call at a time of a clip: the function of that name on the animated object's scripts gets the parameter
	// its own argument type asks for (string, float, int or enum, the event itself, or none).
	public sealed class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; } = "";
		public string stringParameter { get; set; } = "";
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public Object objectReferenceParameter { get; set; }
		internal object ArgumentFor(Type t)
		{
			if (t == typeof(string)) return stringParameter;
			if (t == typeof(float)) return floatParameter;
			if (t == typeof(int)) return intParameter;
			if (t.IsEnum) return Enum.ToObject(t, intParameter);
			if (t == typeof(AnimationEvent)) return this;
			return objectReferenceParameter;
		}
	}
	public sealed class AnimationState
	{
		internal Animation owner;
		internal float startedAt = -1;
		internal float ticked = -1;
		public string name { get; set; }
		public AnimationClip clip { get; set; }
		public float speed { get; set; } = 1f;
		public float length { get { return clip != null ? clip.length : 0f; } }
		public WrapMode wrapMode { get; set; }
		public bool enabled { get; set; }
		public float weight { get; set; }
		public int layer { get; set; }
		public float time
		{
			get { return startedAt < 0 ? 0f : (Time.time - startedAt) * speed; }
			set { startedAt = speed != 0 ? Time.time - value / speed : Time.time; }
		}
		internal bool playing
		{
			get
			{
				if (startedAt < 0 || length <= 0) return false;
				WrapMode m = wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode;
				return m == WrapMode.Loop || m == WrapMode.PingPong || m == WrapMode.ClampForever || time < length;
			}
		}
	}

	// Tracks which clip plays; a clip plays for its length when the length is known.
	public sealed class Animation : Behaviour, IEnumerable
	{
		[NonSerialized] List<AnimationState> states = new List<AnimationState>();
		[NonSerialized] Queue<string> queued = new Queue<string>();
		public AnimationClip[] clips = new AnimationClip[0];   // the clips of the object (a prefab lists them with lengths and events)
		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }

		public AnimationState this[string name] { get { return State(name, true); } }
		AnimationState State(string name, bool create)
		{
			foreach (AnimationState s in states) if (s.name == name) return s;
			if (!create) return null;
			AnimationState n = new AnimationState { owner = this, name = name, clip = Array.Find(clips, c => c != null && c.name == name) ?? new AnimationClip { name = name } };
			n.wrapMode = n.clip.wrapMode;
			states.Add(n);
			return n;
		}
		void Advance()
		{
			while (queued.Count > 0 && !isPlayingNow) Start(queued.Dequeue());
		}
		bool isPlayingNow { get { foreach (AnimationState s in states) if (s.playing) return true; return false; } }
		bool Start(string name)
		{
			foreach (AnimationState s in states) s.startedAt = -1;
			AnimationState st = State(name, true);
			st.startedAt = Time.time;
			st.ticked = -1e-4f;
			st.enabled = true;
			return true;
		}

		// One frame of the clips that play: the events whose time was passed since the last frame are sent.
		internal void Tick()
		{
			Advance();
			foreach (AnimationState s in states.ToArray())
			{
				float started = s.startedAt, len = s.length;
				if (started < 0 || s.clip.events.Length == 0) continue;
				WrapMode m = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				bool loop = m == WrapMode.Loop || m == WrapMode.PingPong;
				float prev = s.ticked, now = s.time;
				if (!loop) { now = Math.Min(now, len); if (prev >= len) continue; }
				s.ticked = now;
				foreach (AnimationEvent e in s.clip.events)
				{
					int times = !loop ? (e.time > prev && e.time <= now ? 1 : 0)
						: len <= 0 ? 0 : (int)Math.Floor((now - e.time) / len) - (int)Math.Floor((prev - e.time) / len);
					for (int i = 0; i < times && s.startedAt == started && enabled && !destroyed; i++)
						gameObject.SendMessage(e.functionName, e, SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		public bool isPlaying { get { Advance(); return isPlayingNow; } }
		public bool IsPlaying(string name) { Advance(); AnimationState s = State(name, false); return s != null && s.playing; }
		public bool Play() { return clip != null && Start(clip.name); }
		/// <summary>
		/// The PlayMode is ignored here; Unity uses it to choose which playing clips stop.
		/// </summary>
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string animation) { queued.Clear(); return Start(animation); }
		public bool Play(string animation, PlayMode mode) { return Play(animation); }
		/// <summary>
		/// Crossfades here switch straight to the named clip, as Play does, with no fade over
		/// fadeLength as in Unity.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }
		public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }
		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			if (queue == QueueMode.PlayNow || !isPlaying) Play(animation);
			else queued.Enqueue(animation);
			return State(animation, true);
		}
		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode) { return PlayQueued(animation, queue); }
		public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength) { return PlayQueued(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return PlayQueued(animation, queue); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode) { return PlayQueued(animation, queue); }
		/// <summary>
		/// Blend does nothing in this stub; in Unity it fades the clip's weight toward
		/// targetWeight.
		/// </summary>
		public void Blend(string animation) { }
		public void Blend(string animation, float targetWeight) { }
		public void Blend(string animation, float targetWeight, float fadeLength) { }
		public void Stop() { queued.Clear(); foreach (AnimationState s in states) s.startedAt = -1; }
		public void Stop(string name) { AnimationState s = State(name, false); if (s != null) s.startedAt = -1; }
		public void Rewind() { foreach (AnimationState s in states) if (s.startedAt >= 0) s.startedAt = Time.time; }
		public void Rewind(string name) { AnimationState s = State(name, false); if (s != null && s.startedAt >= 0) s.startedAt = Time.time; }
		public void AddClip(AnimationClip c, string newName) { State(newName, true).clip = c; }
		public AnimationClip GetClip(string name) { AnimationState s = State(name, false); return s == null ? null : s.clip; }
		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
	}

	// ---- physics: bodies exist; nothing collides and rays hit nothing ----
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		/// <summary>
		/// Bounds here have zero size at the object's position, unlike Unity, which gives the
		/// world-space box around the collider's shape.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		/// <summary>
		/// Raycast always misses here (false and an empty hit), whereas Unity tests the ray against
		/// this collider.
		/// </summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
	}
	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
	}
		public sealed class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		/// <summary>
		/// useGravity is stored but Step never applies gravity, and nothing collides, unlike
		/// Unity's physics, where a body that uses gravity falls.
		/// </summary>
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool detectCollisions { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }
		public float mass { get; set; } = 1f;
		// Forces move the body (no gravity, nothing collides): a force changes the velocity, the frame's physics
		// step moves the body by it and the drag slows it; a frozen axis does not move.
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			if (mode == ForceMode.Force) velocity += force / mass * Time.fixedDeltaTime;
			else if (mode == ForceMode.Acceleration) velocity += force * Time.fixedDeltaTime;
			else if (mode == ForceMode.Impulse) velocity += force / mass;
			else velocity += force;
		}
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		internal void Step(float dt)
		{
			Vector3 v = velocity;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
			if (isKinematic || v == Vector3.zero) { velocity = Vector3.zero; return; }
			transform.position += v * dt;
			velocity = v * Mathf.Clamp01(1f - drag * dt);
		}
	}
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}
	public sealed class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		/// <summary>
		/// Every Raycast overload misses and RaycastAll gives an empty array in this stub, while
		/// Unity tests the scene's colliders.
		/// </summary>
		public static bool Raycast(Ray ray) { return false; }
		public static bool Raycast(Ray ray, float distance) { return false; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction) { return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
		public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask) { return new RaycastHit[0]; }
		public static void IgnoreCollision(Collider a, Collider b) { }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore) { }
	}

	// ---- particles ----
	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
		public float minSize { get; set; }
		public float maxSize { get; set; }
		public float minEnergy { get; set; }
		public float maxEnergy { get; set; }
		public float minEmission { get; set; }
		public float maxEmission { get; set; }
		public Vector3 localVelocity { get; set; }
		public bool enabled { get; set; } = true;
	}
	public sealed class ParticleSystem : Component
	{
		bool playing;
		public bool isPlaying { get { return playing; } }
		public bool playOnAwake { get; set; }
		/// <summary>
		/// Play only sets the flag and no particles are emitted, unlike Unity.
		/// </summary>
		public void Play() { playing = true; }
		public void Play(bool withChildren) { playing = true; }
		public void Stop() { playing = false; }
		public void Stop(bool withChildren) { playing = false; }
		public void Pause() { playing = false; }
	}

	// ---- immediate-mode GUI: draws nothing, no button is ever pressed ----
	public sealed class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
		public Texture2D background { get; set; }
	}
	public sealed class GUIStyle
	{
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public Font font { get; set; }
		public int fontSize { get; set; }
		public TextAnchor alignment { get; set; }
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { normal = other.normal; font = other.font; fontSize = other.fontSize; alignment = other.alignment; }
	}
	public sealed class GUILayoutOption { }
	public class GUI
	{
		public static Color color = Color.white;
		public static bool enabled = true;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Label(Rect position, Texture image) { }
		public static void Box(Rect position, string text) { }
		public static void Box(Rect position, string text, GUIStyle style) { }
		/// <summary>
		/// Buttons never report a press here, and TextArea and Toggle hand back their input
		/// unchanged, so GUI code never sees user input; Unity draws each control and returns the
		/// user's clicks and edits.
		/// </summary>
		public static bool Button(Rect position, string text) { return false; }
		public static bool Button(Rect position, string text, GUIStyle style) { return false; }
		public static bool Button(Rect position, Texture image) { return false; }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return false; }
		public static string TextArea(Rect position, string text) { return text; }
		public static bool Toggle(Rect position, bool value, string text) { return value; }
		public static void DrawTexture(Rect position, Texture image) { }
	}
	public class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		/// <summary>
		/// GUILayout likewise draws nothing, and its buttons always give false.
		/// </summary>
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return false; }
		public static bool Button(Texture image, params GUILayoutOption[] options) { return false; }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void Box(string text, params GUILayoutOption[] options) { }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static string TextArea(string text, params GUILayoutOption[] options) { return text; }
		public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options) { return text; }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
		public static void BeginArea(Rect screenRect) { }
		public static void BeginArea(Rect screenRect, GUIStyle style) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
	}
	public sealed class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
	}

	// ---- Android bridge: no Java side; calls do nothing and return default (an empty object for AndroidJavaObject) ----
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		internal AndroidJavaObject() { }
		public void Call(string methodName, params object[] args) { }
		/// <summary>
		/// Calls reach no Java code and return default values or an empty AndroidJavaObject, unlike
		/// Unity on Android, which invokes the Java method and returns its result.
		/// </summary>
		public T Call<T>(string methodName, params object[] args) { return Default<T>(); }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return Default<T>(); }
		// A Java object asked for (e.g. a plug-in's instance) is an empty one that takes calls.
		static T Default<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default(T); }
		public T Get<T>(string fieldName) { return default(T); }
		public void Set<T>(string fieldName, T val) { }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public void SetStatic<T>(string fieldName, T val) { }
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}

	// ---- attributes ----
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
