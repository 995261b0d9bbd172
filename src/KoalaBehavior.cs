using UnityEngine;
using Spine.Unity;

public class KoalaBehavior : MonoBehaviour {
    //Our Characters      
    [HideInInspector]
    public GameObject maleCharacter;
    [HideInInspector]
    public GameObject femaleCharacter;
    [HideInInspector]
    public Transform malePos;
    [HideInInspector]
    public Transform femalePos;
    private bool isOnMale;
    private bool isOnFemale;
    private bool leftMove;
    private bool rightMove;
    private bool canMove;

    //Controls how many shakes are needed
    [Space(5)]
    [Header("Shake settings")]
    public int timesToShake = 15;
    private int numToIncrease;

    //Icon variables
    [Space(5)]
    [Header("Shake Stick Icons")]
    public GameObject shakeLeftIcon;
    public GameObject shakeRightIcon;

    //Camera variables
    private ComplexCamera cCamera;

    //Patrol Variables
    private Vector2 originalPos;
    [Space(5)]
    [Header("Patrol Settings")]
    public bool doesPatrol;
    public float moveDistance = 500;
    public float moveSpeed = 50;
    public Rigidbody2D body2D;

    //Animation Variables
    SkeletonAnimation skeletonAnim;
    
    // Use this for initialization
    void Start () {
        skeletonAnim = GetComponent<SkeletonAnimation>();
        //Set male and female
        maleCharacter = GameController.gController.male;
        femaleCharacter = GameController.gController.female;
        //Set their positions
        malePos = maleCharacter.GetComponent<Transform>();
        femalePos = femaleCharacter.GetComponent<Transform>();
        //Make sure the icons are off
        shakeRightIcon.SetActive(false);
        shakeLeftIcon.SetActive(false);
        //Store origianl position
        originalPos = transform.position;
        //Set camera
        cCamera = Camera.main.GetComponent<ComplexCamera>();

        if (doesPatrol) {
            if (skeletonAnim != null) {
                skeletonAnim.state.SetAnimation(0, "Climb/Up", true);
            }
            //Add a rigidbody2D without gravity for patrolling.
            gameObject.AddComponent<Rigidbody2D>();
            body2D = GetComponent<Rigidbody2D>();
            body2D.gravityScale = 0; body2D.constraints = RigidbodyConstraints2D.FreezeRotation;
        }
        else {
            skeletonAnim.state.SetAnimation(0, "Climb/Idle", true);
        }

    }
    //Only update things that require mapping to the game's frame rate
    void Update () {
        //Check to see if the male or female has been attached and move Koala accodingly
        if (numToIncrease < timesToShake)
            MoveToCharacter();

        //Move the koala's head back and forth when in an animal's stick.
        MoveBackAndForth();
        //Determine to see if enough sticks have been shook off to drop the koala
        DetermineShake();
        //Check and see if enoigh back and forth has been done
        ShakeConditionsMet();

	}
    //Do physics henceforth
    private void FixedUpdate()
    {
        //If body2D is not null and does patrol is on, then begin patroling
        if (body2D != null && doesPatrol)
            Patrol();
    }

    //This is only used while patrolling is active.
    private void Patrol() {
        body2D.MovePosition(new Vector2(originalPos.x, originalPos.y + Mathf.PingPong(moveSpeed * Time.time, moveDistance)));
    }

    //Detect whte character is within the koala's range
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "Male Character" && !isOnFemale)
        {
            maleCharacter.GetComponent<Rigidbody2D>().gravityScale = 100;
            isOnMale = true;
            cCamera.shake = true;
            doesPatrol = false;
            skeletonAnim.state.SetAnimation(0, "ClingToFace", true);
        }
        if (other.name == "Female Character" && !isOnMale)
        {

            femaleCharacter.GetComponent<Rigidbody2D>().gravityScale = 100;
            isOnFemale = true;
            cCamera.shake = true;
            doesPatrol = false;
            skeletonAnim.state.SetAnimation(0, "ClingToFace", true);
        }
    }

    //This is neccessary, because colliders with triggers enter heads thrown off
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.tag == "Player")
        {
            Physics2D.IgnoreCollision(gameObject.GetComponent<PolygonCollider2D>(), other.collider);
        }
    }
    //Move to the character that has entered the detection range
    private void MoveToCharacter() {
        if (isOnMale)
        {
            gameObject.transform.position = new Vector2(malePos.position.x, malePos.position.y + 125);
            shakeLeftIcon.SetActive(true);
            maleCharacter.GetComponent<Characters>().FreezeMovement(true);
        }

        if (isOnFemale)
        {
            gameObject.transform.position = new Vector2(femalePos.position.x, femalePos.position.y + 125);
            shakeRightIcon.SetActive(true);
            femaleCharacter.GetComponent<Characters>().FreezeMovement(true);
        }
    }
    //Move the koala's head back and forth. the canMove bool is in there to create the illusion that the character is actually shaking their sticks instead of a stream of inputs being recorded
    private void MoveBackAndForth() {
        if (!canMove)
            rightMove = false;
        if (!canMove)
            leftMove = false;
        //if the male is within the koala's range but, the female isn't
        if (isOnMale && !isOnFemale)
        {
            if (cInput.GetAxis("MaleHorizontal") <= 1 && cInput.GetAxis("MaleHorizontal") > 0 && canMove)
            {
                rightMove = true;
                canMove = false;
            }
            if (cInput.GetAxis("MaleHorizontal") == 0)
            {
                rightMove = false;
                leftMove = false;
                canMove = true;
            }
            if (cInput.GetAxis("MaleHorizontal") >= -1 && cInput.GetAxis("MaleHorizontal") < 0 && canMove)
            {
                leftMove = true;
                canMove = false;
            }
        }
        //If the female is within the koala's range but the male isn't
        if (isOnFemale && !isOnMale)
        {
            if (cInput.GetAxis("FemaleHorizontal") <= 1 && cInput.GetAxis("FemaleHorizontal") > 0 && canMove)
            {
                rightMove = true;
                canMove = false;
            }
            if (cInput.GetAxis("FemaleHorizontal") == 0)
            {
                rightMove = false;
                leftMove = false;
                canMove = true;
            }
            if (cInput.GetAxis("FemaleHorizontal") >= -1 && cInput.GetAxis("FemaleHorizontal") < 0 && canMove)
            {
                leftMove = true;
                canMove = false;
            }
        }
    }
    //Count each shake of the stick
    private void DetermineShake() {
        //I have to do this in a seperate method because it was freezing the game, and now it works the way it was intended.
        if (rightMove)
        {
            numToIncrease++;
        }
        if (leftMove)
        {
            numToIncrease++;
        }

    }
    //Do game stuff when conditions are met and the hold from the character is released
    private void ShakeConditionsMet() {
        if (numToIncrease >= timesToShake)
        {
            //If male is stuned, unfreeze movement, make sure there is a rigidbody2D, set its gravity to normal and remove shake icons.
            if (maleCharacter.GetComponent<Characters>().isStuned == true)
            {
                maleCharacter.GetComponent<Characters>().FreezeMovement(false);
                //Just a precaution in case the rigidbody is already here, if it is don't add it
                if (body2D == null)
                {
                    gameObject.AddComponent<Rigidbody2D>();
                }
                    GetComponent<Rigidbody2D>().gravityScale = 100;
                shakeLeftIcon.SetActive(false);
                skeletonAnim.state.SetAnimation(0, "Jump", false);
                GetComponent<BoxCollider2D>().enabled = false;
                GetComponent<PolygonCollider2D>().enabled = false;
                Destroy(gameObject, 5f);
            }
            //If female is stuned, do the same thing but with female
            if (femaleCharacter.GetComponent<Characters>().isStuned == true)
            {
                femaleCharacter.GetComponent<Characters>().FreezeMovement(false);
                if (body2D == null)
                    gameObject.AddComponent<Rigidbody2D>();
                GetComponent<Rigidbody2D>().gravityScale = 100;
                shakeRightIcon.SetActive(false);
                skeletonAnim.state.SetAnimation(0, "Jump", false);
                GetComponent<BoxCollider2D>().enabled = false;
                GetComponent<PolygonCollider2D>().enabled = false;
                Destroy(gameObject, 5f);
            }
        }
    }



}
