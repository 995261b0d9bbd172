/*
 * Rotates this object about z so its x axis points at objectToFollow. Pivots named for a tracker
 * pick their target at start from a fixed child of the matching character on GameController.
 */
using UnityEngine;

public class LookAt : MonoBehaviour
{

    public GameObject objectToFollow;

    private Transform maleTracker;
    private Transform femaleTracker;

    void Start()
    {
        if (gameObject.name == "maleTrackerPivot")
        {
            maleTracker = GameController.gController.male.transform.GetChild(0);
            objectToFollow = maleTracker.gameObject;
        }

        if (gameObject.name == "femaleTrackerPivot")
        {
            femaleTracker = GameController.gController.female.transform.GetChild(1);
            objectToFollow = femaleTracker.gameObject;
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        if (objectToFollow != null)
        {
            Vector3 dir = objectToFollow.transform.position - transform.position;
            // Atan2 gives the angle from the x axis in radians, converted to degrees. A target
            // straight above yields 90, and one straight left yields 180.
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
    }
}
