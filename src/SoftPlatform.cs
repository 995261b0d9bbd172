/*
 * Lets characters pass through a platform: when a collider enters this child trigger, its
 * collisions with the parent's collider are ignored and both objects move to layer 0, and leaving
 * restores both.
 */
using UnityEngine;

public class SoftPlatform : MonoBehaviour
{
    LayerMask layerOld;
    LayerMask parentLayerOld;

    private void Awake()
    {
        // Each object's own starting layer is saved and given back to it on exit.
        layerOld = gameObject.layer;
        parentLayerOld = transform.parent.gameObject.layer;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        Physics2D.IgnoreCollision(col, transform.parent.GetComponent<Collider2D>(), true);
        gameObject.layer = gameObject.transform.parent.gameObject.layer = 0;
    }

    void OnTriggerExit2D(Collider2D col)
    {
        Physics2D.IgnoreCollision(col, transform.parent.GetComponent<Collider2D>(), false);
        gameObject.layer = layerOld;
        gameObject.transform.parent.gameObject.layer = parentLayerOld;
    }
}
