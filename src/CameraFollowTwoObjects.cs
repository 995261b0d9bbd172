/*
 * Each frame places the camera at the midpoint of two transforms and keeps its z: players at x 0
 * and 10 give x 5.
 */
using UnityEngine;

public class CameraFollowTwoObjects : MonoBehaviour
{
    public Transform player1;
    public Transform player2;

    void Start()
    {
    }

    void Update()
    {
        SetCameraPos();
    }

    void SetCameraPos()
    {
        Vector3 newPos = (player1.position + player2.position)*0.5f;
        GetComponent<Camera>().transform.position = new Vector3(newPos.x,newPos.y,GetComponent<Camera>().transform.position.z);
    }
}
