/*
 * Base class whose Awake caches the sibling InputState for subclasses to read.
 */
using UnityEngine;

public abstract class AbstractBehaviour : MonoBehaviour {
    public Buttons[] inputButtons;
    protected InputState inputState;

    protected virtual void Awake()
    {
        inputState = GetComponent<InputState>();
    }
}
