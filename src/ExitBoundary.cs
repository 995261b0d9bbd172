/*
 * Destroys any non-Player object that leaves this trigger area.
 */
using UnityEngine;

public class ExitBoundary : MonoBehaviour
{

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag != "Player")
        {
            Destroy(col.gameObject);
        }
    }
}
