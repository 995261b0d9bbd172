/*
 * Each frame, checks whether the block rests on ground using an overlap box below it. While it is
 * off the ground and falling faster than 0.2 units per second, it turns on its first child. Per
 * the comments below, a character touching that child resets the game. Once grounded, the child is
 * turned off again.
 */
using UnityEngine;

public class DragBlock : MonoBehaviour
{
    [SpaceAttribute(5)]
    [HeaderAttribute("Collision Settings")]
    public Vector2 collisionBottomPosition = new Vector2(0, -90), collisionSize = new Vector2(50, 50);
    public LayerMask collisionGroundLayers;
    public bool isOnGround;

    private Rigidbody2D body2D;

    private GameObject objDestroyer;

    void Start()
    {
        body2D = GetComponent<Rigidbody2D>();
        objDestroyer = transform.GetChild(0).gameObject;
    }

    void Update()
    {
        CollisionCheck();
        KillCharacterIfNotOnGround();
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Vector2[] boxes = new Vector2[]
        {       collisionBottomPosition
        };

        foreach (Vector2 box in boxes)
        {
            Vector2 pos = box;
            pos.x += transform.position.x;
            pos.y += transform.position.y;
            Gizmos.DrawWireCube(pos, collisionSize);
        }
    }

    void CollisionCheck()
    {
        Vector2[] boxes = new Vector2[]
        {      collisionBottomPosition
        };

        for (int i = 0; i < boxes.Length; i++)
        {
            Vector2 pos = boxes[i];
            pos.x += transform.position.x;
            pos.y += transform.position.y;

            // True for the single entry; the check picks which flag a box sets.
            if (boxes[i] == collisionBottomPosition)
            {
                // Any collider on collisionGroundLayers inside the box counts as ground; no
                // overlap gives null, which converts to false.
                isOnGround = Physics2D.OverlapBox(pos, collisionSize, 0, collisionGroundLayers);
            }
        }
    }

    void KillCharacterIfNotOnGround()
    {
        if (!isOnGround)
        {
            // The -0.2 threshold ignores slight downward drift; while airborne but slower than
            // that, the child keeps its last state.
            if (body2D.velocity.y < -0.2f)
            {
                //sets object to active so that if character touches it, the game resets
                objDestroyer.SetActive(true);
            }
        }
        else
        {
            //sets to inactive when on ground so character won't trigger event
            objDestroyer.SetActive(false);
        }
    }
}
