using System;
using UnityEngine;
using TouchScript.Gestures;

/// <summary>
/// Tile prefab behaviour: takes the player's flick on the tile and asks TileManager to move it, and
/// turns, freezes and assembles the tile when NextTileManager says so.
/// </summary>
public class TileMovement : MonoBehaviour
{
	private FlickGesture flick;

	void OnEnable()
	{
		flick = GetComponent<FlickGesture>();
		flick.Flicked += flickedHandler;
	}

	void OnDisable()
	{
		flick.Flicked -= flickedHandler;
	}

	/// <summary>
	/// The flick is read against the board's own axes as the camera shows them, so a flick toward the
	/// screen image of the board's +x is Right and toward its +z is Up.
	/// </summary>
	private void flickedHandler(object sender, EventArgs e)
	{
		// A frozen tile no longer moves, as TileManager's runs treat it; while a panel holds the pause
		// it covers the board, so the touch never reaches a tile; once the path is joined the board is done.
		NextTileManager tile = GetComponent<NextTileManager>();
		if (GameManager.State.IsPaused || GameManager.State.IsPathComplete || (tile.isToFreeze && tile.toFreezeMoves <= 0)) return;
		Camera cam = Camera.main;
		Vector3 origin = cam.WorldToScreenPoint(transform.position);
		Vector2 right = (Vector2)(cam.WorldToScreenPoint(transform.position + transform.parent.right) - origin);
		Vector2 up = (Vector2)(cam.WorldToScreenPoint(transform.position + transform.parent.forward) - origin);
		float x = Vector2.Dot(flick.ScreenFlickVector, right.normalized);
		float z = Vector2.Dot(flick.ScreenFlickVector, up.normalized);

		MoveDir dir;
		if (Mathf.Abs(x) >= Mathf.Abs(z))
			dir = x > 0 ? MoveDir.Right : MoveDir.Left;
		else
			dir = z > 0 ? MoveDir.Up : MoveDir.Down;

		GetComponentInParent<TileManager>().Move(transform, dir);
	}

	/// <summary>
	/// A quarter turn clockwise seen from above: UpLeft, UpRight, DownRight, DownLeft, and Vertical to
	/// Horizontal and back. The name follows the type, as TileManager names tiles.
	/// </summary>
	public void RotateTile()
	{
		Turn(90f, 1);
	}

	public void UnRotateTile()
	{
		Turn(-90f, -1);
	}

	private void Turn(float angle, int step)
	{
		NextTileManager tile = GetComponent<NextTileManager>();
		TileType[] corners = { TileType.UpLeft, TileType.UpRight, TileType.DownRight, TileType.DownLeft };
		int index = Array.IndexOf(corners, tile.type);
		if (index >= 0)
			tile.type = corners[(index + step + corners.Length) % corners.Length];
		else if (tile.type == TileType.Vertical)
			tile.type = TileType.Horizontal;
		else if (tile.type == TileType.Horizontal)
			tile.type = TileType.Vertical;

		gameObject.name = tile.type + "Tile";
		transform.Rotate(0f, angle, 0f);
		AudioManager.Play2D("RotateTile");
	}

	public void FreezeTile()
	{
		GetComponent<Animator>().SetBool("Freeze", true);
		AudioManager.Play2D("FreezeTile");
	}

	public void UnFreezeTile()
	{
		GetComponent<Animator>().SetBool("Freeze", false);
		AudioManager.Play2D("FreezeTile");
	}

	/// <summary>
	/// A partial assembly only shows; a complete one turns the collider on, so the path check sees it.
	/// </summary>
	public void AssembleTile(bool complete)
	{
		GetComponent<Animator>().SetInteger("Assemble", complete ? 2 : 1);
		GetComponent<Collider>().enabled = complete;
		AudioManager.Play2D("AssembleTile");
	}

	public void UnAssembleTile()
	{
		GetComponent<Animator>().SetInteger("Assemble", Mathf.Max(0, GetComponent<NextTileManager>().movesToAssemble));
		GetComponent<Collider>().enabled = false;
		AudioManager.Play2D("AssembleTile");
	}
}
