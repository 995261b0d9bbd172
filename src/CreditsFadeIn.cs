/*
 * Fades a black panel out on the credits screen and shows a skip button for four seconds after any
 * key press; LoadMainMenu returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
public class CreditsFadeIn : MonoBehaviour
{
    public Image fadePanel;
    private float fadePanelColora;
    private bool startFade;

    public GameObject skipButton;

    private void Awake()
    {
        if (FindObjectOfType<ComplexCamera>() != null)
        {
            // ComplexCamera keeps itself across scene loads, so it has to be destroyed here.
            Destroy(FindObjectOfType<ComplexCamera>().gameObject);
        }
    }
    IEnumerator ShowButton()
    {
        skipButton.SetActive(true);
        yield return new WaitForSeconds(4);
        skipButton.SetActive(false);
    }
    private void Start()
    {         
        fadePanelColora = fadePanel.GetComponent<Image>().color.a;

        startFade = true;
    }
       
    private void Update()
    {
        if (startFade)
        {
            // Alpha drops by 0.5 per second, so from 1 the panel is gone in about two seconds; the
            // colour is rewritten as black each frame.
            fadePanelColora -= 0.5f * Time.deltaTime;
            fadePanel.GetComponent<Image>().color = new Color(0, 0, 0, fadePanelColora);
        }

        if(fadePanelColora <= 0)
        {
            startFade = false;
            fadePanel.gameObject.SetActive(false);
        }

        //if a key is pressed, briefly show the skip button
        if(Input.anyKeyDown)
        {
            // Stopping first restarts the four-second window on every press, so an earlier
            // coroutine can't hide the button early.
            StopAllCoroutines();
            StartCoroutine(ShowButton());
        }
        
    }

    public void LoadMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
