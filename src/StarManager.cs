using UnityEngine;

public class StarManager : MonoBehaviour
{	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// TileManager.nino and nina must be set before this runs. Either one within 0.51 units
		// takes the star.
		bool pickedNino = Vector3.Distance (this.transform.position, TileManager.nino.position) <= 0.51f;
		bool pickedNina = Vector3.Distance (this.transform.position, TileManager.nina.position) <= 0.51f;

		// did we hit the star?
		if (pickedNino || pickedNina)
        {
			AudioManager.Play2D("Star");
			
			// Counts toward the current level only. The object is destroyed so it cannot count
			// twice.
			GameManager.State.CurrentLevelStars++;
			
			Destroy (this.gameObject);
		}

		this.transform.Rotate (0, Time.deltaTime * 100f, 0);
	}

}
