/*
 * Drops a branch after a player or animal touches it, then puts it back. The trigger starts a
 * delay and a sprite-swap coroutine. Update releases the parent Rigidbody2D once the delay passes,
 * and after the respawn time it restores position, rotation, sprite and kinematic state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class FallingBranchBehavior : MonoBehaviour {
		
	// Use this for initialization
	void Start () {
		rigi = GetComponentInParent<Rigidbody2D>();
		rigi.isKinematic = true;
		originalPos= parentPos.position;
		originalRotation = parentPos.rotation;
		parentSprite = GetComponentInParent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {

		if(timer >= m_timer) {
			rigi.isKinematic = false;
			respawnTimer += Time.deltaTime;
			
		}
		
		if(didEnter) {
			timer += Time.deltaTime;
		}

		if(respawnTimer >= m_respawnTimer) {
			respawnTimer = 0;

			// Resetting both timers and didEnter here re-arms the trigger for the next touch.
			if(respawnTimer == 0) {
				timer = 0;
				didEnter = false;
				hasStartSwap = false;
				parentSprite.sprite = wholeSprite;
			}
			
			parentPos.position = originalPos;
			parentPos.rotation = originalRotation;
			rigi.isKinematic = true;
			rigi.velocity = new Vector2(0,0);
		}
		
	}

	private IEnumerator SpriteSwap() {
		
		// With an m_timer of 1.5, the sprite cracks at 0.5 s and fully breaks at 1.0 s, before the
		// fall at 1.5 s.
		yield return new WaitForSeconds(m_timer / 3);
		parentSprite.sprite = midBreakSprite;

		yield return new WaitForSeconds(m_timer / 3);
		parentSprite.sprite = fullBreakSprite;
		StopCoroutine("SpriteSwap");
	}


	private Rigidbody2D rigi;
	public float m_timer = 1.5f;
	public float m_respawnTimer = 5f;

	//Used to keep track of the tree/branch position
	public Transform parentPos;

	//Sprites for each stage of the break
	public Sprite wholeSprite;
	public Sprite midBreakSprite;
	public Sprite fullBreakSprite;

	SpriteRenderer parentSprite;

	private bool hasStartSwap;
	[SerializeField]
	private Vector3	originalPos;
	private Quaternion	originalRotation;

	private float timer;
	private float respawnTimer;

	private bool didEnter;

	private void OnTriggerEnter2D(Collider2D other) {


		if(other.tag == "Player" || other.tag == "Animal") {

			didEnter = true;
			
			// hasStartSwap keeps repeated touches from stacking sprite coroutines until the next
			// respawn.
			if(!hasStartSwap) {
				StartCoroutine(SpriteSwap());
				hasStartSwap = true;
			}
		}
	}

}
