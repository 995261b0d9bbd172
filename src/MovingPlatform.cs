/*
 * Moves a platform back and forth from its start position by feeding a growing timer into
 * Mathf.PingPong. It runs either always or, for toggled platforms, only while a connected plate is
 * held, a connected lever is down, or, on the last platform, all pillars are destroyed.
 * FixedUpdate advances the timer and writes the position, then TrackTravelDistance freezes the
 * timer for idleTime at each end. Update zeroes the timer during a character reset, which restarts
 * the run from the start position.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    [Space(5)]
    [Header("Movement Settings")]
    public float movementSpeed = 20.0f;
    public float horizontalDistance = 2000.0f;
    public float verticalDistance = 3000.0f;
    public float idleTime = 1.5f;
    public bool usePhysics;
    public bool isHorizontal;
    public bool isVertical;
    public bool isMovingDown;
    float travelDistance;

    [Space(5)]
    [Header("Switch Options")]
    public bool togglePlatform;
    public SwitchContactPlate ConnectedSwitch;
    public LeverTriggerGen2 ConnectedLever;

    [Space(5)]
    [Header("Sprites")]
    public SpriteRenderer platformSprite;
    public Sprite greenSprite;
    public Sprite redSprite;

    Vector2 originalPos;
    Rigidbody2D body2D;

    SwitchContactPlate Plate;
    LeverTriggerGen2 Lever;

    /// <summary>
    /// For toggled platforms, FixedUpdate recomputes this from the plate, lever or pillar state
    /// each step before moving, and TrackTravelDistance may then clear it for a pause.
    /// </summary>
    bool isTurnedOn;
    /// <summary>
    /// Seconds of movement so far. The position is PingPong(movementSpeed * timer, distance), so
    /// with speed 20 and distance 2000 the platform is 1000 units out at timer 50, at the far end
    /// at 100 and back home at 200.
    /// </summary>
    float timer;
    float idleTimer;
    bool isPaused;
    /// <summary>
    /// Set when the far end is reached, so the near-end pause happens only on the way back and not
    /// while leaving the start.
    /// </summary>
    public bool didTravelUp;

    [HideInInspector]
    public bool allPillarsDestroyed;
    public bool isLastPlatform;

    void Awake()
    {
        if (ConnectedSwitch != null)
        {
            Plate = ConnectedSwitch.GetComponent<SwitchContactPlate>();
        }
        if (ConnectedLever != null)
        {
            Lever = ConnectedLever.GetComponent<LeverTriggerGen2>();
        }

        // Toggled platforms start red until their switch turns them on; always-running platforms
        // are green.
        if (togglePlatform && !isTurnedOn)
        {
            platformSprite.sprite = redSprite;
        }
        if (!togglePlatform)
        {
            platformSprite.sprite = greenSprite;
        }
    }

    void Start()
    {
        originalPos = transform.position;
        // Adds a kinematic, rotation-locked Rigidbody2D. Only horizontal toggled movement uses it,
        // through MovePosition; every other case writes transform.position directly.
        if (usePhysics == true)
        {
            gameObject.AddComponent<Rigidbody2D>();
            body2D = GetComponent<Rigidbody2D>();
            body2D.isKinematic = true;
            body2D.freezeRotation = true;
        }
    }

    void Update()
    {
        // Runs every frame while the reset flag is up, keeping the timer at zero so the next
        // position written is at, or one step from, originalPos.
        if (CharacterDeath.charactersAreMoving == true)
        {
            timer = 0.0f;
        }
    }

    void FixedUpdate()
    {

        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the timer grows by the
        // same amount each step; isPaused freezes it during an end-of-run pause.
        if (!isPaused && !togglePlatform)
        {
            timer += Time.deltaTime;
        }

        // The plate, lever and pillar checks run in that order, and each one overwrites isTurnedOn
        // and the sprite, so when more than one source is set the last one checked decides.
        if (togglePlatform)
        {
            if (Plate != null)
            {
                if (Plate.isDepressed)
                {
                    platformSprite.sprite = greenSprite;

                    if (!isPaused)
                    {
                        timer += Time.deltaTime;
                    }
                    isTurnedOn = true;
                }
                else
                {
                    platformSprite.sprite = redSprite;
                    isTurnedOn = false;
                }
            }

            if (Lever != null)
            {
                if (Lever.isUp == false)
                {
                    platformSprite.sprite = greenSprite;
                    if (!isPaused)
                    {
                        timer += Time.deltaTime;
                    }
                    isTurnedOn = true;
                }
                else
                {
                    platformSprite.sprite = redSprite;
                    isTurnedOn = false;
                }
            }

            if (isLastPlatform)
            {
                if (allPillarsDestroyed)
                {
                    platformSprite.sprite = greenSprite;
                    if (!isPaused)
                    {
                        timer += Time.deltaTime;
                    }
                    isTurnedOn = true;
                }
                else
                {
                    platformSprite.sprite = redSprite;
                    isTurnedOn = false;
                }
            }
        }

        if (isTurnedOn && togglePlatform)
        {
            // If the platform is horizontal...
            if (isHorizontal)
            {
                // ... If we're not using phsyics, use built-in Unity movement ...
                if (!usePhysics)
                {
                    transform.position = new Vector2(originalPos.x + Mathf.PingPong(movementSpeed * timer, horizontalDistance), originalPos.y);
                }
                // ... Otherwise a special Rigidbody2D exclusive method:
                else
                {
                    body2D.MovePosition(new Vector2(originalPos.x + Mathf.PingPong(movementSpeed * timer, horizontalDistance), originalPos.y));
                }
            }
            // If the platform is vertical...
            if (isVertical)
            {
                if (!isMovingDown)
                {
                    transform.position = new Vector2(originalPos.x, originalPos.y + Mathf.PingPong(movementSpeed * timer, verticalDistance));
                }
                else
                {
                    // isMovingDown mirrors the run below the start, so the platform travels
                    // between originalPos.y and originalPos.y - verticalDistance.
                    transform.position = new Vector2(originalPos.x, originalPos.y - Mathf.PingPong(movementSpeed * timer, verticalDistance));
                }
            }
        }
        else if (!togglePlatform)
        {
            if (isHorizontal)
            {
                transform.position = new Vector2(originalPos.x + Mathf.PingPong(movementSpeed * timer, horizontalDistance), originalPos.y);
            }
            // If the platform is vertical...
            if (isVertical)
            {
                if (!isMovingDown)
                {
                    transform.position = new Vector2(originalPos.x, originalPos.y + Mathf.PingPong(movementSpeed * timer, verticalDistance));
                }
                else
                {
                    transform.position = new Vector2(originalPos.x, originalPos.y - Mathf.PingPong(movementSpeed * timer, verticalDistance));
                }
            }
        }

        TrackTravelDistance();
    }

    /// <summary>
    /// Pauses the platform once when it comes within 1 unit of the far end, and once within 1 unit
    /// of the start after didTravelUp is set. It sets isPaused so the timer stops, counts idleTimer up by
    /// fixedDeltaTime, and releases at idleTime; with 1.5 and a 0.02 s step that takes 75 steps.
    /// Vertical wins if both axes are set.
    /// </summary>
    void TrackTravelDistance()
    {
        if (isVertical)
        {
            travelDistance = (originalPos.y + verticalDistance) - 1.0f;
            if (this.gameObject.transform.position.y >= travelDistance && (!didTravelUp || isPaused))
            {
                didTravelUp = true;
                idleTimer += Time.fixedDeltaTime;
                isTurnedOn = false;
                isPaused = true;
                if (idleTimer >= idleTime)
                {
                    isPaused = false;
                    isTurnedOn = true;
                    idleTimer = 0.0f;
                }
            }
            if (this.gameObject.transform.position.y <= (originalPos.y + 1.0f) && didTravelUp == true)
            {
                idleTimer += Time.fixedDeltaTime;
                isTurnedOn = false;
                isPaused = true;
                if (idleTimer >= idleTime)
                {
                    isPaused = false;
                    isTurnedOn = true;
                    idleTimer = 0.0f;
                    didTravelUp = false;
                }
            }
        }
        else if (isHorizontal)
        {
            travelDistance = (originalPos.x + horizontalDistance) - 1.0f;
            if (this.gameObject.transform.position.x >= travelDistance && (!didTravelUp || isPaused))
            {
                didTravelUp = true;
                idleTimer += Time.fixedDeltaTime;
                isTurnedOn = false;
                isPaused = true;
                if (idleTimer >= idleTime)
                {
                    isPaused = false;
                    isTurnedOn = true;
                    idleTimer = 0.0f;
                }
            }
            if (this.gameObject.transform.position.x <= (originalPos.x + 1.0f) && didTravelUp == true)
            {
                idleTimer += Time.fixedDeltaTime;
                isTurnedOn = false;
                isPaused = true;
                if (idleTimer >= idleTime)
                {
                    isPaused = false;
                    isTurnedOn = true;
                    idleTimer = 0.0f;
                    didTravelUp = false;
                }
            }
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Player")
        {
        }
    }

    void OnCollisionExit2D(Collision2D other)
    {
        if (other.gameObject.tag == "Player")
        {
        }
    }

    /// <summary>
    /// On a toggled platform with a plate, lever or isLastPlatform, FixedUpdate overwrites this
    /// value on the next step.
    /// </summary>
    public void SetIsTurnedOn(bool newVal)
    {
        if (newVal != isTurnedOn)
        {
            isTurnedOn = newVal;
        }
    }

    /// <summary>
    /// Turning togglePlatform on makes movement depend on isTurnedOn and the connected switch;
    /// turning it off makes the platform run on the timer alone.
    /// </summary>
    public void SetIsToggled(bool newVal)
    {
        if (newVal != togglePlatform)
        {
            togglePlatform = newVal;
        }

    }
}
