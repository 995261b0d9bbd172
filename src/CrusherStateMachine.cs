/*
 * Moves a crusher through idle, crush, rest and retract by calling the current state's handler
 * from a dictionary once per frame. The Crusher component on the same object supplies the timing.
 * After idleTime it drops by raising gravity and rests for restTime, then eases back to its start.
 * It returns to idle once the rest timer reaches 1.5 × restTime. A Player-tagged collider touching
 * it reports a death and forces retract.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CrusherStateMachine : MonoBehaviour
{
    private enum CrusherStates
    {
        IDLE,  // sitting around
        CRUSH, // about to drop on the character(s)
        REST,  // falling, trying to drop to the floor
        RETRACT, //not expected to last very long
        NUM_STATES
    }

    [SerializeField]
    private CrusherStates curState;

    private Crusher theCrusher;

    private bool dropped = false;

    private Dictionary<CrusherStates, Action> fsm = new Dictionary<CrusherStates, Action>();

    private Vector2 originalPosition;

	private void Start ()
    {
        theCrusher = this.gameObject.GetComponent<Crusher>();
        // Stored as a Vector2, so the retract target puts z at 0 when it is assigned back to the
        // position.
        originalPosition = this.gameObject.transform.position;

        fsm.Add(CrusherStates.IDLE, StateIdle);
        fsm.Add(CrusherStates.CRUSH, StateCrush);
        fsm.Add(CrusherStates.REST, StateRest);
        fsm.Add(CrusherStates.RETRACT, StateRetract);

        SetState(CrusherStates.IDLE);
    }

	private void Update ()
    {
        if (fsm[curState] != null)
        {
            fsm[curState]();
        }
        else
        {
            SetState(CrusherStates.IDLE);
        }
	}

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.gameObject.tag == "Player")
        {
            CharacterDeath.CharacterDied(coll.gameObject);
            PauseWhileDead();
        }
    }

    private void PauseWhileDead()
    {   
                SetState(CrusherStates.RETRACT);
                Debug.Log("Character died");    
    }

    // so you can force the enemy to go a certain state, as a persuasive method
    private void SetState(CrusherStates nextState)
    {
        curState = nextState;
    }

    private void StateIdle()
    {
        if(theCrusher.IdleTimer() >= theCrusher.IdleTime())
        {
            SetState(CrusherStates.CRUSH);
        }
    }

    private void StateCrush()
    {        
        // Gravity scale becomes the fall speed (1500 by default) and stays there until retract
        // sets it to 0.
        gameObject.GetComponent<Rigidbody2D>().gravityScale = theCrusher.FallSpeed();
        dropped = true;
        if (dropped)
        {
            SetState(CrusherStates.REST);            
            // The rest timer starts at the drop, so rest time counts from the crush.
            theCrusher.ResetRestTimer();
        }
    }

    private void StateRest()
    {
        if(theCrusher.RestTimer() >= theCrusher.RestTime())
        {
            SetState(CrusherStates.RETRACT);
        }
    }

    private void StateRetract()
    {
        gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;
        // Lerp by RetractSpeed × deltaTime (3 × 1/60 = 0.05 at 60 fps) moves 5% of the remaining
        // distance each frame.
        gameObject.transform.position = Vector2.Lerp(transform.position, originalPosition, theCrusher.RetractSpeed() * Time.deltaTime);
        dropped = false;

        // Entering retract does not reset the rest timer: with restTime 3 the crusher retracts
        // until 4.5 s after the drop, about 1.5 s; retract forced by a collision lasts until the
        // same point.
        if (theCrusher.RestTimer() >= theCrusher.RestTime() * 1.5)
        {
            SetState(CrusherStates.IDLE);
            theCrusher.ResetIdleTimer();
        }
    }
}
