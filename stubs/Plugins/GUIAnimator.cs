// Stand-in for the GUI Animator plug-in: GUIAnimSystem (the scene's animation system), GUIAnim (the base class
// that src/TweenGuiAnim.cs overrides) and GAui (a simple in/out panel animation). Only the members this game
// calls, written from those calls. GUIAnim's phases move, rotate, scale and fade the object by a 0..1 variable
// that a subclass drives (TweenGuiAnim, with DOTween); the base class's in and out phases end at once.
using System;
using UnityEngine;

public abstract class GUIAnimSystem : MonoBehaviour
{
	public static GUIAnimSystem Instance { get; private set; }

	public bool m_AutoAnimation = true;
	public float m_GUISpeed = 1f;

	static GUIAnimSystem()
	{
		Engine.Resetting += () => Instance = null;
	}

	protected virtual void Awake()
	{
		Instance = this;
	}

	protected virtual void Start()
	{
		GUIAnimSystemStart();
	}

	protected virtual void Update()
	{
		GUIAnimSystemUpdate();
	}

	public abstract void GUIAnimSystemStart();

	public abstract void GUIAnimSystemUpdate();

	// Animations on trans (and, when recursive, on its active children).
	public void MoveIn(Transform trans, bool recursive)
	{
		Play(Find<GUIAnim>(trans, recursive), Find<GAui>(trans, recursive), true);
	}

	public void MoveOut(Transform trans, bool recursive)
	{
		Play(Find<GUIAnim>(trans, recursive), Find<GAui>(trans, recursive), false);
	}

	// Every enabled animation on an active object.
	public void MoveInAll()
	{
		Play(Enabled<GUIAnim>(), Enabled<GAui>(), true);
	}

	public void MoveOutAll()
	{
		Play(Enabled<GUIAnim>(), Enabled<GAui>(), false);
	}

	static void Play(GUIAnim[] anims, GAui[] auis, bool moveIn)
	{
		foreach (var anim in anims)
			if (moveIn) anim.MoveIn(); else anim.MoveOut();
		foreach (var anim in auis)
			if (moveIn) anim.MoveIn(); else anim.MoveOut();
	}

	static T[] Enabled<T>() where T : Behaviour
	{
		return Array.FindAll(FindObjectsOfType<T>(), anim => anim.isActiveAndEnabled);
	}

	static T[] Find<T>(Transform trans, bool recursive) where T : Component
	{
		if (trans == null)
			return new T[0];
		return recursive ? trans.GetComponentsInChildren<T>() : trans.GetComponents<T>();
	}
}

public class GUIAnim : MonoBehaviour
{
	public enum eEaseType
	{
		linear,
		easeInQuad, easeOutQuad, easeInOutQuad,
		easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart,
		easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine,
		easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc,
		easeInBounce, easeOutBounce, easeInOutBounce,
		easeInBack, easeOutBack, easeInOutBack,
		easeInElastic, easeOutElastic, easeInOutElastic
	}

	public enum eLoopRotationType
	{
		Normal,
		Rewind
	}

	// Settings of one phase. In phases go from the offset state to the object's own state, out phases back.
	[Serializable]
	public class cPhase
	{
		public bool Enable;
		public float Time = 1f;
		public float Delay;
		public eEaseType EaseType = eEaseType.easeOutQuad;
	}

	[Serializable]
	public class cMove : cPhase
	{
		public Vector3 Offset = new Vector3(0f, -800f, 0f);
	}

	[Serializable]
	public class cRotation : cPhase
	{
		public Vector3 Angle = new Vector3(0f, 0f, 180f);
	}

	[Serializable]
	public class cScale : cPhase
	{
		public Vector3 Scale = Vector3.zero;
	}

	[Serializable]
	public class cFade : cPhase
	{
		public float Alpha;
	}

	// Idle loops run after the in phases complete. Normal rotation turns by Angle and restarts; Rewind swings back.
	[Serializable]
	public class cRotationLoop : cPhase
	{
		public eLoopRotationType m_RotationType = eLoopRotationType.Normal;
		public Vector3 Angle = new Vector3(0f, 0f, 360f);
	}

	[Serializable]
	public class cScaleLoop : cPhase
	{
		public Vector3 Min = new Vector3(1f, 1f, 1f);
		public Vector3 Max = new Vector3(1.1f, 1.1f, 1.1f);
	}

	[Serializable]
	public class cFadeLoop : cPhase
	{
		public float Min = 0.5f;
		public float Max = 1f;
	}

	public cMove m_MoveIn = new cMove { Enable = true };
	public cMove m_MoveOut = new cMove { Enable = true, EaseType = eEaseType.easeInQuad };
	public cRotation m_RotationIn = new cRotation();
	public cRotation m_RotationOut = new cRotation { EaseType = eEaseType.easeInQuad };
	public cScale m_ScaleIn = new cScale();
	public cScale m_ScaleOut = new cScale { EaseType = eEaseType.easeInQuad };
	public cFade m_FadeIn = new cFade();
	public cFade m_FadeOut = new cFade { EaseType = eEaseType.easeInQuad };
	public cRotationLoop m_RotationLoop = new cRotationLoop { EaseType = eEaseType.linear };
	public cScaleLoop m_ScaleLoop = new cScaleLoop { EaseType = eEaseType.easeInOutSine };
	public cFadeLoop m_FadeLoop = new cFadeLoop { EaseType = eEaseType.easeInOutSine };

	// 0..1 progress of the running phase of each kind (in, out or loop).
	public float m_MoveVariable;
	public float m_RotationVariable;
	public float m_ScaleVariable;
	public float m_FadeVariable;

	// "In" (as placed, or moved in), "MovingIn", "MovingOut", "Out".
	public string State = "In";

	bool m_Captured;
	Vector3 m_ShownPosition;
	Quaternion m_ShownRotation;
	Vector3 m_ShownScale;
	bool m_InMove, m_InRotation, m_InScale, m_InFade;
	bool m_OutMove, m_OutRotation, m_OutScale, m_OutFade;
	bool m_RotationLooping, m_ScaleLooping, m_FadeLooping;

	protected void Awake()
	{
		Anim_Awake();
	}

	protected void Start()
	{
		Anim_Start();
		if (GUIAnimSystem.Instance != null && GUIAnimSystem.Instance.m_AutoAnimation)
			MoveIn();
	}

	public void MoveIn()
	{
		Capture();
		StopLoops();
		m_OutMove = m_OutRotation = m_OutScale = m_OutFade = false;
		m_InMove = m_MoveIn.Enable;
		m_InRotation = m_RotationIn.Enable;
		m_InScale = m_ScaleIn.Enable;
		m_InFade = m_FadeIn.Enable;
		State = "MovingIn";
		// Start every enabled phase from its offset state at once, so delays do not show the object in place.
		if (m_InMove) { m_MoveVariable = 0f; AnimIn_MoveUpdate(); }
		if (m_InRotation) { m_RotationVariable = 0f; AnimIn_RotationUpdate(); }
		if (m_InScale) { m_ScaleVariable = 0f; AnimIn_ScaleUpdate(); }
		if (m_InFade) { m_FadeVariable = 0f; AnimIn_FadeUpdate(); }
		if (m_InMove) Anim_In_Move();
		if (m_InRotation) Anim_In_Rotate();
		if (m_InScale) Anim_In_Scale();
		if (m_InFade) Anim_In_Fade();
		CheckInComplete();
	}

	public void MoveOut()
	{
		Capture();
		StopLoops();
		m_InMove = m_InRotation = m_InScale = m_InFade = false;
		m_OutMove = m_MoveOut.Enable;
		m_OutRotation = m_RotationOut.Enable;
		m_OutScale = m_ScaleOut.Enable;
		m_OutFade = m_FadeOut.Enable;
		State = "MovingOut";
		if (m_OutMove) Anim_Out_Move();
		if (m_OutRotation) Anim_Out_Rotate();
		if (m_OutScale) Anim_Out_Scale();
		if (m_OutFade) Anim_Out_Fade();
		CheckOutComplete();
	}

	// The object's own state, taken the first time it animates (after the scene has placed it).
	void Capture()
	{
		if (m_Captured)
			return;
		m_Captured = true;
		m_ShownPosition = transform.localPosition;
		m_ShownRotation = transform.localRotation;
		m_ShownScale = transform.localScale;
	}

	void CheckInComplete()
	{
		if (State != "MovingIn" || m_InMove || m_InRotation || m_InScale || m_InFade)
			return;
		State = "In";
		Anim_In_AllComplete();
		if (m_RotationLoop.Enable) { m_RotationLooping = true; Anim_Idle_RotationLoop(m_RotationLoop.Delay); }
		if (m_ScaleLoop.Enable) { m_ScaleLooping = true; Anim_Idle_ScaleLoop(m_ScaleLoop.Delay); }
		if (m_FadeLoop.Enable) { m_FadeLooping = true; Anim_Idle_FadeLoop(m_FadeLoop.Delay); }
	}

	void CheckOutComplete()
	{
		if (State != "MovingOut" || m_OutMove || m_OutRotation || m_OutScale || m_OutFade)
			return;
		State = "Out";
		Anim_Out_AllComplete();
	}

	// Stops the idle loops and puts back what they changed.
	void StopLoops()
	{
		if (m_RotationLooping)
		{
			m_RotationLooping = false;
			Anim_Idle_StopRotationLoop();
			transform.localRotation = m_ShownRotation;
		}
		if (m_ScaleLooping)
		{
			m_ScaleLooping = false;
			Anim_Idle_StopScaleLoop();
			transform.localScale = m_ShownScale;
		}
		if (m_FadeLooping)
		{
			m_FadeLooping = false;
			Anim_Idle_StopFadeLoop();
			SetAlpha(1f);
		}
	}

	// Fades through the object's CanvasGroup (added when missing), which covers its UI graphics.
	void SetAlpha(float alpha)
	{
		var group = GetComponent<CanvasGroup>();
		if (group == null)
			group = gameObject.AddComponent<CanvasGroup>();
		group.alpha = alpha;
	}

	static Vector3 Lerp(Vector3 a, Vector3 b, float t)
	{
		return a + (b - a) * t;
	}

	static Vector3 Mul(Vector3 a, Vector3 b)
	{
		return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
	}

	#region Update and complete callbacks (the tweens call these)

	public void AnimIn_MoveUpdate()
	{
		if (m_InMove)
			transform.localPosition = Lerp(m_ShownPosition + m_MoveIn.Offset, m_ShownPosition, m_MoveVariable);
	}

	public void AnimIn_MoveComplete()
	{
		if (!m_InMove)
			return;
		m_MoveVariable = 1f;
		AnimIn_MoveUpdate();
		m_InMove = false;
		Anim_In_MoveComplete();
		CheckInComplete();
	}

	public void AnimIn_RotationUpdate()
	{
		if (m_InRotation)
			transform.localRotation = m_ShownRotation * Quaternion.Euler(m_RotationIn.Angle * (1f - m_RotationVariable));
	}

	public void AnimIn_RotationComplete()
	{
		if (!m_InRotation)
			return;
		m_RotationVariable = 1f;
		AnimIn_RotationUpdate();
		m_InRotation = false;
		Anim_In_RotateComplete();
		CheckInComplete();
	}

	public void AnimIn_ScaleUpdate()
	{
		if (m_InScale)
			transform.localScale = Lerp(Mul(m_ShownScale, m_ScaleIn.Scale), m_ShownScale, m_ScaleVariable);
	}

	public void AnimIn_ScaleComplete()
	{
		if (!m_InScale)
			return;
		m_ScaleVariable = 1f;
		AnimIn_ScaleUpdate();
		m_InScale = false;
		Anim_In_ScaleComplete();
		CheckInComplete();
	}

	public void AnimIn_FadeUpdate()
	{
		if (m_InFade)
			SetAlpha(m_FadeIn.Alpha + (1f - m_FadeIn.Alpha) * m_FadeVariable);
	}

	public void AnimIn_FadeComplete()
	{
		if (!m_InFade)
			return;
		m_FadeVariable = 1f;
		AnimIn_FadeUpdate();
		m_InFade = false;
		Anim_In_FadeComplete();
		CheckInComplete();
	}

	public void AnimOut_MoveUpdate()
	{
		if (m_OutMove)
			transform.localPosition = Lerp(m_ShownPosition, m_ShownPosition + m_MoveOut.Offset, m_MoveVariable);
	}

	public void AnimOut_MoveComplete()
	{
		if (!m_OutMove)
			return;
		m_MoveVariable = 1f;
		AnimOut_MoveUpdate();
		m_OutMove = false;
		Anim_Out_MoveComplete();
		CheckOutComplete();
	}

	public void AnimOut_RotationUpdate()
	{
		if (m_OutRotation)
			transform.localRotation = m_ShownRotation * Quaternion.Euler(m_RotationOut.Angle * m_RotationVariable);
	}

	public void AnimOut_RotationComplete()
	{
		if (!m_OutRotation)
			return;
		m_RotationVariable = 1f;
		AnimOut_RotationUpdate();
		m_OutRotation = false;
		Anim_Out_RotateComplete();
		CheckOutComplete();
	}

	public void AnimOut_ScaleUpdate()
	{
		if (m_OutScale)
			transform.localScale = Lerp(m_ShownScale, Mul(m_ShownScale, m_ScaleOut.Scale), m_ScaleVariable);
	}

	public void AnimOut_ScaleComplete()
	{
		if (!m_OutScale)
			return;
		m_ScaleVariable = 1f;
		AnimOut_ScaleUpdate();
		m_OutScale = false;
		Anim_Out_ScaleComplete();
		CheckOutComplete();
	}

	public void AnimOut_FadeUpdate()
	{
		if (m_OutFade)
			SetAlpha(1f + (m_FadeOut.Alpha - 1f) * m_FadeVariable);
	}

	public void AnimOut_FadeComplete()
	{
		if (!m_OutFade)
			return;
		m_FadeVariable = 1f;
		AnimOut_FadeUpdate();
		m_OutFade = false;
		Anim_Out_FadeComplete();
		CheckOutComplete();
	}

	public void RotationLoopUpdate()
	{
		if (m_RotationLooping)
			transform.localRotation = m_ShownRotation * Quaternion.Euler(m_RotationLoop.Angle * m_RotationVariable);
	}

	public void RotationLoopComplete()
	{
		m_RotationLooping = false;
	}

	public void ScaleLoopUpdate()
	{
		if (m_ScaleLooping)
			transform.localScale = Mul(m_ShownScale, Lerp(m_ScaleLoop.Min, m_ScaleLoop.Max, m_ScaleVariable));
	}

	public void ScaleLoopComplete()
	{
		m_ScaleLooping = false;
	}

	public void FadeLoopUpdate()
	{
		if (m_FadeLooping)
			SetAlpha(m_FadeLoop.Min + (m_FadeLoop.Max - m_FadeLoop.Min) * m_FadeVariable);
	}

	public void FadeLoopComplete()
	{
		m_FadeLooping = false;
	}

	#endregion

	#region Virtual phases (TweenGuiAnim overrides them; here the in and out phases end at once)

	public virtual void Anim_Awake() { }
	public virtual void Anim_Start() { }
	public virtual void Anim_In_Move() { AnimIn_MoveComplete(); }
	public virtual void Anim_In_MoveComplete() { }
	public virtual void Anim_In_Rotate() { AnimIn_RotationComplete(); }
	public virtual void Anim_In_RotateComplete() { }
	public virtual void Anim_In_Scale() { AnimIn_ScaleComplete(); }
	public virtual void Anim_In_ScaleComplete() { }
	public virtual void Anim_In_Fade() { AnimIn_FadeComplete(); }
	public virtual void Anim_In_FadeComplete() { }
	public virtual void Anim_In_AllComplete() { }
	public virtual void Anim_Out_Move() { AnimOut_MoveComplete(); }
	public virtual void Anim_Out_MoveComplete() { }
	public virtual void Anim_Out_Rotate() { AnimOut_RotationComplete(); }
	public virtual void Anim_Out_RotateComplete() { }
	public virtual void Anim_Out_Scale() { AnimOut_ScaleComplete(); }
	public virtual void Anim_Out_ScaleComplete() { }
	public virtual void Anim_Out_Fade() { AnimOut_FadeComplete(); }
	public virtual void Anim_Out_FadeComplete() { }
	public virtual void Anim_Out_AllComplete() { }
	public virtual void Anim_Idle_RotationLoop(float delay) { }
	public virtual void Anim_Idle_StopRotationLoop() { }
	public virtual void Anim_Idle_ScaleLoop(float delay) { }
	public virtual void Anim_Idle_StopScaleLoop() { }
	public virtual void Anim_Idle_FadeLoop(float delay) { }
	public virtual void Anim_Idle_StopFadeLoop() { }

	#endregion
}

// A panel's in/out animation: it grows from nothing to its own scale, or shrinks back, over m_Time seconds
// (divided by the system's GUI speed) on unscaled time. MoveOut leaves the object active.
public class GAui : MonoBehaviour
{
	public float m_Time = 1f;

	// "In" (as placed, or moved in), "MovingIn", "MovingOut", "Out".
	public string State = "In";

	// 0 hidden .. 1 shown.
	public float Shown = 1f;

	bool m_Captured;
	Vector3 m_ShownScale;

	protected void Start()
	{
		if (GUIAnimSystem.Instance != null && GUIAnimSystem.Instance.m_AutoAnimation)
			MoveIn();
	}

	public void MoveIn()
	{
		Capture();
		// A shown object plays its entrance again from the start; one on its way out turns back.
		if (State == "In")
			Shown = 0f;
		State = "MovingIn";
		Apply();
	}

	public void MoveOut()
	{
		Capture();
		State = "MovingOut";
		Apply();
	}

	void Capture()
	{
		if (m_Captured)
			return;
		m_Captured = true;
		m_ShownScale = transform.localScale;
	}

	void Update()
	{
		if (State != "MovingIn" && State != "MovingOut")
			return;
		float speed = GUIAnimSystem.Instance != null && GUIAnimSystem.Instance.m_GUISpeed > 0f ? GUIAnimSystem.Instance.m_GUISpeed : 1f;
		float time = m_Time / speed;
		float step = time > 0f ? Time.unscaledDeltaTime / time : 1f;
		bool moveIn = State == "MovingIn";
		Shown = Mathf.Clamp01(Shown + (moveIn ? step : -step));
		Apply();
		if (moveIn && Shown >= 1f)
			State = "In";
		else if (!moveIn && Shown <= 0f)
			State = "Out";
	}

	void Apply()
	{
		// Quadratic ease-out.
		transform.localScale = m_ShownScale * (1f - (1f - Shown) * (1f - Shown));
	}
}
