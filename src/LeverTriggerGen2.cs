/*
 * Toggles a lever between two animated states when either character is inside its trigger and
 * presses that character's interact button. The trigger callbacks track presence by exact object
 * name, and LateUpdate reads InputCheck on the same object. It flips isUp and sets the FirstPull
 * and SecondPull animator bools so that exactly one of them is true.
 */
using UnityEngine;

public class LeverTriggerGen2 : MonoBehaviour {

    Animator Anim;
    InputCheck input;

    /// <summary>
    /// Tracked separately so each character can only work the lever with their own interact button.
    /// </summary>
    bool maleInTrigger, femaleInTrigger;
    
    public bool isUp = true;
    

    void OnTriggerEnter2D(Collider2D col)
    {
        // Matching is by exact GameObject name, so a renamed character is ignored.
        if (col.name == "Male Character")
        {
            maleInTrigger = true;
        }

        if (col.name == "Female Character")
        {
            femaleInTrigger = true;
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.name == "Male Character")
        {
            maleInTrigger = false;
        }

        if (col.name == "Female Character")
        {
            femaleInTrigger = false;
        }
    }


    // Use this for initialization
    void Awake()
    {
        Anim = GetComponent<Animator>();
        // The object renames itself on Awake, so every lever in a scene ends up with the same
        // name.
        gameObject.name = "LeverSwitchRoot";
       
    }

    void Start () {
        // Overrides any inspector value, so a lever always starts up.
        isUp = true;
        input = GetComponent<InputCheck>();
	}
	
	// Update is called once per frame
	void LateUpdate () {

        // Down from up sets FirstPull, and up from down sets SecondPull. If both characters press
        // in the same frame the lever toggles twice: up becomes down, then up again, leaving
        // SecondPull true.
        if (maleInTrigger && input.GetButton[Button.MaleInteract].Down)
        {
            if (isUp)
            {
                isUp = !isUp;
                Anim.SetBool("FirstPull", true);
                Anim.SetBool("SecondPull", false);
            }
            else if(!isUp)
            {
                isUp = !isUp;
                Anim.SetBool("FirstPull", false);
                Anim.SetBool("SecondPull", true);
            }
        }

        if (femaleInTrigger && input.GetButton[Button.FemaleInteract].Down)
        {
            if (isUp)
            {
                isUp = !isUp;
                Anim.SetBool("FirstPull", true);
                Anim.SetBool("SecondPull", false);
            }
            else if (!isUp)
            {
                isUp = !isUp;
                Anim.SetBool("FirstPull", false);
                Anim.SetBool("SecondPull", true);
            }
        }
    }
}
