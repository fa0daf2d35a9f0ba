using UnityEngine;

public class GameReset : MonoBehaviour
{

	int initHints = 3;
	
	/// <summary>
	/// Reset the game.
	/// </summary>
	public void ResetData ()
	{
		// Clearing LevelProps also removes the entry that enables interstitials.
		GameManager.State.LevelProps.Clear ();
		GameManager.State.AvailableHints = initHints;
		GameManager.State.TotalStars = 0;
		GameManager.State.TotalMedals = 0;
		GameManager.State.TotalLevels = 0;

		// Stages and Islands each need at least one entry; only the first of each stays unlocked,
		// and no stage stays completed.
		GameManager.State.Stages [0].Unlock = true;
		GameManager.State.Stages [0].Completed = false;
		for (int i = 1; i < GameManager.State.Stages.Count; i++) {
			GameManager.State.Stages [i].Unlock = false;
			GameManager.State.Stages [i].Completed = false;
		}

		GameManager.State.Islands [0].Unlock = true;
		for (int i = 1; i < GameManager.State.Islands.Count; i++) {
			GameManager.State.Islands [i].Unlock = false;
		}
	}
}
