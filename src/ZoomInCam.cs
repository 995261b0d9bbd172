/*
 * Zooms the main camera in when a player enters this trigger by easing ComplexCamera's zoom range
 * toward 650–950 every frame. Entering clears the paired ZoomOutCam's flags so both never ease at
 * once, and a boss-room exit also clears isBossRoom.
 */
using UnityEngine;

public class ZoomInCam : MonoBehaviour
{
    ComplexCamera cCam;

    [HideInInspector]
    public bool didZoomIn;
    [HideInInspector]
    public bool zoomInDidEnter;

    public bool isBossRoomExit;

    [Tooltip("The GameObject that has the ZoomOutCam script attached")]
    public ZoomOutCam zoomOutCam;

    // Start is called before the first frame update
    void Start()
    {
        cCam = Camera.main.GetComponent<ComplexCamera>();
    }

    // Update is called once per frame
    void Update()
    {
        if (zoomInDidEnter == true)
        {
            cCam.minZoomDistance = Mathf.Lerp(cCam.minZoomDistance, 650f, 1 * Time.deltaTime);
            cCam.maxZoomDistance = Mathf.Lerp(cCam.maxZoomDistance, 950f, 1 * Time.deltaTime);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // didZoomIn lets the trigger fire once until the ZoomOutCam trigger clears it.
        if (other.tag == "Player" && didZoomIn == false)
        {
            zoomInDidEnter = true;
            zoomOutCam.zoomOutDidEnter = false;
            zoomOutCam.didZoomOut = false;
            didZoomIn = true;

            if (isBossRoomExit == true)
            {
                cCam.isBossRoom = false;
            }


        }
    }
}
