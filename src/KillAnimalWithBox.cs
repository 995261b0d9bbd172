/*
 * Lets a body destroy Animal-tagged objects it hits, but only while it moves at lethalMagnitude
 * (default 400) or faster; Update refreshes the flag from the velocity, so a collision uses the
 * speed seen in the last frame.
 */
using UnityEngine;

public class KillAnimalWithBox : MonoBehaviour {

	public Rigidbody2D rigi;
	public bool isLethal;

	public float Magnitude;
	public float lethalMagnitude = 400f;

	// Use this for initialization
	void Start () {

		rigi = this.GetComponent<Rigidbody2D>();
	
	}
	
	// Update is called once per frame
	void Update () {

		MagnitudeCalc ();
	}

	void OnCollisionEnter2D (Collision2D other) {
		if (other.collider.tag == "Animal" && isLethal == true) {

			Destroy (other.gameObject);

		}
	}

	void MagnitudeCalc () {

		Magnitude = rigi.velocity.magnitude;

		if (Magnitude>= lethalMagnitude) {
			isLethal = true;
		}


		if (Magnitude < lethalMagnitude) {
			isLethal = false;
		}





	}
}
