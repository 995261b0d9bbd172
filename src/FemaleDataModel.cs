/*
 * Extends Characters with the female character's skill flags, skill unlocks, energy regeneration
 * and the entry point of the animal whisper. Each frame, Update runs the base update, refills
 * Energy and measures the distance to the male, unless a whisper is active. It also drives drag
 * and climb loop sounds from the female input axes. FemaleStateMachine sets isGlide,
 * isMagneticAttracting and isFalling and drains Energy, while this class refills Energy and
 * exposes those flags through the skill getters. WhisperCheck starts a whisper and assigns the
 * controlled animal that FacingDirCheck then reads.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class FemaleDataModel : Characters
{
    [Space(10)]
    [Header("Female Data Model Variables")]
    public bool isWhisper = false;
    public bool isGlide = false;
    public bool isMagneticAttracting = false;
    public bool isFalling = false;

    [Space(10)]
    [Header("Skills")]
    //Skill Unlock Checks
    public bool unlockedGlide = false;
    public bool unlockedMagnetic = false;
    public bool unlockedWhisper = false;

    [Space(10)]
    [Header("Crystal Settings")]
    public GameObject magAttRangeSprite;

    /// <summary>
    /// The two characters, taken from GameController in Start; ProximityCheck measures the distance
    /// between them each frame.
    /// </summary>
    GameObject Male, Female;

    [HideInInspector]
    public bool WithinProximity = false;
    /// <summary>
    /// Never assigned in this class, so it keeps its default 0 and EnergyRegen holds Energy between
    /// 0 and MaxEnergy.
    /// </summary>
    float MinEnergy;

    [HideInInspector]
    public GameObject controlledAnimal;

    //For whisper system
    [HideInInspector]
    public bool canWhisper;
    [HideInInspector]
    public bool whisperPressed;
    [HideInInspector]
    public bool canReleaseWhisper;
    [HideInInspector]
    public bool whisperReleased;
    AnimalWhisper aniWhisp;
    WhisperController whispController;

    float CharacterProximity;
    bool dragLoopPlaying;

    [Space(5)]
    public float GlideEnergyCost = 15f;
    public float AnimalWhisperEnergyCost = 50f;
    public float MagneticAttractionEnergyCost = 18f;

    [HideInInspector]
    public GameObject[] crystals;
    float CrystalProximity;

    float MaxEnergy = 100f;
    float NormRegen = 5f;
    float ProximityRegen = 7f;

    protected override void Start()
    {
        base.Start();

        WithinProximity = false;
        whispController = GetComponent<WhisperController>();

        // Only objects with this tag that already exist when Start runs are collected.
        crystals = GameObject.FindGameObjectsWithTag("MagAttCrystal");

        Male = GameController.gController.male;
        Female = GameController.gController.female;
    }

    protected override void Update()
    {
        // While a whisper is active, the base update, energy regeneration and proximity check are
        // skipped, so Energy does not refill.
        if (!isWhisper)
        {
            base.Update();
            EnergyRegen();
            ProximityCheck();

            // Copies isGlide, which FemaleStateMachine sets, into the base glide flag, writing
            // only when the two differ.
            if (IsGlidding != isGlide)
                IsGlidding = isGlide;
        }

      
        // Drag audio is handled even during a whisper; the flag starts the loop once per drag, and
        // any frame without dragging or horizontal input stops the group and clears the flag so
        // the next drag restarts it.
        if(isDragging && cInput.GetAxis("FemaleHorizontal") != 0)
        {
            if (!dragLoopPlaying)
                MasterAudio.PlaySound3DAtTransform("SFX_Power_Drag_Loop_01", transform,1);
            dragLoopPlaying = true;
        }
        else if (!isDragging || cInput.GetAxis("FemaleHorizontal") == 0)
        {
            MasterAudio.StopSoundGroupOfTransform(transform, "SFX_Power_Drag_Loop_01");
            dragLoopPlaying = false;
        }

        // No flag guards this loop, so the play request is issued on every frame the character
        // climbs with input on either axis.
        if (isClimbing && cInput.GetAxis("FemaleHorizontal") != 0 || isClimbing && cInput.GetAxis("FemaleVertical") != 0)
        {
            MasterAudio.PlaySound3DAtTransform("SFX_Climb_Loop_01", transform, 1);
        }
        else if (!isClimbing || cInput.GetAxis("FemaleHorizontal") == 0 || cInput.GetAxis("FemaleVertical") == 0)
        {
            MasterAudio.StopSoundGroupOfTransform(transform, "SFX_Climb_Loop_01");

        }

    }

    protected override void FixedUpdate()
    {
        if (!isWhisper)
           base.FixedUpdate();
    }

    public override bool GetSkill1()
    {
        isSkill1 = isGlide;
        return isSkill1;
    }

    public override bool GetSkill2()
    {
        isSkill2 = isMagneticAttracting;
        return isSkill2;
    }

    public override bool GetSkill3()
    {
        isSkill3 = isWhisper;
        return isSkill3;
    }

    /// <summary>
    /// Adds NormRegen (5) or ProximityRegen (7) per second, scaled by frame time, then clamps; e.g.
    /// refilling from 0 to 100 takes 20 s apart and about 14.3 s near the male.
    /// </summary>
    void EnergyRegen()
    {
        if(WithinProximity == false)
        {
            Energy += NormRegen * Time.deltaTime;
            Energy = Mathf.Clamp(Energy, MinEnergy, MaxEnergy);
        }
        if(WithinProximity == true)
        {
            Energy += ProximityRegen * Time.deltaTime;
            Energy = Mathf.Clamp(Energy, MinEnergy, MaxEnergy);
        }
    }

    void ProximityCheck()
    {
        CharacterProximity = Vector3.Distance(Male.transform.position, Female.transform.position);

        if (CharacterProximity <= 500)
        {
            WithinProximity = true;
        }
        else
        {
            WithinProximity = false;
        }
    }

    public void WhisperCheck()
    {
        if (!isWhisper)
        {
            // While no whisper runs, each call resets the press state; a whisper starts only when
            // every condition below holds in the same frame.
            canWhisper = true;
            whisperPressed = false;

            //Enable Whisper if Interact is pressed and female is not moving
            if (Energy >= 50f && unlockedWhisper == true
                && cInput.GetAxis("FemaleVertical") <= -0.8f && (input.GetButton[Button.FemaleInteract].isPressed) &&
                body2D.velocity == Vector2.zero)
            {
                // Reached only with whisper unlocked, Energy at least 50, the vertical axis at or
                // below -0.8, interact pressed and a velocity of exactly zero; the male is then
                // frozen and WhisperController's closest object becomes the controlled animal.
                Energy -= AnimalWhisperEnergyCost;
                whisperPressed = true;
                Male.GetComponent<MaleDataModel>().FreezeMovement(true);
                AnimalWhisper.controlledAnimal = whispController.closest;

                isWhisper = true;
            }
        }
    }

    public void FacingDirCheck()
    {
        
            // Reads AnimalWhisper.controlledAnimal, which WhisperCheck assigns, and turns a
            // right-facing snake or monkey to face left; animals on other layers are left as they
            // are.
            if (AnimalWhisper.controlledAnimal.layer == LayerMask.NameToLayer("Snake"))
            {
                //check for facing direction (right)
                if (AnimalWhisper.controlledAnimal.GetComponent<SnakeController>().isFacingRight)
                {
                    Vector2 scale = AnimalWhisper.controlledAnimal.GetComponent<Transform>().localScale;
                    // Negating x mirrors the sprite, e.g. a scale of (1, 1) becomes (-1, 1); the
                    // snake also has its speed negated and its facing flag cleared, while the
                    // monkey is only mirrored.
                    AnimalWhisper.controlledAnimal.GetComponent<Transform>().localScale = new Vector2(scale.x * -1, scale.y);

                    AnimalWhisper.controlledAnimal.GetComponent<SnakeController>().movementSpeed = -AnimalWhisper.controlledAnimal.GetComponent<SnakeController>().movementSpeed;
                    AnimalWhisper.controlledAnimal.GetComponent<SnakeController>().isFacingRight = false;
                }
            }
            else if (AnimalWhisper.controlledAnimal.layer == LayerMask.NameToLayer("Monkey"))
            {
                //check for facing direction (right)
                if (AnimalWhisper.controlledAnimal.GetComponent<MonkeyStateMachine>().isFacingRight == true)
                {
                    Vector2 scale = AnimalWhisper.controlledAnimal.GetComponent<Transform>().localScale;
                    AnimalWhisper.controlledAnimal.GetComponent<Transform>().localScale = new Vector2(scale.x * -1, scale.y);
                }
            }
        
    }

    public void UnlockWhisper()
    {
        unlockedWhisper = true;
    }
    public void UnlockGlide()
    {
        unlockedGlide = true;
    }
    public void UnlockMagnetic()
    {
        unlockedMagnetic = true;
    }
}
