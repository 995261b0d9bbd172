/*
 * Makes a physics boulder deadly only while it moves fast. Each frame its speed decides whether it
 * is lethal, and collisions then kill players or destroy animals.
 */
using UnityEngine;

public class BoulderBehavior : MonoBehaviour {

	// Use this for initialization
	void Start () {
		rigi = GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {
		MagnitudeCalc();
	}

	private void OnCollisionEnter2D(Collision2D other) {

		if(other.gameObject.tag == "Player" && isLethal) {
			CharacterDeath.CharacterDied(other.gameObject);
		}

		if(other.collider.tag == "Animal" && isLethal) {
			Destroy(other.gameObject);
		}
	}

	private void MagnitudeCalc() {

		Magnitude = rigi.velocity.magnitude;

		// With the default threshold, a speed of 400 is lethal and 399.9 is not.
		if(Magnitude >= lethalMagnitude) {
			isLethal = true;
		}

		if(Magnitude < lethalMagnitude) {
			isLethal = false;
		}
	}

	public float lethalMagnitude = 400f;
	public Rigidbody2D rigi;
	public bool isLethal;
	public float Magnitude;
}
