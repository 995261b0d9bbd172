/*
 * Drives the male's three skills each frame in the order clone, sprint, slam, then updates the
 * falling flag and the landing logic. Each skill checks MaleDataModel flags, input and Energy,
 * deducts its cost on cast and sets a casting flag. Sprint and slam clear their flags through
 * one-second coroutines, while the clone's cooldown runs on a frame timer. Landing grants sprint
 * permission after a second on the ground and plays the slam landing once per slam.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

public class MaleStateMachine : MonoBehaviour
{
    public GameObject spectralClone;
    public DontCastBehaviour dontCast;
    public Transform spawner;

    public bool isOnAntiGrav;

    public GameObject slamEffect;

    MaleSlamEffect slamSpecialEffect;
     
    float timer;

    /// <summary>
    /// Reset when a slam starts, so the landing sound and effect fire once per slam.
    /// </summary>
    bool slamLanded;

    MaleDataModel male;

    [HideInInspector]
    public Rigidbody2D body2D;
    InputCheck input;

    /// <summary>
    /// Holds the spawned clones; SpectralState trims it so that only the newest one is kept.
    /// </summary>
    public List<GameObject> specClones = new List<GameObject>();

    private void Start()
    {
        male = GetComponent<MaleDataModel>();
        body2D = GetComponent<Rigidbody2D>();
        input = GetComponent<InputCheck>();

        slamSpecialEffect = GetComponent<MaleSlamEffect>();
    }

    private void Update()
    {
        SkillClone();
        SkillSprint();
        SkillSlam();

        CheckForFalling();

        if (male.isOnGround == false)
        {
            male.canCastSprint = false;
        }
        else
        {
            StartCoroutine(StillInAir());
            // Grounded frames clear falling outright, whatever CheckForFalling set earlier in this
            // frame.
            male.isFalling = false;

            if (male.castingSlam == true && !slamLanded)
            {
                slamLanded = true;
                MasterAudio.PlaySound("SFX_Power_Slam_01");

                if (slamSpecialEffect != null)
                    slamSpecialEffect.CastSpecialEffect(male.isFacingRight);
            }
        }
    }

    public void CheckForFalling()
    {
        if (isOnAntiGrav == false)
        {
            //Falling if riding on downwards movement
            if (body2D.velocity.y < -0.5f)
            {
                male.isFalling = true;
            } //Stop falling if on horizontal or riding upwards
            else if (body2D.velocity.y >= 0 && male.isFalling == true)
            {
                male.isFalling = false;
            }
        }
        else
        {
            //Falling if riding on downwards movement
            if (body2D.velocity.y > 0.5f)
            {
                male.isFalling = true;
            } //Stop falling if on horizontal or riding upwards
            else if (body2D.velocity.y <= 0 && male.isFalling == true)
            {
                male.isFalling = false;
            }
        }
    }

    /// <summary>
    /// A timer of 0 means idle. A cast adds one frame's time, and from then on the timer grows each
    /// frame with CloneCooldown set until it reaches CloneTime, where it resets to 0 and the
    /// cooldown ends; e.g. with CloneTime 1, casting is blocked for roughly one second.
    /// </summary>
    void SkillClone()
    {
        //Starts the clone cooldown
        if (timer > 0 && timer <= male.CloneTime)
        {
            timer += Time.deltaTime;
            male.CloneCooldown = true;
        }
        //Reset the timer & start the skill cooldown
        if (timer >= male.CloneTime)
        {
            timer = 0;
            male.CloneCooldown = false;
        }
        //Cast the spectral clone if it's not currently on cooldown
        if (male.Energy >= male.energyClone && male.unlockedClone == true && !male.castingSlam && !male.castingSprint
            && !male.isRolling
            && male.isCrouching && !male.CloneCooldown && male.isOnGround && !male.isThrowing
            && !male.isGrabbing && !male.isClimbing && !male.isDragging)
        {
            // The placement predictor shows whenever the clone could be cast; the cast itself also
            // needs interact held, the vertical axis below -0.8 and no overlap reported by
            // dontCast.
            dontCast.PredictorVisibility = true;
            
            if (input.GetButton[Button.MaleInteract].Hold && cInput.GetAxis("MaleVertical") < -0.8 && !dontCast.isColliding)
            {
                timer += Time.deltaTime;
                male.Energy += -male.energyClone;
                male.castingClone = true;
                SpectralState();
            }
        }
        else
        {
            dontCast.PredictorVisibility = false;
        }
    }

    void SkillSprint()
    {
        if (male.unlockedSprint && male.canCastSprint == true && male.Energy >= male.energySprint
            && !male.castingSprint && male.isOnGround && !male.isThrowing
            && !male.isGrabbing && !male.isClimbing && !male.isOnSlime
            && !male.isOnMoss && !male.isDragging
            && input.GetButton[Button.MaleInteract].isPressed && cInput.GetAxis("MaleVertical") > 0.9f)
        {
            male.castingSprint = true;
            male.grab_can = false;

            // Sets horizontal speed to sprintSpeed in the facing direction, e.g. 1500 facing right
            // or -1500 facing left, and keeps vertical speed; StillSprinting clears castingSprint
            // after one second.
            male.body2D.velocity = new Vector2(male.sprintSpeed * ((male.isFacingRight == true) ? 1 : -1), male.body2D.velocity.y);

            male.Energy -= male.energySprint;

            StartCoroutine(StillSprinting());
        }
    }

    void SkillSlam()
    {
        if (male.unlockedSlam && male.Energy >= male.energySlam && !male.castingSlam && !male.isOnGround && 
            !male.isClimbing && !male.isThrowing && !male.isGrabbing && !male.isDragging &&
            input.GetButton[Button.MaleInteract].Hold
            && cInput.GetAxisRaw("MaleVertical") < -0.8)
        {
            male.castingSlam = true;
            slamLanded = false;

            // Replaces vertical speed with -slamSpeed, e.g. -500, and keeps horizontal speed;
            // castingSlam clears after one second whether or not the male has landed.
            male.body2D.velocity = new Vector2(male.body2D.velocity.x, -male.slamSpeed);
            male.Energy -= male.energySlam;

            StartCoroutine(StillSlamming());
        }
    }

    IEnumerator StillSlamming()
    {
        yield return new WaitForSeconds(1);
        male.castingSlam = false;
    }
    IEnumerator StillInAir()
    {
        if (male.isOnGround == true)
        {
            yield return new WaitForSeconds(1);
            male.canCastSprint = true;
        }      
    }

    IEnumerator StillSprinting()
    {
        yield return new WaitForSeconds(1);
        male.castingSprint = false;
    }

    void SpectralState()
    {
        GameObject clone = Instantiate(spectralClone, spawner.transform.position, Quaternion.identity);
        Destroy(clone, 30);
        specClones.Add(clone);

        // Destroys and removes the clone before the newest one, so after a cast the list holds one
        // entry; each clone is also scheduled for destruction after 30 seconds.
        if (specClones.Count > 1)
        {
            Destroy(specClones[specClones.Count - 2]);
            specClones.RemoveAt(specClones.Count - 2);
        }

        male.castingClone = false;
    }
}
