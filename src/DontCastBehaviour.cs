/*
 * The male's clone predictor. MaleStateMachine shows or hides its renderer through
 * PredictorVisibility, and casts no clone while isColliding, which is true while anything
 * overlaps the predictor's trigger.
 */
using UnityEngine;

public class DontCastBehaviour : MonoBehaviour
{
    public bool isColliding;

    Renderer predictor;
    int overlaps;

    public bool PredictorVisibility
    {
        set { predictor.enabled = value; }
    }

    void Awake()
    {
        predictor = GetComponent<Renderer>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        overlaps++;
        isColliding = true;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        overlaps--;
        isColliding = overlaps > 0;
    }
}
