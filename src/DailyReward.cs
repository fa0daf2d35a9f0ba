using UnityEngine;
using UnityEngine.UI;
public class DailyReward : MonoBehaviour {
    // Use this for initialization
    public DailyReward()
    {

    }
	void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
