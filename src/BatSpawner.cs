/*
 * A trigger area that, when a Player-tagged character enters, records that character and which
 * data model to watch for crouching, then spawns one bat after spawnTimeDelay. The area's collider
 * is disabled at once so it cannot trigger again. For a repeatable spawner, Update counts up while
 * triggered and re-enables the collider after spawnCoolDown. A spawnOnce spawner never sets
 * isTriggered, so it stays off.
 */
using UnityEngine;

public class BatSpawner : MonoBehaviour
{


    public GameObject bat;
    [Space(5)]
    [Header("Spawner Settings")]
    [Tooltip("If this is true the spawner will only work one time")]
    public bool spawnOnce;
    [HideInInspector]
    public GameObject characterThatTriggered;
    private float coolDownTimer;
    private bool isTriggered;
    private BoxCollider2D spawnArea;
    [HideInInspector]
    public bool isMale;
    [HideInInspector]
    public MaleDataModel maleDM;
    [HideInInspector]
    public FemaleDataModel femaleDM;
    [Space(5)]
    [Header("Bat Settings")]
    public float batMovementSpeed = 350f;
    public float minDodgeProximity = 250f;
    [Tooltip("The amount of time to wait before spawning")]
    public float spawnTimeDelay = 3;
    [Tooltip("The amount of time in between spawns if a character re-enters")]
    public float spawnCoolDown = 10f;


    void Start () {

        spawnArea = GetComponent<BoxCollider2D>();

    }
	
	void Update () {
        if (isTriggered)
        {
            // With a delay of 3 and a cooldown of 10, the bat appears 3 s after entry and the area
            // re-arms 10 s after entry.
            coolDownTimer += Time.deltaTime;
        }
        else
        {
            coolDownTimer = 0;
        }

        if(coolDownTimer >= spawnCoolDown)
        {
            spawnArea.enabled = true;
            isTriggered = false;
            coolDownTimer = 0;
        }


    }

    void OnTriggerEnter2D(Collider2D other)
    {
        //if the player character enters the trigger it passes the character that triggered it to the gameObject variable
        if(other.tag == "Player")        
        {
            characterThatTriggered = other.gameObject;

            //get the components from the character the reference the state if its true or false. Set it in the boolean to know which character triggered it.
            if (other.name == "Male Character")
            {
                // The character is told apart by GameObject name; any other Player name keeps the
                // previous isMale and data model.
                isMale = true;
                maleDM = other.GetComponent<MaleDataModel>();
            }
            else if(other.name == "Female Character")
            {
                isMale = false;
                femaleDM = other.GetComponent<FemaleDataModel>();
            }


            if (spawnOnce)
            {
                Invoke("SpawnBat", spawnTimeDelay);

                spawnArea.enabled = false;

            }
            else
            {
                Invoke("SpawnBat", spawnTimeDelay);
                isTriggered = true;
                spawnArea.enabled = false;
            }
        }
    }
    void SpawnBat()
    {
        //spawns the bat
        GameObject temp = Instantiate(bat, transform.position, Quaternion.identity);
        // Parenting to the spawner lets BatController find it with GetComponentInParent.
        temp.transform.parent = gameObject.transform;
        temp.name = "Bat";
        //passes these settings to the bat controller
        temp.GetComponent<BatController>().movementSpeed = batMovementSpeed;
        temp.GetComponent<BatController>().minProximty = minDodgeProximity;

    }
}
