/*
 * Places the board camera for the current level's grid size and animates it. Start picks a 3x3,
 * 4x4 or 5x5 pose from the tile count, then either snaps to it or plays a timed intro tween. Once
 * game state's TheyMet is set, Update waits a short delay. It then either sets ShowWin directly or
 * runs a close-up path towards TileManager.nino, whose completion sets the same flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraManager : MonoBehaviour {

    public GameObject board3x3;
    public GameObject board4x4;

    public float lookDistance = 10f, minDistance = 7f;
    public float moveTime = 5f;

    public float lookSpeed = 1f;

    private float delay = 1f;

    bool flag = false;

    Vector3 position3x3 = new Vector3(7.6f, 12.5f, -6.8f),
            position4x4 = new Vector3(7.8f, 12.5f, -7f),
            position5x5 = new Vector3(8.7f, 12.5f, -7.8f),
            camOrgPos;

    Vector3 finalRot = new Vector3(48f, -45f, 0f);

    Vector3 positionTo;
    float fovTo;
    float finalFOV4x4 = 18f;
    float finalFOV3x3 = 16f;
    float finalFOV5x5 = 18.5f;

    float animDelay = 2f;

    Vector3 velocity = Vector3.zero;
    void Start(){

        // Counts 9 to 15 use the 3x3 pose and 16 to 24 the 4x4 pose. Anything else, including
        // fewer than 9, uses the 5x5 pose: for example, 16 tiles gives position4x4 with FOV 18.
        if (GameManager.State.Levels [GameManager.State.CurrentLevelID].Tiles.Count >= 9 && GameManager.State.Levels [GameManager.State.CurrentLevelID].Tiles.Count < 16) {
			camOrgPos = position3x3;

			board3x3.SetActive (true);
			board4x4.SetActive (true);

			// A set flag means the intro has already played, so the camera snaps to its pose.
			// Otherwise the intro starts after animDelay seconds.
			if (GameManager.State.CameraAnimation) { 
				transform.localPosition = position3x3;
				transform.localEulerAngles = finalRot;
				GetComponent <Camera>().fieldOfView = finalFOV3x3;
			} else {
				positionTo = position3x3;
				fovTo = finalFOV3x3;
				Invoke ("CameraIntroAnim", animDelay);
			}

		} else if (GameManager.State.Levels [GameManager.State.CurrentLevelID].Tiles.Count >= 16 && GameManager.State.Levels [GameManager.State.CurrentLevelID].Tiles.Count < 25) {
			camOrgPos = position4x4;

			board3x3.SetActive (false);
			board4x4.SetActive (true);
			if (GameManager.State.CameraAnimation)
            { 
                transform.localPosition = position4x4;
				transform.localEulerAngles = finalRot;
				GetComponent <Camera>().fieldOfView = finalFOV4x4;
			} else {
				positionTo = position4x4;
				fovTo = finalFOV4x4;
				Invoke ("CameraIntroAnim", animDelay);
			}

		} else {
			camOrgPos = position5x5;

			board3x3.SetActive (false);
			board4x4.SetActive (false);
			if (GameManager.State.CameraAnimation)
            {
			   
                
                transform.localPosition = position5x5;
				transform.localEulerAngles = finalRot;
				GetComponent <Camera>().fieldOfView = finalFOV5x5;

			} else {
				positionTo = position5x5;
				fovTo = finalFOV5x5;
				Invoke ("CameraIntroAnim", animDelay);
			}
		}
    }
	void Update(){


        if (Input.GetKeyDown(KeyCode.A))
        {
            GetComponent<Animator>().SetTrigger("valod");
        }

        if (GameManager.State.TheyMet){

            // The delay counts down one second of frame time before any check runs.
            if (delay > 0)
            {
                delay -= Time.deltaTime;
                return;
            }

            // Within minDistance the win flag is set at once, and the close-up never runs.
            float dist = Vector3.Distance(TileManager.nino.position, transform.position);
            if (dist <= minDistance){
                GameManager.State.ShowWin = true;
                return;
            }

            // This branch runs every frame while TheyMet holds, so flag limits CameraAnim to a
            // single start.
            if (!flag){
                CameraAnim();
                flag = true;
            }

        }
    }

    /// <summary>
    /// iTween calls this by name with each value from the field of view tween in CameraIntroAnim.
    /// </summary>
    void OnUpdate(float fov)
    {
        GetComponent <Camera>().fieldOfView = fov;
    }

    /// <summary>
    /// Sets the played flag first, so Start snaps on later loads. Position and rotation tween over
    /// 2 seconds, and the field of view goes from 11 to the target in 1.5 seconds.
    /// </summary>
    void CameraIntroAnim()
    {
        GameManager.State.CameraAnimation = true;
        Hashtable ht = new Hashtable();
        ht["position"] = positionTo;
        ht["movetopath"] = false;
        ht["easetype"] = "linear";
        ht["islocal"] = true;
        ht["time"] = 2f;
        iTween.MoveTo(gameObject, ht);

        Hashtable ht2 = new Hashtable();
        ht2["rotation"] = finalRot;
        ht2["easetype"] = "linear";
        ht2["time"] = 2f;
        iTween.RotateTo(gameObject, ht2);

        Hashtable hs = new Hashtable();
        hs["from"] = 11;
        hs["to"] = fovTo;
        hs["time"] = 1.5f;
        hs["onupdate"] = "OnUpdate";
        iTween.ValueTo(gameObject, hs);
    }

    IEnumerator CameraPan()
    {
        yield return new WaitForSeconds(3f);
        Debug.Log(position4x4);
    }
    void CameraAnim(){
        AudioManager.Play2D("CloseUp");
        // The camera's offset from its layout base shifts the first waypoint by the same amount.
        Vector3 orgToNew = transform.localPosition - camOrgPos;
        // The second waypoint works out to x = 4 + nino.x, height 4.2 and z = nino.z - 4.2. With
        // nino at x 1, z 2, it is (5, 4.2, -2.2).
        float rX = 3.5f - TileManager.nino.position.x,
              rZ = 0.2f - TileManager.nino.position.z;
        Hashtable hash = new Hashtable();
        hash["path"] = new Vector3[] {
            new Vector3(10.5f, 12f, -7f) + orgToNew,
            new Vector3(7.5f - rX, 4.2f, -4f - rZ)
        };
        hash["time"] = moveTime;
        hash["oncomplete"] = "SetShowWin";
        iTween.MoveTo(gameObject, hash);

        Hashtable hash2 = new Hashtable();
        hash2["x"] = 35;
        hash2["time"] = moveTime;
        iTween.RotateTo(gameObject, hash2);
    }

    void SetShowWin(){
        GameManager.State.ShowWin  = true;
    }

}
