using UnityEngine;

public class StopBoxHopper : MonoBehaviour {

	public LeverTrigger ConnectedLever;
	private LeverTrigger Lever;

	// Use this for initialization
	void Start () {

		Lever = ConnectedLever.GetComponent<LeverTrigger>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (other.tag == "Finish") {
			Lever.isUp = true;
		}
	}
}
