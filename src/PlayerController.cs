/*
 * Moves the main character along the TileManager path once GameManager.State.TheyCanMove is set,
 * and chooses its animation state for PlayerAnimatorController. One DOTween path is started, with
 * isMoving preventing a restart. While moving, each frame checks the distance to the object tagged
 * Nina; within 0.5 units both characters finish, a heart effect spawns between them and win sounds
 * play. If the path ends first, OnComplete calls Finish instead. Either way isFinish then holds
 * the state on Win and blocks new moves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class PlayerController : MonoBehaviour
{
	 bool isMoving;
	 bool isFinish;
     PlayerAnimatorController controller;
	 GameObject couple;

	[HideInInspector]
	public PlayerStateToAnimation playerStateToAnimation;
	public PlayerStateToAnimation PlayerStateToAnimation
	{
		get
		{
			return playerStateToAnimation;
		}
		set
		{
			playerStateToAnimation = value;
		}
	}

	Vector3 look;
	float lastIdle2 = 5f;

	// Use this for initialization
	void Start()
	{
		controller = GetComponent<PlayerAnimatorController>();
		couple = GameObject.FindWithTag("Nina");
	}

	// Update is called once per frame
	void Update()
	{
		lastIdle2 -= Time.deltaTime;
		if (GameManager.State.TheyCanMove && !isMoving && !isFinish)
		{
			// The Path is copied into a new list before it is turned into the array for the tween.
			var tiles = new List<Vector3>(GameObject.FindWithTag("TileManager").GetComponent<TileManager>().Path);

			// The trip lasts 4 seconds whatever the path length. SetLookAt(0.01f) turns the
			// character toward a point just ahead on the path.
			transform.DOPath(tiles.ToArray(), 4, PathType.Linear, PathMode.Full3D, 10, Color.blue).SetLookAt(0.01f, Vector3.forward)
			.OnComplete(()=> { Finish(); });
			isMoving = true;
			//Audio
			AudioManager.PlayLoop2D("Walk");
		}
		if (isMoving)
		{
			CheckDistance();
			PlayerStateToAnimation = PlayerStateToAnimation.Run;
		}
		else if(isFinish)
		{
			PlayerStateToAnimation = PlayerStateToAnimation.Win;
		}
		else
		{
			// Same idle choice as the partner: a 25% chance of Idle2 each time the countdown runs
			// out, then a 3-second reset.
			if (lastIdle2 < 0f)
			{
				if (Random.value >= 0.75f)
				{
					PlayerStateToAnimation = PlayerStateToAnimation.Idle2;
				}
				lastIdle2 = 3f;
			}
			else
			{
				PlayerStateToAnimation = PlayerStateToAnimation.Idle;
			}
		}

	}

	void CheckDistance()
	{
		if (Vector3.Distance(transform.position, couple.transform.position) <= 0.5f)
		{
			GameManager.State.TheyMet = true;
			couple.SendMessage("Finish", SendMessageOptions.DontRequireReceiver);
			// KillAll stops every running tween, and since a killed tween does not call
			// OnComplete, Finish is skipped on this path.
			DOTween.KillAll();
			isMoving = false;
			isFinish = true;
			Invoke("CheckViewAngle", 0.5f);

            
			// The heart spawns halfway between the two characters and 1 unit above them.
			PoolManager.Pools["FX"].Spawn("FX_Heart", Vector3.Lerp(transform.position, couple.transform.position, 0.5f) + new Vector3(0f,1f,0f), Quaternion.identity);
			//Audio
			AudioManager.Play2D("Magic");
			AudioManager.StopLoop2D();
			AudioManager.Play2D("NinoWin");
		}
	}

	void CheckViewAngle()
	{
		Hashtable hash = new Hashtable();
		hash.Add("time", 1f);
		hash.Add("y", 130);
		iTween.RotateTo(gameObject, hash);
	}

	void Finish()
    {
		Invoke("CheckViewAngle", 0.5f);
		// Clearing isMoving stops the distance checks and switches the animation state to Win on
		// the next frame.
		isMoving = false;
		isFinish = true;
		
		//Audio
		AudioManager.Play2D("NinoWin");
	}
}
