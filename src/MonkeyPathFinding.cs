/*
 * Publishes ground and wall contact flags for the monkey guide. Each LateUpdate it tests three
 * circles, offset from the object's position, against collisionGroundLayers. isOnGround comes from
 * the bottom circle, and isOnWall is true when the front or rear circle overlaps anything.
 * TutMonkeyAnimControls reads isOnGround through its mPF field, and OnDrawGizmos draws the same
 * circles in the editor.
 */
using UnityEngine;

public class MonkeyPathFinding : MonoBehaviour {

    [Header("Collision Settings")]
    [Space(5)]
    public LayerMask collisionGroundLayers;
    public bool isOnGround = false, isOnWall = false;
    //Bottom, Front, Rear
    public Vector2 collisionBottomPosition = new Vector2(0.0f, -90.0f);
    public Vector2 collisionFrontPosition = new Vector2(-90.0f, 0.0f);
    /// <summary>
    /// Front and rear point opposite ways, -90 and +90 on x, so both sides are tested; turning does
    /// not mirror them.
    /// </summary>
    public Vector2 collisionRearPosition = new Vector2(90.0f, 0.0f);
    public float collisionRadius = 30.0f;

    /// <summary>
    /// Because this runs after every Update, scripts reading these flags in Update see the result
    /// from the previous frame.
    /// </summary>
    void LateUpdate() {
        CollisionCheck();
    }

    void CollisionCheck() {
        bool[] frontRearCheck = new bool[2];
        //Loop to iterate through every position
        //Front,Rear,Bottom
        Vector2[] vectorArray = { collisionFrontPosition, collisionRearPosition, collisionBottomPosition };

        for (int i = 0; i < vectorArray.Length; i++) {
            Vector2 tempPos = vectorArray[i];
            tempPos.x += transform.position.x;
            tempPos.y += transform.position.y;

            // Branches are picked by comparing the offset's value with each field, so offsets need
            // to differ for all three checks to run.
            if (vectorArray[i] == collisionBottomPosition) {
                //var for floor collision
                isOnGround = Physics2D.OverlapCircle(tempPos, collisionRadius, collisionGroundLayers);
            } else if (vectorArray[i] == collisionFrontPosition) {
                //THIS CAST IS TO DETECT WALL
                //var for wall in front collision
                frontRearCheck[0] = Physics2D.OverlapCircle(tempPos, collisionRadius, collisionGroundLayers);
            } else if (vectorArray[i] == collisionRearPosition) {
                //THIS CAST IS TO DETECT WALL
                //var for wall behind collision
                frontRearCheck[1] = Physics2D.OverlapCircle(tempPos, collisionRadius, collisionGroundLayers);
            }
        }

        //combine wall checks
        if (frontRearCheck[0] || frontRearCheck[1]) isOnWall = true;
        // isOnWall is cleared only when both side circles are free.
        if (!frontRearCheck[0] && !frontRearCheck[1]) isOnWall = false;
    }

    void OnDrawGizmos() {
        Gizmos.color = Color.red;
        Vector2[] vectorArray = { collisionBottomPosition, collisionFrontPosition, collisionRearPosition };

        foreach (Vector2 item in vectorArray) {
            Vector2 tempPos = item;
            tempPos.x += transform.position.x;
            tempPos.y += transform.position.y;

            //Draws a red wire sphere at each collision point
            Gizmos.DrawWireSphere(tempPos, collisionRadius);
        }
    }
}
