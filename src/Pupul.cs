using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Pupul : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Key A jumps straight back to the world scene.
		if (Input.GetKeyDown(KeyCode.A))
		{
            SceneManager.LoadScene("World");
		}
	}

	    
}
