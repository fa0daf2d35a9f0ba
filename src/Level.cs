/*
 * Serializable data for one level: its name, tile and hint lists, move and time targets, and a
 * star-mode flag, all read and written through plain properties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Level
{
	[SerializeField]
	private string name = string.Empty;
	
	/// <summary>
	/// Not created here, so a Level made with new returns null from Tiles and Hints until they are
	/// set.
	/// </summary>
	[SerializeField]
	private List<TileData> tiles;

	[SerializeField]
	private List<TileHint> hints;
	
	[SerializeField]
	private int targetMoves;
	
	[SerializeField]
	private float targetTime;
	
	[SerializeField]
	private bool isStarMode;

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
	
	/// <summary>
	/// Returns the stored list itself, so callers who change it change this level's data.
	/// </summary>
	public List<TileData> Tiles
	{
		get
		{
			return this.tiles;
		}
		set
		{
			this.tiles = value;
		}
	}
	
	public List<TileHint> Hints
	{
		get
		{
			return this.hints;
		}
		set
		{
			this.hints = value;
		}
	}
	
	public int TargetMoves
	{
		get
		{
			return this.targetMoves;
		}
		set
		{
			this.targetMoves = value;
		}
	}
	
	public float TargetTime
	{
		get
		{
			return this.targetTime;
		}
		set
		{
			this.targetTime = value;
		}
	}
	
	public bool IsStarMode
	{
		get
		{
			return this.isStarMode;
		}
		set
		{
			this.isStarMode = value;
		}
	}
}
