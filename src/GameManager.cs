/*
 * Shares one GameAA, created at startup, through State; assigning State replaces it for every
 * reader.
 */
using UnityEngine;

public static class GameManager {

	#region Properties
	public static GameAA State {
		get {
			return state;
		}
		set {
			state = value;
		}
	}
	#endregion

	private static GameAA state = new GameAA();

}
