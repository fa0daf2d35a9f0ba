// Stand-in for Unity's renderer, material, texture, sprite, animation, audio, light, cursor and canvas-group
// API (UnityEngine): only the members the game calls, written from those calls. Nothing is drawn or heard;
// the state a real engine would act on is kept in plain properties so a host can print it (material colours
// and offsets, animator parameters and fired triggers, playing clips and one-shots, the cursor).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum LightShadows { None, Hard }
	public enum CursorMode { Auto }

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		internal Renderer owner;

		internal Material() { colors["_Color"] = Color.white; }

		public Material(Material source)
		{
			name = source.name;
			foreach (var pair in source.colors) colors[pair.Key] = pair.Value;
			foreach (var pair in source.offsets) offsets[pair.Key] = pair.Value;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

		public void SetColor(string name, Color value) { colors[name] = value; }
		public Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : default(Color); }
		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
		public Vector2 GetTextureOffset(string name) { Vector2 v; return offsets.TryGetValue(name, out v) ? v : Vector2.zero; }
	}

	public class Renderer : Component
	{
		Material shared;

		public Material sharedMaterial { get { return shared; } }

		// As in Unity, the first read gives this renderer its own copy of the shared material, so changes
		// stay on this renderer. A renderer without a material gets a blank default one.
		public Material material
		{
			get
			{
				if (shared == null || shared.owner != this)
				{
					Material copy = shared != null
						? new Material(shared) { name = shared.name + " (Instance)" }
						: new Material { name = "Default-Material (Instance)" };
					copy.owner = this;
					shared = copy;
				}
				return shared;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	public sealed class Sprite : Object
	{
		// Host-side creation of a placeholder sprite (Unity builds sprites from texture rectangles).
		public static Sprite Create(string name) { return new Sprite { name = name }; }
	}

	public class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		[NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		[NonSerialized] readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		[NonSerialized] readonly List<string> triggers = new List<string>();

		// Nothing animates; the speed and the last state played are kept for the host to print.
		public float speed { get; set; } = 1f;
		public string PlayedState { get; private set; }

		// Recorded state for the host: parameters and the triggers fired (latest last, up to 20). There is
		// no state machine, so triggers are recorded, not consumed.
		public IReadOnlyDictionary<string, float> Floats { get { return floats; } }
		public IReadOnlyDictionary<string, bool> Bools { get { return bools; } }
		public IReadOnlyDictionary<string, int> Integers { get { return ints; } }
		public IReadOnlyList<string> FiredTriggers { get { return triggers; } }

		public void SetTrigger(string name)
		{
			triggers.Add(name);
			if (triggers.Count > 20) triggers.RemoveAt(0);
		}
		public void SetFloat(string name, float value) { floats[name] = value; }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public void SetInteger(string name, int value) { ints[name] = value; }
		public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
		public int GetInteger(string name) { int v; return ints.TryGetValue(name, out v) ? v : 0; }

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { PlayedState = stateName; }
	}

	public class AnimationClip : Object { }

	[Serializable]
	public sealed class AnimationState
	{
		public float speed { get; set; } = 1f;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		// The state of the named clip, or null when the component has no clip of that name.
		public AnimationState this[string name] { get { AnimationState state; return states.TryGetValue(name, out state) ? state : null; } }

		public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState(); }
	}

	// Clips carry only a name: no samples, so length is 0.
	public sealed class AudioClip : Object
	{
		public float length { get; }
	}

	public class AudioSource : Behaviour
	{
		AudioClip current;
		[NonSerialized] bool playing;
		[NonSerialized] readonly List<AudioClip> oneShots = new List<AudioClip>();

		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public bool playOnAwake { get; set; } = true;

		// Changing the clip stops the source, as in Unity.
		public AudioClip clip
		{
			get { return current; }
			set { if (current != value) { current = value; playing = false; } }
		}

		public bool isPlaying { get { return playing; } }
		// The clips given to PlayOneShot, latest last (up to 20), for the host to print.
		public IReadOnlyList<AudioClip> OneShots { get { return oneShots; } }

		public void Play()
		{
			if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			playing = current != null;
		}
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) { Debug.LogError("PlayOneShot was called with a null AudioClip."); return; }
			if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			oneShots.Add(clip);
			if (oneShots.Count > 20) oneShots.RemoveAt(0);
		}

		void OnEnable() { if (playOnAwake && current != null) Play(); }
		void OnDisable() { Stop(); }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;

		static AudioListener() { Engine.Resetting += () => volume = 1f; }
	}

	public class Light : Behaviour
	{
		public LightShadows shadows { get; set; }
	}

	public static class Cursor
	{
		// The cursor last set, for the host: null texture means the system cursor.
		public static Texture2D CurrentTexture { get; private set; }

		static Cursor() { Engine.Resetting += () => CurrentTexture = null; }

		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { CurrentTexture = texture; }
	}

	public sealed class CanvasGroup : Behaviour
	{
		float groupAlpha = 1f;

		public float alpha { get { return groupAlpha; } set { groupAlpha = Mathf.Clamp01(value); } }
	}
}
