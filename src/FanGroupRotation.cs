/*
 * Rotates a fan's direction through a repeating cycle and can orbit the whole object around a
 * center point. Awake picks up the Fan on the same object and starts one direction coroutine per
 * true isXFan flag. Each coroutine steps the Fan through eight directions, five seconds apart, by
 * clearing all its flags and setting one or two again, which Fan turns into a direction on its
 * next Update. Independently, Update orbits the object around centerPiece while the lever is up.
 */
using UnityEngine;
using System.Collections;

public class FanGroupRotation : MonoBehaviour {

	public float speed = 10f;
	/// <summary>
	/// World z axis, so the orbit stays in the 2D plane.
	/// </summary>
	private Vector3 zAxis = new Vector3 (0, 0, 1);
	public Transform centerPiece;
	
	public LeverTrigger lever;

	private Fan thisFan;

	public bool isFirstFan;
	public bool isSecondFan;
	public bool isThirdFan;
	public bool isFourthFan;

	void Awake () {
		// May be null; every helper below checks it, so without a Fan the coroutines only wait.
		thisFan = this.GetComponent<Fan>(); 

		// The flags are not exclusive: if several are set, their coroutines all run and overwrite
		// each other's directions.
		if (isFirstFan == true) {
			StartCoroutine(RotateFan1());
		}

		if (isSecondFan == true) {
		StartCoroutine(RotateFan2());
		}

		if (isThirdFan == true) {
		StartCoroutine(RotateFan3());
		}

		if (isFourthFan == true) {
		StartCoroutine(RotateFan4());
		}
	}

	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		if (lever != null && lever.isUp == true) {
			// speed is in degrees per second: at the default 10 a full orbit takes 36 seconds.
			// Nothing moves while the lever is down or unassigned.
			transform.RotateAround(centerPiece.position, zAxis, speed * Time.deltaTime);
		}
	}

	/// <summary>
	/// Steps clockwise from up-right through right, down-right, down, down-left, left, up-left and
	/// up, then repeats; eight 5-second waits make one 40-second cycle. The first 5 seconds keep
	/// whatever direction the inspector set.
	/// </summary>
	IEnumerator RotateFan1 () {

		while (true) {
			yield return new WaitForSeconds(5);
			ClearFan();
			FanBlowingUpAndRight ();

			yield return new WaitForSeconds(5);
			ClearFan();

			if (thisFan != null) {
				thisFan.isBlowingRight = true;
			}

			yield return new WaitForSeconds(5);
			ClearFan();
			FanBlowingDownAndRight ();

			yield return new WaitForSeconds(5);
			ClearFan();

			if (thisFan != null) {
				thisFan.isBlowingDown = true;
			}

			yield return new WaitForSeconds(5);
			ClearFan();
			FanBlowingDownAndLeft ();

			yield return new WaitForSeconds(5);
			ClearFan();

			if (thisFan != null) {
				thisFan.isBlowingLeft = true;
			}

			yield return new WaitForSeconds(5);
			ClearFan();
			FanBlowingUpAndLeft ();

			yield return new WaitForSeconds(5);
			ClearFan();

			if (thisFan != null) {
				thisFan.isBlowingUp = true;
			}

		}

	}

	/// <summary>
	/// Begins at up-left, two steps behind RotateFan1 in the same clockwise order, so its wind
	/// trails by 90 degrees.
	/// </summary>
	IEnumerator RotateFan2 () {
	
		while (true) {
			yield return new WaitForSeconds(5);
			ClearFan();
			FanBlowingUpAndLeft ();

			yield return new WaitForSeconds(5);
			ClearFan();

			if (thisFan != null) {
				thisFan.isBlowingUp = true;
			}

			yield return new WaitForSeconds(5);
			ClearFan();
			FanBlowingUpAndRight ();

			yield return new WaitForSeconds(5);
			ClearFan();
			
			if (thisFan != null) {
				thisFan.isBlowingRight = true;
			}
			
			yield return new WaitForSeconds(5);
			ClearFan();
			FanBlowingDownAndRight ();

			yield return new WaitForSeconds(5);
			ClearFan();

			if (thisFan != null) {
				thisFan.isBlowingDown = true;
			}

			yield return new WaitForSeconds(5);
			ClearFan();
			FanBlowingDownAndLeft ();

			yield return new WaitForSeconds(5);
			ClearFan();

			if (thisFan != null) {
				thisFan.isBlowingLeft = true;
			}


		}
		
	}

	/// <summary>
	/// Begins at down-left, four steps from RotateFan1, so it blows opposite to it throughout.
	/// </summary>
	IEnumerator RotateFan3 () {
	
		while (true) {
			yield return new WaitForSeconds(5);
			ClearFan();
			FanBlowingDownAndLeft ();

			yield return new WaitForSeconds(5);
			ClearFan();

			if (thisFan != null) {
				thisFan.isBlowingLeft = true;
			}

			yield return new WaitForSeconds(5);
			ClearFan();
			FanBlowingUpAndLeft ();

			yield return new WaitForSeconds(5);
			ClearFan();

			if (thisFan != null) {
				thisFan.isBlowingUp = true;
			}

			yield return new WaitForSeconds(5);
			ClearFan();
			FanBlowingUpAndRight ();

			yield return new WaitForSeconds(5);
			ClearFan();
			
			if (thisFan != null) {
				thisFan.isBlowingRight = true;
			}
			
			yield return new WaitForSeconds(5);
			ClearFan();
			FanBlowingDownAndRight ();

			yield return new WaitForSeconds(5);
			ClearFan();

			if (thisFan != null) {
				thisFan.isBlowingDown = true;
			}

		}

	}

	/// <summary>
	/// Begins at down-right, two steps ahead of RotateFan1, so it leads it by 90 degrees.
	/// </summary>
	IEnumerator RotateFan4 () {
	
		while (true) {
			yield return new WaitForSeconds(5);
			ClearFan();
			FanBlowingDownAndRight ();

			yield return new WaitForSeconds(5);
			ClearFan();
			
			if (thisFan != null) {
				thisFan.isBlowingDown = true;
			}
			
			yield return new WaitForSeconds(5);
			ClearFan();
			FanBlowingDownAndLeft ();

			yield return new WaitForSeconds(5);
			ClearFan();
			
			if (thisFan != null) {
				thisFan.isBlowingLeft = true;
			}
			
			yield return new WaitForSeconds(5);
			ClearFan();
			FanBlowingUpAndLeft ();

			yield return new WaitForSeconds(5);
			ClearFan();
			
			if (thisFan != null) {
				thisFan.isBlowingUp = true;
			}
			
			yield return new WaitForSeconds(5);
			ClearFan();
			FanBlowingUpAndRight ();

			yield return new WaitForSeconds(5);
			ClearFan();
			
			if (thisFan != null) {
				thisFan.isBlowingRight = true;
			}

		}


	}


	/// <summary>
	/// Clearing every flag first is needed because Fan tests the flags separately, and a leftover
	/// flag would combine with the new one into a diagonal.
	/// </summary>
	void ClearFan () {
		if (thisFan != null) {
			if (thisFan.isBlowingUp == true) {
				thisFan.isBlowingUp = false;
			}
			
			if (thisFan.isBlowingRight == true) {
				thisFan.isBlowingRight = false;
			}
			
			if (thisFan.isBlowingDown == true) {
				thisFan.isBlowingDown = false;
			}
			
			if (thisFan.isBlowingLeft == true) {
				thisFan.isBlowingLeft = false;
			}
		}
	}

	/// <summary>
	/// Two flags together make Fan pick the diagonal wind and a 45-degree tilt.
	/// </summary>
	void FanBlowingUpAndRight () {
		if (thisFan != null) {
			thisFan.isBlowingUp = true;
			thisFan.isBlowingRight = true;
		}
	}

	void FanBlowingUpAndLeft () {
		if (thisFan != null) {
			thisFan.isBlowingUp = true;
			thisFan.isBlowingLeft = true;
		}
	}

	void FanBlowingDownAndRight () {
		if (thisFan != null) {
			thisFan.isBlowingDown = true;
			thisFan.isBlowingRight = true;
		}
	}

	void FanBlowingDownAndLeft () {
		if (thisFan != null) {
			thisFan.isBlowingDown = true;
			thisFan.isBlowingLeft = true;
		}
	}
	

}
