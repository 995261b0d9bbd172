using UnityEngine;

public class TeleportBackToElevator : MonoBehaviour {

	public Transform target;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (other.tag == "Player" ) {
			other.transform.position = target.position;
		}
	}

}
