/*
 * Deactivates its own object once timeTillDisable seconds of frame time have passed since it
 * became active.
 */
using UnityEngine;

public class RemoveClone : MonoBehaviour {

    public float timeTillDisable;

    float curTime;

	// Update is called once per frame
	void Update () {

        Timer();

	}

    void Timer()
    {
        curTime += Time.deltaTime;

        // curTime starts again from zero, so a re-enabled object stays its full time. A value of
        // zero or less disables it on the first frame.
        if (curTime >= timeTillDisable)
        {
            curTime = 0f;
            gameObject.SetActive(false);
        }
    }
}
