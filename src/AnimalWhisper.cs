/*
 * Drives a snake or monkey while the female character's whisper is active, using a small state
 * machine whose five handlers are looked up from the current state and run once per physics step.
 * Each handler acts only when female.isWhisper is set and this object is the shared
 * controlledAnimal. Handlers read cInput axes and write the Rigidbody2D velocity and the Animator
 * bools. LateUpdate then probes ground and wall circles, counts time on the ground and updates the
 * falling flag, and these flags feed the next step's transitions. Climbable triggers switch a
 * controlled monkey into CLIMB with gravity zeroed, and restore gravity and state when interact is
 * released or the trigger is left.
 */
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimalWhisper : MonoBehaviour
{
    public GameObject whisperRangeSprite;

    /// <summary>
    /// Shared by every instance; the trigger callbacks and state handlers act only on the instance
    /// equal to it, so other animals carrying this component stay passive.
    /// </summary>
    public static GameObject controlledAnimal;

    public bool isFacingRight;
    public float distance;
    /// <summary>
    /// Set each LateUpdate from the bottom probe circle; it gates jumping, landing and the ground
    /// timer.
    /// </summary>
    public bool isOnGround;
    /// <summary>
    /// True while either the front or the rear probe overlaps collisionGroundLayers.
    /// </summary>
    public bool isOnWall;
    /// <summary>
    /// Set on a horizontal vine and cleared whenever climbing ends.
    /// </summary>
    public bool climbingHorizontal;

    [Space(10)]
    [Header("Snake Settings")]
    public float snakeSpeedHorizontal = 300;
    public float snakeSpeedRun = 500;
    public float snakeSpeedVertical = 600;

    [Space(10)]
    [Header("Monkey Settings")]
    public float monkeySpeedHorizontal = 300;
    public float monkeySpeedRun = 500;
    public float monkeySpeedVertical = 600;
    public float monkeyClimbSpeed = 200;

    [Space(5)]//the blank space and then header
    [Header("Collision Settings")]
    public LayerMask collisionGroundLayers;
    /// <summary>
    /// Probe offsets are added to the world position as they are, so they do not turn with the
    /// flipX facing; by default the front probe sits on the negative x side.
    /// </summary>
    public Vector2 collisionBottomPosition = new Vector2(0, -90);
    public Vector2 collisionFrontPosition = new Vector2(-90, 0);
    public Vector2 collisionRearPosition = new Vector2(90, 0);
    /// <summary>
    /// Radius shared by all three probe circles.
    /// </summary>
    public float collisionRadius = 30f;
    private float speedHorizontal, speedVertical;

    /// <summary>
    /// Gravity scale restored when climbing ends; a monkey entering a climbable records 40 here.
    /// </summary>
    private float horizontal, priorGravity;

    /// <summary>
    /// Copied from monkeyClimbSpeed by AnimalStats; only a monkey sets it.
    /// </summary>
    private float climbSpeed;
    private bool isJumping, isClimbing;
    private bool isFalling;


    private ObjectIdentifier objID;
    private SkeletonAnimator skeletonAnimator;
    private Animator anim;
    /// <summary>
    /// Seconds spent on the ground since the last jump; JumpState zeroes it, and a new jump needs
    /// it to reach jumpDelay.
    /// </summary>
    private float timer;

    private FemaleDataModel female;
    private Rigidbody2D body2D;
    //knows what animal you are controlling if its a snake or a monkey
    private string animalType;
    //dictonary for state machine 
    private Dictionary<AnimalStates, Action> fsm = new Dictionary<AnimalStates, Action>();
    /// <summary>
    /// Minimum ground time before another jump: a press 0.1 s after landing is ignored, while a
    /// press at 0.2 s is accepted.
    /// </summary>
    private float jumpDelay = 0.2f;
    // actual enum that holds all current states
    [SerializeField]
    private AnimalStates curState;
    private enum AnimalStates
    {
        IDLE,
        MOVEMENT,
        JUMP,
        INAIR,
        CLIMB
    }

    void Start()
    {
        // Read once; every state handler checks this data model's isWhisper flag.
        female = GameController.gController.femaleDM;
        //grab skeleton animator for flipping the animal from side to side, only needed for spine animations
        skeletonAnimator = GetComponent<SkeletonAnimator>();
        //get the animator for the animal so we can link it to the SuperStateMachine
        anim = GetComponent<Animator>();
        // the gravity to give back when a climb ends, until a monkey entering a climbable records its own
        priorGravity = GetComponent<Rigidbody2D>().gravityScale;
        // fills the dictonary with all the states
        fsm.Add(AnimalStates.IDLE, IdleState);
        fsm.Add(AnimalStates.MOVEMENT, MovementState);
        fsm.Add(AnimalStates.JUMP, JumpState);
        fsm.Add(AnimalStates.INAIR, InAirState);
        fsm.Add(AnimalStates.CLIMB, ClimbState);
        //set default state to be on
        SetState(AnimalStates.IDLE);


    }

    /// <summary>
    /// Runs the current state's handler, then refreshes animalType and the speeds from the layer,
    /// so a handler works with the values from the previous step. The Rigidbody2D is fetched after
    /// the handler, which means IDLE, the starting state, is the only state that runs before body2D
    /// is set, and it does not touch the body.
    /// </summary>
    void FixedUpdate()
    {
        //checks that there is a state in the fsm dictionary, if there isnt it goes into idle state
        //each function is basically made up of checks be it from the enviroment or input
        //like "am i moving if im not moving go to idle state"
        if (fsm[curState] != null)
        {
            // All five states are registered in Start, so the lookup finds a delegate for every
            // value of curState.
            fsm[curState]();
        }
        else
        {
            SetState(AnimalStates.IDLE);
        }

        // The layer is read every step, so changing the object's layer switches between snake and
        // monkey speeds on the next step.
        AnimalStats();
        //gets the rigidbody of the animal
        body2D = gameObject.GetComponent<Rigidbody2D>();


    }

    /// <summary>
    /// Refreshes the contact flags after physics so that the next FixedUpdate's transitions see
    /// them.
    /// </summary>
    void LateUpdate()
    {
        //checks the collisions
        CollisionCheck();
        //while the character is on the ground it tracks time
        if (isOnGround)
        {
            // Adds frame time, not physics time, because this runs once per rendered frame.
            timer += Time.deltaTime;
        }
        //checks for falling
        CheckForFalling();
        //if its a monkey it passes the bools through to the animator
        if (animalType == "Monkey")
        {
            // Only a monkey's Animator receives these ground, whisper and falling flags.
            anim.SetBool("OnGround", isOnGround);
            anim.SetBool("isWhisper", female.isWhisper);
            anim.SetBool("isFalling", isFalling);
        }

    }
    /// <summary>
    /// When a controlled monkey enters a climbable, it remembers the trigger's ObjectIdentifier,
    /// which OnTriggerStay2D uses to pick the vine type, and records 40 as the gravity to restore
    /// later. A climbable without an ObjectIdentifier leaves objID at its previous value.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        //checks if the prefab is the same as the one in the scene and if its a monkey then sees if there is the ability to climb monkey
        if (controlledAnimal == this.gameObject)
        {
            if (other.tag == "Climbable")
            {
                if (controlledAnimal.layer == LayerMask.NameToLayer("Monkey"))
                {
                    // checks the object if there is one and turns the object into a variable of type object identitfier
                    if (other.GetComponent<ObjectIdentifier>() != null)
                    {
                        objID = other.GetComponent<ObjectIdentifier>();
                    }
                    priorGravity = 40f;
                }

                //set up to see what type of climbable it is. Can be used with other animals.
                if (objID != null)
                {
                    Debug.Log(objID.identity);
                }

            }
        }
    }
    /// <summary>
    /// While a controlled monkey stays inside a climbable with the interact axis non-zero, this
    /// zeroes gravity and forces CLIMB on every physics step, and the vine's identity chooses the
    /// horizontal or vertical climb animation. Once whisper ends, it restores gravity and returns
    /// to IDLE.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {

        if (controlledAnimal == this.gameObject)
        {
            if (other.tag == "Climbable")
            {
                //only proceed if whisper is true
                if (female.isWhisper)
                {//check if monkey layer and checks to see how its climbing, vertical or horizontal
                    // Interact must be held; ClimbState lets go of the vine once the axis drops to
                    // zero or below.
                    if (controlledAnimal.layer == LayerMask.NameToLayer("Monkey") && cInput.GetAxis("FemaleInteract") != 0)
                    {
                        //need to set gravity to 0 so angles dont push monkey away
                        body2D.gravityScale = 0;
                        // An identity other than the two vine names sets no climb bools but still
                        // enters CLIMB below.
                        if (animalType == "Monkey" && objID != null)
                        {

                            if (objID.identity == "VineHorizontal")
                            {
                                climbingHorizontal = true;
                                isClimbing = false;
                                anim.SetBool("climbHorizontal", true);
                                anim.SetBool("isClimbing", false);
                                anim.SetBool("inAir", false);
                            }
                            else if (objID.identity == "VineVertical")
                            {
                                isClimbing = true;
                                climbingHorizontal = false;
                                anim.SetBool("isClimbing", true);
                                anim.SetBool("climbHorizontal", false);
                                anim.SetBool("inAir", false);
                            }

                        }
                        //checks if in the air deactivates jumping
                        if (isJumping)
                        {
                            // Clearing isJumping means the next JumpState will apply its upward
                            // velocity again.
                            isJumping = false;
                        }
                        //start the state
                        SetState(AnimalStates.CLIMB);
                    }
                }
                else if (!female.isWhisper )
                {
                    //if not whisper then everything is set back to false
                    body2D.gravityScale = priorGravity;
                    isClimbing = false;
                    climbingHorizontal = false;
                    anim.SetBool("isClimbing", false);
                    anim.SetBool("climbHorizontal", false);
                    SetState(AnimalStates.IDLE);
                }
            }


        }
    }



    /// <summary>
    /// Leaving a climbable restores gravity and drops the monkey into IDLE if it is grounded, or
    /// INAIR otherwise. When whisper is off, the animal goes to IDLE regardless of its layer.
    /// </summary>
    private void OnTriggerExit2D(Collider2D other)
    {
        if (controlledAnimal == this.gameObject)
        {
            if (other.tag == "Climbable")
            {
                if (female.isWhisper)
                {
                    //if the monkey moves away from the climbable then the player goes back into the normal state
                    if (controlledAnimal.layer == LayerMask.NameToLayer("Monkey"))
                    {
                        body2D.gravityScale = priorGravity;
                        isClimbing = false;
                        climbingHorizontal = false;
                        if (isOnGround)
                        {
                            anim.SetBool("isClimbing", false);
                            anim.SetBool("climbHorizontal", false);
                            anim.SetBool("isIdle", true);
                            SetState(AnimalStates.IDLE);
                        }
                        else
                        {
                            anim.SetBool("isClimbing", false);
                            anim.SetBool("climbHorizontal", false);
                            anim.SetBool("inAir", true);
                            SetState(AnimalStates.INAIR);
                        }
                      
                    }


                    //stopped climbing here
                }
                else if (!female.isWhisper)
                {
                    body2D.gravityScale = priorGravity;
                    isClimbing = false;
                    climbingHorizontal = false;
                    anim.SetBool("isClimbing", false);
                    anim.SetBool("climbHorizontal", false);
                    SetState(AnimalStates.IDLE);
                }
            }
        }
    }

    //draws the circles
    private void OnDrawGizmos()
    {
        // Draws the three probe circles in the editor at the same world positions that
        // CollisionCheck tests.
        Gizmos.color = Color.red;

        Vector2[] Positions = { collisionBottomPosition, collisionFrontPosition, collisionRearPosition };
        //for loop for each one of vector2
        foreach (var pos in Positions)
        {
            var p = pos;
            p.x += transform.position.x;
            p.y += transform.position.y;

            Gizmos.DrawWireSphere(p, collisionRadius);
        }
    }

    //does a collsion check for each of them
    void CollisionCheck()
    {
        // Index 0 holds the front probe result and index 1 the rear.
        bool[] isWallTouching = new bool[2];
        Vector2[] Positions = { collisionFrontPosition, collisionRearPosition, collisionBottomPosition };

        for (int i = 0; i < Positions.Length; i++)
        {
            var p = Positions[i];
            p.x += transform.position.x;
            p.y += transform.position.y;

            //check for the bottom of the animal to set the ground to true
            if (Positions[i] == collisionBottomPosition)
            {
                // Branches match by offset value, so if two offsets are set equal, the earlier
                // branch takes that probe. The returned Collider2D reads as true when
                // any collider on collisionGroundLayers overlaps the circle.
                isOnGround = Physics2D.OverlapCircle(p, collisionRadius, collisionGroundLayers);
            }
            //check the front of the animal and stores it in the wall is touching array
            else if (Positions[i] == collisionFrontPosition)
            {
                isWallTouching[0] = Physics2D.OverlapCircle(p, collisionRadius, collisionGroundLayers);
            }
            //check the rear of the animal and stores it in the wall is touching array
            else if (Positions[i] == collisionRearPosition)
            {
                isWallTouching[1] = Physics2D.OverlapCircle(p, collisionRadius, collisionGroundLayers);
            }
        }

        //if the animal is touching a wall with either its front or rear then the sides will be set to true
        if (isWallTouching[0] || isWallTouching[1])
        {
            // Recomputed from scratch on each call, so the flag reflects only the current frame's
            // overlap.
            isOnWall = true;
        }
        //if its not touching any of the sides it will be set to false
        if (!isWallTouching[0] && !isWallTouching[1])
        {
            isOnWall = false;
        }
    }

    //checks the gravity on the axis and if its falling will set the state
    public void CheckForFalling()
    {
        if (body2D != null)//checking the impulse force of gravity on the y axis then setting it to the state if its falling it will be here
        {
            // Falling starts once the body moves down faster than 0.2 units per second while it is
            // not grounded.
            if (body2D.velocity.y < -0.2f && !isOnGround)
            {
                isFalling = true;
            }
            else if (body2D.velocity.y >= 0.1f && isFalling || isOnGround)
            {
                // Because && binds tighter than ||, touching ground alone clears the flag, as does
                // rising at 0.1 or more. Vertical speeds between -0.2 and 0.1 keep the previous
                // value.
                isFalling = false;
            }
        }
    }

    private void AnimalStats()
    {
        // Uses the layer name as the animal type; any layer other than Snake or Monkey keeps the
        // speeds from the last match, or zero.
        animalType = LayerMask.LayerToName(this.gameObject.layer);

        if (animalType == "Snake")
        {
            speedHorizontal = snakeSpeedHorizontal;
            speedVertical = snakeSpeedVertical;
        }
        else if (animalType == "Monkey")
        {
            speedHorizontal = monkeySpeedHorizontal;
            speedVertical = monkeySpeedVertical;
            climbSpeed = monkeyClimbSpeed;
        }

    }
    //reset all the statemachine inside of the animals to their default
    public void ResetAnimal()
    {
        // Hands the animal back to its own controller by re-enabling the SnakeController or
        // MonkeyStateMachine on controlledAnimal, chosen by this instance's animalType.
        if (animalType == "Snake")
        {
            controlledAnimal.GetComponent<SnakeController>().enabled = true;

        }

        if (animalType == "Monkey")
        {
            controlledAnimal.GetComponent<MonkeyStateMachine>().enabled = true;

        }

    }

    void SetState(AnimalStates nextState)
    {
        //set the current state to be the next state
        curState = nextState;
    }

    /// <summary>
    /// Horizontal input moves the animal to MOVEMENT, and a grounded jump press after jumpDelay
    /// moves it to JUMP. The jump check runs second, so a jump press wins when both happen in one
    /// step.
    /// </summary>
    void IdleState()
    {
        if (female.isWhisper)
        {
            if (controlledAnimal == this.gameObject)
            {
                if (animalType == "Monkey")
                {
                    anim.SetBool("isIdle", true);
                    anim.SetBool("isWalking", false);
                }
                //if any movement is made then the character moves to the movement state
                if (cInput.GetAxis("FemaleHorizontal") != 0)
                {
                    SetState(AnimalStates.MOVEMENT);
                }
                //when jumping pressed it goes into the jump state
                if (isOnGround && cInput.GetButtonDown("FemaleJump"))
                {
                    // A press made before timer reaches jumpDelay is dropped rather than queued,
                    // since the button-down check is true only on the press.
                    if (timer >= jumpDelay)
                    {
                        if (animalType == "Monkey")
                        {
                            anim.SetBool("jumpEnter", true);
                            anim.SetBool("isIdle", false);
                        }


                        SetState(AnimalStates.JUMP);

                    }

                }
            }
        }
    }


    void MovementState()
    {
        if (female.isWhisper)
        {
            if (controlledAnimal == this.gameObject)
            {
                //checks for input on the x axis
                if (body2D != null)
                {
                    // The x speed is input times speedHorizontal, so an axis of 0.5 with the
                    // monkey's 300 gives 150. The y velocity is kept so that gravity and jumps
                    // carry through.
                    horizontal = cInput.GetAxis("FemaleHorizontal");
                }
                    //gets the speed of the character to be used in the next step
                    float speed = horizontal * speedHorizontal;
                //moving the character velocity need to export the value as a 2d vector and check against the horizontal/ getting the rigidbody
                body2D.velocity = new Vector2(speed, body2D.velocity.y);
                //flips the character left or right depending on the direction
                if (speed < 0)
                {

                    // Moving left clears flipX and moving right sets it; zero speed keeps the last
                    // facing.
                    skeletonAnimator.skeleton.flipX = false;
                }
                else if (speed > 0)
                {

                    skeletonAnimator.skeleton.flipX = true;
                }

                if (animalType == "Monkey")
                {
                    anim.SetBool("isIdle", false);
                    anim.SetBool("isWalking", true);
                }
                //if the character is not moving then the character will go back to idle state
                if (body2D.velocity == Vector2.zero)
                {
                    // Both velocity components must be exactly zero, so sliding or falling with no
                    // input stays in MOVEMENT.
                    SetState(AnimalStates.IDLE);
                }
                //jump on the ground with jump button
                if (isOnGround && cInput.GetButtonDown("FemaleJump") && !anim.GetBool("jumpEnter"))
                {
                    // The Animator's jumpEnter must be clear, so a jump already begun on the
                    // Animator is not started twice.
                    if (timer >= jumpDelay)
                    {
                        if (animalType == "Monkey")
                        {
                            anim.SetBool("isWalking", false);
                            anim.SetBool("isIdle", false);
                            anim.SetBool("jumpEnter", true);
                        }
                        SetState(AnimalStates.JUMP);

                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the y velocity to speedVertical on every step the body is still grounded, for example
    /// 600 for the monkey. Once the body leaves the ground, it marks the jump and moves to INAIR.
    /// </summary>
    void JumpState()
    {
        //set the timer to 0 so the character cant jump again in the air or on the ground
        timer = 0;
        if (female.isWhisper)
        {
            if (controlledAnimal == this.gameObject)
            {
                //gives the jump an impulse on the y axis using the speedvertical
                if (isJumping == false)
                {
                    body2D.velocity = new Vector2(body2D.velocity.x, speedVertical);

                }
                if (!isOnGround)
                {
                    isJumping = true;
                    if (animalType == "Monkey")
                    {
                        anim.SetBool("inAir", true);
                        anim.SetBool("jumpEnter", false);
                    }
                    SetState(AnimalStates.INAIR);

                }
            }
        }

    }

    /// <summary>
    /// Air control is softer than ground control: full input on a monkey gives 300 / 1.25 = 240.
    /// Transitions are checked in order, so landing sets IDLE but an active vertical climb
    /// overrides it with CLIMB in the same step.
    /// </summary>
    void InAirState()
    {
        if (female.isWhisper)
        {
            if (controlledAnimal == this.gameObject)
            {
                //checks input on the x axis
                horizontal = cInput.GetAxis("FemaleHorizontal");
                //get the speed but divides by the number so it doesnt go flying off
                float speed = horizontal * speedHorizontal / 1.25f;
                //applies the same as the movement state only using a different float
                body2D.velocity = new Vector2(speed, body2D.velocity.y);
                if (speed < 0)
                {

                    skeletonAnimator.skeleton.flipX = false;
                }
                else if (speed > 0)
                {

                    skeletonAnimator.skeleton.flipX = true;
                }
                //if jumping and on the ground stop jumping
                if (isJumping && isOnGround)
                {

                    isJumping = false;
                    if (animalType == "Monkey")
                    {
                        anim.SetBool("inAir", false);
                    }
                    SetState(AnimalStates.IDLE);
                }
                //if the character is on the ground then it goes back to being idle
                if (isOnGround)
                {
                    if (animalType == "Monkey")
                    {
                        anim.SetBool("inAir", false);
                    }
                    SetState(AnimalStates.IDLE);
                }
                // isClimbing is set by OnTriggerStay2D on a vertical vine.
                if (isClimbing)
                {
                    isJumping = false;
                    if (animalType == "Monkey")
                    {
                        anim.SetBool("inAir", false);
                    }
                    SetState(AnimalStates.CLIMB);
                }

            }
        }
    }

    /// <summary>
    /// Velocity follows both axes scaled by climbSpeed, with no gravity because it was zeroed on
    /// entry. A full diagonal of (1, 1) with climbSpeed 200 moves at about 283. Releasing interact
    /// restores gravity and picks IDLE or INAIR from isOnGround.
    /// </summary>
    void ClimbState()
    {
        if (female.isWhisper)
        {
            if (controlledAnimal == this.gameObject)
            {


                //set up for future climbable types can add up down left right
                float horizontal = 0, vertical = 0;


                horizontal = cInput.GetAxis("FemaleHorizontal");

                vertical = cInput.GetAxis("FemaleVertical");

                // The Animator's climbSpeed is the absolute sum of the two axes, so 0.5 and 0.3
                // give 0.8.
                anim.SetFloat("climbSpeed", (Math.Abs(horizontal + vertical)));
                Vector2 direction = new Vector2(horizontal, vertical);
                //set up for climbing sticks in scene can be used for sticks with spikes
                body2D.velocity = direction * climbSpeed;
                if (horizontal < 0)
                {

                    skeletonAnimator.skeleton.flipX = false;
                }
                else if (horizontal > 0)
                {

                    skeletonAnimator.skeleton.flipX = true;
                }



                // A zero or negative interact value ends the climb even while the monkey is still
                // inside the climbable. OnTriggerStay2D re-enters CLIMB on the next step in which
                // the axis is held.
                if (cInput.GetAxis("FemaleInteract") <= 0)
                {
                    isClimbing = false;
                    climbingHorizontal = false;
                    body2D.gravityScale = priorGravity;
                    if (isOnGround)
                    {
                        anim.SetBool("isClimbing", false);
                        anim.SetBool("climbHorizontal", false);
                        anim.SetBool("isIdle", true);
                        SetState(AnimalStates.IDLE);
                    }
                    else
                    {
                        anim.SetBool("isClimbing", false);
                        anim.SetBool("climbHorizontal", false);
                        anim.SetBool("inAir", true);
                        SetState(AnimalStates.INAIR);
                    }
                }
            }
        }
    }
}
