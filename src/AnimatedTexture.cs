/*
 * Scrolls the renderer's main texture offset every frame, either steadily or swinging back and
 * forth.
 */
using UnityEngine;

public class AnimatedTexture : MonoBehaviour
{
	public enum EaseType {
		Lineal,
		Sin
	}

	public EaseType easeType;
	
	public Vector2 offSetSpeed = new Vector2(1, 1);
	private Vector2 offSet;
	
	private void Update ()
	{
		switch (easeType) {
		case EaseType.Lineal:
			offSet -= Time.deltaTime * offSetSpeed;
			break;
			
		case EaseType.Sin:
			// This step is not scaled by deltaTime; its sign follows Time.time, so the offset
			// moves back and forth.
			offSet -= Mathf.Sin (Time.time) * (offSetSpeed * 0.01f);
			break;
		}
		
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offSet);
	}
}
