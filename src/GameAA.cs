/*
 * Holds the game's whole changeable state as one serializable object: lists of islands, stages,
 * levels and level properties, per-play flags and counters, totals, and settings. Every field is
 * private and marked SerializeField, so Unity's serializer reads and writes the fields themselves,
 * not the properties. GameManager keeps one shared instance, and other code such as GameReset and
 * CBIManager reads and changes it through GameManager.State. The properties are plain
 * pass-throughs with no checks, so any range or consistency rule is up to the callers.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Game AA.
/// </summary>
[Serializable]
public class GameAA
{
	/// <summary>
	/// Has no initializer, so on a new instance this is null until it is assigned or deserialized;
	/// GameReset indexes Islands[0], which fails on a null or empty list.
	/// </summary>
	[SerializeField]
	private List<Island> islands;
	
	/// <summary>
	/// Same as islands: null on a new instance, and GameReset needs at least one element here.
	/// </summary>
	[SerializeField]
	private List<Stage> stages;
	
	/// <summary>
	/// Starts as an empty list rather than null, so callers can add to or search it before any data
	/// is loaded.
	/// </summary>
	[SerializeField]
	private List<Level> levels = new List<Level> ();
	
	/// <summary>
	/// Entries are found by name: CBIManager runs FindIndex on Name and then reads LevelComplete,
	/// and GameReset clears this list in place.
	/// </summary>
	[SerializeField]
	private List<LevelProps> levelProps = new List<LevelProps> ();

	[SerializeField]
	private bool isGameOver;
	
	[SerializeField]
	private bool isPathComplete;
	
	[SerializeField]
	private bool theyCanMove;
	
	[SerializeField]
	private bool theyMet;
	
	[SerializeField]
	private bool showWin;
	
	[SerializeField]
	private bool isHintMode;

	[SerializeField]
	private bool isStarMode;
	
	/// <summary>
	/// Plain counters with no bounds; nothing here keeps them non-negative or matches them to the
	/// lists.
	/// </summary>
	[SerializeField]
	private int currentLevelStars;
	
	[SerializeField]
	private int totalStars;
	
	[SerializeField]
	private int totalMedals;
	
	[SerializeField]
	private int totalLevels;
	
	[SerializeField]
	private int availableHints;
	
	[SerializeField]
	private int currentIslandID;
	
	[SerializeField]
	private int currentStageID;
	
	[SerializeField]
	private int currentLevelID;
	
	[SerializeField]
	private int currentLevelPropsID;
	
	/// <summary>
	/// Empty rather than null, so string calls on a new state do not throw.
	/// </summary>
	[SerializeField]
	private string currentLevelName = string.Empty;
	
	[SerializeField]
	private int hints;

	[SerializeField]
	private int gameRestarts;

	[SerializeField]
	private int moves;
	
	[SerializeField]
	private float playedTime;
	
	[SerializeField]
	private float timeLimit;

    /// <summary>
    /// Stored as a raw long; this class applies no unit or conversion.
    /// </summary>
    [SerializeField]
    private long lastTimeFacebook;

    [SerializeField]
    private long lastTimeVideo;

    [SerializeField]
    private string language;

    /// <summary>
    /// A new instance starts paused.
    /// </summary>
    [SerializeField]
    private bool isPaused = true;

	/// <summary>
	/// This and the next three flags start true on a new instance.
	/// </summary>
	[SerializeField]
	private bool genuine = true;

	[SerializeField]
	private bool sfxOnOff = true;

	[SerializeField]
	private bool shadowOnOff = true;

	/// <summary>
	/// Defaults to false, unlike shadowOnOff just above.
	/// </summary>
	[SerializeField]
	private bool supportsShadow;
	/// <summary>
	/// Defaults to false; CBIManager requests and shows interstitials only while this is false.
	/// </summary>
	[SerializeField]
	private bool adFree;

	[SerializeField]
	private int rateTime;

	[SerializeField]
	private bool showGPS = true;

	/// <summary>
	/// Kept as a string and empty by default; nothing here parses it.
	/// </summary>
	[SerializeField]
	private string spendProbability = string.Empty;

	[SerializeField]
	private bool cameraAnimation;

	[SerializeField]
	private int lastRewardedDay;
    
    /// <summary>
    /// Empty rather than null by default, like the other string fields.
    /// </summary>
    [SerializeField]
    private string lastRewardedTime = string.Empty;
    
    [SerializeField]
    private bool goToTheShop;
    
    /// <summary>
    /// Returns the stored list itself, so a caller's changes to it change this state; the setter
    /// swaps the reference and accepts null.
    /// </summary>
    public List<Island> Islands {
		get {
			return islands;
		}
		set {
			islands = value;
		}
	}
	public List<Stage> Stages {
		get {
			return stages;
		}
		set {
			stages = value;
		}
	}
	public bool IsGameOver {
		get {
			return isGameOver;
		}
		set {
			isGameOver = value;
		}
	}
	public bool IsPathComplete {
		get {
			return isPathComplete;
		}
		set {
			isPathComplete = value;
		}
	}
	public bool TheyCanMove {
		get {
			return theyCanMove;
		}
		set {
			theyCanMove = value;
		}
	}
	public bool TheyMet {
		get {
			return theyMet;
		}
		set {
			theyMet = value;
		}
	}
	public bool ShowWin {
		get {
			return showWin;
		}
		set {
			showWin = value;
		}
	}
	public bool IsHintMode {
		get {
			return isHintMode;
		}
		set {
			isHintMode = value;
		}
	}
	public bool IsStarMode {
		get {
			return isStarMode;
		}
		set {
			isStarMode = value;
		}
	}
	public int CurrentLevelStars {
		get {
			return currentLevelStars;
		}
		set {
			currentLevelStars = value;
		}
	}
	public int TotalStars {
		get {
			return totalStars;
		}
		set {
			totalStars = value;
		}
	}
	public int TotalMedals {
		get {
			return totalMedals;
		}
		set {
			totalMedals = value;
		}
	}
	public int TotalLevels {
		get {
			return totalLevels;
		}
		set {
			totalLevels = value;
		}
	}
	public int AvailableHints {
		get {
			return availableHints;
		}
		set {
			availableHints = value;
		}
	}
	public List<Level> Levels {
		get {
			return levels;
		}
		set {
			levels = value;
		}
	}
	/// <summary>
	/// Also hands out the live list, which is how GameReset.ResetData empties it and CBIManager
	/// searches it.
	/// </summary>
	public List<LevelProps> LevelProps {
		get {
			return levelProps;
		}
		set {
			levelProps = value;
		}
	}
	public int CurrentIslandID {
		get {
			return currentIslandID;
		}
		set {
			currentIslandID = value;
		}
	}
	public int CurrentStageID {
		get {
			return currentStageID;
		}
		set {
			currentStageID = value;
		}
	}
	public int CurrentLevelID {
		get {
			return currentLevelID;
		}
		set {
			currentLevelID = value;
		}
	}
	public int CurrentLevelPropsID {
		get {
			return currentLevelPropsID;
		}
		set {
			currentLevelPropsID = value;
		}
	}
	public string CurrentLevelName {
		get {
			return currentLevelName;
		}
		set {
			currentLevelName = value;
		}
	}
	public int Hints {
		get {
			return hints;
		}
		set {
			hints = value;
		}
	}
	public int GameRestarts {
		get {
			return gameRestarts;
		}
		set {
			gameRestarts = value;
		}
	}
	public int Moves {
		get {
			return moves;
		}
		set {
			moves = value;
		}
	}
	public float PlayedTime {
		get {
			return playedTime;
		}
		set {
			playedTime = value;
		}
	}
	public float TimeLimit {
		get {
			return timeLimit;
		}
		set {
			timeLimit = value;
		}
	}
    public long LastTimeFacebook {
        get
        {
            return lastTimeFacebook;
        }
        set
        {
            lastTimeFacebook = value;
        }
    }
    public long LastTimeVideo {
        get
        {
            return lastTimeVideo;
        }
        set
        {
            lastTimeVideo = value;
        }
    }
    public string Language {
        get
        {
            return language;
        }
        set
        {
            language = value;
        }
    }
    public bool IsPaused {
		get {
			return isPaused;
		}
		set {
			isPaused = value;
		}
	}
    public bool Genuine
    {
        get
        {
            return genuine;
        }
        set
        {
            genuine = value;
        }
    }
    public bool SfxOnOff
    {
        get
        {
            return sfxOnOff;
        }
        set
        {
            sfxOnOff = value;
        }
    }
    public bool ShadowOnOff
    {
        get
        {
            return shadowOnOff;
        }
        set
        {
            shadowOnOff = value;
        }
    }
    public bool SupportsShadow
    {
        get
        {
            return supportsShadow;
        }
        set
        {
            supportsShadow = value;
        }
    }
    /// <summary>
    /// CBIManager reads this through GameManager.State on every request and show, so a change takes
    /// effect at the next ad check.
    /// </summary>
    public bool AdFree
    {
        get
        {
            return adFree;
        }
        set
        {
            adFree = value;
        }
    }
	public bool ShowGPS
    {
		get
        {
			return showGPS;
		}
		set
        {
			showGPS = value;
		}
	}
	public int RateTime
    {
		get
        {
			return rateTime;
		}
		set
        {
			rateTime = value;
		}
	}
	public string SpendProbability
    {
		get
        {
			return spendProbability;
		}
		set
        {
			spendProbability = value;
		}
	}
	public bool CameraAnimation
    {
		get
        {
			return cameraAnimation;
		}
		set
        {
			cameraAnimation = value;
		}
	}
	public int LastRewardedDay
    {
        get
        {
            return lastRewardedDay;
        }
        set
        {
            lastRewardedDay = value;
        }
    }
    public string LastRewardedTime {
        get {
            return lastRewardedTime;
        }
        set {
            lastRewardedTime = value;
        }
    }
    public bool GoToTheShop
    {
        get
        {
            return goToTheShop;
        }
        set
        {
            goToTheShop = value;
        }
    }
}
