using UnityEngine;

[RequireComponent(typeof(Characters))]
public class CharacterAnimator : MonoBehaviour
{
	
	Characters character;
	Animator anim;

	// Use this for initialization
	void Start () {
		//anim assigns the component 'Animator' to itself
		anim = GetComponent<Animator>();
		//we assign the 'Characters' component to 'character'
		character = GetComponent<Characters>();
	}
	
	// Update is called once per frame
	void LateUpdate () {

		//anim calls the parameters from the Inspecctor animator tab. These parameters are the attached to different animations
		//anim also assigns the respective values to the variables contained in the 'character' component
		anim.SetBool("OnGround", character.isOnGround);
		anim.SetBool("OnWall", character.isOnWall);
		anim.SetFloat("Horizontal", character.Horizontal);
		//We put the "Abs" at the end in order to substract the "+" and "-"
		//In this way we're just getting the speed not negative speed
		anim.SetFloat("HorizontalAbs", System.Math.Abs(character.Horizontal));
		anim.SetFloat("Vertical", character.Vertical);
		anim.SetFloat("VerticalAbs", System.Math.Abs(character.Vertical));
		anim.SetFloat("VerticalSpeed", character.body2D.velocity.y);
		anim.SetFloat("VerticalSpeedAbs", System.Math.Abs(character.body2D.velocity.y));
		anim.SetFloat("HorizontalSpeed", character.body2D.velocity.x);
		anim.SetFloat("HorizontalSpeedAbs", System.Math.Abs(character.body2D.velocity.x));
		anim.SetFloat("AnyMoveAbs", System.Math.Abs(character.Horizontal) + System.Math.Abs(character.Vertical));
		anim.SetBool("Crouching", character.isCrouching);
		anim.SetBool("Rolling", character.isRolling);
		anim.SetBool("Walking", character.isWalking);
		anim.SetBool("Running", character.isRunning);
		anim.SetBool("Grabbing", character.isGrabbing);
		anim.SetBool("Dragging", character.isDragging);
		anim.SetBool("Climbing", character.isClimbing);
		anim.SetBool("ClimbHorizontal", character.isClimbHorizontal);
	}



}
