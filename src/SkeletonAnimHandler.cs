/*
 * Each LateUpdate runs the handler mapped to the current state. That handler plays the state's
 * clip on Spine track 0 and calls SetState to choose which handler runs next frame, so a state
 * change takes effect one frame later. Clips are found by state in the inspector-set animClip
 * array, and a clip is not restarted while its state's clip is already current. Carry and drag
 * overlays play on track 1 so they blend over the body clip. The collider shapes captured in Start
 * are what crouch restoration puts back, so Start must run before any crouch.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;

[RequireComponent(typeof(SkeletonAnimation))]
public class SkeletonAnimHandler : MonoBehaviour
{
    /// <summary>
    /// Keys both the handler table and the clip lookup. Empty is the default value of
    /// currentAnimClip. Empty, Grab and Drag have no handler, so curState must never take those
    /// values.
    /// </summary>
    public enum CharacterState
    {
        Empty,
        Idle,
        Walk,
        Run,
        Crouch,
        Roll,
        ClimbHorizontal,
        ClimbVertical,
        InAir,
        Land,
        Sit,
        Grab,
        Drag,
        DeathSpike,
        Dance,
        Jump,
        Skill1,
        Skill2,
        Skill3,
        Slime,
        Moss,
        Stun
    }


    /// <summary>
    /// Inspector entry linking a state to a Spine animation name and its default looping.
    /// </summary>
    [System.Serializable]
    public class AnimClip
    {
        [SpineAnimation]
        public string clip;
        public CharacterState id;
        public bool loop;
    }

    public AnimClip[] animClip;
    public SkeletonClipsObject data;


    /// <summary>
    /// Maps each state to the method LateUpdate calls every frame while that state is current; it
    /// is filled once in Start.
    /// </summary>
    private Dictionary<CharacterState, Action> fsm = new Dictionary<CharacterState, Action>();
    private CharacterState curState = CharacterState.Idle;
    private string currentMixedAnimation = string.Empty;
    private Vector2 colliderOffset;
    private Vector2 colliderSize;
    private Vector2 initialColliderOffset;
    private Vector2 initialColliderSize;
    private Vector2 initialBColliderOffset;
    private Vector2 initialBColliderSize;
    private bool isColliderReduced;
    private float horizontalClimbTimeTransition = 0.1f;
    private float landDuration = 0.25f;
    private SkeletonAnimation skeletonAnimation;
    private string currentAnimation;

    /// <summary>
    /// Defaults to Empty, so the first SetAnimationClip call for any real state always plays.
    /// </summary>
    private CharacterState currentAnimClip;
    private Characters character;
    /// <summary>
    /// These two flags, together with onDrag, record whether a track-1 overlay was started, so
    /// MixedHandAnimations starts or clears each overlay once rather than every frame.
    /// </summary>
    private bool onCarry = false;
    private bool onDrag = false;
    private bool isDancing;
    private bool onClimbHorizontalTransition;
    private float _timeTransition = 0f;
    private float landCounter = 0f;
    private bool landPlaying = false;
    /// <summary>
    /// Entry of the last body clip started by SetAnimationClip, kept so its speed can be changed
    /// after it starts.
    /// </summary>
    private TrackEntry currentAnimationTrack;

    void Start()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        character = GetComponent<Characters>();
        if (character != null)
        {
            // Original collider shapes that SetCrouchCollider(false) restores; without a
            // Characters component they stay zero.
            initialColliderSize = character.collider.size;
            initialColliderOffset = character.collider.offset;

            initialBColliderSize = character._bCollider.size;
            initialBColliderOffset = character._bCollider.offset;
        }

        // Fixed crouch shape for the main collider; the second collider gets the same offset and a
        // height 2 less, 5.57.
        colliderOffset = new Vector2(0f, 3.87f);
        colliderSize = new Vector2(5f, 7.57f);

        Skeleton skeleton = skeletonAnimation.skeleton;
        if (skeleton == null) return;

        AnimationState state = skeletonAnimation.state;
        if (state == null) return;

        // Whenever an entry starts on either track, the skeleton is reset to its setup pose, so
        // bones and slots the new clip does not key drop the values left by the previous clip.
        state.Start += delegate (TrackEntry entry) 
        {
            skeleton.SetToSetupPose();
        };

        // Reached only when both the skeleton and the animation state exist.
        DefineDictionary();
    }    

    /// <summary>
    /// Walk and Run share OnMove, the two climbs share OnClimb and the three skills share OnSkills.
    /// Add throws on a duplicate key, so this must run only once.
    /// </summary>
    void DefineDictionary()
    {
        fsm.Add(CharacterState.Idle, OnIdle);
        fsm.Add(CharacterState.Walk, OnMove);
        fsm.Add(CharacterState.Run, OnMove);
        fsm.Add(CharacterState.InAir, OnInAir);
        fsm.Add(CharacterState.ClimbHorizontal, OnClimb);
        fsm.Add(CharacterState.ClimbVertical, OnClimb);
        fsm.Add(CharacterState.Sit, OnSit);
        fsm.Add(CharacterState.DeathSpike, OnDeath);
        fsm.Add(CharacterState.Roll, OnRoll);
        fsm.Add(CharacterState.Crouch, OnCrouch);
        fsm.Add(CharacterState.Jump, OnJump);
        fsm.Add(CharacterState.Skill1, OnSkills);
        fsm.Add(CharacterState.Skill2, OnSkills);
        fsm.Add(CharacterState.Skill3, OnSkills);
        fsm.Add(CharacterState.Slime, OnSlime);
        fsm.Add(CharacterState.Moss, OnMoss);
        fsm.Add(CharacterState.Stun, OnStuned);
        fsm.Add(CharacterState.Dance, OnDance);
        fsm.Add(CharacterState.Land, OnLand);
    }

    /// <summary>
    /// Holds the idle clip looped while stunned; once the flag clears, AnimateAllStates picks the
    /// next state. Sitting overrides either result because it is set last.
    /// </summary>
    void OnStuned()
    {
        if (character.isStuned) SetAnimationClip(CharacterState.Idle, true);
        else AnimateAllStates();
        if (character.isSitting) SetState(CharacterState.Sit);
    }

    /// <summary>
    /// Plays Land once at 5x on entry, then adds frame time until the total passes landDuration
    /// (0.25 s, about 16 frames at 60 fps) before handing over to AnimateAllStates. Any horizontal
    /// velocity ends it at once, even on the entry frame. landPlaying is cleared only on that exit,
    /// which is also the only way out of this state.
    /// </summary>
    void OnLand()
    {
        if (!landPlaying)
        {
            SetAnimationClip(CharacterState.Land, false, 5f);
            landCounter = 0f;
            landPlaying = true;
        }
        else if (landPlaying && landCounter <= landDuration)
        {
            landCounter += Time.deltaTime;
        }

        if((landPlaying && landCounter > landDuration) || Mathf.Abs(character.body2D.velocity.x) > 0)
        {
            AnimateAllStates();
            landPlaying = false;
        }
    }

    /// <summary>
    /// Characters that are not male loop the skill clips at normal speed; male ones play them once
    /// at 4x, 1x and 3x. Skill1 is checked first, so it wins when several flags are set, and
    /// AnimateClimbState can still replace it with a climb.
    /// </summary>
    void OnSkills()
    {
        if(!character.isMale)
        {
            if (character.isSkill1)
            {
                SetAnimationClip(CharacterState.Skill1, true);
                AnimateClimbState();
            }
                
            else if (character.isSkill2)
                SetAnimationClip(CharacterState.Skill2, true);

            else if (character.isSkill3)
                SetAnimationClip(CharacterState.Skill3, true);

            else
                AnimateAllStates();
        }
        else if(character.isMale)
        {
            if (character.isSkill1)
            {
                SetAnimationClip(CharacterState.Skill1, false, 4f);
                AnimateClimbState();
            }

            else if (character.isSkill2)
                SetAnimationClip(CharacterState.Skill2, false, 1f);

            else if (character.isSkill3)
                SetAnimationClip(CharacterState.Skill3, false, 3f);

            else
                AnimateAllStates();
        }       
    }

    /// <summary>
    /// On slime the walk clip loops with a time scale equal to the absolute horizontal input; for
    /// example, an input of 0.5 gives half speed. The speed is set every frame, even when the walk
    /// clip was already playing and so was not restarted.
    /// </summary>
    void OnSlime()
    {
        if (character.isOnSlime)
        {
            SetAnimationClip(CharacterState.Walk, true);
            UpdateCurrentAnimationSpeed(1f, Mathf.Abs(character.Horizontal));
        }
        else
            AnimateAllStates();

        if (character.isClimbing && character.isClimbHorizontal)
            SetState(CharacterState.ClimbHorizontal);
        else if (character.isClimbing && !character.isClimbHorizontal)
            SetState(CharacterState.ClimbVertical);

        MixedHandAnimations();
    }

    void OnMoss()
    {
    }

    /// <summary>
    /// SetState only stores the value, so of the climb checks and AnimateAllStates, the last call
    /// in the frame decides the next state.
    /// </summary>
    void OnIdle()
    {
        if (character.isOnGround)
        {
            // && binds tighter than ||, so idle plays when not crouching with input within 0.05 of
            // zero, or whenever throwing.
            if (!character.isCrouching && Math.Abs(character.Horizontal) <= 0.05f || character.isThrowing)
                SetAnimationClip(CharacterState.Idle, true);
        }

        if (character.isClimbing && character.isClimbHorizontal)
            SetState(CharacterState.ClimbHorizontal);
        else if (character.isClimbing && !character.isClimbHorizontal)
            SetState(CharacterState.ClimbVertical);

        AnimateAllStates();
    }

    /// <summary>
    /// Handles both Walk and Run. The walk clip starts at 2x, but its time scale is then reset
    /// every frame to 5 times the absolute horizontal input: 0.4 gives 2, and full input gives 5.
    /// Run keeps a fixed 4x.
    /// </summary>
    void OnMove()
    {
        if (character.isOnGround)
        {
            if (!character.isOnSlime)
            {
                if (character.isWalking)
                {
                    SetAnimationClip(CharacterState.Walk, true, 2f);
                    UpdateCurrentAnimationSpeed(5f, Mathf.Abs(character.Horizontal));
                }
                else if (character.isRunning)
                    SetAnimationClip(CharacterState.Run, true, 4f);
            }
        }
        else AnimateAirState();

        if (character.isOnSlime)
            SetState(CharacterState.Slime);

        if (character.isClimbing && character.isClimbHorizontal)
            SetState(CharacterState.ClimbHorizontal);
        else if (character.isClimbing && !character.isClimbHorizontal)
            SetState(CharacterState.ClimbVertical);

        AnimateAllStates();
    }

    /// <summary>
    /// The falling clip loops at half speed only while moving downward. On landing with no
    /// horizontal velocity the state switches to Land; otherwise AnimateAllStates picks a ground
    /// state. The climb and skill checks run afterwards and override either choice.
    /// </summary>
    void OnInAir()
    {
        if (!character.isOnGround)
        {
            if(character.body2D.velocity.y < 0.0)
            {
                SetAnimationClip(CharacterState.InAir, true, 0.5f);

                if (character.isStuned) SetState(CharacterState.Stun);
            }
        }
        else
        {
            if(Mathf.Abs(character.body2D.velocity.x) <= 0.0f)
            SetState(CharacterState.Land);
            else    
            AnimateAllStates();
        }          

        AnimateClimbState();
        AnimateSkillState();
        MixedHandAnimations();
    }

    /// <summary>
    /// Plays the jump clip once while rising or at zero vertical speed, and hands over to InAir as
    /// soon as vertical velocity turns negative in the air.
    /// </summary>
    void OnJump()
    {
        if (character.body2D.velocity.y >= 0.0)
        {
            SetAnimationClip(CharacterState.Jump);

            if (character.isStuned) SetState(CharacterState.Stun);
        }

        if (!character.isOnGround)
        {
            if (character.body2D.velocity.y < 0.0)
                SetState(CharacterState.InAir);

        }
        else
            AnimateAllStates();

        AnimateClimbState();
        AnimateSkillState();
        MixedHandAnimations();
    }

    void OnCrouch()
    {
        // Shrinks the colliders along with the crouch clip. AnimateAllStates runs right after and
        // may restore them in the same frame through AnimateGroundState.
        if (character.isCrouching && !character.isRolling)
        {
            SetAnimationClip(CharacterState.Crouch);
            SetCrouchCollider(true);
        }

        AnimateAllStates();
    }

    void OnRoll()
    {
        if (character.isRolling)
        {
            SetAnimationClip(CharacterState.Roll, false, 2f);
        }

        AnimateAllStates();
    }

    /// <summary>
    /// Picks the vertical or horizontal climbing clip, then schedules the time scale to become the
    /// clip speed times the summed absolute inputs 0.05 s later. For example, vertical climbing
    /// with inputs 0 and 1 gives 2, while no input gives 0 and holds the pose. A new coroutine
    /// starts every frame while climbing.
    /// </summary>
    void OnClimb()
    {
        if (character.isClimbing)
        {
            var vel = Mathf.Abs(character.Horizontal) + Mathf.Abs(character.Vertical);
            if (character.isClimbVertical && !character.isClimbHorizontal)
            {
                SetAnimationClip(CharacterState.ClimbVertical, true, 2f);
                StartCoroutine(WaitForAnimClip(UpdateCurrentAnimationSpeed, 2, vel));
            }

            else if (character.isClimbHorizontal)
            {
                SetAnimationClip(CharacterState.ClimbHorizontal, true, 1.5f);
                StartCoroutine(WaitForAnimClip(UpdateCurrentAnimationSpeed, 1.5f, vel));
            }
        }
        else
            AnimateAllStates();
    }

    /// <summary>
    /// Calls function with the two arguments after time seconds of scaled game time, if the body
    /// clip running then is still the one that ran when it was called.
    /// </summary>
    IEnumerator WaitForAnimClip(Action<float, float> function, float speed, float multiplier, float time = 0.05f)
    {
        TrackEntry track = currentAnimationTrack;
        yield return new WaitForSeconds(time);
        if (track == currentAnimationTrack)
            function(speed, multiplier);
    }

    /// <summary>
    /// Sets the character's ground flag to true every frame while sitting.
    /// </summary>
    void OnSit()
    {
        if (character.isSitting)
        {
            SetAnimationClip(CharacterState.Sit);
            character.isOnGround = true;
        }
        else
            AnimateAllStates();
    }    

    void OnDeath()
    {
        if (character.isDead)
            SetAnimationClip(CharacterState.DeathSpike);
        else
            AnimateAllStates();
    }

    void OnDance()
    {
        if (isDancing)
            SetAnimationClip(CharacterState.Dance, true);
        else
            AnimateAllStates();
    }

    /// <summary>
    /// Central re-evaluation used by every handler. Death beats the skills, and the skills beat
    /// everything else. The last group runs the climb, air, overlay and ground checks in that
    /// order, so a grounded character ends on a ground state even after AnimateAirState set Jump.
    /// </summary>
    void AnimateAllStates()
    {
        if (character.isStuned && character.isOnGround) SetState(CharacterState.Stun);

        if (character.isDead) SetState(CharacterState.DeathSpike);
        else if (character.isSkill1) SetState(CharacterState.Skill1);
        else if (character.isSkill2) SetState(CharacterState.Skill2);
        else if (character.isSkill3) SetState(CharacterState.Skill3);
        else
        {
            AnimateClimbState();
            AnimateAirState();
            MixedHandAnimations();
            AnimateGroundState();
        }
    }

    /// <summary>
    /// The three checks are independent, so Skill3 wins when several flags are set, and a climb
    /// overrides them all.
    /// </summary>
    void AnimateSkillState()
    {
        if (character.isSkill1) SetState(CharacterState.Skill1);
        if (character.isSkill2) SetState(CharacterState.Skill2);
        if (character.isSkill3) SetState(CharacterState.Skill3);

        AnimateClimbState();
    }

    void AnimateClimbState()
    {
        if (character.isClimbing && character.isClimbHorizontal) SetState(CharacterState.ClimbHorizontal);
        else if (character.isClimbing && character.isClimbVertical) SetState(CharacterState.ClimbVertical);
    }

    /// <summary>
    /// Order matters: Jump overwrites a climb whenever vertical velocity is not negative. Jump is
    /// set even on the ground at zero velocity, and AnimateGroundState, running later, replaces it.
    /// </summary>
    void AnimateAirState()
    {
        if (character.isClimbing) SetState(CharacterState.ClimbHorizontal);

        if (character.body2D.velocity.y >= 0.0) SetState(CharacterState.Jump);

        if (!character.isOnGround)
        {
            if (character.body2D.velocity.y < 0.0) SetState(CharacterState.InAir);

        }
    }

    /// <summary>
    /// Walk stands for both walking and running; OnMove chooses the clip from the flags. The crouch
    /// and roll checks run after the idle and walk checks, so they override them.
    /// </summary>
    void AnimateGroundState()
    {
        if (character.isStuned && character.isOnGround) SetState(CharacterState.Stun);

        if (character.isOnGround)
        {
            if (!character.isOnSlime && !character.isSitting)
            {
                if (!character.isCrouching && Math.Abs(character.Horizontal) <= 0.05f || character.isThrowing)
                    SetState(CharacterState.Idle);
                else if ((Math.Abs(character.Horizontal) > 0.05f) &&
                    (character.isWalking || character.isRunning))
                {
                    SetState(CharacterState.Walk);
                }

                if (character.isCrouching && !character.isRolling)
                    SetState(CharacterState.Crouch);
                else if (character.isRolling)
                    SetState(CharacterState.Roll);

                // Restores the full colliders when neither crouching nor rolling, and also
                // whenever vertical input is above -0.8 (for example -0.5), even with the crouch
                // flag still set.
                if ((!character.isCrouching && !character.isRolling) || character.Vertical > -0.8f)
                    SetCrouchCollider(false);
            }
            else if (character.isOnSlime) SetState(CharacterState.Slime);
            else if (character.isSitting) SetState(CharacterState.Sit);

        }
    }

    /// <summary>
    /// Overlays run on track 1. Starting a carry first fades track 1 to empty over 1 s, then sets
    /// Carry, which replaces that empty entry. On release the flag is cleared and the Empty clip is
    /// set, but MixedAnimation sets the flag back to true. On the next frame it is cleared again
    /// and stays false, because Empty is already current and MixedAnimation returns early.
    /// </summary>
    void MixedHandAnimations()
    {
        if (character.isDragging && !onDrag)
        {
            MixedAnimation("Drag", false, ref onDrag);
        }
        else if (character.isGrabbing && !onCarry)
        {
            StopAnimation(1f);
            MixedAnimation("Carry", false, ref onCarry);
        }

        if (onDrag && !character.isDragging)
        {
            onDrag = false;
            MixedAnimation("Empty", false, ref onDrag);
        }
        else if (onCarry && !character.isGrabbing)
        {
            onCarry = false;
            MixedAnimation("Empty", false, ref onCarry);
        }
    }

    /// <summary>
    /// Only records the state: nothing plays until LateUpdate runs its handler, and repeated calls
    /// within a frame overwrite each other.
    /// </summary>
    void SetState(CharacterState newState)
    {
        if (curState == newState)
        {
            return;
        }

        curState = newState;
    }

    void SetAnimation(string nameAnimation, bool loop, float speed = 1f)
    {
        if (nameAnimation == currentAnimation)
            return;

        TrackEntry track = skeletonAnimation.state.SetAnimation(0, nameAnimation, loop);
        track.TimeScale = speed;
        currentAnimation = nameAnimation;
    }    

    /// <summary>
    /// Returns early while this state's clip is current, so handlers can call it every frame
    /// without restarting it; speed is applied only when the clip starts. The scan covers the whole
    /// array, so the last matching entry wins. On a match the loop branch always ends with the
    /// caller's value, and with false when nothing matches.
    /// </summary>
    void SetAnimationClip(CharacterState clipId, bool loop = false, float speed = 1f)
    {
        if (clipId == currentAnimClip)
            return;

        string clip = String.Empty;
        bool clipLoop = false;

        for (int i = 0; i < animClip.Length; i++)
        {

            if (animClip[i].id == clipId)
            {
                clip = animClip[i].clip;
                if (loop != animClip[i].loop)
                    clipLoop = loop;
                else
                    clipLoop = animClip[i].loop;
            }
        }

        currentAnimationTrack = skeletonAnimation.state.SetAnimation(0, clip, clipLoop);
        currentAnimationTrack.timeScale = speed;
        currentAnimClip = clipId;
    }

    /// <summary>
    /// Overrides the time scale of the running body clip; does nothing before the first clip has
    /// started.
    /// </summary>
    public void UpdateCurrentAnimationSpeed(float speed = 1f, float multiplier = 1f)
    {
        if (currentAnimationTrack == null)
            return;

        currentAnimationTrack.TimeScale = speed * multiplier;
    }


    /// <summary>
    /// Skips repeats by clip name rather than by flag, and sets condition to true whenever a new
    /// clip starts.
    /// </summary>
    void MixedAnimation(string nameAnimation, bool loop, ref bool condition, float speed = 1)
    {
        if (nameAnimation == currentMixedAnimation)
            return;
        TrackEntry track = skeletonAnimation.state.SetAnimation(1, nameAnimation, loop);
        track.TimeScale = speed;
        currentMixedAnimation = nameAnimation;
        condition = true;
    }

    /// <summary>
    /// Queues an empty animation on track 1 that mixes the overlay out over time seconds.
    /// </summary>
    void StopAnimation(float time)
    {
        skeletonAnimation.state.SetEmptyAnimation(1, time);
    }

    void StopAllAnimations()
    {
        skeletonAnimation.state.ClearTrack(1);
        skeletonAnimation.state.SetEmptyAnimation(1, 1f);
    }

    /// <summary>
    /// isColliderReduced makes each direction apply once, so calling this every frame does not
    /// rewrite the shapes.
    /// </summary>
    void SetCrouchCollider(bool condition)
    {
        if (condition && !isColliderReduced)
        {
            character.collider.size = colliderSize;
            character.collider.offset = colliderOffset;

            character._bCollider.size = new Vector2(colliderSize.x, colliderSize.y - 2);
            character._bCollider.offset = new Vector2(colliderOffset.x, colliderOffset.y);

            isColliderReduced = true;
        }
        else if (!condition && isColliderReduced)
        {
            character.collider.size = initialColliderSize;
            character.collider.offset = initialColliderOffset;

            character._bCollider.size = initialBColliderSize;
            character._bCollider.offset = initialBColliderOffset;

            isColliderReduced = false;
        }
    }

    /// <summary>
    /// Runs after all Update calls each frame and dispatches to the current state's handler.
    /// </summary>
    void LateUpdate()
    {
        if (skeletonAnimation != null && fsm[curState] != null)
            fsm[curState]();
    }
}
