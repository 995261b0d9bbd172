/*
 * Returns a puzzle object to where it was at Awake whenever CharacterDeath.charactersAreMoving is
 * true, re-raising an assigned lever and closing an assigned door along with it. The reset runs
 * every frame while the flag stays up, so the object is held in place for the whole reset.
 */
using UnityEngine;

public class MoveBackToOriginalPosition : MonoBehaviour
{
    public Vector2 originalPosition;
    LeverTriggerGen2 Lever;
    GreenDoor gDoor;

    public LeverTriggerGen2 ConnectedLever;
    public GreenDoor ConnectedDoor;

    float originalMass;
    Transform originalParent;

    void Awake()
    {
        // A parented object stores its local position and its parent, so the reset re-attaches it
        // to that parent even if it was moved to another one in the meantime.
        if (gameObject.transform.parent != null)
        {
            originalPosition = gameObject.transform.localPosition;
            originalParent = gameObject.transform.parent;
        }
        else
        {
            originalPosition = transform.position;
        }

        if (ConnectedLever != null)
        {
            Lever = ConnectedLever.GetComponent<LeverTriggerGen2>();
        }

        if (ConnectedDoor != null)
        {
            gDoor = ConnectedDoor.GetComponent<GreenDoor>();
        }
    }

    void Update()
    {
        if (CharacterDeath.charactersAreMoving == true)
        {
            if (ConnectedLever != null)
            {
                Lever.isUp = true;
            }
            if (ConnectedDoor != null)
            {
                gDoor.GetComponent<Animator>().SetBool("IsOpen", false);
                gDoor.GetComponent<Animator>().Play("Door Closed");
            }

            if (originalParent != null)
            {
                gameObject.transform.parent = originalParent;
                gameObject.transform.localPosition = originalPosition;
            }
            else
            {
                transform.position = originalPosition;
            }
        }
    }
}
