// Stand-in for the Unity engine core (UnityEngine): objects, hierarchy, Unity's null rules, the component
// lifecycle in Unity's order, coroutines, Invoke, messages, scenes, input, time, physics raycasts and the
// camera. Only what the game calls, written from those calls; plus `Engine`, the small control surface a
// host uses to register scenes, play frames and give input (not a Unity API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideAndDontSave = 61 }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum SystemLanguage { Arabic, Chinese, Dutch, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish }
	public enum KeyCode { Escape, A, K, L }
	public class SleepTimeout { public const int NeverSleep = -1; }

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName, int order) { }
	}
	[AttributeUsage(AttributeTargets.Field)] public abstract class PropertyAttribute : Attribute { }

	/// <summary>Base of every engine object; a destroyed object equals null, as in Unity.</summary>
	public class Object
	{
		internal bool destroyed;
		string objectName = string.Empty;
		static int nextId;
		readonly int id = ++nextId;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public HideFlags hideFlags { get; set; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Unity keeps only root objects and warns when given a child; here a child marks its
			// whole root hierarchy to be kept.
			if (go) go.transform.root.gameObject.keepOnLoad = true;
		}

		// The game only instantiates prefabs (GameObjects).
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			// Unity also accepts a component, clones its GameObject and returns the copied
			// component. Here anything but a GameObject reaches Clone as null.
			return (T)(Object)Engine.Clone(original as GameObject, position, rotation);
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			// Only components are collected, so asking for GameObject gives an empty array; Unity
			// returns the active GameObjects.
			return Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		internal bool isAsset;
		bool active = true;

		public GameObject(string name, params Type[] componentTypes)
		{
			this.name = name;
			bool rect = componentTypes.Contains(typeof(RectTransform));
			Transform t = rect ? new RectTransform() : new Transform();
			t.gameObject = this;
			components.Add(t);
			Engine.Register(this);
			foreach (Type type in componentTypes)
				if (type != typeof(RectTransform) && type != typeof(Transform)) AddComponent(type);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		/// <summary>True for a prefab built by the host: it never wakes or updates; its copies do.</summary>
		public bool IsAsset { get { return transform.root.gameObject.isAsset; } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			List<GameObject> subtree = Engine.Subtree(this);
			bool[] before = subtree.Select(g => g.activeInHierarchy).ToArray();
			active = value;
			Engine.ActiveChanged(subtree, before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Engine.Subtree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				T c = t.gameObject.GetComponent<T>();
				if (c != null && !(c is Object o && !o)) return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			foreach (GameObject g in Engine.Subtree(this))
				if (g.activeInHierarchy) any |= Engine.Send(g, methodName, parameter);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			// Names are compared whole. Unity reads a name containing '/' as a path down the
			// hierarchy; this does not.
			return Engine.LiveObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			// Tags are not checked against any tag list, so an unknown tag gives null here; Unity
			// throws.
			return Engine.LiveObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken;
		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.BroadcastMessage(methodName, parameter, options); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (awoken && go.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return isEnabled && go.activeInHierarchy; } }
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal string methodName;
		internal bool done;
		internal float resumeAt;
		internal int resumeFrame;
		internal object waitingOn;
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			return Engine.StartRoutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in coroutines.Where(c => c.methodName == methodName).ToList()) Engine.StopRoutine(c);
		}

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? localRot : parentT.rotation * localRot; }
			set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale
		{
			get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 inParent = localPos + localRot * Vector3.Scale(localScl, p);
			return parentT == null ? inParent : parentT.TransformPoint(inParent);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = parentT == null ? p : parentT.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRot) * (inParent - localPos);
			return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		// Local rotation, as Unity's default Space.Self.
		public void Rotate(Vector3 eulers) { localRot = localRot * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public int childCount { get { return children.Count; } }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public void SetParent(Transform newParent) { SetParent(newParent, true); }
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == parentT) return;
			List<GameObject> subtree = Engine.Subtree(gameObject);
			bool[] before = subtree.Select(g => g.activeInHierarchy).ToArray();
			Engine.SendAll(subtree, "OnBeforeTransformParentChanged");
			Vector3 p = position; Quaternion r = rotation; Vector3 s = lossyScale;
			parentT?.children.Remove(this);
			parentT = newParent;
			newParent?.children.Add(this);
			if (worldPositionStays)
			{
				position = p;
				rotation = r;
				Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
				localScl = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
			Engine.SendAll(subtree, "OnTransformParentChanged");
			Engine.ActiveChanged(subtree, before);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		internal static float levelLoadTime;
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		internal static bool mouseHeld, mouseDown, mouseUp;
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// A key counts as held only in the frame its press was queued, so GetKey and GetKeyDown
		/// always agree. Unity keeps GetKey true until the key is released.
		/// </summary>
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		/// <summary>
		/// Only button 0 is tracked; any other button always reads false.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static int sleepTimeout { get; set; }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Unity's value comes from the device and is read-only; here the host sets it, and Reset
		/// restores true.
		/// </summary>
		public static bool supportsShadows { get; set; } = true;
	}

	public static class QualitySettings
	{
		// Nothing is rendered, so the level changes nothing.
		public static void SetQualityLevel(int index) { }
	}

	public static class Application
	{
		/// <summary>
		/// Unity's path is read-only and chosen by the platform. Here it is a data folder under the
		/// working directory, and the host can set it.
		/// </summary>
		public static string persistentDataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "data");
		public static SystemLanguage systemLanguage { get; set; } = CultureLanguage();
		public static bool isPlaying { get { return true; } }
		/// <summary>The device's language: that of the process's UI culture (LANG), English when the enum has none such.</summary>
		internal static SystemLanguage CultureLanguage()
		{
			SystemLanguage language;
			string name = CultureInfo.GetCultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName;
			return Enum.TryParse(name, out language) ? language : SystemLanguage.English;
		}
		/// <summary>The last address OpenURL was asked to open (it only logs here).</summary>
		public static string LastOpenedURL { get; internal set; }
		public static void OpenURL(string url) { LastOpenedURL = url; Debug.Log("OpenURL: " + url); }
		/// <summary>
		/// Unity would send OnApplicationQuit; here no message is sent. The flag only stops
		/// Engine.Run from playing further frames.
		/// </summary>
		public static void Quit() { Engine.QuitRequested = true; Debug.Log("Application.Quit"); }
	}

	/// <summary>Key/value settings kept in a file under persistentDataPath; floats round-trip exactly.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int i = line.IndexOf('=');
							if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
						}
				}
				return values;
			}
		}
		/// <summary>
		/// Every Set rewrites the whole file at once, so values persist with no Save call; Unity
		/// writes to disk on Save or on quit.
		/// </summary>
		static void Set(string key, string value)
		{
			Values[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, values.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value)));
		}
		static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static float GetFloat(string key, float defaultValue = 0f) { string v = Get(key); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		internal static void Forget() { values = null; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print("", message); }
		public static void LogWarning(object message) { Engine.Print("Warning: ", message); }
		public static void LogError(object message) { Engine.Print("Error: ", message); }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>Reads Resources/&lt;path&gt;.* beside the program (files the game ships in src/Resources).</summary>
		public static T Load<T>(string path) where T : Object
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, path + ".*").FirstOrDefault() : null;
			// Only TextAsset loads; any other type gives null. The first file named path plus any
			// extension is read as text, not a built asset.
			if (file == null || typeof(T) != typeof(TextAsset)) return null;
			return (T)(Object)new TextAsset { name = path, text = File.ReadAllText(file) };
		}
		/// <summary>
		/// Completes at once; Unity unloads over later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { progress = 1f, isDone = true }; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		internal int sceneIndex;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public float distance;
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		internal virtual bool Intersect(Ray ray, out float distance) { distance = 0f; return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		/// <summary>Slab test in the box's local space; a ray that starts inside the box misses it.</summary>
		internal override bool Intersect(Ray ray, out float distance)
		{
			distance = 0f;
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			Vector3 h = size * 0.5f;
			if (Mathf.Abs(o.x) < h.x && Mathf.Abs(o.y) < h.y && Mathf.Abs(o.z) < h.z) return false;
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z, hi = i == 0 ? h.x : i == 1 ? h.y : h.z;
				if (Mathf.Abs(di) < 1e-9f) { if (Mathf.Abs(oi) > hi) return false; continue; }
				float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tMin = Mathf.Max(tMin, t1);
				tMax = Mathf.Min(tMax, t2);
				if (tMin > tMax) return false;
			}
			if (tMin < 0f) return false;
			distance = Vector3.Distance(ray.origin, transform.TransformPoint(o + d * tMin + center));
			return true;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in Engine.LiveObjects().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0).SelectMany(g => g.GetComponents<Collider>()))
			{
				float dist;
				if (!c.enabled || !c.Intersect(ray, out dist) || dist > maxDistance) continue;
				if (found && dist >= hitInfo.distance) continue;
				found = true;
				hitInfo = new RaycastHit { distance = dist, collider = c };
			}
			return found;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		/// <summary>
		/// Unity's aspect can be set and follows the camera's viewport; here it is always the
		/// screen's width over height.
		/// </summary>
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				return Engine.LiveObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}

		float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Ray ScreenPointToRay(Vector3 pos)
		{
			// Unity starts the ray on the camera's near clip plane. This camera has no clip
			// planes, so the ray starts at its position.
			float x = (2f * pos.x / Screen.width - 1f) * TanHalf * aspect;
			float y = (2f * pos.y / Screen.height - 1f) * TanHalf;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float x = (local.x / (local.z * TanHalf * aspect) + 1f) * 0.5f * Screen.width;
			float y = (local.y / (local.z * TanHalf) + 1f) * 0.5f * Screen.height;
			return new Vector3(x, y, local.z);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = Engine.SceneName(Engine.activeScene), buildIndex = Engine.activeScene }; }
		/// <summary>
		/// An unknown name throws ArgumentException from SceneIndex; Unity logs an error and loads
		/// nothing.
		/// </summary>
		public static void LoadScene(string sceneName) { LoadScene(Engine.SceneIndex(sceneName)); }
		public static void LoadScene(int sceneBuildIndex) { Engine.pendingLoad = new AsyncOperation { sceneIndex = sceneBuildIndex, progress = 0.9f }; }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(Engine.SceneIndex(sceneName)); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			var op = new AsyncOperation { sceneIndex = sceneBuildIndex };
			Engine.pendingLoad = op;
			return op;
		}
	}
}

namespace UnityEngine
{
	using UnityEngine.SceneManagement;

	/// <summary>
	/// The host's control surface (not a Unity API): scene builders, frames, input, focus and reset.
	/// </summary>
	public static class Engine
	{
		class InvokeEntry { public MonoBehaviour target; public string method; public float due; public float repeat; }

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> pendingWake = new List<Component>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly HashSet<Behaviour> started = new HashSet<Behaviour>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static readonly List<KeyCode> queuedKeys = new List<KeyCode>();
		static int? queuedMouse;
		static int deferDepth;
		internal static int activeScene = -1;
		internal static AsyncOperation pendingLoad;

		/// <summary>Raised first by Reset, so stand-ins clear their static state.</summary>
		public static event Action Resetting;
		/// <summary>Seconds per frame of Step and Run (1/30 by default).</summary>
		public static float FrameTime = 1f / 30f;
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested;
		/// <summary>Every line Debug printed since the last Reset.</summary>
		public static readonly List<string> Logs = new List<string>();
		/// <summary>When false, Debug lines are kept in Logs but not printed.</summary>
		public static bool Echo = true;

		public static void Reset()
		{
			Resetting?.Invoke();
			foreach (GameObject g in objects.ToList()) MarkDestroyed(g);
			objects.Clear(); pendingWake.Clear(); routines.Clear(); invokes.Clear(); destroys.Clear(); started.Clear(); scenes.Clear();
			queuedKeys.Clear(); queuedMouse = null;
			Input.held.Clear(); Input.down.Clear(); Input.mouseHeld = Input.mouseDown = Input.mouseUp = false;
			Time.time = Time.deltaTime = Time.smoothDeltaTime = Time.unscaledDeltaTime = 0f;
			Time.frameCount = 0; Time.timeScale = 1f;
			activeScene = -1; pendingLoad = null; deferDepth = 0;
			FrameTime = 1f / 30f; QuitRequested = false; Logs.Clear();
			SystemInfo.supportsShadows = true; Application.systemLanguage = Application.CultureLanguage(); Application.LastOpenedURL = null;
			PlayerPrefs.Forget();
		}

		public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		public static string SceneName(int index) { return index >= 0 && index < scenes.Count ? scenes[index].Key : string.Empty; }
		public static int SceneIndex(string name)
		{
			int i = scenes.FindIndex(s => s.Key == name);
			if (i < 0) throw new ArgumentException("Scene '" + name + "' is not in the build");
			return i;
		}

		/// <summary>Loads a scene at once (the host's first scene).</summary>
		public static void LoadScene(int index)
		{
			foreach (GameObject g in objects.Where(g => !g.IsAsset && !g.transform.root.gameObject.keepOnLoad && g.transform.parent == null).ToList()) DestroyNow(g);
			List<GameObject> kept = objects.Where(g => !g.IsAsset).ToList();
			activeScene = index;
			Time.levelLoadTime = Time.time;
			Build(scenes[index].Value);
			foreach (GameObject g in kept) if (g && g.activeInHierarchy) Send(g, "OnLevelWasLoaded", index);
		}

		/// <summary>Runs a builder as a scene file loads: Awake and OnEnable come once every object and field is set.</summary>
		public static void Build(Action build)
		{
			deferDepth++;
			try { build(); }
			finally { deferDepth--; }
			if (deferDepth == 0) FlushWake();
		}

		/// <summary>A prefab: never wakes or updates; Instantiate makes live copies of it.</summary>
		public static GameObject NewPrefab(string name, params Type[] componentTypes)
		{
			deferDepth++;
			var g = new GameObject(name, componentTypes) { isAsset = true };
			deferDepth--;
			return g;
		}

		public static void Run(float seconds)
		{
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}

		public static void PressKey(KeyCode key) { queuedKeys.Add(key); }
		/// <summary>Mouse button 0 goes down (true) or up (false) at pos in the next frame.</summary>
		public static void Mouse(bool down, Vector3 pos) { Input.mousePosition = pos; queuedMouse = down ? 1 : 0; }
		public static void Focus(bool focus)
		{
			foreach (GameObject g in LiveObjects().Where(g => g.activeInHierarchy).ToList()) Send(g, "OnApplicationFocus", focus);
		}

		public static void Step()
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.smoothDeltaTime = Time.frameCount == 1 ? Time.deltaTime : Time.smoothDeltaTime * 0.8f + Time.deltaTime * 0.2f;
			Time.time += Time.deltaTime;
			UpdateInput();

			// As Unity, a behaviour enabled by another's Start starts in the same frame, before any Update.
			List<Behaviour> fresh;
			while ((fresh = Behaviours().Where(b => !started.Contains(b) && b.isActiveAndEnabled).ToList()).Count > 0)
				foreach (Behaviour b in fresh)
				{
					if (!b || !b.isActiveAndEnabled || started.Contains(b)) continue;
					started.Add(b);
					object r = Call(b, "Start");
					if (r is IEnumerator e && b is MonoBehaviour mb) StartRoutine(mb, e, null);
				}
			foreach (Behaviour b in Behaviours().Where(b => started.Contains(b)).ToList())
				if (b && b.isActiveAndEnabled) Call(b, "Update");

			foreach (InvokeEntry inv in invokes.Where(i => i.due <= Time.time + 1e-5f).OrderBy(i => i.due).ToList())
			{
				if (!invokes.Contains(inv)) continue;
				if (!inv.target) { invokes.Remove(inv); continue; }
				if (inv.repeat > 0f) inv.due += inv.repeat; else invokes.Remove(inv);
				Call(inv.target, inv.method);
			}

			foreach (Coroutine c in routines.ToList())
				if (!c.done && c.resumeFrame < Time.frameCount && Ready(c)) Advance(c);

			foreach (Behaviour b in Behaviours().Where(b => started.Contains(b)).ToList())
				if (b && b.isActiveAndEnabled) Call(b, "LateUpdate");

			foreach (var d in destroys.Where(d => d.Value <= Time.time + 1e-5f).ToList())
			{
				destroys.Remove(d);
				if (d.Key) DestroyNow(d.Key);
			}

			if (pendingLoad != null)
			{
				AsyncOperation op = pendingLoad;
				// An async load reaches 0.9 after one Step and, once activation is allowed, is
				// done in the next, whatever the scene. Unity's progress follows the real loading.
				if (op.progress < 0.9f) op.progress = 0.9f;
				else if (op.allowSceneActivation)
				{
					pendingLoad = null;
					LoadScene(op.sceneIndex);
					op.progress = 1f;
					op.isDone = true;
				}
			}
		}

		static void UpdateInput()
		{
			Input.down.Clear();
			Input.held.Clear();
			foreach (KeyCode k in queuedKeys) { Input.down.Add(k); Input.held.Add(k); }
			queuedKeys.Clear();
			Input.mouseDown = Input.mouseUp = false;
			if (queuedMouse.HasValue)
			{
				bool downNow = queuedMouse.Value == 1;
				queuedMouse = null;
				Input.mouseDown = downNow && !Input.mouseHeld;
				Input.mouseUp = !downNow && Input.mouseHeld;
				Input.mouseHeld = downNow;
				MouseMessages();
			}
		}

		static GameObject mouseTarget;
		static void MouseMessages()
		{
			Camera cam = Camera.main;
			if (Input.mouseDown && cam != null)
			{
				RaycastHit hit;
				// Only OnMouseDown and OnMouseUp are sent. Unity also sends OnMouseUpAsButton,
				// OnMouseDrag and the hover messages.
				mouseTarget = Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit) ? hit.collider.gameObject : null;
				if (mouseTarget) Send(mouseTarget, "OnMouseDown", null);
			}
			else if (Input.mouseUp && mouseTarget)
			{
				Send(mouseTarget, "OnMouseUp", null);
				mouseTarget = null;
			}
		}

		internal static void Print(string prefix, object message)
		{
			string line = prefix + (message == null ? "Null" : message.ToString());
			Logs.Add(line);
			if (Echo) Console.WriteLine(line);
		}

		// ---- objects ----
		internal static void Register(GameObject g) { objects.Add(g); }
		public static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed && !g.IsAsset).ToList(); }
		/// <summary>The root objects of the loaded scene(s), for printing.</summary>
		public static IEnumerable<GameObject> Roots() { return LiveObjects().Where(g => g.transform.parent == null); }
		static IEnumerable<Behaviour> Behaviours()
		{
			return LiveObjects().SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.awoken && !b.destroyed);
		}
		internal static List<GameObject> Subtree(GameObject root)
		{
			var list = new List<GameObject> { root };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform c in list[i].transform.children) list.Add(c.gameObject);
			return list;
		}

		internal static void Added(Component c)
		{
			if (deferDepth > 0 || c.gameObject.IsAsset) { pendingWake.Add(c); return; }
			if (c.gameObject.activeInHierarchy) Wake(c);
		}

		static void FlushWake()
		{
			List<Component> list = pendingWake.ToList();
			pendingWake.Clear();
			foreach (Component c in list)
				if (!c.destroyed && !c.gameObject.IsAsset && c.gameObject.activeInHierarchy && !c.awoken) Wake(c);
		}

		static void Wake(Component c)
		{
			c.awoken = true;
			Call(c, "Awake");
			if (c is Behaviour b && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		internal static void ActiveChanged(List<GameObject> subtree, bool[] before)
		{
			if (deferDepth > 0) return;
			for (int i = 0; i < subtree.Count; i++)
			{
				GameObject g = subtree[i];
				bool now = g.activeInHierarchy;
				if (now == before[i] || g.IsAsset) continue;
				foreach (Component c in g.components.ToList())
				{
					if (c.destroyed) continue;
					if (now)
					{
						if (!c.awoken) Wake(c);
						else if (c is Behaviour b && b.enabled) Call(b, "OnEnable");
					}
					else if (c.awoken)
					{
						if (c is Behaviour b && b.enabled) Call(b, "OnDisable");
						if (c is MonoBehaviour mb) foreach (Coroutine r in mb.coroutines.ToList()) StopRoutine(r);
					}
				}
			}
		}

		internal static void ScheduleDestroy(Object obj, float t) { destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject g)
			{
				List<GameObject> subtree = Subtree(g);
				foreach (GameObject s in subtree)
					foreach (Component c in s.components.ToList()) Teardown(c, s.activeInHierarchy);
				g.transform.parentT?.children.Remove(g.transform);
				g.transform.parentT = null;
				foreach (GameObject s in subtree) MarkDestroyed(s);
			}
			else if (obj is Component c)
			{
				Teardown(c, c.gameObject.activeInHierarchy);
				c.destroyed = true;
				if (c is Behaviour b) started.Remove(b);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Teardown(Component c, bool active)
		{
			if (!c.awoken) return;
			if (active && c is Behaviour b && b.enabled) Call(b, "OnDisable");
			if (c is MonoBehaviour mb) foreach (Coroutine r in mb.coroutines.ToList()) StopRoutine(r);
			Call(c, "OnDestroy");
			invokes.RemoveAll(i => i.target == c);
		}

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components) { c.destroyed = true; if (c is Behaviour b) started.Remove(b); }
			objects.Remove(g);
		}

		// ---- Instantiate: a deep copy whose references inside the copy point at the copy ----
		internal static GameObject Clone(GameObject source, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			deferDepth++;
			GameObject copy;
			try
			{
				copy = CopyTree(source, map);
				copy.name = source.name + "(Clone)";
				foreach (var pair in map.ToList())
					if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
				copy.transform.position = position;
				copy.transform.rotation = rotation;
			}
			finally { deferDepth--; }
			if (deferDepth == 0) FlushWake();
			return copy;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var g = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			if (!source.activeSelf) g.SetActive(false);
			map[source] = g;
			Transform st = source.transform, t = g.transform;
			if (st is RectTransform rs)
			{
				var rt = new RectTransform { sizeDelta = rs.sizeDelta };
				rt.gameObject = g;
				g.components[0] = rt;
				t = rt;
			}
			map[st] = t;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			foreach (Component c in source.components.Skip(1))
			{
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.gameObject = g;
				g.components.Add(cc);
				pendingWake.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in st.children)
			{
				GameObject cg = CopyTree(child.gameObject, map);
				cg.transform.parentT = t;
				t.children.Add(cg.transform);
			}
			return g;
		}

		/// <summary>Copies what Unity serializes: public or [SerializeField] fields of game types, every field of stand-in types.</summary>
		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type type = from.GetType(); type != typeof(Component) && type != typeof(object); type = type.BaseType)
			{
				if (type == typeof(MonoBehaviour)) continue;
				bool stub = type.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
					if (!stub && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
					if (f.IsInitOnly) { if (stub) CopyInto(f.GetValue(from), f.GetValue(to), map); continue; }
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static void CopyInto(object from, object to, Dictionary<Object, Object> map)
		{
			if (from is IDictionary sd && to is IDictionary dd) { dd.Clear(); foreach (DictionaryEntry e in sd) dd[e.Key] = CopyValue(e.Value, map); }
			else if (from is IList src && to is IList dst && !(to is Array)) { dst.Clear(); foreach (object o in src) dst.Add(CopyValue(o, map)); }
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			if (value is Object uo) { Object m; return map.TryGetValue(uo, out m) ? m : uo; }
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType || value is Delegate) return value;
			if (value is Array arr)
			{
				var copy = Array.CreateInstance(type.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map), i);
				return copy;
			}
			// Unity does not serialize dictionaries, so its copy keeps the new instance's own
			// value. Here a public or [SerializeField] dictionary of a game type is copied entry
			// by entry.
			if (value is IDictionary || (value is IList && !(value is Array)))
			{
				object fresh = Activator.CreateInstance(type);
				CopyInto(value, fresh, map);
				return fresh;
			}
			if (type.IsSerializable || type.IsDefined(typeof(SerializableAttribute)))
			{
				object copy = Activator.CreateInstance(type, true);
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(copy, CopyValue(f.GetValue(value), map));
				return copy;
			}
			// An object whose type is not marked [Serializable] is shared by the original and the
			// copy. Unity does not serialize such a field, so its copy keeps the value its own
			// initializer gave.
			return value;
		}

		// ---- messages ----
		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			string key = type.FullName + "." + name + "/" + args;
			MethodInfo m;
			if (methodCache.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
			{
				MethodInfo[] named = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).ToArray();
				m = named.FirstOrDefault(x => x.GetParameters().Length == args) ?? named.FirstOrDefault(x => x.GetParameters().Length == 0);
			}
			methodCache[key] = m;
			return m;
		}

		internal static object Call(Component c, string method, object arg = null, bool withArg = false)
		{
			MethodInfo m = FindMethod(c.GetType(), method, withArg ? 1 : 0);
			if (m == null) return null;
			return Invoke(m, c, m.GetParameters().Length == 1 ? new[] { arg } : null);
		}

		/// <summary>As Unity does, an exception in a script is logged and the frame goes on.</summary>
		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
		}

		public static void LogException(Exception e)
		{
			string at = (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim();
			Print("Exception: ", e.GetType().Name + ": " + e.Message + " " + at);
		}

		/// <summary>Calls the method on every component of the object that has it (disabled ones too, as Unity); true when one did.</summary>
		internal static bool Send(GameObject g, string method, object arg)
		{
			bool any = false;
			foreach (Component c in g.components.ToList())
			{
				if (c.destroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), method, 1);
				if (m == null) continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg)) continue;
				any = true;
				Invoke(m, c, ps.Length == 1 ? new[] { arg } : null);
			}
			return any;
		}

		internal static void SendAll(List<GameObject> list, string method)
		{
			foreach (GameObject g in list)
				foreach (Component c in g.components.ToList())
					if (c.awoken && !c.destroyed) Call(c, method);
		}

		// ---- invokes ----
		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
		{
			invokes.Add(new InvokeEntry { target = target, method = method, due = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvokes(MonoBehaviour target, string method)
		{
			invokes.RemoveAll(i => i.target == target && (method == null || i.method == method));
		}

		// ---- coroutines ----
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var c = new Coroutine { owner = owner, methodName = name };
			c.stack.Push(routine);
			owner.coroutines.Add(c);
			routines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopRoutine(Coroutine c)
		{
			c.done = true;
			routines.Remove(c);
			c.owner?.coroutines.Remove(c);
		}

		static bool Ready(Coroutine c)
		{
			if (c.waitingOn is Coroutine inner) return inner.done;
			if (c.waitingOn is AsyncOperation op) return op.isDone;
			return Time.time + 1e-5f >= c.resumeAt;
		}

		static void Advance(Coroutine c)
		{
			c.waitingOn = null;
			while (!c.done)
			{
				if (!c.owner) { StopRoutine(c); return; }
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogException(e); StopRoutine(c); return; }
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { StopRoutine(c); return; }
					continue;
				}
				object y = top.Current;
				c.resumeFrame = Time.frameCount;
				c.resumeAt = 0f;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				else if (y is Coroutine || y is AsyncOperation) c.waitingOn = y;
				return;
			}
		}
	}
}
