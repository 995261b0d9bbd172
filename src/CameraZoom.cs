/*
 * While the lever on the same object is down, eases the main camera's zoom limits toward 1500;
 * while it is up, eases them back toward 650 and 950.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour
{

    private LeverTrigger Lever;
    private ComplexCamera cCam;
    // Use this for initialization
    private void Start()
    {
        cCam = Camera.main.GetComponent<ComplexCamera>();
        Lever = GetComponent<LeverTrigger>();
    }

    // Update is called once per frame
    private void Update()
    { 
        if (Lever.isUp == false)
        {
            // A Lerp factor of deltaTime closes a fraction of the remaining gap each frame, about
            // 1/60 at 60 fps, so the limits approach the target without exactly reaching it.
            cCam.minZoomDistance = Mathf.Lerp(cCam.minZoomDistance,1500, 1 * Time.deltaTime);
            cCam.maxZoomDistance = Mathf.Lerp(cCam.maxZoomDistance,1500, 1 * Time.deltaTime);
        }

        else
        {
            cCam.minZoomDistance = Mathf.Lerp(cCam.minZoomDistance, 650, 1 * Time.deltaTime);
            cCam.maxZoomDistance = Mathf.Lerp(cCam.maxZoomDistance, 950, 1 * Time.deltaTime);
        }
    }
}
