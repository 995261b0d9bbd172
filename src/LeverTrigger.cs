/*
 * Toggles a lever when either character, standing in its trigger, presses that character's
 * interact button. Trigger enter and exit track who is inside by object name. LateUpdate flips
 * isUp and plays the matching animator state.
 */
using UnityEngine;

public class LeverTrigger : MonoBehaviour
{
    public bool isUp;
    Animator Anim;
    InputCheck input;
    bool maleInTrigger;
    bool femaleInTrigger;

    void OnTriggerEnter2D(Collider2D col)
    {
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
        // Renames the object at load, so anything that finds it by name must use this name rather
        // than the scene name.
        gameObject.name = "LeverSwitchRoot";
    }

    void Start ()
    {
        // Always starts up, whatever the serialized value was.
        isUp = true;
        input = GetComponent<InputCheck>();
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Both characters are checked in the same frame, so if both press at once the lever flips
        // twice and ends where it started.
        if(maleInTrigger && input.GetButton[Button.MaleInteract].Down)
        {
            //switch lever in animator, flipflop the bool
            isUp = !isUp;

            if(isUp)
            {
                Anim.SetBool("LeverUp", true);
                // Play jumps straight to the state as well as setting the bool, so the visual
                // change happens in the same frame.
                Anim.Play("LeverUp");
            }
            else if(!isUp)
            {
                Anim.SetBool("LeverUp", false);
                Anim.Play("LeverDown");
            }
        }


        if (femaleInTrigger && input.GetButton[Button.FemaleInteract].Down)
        {
            //switch lever in animator, flipflop the bool
            isUp = !isUp;

            if (isUp)
            {
                Anim.SetBool("LeverUp", true);
                Anim.Play("LeverUp");
            }
            else if (!isUp)
            {
                Anim.SetBool("LeverUp", false);
                Anim.Play("LeverDown");
            }
        }

        
    }

}  //end of class
