/*
 * Each frame, in the editor as well as in play, this copies the 2D collider's height and vertical
 * offset onto the sibling 3D box collider, keeping its own width.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FanColliderController : MonoBehaviour {

    public BoxCollider2D mainCollider;
    BoxCollider thisCollider;

    // Use this for initialization
    void Start() {

        thisCollider = GetComponent<BoxCollider>();

    }

    // Update is called once per frame
    void Update() {

        float height = mainCollider.size.y;
        Vector2 width = thisCollider.size;
        thisCollider.size = new Vector2(width.x, height);
        // Only the vertical center follows mainCollider; x is kept and z is reset to 0.
        thisCollider.center = new Vector3(thisCollider.center.x, mainCollider.offset.y, 0);

    }
}
