/*
 * Spins the object a full turn every second, looping, but only while the component is enabled.
 */
using UnityEngine;
using System.Collections;

public class LoadingIcon : MonoBehaviour {

	void Awake() {
		var hash = new Hashtable();

		hash["z"] = 360f;
		hash["time"] = 1f;
		hash["looptype"] = iTween.LoopType.loop;

		iTween.RotateAdd(gameObject, hash);
		// Paused right after it is created, so the spin starts only when OnEnable resumes it.
		iTween.Pause(gameObject);
	}

	void OnEnable() {
		iTween.Resume (gameObject);
	}

	void OnDisable() {
		iTween.Pause (gameObject);
	}
}
