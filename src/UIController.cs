/*
 * Runs the pause menu as one persistent instance that survives scene loads. Update opens the pause
 * panel once per pause and keeps the restart button, the window-mode buttons and the solo/co-op
 * widgets in step with GameController and PlayerPrefs. Button callbacks move between panels and
 * record the open panel in menuIndex, which UseBtoCancel reads to step back one level when Cancel
 * is pressed. Volume, brightness and reset buttons forward to GameController. Leaving to the main
 * menu destroys the persistent gameplay objects, including this one.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIController : MonoBehaviour {

    public GameObject pauseMenuPanel, optionsPanel, audioPanel, displayPanel, controlsPanel, exitConfirmPanel;
    public GameObject soloButton, coopButton, soloWaterMark, coopWaterMark;
    public Sprite soloControlsImage, coopControlsImage;
    public Slider MasterVolumeSlider, MusicVolumeSlider, SFXVolumeSlider;
    public GameObject FullScreenButton, WindowedButton;
    public Slider brightnessSlider;
    public Dropdown ResolutionSettingsDropdown;
    public GameObject RestartButton;

    /// <summary>
    /// The single kept instance; every later copy destroys itself in Awake.
    /// </summary>
    static UIController uiController;
    /// <summary>
    /// isViewingOtherMenu stops Update from reopening the pause panel while a submenu is shown.
    /// resetActivated and resetDeactivated let the restart button be toggled only when hasSaved
    /// changes, not every frame.
    /// </summary>
    bool isViewingOtherMenu, resetActivated, resetDeactivated;
    /// <summary>
    /// The panel currently open, compared against MENUINDEXES values to decide where Cancel goes
    /// back to.
    /// </summary>
    int menuIndex = (int)(MENUINDEXES.PAUSE);
    /// <summary>
    /// The selection saved by OnPointerEnter so OnPointerExit can restore it.
    /// </summary>
    GameObject lastSelected;
    /// <summary>
    /// Set once the pause panel has been opened for the current pause, so it is not reactivated and
    /// menuIndex is not reset every frame.
    /// </summary>
    bool didPause;

    [HideInInspector]
    public bool clickedResume;
	// Use this for initialization
	void Awake () {
        // After this object is destroyed in DestroyMustHaves, Unity's overloaded comparison makes
        // the stale reference equal null, so a new UIController in a later scene can take over.
        if(uiController == null)
        {
            DontDestroyOnLoad(gameObject);
            uiController = this;
        }
        else if(uiController != this)
        {
            Destroy(gameObject);
        }
	}

    private void Start()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so with no saved choice the game starts
        // in solo mode.
        if (PlayerPrefs.GetInt("isCoop") == 1) {
            NewInput.newInputSettings.isCoOp = true;
        }
        if (PlayerPrefs.GetInt("isCoop") == 0)
        {
            NewInput.newInputSettings.isCoOp = false;
        }
        // A missing WindowSettings key also reads as 0 and shows the windowed button.
        if(PlayerPrefs.GetInt("WindowSettings") == 0)
        {
            WindowedButton.SetActive(true);
            FullScreenButton.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        //if were not in the main title and not viewing a menu currently
        if (SceneManager.GetActiveScene().name != "MainMenu" && !isViewingOtherMenu)
        {
            //and the game is paused and we havent pause
            if (GameController.gController.isPaused && !didPause)
            {
                //then turn on the Pause Menu
                pauseMenuPanel.SetActive(true);
                // Each new pause starts back on the main pause panel.
                menuIndex = (int)(MENUINDEXES.PAUSE);
                didPause = true;
            }
            else if (isViewingOtherMenu && didPause)
            {
                //otherwise if were viewing a menu and the menu is activated, then turn it off
                pauseMenuPanel.SetActive(false);
            }

        }
        // Show the restart button while a checkpoint save exists. The paired flags make each
        // SetActive call happen once per change of hasSaved.
        if(GameController.gController.hasSaved && !resetActivated)
        {
            RestartButton.SetActive(true);
            resetActivated = true;
            resetDeactivated = false;
        }
        else if (!GameController.gController.hasSaved && !resetDeactivated)
        {
            RestartButton.SetActive(false);
            resetDeactivated = true;
            resetActivated = false;
        }
        // PlayerPrefs is the source of truth for the window-mode buttons. SwapToWindowed and
        // SwapToFullScreen write it, and this keeps the buttons matching it every frame.
        if (PlayerPrefs.GetInt("WindowSettings") == 1)
        {
            FullScreenButton.SetActive(true);
            WindowedButton.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("WindowSettings") == 0)
        {
            FullScreenButton.SetActive(false);
            WindowedButton.SetActive(true);
        }
        if (GameController.gController.isPaused)
        {
            UseBtoCancel();
            // Only one of each solo/co-op pair is visible, so the shown button, the watermark and
            // the controls picture always match the current mode.
            if(NewInput.newInputSettings.isCoOp) {
                soloWaterMark.SetActive(false);
                coopWaterMark.SetActive(true);
                soloButton.SetActive(false);
                coopButton.SetActive(true);
                controlsPanel.transform.GetChild(0).GetComponent<Image>().sprite = coopControlsImage;
            } else
            {
                soloWaterMark.SetActive(true);
                coopWaterMark.SetActive(false);
                soloButton.SetActive(true);
                coopButton.SetActive(false);
                controlsPanel.transform.GetChild(0).GetComponent<Image>().sprite = soloControlsImage;
            }
        }
    }

    //makes the game menu B back to a previous menu
    void UseBtoCancel()
    {
        // Each branch closes the current submenu, reopens its parent and plays the click sound on
        // this object's AudioSource. For example, Cancel on the audio panel returns to options,
        // and a second Cancel returns to the pause panel. Any other menuIndex value does nothing.
        if (Input.GetButtonDown("Cancel"))
        {
            if(menuIndex == (int)(MENUINDEXES.OPTIONS))
            {
                BackToMainMenuButton();
                menuIndex = (int)(MENUINDEXES.PAUSE);
                GetComponent<AudioSource>().Play();
            }
            else if(menuIndex == (int)(MENUINDEXES.AUDIO))
            {
                BackToOptionsMenuFromAudioButton();
                menuIndex = (int)(MENUINDEXES.OPTIONS);
                GetComponent<AudioSource>().Play();
            }
            else if(menuIndex == (int)(MENUINDEXES.DISPLAY))
            {
                BackToOptionsMenuFromDisplayButton();
                menuIndex = (int)(MENUINDEXES.OPTIONS);
                GetComponent<AudioSource>().Play();
            }
            else if (menuIndex == (int)(MENUINDEXES.CONTROLS))
            {
                BackToOptionsMenuFromControlsButton();
                menuIndex = (int)(MENUINDEXES.OPTIONS);
                GetComponent<AudioSource>().Play();
            }
            else if (menuIndex == (int)(MENUINDEXES.EXIT))
            {
                ExitNoButton();
                menuIndex = (int)(MENUINDEXES.PAUSE);
                GetComponent<AudioSource>().Play();
            }
        }
    }

    public void OnPointerEnter()
    {
        // While the pointer hovers a control, the keyboard or controller selection is cleared so
        // two items are not highlighted at once.
        lastSelected = EventSystem.current.currentSelectedGameObject;
        EventSystem.current.SetSelectedGameObject(null);
    }

    public void OnPointerExit()
    {
        EventSystem.current.SetSelectedGameObject(lastSelected);
    }

    //when we hit main menu while paused its pops up a panel asking us if we wanna exit to main menu
    public void MainMenu()
    {
        //Activate the Exit Panel and turn off the menu
        exitConfirmPanel.SetActive(true);
        // Setting isViewingOtherMenu keeps Update from reopening the pause panel beneath the
        // confirm panel.
        pauseMenuPanel.SetActive(false);
        isViewingOtherMenu = true;
        menuIndex = (int)(MENUINDEXES.EXIT);
    }

    //Destroy Everything that shouldnt persist through game process
    void DestroyMustHaves()
    {
        // These objects live across scenes. Destroying them before the main menu lets the next
        // gameplay scene create fresh copies. The last line removes this controller too.
        Destroy(GameController.gController.male);
        Destroy(GameController.gController.female);
        Destroy(Camera.main.gameObject);
        Destroy(FindObjectOfType<AnimalEnergyBars>().gameObject);
        Destroy(FindObjectOfType<MustHavesLoad>().gameObject);
        Destroy(gameObject);
    }

    //when we resume from the menu, make the menu dissapear
    public void ResumeGameClicked()
    {
        // clickedResume is left for other code to read. This method hides the menu but does not
        // clear isPaused itself.
        clickedResume = true;
        soloWaterMark.SetActive(false);
        coopWaterMark.SetActive(false);
        pauseMenuPanel.SetActive(false);
        isViewingOtherMenu = false;
        // Clearing didPause lets the next pause open the panel again.
        didPause = false;
    }

    //open options menu from main pause menu
    public void OptionsButton()
    {
        optionsPanel.SetActive(true);
        pauseMenuPanel.SetActive(false);
        isViewingOtherMenu = true;
        menuIndex = (int)(MENUINDEXES.OPTIONS);
    }

    /// <summary>
    /// Does nothing unless a checkpoint save exists. Otherwise it runs the death handling on the
    /// male character, unpauses, resets every menu flag and turns off the grayscale effect.
    /// </summary>
    public void RestartFromLastCheckPoint()
    {
        if (GameController.gController.hasSaved)
        {
            CharacterDeath.CharacterDied(GameController.gController.male);
            GameController.gController.isPaused = false;
            isViewingOtherMenu = false;
            didPause = false;
            menuIndex = (int)(MENUINDEXES.PAUSE);
            pauseMenuPanel.SetActive(false);
            GameController.gController.grayScale.enabled = false;
            soloWaterMark.SetActive(false);
            coopWaterMark.SetActive(false);
        }
    }

    public void SwapToCoopMode()
    {
        // The guard makes a repeated click harmless. The newly shown button is selected so
        // controller focus does not stay on a hidden object, and the choice is saved for Start to
        // read next time.
        if (!NewInput.newInputSettings.isCoOp)
        {
            NewInput.newInputSettings.isCoOp = true;
            soloButton.SetActive(false);
            coopButton.SetActive(true);
            EventSystem.current.SetSelectedGameObject(coopButton);
            PlayerPrefs.SetInt("isCoop", 1);
        }
    }
    public void SwapToSoloMode()
    {
        // Mirror of SwapToCoopMode for solo, saving 0.
        if (NewInput.newInputSettings.isCoOp)
        {
            NewInput.newInputSettings.isCoOp = false;
            soloButton.SetActive(true);
            coopButton.SetActive(false);
            EventSystem.current.SetSelectedGameObject(soloButton);
            PlayerPrefs.SetInt("isCoop", 0);
        }
    }

    //if we answer no to exiting
    public void ExitNoButton()
    {
        //the exit settings dont activate
        exitConfirmPanel.SetActive(false);
        pauseMenuPanel.SetActive(true);
        isViewingOtherMenu = true;
    }

    //if we say yes to exiting the game, it deactivates this panel

    public void ExitYesButton()
    {
        // The scene load is requested first, and the rest of this method still runs before it
        // takes effect, resetting pause state and destroying the persistent objects.
        SceneManager.LoadScene("MainMenu");
        GameController.gController.isPaused = false;
        didPause = false;
        exitConfirmPanel.SetActive(false);
        isViewingOtherMenu = false;
        pauseMenuPanel.SetActive(false);
        DestroyMustHaves();
    }

    //send to AUDIO panel page and turn off the options panel
    public void AudioButton()
    {
        optionsPanel.SetActive(false);
        audioPanel.SetActive(true);
        // Recording the panel lets Cancel return from it to options.
        menuIndex = (int)(MENUINDEXES.AUDIO);
    }

    //send to Display Panel and turn off the options panel
    public void DisplayButton()
    {
        optionsPanel.SetActive(false);
        displayPanel.SetActive(true);
        menuIndex = (int)(MENUINDEXES.DISPLAY);
    }

    //send to Controls panel and turn off the options panel
    public void ControlsButton()
    {
        optionsPanel.SetActive(false);
        controlsPanel.SetActive(true);
        menuIndex = (int)(MENUINDEXES.CONTROLS);
    }

    //when we go pause from options back to the pause menu
    public void BackToMainMenuButton()
    {
        //deactivate options panel and activate pause menu
        optionsPanel.SetActive(false);
        pauseMenuPanel.SetActive(true);
    }

    //when we go from audio panel back to the options
    public void BackToOptionsMenuFromAudioButton()
    {
        //deactivate audios Options panel and activate the options menu
        audioPanel.SetActive(false);
        optionsPanel.SetActive(true);
        menuIndex = (int)(MENUINDEXES.OPTIONS);
    }


    //call the Master Volume function in game controller
    public void MasterVol()
    {
        GameController.gController.ChangeMasterVolume();
    }
    //call the background Volume function in game controller
    public void MusicVol()
    {
        GameController.gController.ChangeBackgroundMusicVolume();
    }

    //call the sound effects volume function in the game controller
    public void SFXVol()
    {
        GameController.gController.ChangeSFXVolume();
    }

    //set the audio settings back to default
    public void AudioReset()
    {
        GameController.gController.AudioRestoreDefaultsButton();
    }



    public void SwapToWindowed()
    {
        //turn off the windowed button and turn on the FullScreen button
        FullScreenButton.SetActive(false);
        WindowedButton.SetActive(true);
        // Selecting the visible button keeps controller focus on an active object. The saved value
        // keeps Update's per-frame sync from flipping the buttons back.
        EventSystem.current.SetSelectedGameObject(WindowedButton);
        Screen.fullScreen = false;
        PlayerPrefs.SetInt("WindowSettings", 0);
    }

    public void SwapToFullScreen()
    {
        //turn off the FullScreen button and turn on the windowed button
        WindowedButton.SetActive(false);
        FullScreenButton.SetActive(true);
        // Same as SwapToWindowed for full screen, saving 1.
        EventSystem.current.SetSelectedGameObject(FullScreenButton);
        Screen.fullScreen = true;
        PlayerPrefs.SetInt("WindowSettings", 1);
    }

    //call the brightness settings in the game controller
    public void Brightness()
    {
        GameController.gController.BrightnessSlider();
    }

    //restore default display settings
    public void DisplayReset()
    {
        GameController.gController.DisplayRestoreDefaultsButton();
    }

    //go back from display panel back to options menu
    public void BackToOptionsMenuFromDisplayButton()
    {
        displayPanel.SetActive(false);
        optionsPanel.SetActive(true);
        menuIndex = (int)(MENUINDEXES.OPTIONS);
    }

    public void BackToOptionsMenuFromControlsButton()
    {
        controlsPanel.SetActive(false);
        optionsPanel.SetActive(true);
        menuIndex = (int)(MENUINDEXES.OPTIONS);
    }
}
