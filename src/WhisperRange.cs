/*
 * Turns the female character's canWhisper on while she overlaps this trigger and off when she
 * leaves. The whole trigger object switches itself off once it touches anything tagged Climbable.
 */
using UnityEngine;

public class WhisperRange : MonoBehaviour {

    //Female class
    public FemaleDataModel female;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    //when the female enters the trigger she can whisper; when the whisper trigger enters a climbable mesh it gets disabled
    private void OnTriggerEnter2D(Collider2D col)
    {
        // Any collider carrying FemaleDataModel counts, but the flag is always written to the
        // assigned female field.
        if (col.GetComponent<FemaleDataModel>())
        {
            female.canWhisper = true;
        }

        if (col.tag == "Climbable")
        {
            // Deactivating the object stops all further trigger callbacks from this range.
            gameObject.SetActive(false);
        }
    }

    //when shes onto of the trigger, she still whispers
    private void OnTriggerStay2D(Collider2D col)
    {
        // Re-asserts the flag every physics step, so it comes back on even if other code cleared
        // it while she stands inside.
        if (col.GetComponent<FemaleDataModel>())
        {
            female.canWhisper = true;
        }
    }
    //when shes not on the trigger she cant whisper
    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.GetComponent<FemaleDataModel>())
        {
            female.canWhisper = false;
        }
    }
}
