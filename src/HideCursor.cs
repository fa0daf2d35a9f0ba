/*
 * While K is held the cursor uses cursorTexture, and while L is held it goes back to the default;
 * the object survives scene loads.
 */
using UnityEngine;

public class HideCursor : MonoBehaviour
{
	public Texture2D cursorTexture;
	public CursorMode cursorMode = CursorMode.Auto;
	public Vector2 hotSpot = Vector2.zero;
	
	// Use this for initialization
	void Start ()
	{
		DontDestroyOnLoad (this);
	}
	
	void Update()
	{
		if (Input.GetKey (KeyCode.K)) {
			Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
		}
		
		if (Input.GetKey (KeyCode.L)) {
			Cursor.SetCursor(null, hotSpot, cursorMode);
		}
	}
}
