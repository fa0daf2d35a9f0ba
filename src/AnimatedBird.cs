/*
 * Turns an object on one axis at a speed picked at random for each instance, can bob it up and
 * down along a sine wave, and plays its child animations at half speed.
 */
using UnityEngine;

public class AnimatedBird : MonoBehaviour
{
	public bool xRotation;
	public bool yRotation;
	public bool zRotation;
	public Vector2 speedRange;
	
	public bool move;
	
	private Transform myTransform;
	private float speed;
	
	private void Awake()
	{
		myTransform = transform;
		// Picked once, so each object keeps the same speed; it sets both the turn rate and the bob
		// frequency.
		speed = Random.Range(speedRange.x, speedRange.y);
	}
	
	// Use this for initialization
	void Start ()
	{
		Animation[] anims = GetComponentsInChildren<Animation>();
		
		foreach(Animation anim in anims) {
			anim["Take 001"].speed = 0.5f;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		// Only the first flag that is set applies, with x checked before y and y before z.
		if (xRotation) {
			myTransform.Rotate(Vector3.right * Time.deltaTime * speed);
		} else if (yRotation) {
			myTransform.Rotate(Vector3.up * Time.deltaTime * speed);
		} else if (zRotation) {
			myTransform.Rotate(Vector3.forward * Time.deltaTime * speed );
		}
		
		if (move) {
			
			float sin = Mathf.Sin(Time.time * speed * 0.1f);
			// Height is set directly to the sine, so the object moves between -1 and 1 whatever
			// its starting y.
			myTransform.position = new Vector3(myTransform.position.x, sin, myTransform.position.z);
		}
	}
}
