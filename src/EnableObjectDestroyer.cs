/*
 * Drives the gun stage from a contact plate and an elevator. While the plate on this object is
 * pressed it shows OD, the instruction text and the gun-enable animation. Once the elevator
 * reports it travelled up, it releases any character manning either ElevatorGun and turns the gun
 * animation off.
 */
using UnityEngine;

public class EnableObjectDestroyer : MonoBehaviour {

	private SwitchContactPlate sCP;
	public GameObject OD;
	public Animator anim;
	public MovingPlatform elevator;
	public ElevatorGun eg1;
	public ElevatorGun eg2;
	public GameObject textInstructions;

	// Use this for initialization
	void Start () {
	
		sCP = this.GetComponent<SwitchContactPlate>();
	}
	
	// Update is called once per frame
	void Update () {
	
		if (sCP.isDepressed == true) {
			OD.SetActive (true);
			anim.SetBool ("enableGuns", true);
			textInstructions.SetActive(true);
		} else {
			// Only OD is hidden again when the plate is released; the text and animator bool stay
			// as last set.
			OD.SetActive(false);			
		}

		// && binds tighter than ||, so this reads as travelled up and manned on either gun;
		// clearing both flags below makes it act once per manning.
		if (elevator.didTravelUp == true && eg1.maleGunManned == true || eg2.maleGunManned == true && elevator.didTravelUp == true) {
			GameController.gController.maleDM.FreezeMovement(false);
			
			GameController.gController.maleDM.unlockedClone = true;
			GameController.gController.maleDM.unlockedSprint = true;

			GameController.gController.male.GetComponent<Rigidbody2D>().gravityScale = 100;
			GameController.gController.male.GetComponent<Rigidbody2D>().mass = 1;

			eg1.maleGunManned = false;
			eg2.maleGunManned = false;

		}

		if (elevator.didTravelUp == true && eg1.femaleGunManned == true || eg2.femaleGunManned == true && elevator.didTravelUp == true) {
			GameController.gController.femaleDM.FreezeMovement(false);			
						
			GameController.gController.femaleDM.unlockedGlide = true;
			GameController.gController.femaleDM.unlockedMagnetic = true;
			
			GameController.gController.female.GetComponent<Rigidbody2D>().gravityScale = 100;
			GameController.gController.female.GetComponent<Rigidbody2D>().mass = 1;

			eg1.femaleGunManned = false;
			eg2.femaleGunManned = false;
			
		}

		if (elevator.didTravelUp == true) {
			anim.SetBool ("enableGuns", false);
		}

	}
}
