/*
 * Drives one puzzle tile: each move or undo received through ReceiveMove updates counters that
 * freeze, rotate or assemble the tile through its TileMovement component. After the move, a single
 * path check is scheduled for the parent TileManager's tileSpeed seconds later. On a start tile,
 * that check finds neighbours by raycasting and walks from tile to tile through CheckNext,
 * matching neighbour names against the side each tile opens on. Each tile on the walk adds its
 * position to the parent's Path, and reaching a matching End tile sets
 * GameManager.State.IsPathComplete. Start must run before ResetTile, since ResetTile restores the
 * values Start saves.
 */
using UnityEngine;

public class NextTileManager : MonoBehaviour {

	public TileType type;
	/// <summary>
	/// Copy of type saved in Start and put back by ResetTile.
	/// </summary>
	TileType _type;

	public bool rotable;
	public bool autoRotable;
	public bool assemble;
	/// <summary>
	/// Counts down on each move this tile reacts to; a positive inspector value makes Start set
	/// isToFreeze.
	/// </summary>
	public int toFreezeMoves;

	/// <summary>
	/// Refreshed by UpdateNeighbourTile before every path step; each stays null when no collider
	/// lies within one unit on that side.
	/// </summary>
	public GameObject left;
	public GameObject right;
	public GameObject up;
	public GameObject down;

	public bool isToFreeze;
	/// <summary>
	/// Goes up on moves and down on undos; reaching 2 is the step that calls AssembleTile(true).
	/// </summary>
	public int movesToAssemble;

	int _toFreezeMoves;
/////////////////////////////////
	public void ResetTile() {
		type = _type;
		movesToAssemble = 0;
		// The count is tested before it is restored, so only a tile that actually froze (count at
		// zero) is unfrozen by a restart.
		if (isToFreeze && toFreezeMoves == 0) {
			GetComponent<TileMovement>().UnFreezeTile();
		}
		if (isToFreeze) toFreezeMoves = _toFreezeMoves;
		if (assemble) {
			// With its collider off, the tile is not hit by the raycasts in UpdateNeighbourTile.
			GetComponent<Collider>().enabled = false;
		}
	}
/////////////////////////////////
	void Start () {
		// The designer value is kept as the full count so a restart can put the count back.
		if (toFreezeMoves > 0) {
			isToFreeze = true;
			_toFreezeMoves = toFreezeMoves;
		}
		_type = type;
	}
/////////////////////////////////
	public void ReceiveMove(Transform _tile)
	{
		// A plain move is a forward move, never an undo.
		ReceiveMove(_tile, false);
	}
/////////////////////////////////
	public void ReceiveMove(Transform _tile, bool isUndo)
	{
		// A null _tile counts as a move of this tile. Freezing takes priority, so a tile that both
		// freezes and auto-rotates only counts down.
		if (isToFreeze && (_tile == transform || _tile == null)) {
			if (!isUndo) {
				// Example: with toFreezeMoves 3, the third move brings it to 0 and freezes the
				// tile. An undo then brings it back to 1 and unfreezes it.
				toFreezeMoves--;
				if (toFreezeMoves == 0) {
					GetComponent<TileMovement>().FreezeTile();
				}
			}
			else {
				toFreezeMoves++;
				if (toFreezeMoves == 1) {
					GetComponent<TileMovement>().UnFreezeTile();
				}
			}
		} else if (autoRotable && (_tile == transform || _tile == null)) {
			// Undoing reverses the rotation, except on tiles whose name contains Horizontal or
			// Vertical, which rotate forward again.
			if (isUndo && !gameObject.name.Contains("Horizontal") && !gameObject.name.Contains("Vertical"))
				GetComponent<TileMovement>().UnRotateTile();
			else 
				GetComponent<TileMovement>().RotateTile();
		}
		else if (assemble) {
			// This branch ignores _tile, so every move anywhere changes the count. Example: 0→1
			// calls AssembleTile(false), 1→2 calls AssembleTile(true), and later moves call
			// nothing. An undo from 2 to 1 calls UnAssembleTile.
			if (isUndo) {
				movesToAssemble--;
				if (movesToAssemble < 2) {
					GetComponent<TileMovement>().UnAssembleTile();
				}
			}
			else {
				movesToAssemble++;
				if (movesToAssemble < 2) {
					GetComponent<TileMovement>().AssembleTile(false);
				}
				else if (movesToAssemble == 2) {
					GetComponent<TileMovement>().AssembleTile(true);
				}
			}

		}
		// Cancelling first means a burst of moves triggers only one check, run tileSpeed seconds
		// after the last move.
		CancelInvoke("CheckMath");
		Invoke("CheckMath", transform.GetComponentInParent<TileManager>().tileSpeed);
	}
/////////////////////////////////
	void UpdateNeighbourTile() {
		left = null;
		right = null;
		up = null;
		down = null;
		// Rays of length one along world axes: forward (+Z) counts as up and back as down. A ray
		// that starts inside the tile's own collider does not report that collider.
		RaycastHit hit;
		if (Physics.Raycast(transform.position, Vector3.forward, out hit, 1f)) {
			up = hit.transform.gameObject;
		}
		if (Physics.Raycast(transform.position, Vector3.back, out hit, 1f)) {
			down = hit.transform.gameObject;
		}
		if (Physics.Raycast(transform.position, Vector3.left, out hit, 1f)) {
			left = hit.transform.gameObject;
		}
		if (Physics.Raycast(transform.position, Vector3.right, out hit, 1f)) {
			right = hit.transform.gameObject;
		}
	}
/////////////////////////////////
	void CheckMath()
	{
		// Once a path is complete, later moves no longer re-check it.
		if (GameManager.State.IsPathComplete)
			return;
		
		UpdateNeighbourTile();

		// Only start tiles begin a walk; every other type does nothing here.
		switch (type) {

		case TileType.StartRight:
			if (right) {
				// The right neighbour must open to its left side (Horizontal, UpLeft, DownLeft).
				// Path is cleared and restarted with the start tile's position only when the walk
				// can begin.
				if ((right.name.Contains ("Horizontal") || right.name.Contains ("UpLeft") || right.name.Contains ("DownLeft")) ) {
					transform.GetComponentInParent<TileManager>().Path.Clear();
					transform.GetComponentInParent<TileManager>().Path.Add(transform.position);
					// SendMessage runs CheckNext on the neighbour at once, passing this tile so
					// the neighbour can tell which side it was entered from.
					right.SendMessage ("CheckNext", gameObject);
				}
			}
			break;

		case TileType.StartLeft:
			if (left) {
				if ((left.name.Contains ("Horizontal") || left.name.Contains ("UpRight") || left.name.Contains ("DownRight")) ) {
					transform.GetComponentInParent<TileManager>().Path.Clear();
					transform.GetComponentInParent<TileManager>().Path.Add(transform.position);
					left.SendMessage ("CheckNext", gameObject);
				}
			}
			break;
			
		case TileType.StartUp:
			if (up) {
				if ((up.name.Contains ("Vertical") || up.name.Contains ("DownLeft") || up.name.Contains ("DownRight")) ) {
					transform.GetComponentInParent<TileManager>().Path.Clear();
					transform.GetComponentInParent<TileManager>().Path.Add(transform.position);
					up.SendMessage ("CheckNext", gameObject);
				}
			}
			break;
			
		case TileType.StartDown:
			if (down) {
				if ((down.name.Contains ("Vertical") || down.name.Contains ("UpLeft") || down.name.Contains ("UpRight")) ) {
					transform.GetComponentInParent<TileManager>().Path.Clear();
					transform.GetComponentInParent<TileManager>().Path.Add(transform.position);
					down.SendMessage ("CheckNext", gameObject);
				}
			}
			break;

		}

	}
/////////////////////////////////
	void CheckNext(GameObject prevObj) {

		UpdateNeighbourTile();
		// Each visited tile adds its position before testing its exit, so a dead end leaves a
		// partial path in Path.
		transform.GetComponentInParent<TileManager>().Path.Add(transform.position);
		GameObject goNext;
		int nextDir;

		switch (type) {

		case TileType.UpLeft:
			// The entry side is found by comparing prevObj with the neighbour references. nextDir
			// only records which of this tile's two exits is used; its meaning differs in each
			// case.
			if (prevObj == left) {
				goNext = up;
				nextDir = 1;
			}
			else {
				goNext = left;
				nextDir = 0;
			}
			// No tile at the exit ends the walk with IsPathComplete left false.
			if (!goNext) return;
			// An End tile facing back toward the exit completes the path, and its position is
			// added last.
			if ( (nextDir == 1 && goNext.name.Contains ("EndDown")) || (nextDir == 0 && goNext.name.Contains ("EndRight")) ) {
				transform.GetComponentInParent<TileManager>().Path.Add(goNext.transform.position);
				GameManager.State.IsPathComplete = true;
			}
			else {
				if (nextDir == 1) {
					// Leaving upward, the next tile must open downward.
					if (goNext.name.Contains ("Vertical") || goNext.name.Contains ("DownLeft") || goNext.name.Contains ("DownRight")) {
						goNext.SendMessage ("CheckNext", gameObject);
					}
				}
				else if (nextDir == 0) {
					if (goNext.name.Contains ("Horizontal") || goNext.name.Contains ("DownRight") || goNext.name.Contains ("UpRight")) {
						goNext.SendMessage ("CheckNext", gameObject);
					}
				}
			}
			break;
			
		case TileType.UpRight:
			if (prevObj == right) {
				goNext = up;
				nextDir = 1;
			}
			else {
				goNext = right;
				nextDir = 0;
			}
			// The same pattern as UpLeft, mirrored: entering from right leaves up, otherwise
			// leaves right.
			if (!goNext) return;
			if ( (nextDir == 1 && goNext.name.Contains ("EndDown")) || (nextDir == 0 && goNext.name.Contains ("EndLeft")) ) {
				transform.GetComponentInParent<TileManager>().Path.Add(goNext.transform.position);
				GameManager.State.IsPathComplete = true;
			}
			else {
				if (nextDir == 1) {
					if (goNext.name.Contains ("Vertical") || goNext.name.Contains ("DownLeft") || goNext.name.Contains ("DownRight")) {
						goNext.SendMessage ("CheckNext", gameObject);
					}
				}
				else if (nextDir == 0) {
					if (goNext.name.Contains ("Horizontal") || goNext.name.Contains ("DownLeft") || goNext.name.Contains ("UpLeft")) {
						goNext.SendMessage ("CheckNext", gameObject);
					}
				}
			}
			break;
			
		case TileType.DownRight:
			if (prevObj == down) {
				goNext = right;
				nextDir = 1;
			}
			else {
				goNext = down;
				nextDir = 0;
			}
			// Entering from below leaves right; any other entry leaves downward.
			if (!goNext) return;
			if ( (nextDir == 1 && goNext.name.Contains ("EndLeft")) || (nextDir == 0 && goNext.name.Contains ("EndUp")) ) {
				transform.GetComponentInParent<TileManager>().Path.Add(goNext.transform.position);
				GameManager.State.IsPathComplete = true;
			}
			else {
				if (nextDir == 1) {
					if (goNext.name.Contains ("Horizontal") || goNext.name.Contains ("UpLeft") || goNext.name.Contains ("DownLeft")) {
						goNext.SendMessage ("CheckNext", gameObject);
					}
				}
				else if (nextDir == 0) {
					if (goNext.name.Contains ("Vertical") || goNext.name.Contains ("UpLeft") || goNext.name.Contains ("UpRight")) {
						goNext.SendMessage ("CheckNext", gameObject);
					}
				}
			}
			break;
			
		case TileType.DownLeft:
			if (prevObj == down) {
				goNext = left;
				nextDir = 1;
			}
			else {
				goNext = down;
				nextDir = 0;
			}
			// Entering from below leaves left; any other entry leaves downward.
			if (!goNext) return;
			if ( (nextDir == 1 && goNext.name.Contains ("EndRight")) || (nextDir == 0 && goNext.name.Contains ("EndUp")) ) {
				transform.GetComponentInParent<TileManager>().Path.Add(goNext.transform.position);
				GameManager.State.IsPathComplete = true;
			}
			else {
				if (nextDir == 1) {
					if (goNext.name.Contains ("Horizontal") || goNext.name.Contains ("UpRight") || goNext.name.Contains ("DownRight")) {
						goNext.SendMessage ("CheckNext", gameObject);
					}
				}
				else if (nextDir == 0) {
					if (goNext.name.Contains ("Vertical") || goNext.name.Contains ("UpLeft") || goNext.name.Contains ("UpRight")) {
						goNext.SendMessage ("CheckNext", gameObject);
					}
				}
			}
			break;

			case TileType.Vertical:
			if (prevObj == down) {
				goNext = up;
				nextDir = 1;
			}
			else {
				goNext = down;
				nextDir = 0;
			}
			// Example: entered from down, the walk continues up (nextDir 1) and completes if the
			// tile above is named EndDown.
			if (!goNext) return;
			if ( (nextDir == 1 && goNext.name.Contains ("EndDown")) || (nextDir == 0 && goNext.name.Contains ("EndUp")) ) {
				transform.GetComponentInParent<TileManager>().Path.Add(goNext.transform.position);
				GameManager.State.IsPathComplete = true;
			}
			else {
				if (nextDir == 1) {
					if (goNext.name.Contains ("Vertical") || goNext.name.Contains ("DownLeft") || goNext.name.Contains ("DownRight")) {
						goNext.SendMessage ("CheckNext", gameObject);
					}
				}
				else if (nextDir == 0) {
					if (goNext.name.Contains ("Vertical") || goNext.name.Contains ("UpLeft") || goNext.name.Contains ("UpRight")) {
						goNext.SendMessage ("CheckNext", gameObject);
					}
				}
			}
			break;

			case TileType.Horizontal:
			if (prevObj == left) {
				goNext = right;
				nextDir = 1;
			}
			else {
				goNext = left;
				nextDir = 0;
			}
			// Entered from left, the walk goes right and needs a tile that opens left, or an
			// EndLeft tile to finish.
			if (!goNext) return;
			if ( (nextDir == 1 && goNext.name.Contains ("EndLeft")) || (nextDir == 0 && goNext.name.Contains ("EndRight")) ) {
				transform.GetComponentInParent<TileManager>().Path.Add(goNext.transform.position);
				GameManager.State.IsPathComplete = true;
			}
			else {
				if (nextDir == 1) {
					if (goNext.name.Contains ("Horizontal") || goNext.name.Contains ("UpLeft") || goNext.name.Contains ("DownLeft")) {
						goNext.SendMessage ("CheckNext", gameObject);
					}
				}
				else if (nextDir == 0) {
					if (goNext.name.Contains ("Horizontal") || goNext.name.Contains ("UpRight") || goNext.name.Contains ("DownRight")) {
						goNext.SendMessage ("CheckNext", gameObject);
					}
				}
			}
			break;

		}
	}
/////////////////////////////////
}
