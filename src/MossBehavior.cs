/*
 * Turns a patch of moss into a speed strip: a character entering it is pushed horizontally at a
 * stored velocity for as long as they stay. Entering records that velocity. Update marks the
 * character as on moss and caches their body, and FixedUpdate re-applies the velocity on every
 * physics step. Leaving the moss, or destroying it, clears all of this.
 */
using UnityEngine;

public class MossBehavior : MonoBehaviour
{
    Vector2 malestoredVelocity = new Vector2();
    Vector2 femalestoredVelocity = new Vector2();
    /// <summary>
    /// Minimum horizontal speed on the moss; slower entries are raised to it in the facing
    /// direction.
    /// </summary>
    public float speedMax = 300f;
    MaleDataModel male;
    FemaleDataModel female;
    bool maleHit;
    bool femaleHit;
    Rigidbody2D male_body;
    Rigidbody2D female_body;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        // The body is cached only when the flag is still false, so if isOnMoss is already true
        // when this runs, this piece leaves the body null and does not push that character.
        if(male != null && male.isOnMoss == false)
        {
            male.isOnMoss = true;
            male_body = male.body2D;
        }

        if(female != null && female.isOnMoss == false)
        {
            female.isOnMoss = true;
            female_body = female.body2D;
        }
    }

    void FixedUpdate()
    {
        //Attempt to maintain higher speed
        if (male != null && male.isOnMoss && male_body != null && malestoredVelocity.x != 0)
        {
            // Overwrites the whole velocity, so vertical speed is held at zero while on the moss.
            male_body.velocity = malestoredVelocity;
        }

        if (female != null && female.isOnMoss && female_body != null && femalestoredVelocity.x != 0)
        {
            female_body.velocity = femalestoredVelocity;
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.gameObject.tag == "Player")
        {
            if (coll.gameObject.name == "Male Character")
            {
                if (male == null)
                {
                    // Set on the first entry and cleared only in OnDestroy, where it limits
                    // cleanup to characters this piece has touched.
                    maleHit = true;
                }

                male = coll.gameObject.GetComponent<MaleDataModel>();
                malestoredVelocity = male.body2D.velocity;
                malestoredVelocity.y = 0;
                // Example with speedMax 300: entering at (120, 40) while facing right stores (300,
                // 0); entering at (-350, 5) keeps (-350, 0).
                if(Mathf.Abs(malestoredVelocity.x) < speedMax)
                {
                    malestoredVelocity.x = (male.isFacingRight ? 1 : -1) * speedMax;
                }
            }

            if (coll.gameObject.name == "Female Character")
            {
                if (female == null)
                {
                    femaleHit = true;
                }

                female = coll.gameObject.GetComponent<FemaleDataModel>();
                femalestoredVelocity = female.body2D.velocity;
                femalestoredVelocity.y = 0;
                if (Mathf.Abs(femalestoredVelocity.x) < speedMax)
                {
                    femalestoredVelocity.x = (female.isFacingRight ? 1 : -1) * speedMax;
                }
            }
        }      
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if(coll.gameObject.tag == "Player")
        {
            if (coll.gameObject.name == "Male Character")
            {
                // Relies on an earlier enter having set male; clearing the flag and the stored
                // velocity stops the push.
                male.isOnMoss = false;
                male = null;
                male_body = null;
                malestoredVelocity = Vector2.zero;
            }

            if (coll.gameObject.name == "Female Character")
            {
                female.isOnMoss = false;
                female = null;
                female_body = null;
                femalestoredVelocity = Vector2.zero;
            }
        }
    }

    void OnDestroy()
    {
        if(maleHit && male != null)
        {
            male.isOnMoss = false;
            male = null;
            male_body = null;
            malestoredVelocity = Vector2.zero;
            maleHit = false;
        }

        if(femaleHit && female != null)
        {
            female.isOnMoss = false;
            female = null;
            female_body = null;
            femalestoredVelocity = Vector2.zero;
            femaleHit = false;
        }
    }
}   //end of class
