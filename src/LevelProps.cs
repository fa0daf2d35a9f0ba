/*
 * Serializable record of a player's results on one level: stars, the best and last move counts and
 * times, and unlock and completion flags.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelProps
{
	/// <summary>
	/// Starts as an empty string rather than null.
	/// </summary>
	[SerializeField]
	private string name = string.Empty;

	[SerializeField]
	private int stars;

	[SerializeField]
	private int bestMoves;

	/// <summary>
	/// Last and best values are kept in separate fields; nothing in this class compares them.
	/// </summary>
	[SerializeField]
	private int lastMoves;

	[SerializeField]
	private float bestTime;

	[SerializeField]
	private float lastTime;

	[SerializeField]
	private bool levelUnlock;

	[SerializeField]
	private bool levelComplete;

	[SerializeField]
	private bool levelCompleteWithMedal;

	public string Name
	{
		get
		{
			return this.name;
		}
		set
		{
			this.name = value;
		}
	}

	public int Stars
	{
		get
		{
			return this.stars;
		}
		set
		{
			this.stars = value;
		}
	}
	
	public int BestMoves
	{
		get
		{
			return this.bestMoves;
		}
		// Any value is stored as given, so keeping this a best value depends on the code that sets
		// it.
		set
		{
			this.bestMoves = value;
		}
	}

	public int LastMoves
	{
		get
		{
			return this.lastMoves;
		}
		set
		{
			this.lastMoves = value;
		}
	}
	
	public float BestTime
	{
		get
		{
			return this.bestTime;
		}
		set
		{
			this.bestTime = value;
		}
	}

	public float LastTime
	{
		get
		{
			return this.lastTime;
		}
		set
		{
			this.lastTime = value;
		}
	}
	
	/// <summary>
	/// The unlock, complete and medal flags are independent; setting one does not change another.
	/// </summary>
	public bool LevelUnlock
	{
		get
		{
			return this.levelUnlock;
		}
		set
		{
			this.levelUnlock = value;
		}
	}

	public bool LevelComplete
	{
		get
		{
			return this.levelComplete;
		}
		set
		{
			this.levelComplete = value;
		}
	}

	public bool LevelCompleteWithMedal
	{
		get
		{
			return this.levelCompleteWithMedal;
		}
		set
		{
			this.levelCompleteWithMedal = value;
		}
	}

}
