/*
 * Marks characters that enter this trigger as being on slime. Enter stores the Characters
 * component of the object named Male Character or Female Character, and Update then keeps
 * isOnSlime true every frame while that reference is held. Exit clears the flag and drops the
 * reference. OnDestroy clears the flag for anyone still inside, so nothing stays stuck on slime
 * after the zone disappears.
 */
using UnityEngine;

public class Slime : MonoBehaviour {

    Characters male = null;
    Characters female = null;
    /// <summary>
    /// Set only when the first reference is taken, and used by OnDestroy to know whether there is a
    /// flag to undo.
    /// </summary>
    public bool maleHit;
    public bool femaleHit;
    public float linearDrag = 250f;

    // Update is called once per frame
    void Update () {

        // Runs every frame, so it overrides any other code that clears isOnSlime while the
        // character is still inside.
        if(male != null && !male.isOnSlime)
        {
            male.isOnSlime = true;
        }
        if (female != null && !female.isOnSlime)
        {
            female.isOnSlime = true;
        }
    }


    void OnTriggerEnter2D(Collider2D coll)
    {

        // Both the Player tag and the exact name must match before a character is recorded.
        if (coll.gameObject.tag == "Player")
        {
            if(coll.gameObject.name == "Male Character")
            {
                if(male == null)
                { 
                    maleHit = true;
                }
                male = coll.gameObject.GetComponent<Characters>();

            }
            if(coll.gameObject.name == "Female Character")
            {
                if (female == null)
                {
                    femaleHit = true;
                }
                female = coll.gameObject.GetComponent<Characters>();
            }
             
        }
    }

    void OnTriggerStay2D(Collider2D coll)
    {
        if(coll.gameObject.tag == "Player")
        {
            if(coll.gameObject.name == "Male Character" && male != null)
            {
                // Only while dragging does this step set the flag; the Update loop sets it
                // regardless.
                if (male.isDragging)
                {
                    male.isOnSlime = true;

                }
            }

            if(coll.gameObject.name == "Female Character" && female != null)
            {
                if (female.isDragging)
                {
                    female.isOnSlime = true;
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {

        if (coll.gameObject.tag == "Player")
        {
            // The null check skips exits for characters whose entry was never recorded.
            if (coll.gameObject.name == "Male Character" && male != null)
            {
                male.isOnSlime = false;
                male.isOnSlime = false;
                male = null;
            }
            if (coll.gameObject.name == "Female Character" && female != null)
            {
                female.isOnSlime = false;
                female.isOnSlime = false;
                female = null;
            }
        }
    }

    void OnDestroy()
    {
        if (maleHit)
        {
            // The character may already have left, which sets the reference to null, so the flag
            // is only cleared when someone is still recorded.
            if (male != null)
            {
                male.isOnSlime = false;
            }
            male = null;
            maleHit = false;
        }
        if (femaleHit)
        {
            if (female != null)
            {
                female.isOnSlime = false;
            }
            female = null;
            femaleHit = false;
        }
    }
}
