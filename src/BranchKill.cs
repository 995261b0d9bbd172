/*
 * Kills players entering this trigger only while the parent Rigidbody2D is non-kinematic, so a
 * resting branch is harmless.
 */
using UnityEngine;

public class BranchKill : MonoBehaviour {

	// Use this for initialization
	void Start () {
		rigi = GetComponentInParent<Rigidbody2D>();
	}

	// Update is called once per frame
	void Update () {

	}

	private void OnTriggerEnter2D(Collider2D other) {

		if(other.tag == "Player" && !rigi.isKinematic) {
			CharacterDeath.CharacterDied(other.gameObject);
		}
	}

	private Rigidbody2D rigi;
}
