/*
 * Tilts camPivot while a TransformGesture on this object is rotating, then eases it back to zero
 * rotation with iTween once the gesture ends.
 */
using UnityEngine;
using System;
using TouchScript.Gestures;

public class BoardManager : MonoBehaviour {

	private TransformGesture gesture;

	/// <summary>
	/// The Camera object
	/// </summary>
	public Transform camPivot;

	/// <summary>
	/// Needs a TransformGesture on the same object; without one, the subscriptions below throw.
	/// </summary>
	void OnEnable () {
		//Obtenemos el componente transform
		gesture = GetComponent<TransformGesture>();
		//Cargamos sus manejadores de eventos
		gesture.Transformed += transformedHandler;
		gesture.TransformCompleted += completedHandler;
	}
	
	void OnDisable () {
		gesture.Transformed -= transformedHandler;
		gesture.TransformCompleted -= completedHandler;
	}

	private void completedHandler (object sender, EventArgs e) {
		iTween.RotateTo(camPivot.gameObject, Vector3.zero, 1f);
	}

	private void transformedHandler (object sender, EventArgs e) {
		// Each event multiplies in only that frame's delta, so the turns add up in camPivot's
		// local frame until the gesture completes.
		camPivot.localRotation *= Quaternion.AngleAxis(gesture.DeltaRotation, gesture.RotationAxis);
	}
}
