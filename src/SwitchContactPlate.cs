/*
 * A pressure plate: isDepressed is true while at least one collider with a Rigidbody2D is inside
 * its trigger, and false again once every one of them has left.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwitchContactPlate : MonoBehaviour
{
    public bool isDepressed;

    List<Collider2D> bodiesOnPlate = new List<Collider2D>();

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<Rigidbody2D>() != null)
        {
            bodiesOnPlate.Add(other);
            isDepressed = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        bodiesOnPlate.Remove(other);
        isDepressed = bodiesOnPlate.Count > 0;
    }
}
