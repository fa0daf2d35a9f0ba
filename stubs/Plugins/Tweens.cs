// Stand-in for the iTween and DOTween (DG.Tweening) plug-ins: only the members this game calls,
// written from those calls. Tweens really run frame by frame, use computed ease curves, end exactly
// on their target values and then fire their completion callbacks.
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// iTween: each tween is an iTween component on the animated object, updated in its Update with
/// Time.deltaTime, so it pauses with an inactive object and ends with a destroyed one.
public class iTween : MonoBehaviour
{
	/// <summary>
	/// iTween also has a pingPong loop type, which this stub lacks.
	/// </summary>
	public enum LoopType { none, loop }

	enum Kind { Move, Rotate, RotateAdd, Scale, Color, Value, Fade }

	const string FadeName = "iTween Camera Fade";

	static GameObject cameraFade;
	static float cameraFadeValue;

	/// Fade over the screen: 0 = clear, 1 = black. The fade object belongs to the scene, so a scene
	/// load (which destroys it) clears the screen.
	public static float CameraFadeAmount
	{
		get { return cameraFade ? cameraFadeValue : 0f; }
	}

	static iTween()
	{
		Engine.Resetting += () => { cameraFade = null; cameraFadeValue = 0f; };
	}

	// ---- Static API ----

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Move, args);
	}

	public static void RotateTo(GameObject target, Vector3 rotation, float time)
	{
		RotateTo(target, new Hashtable { { "rotation", rotation }, { "time", time } });
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Rotate, args);
	}

	public static void RotateAdd(GameObject target, Hashtable args)
	{
		Launch(target, Kind.RotateAdd, args);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Launch(target, Kind.Scale, new Hashtable { { "scale", scale }, { "time", time } });
	}

	public static void ColorTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Color, args);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Value, args);
	}

	public static void Pause(GameObject target)
	{
		foreach (var t in target.GetComponents<iTween>())
			t.paused = true;
	}

	public static void Resume(GameObject target)
	{
		foreach (var t in target.GetComponents<iTween>())
			t.paused = false;
	}

	/// Creates the screen fade (clear) if the scene has none; returns its object.
	public static GameObject CameraFadeAdd()
	{
		if (!cameraFade)
		{
			// Only an empty object is made here and the fade amount lives in a static read through
			// CameraFadeAmount, so nothing is drawn on screen; iTween instead builds an object
			// with a full-screen texture over the camera whose alpha is the fade.
			cameraFade = new GameObject(FadeName);
			cameraFadeValue = 0f;
		}
		return cameraFade;
	}

	/// Sets the fade to amount at once, then fades it to clear over time.
	public static void CameraFadeFrom(float amount, float time)
	{
		if (!cameraFade)
		{
			Debug.LogError("iTween: CameraFadeFrom needs CameraFadeAdd first");
			return;
		}
		cameraFadeValue = amount;
		Launch(cameraFade, Kind.Fade, new Hashtable { { "amount", 0f }, { "time", time } });
	}

	/// Fades from the current amount to amount over time.
	public static void CameraFadeTo(float amount, float time)
	{
		if (!cameraFade)
		{
			Debug.LogError("iTween: CameraFadeTo needs CameraFadeAdd first");
			return;
		}
		Launch(cameraFade, Kind.Fade, new Hashtable { { "amount", amount }, { "time", time } });
	}

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		if (!target)
			return;
		// A new tween replaces a running one of the same kind on the object.
		foreach (var old in target.GetComponents<iTween>())
		{
			if (old.kind == kind && !old.stopped)
			{
				old.stopped = true;
				Destroy(old);
			}
		}
		var t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		t.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		t.speed = args.Contains("speed") ? Convert.ToSingle(args["speed"]) : 0f;
		t.isLocal = args.Contains("islocal") && Convert.ToBoolean(args["islocal"]);
		// The game only asks for "linear"; iTween's default ease is easeOutExpo.
		t.ease = Equals(args["easetype"], "linear") ? Ease.Linear : Ease.OutExpo;
		// A looptype given as the string "loop", which iTween also accepts, does not match this
		// enum test, so such a tween runs only once here.
		t.loop = Equals(args["looptype"], LoopType.loop);
	}

	// ---- One tween ----

	Kind kind;
	Hashtable args;
	float time, speed, elapsed;
	bool isLocal, started, stopped, paused, loop;
	Ease ease;

	Vector3 from3, to3;
	Vector3[] path;
	Quaternion fromRot;
	float fromF, toF;
	readonly List<Renderer> renderers = new List<Renderer>();
	readonly List<Graphic> graphics = new List<Graphic>();
	readonly List<Color> fromC = new List<Color>();
	readonly List<Color> toC = new List<Color>();

	void Update()
	{
		if (stopped || paused || args == null)
			return;
		if (!started)
		{
			started = true;
			Begin();
		}
		// The "delay" and "ignoretimescale" keys that iTween reads are not read here, so each
		// tween starts on its first frame and always runs on scaled time.
		elapsed += Time.deltaTime;
		if (elapsed < time)
		{
			Apply(DOTween.Evaluate(ease, elapsed / time));
			return;
		}
		// End of a run: land exactly on the end value.
		Apply(1f);
		elapsed = 0f;
		if (loop)
			return;
		stopped = true;
		Destroy(this);
		// The message always goes to this object with no argument; the "oncompletetarget" and
		// "oncompleteparams" keys, which iTween uses to pick another receiver and pass a value,
		// are ignored here.
		if (args["oncomplete"] is string method)
			gameObject.SendMessage(method, SendMessageOptions.DontRequireReceiver);
	}

	// Start values are taken when the tween starts (its first frame).
	void Begin()
	{
		float distance = 0f;
		switch (kind)
		{
			case Kind.Move:
				from3 = GetPosition();
				if (args["path"] is Vector3[] points)
				{
					bool fromHere = !args.Contains("movetopath") || Convert.ToBoolean(args["movetopath"]);
					var list = new List<Vector3>();
					if (fromHere)
						list.Add(from3);
					list.AddRange(points);
					path = list.ToArray();
					for (int i = 1; i < path.Length; i++)
						distance += Vector3.Distance(path[i - 1], path[i]);
					to3 = path[path.Length - 1];
				}
				else
				{
					to3 = (Vector3)args["position"];
					distance = Vector3.Distance(from3, to3);
				}
				break;
			case Kind.Rotate:
				from3 = isLocal ? transform.localEulerAngles : transform.eulerAngles;
				to3 = ReadVector("rotation", from3);
				// Each angle turns the short way round.
				to3 = new Vector3(from3.x + Mathf.DeltaAngle(from3.x, to3.x),
					from3.y + Mathf.DeltaAngle(from3.y, to3.y),
					from3.z + Mathf.DeltaAngle(from3.z, to3.z));
				distance = Vector3.Distance(from3, to3);
				break;
			case Kind.RotateAdd:
				fromRot = transform.rotation;
				to3 = ReadVector("amount", Vector3.zero);
				distance = to3.magnitude;
				break;
			case Kind.Scale:
				from3 = transform.localScale;
				to3 = ReadVector("scale", from3);
				distance = Vector3.Distance(from3, to3);
				break;
			case Kind.Color:
				renderers.AddRange(GetComponentsInChildren<Renderer>(true));
				graphics.AddRange(GetComponentsInChildren<Graphic>(true));
				foreach (var r in renderers)
					fromC.Add(r.material.color);
				foreach (var g in graphics)
					fromC.Add(g.color);
				foreach (var c in fromC)
				{
					var end = c;
					// Only "a" is read, so the "color", "r", "g" and "b" keys that iTween also
					// takes leave those channels at their start values here.
					if (args.Contains("a")) end.a = Convert.ToSingle(args["a"]);
					toC.Add(end);
					float dr = end.r - c.r, dg = end.g - c.g, db = end.b - c.b, da = end.a - c.a;
					distance = Mathf.Max(distance, Mathf.Sqrt(dr * dr + dg * dg + db * db + da * da));
				}
				break;
			case Kind.Value:
				fromF = Convert.ToSingle(args["from"]);
				toF = Convert.ToSingle(args["to"]);
				distance = Mathf.Abs(toF - fromF);
				break;
			case Kind.Fade:
				fromF = cameraFadeValue;
				toF = Convert.ToSingle(args["amount"]);
				distance = Mathf.Abs(toF - fromF);
				break;
		}
		if (speed > 0f)
			time = distance / speed;
	}

	// Reads a Vector3 key, with "x"/"y"/"z" overriding single axes of it (or of the fallback).
	Vector3 ReadVector(string key, Vector3 fallback)
	{
		var v = args[key] is Vector3 given ? given : fallback;
		if (args.Contains("x")) v.x = Convert.ToSingle(args["x"]);
		if (args.Contains("y")) v.y = Convert.ToSingle(args["y"]);
		if (args.Contains("z")) v.z = Convert.ToSingle(args["z"]);
		return v;
	}

	Vector3 GetPosition()
	{
		return isLocal ? transform.localPosition : transform.position;
	}

	void SetPosition(Vector3 p)
	{
		if (isLocal)
			transform.localPosition = p;
		else
			transform.position = p;
	}

	// e is the eased fraction: 0 = start, 1 = end.
	void Apply(float e)
	{
		switch (kind)
		{
			case Kind.Move:
				SetPosition(path != null ? PathPoint(e) : from3 + (to3 - from3) * e);
				break;
			case Kind.Rotate:
				var euler = from3 + (to3 - from3) * e;
				if (isLocal)
					transform.localEulerAngles = euler;
				else
					transform.eulerAngles = euler;
				break;
			case Kind.RotateAdd:
				transform.rotation = fromRot * Quaternion.Euler(to3 * e);
				break;
			case Kind.Scale:
				transform.localScale = from3 + (to3 - from3) * e;
				break;
			case Kind.Color:
				for (int i = 0; i < fromC.Count; i++)
				{
					Color a = fromC[i], b = toC[i];
					var c = new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e);
					if (i < renderers.Count)
					{
						if (renderers[i])
							renderers[i].material.color = c;
					}
					else if (graphics[i - renderers.Count])
						graphics[i - renderers.Count].color = c;
				}
				break;
			case Kind.Value:
				float value = fromF + (toF - fromF) * e;
				if (args["onupdate"] is string method)
					gameObject.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
				break;
			case Kind.Fade:
				cameraFadeValue = fromF + (toF - fromF) * e;
				break;
		}
	}

	// A Catmull-Rom curve through the path points, each section an equal share of the tween.
	Vector3 PathPoint(float u)
	{
		int n = path.Length;
		if (n == 1)
			return path[0];
		if (u >= 1f)
			return path[n - 1];
		if (u <= 0f)
			return path[0];
		float s = u * (n - 1);
		int i = Mathf.Min((int)s, n - 2);
		float t = s - i;
		Vector3 p1 = path[i], p2 = path[i + 1];
		Vector3 p0 = i > 0 ? path[i - 1] : p1 + (p1 - p2);
		Vector3 p3 = i + 2 < n ? path[i + 2] : p2 + (p2 - p1);
		return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (t * t)
			+ (3f * p1 - p0 - 3f * p2 + p3) * (t * t * t));
	}
}

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public delegate void DOSetter<in T>(T pNewValue);

	public enum Ease
	{
		Linear,
		InSine, OutSine, InOutSine,
		InQuad, OutQuad, InOutQuad,
		InCubic, OutCubic, InOutCubic,
		InQuart, OutQuart, InOutQuart,
		InQuint, OutQuint, InOutQuint,
		InExpo, OutExpo, InOutExpo,
		InCirc, OutCirc, InOutCirc,
		InElastic, OutElastic, InOutElastic,
		InBack, OutBack, InOutBack,
		InBounce, OutBounce, InOutBounce
	}

	/// <summary>
	/// DOTween also has an Incremental loop type, which this stub lacks.
	/// </summary>
	public enum LoopType { Restart, Yoyo }

	public enum UpdateType { Normal }

	public enum PathType { Linear }

	public enum PathMode { Full3D }

	public abstract class Tween
	{
		internal float delay, duration, elapsed;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Ease ease = Ease.OutQuad;
		internal bool ignoreTimeScale, started;
		internal bool active = true;
		internal TweenCallback onUpdate, onComplete;
		internal UnityEngine.Object target;

		protected abstract void Begin();

		// e: eased fraction of the current cycle.
		protected abstract void Apply(float e);

		internal void Step(float dt)
		{
			if (!active)
				return;
			if (!ReferenceEquals(target, null) && target == null)
			{
				active = false;
				return;
			}
			elapsed += dt;
			if (elapsed < delay)
				return;
			float t = elapsed - delay;
			bool done = loops > 0 && t >= duration * loops;
			int cycle;
			float p;
			if (done)
			{
				cycle = loops - 1;
				p = 1f;
			}
			else if (duration <= 0f)
			{
				cycle = 0;
				p = 1f;
			}
			else
			{
				cycle = (int)(t / duration);
				p = (t - cycle * duration) / duration;
			}
			Show(cycle, p);
			if (done)
			{
				active = false;
				onComplete?.Invoke();
			}
		}

		void Show(int cycle, float p)
		{
			if (!started)
			{
				started = true;
				Begin();
			}
			bool back = loopType == LoopType.Yoyo && cycle % 2 == 1;
			Apply(DOTween.Evaluate(ease, back ? 1f - p : p));
			onUpdate?.Invoke();
		}

		internal void Kill(bool complete)
		{
			if (!active)
				return;
			active = false;
			if (complete)
			{
				Show(loops > 0 ? loops - 1 : 0, 1f);
				onComplete?.Invoke();
			}
		}
	}

	public abstract class Tweener : Tween
	{
	}

	class FloatTweener : Tweener
	{
		readonly DOSetter<float> setter;
		readonly float from, to;

		public FloatTweener(DOSetter<float> setter, float from, float to)
		{
			this.setter = setter;
			this.from = from;
			this.to = to;
		}

		protected override void Begin()
		{
		}

		protected override void Apply(float e)
		{
			setter(from + (to - from) * e);
		}
	}

	/// The tween DOPath returns: moves a transform's world position along a polyline at constant
	/// speed (starting from where the transform is when the tween starts).
	public class PathTweener : Tweener
	{
		readonly Transform transform;
		readonly Vector3[] waypoints;
		Vector3[] points;
		float[] lengths;
		float total;
		Vector3 lastPosition;
		internal bool lookAt;
		internal float lookAhead;
		internal Vector3 forward = Vector3.forward, up = Vector3.up;

		internal PathTweener(Transform transform, Vector3[] waypoints)
		{
			this.transform = transform;
			this.waypoints = (Vector3[])waypoints.Clone();
			target = transform;
		}

		protected override void Begin()
		{
			points = new Vector3[waypoints.Length + 1];
			points[0] = transform.position;
			Array.Copy(waypoints, 0, points, 1, waypoints.Length);
			lengths = new float[points.Length];
			for (int i = 1; i < points.Length; i++)
				lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
			total = lengths[points.Length - 1];
			lastPosition = points[0];
		}

		Vector3 PointAt(float e)
		{
			if (e >= 1f || total <= 0f)
				return points[points.Length - 1];
			float d = Mathf.Max(0f, e) * total;
			int i = 1;
			while (i < points.Length - 1 && lengths[i] < d)
				i++;
			float segment = lengths[i] - lengths[i - 1];
			float f = segment > 0f ? (d - lengths[i - 1]) / segment : 1f;
			return points[i - 1] + (points[i] - points[i - 1]) * f;
		}

		protected override void Apply(float e)
		{
			var position = PointAt(e);
			transform.position = position;
			if (lookAt)
			{
				var dir = PointAt(Mathf.Min(1f, e + lookAhead)) - position;
				if (dir.sqrMagnitude < 1e-10f)
					dir = position - lastPosition;
				if (dir.sqrMagnitude >= 1e-10f)
					transform.rotation = Quaternion.LookRotation(dir, up) * Quaternion.Inverse(Quaternion.LookRotation(forward, up));
			}
			lastPosition = position;
		}
	}

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenComponent manager;

		static DOTween()
		{
			Engine.Resetting += () => { tweens.Clear(); manager = null; };
		}

		public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
		{
			var t = new FloatTweener(setter, startValue, endValue) { duration = duration };
			Add(t);
			return t;
		}

		public static int KillAll(bool complete = false)
		{
			int n = 0;
			foreach (var t in tweens.ToArray())
			{
				if (t.active)
				{
					n++;
					t.Kill(complete);
				}
			}
			tweens.Clear();
			return n;
		}

		internal static void Add(Tween t)
		{
			if (manager == null)
			{
				var go = new GameObject("[DOTween]");
				go.hideFlags = HideFlags.HideInHierarchy;
				UnityEngine.Object.DontDestroyOnLoad(go);
				manager = go.AddComponent<DOTweenComponent>();
			}
			tweens.Add(t);
		}

		internal static void Run()
		{
			foreach (var t in tweens.ToArray())
			{
				if (!t.active)
					continue;
				try
				{
					t.Step(t.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
				}
				catch (Exception e)
				{
					// As DOTween's safe mode: a tween whose callbacks fail is killed.
					Debug.LogWarning("DOTween: tween killed after an error: " + e.Message);
					t.active = false;
				}
			}
			tweens.RemoveAll(t => !t.active);
		}

		internal static float Evaluate(Ease ease, float t)
		{
			if (t <= 0f) return 0f;
			if (t >= 1f) return 1f;
			const float s = 1.70158f, s2 = s * 1.525f;
			switch (ease)
			{
				case Ease.InSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
				case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2f);
				case Ease.InOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
				case Ease.InQuad: return t * t;
				case Ease.OutQuad: return t * (2f - t);
				case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - Mathf.Pow(-2f * t + 2f, 2f) / 2f;
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: return 1f - Mathf.Pow(1f - t, 3f);
				case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 3f) / 2f;
				case Ease.InQuart: return t * t * t * t;
				case Ease.OutQuart: return 1f - Mathf.Pow(1f - t, 4f);
				case Ease.InOutQuart: return t < 0.5f ? 8f * t * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 4f) / 2f;
				case Ease.InQuint: return t * t * t * t * t;
				case Ease.OutQuint: return 1f - Mathf.Pow(1f - t, 5f);
				case Ease.InOutQuint: return t < 0.5f ? 16f * t * t * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 5f) / 2f;
				case Ease.InExpo: return Mathf.Pow(2f, 10f * t - 10f);
				case Ease.OutExpo: return 1f - Mathf.Pow(2f, -10f * t);
				case Ease.InOutExpo: return t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f : (2f - Mathf.Pow(2f, -20f * t + 10f)) / 2f;
				case Ease.InCirc: return 1f - Mathf.Sqrt(1f - t * t);
				case Ease.OutCirc: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
				case Ease.InOutCirc:
					return t < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * t * t)) / 2f
						: (Mathf.Sqrt(1f - Mathf.Pow(-2f * t + 2f, 2f)) + 1f) / 2f;
				case Ease.InElastic:
					return -Mathf.Pow(2f, 10f * t - 10f) * Mathf.Sin((t * 10f - 10.75f) * (2f * Mathf.PI / 3f));
				case Ease.OutElastic:
					return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
				case Ease.InOutElastic:
					return t < 0.5f
						? -(Mathf.Pow(2f, 20f * t - 10f) * Mathf.Sin((20f * t - 11.125f) * (2f * Mathf.PI / 4.5f))) / 2f
						: Mathf.Pow(2f, -20f * t + 10f) * Mathf.Sin((20f * t - 11.125f) * (2f * Mathf.PI / 4.5f)) / 2f + 1f;
				case Ease.InBack: return t * t * ((s + 1f) * t - s);
				case Ease.OutBack: return 1f + (t - 1f) * (t - 1f) * ((s + 1f) * (t - 1f) + s);
				case Ease.InOutBack:
					return t < 0.5f
						? (2f * t) * (2f * t) * ((s2 + 1f) * 2f * t - s2) / 2f
						: ((2f * t - 2f) * (2f * t - 2f) * ((s2 + 1f) * (2f * t - 2f) + s2) + 2f) / 2f;
				case Ease.InBounce: return 1f - OutBounce(1f - t);
				case Ease.OutBounce: return OutBounce(t);
				case Ease.InOutBounce: return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) / 2f : (1f + OutBounce(2f * t - 1f)) / 2f;
			}
			return t;
		}

		static float OutBounce(float t)
		{
			const float n = 7.5625f, d = 2.75f;
			if (t < 1f / d) return n * t * t;
			if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
			if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
			t -= 2.625f / d;
			return n * t * t + 0.984375f;
		}
	}

	/// Hidden driver of all DOTween tweens (on a DontDestroyOnLoad object).
	class DOTweenComponent : MonoBehaviour
	{
		void Update()
		{
			DOTween.Run();
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		/// loops -1 = infinite.
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loops = loops == 0 ? 1 : loops;
			t.loopType = loopType;
			return t;
		}

		// Only the normal update exists here; isIndependentUpdate runs the tween on unscaled time.
		public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
		{
			t.ignoreTimeScale = isIndependentUpdate;
			return t;
		}

		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onUpdate = action;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		/// Faces the transform along the path (lookAhead: fraction of the path ahead to look at).
		public static PathTweener SetLookAt(this PathTweener t, float lookAhead, Vector3? forwardDirection = null, Vector3? up = null)
		{
			t.lookAt = true;
			t.lookAhead = lookAhead;
			t.forward = forwardDirection ?? Vector3.forward;
			t.up = up ?? Vector3.up;
			return t;
		}
	}

	public static class TweenExtensions
	{
		public static void Kill(this Tween t, bool complete = false)
		{
			t.Kill(complete);
		}
	}

	public static class ShortcutExtensions
	{
		/// Linear ease by default so the walk runs at constant speed.
		public static PathTweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
			PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			// pathType, pathMode, resolution and gizmoColor are ignored here and only a linear
			// path exists, while DOTween also offers curved path types and uses gizmoColor to tint
			// the path drawn in the scene view while the tween runs.
			var t = new PathTweener(target, path) { duration = duration, ease = Ease.Linear };
			DOTween.Add(t);
			return t;
		}
	}
}
