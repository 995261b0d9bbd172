/*
 * Drives a two-player 2D platform character, where isMale chooses which cInput axes and which
 * InputCheck buttons it reads. Each Update runs ground, wall and ceiling probes, samples buttons,
 * then handles jump, crouch and roll. Each FixedUpdate applies walking, facing, vertical input,
 * dragging, climbing and grabbing. LateUpdate then releases objects whose release flags were
 * raised and polls the skill hooks. Trigger callbacks arm the can-flags (grab_can, climb_can,
 * drag_can) and the target references that the behaviours consume, and the reset methods clear
 * them and restore saved speeds and gravity.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Awake fetches InputCheck and ButtonChecks indexes it every frame, so the component has to be
/// present.
/// </summary>
[RequireComponent(typeof(InputCheck))]
public class Characters : MonoBehaviour
{
    [Space(10)]
    [Header("Character Identifier")]
    public bool isMale;
    [HideInInspector] public bool enableLongJump;
    /// <summary>
    /// Paid for rolls: OnRollBehaviour rolls only when Energy is at least rollEnergyCost, and
    /// subtracts that cost when it does.
    /// </summary>
    [HideInInspector] public float Energy;
    /// <summary>
    /// The setter writes isGliding only when the value changes. MovementBehaviour reads this
    /// property to give full speed control in the air while gliding.
    /// </summary>
    protected bool IsGlidding {
        get { return isGliding; }
        set
        {
            if (isGliding != value)
            {
                isGliding = value;
            }
        }
    }

    #region Movement Settings

    [Space(10)]
    [Header("Movement Settings")]
    public float speedHorizontal = 300;
    public float speedRun = 500;
    public float Horizontal { get { return horizontal; } }
    public float Vertical { get { return vertical; } }
    public bool isFacingRight = true;

    #endregion

    #region Jump Settings

    [Space(10)]
    [Header("Jump Settings")]

    public float speedVertical = 600;
    /// <summary>
    /// Random multiplier range for speedVertical in OnJumpBehaviour. With 600 and (0.9, 1) a jump
    /// leaves at 540 to 600 units per second.
    /// </summary>
    public Vector2 speedJumpRange = new Vector2(0.9f, 1f);
    /// <summary>
    /// Applied on top of the random jump speed while isLongJumping, for example 600 * 1.5 = 900.
    /// </summary>
    [HideInInspector] public float longJumpMultiplier = 1.5f;
    [Space(5)]
    [SerializeField] protected float longJumpDelay = 0.1f;

    #endregion

    #region Collision Settings

    [Space(10)]
    [Header("Collision Settings")]
    public LayerMask collisionGroundLayers;
    public PhysicMaterial materialFrictionless;
    public PhysicMaterial materialWithFriction;

    #region Collision Position and Size (World Space)

    /// <summary>
    /// Probe offsets are added straight to transform.position and are not scaled by localScale, so
    /// flipping the character does not mirror them.
    /// </summary>
    public Vector2 collisionBottomPosition = new Vector2(0f, -90f);
    public Vector2 collisionRightPosition = new Vector2(10f, -50f);
    public Vector2 collisionLeftPosition = new Vector2(-10f, -50f);
    /// <summary>
    /// The ceiling probe runs along the segment from the Origin offset to the End offset and casts
    /// collisionTopDistance-long rays upward from evenly spaced points on it.
    /// </summary>
    public Vector2 collisionTopPositionOrigin = new Vector2(-50f, -50f);
    public Vector2 collisionTopPositionEnd = new Vector2(50f, -50f);
    public float collisionTopDistance = 90f;
    public Vector2 collisionSize = new Vector2(50f, 50f);
    /// <summary>
    /// Number of segments the ceiling line is split into, so verticalSplitCollision + 1 rays are
    /// cast. It must be above zero because the spacing divides by it. With 4 and x from -50 to 50,
    /// rays start at -50, -25, 0, 25 and 50.
    /// </summary>
    public int verticalSplitCollision = 4;
    /// <summary>
    /// Radius of the two wall circles. The ground probe uses the collisionSize box instead.
    /// </summary>
    public float collisionRadius = 50f;

    #endregion
    public Color collisionDebugColor = Color.magenta;

    #endregion

    #region Rolling Settings
    [Space(10)]
    [Header("Rolling Settings")]

    public float rollSpeed = 1500;
    /// <summary>
    /// Seconds counted by ButtonChecks before another roll may start.
    /// </summary>
    [HideInInspector] public float rollCooldown = 1f;
    [HideInInspector] public float rollAnimationDuration = .5f;
    public int rollEnergyCost = 42;
    protected bool rollCoolingDown;
    /// <summary>
    /// Set when a roll starts and cleared by ButtonChecks once rollAnimationDuration has passed.
    /// Until then RollBehaviour will not start a new roll.
    /// </summary>
    protected bool isRollingCalledAtLeastOnce;
    protected float rollAnimationDuration_counter;
    protected float rollCooldown_counter;
    #endregion
    #region Drag Settings

    [Space(10)]
    [Header("Drag Settings")]
    public float dragCharacterSpeed = 150f;
    public float dragObjectPullForce = 150f;
    public float dragObjectPushForce = 150f;
    /// <summary>
    /// x is the centre distance beyond which MoveAlongBehaviour switches to the pull or push force.
    /// Past y the drag is released.
    /// </summary>
    public Vector2 drag_distanceRange = new Vector2(152f, 153f);
    public string drag_tag = "Drag";
    public Color drag_distanceDebugColor = Color.cyan;
    /// <summary>
    /// Captured from the inspector speeds in InitializeVariables at Start. Both reset methods copy
    /// them back after drag or grab have changed the speeds.
    /// </summary>
    protected float savedSpeedWalk;
    protected float savedSpeedRun;
    protected bool drag_can;
    protected bool drag_pressed;
    protected bool drag_released;
    protected GameObject drag_object;
    protected Rigidbody2D drag_rigidbody;
    protected bool drag_isTouchingObject;
    #endregion

    #region Grab Settings

    [Space(10)]
    [Header("Grab Settings")]
    public Transform grab_parentObject;
    [HideInInspector] public Transform grab_object;
    public Rigidbody2D grab_rigidbody;
    /// <summary>
    /// Gravity scale of the grabbed body at grab time, written back by ResetGrabbedObject.
    /// </summary>
    protected float grab_priorGravityScale;
    public string grab_tag = "Grab";
    [Space(5)]
    public float grab_smoothTime = .3f;
    public Vector2 grab_offset = new Vector2(0.1f, 0.1f);
    /// <summary>
    /// Per-axis force used only by OnGrabBehaviourUsingVelocity, and multiplied by
    /// grab_forceMultiplier.
    /// </summary>
    public Vector2 grab_force = new Vector2(500, 800);
    public float grab_forceMultiplier = 2f;
    public bool grab_can;
    protected bool grab_pressed;
    public bool grab_released;

    #endregion

    #region Throw Settings
    [Space(10)]
    [Header("Throw Settings")]

    public float throw_timeHold = 0.2f;
    protected float throw_timeHold_counter;
    [Tooltip("Place throwing force values in positive numbers")]
    public Vector2 throw_force = new Vector2(50f, 50f);

    #endregion

    /// <summary>
    /// Recomputed every Update: true while a ceiling ray hits or a throw is active. It lets
    /// FlipCharacterScale follow the raw axis when the horizontal field is not being refreshed.
    /// </summary>
    public bool allowFlippingNoShame;

    #region Private/Hidden Variables

    #region Components

    /// <summary>
    /// These component references are filled in Awake from the same GameObject.
    /// </summary>
    [HideInInspector] public Rigidbody2D body2D;
    [HideInInspector] public CapsuleCollider2D collider;
    [HideInInspector] public BoxCollider2D _bCollider;
    [HideInInspector] public SpriteRenderer spriteRend;

    #endregion

    #region State Machine Bools

    [Space(10)]
    [Header("State Machine Bools")]

    [HideInInspector] public bool isRunning;
    [HideInInspector] public bool isWalking;
    [HideInInspector] public bool isIdle;
    [HideInInspector] public bool isStuned;
    public bool isCrouching;
    [HideInInspector] public bool isOnGround;
    [HideInInspector] public bool isOnWall;
    [HideInInspector] public bool isCollidingTop;
    public bool isRolling;
    public bool isDragging;
    [HideInInspector] public bool isGrabbing;
    [HideInInspector] public bool isThrowing;
    [HideInInspector] public bool isOnMoss;
    [HideInInspector] public bool isOnSlime;
    
    [HideInInspector] public bool isGliding;
    [HideInInspector] public bool isSitting;
    public bool isSkill1;
    public bool isSkill2;
    public bool isSkill3;

    [HideInInspector] public bool isDead;
    public bool characterInFan;

    #endregion

    #region Local Helper Variables
    protected float horizontal;
    protected float vertical;

    public bool isJumping;
    protected bool canJumpShort;
    protected bool canLongJump;
    protected bool isHoldingJump;
    protected bool isLongJumping;
    protected float longJumpDelay_counter;
    protected float longJumpDuration_counter;
    #endregion

    #region Climb Behaviour
    [Header("Climb Settings")]
    protected bool climb_can;
    public bool isClimbing;
    [HideInInspector] public bool isClimbHorizontal;
    public bool isClimbVertical;
    protected float speedMultiplierSlime = 0.3f;

    [SerializeField] protected float climb_speed = 200f;
    [HideInInspector] public float character_priorGravityScale; //used to hold the body2D.gravityScale value (usually 1), so it can be reset to it;
    public string climb_tag = "Climb";
    #endregion

    // Encapsulation: the first character of each kind, kept across loads; later copies destroy themselves
    private static readonly Dictionary<System.Type, Characters> charactersScript = new Dictionary<System.Type, Characters>();

    #region Input Script 
    [HideInInspector] public InputCheck input;
    #endregion

    #region Carts (Vagoneta) Behaviour
    [HideInInspector] public bool isTeleporting;
    #endregion

    #region Freeze Button Manager

    private bool freezePressed;
    #endregion

    private ObjectIdentifier mainObjectIdentifier;

    /// <summary>
    /// Horizontal speed carried between MovementBehaviour calls, so airborne motion keeps its
    /// momentum.
    /// </summary>
    private float presserve_last_velocity;

    #endregion

    #region Unity Methods

    /// <summary>
    /// GetType() keys the registry, so each subclass gets its own slot. Unity's == treats a
    /// destroyed registered object as null, which lets a later instance take over its slot.
    /// </summary>
    protected virtual void Awake()
    {
        body2D = GetComponent<Rigidbody2D>();
        collider = GetComponent<CapsuleCollider2D>();
        _bCollider = GetComponent<BoxCollider2D>();
        spriteRend = GetComponent<SpriteRenderer>();
        input = GetComponent<InputCheck>();
        #region Character Identifier Code
        Characters _kept;
        charactersScript.TryGetValue(GetType(), out _kept);
        if (_kept == null)
        {
            // The first instance of a type survives scene loads. A copy that appears when the same
            // scene loads again hits the else branch.
            DontDestroyOnLoad(gameObject);
            charactersScript[GetType()] = this;
        }
        else if (_kept != this)
        {
            // Only the newcomer is destroyed; the kept instance carries on. Awake has already
            // cached components on this object before the destroy request.
            Destroy(gameObject);
        }
        #endregion

    }

    /// <summary>
    /// The speeds and gravity are captured here, before any drag, grab or climb has changed them.
    /// </summary>
    protected virtual void Start()
    {
        InitializeVariables();
        StorePriorGravity();
    }

    /// <summary>
    /// When stunned, all of Update is skipped, including probes, so the ground, wall and ceiling
    /// flags keep their last values.
    /// </summary>
    protected virtual void Update()
    {
        if (isStuned)
            return;

        // Probes run first so that isOnGround is current for the jump and roll checks that follow,
        // and ButtonChecks runs before the behaviours that consume its flags.
        CollisionCheck();
        ButtonChecks();
        if (!isStuned)
        {
            if (!isDragging && !isClimbing && !isThrowing && !isOnMoss)
                JumpBehaviour();
        }
        if (!isDragging && !isThrowing && !isGrabbing)
        {
            CrouchBehaviour();
            RollBehaviour();
        }

        if(isCollidingTop || isThrowing)
        {
            allowFlippingNoShame = true;

        }
        else
        {
            allowFlippingNoShame = false;
        }
    }

    /// <summary>
    /// Runs after Update and after the physics trigger callbacks. Releases flagged earlier in the
    /// frame are therefore applied in the same frame, and this happens even while stunned.
    /// </summary>
    protected virtual void LateUpdate()
    {
        ConstantChecks();
        ObjectIdentifierOnGrabSustain();

        // The base skill hooks only clear their flags. Subclasses override them to raise the
        // flags.
        GetSkill1();
        GetSkill2();
        GetSkill3();
    }

    /// <summary>
    /// Only raises the release flags; LateUpdate's ConstantChecks performs the actual drop. Passing
    /// false unfreezes.
    /// </summary>
    public virtual void FreezeMovement(bool _condition)
    {
        ResetInteractiveObjects();
        isRunning = isWalking = isIdle = isCrouching = isRolling = isDragging = isGrabbing = isThrowing = false;

        isStuned = _condition;
    }

    /// <summary>
    /// Split in two so that subclasses can replace the movement part and keep the shared handling.
    /// </summary>
    protected virtual void FixedUpdate()
    {
        DifferingFixedUpdates();
        SharedFixedUpdates();
    }

    protected virtual void DifferingFixedUpdates()
    {
        if (isStuned)
            return;

        // When skipped, horizontal velocity is not written that step, so the body keeps whatever
        // physics gives it.
        if (!isCrouching && !isThrowing && !isOnMoss)
            WalkRunBehaviour();
    }

    protected virtual void SharedFixedUpdates()
    {
        if (isStuned)
            return;

        // While dragging, facing, vertical input and the start of a new drag, climb or grab are
        // all suspended. Throwing or grabbing suspends the last four.
        if (!isDragging)
        {
            FlipCharacterScale();

            if (!isThrowing && !isGrabbing)
            {
                VerticalMovementBehaviour();
                DraggingBehaviour();
                ClimbBehavior();
                GrabbingBehaviour();
            }
        }

        if (isGrabbing)
        {
            OnGrabBehaviour();
        }

        #region Movement Rework
        // Drag movement and climb movement exclude each other, and neither runs during a throw.
        if (!isThrowing)
        {
            if (isDragging && !isClimbing)
            {
                OnDragBehaviour();
            }

            if (isClimbing && !isDragging)
            {
                ClimbingMovementControl();
            }
        }
        #endregion
    }

    public virtual bool GetSkill1() { isSkill1 = false; return false; }
    public virtual bool GetSkill2() { isSkill2 = false; return false; }
    public virtual bool GetSkill3() { isSkill3 = false; return false; }

    #endregion
    #region Methods

    #region Tipical Methods

    #region Variables Initializer

    protected virtual void InitializeVariables()
    {
        // The saved speeds become the restore values for both reset methods. drag_rigidbody starts
        // as the character's own body.
        savedSpeedWalk = speedHorizontal;
        savedSpeedRun = speedRun;
        drag_rigidbody = body2D;
    }

    #endregion

    #region Collision Check

    /// <summary>
    /// Ground uses a box, walls use two circles, and the ceiling uses a fan of upward rays, all on
    /// collisionGroundLayers.
    /// </summary>
    protected virtual void CollisionCheck()
    {
        bool[] _onWall = new bool[2]; //OnWall structure - [0] OnRightCollider, [1] OnLeftCollider

        Vector2[] _lateralCollisionChecks = new Vector2[3] { collisionRightPosition, collisionLeftPosition, collisionBottomPosition };

        for (int _i = 0; _i < _lateralCollisionChecks.Length; _i++)
        {
            Vector2 _origin = _lateralCollisionChecks[_i];
            _origin.x += transform.position.x;
            _origin.y += transform.position.y;

            // Entries are matched by value. If two offsets are equal, the first matching branch
            // takes that entry, so a right offset equal to the bottom one would only set
            // isOnGround.
            if (_lateralCollisionChecks[_i] == collisionBottomPosition)
                isOnGround = Physics2D.OverlapBox(_origin, collisionSize, 0, collisionGroundLayers);
            else if (_lateralCollisionChecks[_i] == collisionRightPosition)
                _onWall[0] = Physics2D.OverlapCircle(_origin, collisionRadius, collisionGroundLayers);
            else if (_lateralCollisionChecks[_i] == collisionLeftPosition)
                _onWall[1] = Physics2D.OverlapCircle(_origin, collisionRadius, collisionGroundLayers);
        }

        // This is a direction vector of length collisionTopDistance. Raycast limits the hit
        // distance and DrawRay draws the same length.
        Vector3 _topRay = new Vector3(0, collisionTopDistance, 0);
        Vector3 _origin2 = transform.position;
        _origin2.y += collisionTopPositionOrigin.y;
        _origin2.x += collisionTopPositionOrigin.x;
        Vector3 _end = transform.position;
        _end.y += collisionTopPositionEnd.y;
        _end.x += collisionTopPositionEnd.x;

        Vector3 _lastPosition = _origin2;
        // Example: origin x -50 and end x 50 give 100 / 4 = 25. The start is backed up one step so
        // that the first increment lands on the origin. Abs makes the rays always advance
        // rightward from the origin.
        float _lineDistance = Mathf.Abs(_origin2.x - _end.x);
        float _distance = _lineDistance / verticalSplitCollision;
        _lastPosition.x -= _distance;
        int _rayValue = 0;

        for (int _i = 0; _i < verticalSplitCollision + 1; _i++)
        {
            _lastPosition.x += _distance;
            if (Physics2D.Raycast(_lastPosition, _topRay, collisionTopDistance, collisionGroundLayers))
            {
                _rayValue++;
            }

            Debug.DrawRay(_lastPosition, _topRay, Color.red);
        }

        // Any single ray hit counts as a ceiling, and CrouchBehaviour then keeps the character
        // crouched.
        if (_rayValue != 0)
            isCollidingTop = true;
        else
            isCollidingTop = false;

        // True when either wall circle overlaps; DraggingBehaviour requires it.
        if (_onWall[0] || _onWall[1])
            isOnWall = true;
        if (!_onWall[0] && !_onWall[1])
            isOnWall = false;

        // Landing ends the jump and re-arms canLongJump. While airborne, idle is cleared.
        if (isOnGround)
        {
            canLongJump = true;
            isJumping = false;
        }
        else
            isIdle = false;
    }

    #endregion

    #region Simple Movement
    protected virtual void MovementBehaviour()
    {
        bool _run = false;
        float _currentHorizontalSpeed = 0;

        // Holding interact selects speedRun over speedHorizontal.
        if (body2D)
        {
            if (isMale)
            {
                horizontal = cInput.GetAxis("MaleHorizontal");
                _run = input.GetButton[Button.MaleInteract].Hold;
            }
            else if (!isMale)
            {
                horizontal = cInput.GetAxis("FemaleHorizontal");
                _run = input.GetButton[Button.FemaleInteract].Hold;
            }
        }

        // On the ground or while gliding, speed follows input directly: axis 1 with run held gives
        // 500, without it 300.
        if (isOnGround || IsGlidding)
        {
            _currentHorizontalSpeed = horizontal * (_run ? speedRun : speedHorizontal);
        }

        if (!IsGlidding && !isOnGround)
        {
            // In the air, reversing input flips the carried speed and shrinks it by 10 percent,
            // for example 300 with input -1 becomes -270. Mathf.Sign(0) is 1, so a zero carry with
            // negative input gives 0 and is seeded next.
            if (Mathf.Sign(presserve_last_velocity) != Mathf.Sign(horizontal) && horizontal != 0)
            {
                presserve_last_velocity *= -0.9f;
            }
            // Starting to move from a standstill in the air seeds 60 percent of walk speed: input
            // 0.5 at 300 gives 90.
            if (presserve_last_velocity == 0 && horizontal != 0)
            {
                presserve_last_velocity = horizontal * speedHorizontal * 0.6f;
                
                Debug.Log(presserve_last_velocity);
            }

            _currentHorizontalSpeed = presserve_last_velocity;
        }

        if (isCrouching)
            _currentHorizontalSpeed = 0;

        // Stored so the next call continues from it; crouching stores 0.
        presserve_last_velocity = _currentHorizontalSpeed;

            body2D.velocity = new Vector2(_currentHorizontalSpeed, body2D.velocity.y);
    }

    /// <summary>
    /// Experimental(?) Run and Walk Behaviour. early tests prove that could be interesting;
    /// </summary>
    protected virtual void WalkRunBehaviour()
    {
        //Get Input
        if (body2D)
        {
            // Speed is always axis times speedRun, so with analog input the stick magnitude
            // decides the state. With run 500 and walk 300, an axis above 0.6 counts as running,
            // and 0.5 (250) counts as walking.
            if (isMale)
                horizontal = cInput.GetAxis("MaleHorizontal");
            else if (!isMale)
                horizontal = cInput.GetAxis("FemaleHorizontal");
        }
        float _currentHorizontalSpeed = horizontal * speedRun;

        if (isCrouching)
            _currentHorizontalSpeed = 0;


        if (Mathf.Abs(_currentHorizontalSpeed) > speedHorizontal)
        {
            isRunning = true;
            isWalking = isIdle = !isRunning;
        }
        else if (Mathf.Abs(_currentHorizontalSpeed) != 0)
        {
            isRunning = isIdle = false;
            isWalking = !isRunning;
        }
        else
        {
            isIdle = true;
            isRunning = isWalking = false;
        }

        // Slime scales speed by 0.3 unless dragging, so 500 becomes 150.
        body2D.velocity = new Vector2(_currentHorizontalSpeed * ((isOnSlime && !isDragging) ? speedMultiplierSlime : 1), body2D.velocity.y);
    }

    /// <summary>
    /// Unlike WalkRunBehaviour, this chooses run or walk speed by whether interact is held, then
    /// sets the state flags from that choice.
    /// </summary>
    protected virtual void SimpleMoveBehaviour()
    {
        bool _run = false;

        // Pega o input (horizontal) para andar na entrada
        if (body2D)
        {
            if (isMale)
            {
                horizontal = cInput.GetAxis("MaleHorizontal");
                _run = input.GetButton[Button.MaleInteract].Hold;
            }
            else if (!isMale)
            {
                horizontal = cInput.GetAxis("FemaleHorizontal");
                _run = input.GetButton[Button.FemaleInteract].Hold;
            }
        }
        var _currentHorizontalSpeed = horizontal * (_run ? speedRun : speedHorizontal);

        if (isCrouching)
            _currentHorizontalSpeed = 0;

        if (_run && Mathf.Abs(_currentHorizontalSpeed) > speedHorizontal)
        {
            isRunning = true;
            isWalking = isIdle = !isRunning;
        }
        else if (!_run && Mathf.Abs(_currentHorizontalSpeed) != 0)
        {
            isRunning = isIdle = false;
            isWalking = !isRunning;

        }
        else
        {
            isIdle = true;
            isRunning = isWalking = false;
        }

        body2D.velocity = new Vector2(_currentHorizontalSpeed, body2D.velocity.y);
    }
    #endregion

    #region Special Movement

    #region Jump Behaviour

    public virtual void SimpleJumpBehaviour(Rigidbody2D _rigidbody, float _speed, bool _onGround, string _axis)
    {
        if (_rigidbody != null)
        {
            // Any non-zero value on the named axis counts as a press. A null rigidbody is ignored.
            bool _checkAxis = cInput.GetAxis(_axis) == 0 ? false : true;

            if (_onGround && _checkAxis)
            {
                _rigidbody.velocity = new Vector2(_rigidbody.velocity.x, _speed);
            }
        }
    }

    /// <summary>
    /// GetButtonDown is true only on the press frame. canJumpShort also lets ConstantChecks clear a
    /// pending drag release.
    /// </summary>
    public virtual void JumpBehaviour()
    {
        if (isMale)
        {
            canJumpShort = cInput.GetButtonDown("MaleJump");
        }
        else if (!isMale)
            canJumpShort = cInput.GetButtonDown("FemaleJump");
         
        // Moss and slime block jumping, and isOnGround is fresh from this frame's CollisionCheck.
        if (body2D && isOnGround && canJumpShort && !isOnMoss && !isOnSlime)
        {
            OnJumpBehaviour();
        }
    }

    /// <summary>
    /// Only fires in the air and once per long jump. OnJumpBehaviour clears isLongJumping after
    /// applying the stronger jump.
    /// </summary>
    protected virtual void LongJumpBehaviour()
    {
        if (!isOnGround && !isLongJumping)
        {
            isLongJumping = true;
            OnJumpBehaviour();
        }
    }

    protected virtual void OnJumpBehaviour()
    {
        isJumping = true;

        if (isJumping)
        {
            // Example: 600 * 0.95 = 570, and with a long jump 570 * 1.5 = 855. Crouching leaves
            // velocity untouched, but isJumping is still set.
            var _currentVerticalSpeed = speedVertical * Random.Range(speedJumpRange.x, speedJumpRange.y);
            var _jumpPower = _currentVerticalSpeed * (isLongJumping ? longJumpMultiplier : 1);
            if (!isCrouching)
            {
                body2D.velocity = new Vector2(body2D.velocity.x, _jumpPower);

                if (isLongJumping)
                {
                    isLongJumping = false;
                }
            }
        }
    }
    #endregion

    #region Vertical Behaviour
    /// <summary>
    /// Stores the vertical axis for CrouchBehaviour. This runs from FixedUpdate while
    /// CrouchBehaviour runs from Update.
    /// </summary>
    protected virtual void VerticalMovementBehaviour()
    {
        if (body2D != null)
        {
            if (isMale)
            {
                vertical = cInput.GetAxis("MaleVertical");
            }
            else if (!isMale)
            {
                vertical = cInput.GetAxis("FemaleVertical");
            }
        }
    }

    #endregion

    #region Grab Behaviour

    protected virtual void GrabbingBehaviour()
    {
        // Requires a trigger-armed grab_object, the grab input, standing upright and not already
        // grabbing. A target without a Rigidbody2D is ignored.
        if (!isCrouching && grab_can && grab_pressed && grab_object != null && !isGrabbing)
        {

            ObjectIdentifier _localObjectIdentifier = null;

            if (grab_object.gameObject.GetComponent<Rigidbody2D>() != null)
            {
                grab_rigidbody = grab_object.gameObject.GetComponent<Rigidbody2D>();
                _localObjectIdentifier = grab_object.gameObject.GetComponent<ObjectIdentifier>();
            }
            else { return; }

            // Both speeds become half the walk speed, for example 300 gives 150 for walking and
            // running alike. ResetGrabbedObject restores them.
            speedRun = speedHorizontal = speedHorizontal / 2;

            grab_priorGravityScale = grab_rigidbody.gravityScale;

            if (_localObjectIdentifier != null)
            {
                _localObjectIdentifier.Grab(grab_rigidbody, isMale);
            }
            grab_rigidbody.gameObject.transform.localRotation = Quaternion.identity;

            isGrabbing = true;
            // Clearing the press stops the same input from triggering another grab attempt.
            grab_pressed = false;
        }
    }

    protected virtual void ObjectIdentifierOnGrabSustain()
    {
        // Watches the identifier last seen on a grab trigger and drops the held object once that
        // identifier reports isBeingUsed.
        if (lastObjectIdentifier == null)
            return;

        if (lastObjectIdentifier.isBeingUsed)
        {
            ResetGrabbedObject();
        }
    }

    /// <summary>
    /// Handles the behaviour behind grabbing an object and holding it above the player (Smash Brothers Down B like effect);
    /// </summary>
    protected virtual void OnGrabBehaviour()
    {
        // The grabbed transform ends each call placed exactly at grab_parentObject. Nothing
        // happens if either reference is null.
        if (grab_object != null && grab_parentObject != null)
        {
            Vector3 _currentPosition = grab_object.position;
            _currentPosition.x = Mathf.Lerp(grab_parentObject.position.x, grab_object.position.x + grab_offset.x, grab_smoothTime);
            _currentPosition.y = Mathf.Lerp(grab_parentObject.position.y, grab_object.position.y + grab_offset.y, grab_smoothTime);
            grab_object.position = _currentPosition;

            grab_object.position = grab_parentObject.position;
        }
        else { return; }
    }

    protected virtual void OnGrabBehaviourUsingVelocity()
    {
        if (grab_object != null && grab_parentObject != null)
        {
            // Pushes the body toward the hold point instead of placing it. Direction (0.6, 0.8)
            // with force (500, 800) and multiplier 2 gives velocity (600, 1280). grab_rigidbody
            // must be set.
            Vector2 _distanceVector = (grab_parentObject.position - grab_object.position).normalized;

            grab_rigidbody.velocity = new Vector2((_distanceVector.x * grab_force.x) * grab_forceMultiplier, (_distanceVector.y * grab_force.y) * grab_forceMultiplier);
        }
        else { return; }
    }

    #endregion

    #region Crouch Behaviour

    protected virtual void CrouchBehaviour()
    {
        // Pressing down past -0.9 crouches and clears the movement states. For any other value,
        // the character stands only when no ceiling ray hits.
        if (vertical < -0.9f)
        {
            isIdle = false;
            isCrouching = true;
            isWalking = false;
            isRunning = false;
        }
        else if (vertical <= 0.05f || vertical >= -0.99f)
        {
            if (!isCollidingTop)
            {
                isCrouching = false;
            }
        }
    }
    #endregion

    #region Rolling Behaviour

    protected virtual void RollBehaviour()
    {
        // A jump press while crouched on the ground rolls, and OnJumpBehaviour leaves velocity
        // unchanged while crouching, so crouch plus jump gives a roll rather than a jump.
        if (isCrouching && isOnGround && !rollCoolingDown)
        {

            bool _rollingButton = false;
            bool _rollingButtonUp = false;
            if (isMale)
            {
                _rollingButton = cInput.GetButtonDown("MaleJump");
                _rollingButtonUp = cInput.GetButtonUp("MaleJump");
            }
            else if (!isMale)
            {
                _rollingButton = cInput.GetButtonDown("FemaleJump");
                _rollingButtonUp = cInput.GetButtonUp("FemaleJump");
            }

            if (_rollingButton && !isRolling && !isRollingCalledAtLeastOnce)
            {
                isRollingCalledAtLeastOnce = true;
                // The cooldown starts here, and ButtonChecks counts it down each Update.
                rollCoolingDown = true;
                OnRollBehaviour();
            }
        }
    }

    protected virtual void OnRollBehaviour()
    {

        // Example: Energy 100 with cost 42 leaves 58 and sets x velocity to 1500, or -1500 when
        // facing left. Vertical velocity is kept.
        if (Energy >= rollEnergyCost)
        {
            isRolling = true;
            float _rollForce = rollSpeed * (isFacingRight ? 1f : -1f);
            body2D.velocity = new Vector2(_rollForce, body2D.velocity.y);
            Energy = Energy - rollEnergyCost;
        }
    }

    #endregion

    #region Drag Behaviour

    protected virtual void DraggingBehaviour()
    {
        // Starting a drag needs wall contact, ground, an armed drag target and the held input.
        // Both speeds are set to dragCharacterSpeed. An object without a Rigidbody2D leaves
        // drag_rigidbody as it was.
        if (isOnWall & isOnGround && drag_can && drag_pressed && drag_object != null && !isDragging)
        {
            speedRun = speedHorizontal = dragCharacterSpeed;
            isDragging = true;

            if (drag_object.GetComponent<Rigidbody2D>() != null)
            {
                drag_rigidbody = drag_object.GetComponent<Rigidbody2D>();
            }

        }
    }

    protected virtual void OnDragBehaviour()
    {
        if (drag_rigidbody != null)
        {
            MoveAlongBehaviour(drag_rigidbody, dragCharacterSpeed);
        }
    }

    #endregion

    #region Button Checks

    protected virtual void ButtonChecks()
    {
        // The drag press is sampled only when a drag is possible and not already running.
        if (isOnGround && drag_can && !isDragging)
        {
            if (isMale)
                drag_pressed = input.GetButton[Button.MaleInteract].Hold;
            else if (!isMale)
                drag_pressed = input.GetButton[Button.FemaleInteract].Hold;
        }

        // Releasing interact mid-drag raises drag_released, and the next ConstantChecks resets the
        // drag.
        if (isDragging)
        {
            if (isMale)
            {
                if (input.GetButton[Button.MaleInteract].Up)
                {
                    drag_released = true;
                    drag_rigidbody = null;
                }
            }
            else if (!isMale)
            {
                if (input.GetButton[Button.FemaleInteract].Up)
                {
                    drag_released = true;
                    drag_rigidbody = null;
                }
            }
        }

        // The grab press reads the interact axis, so any non-zero value arms it.
        if (grab_can && !isGrabbing)
        {
            if (isMale)
                grab_pressed = cInput.GetAxis("MaleInteract") != 0;
            else if (!isMale)
                grab_pressed = cInput.GetAxis("FemaleInteract") != 0;
        }

        // While holding, an interact press starts a throw and the following release raises
        // grab_released. ConstantChecks then drops the object and restores its gravity.
        if (isGrabbing && !isThrowing)
        {
            if (isMale && input.GetButton[Button.MaleInteract].Down || !isMale && input.GetButton[Button.FemaleInteract].Down)
            {
                isThrowing = true;
            }
        }

        if (isGrabbing && isThrowing)
        {
            if (isMale)
            {
                grab_released = input.GetButton[Button.MaleInteract].Up;
            }
            else if (!isMale)
            {
                grab_released = input.GetButton[Button.FemaleInteract].Up;
            }
        }

        // Example: with rollCooldown 1 the flag clears on the first frame the accumulated time
        // exceeds one second.
        if (rollCoolingDown)
        {
            rollCooldown_counter += Time.deltaTime;

            if (rollCooldown_counter > rollCooldown)
            {
                rollCoolingDown = false;
                rollCooldown_counter = 0f;
            }
        }

        // The roll window ends after rollAnimationDuration seconds and clears isRolling, which
        // allows the next roll.
        if (isRollingCalledAtLeastOnce)
        {
            rollAnimationDuration_counter += Time.deltaTime;
            if (rollAnimationDuration_counter > rollAnimationDuration)
            {
                isRolling = false;
                isRollingCalledAtLeastOnce = false;
                rollAnimationDuration_counter = 0f;
            }
        }
    }

    #endregion

    #region Throw Behaviour
    protected virtual void ThrowBehaviour()
    {
        // Facing left with force (50, 50) gives velocity (-50, 50). grab_rigidbody must be
        // non-null, and grab_released makes the next ConstantChecks drop it.
        float _castingForceX = isFacingRight ? Mathf.Abs(throw_force.x) : -Mathf.Abs(throw_force.x);
        float _castingForceY = Mathf.Abs(throw_force.y);
        grab_rigidbody.velocity = new Vector2(_castingForceX, _castingForceY);
        isThrowing = false;
        throw_timeHold_counter = 0f;
        grab_released = true;
    }
    #endregion

    #region General Behaviour

    #region Drag General Behaviour

    protected virtual void MoveAlongBehaviour(Rigidbody2D _rigidbody, float _speed)
    {
        // Drag movement applies only on the ground.
        if (_rigidbody == null || !isOnGround)
            return;

        var _currentHorizontalSpeed = _speed;

        if (_rigidbody != null)
        {
            // Measured centre to centre, including any z difference.
            Vector3 _objectPosition = transform.position - _rigidbody.gameObject.transform.position;
            float _distance = _objectPosition.magnitude;

            // Example with range (152, 153): beyond 153 the drag is released. Between 152 and 153
            // the pull or push force replaces _speed, and within 152 _speed is used.
            if (_distance > Mathf.Abs(drag_distanceRange.y))
            {
                drag_released = true;
                return;
            }

            if (_distance > drag_distanceRange.x)
            {
                // Input pointing away from the facing direction pulls and input pointing toward it
                // pushes. Facing right with input -1 uses dragObjectPullForce, so 150 * -1 = -150.
                if (horizontal < 0 && isFacingRight || horizontal > 0 && !isFacingRight)
                {
                    _currentHorizontalSpeed = dragObjectPullForce;
                }
                else
                {
                    _currentHorizontalSpeed = dragObjectPushForce;
                }
            }


            // The object's vertical speed is copied from the character's body, not from its own.
            _rigidbody.velocity = new Vector2(_currentHorizontalSpeed * horizontal, body2D.velocity.y);
        }
    }

    #endregion

    #region Climb General Behaviour
    // Check to see if character is climbing
    protected virtual void ClimbBehavior()
    {
        // Holding interact while a climb trigger is armed starts climbing and zeroes gravity.
        // Letting go, or leaving the climb trigger, restores the gravity stored at Start.
        if (isMale)
        {
            maleClimbPressed = input.GetButton[Button.MaleInteract].Hold;
        }
        else if (!isMale)
        {
            femaleClimbPressed = input.GetButton[Button.FemaleInteract].Hold;
        }

        if (isMale)
        {
            if (maleClimbPressed && climb_can && !isClimbing)
            {
                isClimbing = true;
                body2D.gravityScale = 0;
            }
            else if ((!maleClimbPressed && isClimbing) || (!climb_can && isClimbing))
            {
                maleClimbPressed = false;
                ResetGravityToPrior();
                isClimbing = false;
            }
        }
        else if (!isMale)
        {
            if (femaleClimbPressed && climb_can && !isClimbing)
            {
                isClimbing = true;
                body2D.gravityScale = 0;
            }
            else if ((!femaleClimbPressed && isClimbing) || (!climb_can && isClimbing))
            {
                femaleClimbPressed = false;
                ResetGravityToPrior();
                isClimbing = false;
            }
        }
    }

    protected virtual void StorePriorGravity()
    {
        if (body2D != null)
        {
            // Captured once at Start, so later changes to the base gravity are not what climbing
            // restores.
            character_priorGravityScale = body2D.gravityScale;
        }
    }

    protected virtual void ResetGravityToPrior()
    {
        if (body2D != null)
        {
            if (body2D.gravityScale == character_priorGravityScale)
            {
                return;
            }
            else
            {
                body2D.gravityScale = character_priorGravityScale;
            }
        }
    }

    protected virtual void ClimbingMovementControl()
    {
        // Velocity is replaced outright, so with zero gravity the character hangs still without
        // input. The axes are not normalized: (1, 1) * 200 moves at about 283.
        float _axisX=0f;
        float _axisY=0f;

        if (isMale)
        {
            _axisX = cInput.GetAxis("MaleHorizontal");
            _axisY = cInput.GetAxis("MaleVertical");
        }
        else if (!isMale)
        {
            _axisX = cInput.GetAxis("FemaleHorizontal");
            _axisY = cInput.GetAxis("FemaleVertical");
        }

        Vector2 _movement = new Vector2(_axisX, _axisY);

        body2D.velocity = _movement * climb_speed;
    }
    #endregion

    #region Character Flip Scale
    /// <summary>
    /// Made for simple character horizontal flip call. use the isFacingRight bool to check for character current axis direction; 
    /// </summary>
    protected virtual void FlipCharacterScale()
    {
        // Negating localScale.x mirrors the sprite and every child transform. The check uses the
        // horizontal field, which WalkRunBehaviour refreshes.
        if (horizontal > 0 && !isFacingRight || horizontal < 0 && isFacingRight)
        {
            isFacingRight = !isFacingRight;
            Vector3 _localScale = transform.localScale;
            _localScale.x *= -1;
            transform.localScale = _localScale;
            
        }

        if (allowFlippingNoShame)
        {
            // When WalkRunBehaviour is skipped, for example while throwing or crouching,
            // horizontal goes stale, so this block reads the raw axis instead.
            string _axis = "MaleHorizontal";

            if (!isMale)
            {
                _axis = "FemaleHorizontal";
            }

            if (cInput.GetAxis(_axis) > 0 && !isFacingRight || cInput.GetAxis(_axis) < 0 && isFacingRight)
            {
                isFacingRight = !isFacingRight;
                Vector3 _localScale = transform.localScale;
                _localScale.x *= -1;
                transform.localScale = _localScale;
            }
        }
    }
    #endregion

    #endregion

    #region Object Identifier Usability Checks
    protected virtual bool IdentifyObjectUse(GameObject _object)
    {
        // Objects without an ObjectIdentifier count as not in use.
        bool _boolUse = false;
        if (_object.GetComponent<ObjectIdentifier>() != null)
        {
            ObjectIdentifier _localObjectIdentifier = _object.GetComponent<ObjectIdentifier>();
            _boolUse = _localObjectIdentifier.isBeingUsed;
        }
        return _boolUse;
    }

    protected virtual void SetObjectUse(GameObject _object, bool _value)
    {
        // Calls DetachOwner with isMale and true on the object's identifier, and does nothing when
        // there is none.
        if (_object.GetComponent<ObjectIdentifier>() != null)
        {
            ObjectIdentifier _localObjectIdentifier = _object.GetComponent<ObjectIdentifier>();
            _localObjectIdentifier.DetachOwner(isMale, true);
        }
        else { return; }
    }
    #endregion

    #region Constant Checks
    protected virtual void ConstantChecks()
    {
        // The reset also runs on every frame the character touches no drag object, which keeps
        // drag state cleared away from drag targets.
        if (drag_released || !drag_isTouchingObject)
        {
            ResetDraggedObject();
        }

        if (canJumpShort || isHoldingJump)
        {
            drag_released = false;
        }

        // A throw cannot outlive its target, so it is cancelled once the grabbed object is gone.
        if (isThrowing && grab_object == null)
        {
            isThrowing = false;
        }

        if (grab_released)
        {
            ResetGrabbedObject();
        }

        // CODIGO ABAIXO Reseta o objeto caso o personagem oposto pressione o grab
        if (lastObjectIdentifier != null)
        {
            // The other character pressing on the same identifier makes this one let go.
            if (isMale && lastObjectIdentifier.femaleIsPressing)
            {
                ResetGrabbedObject();
            }
            else if (!isMale && lastObjectIdentifier.maleIsPressing)
            {
                ResetGrabbedObject();
            }
        }
    }
    #endregion

    #region Object Reset Methods

    public void ResetInteractiveObjects()
    {
        // Only flags are set here; the cleanup happens in the next ConstantChecks.
        grab_released = true;
        drag_released = true;
    }

    protected virtual void ResetDraggedObject()
    {
        if (drag_object != null)
        {
            drag_object = null;
        }

        if (drag_rigidbody != null)
        {
            drag_rigidbody = null;
        }

        // Speeds are restored only when a drag had changed them. drag_can is cleared, so
        // OnTriggerStay2D has to re-arm it.
        if (isDragging)
        {
            speedHorizontal = savedSpeedWalk;
            speedRun = savedSpeedRun;
        }
        drag_can = false;
        drag_pressed = false;
        drag_released = false;
        isDragging = false;
    }

    protected virtual void ResetGrabbedObject()
    {
        if (grab_object != null)
        {
            SetObjectUse(grab_object.gameObject, false);
            grab_object = null;
        }

        if (grab_rigidbody != null)
        {
            grab_rigidbody.freezeRotation = false;
            
            // A prior gravity of zero is replaced by 100 before being written back, so an object
            // grabbed while weightless falls afterwards.
            if (grab_priorGravityScale == 0)
            {
                grab_priorGravityScale = 100;
            }

            grab_rigidbody.gravityScale = grab_priorGravityScale;
            grab_rigidbody.simulated = true;
            grab_rigidbody = null;
        }

        // Both speeds are restored unconditionally, which undoes the halving from
        // GrabbingBehaviour.
        speedHorizontal = savedSpeedWalk;
        speedRun = savedSpeedRun;
        grab_pressed = false;
        // grab_can is cleared, and OnTriggerStay2D re-arms it on a later physics step while still
        // overlapping.
        grab_can = false;
        isThrowing = false;
        if (isGrabbing)
        {
            isGrabbing = false;
        }
        grab_released = false;
    }


    #endregion

    #region Relative Triggers Check

    protected virtual void OnTriggerStay2D(Collider2D _target)
    {
        GameObject _targetObject = _target.gameObject;

        // A grab target is armed only while not grabbing and while it is not in use. Arming a grab
        // disarms climbing.
        if (_target.tag == grab_tag && CheckCollisionWithConditionUse(_targetObject, isGrabbing, false))
        {
            if (_targetObject.GetComponent<ObjectIdentifier>() != null)
            {
                lastObjectIdentifier = _targetObject.GetComponent<ObjectIdentifier>();
                grab_can = true;
                climb_can = false;
                grab_object = _targetObject.transform;


               // Both characters pressing within range, or the object already being in use, raises
               // the release flags.
               if(lastObjectIdentifier.bothWithinRange && lastObjectIdentifier.femaleIsPressing && lastObjectIdentifier.maleIsPressing || lastObjectIdentifier.isBeingUsed)
               {
                    ResetInteractiveObjects();
               }
            }
        }

        if(_target.tag == "Climbable" || _target.tag == climb_tag)
        {
            string _localIdentity;
            // Climb-tagged objects must carry an ObjectIdentifier, since its identity is read
            // here.
            _localIdentity = _target.GetComponent<ObjectIdentifier>().identity;
            if (_localIdentity != null)
            {
                if (_localIdentity == "VineHorizontal")
                {
                    isClimbHorizontal = true;
                }
                else if (_localIdentity == "VineVertical")
                {
                    isClimbVertical = true;
                }
            }
            // Climb overrides grab for this step when both kinds of trigger overlap, because this
            // check comes second.
            climb_can = true;
            grab_can = false;
        }
        // Portal.bothIn is static, so it is shared by every character.
        if (_target.tag == "Portal" && Portal.bothIn)
        {
            isTeleporting = true;
        }
        if (_target.tag == drag_tag)
        {
            drag_isTouchingObject = true;

            // Touching is recorded regardless, but the drag is armed only while not dragging and
            // while the object is not in use.
            if (CheckCollisionWithConditionUse(_targetObject, isDragging, false))
            {
                drag_can = true;
                drag_object = _targetObject;
            }
        }

    }

    protected virtual void OnTriggerExit2D(Collider2D _target)
    {
        GameObject _targetObject = _target.gameObject;

        // Leaving a free grab target while not grabbing also raises both release flags.
        if (_target.tag == grab_tag && CheckCollisionWithConditionUse(_targetObject, isGrabbing, false))
        {
            grab_can = false;
            ResetInteractiveObjects();
        }
        
        if (_target.tag == "Climbable" || _target.tag == climb_tag)
        {
            string _localIdentity;
            _localIdentity = _target.GetComponent<ObjectIdentifier>().identity;
            if (_localIdentity != null)
            {
                if (_localIdentity == "VineHorizontal" )
                {
                    if(isClimbHorizontal)
                    isClimbHorizontal = false;
                }
                else if (_localIdentity == "VineVertical")
                {
                    if (isClimbVertical)
                        isClimbVertical = false;
                }
            }
            climb_can = false;
            grab_can = false;
        }

        // Exiting a portal clears the shared Portal.bothIn for every character.
        if (_target.tag == "Portal")
        {
            isTeleporting = false;
            Portal.bothIn = false;
        }

        if (_target.tag == drag_tag)
        {
            drag_isTouchingObject = false;
            // drag_can is cleared only when not dragging, and ConstantChecks resets the drag
            // anyway once touching stops.
            if (CheckCollisionWithConditionUse(_targetObject, isDragging, false))
            {
                drag_can = false;
            }
        }

    }

    /// <summary>
    /// Simple check with parameter that verifies if the object is on use and with a set bool condition; depends on IdentifyObjectUse() method;
    /// </summary>
    protected bool CheckCollisionWithConditionUse(GameObject _object, bool _condition, bool _condition_check)
    {
        // All callers pass false, so the check reads as "the object is free and the given state is
        // inactive". For example, isGrabbing false on a free object gives true.
        bool _check = false;
        if (!IdentifyObjectUse(_object) && _condition == _condition_check)
        {
            _check = true;
        }
        return _check;
    }

    #endregion

    #region Debug Methods
    /// <summary>
    /// Simple Debug for collision detection
    /// </summary>
    protected virtual void CollisionCheckGuizmos()
    {
        // Draws a box of collisionSize at each of the three probe offsets relative to the current
        // position.
        Gizmos.color = collisionDebugColor;

        Vector2[] _cubesDebug = new Vector2[3] { collisionRightPosition, collisionBottomPosition, collisionLeftPosition };

        foreach (Vector2 _positions in _cubesDebug)
        {
            Vector2 _currentPosition = _positions;

            _currentPosition.x += transform.position.x;
            _currentPosition.y += transform.position.y;

            Gizmos.DrawWireCube(_currentPosition, collisionSize);
        }
    }

    protected virtual void DragCheckGuizmos()
    {
        Gizmos.color = drag_distanceDebugColor;

        // Draws a horizontal line drag_distanceRange.y above the character, reaching
        // drag_distanceRange.x to each side. With (152, 153) that is 153 up and 152 left and
        // right.
        var _targetPositionY = transform.position;
        _targetPositionY.y += drag_distanceRange.y;

        var _targetPositionX = _targetPositionY;
        _targetPositionX.x += drag_distanceRange.x;
        
        var _targetPositionNegativeX = _targetPositionY;
        _targetPositionNegativeX.x -= drag_distanceRange.x;

        Gizmos.DrawLine(_targetPositionY, _targetPositionX);
        Gizmos.DrawLine(_targetPositionY, _targetPositionNegativeX);
    }

    protected virtual void OnDrawGizmos()
    {
        // Called by Unity in the editor to draw both debug overlays.
        CollisionCheckGuizmos();
        DragCheckGuizmos();
    }
    #endregion

    #endregion

    #endregion

    #endregion

    protected virtual void OnCollisionEnter2D(Collision2D collision)
    {
        // Touching a Slime-tagged collider while not climbing blocks jumping and scales walking by
        // speedMultiplierSlime.
        if (collision.gameObject.CompareTag("Slime") && !isClimbing)
        {
            isOnSlime = true;
        }
    }

    protected virtual void OnCollisionExit2D(Collision2D collision)
    {
        // Leaving any Slime collider clears the flag, even if another slime surface is still
        // touching.
        if (collision.gameObject.CompareTag("Slime"))
        {
            isOnSlime = false;
        }
    }

    /// <summary>
    /// One flag per character kind; ClimbBehavior uses only the one that matches isMale.
    /// </summary>
    private bool femaleClimbPressed;
    private bool maleClimbPressed;
    /// <summary>
    /// Last identifier seen on a grab-tagged trigger. ConstantChecks and
    /// ObjectIdentifierOnGrabSustain watch it.
    /// </summary>
    private ObjectIdentifier lastObjectIdentifier;

    /// <summary>
    /// Four corner points of a rectangle.
    /// </summary>
    private struct RaycastOrigins
    {
        public Vector2 topLeft;
        public Vector2 topRight;
        public Vector2 bottomLeft;
        public Vector2 bottomRight;
    }
}
