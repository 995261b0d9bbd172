/*
 * The male's clone predictor. MaleStateMachine shows or hides its renderer through
 * PredictorVisibility, and casts no clone while isColliding, which is true while a solid
 * collider overlaps the predictor's trigger (other triggers, such as a lever's zone, do not block).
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
        if (other.isTrigger) return;
        overlaps++;
        isColliding = true;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.isTrigger) return;
        overlaps--;
        isColliding = overlaps > 0;
    }
}
