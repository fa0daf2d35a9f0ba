// Stand-in for the TouchScript plug-in (multi-touch gestures): only the gestures and members this game
// uses. There is no touch input here; the host raises each gesture through its Raise... method, as the
// touch system would once it recognised the gesture. A gesture only fires while it is enabled and its
// object is active in the hierarchy.
using System;
using UnityEngine;

namespace TouchScript.Gestures
{
	public abstract class Gesture : MonoBehaviour
	{
		protected bool CanRaise()
		{
			return enabled && gameObject.activeInHierarchy;
		}
	}

	// Shared part of the transform gestures: deltas of the last recognised change and its events.
	public abstract class TransformGestureBase : Gesture
	{
		// Like Unity, Instantiate must not copy subscribers: the handlers are not serialized.
		[field: NonSerialized] public event EventHandler<EventArgs> Transformed;
		[field: NonSerialized] public event EventHandler<EventArgs> TransformCompleted;

		public float DeltaRotation { get; protected set; }
		public float DeltaScale { get; protected set; } = 1f;

		protected bool Raise(Vector3 deltaPosition, float deltaRotation, float deltaScale)
		{
			if (!CanRaise()) return false;
			SetDeltaPosition(deltaPosition);
			DeltaRotation = deltaRotation;
			DeltaScale = deltaScale;
			if (Transformed != null) Transformed(this, EventArgs.Empty);
			return true;
		}

		protected virtual void SetDeltaPosition(Vector3 deltaPosition)
		{
		}

		public bool RaiseTransformCompleted()
		{
			if (!CanRaise()) return false;
			if (TransformCompleted != null) TransformCompleted(this, EventArgs.Empty);
			return true;
		}
	}

	public class TransformGesture : TransformGestureBase
	{
		public Vector3 DeltaPosition { get; private set; }

		// The real gesture rotates about its projection plane's normal; the board lies on the XZ plane,
		// so the default axis here is Vector3.up.
		public Vector3 RotationAxis = Vector3.up;

		protected override void SetDeltaPosition(Vector3 deltaPosition)
		{
			DeltaPosition = deltaPosition;
		}

		public bool RaiseTransform(float deltaRotation, Vector3 deltaPosition, float deltaScale = 1f)
		{
			return Raise(deltaPosition, deltaRotation, deltaScale);
		}
	}

	// A transform gesture pinned at the object's pivot: rotation and scale only.
	public class PinnedTransformGesture : TransformGestureBase
	{
		public Vector3 RotationAxis = Vector3.up;

		public bool RaiseTransform(float deltaRotation, float deltaScale = 1f)
		{
			return Raise(Vector3.zero, deltaRotation, deltaScale);
		}
	}

	// Deltas in screen space: DeltaPosition in pixels, DeltaRotation in degrees about the screen normal.
	public class ScreenTransformGesture : TransformGestureBase
	{
		public Vector3 DeltaPosition { get; private set; }

		protected override void SetDeltaPosition(Vector3 deltaPosition)
		{
			DeltaPosition = deltaPosition;
		}

		public bool RaiseTransform(Vector3 deltaPosition, float deltaRotation, float deltaScale = 1f)
		{
			return Raise(deltaPosition, deltaRotation, deltaScale);
		}
	}

	public class FlickGesture : Gesture
	{
		public enum GestureDirection
		{
			Any,
			Horizontal,
			Vertical
		}

		[field: NonSerialized] public event EventHandler<EventArgs> Flicked;

		// Only flicks along this direction are recognised.
		public GestureDirection Direction = GestureDirection.Any;

		public Vector2 ScreenFlickVector { get; private set; }
		public float ScreenFlickTime { get; private set; }

		// Returns false when the flick is not recognised (disabled, inactive or against Direction).
		public bool RaiseFlick(Vector2 screenVector, float time = 0.1f)
		{
			if (!CanRaise()) return false;
			if (Direction == GestureDirection.Horizontal && Mathf.Abs(screenVector.x) < Mathf.Abs(screenVector.y)) return false;
			if (Direction == GestureDirection.Vertical && Mathf.Abs(screenVector.y) < Mathf.Abs(screenVector.x)) return false;
			ScreenFlickVector = screenVector;
			ScreenFlickTime = time;
			if (Flicked != null) Flicked(this, EventArgs.Empty);
			return true;
		}
	}
}
