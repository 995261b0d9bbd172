/*
 * Fades a hint box's icons and texts in when a Player enters its trigger, fades them out once
 * timer reaches fadeOutTime, then disables itself until the next entry. While enabled, it also
 * shows the co-op or solo panel to match NewInput.newInputSettings.isCoOp, provided both panels
 * are assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;

public class PopUpTextBox : MonoBehaviour
{
    float timer;

    public bool didEnter;

    public Image[] icons;

    public TextMeshProUGUI[] texts;

    public float fadeInTime = 1.0f;
    public float fadeOutTime = 1.0f;

    bool didFade;

    public GameObject soloPanel;
    public GameObject coopPanel;

	void Start ()
    {
        // Replaces any arrays set in the Inspector with every Image and TextMeshProUGUI on this
        // object and its children.
        icons = GetComponentsInChildren<Image>();
        texts = GetComponentsInChildren<TextMeshProUGUI>();
	}

	void Update ()
    {
        if (didEnter)
        {
            timer += Time.deltaTime;
        }

        // didFade makes the fade-out start only once per entry; fadeOutTime is counted from the
        // moment of entry, not from the end of the fade-in.
        if (timer >= fadeOutTime && !didFade)
        {
            for (int i = 0; i < icons.Length; i++)
            {
                StartCoroutine(FadeOutImage(icons[i]));
            }

            for (int i = 0; i < texts.Length; i++)
            {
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

    IEnumerator FadeInImage(Image i)
    {
        i.color = new Color(i.color.r, i.color.g, i.color.b, 0.0f);
        while (i.color.a < 1.0f)
        {
            // Both fades step alpha by deltaTime / fadeInTime, so with fadeInTime 1 at 60 frames
            // per second each frame adds about 0.017, and a fade takes about 60 frames.
            i.color = new Color(i.color.r, i.color.g, i.color.b, i.color.a + (Time.deltaTime / fadeInTime));
            yield return null;
        }
        StopCoroutine("FadeInText");
    }
    IEnumerator FadeOutImage(Image i)
    {
        i.color = new Color(i.color.r, i.color.g, i.color.b, 1);
        while (i.color.a >= 0.0f)
        {
            i.color = new Color(i.color.r, i.color.g, i.color.b, i.color.a - (Time.deltaTime / fadeInTime));
            // The first element to reach zero alpha resets didEnter and timer and disables the
            // component. Disabling stops Update but not the running coroutines, so the other
            // elements finish fading.
            if (i.color.a <= 0.0)
            {
                didEnter = false;
                timer = 0.0f;
                enabled = false;
            }
            yield return null;
        }
        StopCoroutine("FadeOutText");
    }
    IEnumerator FadeInText(TextMeshProUGUI i)
    {
        i.color = new Color(i.color.r, i.color.g, i.color.b, 0.0f);
        while (i.color.a < 1.0f)
        {
            i.color = new Color(i.color.r, i.color.g, i.color.b, i.color.a + (Time.deltaTime / fadeInTime));
            yield return null;
        }
        StopCoroutine("FadeInText");
    }
    IEnumerator FadeOutText(TextMeshProUGUI i)
    {
        i.color = new Color(i.color.r, i.color.g, i.color.b, 1);
        while (i.color.a >= 0.0f)
        {
            i.color = new Color(i.color.r, i.color.g, i.color.b, i.color.a - (Time.deltaTime / fadeInTime));
            if (i.color.a <= 0.0)
            {
                didEnter = false;
                timer = 0.0f;
                enabled = false;
            }
            yield return null;
        }
        StopCoroutine("FadeOutText");
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" && !didEnter)
        {
            didEnter = true;
            didFade = false;

            // Unity still sends trigger messages to a disabled MonoBehaviour, which is how an
            // entry after a finished fade turns the box back on.
            if (!isActiveAndEnabled)
            {
                enabled = true;
            }

            for (int i = 0; i < icons.Length; i++)
            {
                StartCoroutine(FadeInImage(icons[i]));
            }

            for (int i = 0; i < texts.Length; i++)
            {
                StartCoroutine(FadeInText(texts[i]));
            }
        }
    }
}
