/*
 * Sets isActive on every listed RotateBehaviour to the activates value once both characters are
 * inside this trigger together. A latch then stops repeat writes until either character leaves,
 * which clears the latch.
 */
using UnityEngine;

public class ActivationBehaviour : MonoBehaviour {

	public RotateBehaviour[] scripts;

	public bool activates;

	bool maleIn;
	bool femaleIn;
	bool hasBeenActivated;

	// Update is called once per frame
	void Update () {
		if (maleIn == true && femaleIn == true && hasBeenActivated == false)
		{
			if (scripts.Length != 0)
			{
				for (var s = 0; s < scripts.Length; s++)
				{
					scripts[s].isActive = activates;
				}
				
				// The latch is only set when the array is non-empty, so an empty array keeps
				// retrying each frame.
				hasBeenActivated = true;
			}
		}
	}

	void OnTriggerStay2D(Collider2D other)
	{
		if (hasBeenActivated == false)
		{
			if (other.gameObject.name == "Female Character")
			{
				femaleIn = true;
			}
			if (other.gameObject.name == "Male Character")
			{
				maleIn = true;
			}
		}	
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if (other.gameObject.name == "Female Character")
		{
			femaleIn = false;
			hasBeenActivated = false;
		}
		if (other.gameObject.name == "Male Character")
		{
			maleIn = false;
			hasBeenActivated = false;
		}
	}
}
