/*
 * Holds a crusher's tuning values and two timers that grow by frame time in every Update and
 * return to zero only through the Reset methods; CrusherStateMachine reads them to time the drop,
 * rest and retract.
 */
using UnityEngine;

public class Crusher : MonoBehaviour
{
    /// <summary>
    /// Applied as the Rigidbody2D gravity scale, not as a distance per second.
    /// </summary>
    [SerializeField]
    private float fallSpeed = 1500.0f;

    [SerializeField]
    private float retractSpeed = 3.0f;

    [SerializeField]
    private float restTime = 3.0f;

    [SerializeField]
    private float idleTime = 5.0f;

    private float idleTimer = 0.0f;
    private float restTimer = 0.0f;

    private void Update ()
    {
        // Both timers run in every state, so each one measures time since its last reset.
        idleTimer += Time.deltaTime;
        restTimer += Time.deltaTime;
    }

    public float FallSpeed()
    {
        return fallSpeed;
    }

    public float RetractSpeed()
    {
        return retractSpeed;
    }

    public float RestTime()
    {
        return restTime;
    }

    public float IdleTime()
    {
        return idleTime;
    }

    public float IdleTimer()
    {
        return idleTimer;
    }

    public float RestTimer()
    {
        return restTimer;
    }

    public void ResetIdleTimer()
    {
        idleTimer = 0.0f;
    }

    public void ResetRestTimer()
    {
        restTimer = 0.0f;
    }
}
