/*
 * Copies the state exposed by NinaController or PlayerController, chosen by type, onto the
 * Animator. Each frame it compares the source's state with actualState. Only on a change does it
 * reset speed and the Speed float, then set the trigger, float or bool for the new state.
 */
using UnityEngine;

public class PlayerAnimatorController : MonoBehaviour
{
	public PlayerType type;

	public Animator animator;

	public PlayerStateToAnimation actualState;
	private PlayerController playerController;
	private NinaController ninaController;

	void Start()
	{
		if(type == PlayerType.Nina) ninaController = GetComponent<NinaController>();
		else playerController = GetComponent<PlayerController>();
	}

	void Update()
	{
		if(type == PlayerType.Nina) NinoAnimation(ninaController.PlayerStateToAnimation);
		else NinoAnimation(playerController.PlayerStateToAnimation);
	}

	private void NinoAnimation(PlayerStateToAnimation state)
	{
		// Returning on an unchanged state means triggers such as Idle2 and Win fire once per
		// change, not every frame.
		if(actualState == state) return;
		switch(state)
		{
			case PlayerStateToAnimation.Idle:
				ResetState();
				break;

			case PlayerStateToAnimation.Idle2:
				ResetState();
				animator.SetTrigger("Idle2");
			break;

			case PlayerStateToAnimation.Run:
				ResetState();
				animator.SetFloat("Speed",1.1f);
			break;

			case PlayerStateToAnimation.Die:
				ResetState();
				// ResetState does not clear the Die bool, so it stays set after later state
				// changes.
				animator.SetBool("Die",true);
				break;

		    case PlayerStateToAnimation.Win:
			ResetState();
			animator.SetTrigger("Win");
			break;
		}


		actualState = state;
	}

	private void ResetState()
	{
		animator.speed = 1;
		animator.SetFloat("Speed",0f);
	}
}
