/*
 * Slides a platform right from its start toward target while a lever is lowered, and carries
 * whatever touches it by parenting.
 */
using UnityEngine;

public class MoveBoxHopperPlatforms : MonoBehaviour {


	public Transform target;
	private float timer;
	private float time;

	public LeverTrigger ConnectedLever;
	private bool isTurnedOn;
	private LeverTrigger Lever;

	private Vector2 originalPos;

	public float moveSpeed = 350f;
	
	
	void Awake () {
	


		if (ConnectedLever != null) {
			Lever = ConnectedLever.GetComponent<LeverTrigger>();
		} 

		originalPos = this.transform.position;

	

	}

	void Start () {
	
	}

	void Update () {

		if (Lever != null) {
			if (Lever.isUp == false) {

				if (CharacterDeath.charactersAreMoving == false && transform.position.x < target.position.x) {
					timer += Time.deltaTime;
				}
			
				isTurnedOn = true;

			} else {
				isTurnedOn = false;
			}
		}

		if (CharacterDeath.charactersAreMoving == true) {
			timer = 0;
		} 


		if (isTurnedOn == true) {
			// The offset is moveSpeed times timer, e.g. 350 × 2 s = 700 units right of the start;
			// the timer resets when characters move, snapping the platform back, and stops growing
			// once x reaches target, holding it there.
			transform.position = new Vector2(originalPos.x + Mathf.PingPong (moveSpeed * timer, 20000), originalPos.y);
		}

		if (transform.position.x >= target.position.x) {
			isTurnedOn = false;
		}
	}


	/// <summary>
	/// Parenting makes touching objects ride along, and exit detaches them to the scene root.
	/// </summary>
	void OnCollisionEnter2D (Collision2D other) {
		other.transform.parent = this.gameObject.transform;
	}

	void OnCollisionExit2D (Collision2D other) {
		other.transform.parent = null;
	}

}
