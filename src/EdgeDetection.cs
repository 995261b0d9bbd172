/*
 * Makes a one-way ledge that gives way under a player who keeps pushing sideways against it.
 * Collision callbacks ignore every non-player collider and any airborne player, while Update
 * restores collision for players who are grounded. Horizontal input from a player in contact
 * builds a shared timer. DetermineDisable turns the edge off once that timer passes timeToDestory
 * and turns it back on after resetTime.
 */
using UnityEngine;

public class EdgeDetection : MonoBehaviour {

	private MaleDataModel maleCharacter;
	private FemaleDataModel femaleCharacter;


	// Use this for initialization
	void Start () {

		maleCharacter = GameController.gController.maleDM;
		femaleCharacter = GameController.gController.femaleDM;
	}
	
	// Update is called once per frame
	void Update () {

		DetermineDisable();

		// This runs after DetermineDisable each frame, so a player who has landed stands on the
		// edge again even if it ignored them while they were jumping.
		if(maleCharacter.isOnGround) {
			Physics2D.IgnoreCollision(transform.gameObject.GetComponent<EdgeCollider2D>(), maleCharacter.collider, false);
		}

		if(femaleCharacter.isOnGround) {
			Physics2D.IgnoreCollision(transform.gameObject.GetComponent<EdgeCollider2D>(), femaleCharacter.collider, false);
		}	
	}

	void OnTriggerEnter2D(Collider2D other) {

		if(other.name == "Male Character") {

		}

		if(other.name == "Female Character") {

		}
	}

	void OnTriggerExit2D(Collider2D other) {

		if(other.name == "Male Character") {

		}

		if(other.name == "Female Character") {

		}
	}

	void OnCollisionStay2D(Collision2D other) {

		if(other.collider.tag != "Player") {

			// This ignore is never undone here, so any object that once touches the edge passes
			// through it from then on.
			Physics2D.IgnoreCollision(transform.gameObject.GetComponent<EdgeCollider2D>(), other.collider.GetComponent<Collider2D>(), true);

			if(other.collider.tag == "Drag") {

				// Every BoxCollider2D on a Drag object is ignored too, not just the one that
				// touched.
				BoxCollider2D[] box = other.collider.GetComponents<BoxCollider2D>();

				foreach(BoxCollider2D col in box) {
					Physics2D.IgnoreCollision(transform.gameObject.GetComponent<EdgeCollider2D>(), col, true);
				}
			}
		}

		if(other.collider.tag == "Player") {

			if(other.collider.name == "Male Character" && !maleCharacter.isOnGround) {
				Physics2D.IgnoreCollision(transform.gameObject.GetComponent<EdgeCollider2D>(), other.collider, true);
			}

			if(other.collider.name == "Female Character" && !femaleCharacter.isOnGround) {
				Physics2D.IgnoreCollision(transform.gameObject.GetComponent<EdgeCollider2D>(), other.collider, true);
			}
		}


		if(other.collider.name == "Male Character") {
			// Any nonzero horizontal input adds time, so with both players pushing the timer grows
			// twice as fast.
			if(Input.GetAxis("MaleHorizontal") >= -1f && Input.GetAxis("MaleHorizontal") < 0) {
				timer += Time.deltaTime;
			}

			if(Input.GetAxis("MaleHorizontal") <= 1f && Input.GetAxis("MaleHorizontal") > 0) {
				timer += Time.deltaTime;
			}
		} 

		if(other.collider.name == "Female Character") {
			if(Input.GetAxis("FemaleHorizontal") >= -1f && Input.GetAxis("FemaleHorizontal") < 0) {
				timer += Time.deltaTime;
			}

			if(Input.GetAxis("FemaleHorizontal") <= 1f && Input.GetAxis("FemaleHorizontal") > 0) {
				timer += Time.deltaTime;
			}
		}
		
	}

	void OnCollisionExit2D(Collision2D other) {

		if(other.collider.name == "Male Character") {
			// Either player leaving resets the shared timer, including progress made by the other
			// player.
			timer = 0;
		}

		if(other.collider.name == "Female Character") {
			timer = 0;
		}

	}


	void DetermineDisable() {

		// With the defaults, 1.5 s of pushing drops the player through, and the edge returns 0.3 s
		// later.
		if(timer >= timeToDestory) {
			gameObject.GetComponent<EdgeCollider2D>().enabled = false;
		}

		if(!gameObject.GetComponent<EdgeCollider2D>().enabled) {
			resetTimer += Time.deltaTime;
			timer = 0;
		}
		
		if(resetTimer >= resetTime) {
			resetTimer = 0;
			gameObject.GetComponent<EdgeCollider2D>().enabled = true;
		}
		
	}


	public float timeToDestory = 1.5f;
	public float resetTime = .3f;
	private float resetTimer;
	private float timer;
}
