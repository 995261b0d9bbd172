/*
 * Teleports characters to targetPortal's position plus yAdjust. A two-character portal waits until
 * both characters, told apart by GameObject name, are inside its trigger, then moves both and
 * snaps the camera there. A single-character portal sends whichever one is inside, checking the
 * male first. hasPortaled on the target blocks the return trip until the arrivals step out of it.
 */
using UnityEngine;

/// <summary>
/// ExecuteInEditMode lets Update tint the sprite in the editor too: magenta for single-character
/// portals and white otherwise.
/// </summary>
[ExecuteInEditMode]
public class Portal : MonoBehaviour
{
    public bool isSingleCharacterPortal;

    public Transform targetPortal;
    public float yAdjust;

    bool hasPortaled;
    bool maleIsIn;
    bool femaleIsIn;

    /// <summary>
    /// Static, so every portal shares one value: it is set when a pair teleports and cleared when
    /// either character leaves any portal.
    /// </summary>
    public static bool bothIn;

    /// <summary>
    /// Filled only from trigger contact, so each stays null until that character has entered this
    /// portal.
    /// </summary>
    GameObject male;
    GameObject female;

    void Start ()
    {
	}

	void Update ()
    {
        if (isSingleCharacterPortal)
        {
            GetComponent<SpriteRenderer>().color = Color.magenta;
        }
        else
        {
            GetComponent<SpriteRenderer>().color = Color.white;
        }
	}

    void SingleCharacter()
    {
        if (maleIsIn)
        {
            if (hasPortaled == false && targetPortal != null)
            {
                // Marking the target first stops the target's own OnTriggerStay2D from sending the
                // character straight back once it lands inside.
                targetPortal.GetComponent<Portal>().hasPortaled = true;
                male.transform.position = new Vector3(targetPortal.position.x, targetPortal.position.y + yAdjust, 0);
            }
        }
        else if (femaleIsIn)
        {
            if (hasPortaled == false && targetPortal != null)
            {
                targetPortal.GetComponent<Portal>().hasPortaled = true;
                female.transform.position = new Vector3(targetPortal.position.x, targetPortal.position.y + yAdjust, 0);
            }
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            if (!isSingleCharacterPortal)
            {
                if (other.name == "Male Character")
                {
                    maleIsIn = true;
                    male = other.gameObject;
                }
                if (other.name == "Female Character")
                {
                    femaleIsIn = true;
                    female = other.gameObject;
                }

                if (hasPortaled == false && femaleIsIn == true && maleIsIn == true)
                {
                    bothIn = true;
                    if (targetPortal != null)
                    {
                        targetPortal.GetComponent<Portal>().hasPortaled = true;
                        Camera.main.transform.position = new Vector3(targetPortal.position.x, targetPortal.position.y, -1000);
                        male.transform.position = new Vector3(targetPortal.position.x, targetPortal.position.y + yAdjust, 0);
                        female.transform.position = new Vector3(targetPortal.position.x, targetPortal.position.y + yAdjust, 0);
                    }

                }
            }
            else
            {
                if (other.name == "Male Character")
                {
                    maleIsIn = true;
                    male = other.gameObject;
                }
                if (other.name == "Female Character")
                {
                    femaleIsIn = true;
                    female = other.gameObject;
                }
                SingleCharacter();
            }
        }
        
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            // Any Player leaving clears hasPortaled, so characters who arrived here can use this
            // portal again after stepping out.
            hasPortaled = false;
            if (other.name == "Male Character")
            {
                maleIsIn = false;
                bothIn = false;
            }
            if (other.name == "Female Character")
            {
                femaleIsIn = false;
                bothIn = false;
            }
        }
    }
}
