/*
 * Applies a wind force to rigidbodies inside its trigger, in a direction chosen from four
 * inspector flags, and can gate that force on a contact plate or lever. Awake resolves the plate
 * and lever components and starts the leaf particles for always-on fans. Update reapplies the
 * direction, tracks the on/off state and starts or stops the particles when it changes.
 * OnTriggerStay2D pushes bodies and flags characters as in the fan, and OnTriggerExit2D restores
 * drag, gravity and mass by tag or layer. ExecuteInEditMode makes Update also run in the editor,
 * so changing direction flags rotates the fan there.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Fan : MonoBehaviour {

	/// <summary>
	/// Toggle Fan Settings
	/// </summary>
	[Space(5)]
	[Header("Toggle Fan Settings")]
	public bool toggleFan = false;

	/// <summary>
	/// When toggleFan is false the fan always blows, and Update ignores these connections.
	/// </summary>
	[SerializeField]
	private GameObject ConnectedSwitch;
	[SerializeField]
	private GameObject ConnectedLever;

	private SwitchContactPlate Plate;
	private LeverTriggerGen2 Lever;

	public SpriteRenderer spriteRend;

	/// <summary>
	/// Only meaningful when toggleFan is true; Update sets it from the plate or lever each frame,
	/// and it starts false, so a toggled fan begins red and off.
	/// </summary>
	private bool isTurnedOn;

	/// <summary>
	/// Fan Direction Variables
	/// </summary>
	[Space(5)]
	[Header("Wind Direction")]
	public bool isBlowingUp;
	public bool isBlowingLeft;
	public bool isBlowingRight;
	public bool isBlowingDown;
	
	/// <summary>
	/// Stays Vector2.zero until a direction flag is set, and keeps its last value if all flags are
	/// later cleared.
	/// </summary>
	private Vector2 windDirection;

	private ParticleSystem[] leafParticles;
	private bool particlesPlaying;


	/// <summary>
	/// Fan Settings Variables
	/// </summary>
	[Space(5)]
	[Header("Fan Settings")]
	public float fanForce = 800f;
	/// <summary>
	/// Mass given to bodies being blown; on trigger exit only Grab, Drag and Monkey-layer bodies
	/// are reset to fixed masses.
	/// </summary>
	public float tempMass = 2;

	// Use this for initialization
	void Awake () {

		

		if (ConnectedSwitch != null) {
		Plate = ConnectedSwitch.GetComponent<SwitchContactPlate>();
		}

		if (ConnectedLever != null) {
			Lever = ConnectedLever.GetComponent<LeverTriggerGen2>();
		}

		if (toggleFan == true && isTurnedOn == false) {
			spriteRend.color = Color.red;
		}

		

		leafParticles = GetComponentsInChildren<ParticleSystem> ();

		if (toggleFan == false) {


				for (int i = 0; i < leafParticles.Length; i++) {
					leafParticles[i].Play();
					spriteRend.color = Color.green;
				}	


		}
	}

	void Start () {
		SetFanDirection ();
	}

	void Update ()
	{
		SetFanDirection ();

		if (toggleFan == true) {
			if (Plate != null) {
				if (Plate.isDepressed == true) {
					spriteRend.color = Color.green;
					isTurnedOn = true;
				} else {
			
					spriteRend.color = Color.red;
					isTurnedOn = false;

				}
			}

			// The lever is checked after the plate, so if both are connected the lever decides the
			// state; a lowered lever (isUp false) means on.
			if (Lever != null) {

				if (Lever.isUp == false) {
					spriteRend.color = Color.green;
					isTurnedOn = true;

				}
				else {

					spriteRend.color = Color.red;
					isTurnedOn = false;

				}

			}

			// particlesPlaying makes Play and Stop run only when the state changes rather than
			// every frame.
			if (isTurnedOn == true && particlesPlaying == false) {
				for (int i = 0; i < leafParticles.Length; i++) {
					leafParticles[i].Play();
					particlesPlaying = true;
				}	
			} else if (isTurnedOn == false && particlesPlaying == true) {
				for (int i = 0; i < leafParticles.Length; i++) {
					leafParticles[i].Stop();
				}
				particlesPlaying = false;
			}
		}
	}

	void OnTriggerStay2D (Collider2D coll){

		// Three cases: a toggled fan that is on, an always-on fan, and a toggled fan that is off,
		// which instead puts bodies back to resting physics each frame.
		if(toggleFan == true && isTurnedOn == true) {
			if(coll.GetComponent<Rigidbody2D>() != null) {
				
				if (coll.tag == "Player") {
					if (coll.name == "Male Character") {
						GameController.gController.maleDM.characterInFan = true;
					}
					if (coll.name == "Female Character") {
						GameController.gController.femaleDM.characterInFan = true;
					}
				}

				// Animals keep their mass here; in the always-on branch below only players are
				// excluded.
				if (coll.tag != "Player" && coll.tag != "Animal") {
					coll.GetComponent<Rigidbody2D> ().mass = tempMass;
				}

				// Sideways wind zeroes gravity so the body is carried horizontally instead of
				// falling out of the stream.
				if(isBlowingLeft == true || isBlowingRight == true) {
						//For Vertical Fans
					coll.GetComponent<Rigidbody2D>().gravityScale = 0f;

					if (coll.tag == "Player") {
						if (coll.name == "Male Character") {
							GameController.gController.maleDM.characterInFan = true;
						}
						if (coll.name == "Female Character") {
							GameController.gController.femaleDM.characterInFan = true;
						}
					}

				} 

				// Force is applied on every stay callback, e.g. 800 upward at the default
				// fanForce; a diagonal such as (1, 1) has length about 1.41, so it pushes about
				// 1131 in total.
				coll.GetComponent<Rigidbody2D>().AddForce (windDirection * fanForce);
				coll.GetComponent<Rigidbody2D> ().drag = 2;

			}

		} else if(toggleFan == false) {
			if(coll.GetComponent<Rigidbody2D>() != null) {
				
				if (coll.tag == "Player") {
					if (coll.name == "Male Character") {
						GameController.gController.maleDM.characterInFan = true;
					}
					if (coll.name == "Female Character") {
						GameController.gController.femaleDM.characterInFan = true;
					}
				}

				if(isBlowingLeft == true || isBlowingRight == true) {
					//For Vertical Fans
					coll.GetComponent<Rigidbody2D>().gravityScale = 0f;

					if (coll.tag == "Player") {
						if (coll.name == "Male Character") {
							GameController.gController.maleDM.characterInFan = true;
						}
						if (coll.name == "Female Character") {
							GameController.gController.femaleDM.characterInFan = true;
						}
					}
					
				} 






			

				if (coll.tag != "Player") {
					coll.GetComponent<Rigidbody2D> ().mass = tempMass;
				}

				coll.GetComponent<Rigidbody2D>().AddForce (windDirection * fanForce);
				coll.GetComponent<Rigidbody2D> ().drag = 2;
			}
			
		} else if (toggleFan == true && isTurnedOn == false) {
			if (coll.GetComponent<Rigidbody2D>() != null) {
				coll.GetComponent<Rigidbody2D> ().drag = 0;
 				// Gravity 100 and drag 0 match what OnTriggerExit2D restores, so a fan switched
 				// off with a body inside releases it as if it had left.
 				coll.GetComponent<Rigidbody2D> ().gravityScale = 100;

				if (coll.tag == "Grab") {
					coll.GetComponent<Rigidbody2D>().mass = 10;
				}

				if (coll.tag == "Drag") {
					coll.GetComponent<Rigidbody2D>().mass = 30;
				}

				if (coll.gameObject.layer == LayerMask.NameToLayer("Monkey")) {
					coll.GetComponent<Rigidbody2D>().gravityScale = 40;
					coll.GetComponent<Rigidbody2D>().mass = 1;
				}

			}
		}

	}

	void OnTriggerExit2D (Collider2D coll) {
		
		if (coll.GetComponent<Rigidbody2D>() != null) {
			coll.GetComponent<Rigidbody2D> ().drag = 0;
			coll.GetComponent<Rigidbody2D> ().gravityScale = 100;
			
			
			if (coll.tag == "Player") {
				if (coll.name == "Male Character") {
					GameController.gController.maleDM.characterInFan = false;
					coll.GetComponent<MaleDataModel>().enabled = true;
				}
				if (coll.name == "Female Character") {
					GameController.gController.femaleDM.characterInFan = false;
					coll.GetComponent<FemaleDataModel>().enabled = true;
				}
			}
			
			if (coll.gameObject.layer == LayerMask.NameToLayer("Monkey")) {
				coll.GetComponent<Rigidbody2D>().gravityScale = 40;
				coll.GetComponent<Rigidbody2D>().mass = 1;
			}

			if (coll.tag == "Grab") {
				coll.GetComponent<Rigidbody2D>().mass = 10;
			}
			
			if (coll.tag == "Drag") {
				coll.GetComponent<Rigidbody2D>().mass = 30;
			}
			
		}
	}

	/// <summary>
	/// Flags are tested in order and later matches overwrite earlier ones, so a pair such as up and
	/// right ends with the diagonal's -45 degrees and (1, 1) rather than a single-axis value;
	/// opposite flags like up and down keep the later, down, result.
	/// </summary>
	void SetFanDirection ()
	{
		if (isBlowingUp == true) {

			windDirection = Vector2.up;
			transform.eulerAngles = new Vector3(0f, 0f, 0f);
			}

		if (isBlowingDown == true) {

			windDirection = Vector2.down;
			transform.eulerAngles = new Vector3(0f, 0f, 180f);
		}

		if (isBlowingLeft == true) {

			windDirection = Vector2.left;
			transform.eulerAngles = new Vector3(0f, 0f, 90f);
		}

		if (isBlowingRight == true) {

			windDirection = Vector2.right;
			transform.eulerAngles = new Vector3(0f, 0f, -90f);
		}

		if (isBlowingUp == true && isBlowingRight == true) {

			transform.eulerAngles = new Vector3(0f, 0f, -45f);

			windDirection = new Vector2(1, 1);
		}

		if (isBlowingUp == true && isBlowingLeft == true) {

			transform.eulerAngles = new Vector3(0f, 0f, 45f);

			windDirection = new Vector2(-1, 1);
		}

		if (isBlowingDown == true && isBlowingRight == true) {
			transform.eulerAngles = new Vector3(0f, 0f, 225f);
			windDirection = new Vector2(1, -1);
		}

		if (isBlowingDown == true && isBlowingLeft == true) {
			transform.eulerAngles = new Vector3(0f, 0f, 135f);

			windDirection = new Vector2(-1, -1);
		}
	}


}
