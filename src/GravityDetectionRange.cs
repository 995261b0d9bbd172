/*
 * Reverts a flipped character when it leaves this trigger. The GravityBehavior on this object or
 * on a parent runs that character's revert coroutine. Then that character's pressed flag and the
 * zone's anti-gravity flag are cleared, so either character can flip again.
 */
using UnityEngine;

public class GravityDetectionRange : MonoBehaviour 
{
	public GravityBehavior gravityData;

    // Use this for initialization
    void Start()
    {
		gravityData = GetComponentInParent<GravityBehavior>();
    }

    // Update is called once per frame
    void Update()
    {

    }
	private void OnTriggerExit2D (Collider2D other) 
	{
		if(other.name == "Male Character" && gravityData.GetMalePressed())
		{
			gravityData.StartCoroutine("RevertMale");
			gravityData.SetMalePressed(false);
			gravityData.SetIsInAntiGravity(false);
		}

		if (other.name == "Female Character" && gravityData.GetFemalePressed())
		{
			gravityData.StartCoroutine("RevertFemale");
			gravityData.SetFemalePressed(false);
			gravityData.SetIsInAntiGravity(false);
		}
	}
}
