/*
 * Breaks up to three assigned pillars when a Player-tagged collider enters this trigger, shaking
 * the main camera's ComplexCamera for each one. Each pillar routine swaps in the broken sprite,
 * disables that pillar's collider and sets broken flags. Update polls the flags; once all three
 * are set it turns shake on every frame and flags the final MovingPlatform exactly once.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using DG.Tweening;



public class BreakPillars : MonoBehaviour
{
    public Sprite brokenPillar;

    public BoxCollider2D firstPillarCollider;
    public SpriteRenderer firstPillar;

    public BoxCollider2D secondPillarCollider;
    public SpriteRenderer secondPillar;

    public BoxCollider2D thirdPillarCollider;
    public SpriteRenderer thirdPillar;

    public bool firstPillarBroke;
    public bool secondPillarBroke;
    public bool thirdPillarBroke;

    public MovingPlatform finalMovingPlatform;
    /// <summary>
    /// Latch so allPillarsDestroyed is written only on the first frame all three flags are true,
    /// while shake keeps being set every frame.
    /// </summary>
    bool didActivatePlatform;

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// One entry runs every pillar routine whose SpriteRenderer is assigned, so all assigned
    /// pillars break together.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {

            if (firstPillar != null)
            {
                FirstPillar();
            }

            if (secondPillar != null)
            {
                SecondPillar();
            }

            if (thirdPillar != null)
            {
                ThirdPillar();
            }
        }
    }

    void Update()
    {
        if (firstPillarBroke && secondPillarBroke && thirdPillarBroke)
        {
            Camera.main.GetComponent<ComplexCamera>().shake = true;

            if (!didActivatePlatform && finalMovingPlatform != null)
            {
                finalMovingPlatform.allPillarsDestroyed = true;
                didActivatePlatform = true;
            }
        }
    }

    private void FirstPillar()
    {
        if (firstPillar != null)
        {
            firstPillar.sprite = brokenPillar;
            Camera.main.GetComponent<ComplexCamera>().shake = true;
            firstPillarCollider.enabled = false;

            firstPillarBroke = true;
        }
    }

    private void SecondPillar()
    {
        if (secondPillarCollider != null)
        {
            secondPillar.sprite = brokenPillar;
            Camera.main.GetComponent<ComplexCamera>().shake = true;
            secondPillarCollider.enabled = false;

            firstPillarBroke = true;
            secondPillarBroke = true;
        }
    }

    private void ThirdPillar()
    {

        if (thirdPillar != null)
        {
            thirdPillar.sprite = brokenPillar;
            Camera.main.GetComponent<ComplexCamera>().shake = true;
            thirdPillarCollider.enabled = false;

            // Breaking the third pillar also sets the other two flags, so Update's all-broken
            // check passes even if those pillars are unassigned.
            firstPillarBroke = true;
            secondPillarBroke = true;
            thirdPillarBroke = true;
        }
    }
}
