/*
 * Shows an info panel when both players stand in its trigger and either presses interact, then
 * hides it again. OnTriggerStay2D tracks who is inside and starts fade-in coroutines on every
 * child Image and TextMeshProUGUI. Update counts time from that start and, after fadeOutTime,
 * launches fade-out coroutines that clear didEnter and disable the component. Both players leaving
 * re-arms the panel. Update also keeps exactly one of the solo and co-op panels active, depending
 * on the co-op setting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DisplayText : MonoBehaviour {

	
	void Start () {
		icons = GetComponentsInChildren<Image>();
		texts = GetComponentsInChildren<TextMeshProUGUI>();
	}

	void Update() {
		
		if(didEnter) {
			// The clock starts when fade-in starts, so with both times at 1, fade-out begins just
			// as fade-in finishes.
			timer += Time.deltaTime;
		}

		if(timer >= fadeOutTime && !didFade) {
			for(int i = 0; i < icons.Length; i++) {
				StartCoroutine(FadeOutImage(icons[i]));
			}

			for(int i = 0; i < texts.Length; i++) {
				StartCoroutine(FadeOutText(texts[i]));
			}

			didFade = true;
		}
		if (soloPanel && coopPanel != null)
		{
			if (NewInput.newInputSettings.isCoOp)
			{
				coopPanel.SetActive(true);
				soloPanel.SetActive(false);
			}
			else
			{
				soloPanel.SetActive(true);
				coopPanel.SetActive(false);
			}
		}
	}
	
	private IEnumerator FadeInImage(Image i) {
		i.color = new Color(i.color.r, i.color.g, i.color.b, 0);
		while(i.color.a < 1) {
			// Alpha rises by deltaTime/fadeInTime each frame, so a fadeInTime of 1 at 60 fps takes
			// about 60 frames.
			i.color = new Color(i.color.r, i.color.g, i.color.b, i.color.a + Time.deltaTime / fadeInTime);
			yield return null;
		} StopCoroutine("FadeInText");
		
	}

	private IEnumerator FadeOutImage(Image i) {
		i.color = new Color(i.color.r, i.color.g, i.color.b, 1);
		while(i.color.a >= 0) {
			i.color = new Color(i.color.r, i.color.g, i.color.b, i.color.a - Time.deltaTime / fadeInTime);
			if(i.color.a <= 0) {
				didEnter = false;
				timer = 0;
				// Disabling stops Update until a new interaction re-enables the component in
				// OnTriggerStay2D.
				this.enabled = false;
			} yield return null;
		} StopCoroutine("FadeOutText");
	}

	private IEnumerator FadeInText(TextMeshProUGUI i) {
		i.color = new Color(i.color.r, i.color.g, i.color.b, 0);
		while(i.color.a < 1) {
			i.color = new Color(i.color.r, i.color.g, i.color.b, i.color.a + Time.deltaTime / fadeInTime);
			yield return null;
		} StopCoroutine("FadeInText");
		
	}

	private IEnumerator FadeOutText(TextMeshProUGUI i) {
		i.color = new Color(i.color.r, i.color.g, i.color.b, 1);
		while(i.color.a >= 0) {
			i.color = new Color(i.color.r, i.color.g, i.color.b, i.color.a - Time.deltaTime / fadeInTime);
			if(i.color.a <= 0) {
				didEnter = false;
				timer = 0;
				this.enabled = false;
			} yield return null;
		} StopCoroutine("FadeOutText");
	}

	private void OnTriggerStay2D(Collider2D other) {

		// Presence is recorded only while the panel is not shown, and only by exact GameObject
		// name.
		if(other.tag == "Player" && !didEnter) {

			if(other.gameObject.name == "Male Character") {
				maleIn = true;
			}

			if(other.gameObject.name == "Female Character") {
				femaleIn = true;
			}

			if(cInput.GetAxis("MaleInteract") != 0 || cInput.GetAxis("FemaleInteract") != 0) {

				// Either player's interact axis counts, but both players must be inside.
				if(maleIn == true && femaleIn == true && !didFade) {
					didEnter = true;
					if(!this.isActiveAndEnabled) {
						this.enabled = true;
					}

					for(int i = 0; i < icons.Length; i++) {
						StartCoroutine(FadeInImage(icons[i]));
					}

					for(int i = 0; i < texts.Length; i++) {
						StartCoroutine(FadeInText(texts[i]));
					}
				}

			}
		}
	}

	private void OnTriggerExit2D(Collider2D other) {

		if(other.tag == "Player") {

			if(other.gameObject.name == "Male Character") {
				maleIn = false;
			}

			if(other.gameObject.name == "Female Character") {
				femaleIn = false;
			}

			// Leaving by both players clears didFade only after a completed fade, which lets the
			// timer trigger a later fade-out.
			if(femaleIn == false && maleIn == false && didFade) {
				didFade = false;
				timer = 0;
			}

		}
	}

	public Image[] icons;
	public TextMeshProUGUI[] texts;
	public float fadeInTime = 1f;
	public float fadeOutTime = 1f;
	private float timer;
	private bool didFade;
	public bool didEnter;
	public bool maleIn;
	public bool femaleIn;

	public GameObject soloPanel, coopPanel;
}
