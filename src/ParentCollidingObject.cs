using UnityEngine;

public class ParentCollidingObject : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter2D (Collision2D other) {
		other.transform.parent = this.gameObject.transform;
	}
	
	void OnCollisionExit2D (Collision2D other) {
		other.transform.parent = null;
	}
}
