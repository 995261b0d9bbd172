/*
 * Lets either character man a gun while standing in its trigger zone and fire projectiles from it.
 * Trigger enter and exit events set maleIn and femaleIn, and Update calls Gunz each frame, which
 * reads a character's input only while that character is inside. Pressing jump mans the gun,
 * freezing the character and clearing two of its unlocks; EnableObjectDestroyer later clears the
 * manned flags and restores them. Two independent timers reset the fire counters to zero every
 * five seconds.
 */
using UnityEngine;

public class ElevatorGun : MonoBehaviour {

	public GameObject projectile;
	public GameObject spawnPoint;

	private bool hasFired;
	private bool hasFiredFemale;

	public bool maleGunManned; 
	public bool femaleGunManned; 

	/// <summary>
	/// Incremented once per shot and set back to zero by Update every five seconds, so each counts
	/// shots in the current five-second window.
	/// </summary>
	public int gun1FireCount;
	public int gun2FireCount;

	public float timer;
	public float timer2;

	public bool maleIn;
	public bool femaleIn;

	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Gunz ();

		timer += Time.deltaTime;

		// The timer restarts at 0 rather than subtracting 5, so any overshoot past five seconds is
		// dropped.
		if (timer >= 5f) {
			gun1FireCount = 0;
			timer = 0f;
		}

		timer2 += Time.deltaTime;
		
		if (timer2 >= 5f) {
			gun2FireCount = 0;
			timer2 = 0f;
		}

	}
	
	void OnTriggerEnter2D (Collider2D other) {
		if (other.gameObject.tag == "Player") {

			// Matching is by exact object name, so a Player-tagged object with any other name
			// changes neither flag.
			if (other.gameObject.name == "Male Character") {
				maleIn = true;
			}

			if (other.gameObject.name == "Female Character") {
				femaleIn = true;
			}



		}
	}

	void OnTriggerExit2D (Collider2D other) {
		if (other.gameObject.tag == "Player") {
			
			if (other.gameObject.name == "Male Character") {
				maleIn = false;
			}
			
			if (other.gameObject.name == "Female Character") {
				femaleIn = false;
			}
			
			
			
		}
	}

	void Gunz () {

		if (maleIn == true) {
			
			float vMove1 = cInput.GetAxis("MaleVertical");

			// GetButtonDown is true only on the frame of the press, so holding jump does not
			// re-run this block, and it runs only while the gun is unmanned.
			if (cInput.GetButtonDown("MaleJump") && maleGunManned == false) {
				GameController.gController.maleDM.FreezeMovement(true);

				GameController.gController.maleDM.unlockedClone = false;
				GameController.gController.maleDM.unlockedSprint = false;

				maleGunManned = true;
			}


			// hasFired latches after a shot and is cleared only once the interact axis returns to
			// 0, so each press fires one projectile however long it is held.
			if (maleGunManned == true && cInput.GetAxis("MaleInteract") != 0 && hasFired == false) {
				GameObject temp = Instantiate(projectile, spawnPoint.transform.position, Quaternion.identity);
				gun1FireCount += 1;
				hasFired = true;

				if (this.gameObject.name == "Left Gun") {

					// The vertical axis becomes the shot's y component: with vMove1 = 0.5 a left
					// gun applies an impulse of (-1500, 750). A gun named neither Left Gun nor
					// Right Gun spawns a projectile with no force.
					temp.GetComponent<Rigidbody2D>().AddForce (new Vector2(-1f, vMove1) * 1500f, ForceMode2D.Impulse);
				} else if (this.gameObject.name == "Right Gun") {
					
					temp.GetComponent<Rigidbody2D>().AddForce (new Vector2(1f, vMove1) * 1500f, ForceMode2D.Impulse);
				}

				Destroy (temp, 5f);
				
			}
			
			if (cInput.GetAxis("MaleInteract") == 0 && hasFired == true) {
				hasFired = false;
			}
			
			if (maleGunManned == true) {
				Vector3 temp3 = transform.GetChild(0).localRotation.eulerAngles;
				// The first child is tilted by -45 degrees per unit of vertical input, so full up
				// input (1) gives -45 and full down gives 45, while its x and y rotation are kept.
				transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3(temp3.x, temp3.y, vMove1 * -45));
			}


		}

		if (femaleIn == true) {
			
			float vMove2 = cInput.GetAxis("FemaleVertical");
			
			if (cInput.GetButtonDown("FemaleJump") && femaleGunManned == false) {
				
				GameController.gController.femaleDM.FreezeMovement(true);
				
				GameController.gController.femaleDM.unlockedGlide = false;
				GameController.gController.femaleDM.unlockedMagnetic = false;
				
				femaleGunManned = true;
			}
			
			
			if (femaleGunManned == true && cInput.GetAxis("FemaleInteract") != 0 && hasFiredFemale == false) {
				GameObject temp2 = Instantiate(projectile, spawnPoint.transform.position, Quaternion.identity);
				gun2FireCount += 1;
				hasFiredFemale = true;
				
				if (this.gameObject.name == "Left Gun") {
					
					temp2.GetComponent<Rigidbody2D>().AddForce (new Vector2(-1f, vMove2) * 1500f, ForceMode2D.Impulse);
				} else if (this.gameObject.name == "Right Gun") {
					
					temp2.GetComponent<Rigidbody2D>().AddForce (new Vector2(1f, vMove2) * 1500f, ForceMode2D.Impulse);
				}
				
				Destroy (temp2, 5f);
				
			}
			
			if (cInput.GetAxis("FemaleInteract") == 0 && hasFiredFemale == true) {
				hasFiredFemale = false;
			}
			
			if (femaleGunManned == true) {
				Vector3 temp4 = transform.GetChild(0).localRotation.eulerAngles;
				// If both characters man the same gun, this runs after the male block in the same
				// frame, so the female input sets the final tilt.
				transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3(temp4.x, temp4.y, vMove2 * -45));
			}
			
			
		}
	
	}
}
