/*
 * A pressure plate: isDepressed is true while at least one collider with a Rigidbody2D is inside
 * its trigger, and false again once every one of them has left.
 */
using UnityEngine;

public class SwitchContactPlate : MonoBehaviour
{
    public bool isDepressed;

    int bodiesOnPlate;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<Rigidbody2D>() != null)
        {
            bodiesOnPlate++;
            isDepressed = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.GetComponent<Rigidbody2D>() != null)
        {
            bodiesOnPlate--;
            isDepressed = bodiesOnPlate > 0;
        }
    }
}
