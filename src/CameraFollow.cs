/*
 * Smoothly moves the camera toward a target each physics step and can clamp it between two marker
 * objects. Awake fills any unassigned references by tag or by object name and snapshots the marker
 * positions. The Set methods move a marker to the camera's current position. The gizmo methods
 * draw lines and camera-sized boxes at the markers for editing.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraFollow : MonoBehaviour
{
    public GameObject target;
    
    public bool cameraBoundaries = false;
    public bool showCameraPositionBoundaries = false;
    public bool showCameraSizeBoundaries = false;

    [Header("Debugger")]
    public Camera cam;
    
    public float smoothTimeX = 0.05f;
    public float smoothTimeY = 0.05f;
    public Color colorMinDebug = Color.cyan;
    public Color colorMaxDebug = Color.magenta;

    public GameObject bottomLeftBoundaries;
    public GameObject upperRightBoundaries;
    
    /// <summary>
    /// Per-axis SmoothDamp velocities, kept between calls so the damping carries momentum from one
    /// step to the next.
    /// </summary>
    private Vector2 velocity;
    private Vector3 minCameraPos;
    private Vector3 maxCameraPos;
    private Vector3 camInitialPos;

    
    
    void Awake()
    {
        if (cam == null)
        {
            cam = GetComponent<Camera>();
        }

        if (target == null)
        {
            target = GameObject.FindGameObjectWithTag("Player");
        }
        
        if (upperRightBoundaries == null)
        {
            upperRightBoundaries = GameObject.Find("UpperRight");
        }
        if (bottomLeftBoundaries == null)
        {
            bottomLeftBoundaries = GameObject.Find("BottomLeft");
        }
        
        
        // The clamp bounds are copied here once. FixedUpdate does not see later changes to the
        // marker transforms, including those made through SetMinCamPosition.
        minCameraPos = bottomLeftBoundaries.transform.position;
        maxCameraPos = upperRightBoundaries.transform.position;
        camInitialPos = cam.transform.position;
    }

    void Start()
    {
        
    }

    void Update()
    {
    }

    void FixedUpdate()
    {
        // SmoothDamp takes roughly smoothTime seconds to reach the target, so 0.05 gives a
        // near-immediate follow. z is kept so the camera stays at its depth.
        float posX = Mathf.SmoothDamp(transform.position.x, target.transform.position.x, ref velocity.x, smoothTimeX);
        float posY = Mathf.SmoothDamp(transform.position.y, target.transform.position.y, ref velocity.y, smoothTimeY);
        
        transform.position = new Vector3(posX, posY, transform.position.z);

        if (cameraBoundaries)
        {
            // Clamping runs after the damped move, so the camera follows the target only up to the
            // bounds. The stored velocity is not reset when a clamp applies.
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, minCameraPos.x, maxCameraPos.x),
                Mathf.Clamp(transform.position.y, minCameraPos.y, maxCameraPos.y),
                transform.position.z);
        }
    }

    public void SetMinCamPosition()
    {
        if (bottomLeftBoundaries != null)
        {
            bottomLeftBoundaries.transform.position = gameObject.transform.position;
        }
    }

    public void SetMaxCamPosition()
    {
        if (upperRightBoundaries != null)
        {
            upperRightBoundaries.transform.position = gameObject.transform.position;
        }
    }

    void OnDrawGizmosSelected()
    {
        if (showCameraPositionBoundaries)
        {
            GizmosDrawLine(colorMinDebug, camInitialPos, bottomLeftBoundaries.transform.position);
            GizmosDrawLine(colorMaxDebug, camInitialPos, upperRightBoundaries.transform.position);
        }
    }
    
    void OnDrawGizmos()
    {
        if (showCameraSizeBoundaries)
        {
            GizmosDrawWireCube(colorMinDebug, bottomLeftBoundaries.transform.position, CameraDiameters());
            GizmosDrawWireCube(colorMaxDebug, upperRightBoundaries.transform.position, CameraDiameters());
        }
    }

    void GizmosDrawLine(Color color, Vector3 start, Vector3 target)
    {
        Gizmos.color = color;
        Gizmos.DrawLine(start, target);
    }
    
    void GizmosDrawWireCube(Color color, Vector3 center, Vector3 size)
    {
        Gizmos.color = color;
        Gizmos.DrawWireCube(center, size);
    }

    void GizmosDrawCameraGhostPosition(Color color, Vector3 target, Vector2 size)
    {
        GizmosDrawLine(color, camInitialPos, target);
        GizmosDrawWireCube(color, target, size);
    }
    
    /// <summary>
    /// Returns the world-space view size of an orthographic camera: with orthographicSize 5 and
    /// aspect 1.6, height is 10 and width is 16. Without a camera it returns zero.
    /// </summary>
    Vector2 CameraDiameters()
    {
        if (cam != null)
        {
            float height = 2 * cam.orthographicSize;
            float width = height * cam.aspect;
            return new Vector2(width, height);
        }

        return Vector2.zero;
    }
}
