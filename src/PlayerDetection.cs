/*
 * Switches on the parent MovingPlatform once both characters stand in this trigger at the same
 * time. bothCharsIn is never reset, so from then on the platform is turned on and untoggled every
 * frame, even after the characters leave.
 */
using UnityEngine;

public class PlayerDetection : MonoBehaviour 
{

	private MovingPlatform movingPlat;

	private bool maleIn;
	private bool femaleIn;
	private bool bothCharsIn;

	// Use this for initialization
	void Start () 
	{
        if (movingPlat == null)
        {
            movingPlat = GetComponentInParent<MovingPlatform>();
        }
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(maleIn && femaleIn)
		{
			bothCharsIn = true;
		}
		if(bothCharsIn)
		{
			movingPlat.SetIsTurnedOn(true);
			movingPlat.SetIsToggled(false);
		}
	}

	private void OnTriggerStay2D (Collider2D other)
	{
		if (other.name == "Male Character")
		{
			maleIn = true;
		}
		if (other.name == "Female Character")
		{
			femaleIn = true;
		}
	}

	private void OnTriggerExit2D (Collider2D other)
	{
		if (other.name == "Male Character")
		{
			maleIn = false;
		}
		if (other.name == "Female Character")
		{
			femaleIn = false;
		}
	}
}
