/*
 * Drives GUIAnim's in, out and idle-loop animations with DOTween. Each animation tweens one shared
 * base-class progress field (move, rotation, scale or fade) from 0 to 1, with time and delay
 * divided by the global GUI speed. Every frame and the finish are handed to base-class update and
 * complete callbacks, which apply that progress. Loop tweens are kept in fields so the matching
 * stop method can kill them, while the one-shot in and out tweens are not stored. All of them
 * share the eEaseType to DOTween Ease mapping at the end.
 */
using DG.Tweening;

public class TweenGuiAnim : GUIAnim
{
	/// <summary>
	/// Running infinite rotation loop, kept so Anim_Idle_StopRotationLoop can kill it; null when
	/// none is running.
	/// </summary>
	private Tweener m_DOTweenRotationLoop;

	private Tweener m_DOTweenScaleLoop;

	private Tweener m_DOTweenFadeLoop;

	public override void Anim_Awake()
	{
	}

	public override void Anim_Start()
	{
	}

	/// <summary>
	/// Nothing to do per frame, because DOTween advances the tweens and calls the base callbacks
	/// itself.
	/// </summary>
	private void Update()
	{
	}

	public override void Anim_In_Move()
	{
		// Higher GUI speed shortens both values: with Time 2, Delay 1 and m_GUISpeed 4, the move
		// waits 0.25 s and lasts 0.5 s.
		float duration = base.m_MoveIn.Time / GUIAnimSystem.Instance.m_GUISpeed;
		float delay = base.m_MoveIn.Delay / GUIAnimSystem.Instance.m_GUISpeed;
		// Reset to 0 so the progress starts from the beginning even before the delayed tween first
		// writes it.
		base.m_MoveVariable = 0f;
		// The setter lambda stores the eased progress; OnUpdate lets the base class apply it and
		// OnComplete reports the end. SetUpdate(Normal, true) makes the tween ignore
		// Time.timeScale, so it still runs while the game is paused.
		DOTween.To((float x) => {
            base.m_MoveVariable = x;
        }, 0f, 1f, duration).SetDelay<Tweener>(delay).SetEase<Tweener>(DOTweenEaseType(base.m_MoveIn.EaseType))
			.OnUpdate<Tweener>(base.AnimIn_MoveUpdate)
			.OnComplete<Tweener>(base.AnimIn_MoveComplete)
			.SetUpdate<Tweener>(UpdateType.Normal, true);
	}

	/// <summary>
	/// Empty, because completion is handled by base.AnimIn_MoveComplete passed to OnComplete above.
	/// </summary>
	public override void Anim_In_MoveComplete()
	{
	}

	public override void Anim_In_Rotate()
	{
		// Same pattern as Anim_In_Move, driving m_RotationVariable with the rotation-in settings.
		float duration = base.m_RotationIn.Time / GUIAnimSystem.Instance.m_GUISpeed;
		float delay = base.m_RotationIn.Delay / GUIAnimSystem.Instance.m_GUISpeed;
		base.m_RotationVariable = 0f;
		DOTween.To((float x) => {
            base.m_RotationVariable = x;
        }, 0f, 1f, duration).SetDelay<Tweener>(delay).SetEase<Tweener>(DOTweenEaseType(base.m_RotationIn.EaseType))
			.OnUpdate<Tweener>(base.AnimIn_RotationUpdate)
			.OnComplete<Tweener>(base.AnimIn_RotationComplete)
			.SetUpdate<Tweener>(UpdateType.Normal, true);
	}

	public override void Anim_In_RotateComplete()
	{
	}

	public override void Anim_In_Scale()
	{
		// Same pattern, driving m_ScaleVariable with the scale-in settings.
		float duration = base.m_ScaleIn.Time / GUIAnimSystem.Instance.m_GUISpeed;
		float delay = base.m_ScaleIn.Delay / GUIAnimSystem.Instance.m_GUISpeed;
		base.m_ScaleVariable = 0f;
		DOTween.To((float x) => {
            base.m_ScaleVariable = x;
        }, 0f, 1f, duration).SetDelay<Tweener>(delay).SetEase<Tweener>(DOTweenEaseType(base.m_ScaleIn.EaseType))
			.OnUpdate<Tweener>(base.AnimIn_ScaleUpdate)
			.OnComplete<Tweener>(base.AnimIn_ScaleComplete)
			.SetUpdate<Tweener>(UpdateType.Normal, true);
	}

	public override void Anim_In_ScaleComplete()
	{
	}

	public override void Anim_In_Fade()
	{
		// Same pattern, driving m_FadeVariable with the fade-in settings.
		float duration = base.m_FadeIn.Time / GUIAnimSystem.Instance.m_GUISpeed;
		float delay = base.m_FadeIn.Delay / GUIAnimSystem.Instance.m_GUISpeed;
		base.m_FadeVariable = 0f;
		DOTween.To((float x) => {
            base.m_FadeVariable = x;
        }, 0f, 1f, duration).SetDelay<Tweener>(delay).SetEase<Tweener>(DOTweenEaseType(base.m_FadeIn.EaseType))
			.OnUpdate<Tweener>(base.AnimIn_FadeUpdate)
			.OnComplete<Tweener>(base.AnimIn_FadeComplete)
			.SetUpdate<Tweener>(UpdateType.Normal, true);
	}

	public override void Anim_In_FadeComplete()
	{
	}

	/// <summary>
	/// Empty override; nothing extra runs here when the in animations finish.
	/// </summary>
	public override void Anim_In_AllComplete()
	{
	}

	/// <summary>
	/// Out animations also tween progress from 0 to 1; how that progress becomes outgoing motion is
	/// left to the base AnimOut_ callbacks and the Out settings.
	/// </summary>
	public override void Anim_Out_Move()
	{
		float duration = base.m_MoveOut.Time / GUIAnimSystem.Instance.m_GUISpeed;
		float delay = base.m_MoveOut.Delay / GUIAnimSystem.Instance.m_GUISpeed;
		base.m_MoveVariable = 0f;
		DOTween.To((float x) => {
            base.m_MoveVariable = x;
        }, 0f, 1f, duration).SetDelay<Tweener>(delay).SetEase<Tweener>(DOTweenEaseType(base.m_MoveOut.EaseType))
			.OnUpdate<Tweener>(base.AnimOut_MoveUpdate)
			.OnComplete<Tweener>(base.AnimOut_MoveComplete)
			.SetUpdate<Tweener>(UpdateType.Normal, true);
	}

	public override void Anim_Out_MoveComplete()
	{
	}

	public override void Anim_Out_Rotate()
	{
		float duration = base.m_RotationOut.Time / GUIAnimSystem.Instance.m_GUISpeed;
		float delay = base.m_RotationOut.Delay / GUIAnimSystem.Instance.m_GUISpeed;
		base.m_RotationVariable = 0f;
		DOTween.To((float x) => {
            base.m_RotationVariable = x;
        }, 0f, 1f, duration).SetDelay<Tweener>(delay).SetEase<Tweener>(DOTweenEaseType(base.m_RotationOut.EaseType))
			.OnUpdate<Tweener>(base.AnimOut_RotationUpdate)
			.OnComplete<Tweener>(base.AnimOut_RotationComplete)
			.SetUpdate<Tweener>(UpdateType.Normal, true);
	}

	public override void Anim_Out_RotateComplete()
	{
	}

	public override void Anim_Out_Scale()
	{
		float duration = base.m_ScaleOut.Time / GUIAnimSystem.Instance.m_GUISpeed;
		float delay = base.m_ScaleOut.Delay / GUIAnimSystem.Instance.m_GUISpeed;
		base.m_ScaleVariable = 0f;
		DOTween.To((float x) => {
            base.m_ScaleVariable = x;
        }, 0f, 1f, duration).SetDelay<Tweener>(delay).SetEase<Tweener>(DOTweenEaseType(base.m_ScaleOut.EaseType))
			.OnUpdate<Tweener>(base.AnimOut_ScaleUpdate)
			.OnComplete<Tweener>(base.AnimOut_ScaleComplete)
			.SetUpdate<Tweener>(UpdateType.Normal, true);
	}

	public override void Anim_Out_ScaleComplete()
	{
	}

	public override void Anim_Out_Fade()
	{
		float duration = base.m_FadeOut.Time / GUIAnimSystem.Instance.m_GUISpeed;
		float delay = base.m_FadeOut.Delay / GUIAnimSystem.Instance.m_GUISpeed;
		base.m_FadeVariable = 0f;
		DOTween.To((float x) => {
            base.m_FadeVariable = x;
        }, 0f, 1f, duration).SetDelay<Tweener>(delay).SetEase<Tweener>(DOTweenEaseType(base.m_FadeOut.EaseType))
			.OnUpdate<Tweener>(base.AnimOut_FadeUpdate)
			.OnComplete<Tweener>(base.AnimOut_FadeComplete)
			.SetUpdate<Tweener>(UpdateType.Normal, true);
	}

	public override void Anim_Out_FadeComplete()
	{
	}

	public override void Anim_Out_AllComplete()
	{
	}

	/// <summary>
	/// Here the delay arrives as an argument rather than from the settings, and is scaled by the
	/// GUI speed like the duration.
	/// </summary>
	public override void Anim_Idle_RotationLoop(float delay)
	{
		float duration = base.m_RotationLoop.Time / GUIAnimSystem.Instance.m_GUISpeed;
		delay /= GUIAnimSystem.Instance.m_GUISpeed;
		base.m_RotationVariable = 0f;
		// Normal restarts each cycle (0→1, 0→1), while Rewind uses Yoyo and runs 0→1→0. Any other
		// type starts no tween and leaves m_DOTweenRotationLoop unchanged.
		if (base.m_RotationLoop.m_RotationType == GUIAnim.eLoopRotationType.Normal)
		{
			// With loops set to -1 the tween repeats forever, until Anim_Idle_StopRotationLoop
			// kills it.
			m_DOTweenRotationLoop = DOTween.To((float x) => {
                base.m_RotationVariable = x;
            }, 0f, 1f, duration).SetDelay<Tweener>(delay).SetEase<Tweener>(DOTweenEaseType(base.m_RotationLoop.EaseType))
				.SetLoops<Tweener>(-1, LoopType.Restart)
				.OnUpdate<Tweener>(base.RotationLoopUpdate)
				.OnComplete<Tweener>(base.RotationLoopComplete)
				.SetUpdate<Tweener>(UpdateType.Normal, true);
		}
		else if (base.m_RotationLoop.m_RotationType == GUIAnim.eLoopRotationType.Rewind)
		{
			m_DOTweenRotationLoop = DOTween.To((float x) => {
                base.m_RotationVariable = x;
            }, 0f, 1f, duration).SetDelay<Tweener>(delay).SetEase<Tweener>(DOTweenEaseType(base.m_RotationLoop.EaseType))
				.SetLoops<Tweener>(-1, LoopType.Yoyo)
				.OnUpdate<Tweener>(base.RotationLoopUpdate)
				.OnComplete<Tweener>(base.RotationLoopComplete)
				.SetUpdate<Tweener>(UpdateType.Normal, true);
		}
	}

	public override void Anim_Idle_StopRotationLoop()
	{
		if (m_DOTweenRotationLoop != null)
		{
			// Kill(false) stops the tween without jumping to its end, so the progress field keeps
			// its last value; clearing the field turns a repeated stop call into a no-op.
			TweenExtensions.Kill(m_DOTweenRotationLoop, false);
			m_DOTweenRotationLoop = null;
		}
	}

	/// <summary>
	/// The scale loop always uses Yoyo, so its progress swings 0→1→0 repeatedly until
	/// Anim_Idle_StopScaleLoop kills it.
	/// </summary>
	public override void Anim_Idle_ScaleLoop(float delay)
	{
		float duration = base.m_ScaleLoop.Time / GUIAnimSystem.Instance.m_GUISpeed;
		delay /= GUIAnimSystem.Instance.m_GUISpeed;
		base.m_ScaleVariable = 0f;
		m_DOTweenScaleLoop = DOTween.To((float x) => {
            base.m_ScaleVariable = x;
        }, 0f, 1f, duration).SetDelay<Tweener>(delay).SetEase<Tweener>(DOTweenEaseType(base.m_ScaleLoop.EaseType))
			.SetLoops<Tweener>(-1, LoopType.Yoyo)
			.OnUpdate<Tweener>(base.ScaleLoopUpdate)
			.OnComplete<Tweener>(base.ScaleLoopComplete)
			.SetUpdate<Tweener>(UpdateType.Normal, true);
	}

	public override void Anim_Idle_StopScaleLoop()
	{
		if (m_DOTweenScaleLoop != null)
		{
			TweenExtensions.Kill(m_DOTweenScaleLoop, false);
			m_DOTweenScaleLoop = null;
		}
	}

	/// <summary>
	/// Same as the scale loop but on m_FadeVariable, always Yoyo, stored for
	/// Anim_Idle_StopFadeLoop.
	/// </summary>
	public override void Anim_Idle_FadeLoop(float delay)
	{
		float duration = base.m_FadeLoop.Time / GUIAnimSystem.Instance.m_GUISpeed;
		delay /= GUIAnimSystem.Instance.m_GUISpeed;
		base.m_FadeVariable = 0f;
		m_DOTweenFadeLoop = DOTween.To((float x) => {
            base.m_FadeVariable = x;
        }, 0f, 1f, duration).SetDelay<Tweener>(delay).SetEase<Tweener>(DOTweenEaseType(base.m_FadeLoop.EaseType))
			.SetLoops<Tweener>(-1, LoopType.Yoyo)
			.OnUpdate<Tweener>(base.FadeLoopUpdate)
			.OnComplete<Tweener>(base.FadeLoopComplete)
			.SetUpdate<Tweener>(UpdateType.Normal, true);
	}

	public override void Anim_Idle_StopFadeLoop()
	{
		if (m_DOTweenFadeLoop != null)
		{
			// Kills without completing and clears the handle, as in the other stop methods.
			TweenExtensions.Kill(m_DOTweenFadeLoop, false);
			m_DOTweenFadeLoop = null;
		}
	}

	/// <summary>
	/// Maps each GUIAnim ease name to the DOTween Ease with the same curve; linear and any value
	/// without a case, including out-of-range casts, give Ease.Linear.
	/// </summary>
	public Ease DOTweenEaseType(GUIAnim.eEaseType easeType)
	{
		Ease result = Ease.Linear;
		switch (easeType)
		{
			case GUIAnim.eEaseType.easeInQuad:
				result = Ease.InQuad;
				break;
			case GUIAnim.eEaseType.easeOutQuad:
				result = Ease.OutQuad;
				break;
			case GUIAnim.eEaseType.easeInOutQuad:
				result = Ease.InOutQuad;
				break;
			case GUIAnim.eEaseType.easeInCubic:
				result = Ease.InCubic;
				break;
			case GUIAnim.eEaseType.easeOutCubic:
				result = Ease.OutCubic;
				break;
			case GUIAnim.eEaseType.easeInOutCubic:
				result = Ease.InOutCubic;
				break;
			case GUIAnim.eEaseType.easeInQuart:
				result = Ease.InQuart;
				break;
			case GUIAnim.eEaseType.easeOutQuart:
				result = Ease.OutQuart;
				break;
			case GUIAnim.eEaseType.easeInOutQuart:
				result = Ease.InOutQuart;
				break;
			case GUIAnim.eEaseType.easeInQuint:
				result = Ease.InQuint;
				break;
			case GUIAnim.eEaseType.easeOutQuint:
				result = Ease.OutQuint;
				break;
			case GUIAnim.eEaseType.easeInOutQuint:
				result = Ease.InOutQuint;
				break;
			case GUIAnim.eEaseType.easeInSine:
				result = Ease.InSine;
				break;
			case GUIAnim.eEaseType.easeOutSine:
				result = Ease.OutSine;
				break;
			case GUIAnim.eEaseType.easeInOutSine:
				result = Ease.InOutSine;
				break;
			case GUIAnim.eEaseType.easeInExpo:
				result = Ease.InExpo;
				break;
			case GUIAnim.eEaseType.easeOutExpo:
				result = Ease.OutExpo;
				break;
			case GUIAnim.eEaseType.easeInOutExpo:
				result = Ease.InOutExpo;
				break;
			case GUIAnim.eEaseType.easeInCirc:
				result = Ease.InCirc;
				break;
			case GUIAnim.eEaseType.easeOutCirc:
				result = Ease.OutCirc;
				break;
			case GUIAnim.eEaseType.easeInOutCirc:
				result = Ease.InOutCirc;
				break;
			case GUIAnim.eEaseType.linear:
				result = Ease.Linear;
				break;
			case GUIAnim.eEaseType.easeInBounce:
				result = Ease.InBounce;
				break;
			case GUIAnim.eEaseType.easeOutBounce:
				result = Ease.OutBounce;
				break;
			case GUIAnim.eEaseType.easeInOutBounce:
				result = Ease.InOutBounce;
				break;
			case GUIAnim.eEaseType.easeInBack:
				result = Ease.InBack;
				break;
			case GUIAnim.eEaseType.easeOutBack:
				result = Ease.OutBack;
				break;
			case GUIAnim.eEaseType.easeInOutBack:
				result = Ease.InOutBack;
				break;
			case GUIAnim.eEaseType.easeInElastic:
				result = Ease.InElastic;
				break;
			case GUIAnim.eEaseType.easeOutElastic:
				result = Ease.OutElastic;
				break;
			case GUIAnim.eEaseType.easeInOutElastic:
				result = Ease.InOutElastic;
				break;
			default:
				result = Ease.Linear;
				break;
		}
		return result;
	}
}
