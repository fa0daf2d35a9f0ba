/*
 * Chooses the partner character's animation state each frame, which PlayerAnimatorController reads
 * through PlayerStateToAnimation. After Finish the state is Win. Otherwise it is Idle, and each
 * time a countdown runs out (5 seconds at first, then 3) there is a 25% chance of Idle2. Finish is
 * the target of the "Finish" message that PlayerController sends to the object tagged Nina.
 */
using UnityEngine;
using System.Collections;

public class NinaController : MonoBehaviour
{
	bool isFinish;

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

	float lastIdle2 = 5f;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		lastIdle2 -= Time.deltaTime;
		if (isFinish)
		{
			PlayerStateToAnimation = PlayerStateToAnimation.Win;
		}
		else
		{
			if (lastIdle2 < 0f)
			{
				if (Random.value >= 0.75f)
				{
					PlayerStateToAnimation = PlayerStateToAnimation.Idle2;
				}
				// The countdown restarts whether or not Idle2 was chosen; a failed roll leaves the
				// previous state for that frame.
				lastIdle2 = 3f;
			}
			else
			{
				PlayerStateToAnimation = PlayerStateToAnimation.Idle;
			}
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
		// The character turns half a second after winning.
		Invoke("CheckViewAngle", 0.5f);
		isFinish = true;

		//Audio
		AudioManager.Play2D("NinaWin");
	}
}
