/*
 * Lets code without a MonoBehaviour run coroutines through the last instance to wake, and calls an
 * optional callback once the wrapped coroutine finishes. DoCoroutine needs an instance in the
 * scene first.
 */
using UnityEngine;
using System;
using System.Collections;

public class StaticCoroutine : MonoBehaviour
{
    
    public static StaticCoroutine instance;

    void Awake()
    {
        instance = this;
    }

    IEnumerator Perform(IEnumerator coroutine, Action onComplete = null)
    {
        onComplete = onComplete ?? delegate { };
        yield return StartCoroutine(coroutine);
        onComplete();
    }
    
    public static void DoCoroutine(IEnumerator coroutine, Action onComplete = null)
    {
        instance.StartCoroutine(instance.Perform(coroutine, onComplete));
    }
}
