/*
 * Turns its object about its own z axis at speed degrees per second while isActive is set.
 * ActivationBehaviour sets isActive when both characters stand on its plate.
 */
using UnityEngine;

public class RotateBehaviour : MonoBehaviour {

	public bool isActive;
	public float speed = 10f;
	private Vector3 zAxis = new Vector3 (0, 0, 1);

	// Update is called once per frame
	void Update () {
		if (isActive == true) {
			transform.RotateAround(transform.position, zAxis, speed * Time.deltaTime);
		}
	}
}
