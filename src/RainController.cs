/*
 * Runs a weather cycle on a RainScript2D, in which dry spells alternate with showers of light,
 * medium or heavy rain. Each state is a method stored in a dictionary keyed by RainStates. Update
 * calls the current state's method every frame, then advances either the rain timer or the dry
 * timer. SetState rerolls both the shower length and the dry length on every transition, and a
 * shower ends by fading its intensity down before the state returns to NONE.
 */
using System.Collections.Generic;
using UnityEngine;
using DigitalRuby.RainMaker;

public class RainController : MonoBehaviour {

    private bool isRaining;

    /// <summary>
    /// Seconds a shower lasts, drawn in SetState between minRainTime and maxRainTime.
    /// </summary>
    private float rainTime;

    public float minRainTime = 20.0f;
    public float maxRainTime = 60.0f;
    public float minNoRainTime = 20.0f;
    public float maxNoRainTime = 60.0f;

    /// <summary>
    /// Seconds of dry weather before the next shower, drawn in SetState between minNoRainTime and
    /// maxNoRainTime.
    /// </summary>
    private float startStormTime;
    public enum RainStates
    {
        NONE,
        LIGHT,
        MEDIUM,
        HEAVY
    }

    public RainStates curState;

    /// <summary>
    /// FSM Variables
    /// </summary>
    Dictionary<RainStates, System.Action> fsm = new Dictionary<RainStates, System.Action>();

    private RainScript2D rS2D;

    /// <summary>
    /// timer counts rain time and stormTimer counts dry time. Update advances only one of them,
    /// chosen by isRaining.
    /// </summary>
    private float timer;
    private float stormTimer;

    private void Awake()
    {

    }

    // Use this for initialization
    void Start () {
        rS2D = GetComponent<RainScript2D>();

        fsm.Add(RainStates.NONE, NoneState);
        fsm.Add(RainStates.LIGHT, LightState);
        fsm.Add(RainStates.MEDIUM, MediumState);
        fsm.Add(RainStates.HEAVY, HeavyState);

        // The cycle starts dry.
        SetState(RainStates.NONE);
    }
	
	// Update is called once per frame
	void Update () {

        if (fsm[curState] != null)
        {
            fsm[curState]();
        }
        else
        {
            SetState(RainStates.NONE);
        }

        if (isRaining)
        {
            timer += Time.deltaTime;
        }else
        {
            stormTimer += Time.deltaTime;
        }
    }

    void TransitionToZero()
    {
        rS2D.RainIntensity -= Time.deltaTime;
    }

    public void SetState(RainStates nextState)
    {
        curState = nextState;
        rainTime = Random.Range(minRainTime, maxRainTime);
        startStormTime = Random.Range(minNoRainTime, maxNoRainTime);
    }

    private void NoneState()
    {
        // Intensity and timer are held at zero while dry, so the next shower's length is measured
        // from zero.
        rS2D.RainIntensity = 0;
        timer = 0;

        if(stormTimer >= startStormTime)
        {
            isRaining = true;
            // The integer Random.Range excludes its upper bound, so 0, 1 and 2 each pick one
            // intensity band with equal chance.
            int rain = Random.Range(0, 3);
            switch (rain)
            {
                case 0:
                    SetState(RainStates.LIGHT);
                    break;

                case 1:
                    SetState(RainStates.MEDIUM);
                    break;

                case 2:
                    SetState(RainStates.HEAVY);
                    break;
            }
        }
    }

    void LightState()
    {
        if(isRaining)
        {
            stormTimer = 0;
            // While raining, the intensity is redrawn every frame within this band and stormTimer
            // is held at zero.
            rS2D.RainIntensity = Random.Range(0.1f, 0.24f);
        }

        // Once the shower time is up, isRaining turns off, which stops timer and starts
        // stormTimer. timer stays past rainTime, so later frames keep fading. Intensity drops by
        // one per second, so 0.2 reaches zero in about 0.2 s, and only then does the state return
        // to NONE. The fade time already counts toward the next dry spell.
        if(timer >= rainTime)
        {
            isRaining = false;
            TransitionToZero();

            if(rS2D.RainIntensity <= 0.0f)
            {
                SetState(RainStates.NONE);
            }
        }
    }

    void MediumState()
    {
        if (isRaining)
        {
            stormTimer = 0;
            rS2D.RainIntensity = Random.Range(0.25f, 0.74f);
        }

        if (timer >= rainTime)
        {
            isRaining = false;
            TransitionToZero();

            if (rS2D.RainIntensity <= 0.0f)
            {
                SetState(RainStates.NONE);
            }
        }
    }

    void HeavyState()
    {
        if (isRaining)
        {
            stormTimer = 0;
            // This band goes up to full intensity 1, so a fade from the top takes about one
            // second.
            rS2D.RainIntensity = Random.Range(0.75f, 1f);
        }

        if (timer >= rainTime)
        {
            isRaining = false;
            TransitionToZero();

            if (rS2D.RainIntensity <= 0.0f)
            {
                SetState(RainStates.NONE);
            }
        }
    }
}
