/*
 * After a Player-tagged collider enters the trigger, raises the main camera's ScreenOverlay
 * intensity each frame. At full intensity it deletes the save, destroys the characters and the
 * persistent UI objects, and loads the Credits scene.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.SceneManagement;

public class FadeToCredits : MonoBehaviour
{
    private bool didFlip;    
    public bool didEnter;
    
	private void Start ()
    {
    }
	
	private void Update ()
    {
        if(didEnter)
        {
            DimScreenAfterDeath();
        }
	}

    private void DimScreenAfterDeath()
    {
        ScreenOverlay screen = Camera.main.GetComponent<ScreenOverlay>();
        screen.enabled = true;
        // At 0.45 per second, the overlay goes from 0 to 1 in about 2.2 seconds.
        screen.intensity += 0.45f * Time.deltaTime;

        if (screen.intensity >= 1)
        {
                screen.intensity = 1;
                
                //reset character data and delete save file
                GameController.gController.DeleteFile();

                // Destroyed just before the load so these objects don't carry over into the
                // Credits scene.
                DestroyMustHaves();
                SceneManager.LoadScene("Credits");
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            didEnter = true;
        }
    }

    private void DestroyMustHaves()
    {
        Destroy(GameController.gController.male);
        Destroy(GameController.gController.female);
        Destroy(FindObjectOfType<AnimalEnergyBars>().gameObject);        
        Destroy(FindObjectOfType<MustHavesLoad>().gameObject);
        Destroy(FindObjectOfType<UIController>().gameObject);
    }
}
