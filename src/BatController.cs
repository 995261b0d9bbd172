/*
 * Drives one spawned bat through idle, attack and escape states, run each frame from a delegate
 * table. The bat waits until its parent BatSpawner records a triggering character, then flies
 * toward a point 150 units above that character. It escapes if that character crouches within the
 * dodge range or touches it; a touch also plays the camera's flurry particles and shakes the
 * camera. An escaping bat is destroyed once no camera renders it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BatController : MonoBehaviour
{
    //bat controller state machine
    [HideInInspector]
    public float movementSpeed = 350f;
    /// <summary>
    /// Hidden from the Inspector because BatSpawner overwrites speed and dodge range right after
    /// instantiating. Instantiate runs Awake at once but Start later, so the new values are in
    /// place before the first Update.
    /// </summary>
    [HideInInspector]
    public float minProximty = 250f;
    public float flurryDuration = 5f;
    private enum BatStates
    {
        IDLE,
        ATTACK,
        ESCAPE
    }

    [SerializeField]
    private BatStates curState;
    private BatSpawner batSpawner;
    private Rigidbody2D body2D;
    private ParticleSystem batFlurry;
    private CircleCollider2D cCollider;
    private float Proximity;
    private ComplexCamera cCamera;
    private Dictionary<BatStates, System.Action> fsm = new Dictionary<BatStates, System.Action>();

    /// <summary>
    /// Takes the first ParticleSystem under the main camera as the flurry effect.
    /// </summary>
    void Awake()
    {
        //this gets the particle system from the camera and creates a reference to it
        batFlurry = Camera.main.GetComponentInChildren<ParticleSystem>();
        var main = batFlurry.main;
    }
    void Start()
    {
        body2D = GetComponent<Rigidbody2D>();
        // Found on the parent, which SpawnBat sets to the spawner.
        batSpawner = GetComponentInParent<BatSpawner>();
        cCollider = GetComponent<CircleCollider2D>();
        cCamera = Camera.main.GetComponent<ComplexCamera>();    
        //add states to the state machine and set them to default
        fsm.Add(BatStates.IDLE, IdleState);
        fsm.Add(BatStates.ATTACK, AttackState);
        fsm.Add(BatStates.ESCAPE, EscapeState);
        SetState(BatStates.IDLE);
    }
    void Update()
    {   //checks that there is a state in the fsm dictionary, if there isnt it goes into idle state
        if (fsm[curState] != null)
        {
            fsm[curState]();
        }
        else
        {
            SetState(BatStates.IDLE);
        }
    }

  
    // if the player hits the bat then it plays the flurry, shakes the camera and the bat escapes
    void OnCollisionEnter2D(Collision2D other)
    {
        
        // Any Player collision, in any state, triggers the flurry and the escape.
        if(other.gameObject.tag == "Player")
        {
            batFlurry.Play();
            if(cCamera != null)
            {
                cCamera.shake = true;

             }
            SetState(BatStates.ESCAPE);
            
        }
    }

    void SetState(BatStates nextState)
    {
        curState = nextState;
    }

    void IdleState()
    {
        //if the bat spawner gets the triggered character then it goes into attack state
        if (batSpawner.characterThatTriggered != null)
        {
            SetState(BatStates.ATTACK);
        }


    }

    /// <summary>
    /// MoveTowards never overshoots the target; at 350 units per second and 60 frames, a step is
    /// about 5.8 units.
    /// </summary>
    void AttackState()
    {
        // moves towards the character that triggered the spawner
        transform.position = Vector2.MoveTowards(transform.position, new Vector2(batSpawner.characterThatTriggered.transform.position.x,batSpawner.characterThatTriggered.transform.position.y + 150), movementSpeed * Time.deltaTime);
        Proximity = Vector3.Distance(gameObject.transform.position, batSpawner.characterThatTriggered.transform.position);

        // Distance is measured to the character itself, not to the hover point, so a bat holding
        // 150 units above it is inside the default 250 range.
        if(Proximity < minProximty)
        {
            //if the male character
            if(batSpawner.isMale)
            {
                if(batSpawner.maleDM.isCrouching)
                {
                    SetState(BatStates.ESCAPE);
                }
            }
            //or female character is crouching, then the bats will dodge out of the way
            //basically a dodge press x to doge mechanic but its passive.
            else if (!batSpawner.isMale)
            {
                if (batSpawner.femaleDM.isCrouching)
                {
                    SetState(BatStates.ESCAPE);

                }
            }
        }
    }

    /// <summary>
    /// Runs every frame, so a new random velocity up and to the right is picked each frame; the
    /// integer overload gives whole values from 100 to 399.
    /// </summary>
    void EscapeState()
    {
        //disables the collider in case the bat doesnt get off the screen it doesnt  bug up the character
        cCollider.enabled = false;
        //random velocity
        body2D.velocity = new Vector2(Random.Range(100, 400), Random.Range(100, 400));
    }

    /// <summary>
    /// Unity calls this when no camera renders the bat any more, including the Scene view camera in
    /// the editor.
    /// </summary>
    void OnBecameInvisible()
    {
        // when the bat is off screen its remove from the scene
        Destroy(gameObject);
    }

}
