/*
 * Thorns that kill a player on touch. An object on the Monkey layer is instead stopped and put
 * back at its stored original local position, and the shared movement models are released.
 */
using UnityEngine;

public class ThornBehavior : MonoBehaviour 
{
	MoveBackToOriginalPosition mBTOP;
	bool didDie;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// didDie makes each switch happen once per change: the collider turns solid while
		// CharacterDeath.isDead holds and goes back to a trigger once it clears.
		if (CharacterDeath.isDead && !didDie)
		{
			GetComponent<Collider2D>().isTrigger = false;
			didDie = true;
		}
		else if (!CharacterDeath.isDead && didDie)
		{
			GetComponent<Collider2D>().isTrigger = true;
			didDie = false;
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Player")
		{
			Debug.Log("Ouch! You ran into some thorns and died.");
			CharacterDeath.CharacterDied(other.gameObject);
			if (other.name == "Male Character")
			{
				GameController.gController.maleDM.isDead = true;

			}
			if (other.name == "Female Character")
			{
				GameController.gController.femaleDM.isDead = true;
			}
		}
		if(other.gameObject.layer == LayerMask.NameToLayer("Monkey"))
		{
			mBTOP = other.GetComponent<MoveBackToOriginalPosition>();
			Debug.Log(mBTOP.originalPosition);
			GameController.gController.femaleDM.isWhisper = false;
			GameController.gController.maleDM.FreezeMovement(false);
			other.gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			other.gameObject.transform.localPosition = new Vector2(mBTOP.originalPosition.x, mBTOP.originalPosition.y);
		}

	}
}
