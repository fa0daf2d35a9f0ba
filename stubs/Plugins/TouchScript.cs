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

	// Shared part of the transform gestures: the rotation of the last recognised change and its events.
	public abstract class TransformGestureBase : Gesture
	{
		// Like Unity, Instantiate must not copy subscribers: the handlers are not serialized.
		[field: NonSerialized] public event EventHandler<EventArgs> Transformed;
		[field: NonSerialized] public event EventHandler<EventArgs> TransformCompleted;

		public float DeltaRotation { get; protected set; }

		protected bool Raise(float deltaRotation)
		{
			if (!CanRaise()) return false;
			DeltaRotation = deltaRotation;
			if (Transformed != null) Transformed(this, EventArgs.Empty);
			return true;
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
		// The real gesture rotates about its projection plane's normal; the board lies on the XZ plane,
		// so the default axis here is Vector3.up.
		public Vector3 RotationAxis = Vector3.up;

		// The game only reads the rotation of this gesture, so the position delta is not kept.
		public bool RaiseTransform(float deltaRotation, Vector3 deltaPosition)
		{
			return Raise(deltaRotation);
		}
	}

	// The game only declares a field of this type.
	public class PinnedTransformGesture : TransformGestureBase
	{
	}

	// Deltas in screen space: DeltaPosition in pixels, DeltaRotation in degrees about the screen normal.
	public class ScreenTransformGesture : TransformGestureBase
	{
		public Vector3 DeltaPosition { get; private set; }

		public bool RaiseTransform(Vector3 deltaPosition, float deltaRotation)
		{
			if (!CanRaise()) return false;
			DeltaPosition = deltaPosition;
			return Raise(deltaRotation);
		}
	}

	public class FlickGesture : Gesture
	{
		[field: NonSerialized] public event EventHandler<EventArgs> Flicked;

		public Vector2 ScreenFlickVector { get; private set; }

		// Returns false when the flick is not recognised (disabled or inactive).
		public bool RaiseFlick(Vector2 screenVector)
		{
			if (!CanRaise()) return false;
			ScreenFlickVector = screenVector;
			if (Flicked != null) Flicked(this, EventArgs.Empty);
			return true;
		}
	}
}
