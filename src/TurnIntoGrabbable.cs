/*
 * Relabels any entering collider whose ObjectIdentifier identity is "Pull" as "Grab"; others are
 * left alone.
 */
using UnityEngine;

public class TurnIntoGrabbable : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D col)
    {
        if(col.GetComponent<ObjectIdentifier>())
        {
            if(col.GetComponent<ObjectIdentifier>().identity == "Pull")
            {
                col.GetComponent<ObjectIdentifier>().identity = "Grab";
            }
        }
    }
}
