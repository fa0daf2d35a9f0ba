using UnityEngine;

public class HintManager : MonoBehaviour
{	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// TileManager.nino and nina must be set before this runs. Either one within 0.51 units
		// picks up the hint.
		bool pickedNino = Vector3.Distance (this.transform.position, TileManager.nino.position) <= 0.51f;
		bool pickedNina = Vector3.Distance (this.transform.position, TileManager.nina.position) <= 0.51f;
		
		// did we pick up the hint?
		if (pickedNino || pickedNina) {
			AudioManager.Play2D("TakeHint");
			
			GameManager.State.AvailableHints++;
			
			// Destroy takes effect after this frame, so the Rotate below still runs once.
			Destroy (this.gameObject);
		}
		
		this.transform.Rotate (0, Time.deltaTime * 100f, 0);
	}

}
