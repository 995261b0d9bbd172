/*
 * Tracks which character is near or holding an interactable object. Trigger callbacks record
 * whether each named character is in range. LateUpdate turns that into bothWithinRange, releases
 * the object when neither character is near, and restores gravity 100 on an unused Grab object.
 * Grab and DetachOwner are called from outside to take and release the object and to record who
 * holds it.
 */
using UnityEngine;

public class ObjectIdentifier : MonoBehaviour
{ 
	public string identity;	//What type of object is this?
	public bool isBeingUsed;	
	public bool isWithinRange;	
	public bool isTriggering;
	public bool maleIsPressing;
	public bool femaleIsPressing;
	
	Rigidbody2D body2D;

	bool femaleWithingRange;
	bool maleWithingRange;

	public bool bothWithinRange;

	void OnEnable ()
	{
		isTriggering = false;
		isBeingUsed = false;

		if (gameObject.GetComponent<Rigidbody2D>() != null)
		{
			body2D = gameObject.GetComponent<Rigidbody2D>();
		}
	}
	
	void LateUpdate()
	{
		if (femaleWithingRange == false && maleWithingRange == false)
		{
			DetachOwner();
		}
		else if (femaleWithingRange == true && maleWithingRange == true)
		{
			bothWithinRange = true;
		}
		else 
		{
			bothWithinRange = false;
		}

		if (body2D != null)
		{
			if (identity == "Grab")
			{
				if (isBeingUsed == false)
				{
					if (body2D.gravityScale != 100)
						body2D.gravityScale = 100;
				}
			}
			else return;
		}
		else return;
	}

	/// <summary>
	/// sex true means the male. When clearPressing is set, only that character's pressing flag is
	/// cleared.
	/// </summary>
	public void DetachOwner(bool sex = true, bool clearPressing = false)
	{
		isBeingUsed = false;
		isTriggering = false;
		bothWithinRange = false;

		if (clearPressing == true)
		{
			if (sex == true)
			{
				maleIsPressing = false;
			}
			else
			{
				femaleIsPressing = false;
			}
		}
	}

	public void Grab( Rigidbody2D body2D, bool sex)
	{
		// Turns off gravity, rotation and simulation on the passed body and marks the object in
		// use. That flag keeps LateUpdate from resetting this object's gravity.
		body2D.freezeRotation = true;
		body2D.gravityScale = 0;
		body2D.simulated = false;
		
		isBeingUsed = true;

		if (sex == true)
		{
			maleIsPressing = true;
			femaleIsPressing = false;
		}
		else
		{
			femaleIsPressing = true;
			maleIsPressing = false;
		}
	}
		
	void OnTriggerStay2D(Collider2D other)
	{
		if (other.gameObject.name == "Female Character")
		{
			femaleWithingRange = true;
		}
		if (other.gameObject.name == "Male Character")
		{
			maleWithingRange = true;
		}
	}
	
	void OnTriggerExit2D(Collider2D col)
	{
		if (col.gameObject.name == "Female Character")
		{

			femaleWithingRange = false;

		}
		if (col.gameObject.name == "Male Character")
		{
			maleWithingRange = false;
		}
	}
}
