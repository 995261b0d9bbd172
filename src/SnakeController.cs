/*
 * Runs a snake enemy as a small state machine. Each frame Update looks up the current state's
 * handler in fsm and calls it, then works out facing from the sign of movementSpeed, refreshes the
 * ground and wall overlaps, and sets gravity. PatrolState walks and raycasts ahead, and a player
 * within warningDistance moves it to WARN. Being inside the trigger moves it on to ATTACK, where
 * the trigger callbacks fire one lunge impulse and a collision during the lunge freezes and knocks
 * back the struck character. It then passes through STUN to IDLE, which waits on stunTimer before
 * releasing the player; didLunge, didHit and inRange carry the progress between these steps.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SnakeController : MonoBehaviour {
    public enum SnakeStates {
        IDLE = 0,
        PATROL,
        WARN,
        ATTACK,
        STUN,
        ESCAPE
    }

    public SnakeStates curState;
    /// <summary>
    /// Filled in Start, so Update depends on Start having run before its first lookup.
    /// </summary>
    private Dictionary<SnakeStates, System.Action> fsm = new Dictionary<SnakeStates, System.Action>();

    [Header("Movement Settings")]
    [Space(10)]
    public float movementSpeed = 200.0f;
    /// <summary>
    /// Seconds IdleState waits before releasing a frozen player; patrol resumes only after 1.2
    /// times this, e.g. release at 5 s and patrol at 6 s.
    /// </summary>
    public float stunTime = 5.0f;

    public float escapeSpeed = 700.0f;

    [Header("Collision Settings")]
    [Space(10)]
    public LayerMask collisionGroundLayers;
    public bool isFacingRight = false;
    public bool isOnGround = false, isOnWall = false;
    //Bottom, Front, Rear
    public Vector2 collisionBottomPosition = new Vector2(0.0f, -90.0f);
    /// <summary>
    /// Offsets are added to the world position as they stand, so flipping localScale does not
    /// mirror them.
    /// </summary>
    public Vector2 collisionFrontPosition = new Vector2(-90.0f, 0.0f);
    public Vector2 collisionRearPosition = new Vector2(90.0f, 0.0f);
    public float collisionRadius = 50.0f;

    [Header("Attack Settings")]
    [Space(10)]
    public float warningDistance = 650.0f;

    public float lungeSpeedH = 650.0f;
    public float lungeSpeedV = 490.0f;

    public float knockBackForceH = 600.0f;
    public float knockBackForceV = 500.0f;

    /// <summary>
    /// Grows only in IdleState and returns to 0 whenever IDLE hands over to PATROL.
    /// </summary>
    private float stunTimer = 0.0f;

    //Characters & GameObjects
    private GameObject male, female;
    /// <summary>
    /// playerHitBody is set in OnCollisionEnter2D and is the body KnockBackCharacter pushes.
    /// </summary>
    private Rigidbody2D body2D, playerHitBody;

    private bool didHit = false;
    private bool didLunge = false;
    private bool isStunned = false;

    private GameObject playerHit;

    /// <summary>
    /// Set by the trigger callbacks while a player is inside the trigger, cleared when a player leaves
    /// it and in IdleState once the stun wait has passed.
    /// </summary>
    private bool inRange = false;

    private ComplexCamera cCamera;

    // Use this for initialization
    void Start() {
        male = GameController.gController.male;
        female = GameController.gController.female;
        cCamera = Camera.main.GetComponent<ComplexCamera>();

        body2D = GetComponent<Rigidbody2D>();

        fsm.Add(SnakeStates.IDLE, IdleState);
        fsm.Add(SnakeStates.PATROL, PatrolState);
        fsm.Add(SnakeStates.WARN, WarnState);
        fsm.Add(SnakeStates.ATTACK, AttackState);
        fsm.Add(SnakeStates.STUN, StunState);

        // Every snake starts out patrolling.
        SetState(SnakeStates.PATROL);
    }

    // Update is called once per frame
    void Update() {
        //Normal State
        if (fsm[curState] != null) fsm[curState]();
        else SetState(SnakeStates.IDLE);

        //Character Flip States
        if (Mathf.Sign(movementSpeed) == 1) {
            // PatrolState moves at -movementSpeed, so a positive speed moves left and counts as
            // facing left; Mathf.Sign(0) is 1, so zero also counts as left.
            isFacingRight = false;
        } else if (Mathf.Sign(movementSpeed) == -1) {
            isFacingRight = true;
        }

        CollisionCheck();

        if (!isOnGround && !didLunge) {
            // Strong gravity pulls it down quickly while airborne outside a lunge; the lighter
            // value lets the lunge impulse carry it in an arc.
            body2D.gravityScale = 1500.0f;
        } else {
            body2D.gravityScale = 100.0f;
        }
    }

    //If the character enters this radius it will start "warn" them
    void OnTriggerEnter2D(Collider2D other) {
        if (!enabled) return;

        // Waypoints reverse it only while it patrols on the ground, so touching one mid-lunge
        // leaves its direction unchanged.
        if (other.gameObject.tag == "Snake Waypoint" && curState == SnakeStates.PATROL && isOnGround) {
            FlipSnakeScale();
        }

        if (other.tag == "Player" && isOnGround) {
            inRange = true;
            // didLunge makes this fire only once per attack, even though both Enter and Stay call
            // it every frame the player stays in range.
            if (curState == SnakeStates.ATTACK && !didLunge) {
                LungeAttack();
            }
        }
    }

    void OnTriggerStay2D(Collider2D other) {
        if (other.gameObject.tag == "Player") {
            inRange = true;
            if (curState == SnakeStates.ATTACK && !didLunge) {
                LungeAttack();
            }
        }
    }

    void OnTriggerExit2D(Collider2D other) {
        if (other.gameObject.tag == "Player") inRange = false;
    }

    void OnCollisionEnter2D(Collision2D other) {
        // Counts only during a lunge and only once, because didHit blocks repeats; the character
        // is picked by object name.
        if (other.gameObject.tag == "Player" && didLunge && !didHit && curState != SnakeStates.ESCAPE) {
            if (other.gameObject.name == "Male Character") {
                playerHit = male;
                playerHitBody = male.GetComponent<Rigidbody2D>();
                // The freeze lasts until IdleState releases it after stunTime.
                other.gameObject.GetComponent<Characters>().FreezeMovement(true);
            } else if (other.gameObject.name == "Female Character") {
                playerHit = female;
                playerHitBody = female.GetComponent<Rigidbody2D>();
                other.gameObject.GetComponent<Characters>().FreezeMovement(true);
            }

            if (didLunge) {
                KnockBackCharacter();
            }

            didHit = true;
        }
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

    /// <summary>
    /// Pushes the struck character the way the snake faces, e.g. facing left gives an impulse of
    /// (-600, 500), and asks the camera to shake.
    /// </summary>
    void KnockBackCharacter() {
        float forceH = knockBackForceH;
        if (isFacingRight) forceH *= 1;
        else forceH *= -1;

        cCamera.shake = true;
        Vector2 xDir = new Vector2(forceH, knockBackForceV);
        playerHitBody.AddForce(xDir, ForceMode2D.Impulse);
    }

    /// <summary>
    /// Flips the sprite and the patrol direction together; Update derives the new facing from the
    /// sign on the next frame.
    /// </summary>
    public void FlipSnakeScale() {
        Vector3 scale = gameObject.transform.localScale;
        scale.x *= -1;
        gameObject.transform.localScale = scale;

        movementSpeed *= -1;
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

            // The offset is matched by comparing its value with each field in turn, so when two
            // offsets are equal only the first matching branch runs.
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
        // isOnWall is true if either side circle overlaps and false only when both are clear.
        if (!frontRearCheck[0] && !frontRearCheck[1]) isOnWall = false;
    }

    /// <summary>
    /// Lunges the way the snake faces, e.g. facing right gives an impulse of (650, 490); didLunge
    /// also switches Update to the lighter gravity.
    /// </summary>
    void LungeAttack() {
        float speedH = lungeSpeedH;
        if (isFacingRight) speedH *= 1;
        else speedH *= -1;
        Vector2 xDir = new Vector2(speedH, lungeSpeedV);
        body2D.AddForce(xDir, ForceMode2D.Impulse);

        didLunge = true;
    }

    public void SetState(SnakeStates nextState) {
        curState = nextState;
    }

    void IdleState() {
        stunTimer += Time.deltaTime;
        // After stunTime, if a character was struck, that character is unfrozen and the attack
        // flags are cleared so the snake can attack again.
        if (stunTimer >= stunTime) {
            if (playerHit == male || playerHit == female) {
                playerHit.GetComponent<Characters>().FreezeMovement(false);

                didLunge = false;
                didHit = false;
                inRange = false;
            }
        }

        // A snake returns to patrol at 1.2 times stunTime; a lunge that missed sends it back at
        // once.
        if (male != null && female != null && !didLunge && stunTimer > stunTime * 1.2f) {
            stunTimer = 0;
            SetState(SnakeStates.PATROL);
        } else if (didLunge && !didHit) {
            stunTimer = 0;
            didLunge = false;
            SetState(SnakeStates.PATROL);
        }
    }

    void PatrolState() {
        // Vertical velocity is set to zero on every patrol frame.
        body2D.velocity = new Vector2(-movementSpeed, 0);

        Vector2 xDir = new Vector2(warningDistance, 0);
        if (isFacingRight) xDir *= 1;
        else xDir *= -1;

        // The ray has no length limit and only its first hit is checked, so anything between the
        // snake and the player hides the player.
        RaycastHit2D hit = Physics2D.Raycast(gameObject.transform.position, xDir);

        if (hit.collider != null && hit.collider.tag == "Player") {
            if (hit.distance <= warningDistance) {
                SetState(SnakeStates.WARN);
            } else if (hit.distance > warningDistance) {
                SetState(SnakeStates.PATROL);
            } else if (hit.distance <= warningDistance && !inRange) {
                SetState(SnakeStates.WARN);
            }
        }
    }

    /// <summary>
    /// The inRange check runs before the raycast, so losing sight in the same frame turns ATTACK
    /// back into PATROL.
    /// </summary>
    void WarnState() {
        if (inRange) {
            SetState(SnakeStates.ATTACK);
        }

        Vector2 xDir = new Vector2(warningDistance, 0);
        if (isFacingRight) xDir *= 1;
        else xDir *= -1;

        RaycastHit2D hit = Physics2D.Raycast(gameObject.transform.position, xDir);

        //If the player is out of sight or too far away, the snake returns to patrolling
        if (hit.collider == null || hit.distance > warningDistance || hit.collider.gameObject.tag != "Player") {
            SetState(SnakeStates.PATROL);
        }
    }

    void AttackState() {
        //This will stun the snake a little bit after hitting the player so it will reposition itself
        if (didHit && didLunge) {
            SetState(SnakeStates.STUN);
        }
        //It's for when the player manages to escape the area WHILE the snake is in mid air.
        //it will pick itself back up and return to idle state.
        else if (!didHit && didLunge && isOnGround && body2D.velocity == Vector2.zero) {
            SetState(SnakeStates.IDLE);
        }
    }

    /// <summary>
    /// STUN lasts one frame, and the real wait happens in IdleState.
    /// </summary>
    void StunState() {
        SetState(SnakeStates.IDLE);
    }
}
