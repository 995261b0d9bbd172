/*
 * Unlocks character abilities at a shrine once both characters stand in its trigger and either one
 * presses interact. Trigger stay and exit keep the two presence flags. While the shrine is not
 * active, Update checks them and applies either a grouped unlock (one ability per character) or a
 * single chosen ability, recording it on the game controller. The unlock sets isActive; LateUpdate
 * turns that into the Animator's Active flag and clears it again.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class Shrine : MonoBehaviour
{
    /// <summary>
    /// A one-frame handoff that LateUpdate clears once the animator is told; if anim is missing it
    /// stays true, and no further checks run.
    /// </summary>
    [HideInInspector] public bool isActive;

    [Header("Setup Type")]
    public bool isIndividual;

    [Space(10)]
    [Header("Grouped Setup")]
    public bool isFirstShrine;
    public bool isSecondShrine;
    public bool isThirdShrine;

    [Space(10)]
    [Header ("Individual Setup")]
    public bool unlockGlide;
    public bool unlockSprint;
    public bool unlockMagnetic;
    public bool unlockClone;
    public bool unlockWhisper;
    public bool unlockSlam;

    [Space(10)]
    [Header("Check proximity")]
    public bool maleIsIn;
    public bool femaleIsIn;

    public ParticleSystem unlockEffect;
    bool particlePlayed;

    MaleDataModel male;
    FemaleDataModel female;
    Animator anim;

    void Start()
    {
        anim = GetComponent<Animator>();
        male = GameController.gController.maleDM;
        female = GameController.gController.femaleDM;
    }

    void Update()
    {
        if(!isActive)
        {
            BothIn();
        }
    }

    void LateUpdate()   //trigger should be set to active a frame late to allow the scripts and corutines required to update values before the world changes
    {
        if (isActive && anim != null)
        {
            anim.SetBool("Active", true);
            isActive = false;
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (col.name == "Male Character")
        {
            maleIsIn = true;
        }

        if (col.name == "Female Character")
        {
            femaleIsIn = true;
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.name == "Male Character")
        {
            maleIsIn = false;
        }

        if (col.name == "Female Character")
        {
            femaleIsIn = false;
        }
    }

    void BothIn()
    {
        if (femaleIsIn && maleIsIn)
        {
            // Either character's interact axis counts; while it is held with both inside, the
            // unlock repeats every frame after LateUpdate clears isActive.
            if (cInput.GetAxis("MaleInteract") != 0 || cInput.GetAxis("FemaleInteract") != 0)
            {
                if(!isIndividual)
                {
                    SkillUp();
                }
                else
                {
                    SkillUpIndividual();
                }

                // Guarded so the effect plays only once per shrine, even though the unlock can run
                // again.
                if (!particlePlayed)
                {
                    unlockEffect.Play();
                    particlePlayed = true;
                }
            }
        }
    }

    void SkillUp()
    {
        if(isFirstShrine)
        {
            female.UnlockGlide();
            male.UnlockSprint();
            GameController.gController.hasShrine1 = true;
        }
        if(isSecondShrine)
        {
            female.UnlockMagnetic();
            male.UnlockClone();
            GameController.gController.hasShrine2 = true;
        }
        if (isThirdShrine)
        {
            female.UnlockWhisper();
            male.UnlockSlam();
            GameController.gController.hasShrine3 = true;
        }

        isActive = true;
    }

    void SkillUpIndividual()
    {
        //checks each bool to see which one is true, then performs the unlock for the player character specific to that skill
        if (unlockGlide)
        {
            female.UnlockGlide();
            GameController.gController.hasGlide = true;
        }
        else if(unlockSprint)
        {
            male.UnlockSprint();
            GameController.gController.hasSprint = true;
        }
        else if (unlockMagnetic)
        {
            female.UnlockMagnetic();
            GameController.gController.hasMag = true;
        }
        else if (unlockClone)
        {
            male.UnlockClone();
            GameController.gController.hasClone = true;
        }
        else if (unlockWhisper)
        {
            female.UnlockWhisper();
            GameController.gController.hasWhisper = true;
        }
        else if (unlockSlam)
        {
            male.UnlockSlam();
            GameController.gController.hasSlam = true;
        }

        isActive = true;
    }



} //end of class
