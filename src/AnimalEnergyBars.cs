/*
 * Keeps one persistent HUD object that shows a fill bar of the female character's animal energy.
 * The bar's panel is visible only while the female is in whisper mode, and its fill is read from
 * her WhisperController every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AnimalEnergyBars : MonoBehaviour {

    public GameObject animalEnergyBarGUI;
    public Image AnimalEnergyBar;

    private FemaleDataModel female;

    private WhisperController whispController;

    private static AnimalEnergyBars GUI;

    [HideInInspector]
    public Canvas amuletCanvas;

    private void Awake()
    {
        // The first instance survives scene loads, and a later duplicate is destroyed. The rest of
        // the duplicate's Awake still runs, because Destroy takes effect at the end of the frame.
        if(GUI == null)
        {
            DontDestroyOnLoad(gameObject);
            GUI = this;
        }else if(GUI != this)
        {
            Destroy(gameObject);
        }

        amuletCanvas = GetComponentInChildren<Canvas>();
        if(amuletCanvas.isActiveAndEnabled)
        {
            amuletCanvas.worldCamera = Camera.main;
            
            // In these two scenes the amulet canvas is hidden. In other scenes it stays active and
            // renders against the main camera.
            if(SceneManager.GetActiveScene().name == "MasterScene" || SceneManager.GetActiveScene().name == "Tutorial")
            {
                amuletCanvas.gameObject.SetActive(false);
                
            }
        }
    }

    // Use this for initialization
    void Start ()
    {

        // GameController.gController must already hold the female data model when Start runs.
        female = GameController.gController.femaleDM;
        whispController = female.gameObject.GetComponent<WhisperController>();
    }
	
	// Update is called once per frame
	void Update () {

        if (female.isWhisper)
        {
            animalEnergyBarGUI.SetActive(true);
           
        }
        else
        {
            animalEnergyBarGUI.SetActive(false);
        }

        // Energy is divided by 50 for the fill, so an animalEnergy of 25 gives a half-full bar.
        AnimalEnergyBar.fillAmount = whispController.animalEnergy / 50.0f;
    }
}
