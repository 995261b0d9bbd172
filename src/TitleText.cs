/*
 * Fades the title text in toward green from 2 seconds, holds it, fades it toward clear between 5
 * and 7 seconds, then deactivates this object; a single timer drives every phase.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleText : MonoBehaviour
{
    public Text text;

    [SerializeField]
    private float timer;
    [SerializeField]
    private bool endFade;
    [SerializeField]
    private float fadeTime = 1f;
    [SerializeField]
    private bool startFade = true;
 

    public float maxTime = 3.5f;

    // Start is called before the first frame update
    void Start()
    {
        text.color = Color.clear;
    }

    // Update is called once per frame
    void Update()
    {
        timer = timer + Time.deltaTime;

        if (startFade && timer >= 2f && timer <= 3.6f)
        {
            FadeFromBlack();
        }

        if(!startFade)
        {
            ShowTitle();
        }

        if(endFade)
        {
            gameObject.SetActive(false);
        }
    }

    void FadeFromBlack()
    {

        if (timer < maxTime)
        {
            // Each frame closes a deltaTime × fadeTime share of the gap to green.
            text.color = Color.Lerp(text.color, Color.green, Time.deltaTime * fadeTime);
        }
        if (timer >= maxTime)
        {
            // The only place startFade clears, and it is reached only while timer ≤ 3.6, so
            // maxTime must stay at or below that for ShowTitle to run.
            startFade = false;
        }
    }

    void ShowTitle()
    {
        if(timer >= 5f && timer < 7f)
        {
            text.color = Color.Lerp(text.color, Color.clear, Time.deltaTime * fadeTime);
        }

        if(timer >= 7f)
        {
            endFade = true;
        }
    }
}
