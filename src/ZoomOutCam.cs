/*
 * Zooms the main camera out when a player enters this trigger by easing both ComplexCamera zoom
 * limits toward zoomOutDistance each frame. It clears the paired ZoomInCam's flags so only one
 * side eases at a time. A boss-room entrance also sets isBossRoom.
 */
using UnityEngine;

public class ZoomOutCam : MonoBehaviour
{
    [HideInInspector]
    public ComplexCamera cCam;

    [HideInInspector]
    public bool didZoomOut;

    [HideInInspector]
    public bool zoomOutDidEnter;

    public bool isBossRoomEntrance;

    [Tooltip("The GameObject that has the ZoomInCam script attached")]
    public ZoomInCam zoomInCam;

    [Tooltip("How far the camera will zoom out")]
    public float zoomOutDistance = 1500f;

    [Tooltip("The time it takes for the camera to zoom all the way out")]
    public float transitionTime = 1f;

    // Start is called before the first frame update
    void Start()
    {
        cCam = Camera.main.GetComponent<ComplexCamera>();
    }

    // Update is called once per frame
    void Update()
    {
        if (zoomOutDidEnter == true)
        {
            // transitionTime acts as a per-second lerp rate, so a larger value converges faster;
            // at 1 and 60 fps each frame closes about 1.7% of the gap.
            cCam.minZoomDistance = Mathf.Lerp(cCam.minZoomDistance, zoomOutDistance, transitionTime * Time.deltaTime);
            cCam.maxZoomDistance = Mathf.Lerp(cCam.maxZoomDistance, zoomOutDistance, transitionTime * Time.deltaTime);
        }
    }

    /// <summary>
    /// Sets both flags together: true starts the zoom and blocks the trigger, false stops it and
    /// re-arms the trigger.
    /// </summary>
    public void SetZoomOutEnter(bool _value)
    {
        zoomOutDidEnter = _value;
        didZoomOut = _value;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" && didZoomOut == false)
        {
            zoomOutDidEnter = true;
            zoomInCam.zoomInDidEnter = false;
            zoomInCam.didZoomIn = false;
            didZoomOut = true;

            if (isBossRoomEntrance == true)
            {
                cCam.isBossRoom = true;
            }



        }
    }
}
