/*
 * Frames two targets with one camera at a fixed depth. Each frame the camera moves toward a point
 * beside the targets' midpoint, and an orthographic view is sized to their distance. Update calls
 * MoveCamera only when Start found a Camera component, and MoveCamera passes the measured distance
 * on to ResizeCamera.
 */
using UnityEngine;

public class CameraFollowTwo : MonoBehaviour
{
    public Transform target1;
    public Transform target2;
    private Camera myCamera;

    public float minCameraSize = 5f;
    public float maxCameraSize = 12f;
    /// <summary>
    /// Every computed position has its z replaced by this value, so the camera stays on this depth
    /// plane.
    /// </summary>
    public float cameraDistance = -1000f;

    public float zoomFactor = 1f;
    /// <summary>
    /// This is a blend factor applied every frame, not a duration: 0.8 moves the camera most of the
    /// remaining way each frame, so the follow speed depends on frame rate.
    /// </summary>
    public float followTimeDelta = 0.8f;

    void Start()
    {
        myCamera = GetComponent<Camera> ();  
    }

    void Update()
    {
        if (myCamera != null)
        {
            MoveCamera();
        }
        else
        {
            Debug.LogError ("There is no Camera set in the GameObject " + myCamera + ". Please add a camera component to your Game Object");
        }
    }

    void MoveCamera()
    {
        if (target1 != null && target2 != null)
        {
            Vector3 deltaPosition = target2.position - target1.position;
            deltaPosition = new Vector3(deltaPosition.x, deltaPosition.y, cameraDistance);


            // Crossing (dx, dy, cameraDistance) with up gives (-cameraDistance, 0, dx), and after
            // z is replaced it becomes (-cameraDistance, 0, cameraDistance). With the default
            // -1000 the normalized offset is about (0.707, 0, -0.707), so the camera aims about
            // 0.7 units right of the midpoint wherever the targets are.
            Vector3 perpendicularDirection = Vector3.Cross(new Vector3(deltaPosition.x, deltaPosition.y, cameraDistance), Vector3.up);
            perpendicularDirection = new Vector3(perpendicularDirection.x, perpendicularDirection.y, cameraDistance);


            Vector3 midPosition = (target1.position + target2.position) / 2f;
            midPosition = new Vector3(midPosition.x, midPosition.y, cameraDistance);

            float distance = Vector3.Distance (target1.position, target2.position);
 
            myCamera.transform.position = Vector3.Slerp(myCamera.transform.position, midPosition + perpendicularDirection.normalized, followTimeDelta);
            // The depth is set again because Slerp also moves z.
            myCamera.transform.position = new Vector3(myCamera.transform.position.x, myCamera.transform.position.y, cameraDistance);

            ResizeCamera (distance);
        }
        else
        {
            Debug.LogError ("There is no Target1 or Target2 set in the Script " + this + ". Please both targets to the Script component.");
        }
    }

    void ResizeCamera(float distance)
    {
        if (myCamera.orthographic == true)
        {
            // Only orthographic cameras are resized: the size is the target distance times
            // zoomFactor, clamped to the min and max. With the defaults, a distance of 3 gives 5,
            // 8 gives 8 and 20 gives 12.
            myCamera.orthographicSize = distance * zoomFactor;

            if (myCamera.orthographicSize < minCameraSize)
            {
                myCamera.orthographicSize = minCameraSize;
            }
            else if (myCamera.orthographicSize > maxCameraSize)
            {
                myCamera.orthographicSize = maxCameraSize;
            }
        }
    }
}
