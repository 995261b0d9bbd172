/*
 * Extends Characters with the male's skill flags, skill unlocks, tunable skill costs and speeds,
 * and energy regeneration. Update runs the base update, refills Energy faster when the female is
 * within 500 units, and drives drag and climb loop sounds from the male axes in the same way as
 * the female model. MaleStateMachine sets the casting flags. While a sprint or slam is being cast,
 * FixedUpdate skips DifferingFixedUpdates but still runs SharedFixedUpdates.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class MaleDataModel : Characters
{
    [Space(10)]
    [Header("Male Data Model Variables")]
    public bool castingSlam = false;
    public bool castingClone = false;
    public bool castingSprint = false;
    public bool isFalling = false;

    //Skill Unlock Checks
    [Space(10)]
    [Header("Skills")]
    public bool unlockedSprint = false;
    public bool unlockedClone = false;
    public bool unlockedSlam = false;

    GameObject Male, Female;

    [HideInInspector]
    public bool WithinProximity = false;
    /// <summary>
    /// Never assigned here, so Energy is clamped between 0 and MaxEnergy.
    /// </summary>
    float MinEnergy;
    [HideInInspector]
    public float Proximity;
    bool cloneCooldown;
    bool dragLoopPlaying;

    /// <summary>
    /// Set by MaleStateMachine: cleared while airborne and granted again one second after landing.
    /// </summary>
    [HideInInspector]
    public bool canCastSprint;

    [Space(5)]
    public float energySprint = 30f;
    public float energyClone = 30f;
    public float energySlam = 30f;

    [Space(5)]
    public float sprintSpeed = 1500f;
    public float slamSpeed = 500f;
    public float cloneTime = 1f;

    float MaxEnergy = 100f;
    float NormRegen = 5f;
    float ProximityRegen = 7f;

    protected override void Start()
    {
        base.Start();
        Male = GameController.gController.male;
        Female = GameController.gController.female;
    }

    protected override void Update()
    {
        base.Update();
        EnergyRegen();
        ProximityCheck();

        if (isDragging && cInput.GetAxis("MaleHorizontal") != 0)
        {
            if (!dragLoopPlaying)
                MasterAudio.PlaySound3DAtTransform("SFX_Power_Drag_Loop_01", transform,1);
            dragLoopPlaying = true;
        }
        else if (!isDragging || cInput.GetAxis("MaleHorizontal") == 0)
        {
            MasterAudio.StopSoundGroupOfTransform(transform, "SFX_Power_Drag_Loop_01");
            dragLoopPlaying = false;
        }

        if (isClimbing && cInput.GetAxis("MaleHorizontal") != 0 || isClimbing && cInput.GetAxis("MaleVertical") != 0)
        {
            MasterAudio.PlaySound3DAtTransform("SFX_Climb_Loop_01", transform, 1);
        }
        else if (!isClimbing || cInput.GetAxis("MaleHorizontal") == 0 || cInput.GetAxis("MaleVertical") == 0)
        {
            MasterAudio.StopSoundGroupOfTransform(transform, "SFX_Climb_Loop_01");
        }
    }

    protected override void FixedUpdate()
    {
        if (!castingSprint && !castingSlam)
        {
            DifferingFixedUpdates();
        }
        SharedFixedUpdates();
    }

    public override bool GetSkill1()
    {    
        isSkill1 = castingSprint;
        return isSkill1;
    }

    public override bool GetSkill2()
    {
        isSkill2 = castingClone;
        return isSkill2;
    }

    public override bool GetSkill3()
    {
        isSkill3 = castingSlam;
        return isSkill3;
    }

    /// <summary>
    /// Adds 5 energy per second, or 7 within proximity; at 60 fps that is about 0.083 or 0.117 per
    /// frame.
    /// </summary>
    void EnergyRegen()
    {
        if (WithinProximity == false)
        {
            Energy += NormRegen * Time.deltaTime;
            Energy = Mathf.Clamp(Energy, MinEnergy, MaxEnergy);
        }
        if (WithinProximity == true)
        {
            Energy += ProximityRegen * Time.deltaTime;
            Energy = Mathf.Clamp(Energy, MinEnergy, MaxEnergy);
        }
    }

    void ProximityCheck()
    {
        // Kept in a public field, so the latest distance between the characters is readable from
        // other components.
        Proximity = Vector3.Distance(Male.transform.position, Female.transform.position);

        if (Proximity <= 500)
        {
            WithinProximity = true;
        }
        else
        {
            WithinProximity = false;
        }
    }

    /// <summary>
    /// Both properties write the backing field only when the value changes; MaleStateMachine reads
    /// CloneTime as the cooldown length and toggles CloneCooldown.
    /// </summary>
    public float CloneTime
    {
        get { return cloneTime; }
        set
        {
            if (value != cloneTime)
            {
                cloneTime = value;
            }
        }
    }

    public bool CloneCooldown
    {
        get { return cloneCooldown; }
        set
        {
            if (value != cloneCooldown)
            {
                cloneCooldown = value;
            }
        }
    }

    /// <summary>
    /// Unlike the state machine's version, this one also requires leaving the ground to start
    /// falling and touching it to stop; vertical speeds between -0.5 and 0 keep the current flag.
    /// </summary>
    public void CheckForFalling()
    {
        //Falling if riding on downwards movement
        if (body2D.velocity.y < -0.5f && !isOnGround)
        {
            isFalling = true;
        } //Stop falling if on horizontal or riding upwards
        else if (body2D.velocity.y >= 0 && isFalling == true && isOnGround == true)
        {
            isFalling = false;
        }
    }

    //Unlock Skill Methods
    public void UnlockSprint()
    {
        unlockedSprint = true;
    }
    public void UnlockClone()
    {
        unlockedClone = true;
    }
    public void UnlockSlam()
    {
        unlockedSlam = true;
    }
}
