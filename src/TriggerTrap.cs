/*
 * Holds a block weightless until a Player enters the trigger, then on the next physics step gives
 * it finalGravityScale once. Later entries set isActive but never drop the block again.
 */
using UnityEngine;

using TMPro;

public class TriggerTrap : MonoBehaviour
{
	public Rigidbody2D block;

	public bool isActive = false;

	bool neverActivateAgain = false;

	public float finalGravityScale = 500;
	
	void Awake ()
	{
		if (block != null)
		{
			block.gravityScale = 0;
		}
	}

	void FixedUpdate ()
	{
		if (isActive == true)
		{
			if (neverActivateAgain == false)
			{
				block.gravityScale = finalGravityScale;
				neverActivateAgain = true;
				isActive = false;
			}

		}
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.tag == "Player") {

			isActive = true;
		}
	}
}
