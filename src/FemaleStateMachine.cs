/*
 * Runs the female's per-frame movement states on top of FemaleDataModel. Each Update first decides
 * whether she is falling, then handles magnetic attraction, then gliding, so the glide check sees
 * this frame's falling flag. Both skills drain Energy per second of use and toggle a particle
 * object, and gliding also changes the Rigidbody2D gravity scale and damps vertical speed. When
 * isOnAntiGrav is set from outside, the falling and glide rules are mirrored for reversed gravity.
 */
using System.Collections;
using UnityEngine;
using DarkTonic.MasterAudio;

public class FemaleStateMachine : MonoBehaviour
{
    public bool isOnAntiGrav;

    Rigidbody2D body2D;

    FemaleDataModel female;
    InputCheck input;

    bool canCastMagAttract;

    public GameObject glideParticles;

    private void Start()
    {
        body2D = GetComponent<Rigidbody2D>();
        female = GetComponent<FemaleDataModel>();
        input = GetComponent<InputCheck>();
    }

    private void Update()
    {
        CheckForFalling();
        MagneticAttraction();
        GlideState();

        // While she is airborne the cast permission is withdrawn; each grounded frame starts a
        // StillInAir coroutine that grants it again after one second.
        if (female.isOnGround == false)
        {
            canCastMagAttract = false;
        }
        else
        {
            StartCoroutine(StillInAir());
        }
    }

    /// <summary>
    /// Uses a dead band: under normal gravity, falling starts below -0.5 vertical speed and ends at
    /// 0 or above, so e.g. -0.3 keeps the previous flag; under anti-gravity the signs are reversed.
    /// </summary>
    public void CheckForFalling()
    {
        if (isOnAntiGrav == false)
        {
            //Falling if riding on downwards movement
            if (body2D.velocity.y < -0.5f)
            {
                female.isFalling = true;
            } //Stop falling if on horizontal or riding upwards
            else if (body2D.velocity.y >= 0 && female.isFalling == true)
            {
                female.isFalling = false;
            }
        }
        else
        {
            //Falling if riding on downwards movement
            if (body2D.velocity.y > 0.5f)
            {
                female.isFalling = true;
            } //Stop falling if on horizontal or riding upwards
            else if (body2D.velocity.y <= 0 && female.isFalling == true)
            {
                female.isFalling = false;
            }
        }
    }

    void MagneticAttraction()
    {
        // Starts only while she is grounded and idle, with interact held, the vertical axis at 0.8
        // or higher and the cast permission granted; each frame drains
        // MagneticAttractionEnergyCost per second, e.g. 18 × 0.0167 ≈ 0.3 energy at 60 fps.
        if (female.unlockedMagnetic == true && female.Energy >= 0 && canCastMagAttract
            && input.GetButton[Button.FemaleInteract].Hold && cInput.GetAxis("FemaleVertical") >= 0.8f
            && female.isClimbing == false && female.isThrowing == false && female.isGrabbing == false && female.isGlide == false && female.isRunning == false
            && female.isWalking == false && female.isOnGround == true && female.isWhisper == false && female.isDragging == false)
        {
            female.isMagneticAttracting = true;

            female.magAttRangeSprite.SetActive(true);
            female.magAttRangeSprite.GetComponentInChildren<ParticleSystem>().Play();

            female.Energy -= female.MagneticAttractionEnergyCost * Time.deltaTime;
        }

        // Checked after the start block, so if both match in one frame the skill ends up off; it
        // also stops once Energy drops below 1.
        if (!input.GetButton[Button.FemaleInteract].Hold || female.Energy < 1f || cInput.GetAxis("FemaleInteract") < 1f || female.isClimbing == true || female.isGlide == true || female.isWalking == true || female.isRunning == true || female.isThrowing == true || female.isOnGround == false)
        {
            female.isMagneticAttracting = false;

            female.magAttRangeSprite.SetActive(false);
            female.magAttRangeSprite.GetComponentInChildren<ParticleSystem>(true).Stop();

        }
    }

    void GlideState()
    {
        if (female.unlockedGlide == true)
        {
            if (cInput.GetButton("FemaleJump") && female.Energy > 0 && !female.isClimbing && female.isFalling && !female.isRolling)
            {
                // Sound and particles start only on the frame gliding begins, and only with more
                // than 15 energy.
                if (female.isGlide == false && female.Energy > 15)
                {
                    MasterAudio.PlaySound("SFX_Power_Fly_Loop_02");

                    glideParticles.SetActive(true);
                    glideParticles.GetComponentInChildren<ParticleSystem>().Play();
                }

                female.isGlide = true;

                if (female.Energy > 15)
                {
                    female.Energy -= female.GlideEnergyCost * Time.deltaTime;
                }
                // At 15 energy or less the glide ends, so gliding cannot continue below that
                // level.
                if (female.Energy <= 15)
                {
                    female.isGlide = false;
                }
                if (female.isGlide == true)
                {
                    if (isOnAntiGrav == false)
                    {
                        if (female.character_priorGravityScale > 0)
                        {
                            // Under normal gravity, e.g. a prior scale of 3 becomes 2.5, and
                            // vertical speed is divided by 1.1 every frame, so -10 becomes about
                            // -9.09.
                            body2D.gravityScale = female.character_priorGravityScale / 1.2f;
                        }
                        body2D.velocity = new Vector2(body2D.velocity.x, body2D.velocity.y / 1.1f);
                    }
                    else
                    {
                        if (female.character_priorGravityScale >= 0)
                        {
                            // Under anti-gravity, dividing by -1.2 gives a negative scale, e.g. 3
                            // becomes -2.5.
                            body2D.gravityScale = female.character_priorGravityScale/ -1.2f;
                        }
                        body2D.velocity = new Vector2(body2D.velocity.x, body2D.velocity.y / 1.1f);
                    }
                }
            }
            // Also runs on every frame isGlide is false, including the frame the energy limit
            // cancels a glide, so the sound stop and particle shutdown are repeated on each such
            // frame.
            if (cInput.GetButtonUp("FemaleJump") || female.isOnGround == true || female.isClimbing == true || female.isOnMoss || female.isOnSlime || female.isGlide == false)
            {
                female.isGlide = false;
                // Restores gravity only when it still holds exactly the value set by the
                // normal-gravity glide branch.
                if (body2D.gravityScale == female.character_priorGravityScale / 1.2f)
                {
                    body2D.gravityScale = female.character_priorGravityScale;
                }

                MasterAudio.StopAllOfSound("SFX_Power_Fly_Loop_02");

                glideParticles.SetActive(false);
                glideParticles.GetComponentInChildren<ParticleSystem>(true).Stop();
            }
        }
    }
    IEnumerator StillInAir()
    {
        if (female.isOnGround == true)
        {
            yield return new WaitForSeconds(1);
            canCastMagAttract = true;
        }
    }
}
