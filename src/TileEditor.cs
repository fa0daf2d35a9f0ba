/*
 * Adds a Level to GameManager.State.Levels at Start, named after this GameObject and holding its
 * inspector-set tiles, hints and targets.
 */
using UnityEngine;
using System.Collections.Generic;

public class TileEditor : MonoBehaviour {

	public int minMoves;
	public float solveTime;
	public bool isStarMode;
	public List<TileData> tiles;
	public List<TileHint> hints;

	void Start () {

		GameManager.State.Levels.Add(new Level {
			Name = gameObject.name,
			Tiles = tiles,
			Hints = hints,
			TargetMoves = minMoves,
			TargetTime = solveTime,
			IsStarMode = isStarMode
		});
		
	}

}
