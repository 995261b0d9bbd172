/*
 * Each frame this measures how far both characters are from this rune and opens the parent door's
 * Animator only when the female is within minOpenDistance and the male is beyond it. Otherwise the
 * door is forced closed. The characters come from the GameController singleton in Start.
 */
using UnityEngine;

public class FemaleDoorRune : MonoBehaviour {

	private MaleDataModel male;
	private FemaleDataModel female;

	public float maleDistance;
	public float femaleDistance;

	SpriteRenderer runeSprite;
	GreenDoor greenDoor;
	Animator greenDoorAnim;

	/// <summary>
	/// Static, so every FemaleDoorRune shares one value, and whichever instance updates last in a
	/// frame decides it.
	/// </summary>
	public static bool doorIsOpen;
	public float lerpTime = 2f;
	public float minOpenDistance = 300f;

	void Start () {

		///
		/// Get prefabs
		///
		male = GameController.gController.maleDM;
		female = GameController.gController.femaleDM;
		greenDoor = GetComponentInParent<GreenDoor>();
		greenDoorAnim = greenDoor.GetComponent<Animator>();
		runeSprite = GetComponentInChildren<SpriteRenderer> ();
	}

	// Update is called once per frame
	void Update () {
		CheckDistance();
		OnlyAllowFemaleToEnter();
	}

	void CheckDistance () {

		maleDistance = Vector3.Distance(male.transform.position, transform.position);
		femaleDistance = Vector3.Distance(female.transform.position, transform.position);
	}

	void OnlyAllowFemaleToEnter () {

		if (femaleDistance <= minOpenDistance && maleDistance > minOpenDistance) {
			greenDoorAnim.SetBool ("IsOpen", true);
			doorIsOpen = true;
			// PingPong gives a 0-to-1-to-0 wave, so with lerpTime 2 the rune pulses white to
			// magenta and back once per second.
			runeSprite.color = Color.Lerp (Color.white, Color.magenta, Mathf.PingPong(Time.time * lerpTime, 1.0f));

		} else
		{
			greenDoorAnim.SetBool ("IsOpen", false);
			// This jumps straight to the closed state instead of waiting for a transition from
			// IsOpen.
			greenDoorAnim.Play("Door Closed");
			doorIsOpen = false;

			runeSprite.color = Color.magenta;
		}
	}
}
