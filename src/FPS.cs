/*
 * Shows the average frame rate on the attached Text and refreshes it every half second.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPS : MonoBehaviour
{
	private float updateInterval = 0.5f;
	private float accum;
	private int frames;
	private float timeleft;
	private Text _text;
	
	// Use this for initialization
	void Start()
	{
		_text = GetComponent<Text> ();
		
		timeleft = updateInterval;
	}
	
	// Update is called once per frame
	void Update()
	{	
		timeleft -= Time.deltaTime;
		// Each frame adds its own rate scaled by timeScale; for example, 30 frames of 1/60 s add
		// up to 1800, which shows as 60.00.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
		
		if (timeleft <= 0.0) {
			_text.text = "FPS - " + (accum / frames).ToString ("f2");
			
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
