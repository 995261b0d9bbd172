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

        // curTime is never reset, so after a re-enable the object turns off again on its next
        // Update. A value of zero or less disables it on the first frame.
        if (curTime >= timeTillDisable)
        {
            gameObject.SetActive(false);
        }
    }
}
