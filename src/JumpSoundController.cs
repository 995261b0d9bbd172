/*
 * Each frame it reads both characters' data models and plays one jump clip per takeoff and one
 * landing clip per touchdown, choosing the clip by the surface flag currently set. Tagged trigger
 * colliders set those flags and leave at most one of them true. Per-character latch booleans stop
 * a clip from repeating on every frame. Start reads the models from the game controller, so it
 * must run before Update uses them.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class JumpSoundController : MonoBehaviour
{
    /// <summary>
    /// Read from the game controller once in Start, so they must already be assigned there when
    /// Start runs.
    /// </summary>
    MaleDataModel maleDM;
    FemaleDataModel femaleDM;
    /// <summary>
    /// Per-character latches, with the F pair for the female model: a jump latch holds until the
    /// next landing, and a landing latch holds until that character is next off the ground.
    /// </summary>
    bool didPlay;
    bool didPlayLanding;
    bool didPlayF;
    bool didPlayLandingF;
    /// <summary>
    /// The trigger handlers set at most one of these; with none set, the branches below still
    /// update the latches but play no sound.
    /// </summary>
    public bool isStone;
    public bool isWood;
    public bool isWater;
    public bool isLeaves;

    // Use this for initialization
    void Start ()
    {
        maleDM = GameController.gController.maleDM;
        femaleDM = GameController.gController.femaleDM;
    }
	
	// Update is called once per frame
	void Update ()
    {
		if (maleDM.isJumping)
        {
            // Only upward velocity counts, so the clip fires at takeoff, and didPlay keeps it from
            // replaying for the rest of the jump.
            if (maleDM.body2D.velocity.y > 0 && !didPlay)
            {
                if (isStone)
                {
                    // The else-if order of stone, leaves, wood and water decides the clip when
                    // several flags are set, such as by inspector presets.
                    MasterAudio.PlaySound("Jump Sounds", 1f, 1f, 0, "SFX_Jump_Stone_01");
                }
                else if (isLeaves)
                {
                    MasterAudio.PlaySound("Jump Sounds", 1f, 1f, 0, "SFX_Jump_Leaves_01");
                }
                else if (isWood)
                {
                    MasterAudio.PlaySound("Jump Sounds", 1f, 1f, 0, "SFX_Jump_Wood_01");
                }
                else if (isWater)
                {
                    MasterAudio.PlaySound("Jump Sounds", 1f, 1f, 0, "SFX_Jump_Water_01");
                }

                didPlay = true;
            }
        }

        // Re-arms the landing clip whenever the model is airborne, so each new fall plays it once.
        if (!maleDM.isOnGround)
        {
            didPlayLanding = false;
        }

        // Touchdown is read as being grounded while still falling, unless crouching. On the first
        // such frame the landing clip plays, and later frames are blocked by didPlayLanding until
        // isOnGround goes false.
        if (maleDM.body2D.velocity.y < 0 && maleDM.isOnGround && !maleDM.isCrouching)
        {
            // The jump clip is re-armed only here, so it cannot replay before the next touchdown.
            didPlay = false;
            if (!didPlayLanding)
            {

                if (isStone)
                {
                    MasterAudio.PlaySound("Landing Sounds", 1f, 1f, 0, "SFX_Land_Stone_01");
                }
                else if (isLeaves)
                {
                    MasterAudio.PlaySound("Landing Sounds", 1f, 1f, 0, "SFX_Land_Leaves_01");
                }
                else if (isWood)
                {
                    MasterAudio.PlaySound("Landing Sounds", 1f, 1f, 0, "SFX_Land_Wood_01");
                }
                else if (isWater)
                {
                    MasterAudio.PlaySound("Landing Sounds", 1f, 1f, 0, "SFX_Land_Water_01");
                }

                didPlayLanding = true;
            }
        }


        // Same logic for the female model with its own latches but the same surface flags as the
        // male block.
        if (femaleDM.isJumping)
        {
            if (femaleDM.body2D.velocity.y > 0 && !didPlayF)
            {
                if (isStone)
                {
                    MasterAudio.PlaySound("Jump Sounds", 1f, 1f, 0, "SFX_Jump_Stone_01");
                }
                else if (isLeaves)
                {
                    MasterAudio.PlaySound("Jump Sounds", 1f, 1f, 0, "SFX_Jump_Leaves_01");
                }
                else if (isWood)
                {
                    MasterAudio.PlaySound("Jump Sounds", 1f, 1f, 0, "SFX_Jump_Wood_01");
                }
                else if (isWater)
                {
                    MasterAudio.PlaySound("Jump Sounds", 1f, 1f, 0, "SFX_Jump_Water_01");
                }

                didPlayF = true;
            }
        }

        if (!femaleDM.isOnGround)
        {
            didPlayLandingF = false;
        }

        if (femaleDM.body2D.velocity.y < 0 && femaleDM.isOnGround && !femaleDM.isCrouching)
        {
            didPlayF = false;
            if (!didPlayLandingF)
            {

                if (isStone)
                {
                    MasterAudio.PlaySound("Landing Sounds", 1f, 1f, 0, "SFX_Land_Stone_01");
                }
                else if (isLeaves)
                {
                    MasterAudio.PlaySound("Landing Sounds", 1f, 1f, 0, "SFX_Land_Leaves_01");
                }
                else if (isWood)
                {
                    MasterAudio.PlaySound("Landing Sounds", 1f, 1f, 0, "SFX_Land_Wood_01");
                }
                else if (isWater)
                {
                    MasterAudio.PlaySound("Landing Sounds", 1f, 1f, 0, "SFX_Land_Water_01");
                }

                didPlayLandingF = true;
            }
        }
    }

    /// <summary>
    /// Each tagged zone sets its own flag and clears the other three, while colliders with any
    /// other tag leave the flags unchanged.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Stone")
        {
            isStone = true;
            isWater = false;
            isWood = false;
            isLeaves = false;
        }
        else if(other.tag == "Leaves")
        {
            isLeaves = true;
            isStone = false;
            isWood = false;
            isWater = false;
        }
        else if(other.tag == "Wood")
        {
            isWood = true;
            isWater = false;
            isStone = false;
            isLeaves = false;
        }
        else if(other.tag == "Water")
        {
            isWater = true;
            isStone = false;
            isWood = false;
            isLeaves = false;
        }
    }

    /// <summary>
    /// Leaving the zone whose flag is set keeps that flag; leaving one whose flag a neighbouring
    /// zone's enter has already replaced changes nothing.
    /// </summary>
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Stone" && isStone)
        {
            isStone = true;
            isWater = false;
            isWood = false;
            isLeaves = false;
        }
        else if (other.tag == "Leaves" && isLeaves)
        {
            isLeaves = true;
            isStone = false;
            isWood = false;
            isWater = false;
        }
        else if (other.tag == "Wood" && isWood)
        {
            isWood = true;
            isWater = false;
            isStone = false;
            isLeaves = false;
        }
        else if (other.tag == "Water" && isWater)
        {
            isWater = true;
            isStone = false;
            isWood = false;
            isLeaves = false;
        }
    }
}
