/*
 * Rotates this object by each ScreenTransformGesture update, turning screen drags and twists into
 * local rotation steps; the handler is attached on enable and removed on disable.
 */
using UnityEngine;
using System;
using TouchScript.Gestures;

public class BoardManager1 : MonoBehaviour {

	private PinnedTransformGesture gesture;

	public ScreenTransformGesture ManipulationGesture;

	/// <summary>
	/// The tiles manager.
	/// </summary>
	private GameObject tilesManager;

	// Use this for initialization
	void Start () {
		tilesManager = GameObject.FindWithTag("TileManager");
	}

	void OnEnable () {
		ManipulationGesture.Transformed += manipulationTransformedHandler;
	}
	
	void OnDisable () {
		ManipulationGesture.Transformed -= manipulationTransformedHandler;
	}
	
	private void manipulationTransformedHandler (object sender, EventArgs e) {
		// A drag becomes degrees as screen fraction times 200: a 540-pixel vertical drag on a
		// 1080-pixel screen gives 100 degrees about X, and a rightward drag turns negatively about
		// Y.
		Quaternion rotation = Quaternion.Euler(
			ManipulationGesture.DeltaPosition.y / Screen.height * 200f,
			- ManipulationGesture.DeltaPosition.x / Screen.width * 200f,
			ManipulationGesture.DeltaRotation);
		transform.localRotation *= rotation;                
	}
}
