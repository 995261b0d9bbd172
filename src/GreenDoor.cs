/*
 * Drives a door animation from a lever and a pressure plate. The door opens when the plate is
 * pressed or the lever is down, and closes when the plate is released or the lever is up. Awake
 * resolves the components, and Update reads and writes the Animator's IsOpen flag each frame.
 */
using UnityEngine;

public class GreenDoor : MonoBehaviour
{
    [SerializeField] bool isOpen;
    [SerializeField] GameObject[] ConnectedLevers;
    [SerializeField] GameObject[] ConnectedSwitches;
    Animator Anim;
    LeverTriggerGen2 Lever;
    SwitchContactPlate Switch;

    public bool IsOpen
    {
        get
        {
            return isOpen;
        }

    }

    // Use this for initialization
    void Awake()
    {
        Anim = GetComponent<Animator>();

        if (ConnectedLevers != null)
        {
            for (int i = 0; i < ConnectedLevers.Length; i++)
            {
                // Each pass overwrites Lever, so only the last array entry's lever is followed; an
                // empty array leaves it null, and UpdateDoor then ignores it.
                Lever = ConnectedLevers[i].GetComponent<LeverTriggerGen2>();
            }
        }

        if (ConnectedSwitches != null)
        {
            for (int s = 0; s < ConnectedSwitches.Length; s++)
            {
                // Same as above: only the last plate is kept.
                Switch = ConnectedSwitches[s].GetComponent<SwitchContactPlate>();
            }
             
        }

    }
    
	void Start ()
    {
	}
	
	
	void Update ()
    {
        UpdateDoor();
	}

    void UpdateDoor()
    {
        if (Anim.GetBool("IsOpen"))   // if the Open state is Active then it will check the following to see if the door needs shutting
        {
            if (Switch != null && !Switch.isDepressed)
            {
                Anim.SetBool("IsOpen", false);
            }

            if (Lever != null && Lever.isUp)
            {
                Anim.SetBool("IsOpen", false);
            }
        }


        // Runs after the close checks in the same frame, so with the plate up but the lever down,
        // the door is closed and then reopened at once.
        if (!Anim.GetBool("IsOpen")) // if the Open state is NOT active then it will check the following to see if the door needs opening
        {
            if (Switch != null && Switch.isDepressed)
            {
                Anim.SetBool("IsOpen", true);
            }

            if (Lever != null && !Lever.isUp)
            {
                Anim.SetBool("IsOpen", true);
            }
        }

    }

}  //end of class
