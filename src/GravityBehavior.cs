/*
 * Turns this zone into an anti-gravity switch for the two player characters. While a character
 * stands in the trigger and pushes its interact axis, OnTriggerStay2D marks it as pressed and
 * raises isOnAntiGravity. Update then calls ChangeGravity every frame, and that character's flip
 * coroutine starts. The pressed and anti-gravity flags are shared with GravityDetectionRange,
 * which clears them through the setters when the flipped character leaves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GravityBehavior : MonoBehaviour
{
   
	public GameObject maleCharacter;
	public GameObject femaleCharacter;
	private Characters male;
	private Characters female;
	public float flipTime = .5f;
	public float gravityForce;

	//Bools for determining if the button is pressed
	public bool malePressed;
	public bool isMaleGravitating;
	public bool isFemaleGravitating;
	public bool femalePressed;
	/// <summary>
	/// Set by the first press and cleared only from outside through SetIsInAntiGravity; while it is
	/// true, a press counts only as a swap between characters.
	/// </summary>
	public bool isOnAntiGravity;


	[SerializeField]
	private Rigidbody2D newMaleRigi;
	[SerializeField]
	private Rigidbody2D newFemaleRigi;




    //Use this for initialization
    private void Start()
    {
		maleCharacter = GameController.gController.male;
		femaleCharacter = GameController.gController.female;
		 male = GameController.gController.maleDM;
		female = GameController.gController.femaleDM;
		if(maleCharacter.GetComponent<Rigidbody2D>() != null)
		{
			newMaleRigi = maleCharacter.GetComponent<Rigidbody2D>();
		}

		if(femaleCharacter.GetComponent<Rigidbody2D>() != null)
		{
			newFemaleRigi = femaleCharacter.GetComponent<Rigidbody2D>();
		}

    }
	//Use this for per frame CPU stuff
	void Update()
	{
		if(isOnAntiGravity){
			ChangeGravity();
		}
		
	}

	//This determines who is in the zone, and if that character pressed interact, change gravity.
	private void OnTriggerStay2D(Collider2D other)
	{
		if(other.name == "Male Character")
		{
			// Any non-zero axis value counts as a press; the isOnAntiGravity guard lets only the
			// first press start a flip.
			if (cInput.GetAxis("MaleInteract") != 0 && !isOnAntiGravity)
			{
				malePressed = true;
				isOnAntiGravity = true;
			}
			// Swap case: the female is flipped and the male presses, so she is sent through
			// RevertFemale and he takes the flip on the next ChangeGravity call.
			if(femalePressed && cInput.GetAxis("MaleInteract") != 0)
			{
				femalePressed = false;
				StartCoroutine("RevertFemale");
				malePressed = true;
			}
		}

		if(other.name == "Female Character")
		{
			if (cInput.GetAxis("FemaleInteract") != 0 && !isOnAntiGravity)
			{
				femalePressed = true;
				isOnAntiGravity = true;
			}
			if(malePressed && cInput.GetAxis("FemaleInteract") != 0)
			{
				malePressed = false;
				StartCoroutine("RevertMale");
				femalePressed = true;
			}
		}
	}
	//Send to the respective functions.
	private void ChangeGravity()
	{
		// This runs every frame while isOnAntiGravity is set, so the isGravitating flags keep each
		// flip coroutine from being restarted.
		if(malePressed)
		{
			if(!isMaleGravitating){
			StartCoroutine("ChangeMaleGravity");
			}
			isMaleGravitating = true;
		}
		if(femalePressed)
		{
			if(!isFemaleGravitating)
			{
			StartCoroutine("ChangeFemaleGravity");
			}

			isFemaleGravitating = true;
		}
	}
	private void PerformAntiGravity(Characters character)
	{
		// Moves the collision probes and the vertical speed to negative y, and sets both
		// gravityScale and the stored prior scale to -100 so the body is pulled upward.
		character.collisionBottomPosition = new Vector2 (0, -25);
		character.collisionRightPosition = new Vector2 (22, -145);
		character.collisionLeftPosition = new Vector2 (-22, -145);
		character.speedVertical = -700;
		character.drag_distanceRange = new Vector2(character.drag_distanceRange.x, -144);
		character.collisionTopPositionOrigin = new Vector2(character.collisionTopPositionOrigin.x,  -250);
		character.body2D.gravityScale = -100;
		character.character_priorGravityScale = -100f;
	}

	private void RevertAntiGravity(Characters character)
	{
		// The prior scale is written first because the body's gravityScale is then copied from it;
		// the top probe origin goes to 90, not back to 250.
		character.collisionBottomPosition = new Vector2(0, 25);
		character.collisionRightPosition = new Vector2(22, 145);
		character.collisionLeftPosition = new Vector2(-22, 145);
		character.speedVertical = 700;
		character.drag_distanceRange = new Vector2(character.drag_distanceRange.x, 144);
		character.collisionTopPositionOrigin = new Vector2(character.collisionTopPositionOrigin.x, 90);
		character.character_priorGravityScale = 100;
		character.body2D.gravityScale = character.character_priorGravityScale;
	}
	//Change male gravity
	IEnumerator ChangeMaleGravity()
	{
		maleCharacter.GetComponent<MaleStateMachine>().isOnAntiGrav = true;
		newMaleRigi.AddForce(new Vector2(0f, gravityForce));
		maleCharacter.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.flipX = true;
		PerformAntiGravity(male);
		
		yield return new WaitForSeconds(flipTime);
		// With this zone's rotation x and y at zero, this is a half turn about z and leaves the
		// character upside down. The revert coroutines write (x, y, 0, 1), which is the identity
		// in the same case. It runs only after flipTime.
		maleCharacter.GetComponent<Transform>().rotation = new Quaternion(gameObject.transform.rotation.x, gameObject.transform.rotation.y, -180, 0);
		StopCoroutine("ChangeMaleGravity");
	}
	//Change Female gravity
	IEnumerator ChangeFemaleGravity()
	{
		femaleCharacter.GetComponent<FemaleStateMachine>().isOnAntiGrav = true;


		newFemaleRigi.AddForce(new Vector2 (0f, gravityForce));
		femaleCharacter.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.flipX = true;
		PerformAntiGravity(female);
		yield return new WaitForSeconds(flipTime);
		femaleCharacter.GetComponent<Transform>().rotation = new Quaternion(gameObject.transform.rotation.x, gameObject.transform.rotation.y, -180, 0);
		StopCoroutine("ChangeFemaleGravity");
	}

	public IEnumerator RevertFemale()
	{
		femaleCharacter.GetComponent<FemaleStateMachine>().isOnAntiGrav = false;
		femaleCharacter.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.flipX = false;
		RevertAntiGravity(female);
		yield return new WaitForSeconds(flipTime);
		femaleCharacter.GetComponent<Transform>().rotation = new Quaternion(gameObject.transform.rotation.x, gameObject.transform.rotation.y, 0, 1);
		// Cleared only after the wait, so ChangeGravity cannot start a new flip for her until her
		// rotation has been restored.
		isFemaleGravitating = false;
		StopCoroutine("RevertFemale");

	}

	public IEnumerator RevertMale()
	{
		maleCharacter.GetComponent<MaleStateMachine>().isOnAntiGrav = false;
		maleCharacter.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.flipX = false;
		RevertAntiGravity(male);
		yield return new WaitForSeconds(flipTime);
		maleCharacter.GetComponent<Transform>().rotation = new Quaternion (gameObject.transform.rotation.x, gameObject.transform.rotation.y, 0, 1);
		isMaleGravitating = false;
		StopCoroutine("RevertMale");
	}


	public bool GetMalePressed(){ return malePressed; }
	public bool GetFemalePressed(){ return femalePressed;}

	public void SetMalePressed(bool newMalePressed){ malePressed = newMalePressed; }
	public void SetFemalePressed(bool newFemalePressed){ femalePressed = newFemalePressed; }
	public void SetIsInAntiGravity(bool newIsOnAnti){ isOnAntiGravity = newIsOnAnti; }
}
