/*
 * Drives the main menu: public methods wired to UI buttons swap which panel is active and record
 * the open screen in menuIndex, while Update polls GameController, NewInput and PlayerPrefs every
 * frame to keep the Continue button, solo/co-op buttons, window-mode buttons and controls image in
 * step. The Cancel button walks back one screen based on menuIndex, so methods that open a
 * sub-screen set the matching index. Save data, audio and brightness work is handed to the
 * GameController singleton, and scene changes go through SceneManager.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// Panels are shown one at a time by toggling SetActive; each navigation method hides the
    /// current one and shows the next.
    /// </summary>
    public GameObject mainMenuPanel;
    public GameObject optionsPanel;
    public GameObject audioPanel;
    public GameObject displayPanel;
    public GameObject controlsPanel;
    public GameObject newGameConfirmPanel;
    public GameObject quitGameConfirmPanel;
    /// <summary>
    /// Shown only while GameController reports a save; LoadLevelOne also treats its visibility as
    /// the test for an existing save.
    /// </summary>
    public GameObject continueButton;

    public Toggle playModeToggle;
    public Sprite soloSprite;
    public Sprite coopSprite;
    /// <summary>
    /// Only one of soloButton and coopButton is active at a time, and the visible one shows the
    /// current play mode.
    /// </summary>
    public GameObject soloButton;
    public GameObject coopButton;
    public Sprite soloControlsImage;
    public Sprite coopControlsImage;

    public Slider MasterVolumeSlider;
    public Slider MusicVolumeSlider;
    public Slider SFXVolumeSlider;

    public Dropdown WindowSettingDropdown;
    public Slider brightnessSlider;
    public Dropdown ResolutionSettingsDropdown;
    /// <summary>
    /// Same one-visible-at-a-time pair as soloButton and coopButton, keyed by the WindowSettings
    /// pref.
    /// </summary>
    public GameObject FullScreenButton;
    public GameObject WindowedButton;


    /// <summary>
    /// Selection saved by OnPointerEnter and restored by OnPointerExit.
    /// </summary>
    private GameObject lastSelected;

    /// <summary>
    /// Current screen for Cancel handling: 0 main menu, 1 options, 3 audio, 4 display, 5 controls,
    /// 6 quit confirm, 7 new game confirm.
    /// </summary>
    private int menuIndex;

    void Update()
    {

        // Polled every frame, so the Continue button appears or disappears as soon as the save
        // flag changes.
        if(GameController.gController.hasSaved)
        {
            continueButton.SetActive(true);
        }
        else
        {
            continueButton.SetActive(false);
        }

        if(NewInput.newInputSettings.isCoOp)
        {
            // Assumes the controls panel's third child holds an Image; a different hierarchy
            // throws here.
            controlsPanel.transform.GetChild(2).GetComponent<Image>().sprite = coopControlsImage;
        }
        else
        {
            controlsPanel.transform.GetChild(2).GetComponent<Image>().sprite = soloControlsImage;
        }


        // PlayerPrefs.GetInt returns 0 for a missing key, so a first run lands in solo mode; the
        // stored value overwrites NewInput's flag each frame, after the controls image above was
        // already chosen from the flag.
        if (PlayerPrefs.GetInt("isCoop") == 1)
        {
            NewInput.newInputSettings.isCoOp = true;
            soloButton.SetActive(false);
            coopButton.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("isCoop") == 0)
        {
            NewInput.newInputSettings.isCoOp = false;
            soloButton.SetActive(true);
            coopButton.SetActive(false);
        }

        // Only updates the button pair; Screen.fullScreen itself is changed only in SwapToWindowed
        // and SwapToFullScreen.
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




        // Cancel steps back one screen and plays this object's AudioSource, which must exist.
        // Example: on the audio panel (3) it returns to options and sets 1, so a second Cancel
        // reaches the main menu (0).
        if (Input.GetButtonDown("Cancel"))
        {
            if (menuIndex == 1)
            {
                BackToMainMenuButton();
                menuIndex = 0;
                gameObject.GetComponent<AudioSource>().Play();
            }
            else if (menuIndex == 2)
            {
                menuIndex = 0;
                gameObject.GetComponent<AudioSource>().Play();
            }
            else if (menuIndex == 3)
            {
                BackToOptionsMenuFromAudioButton();
                menuIndex = 1;
                gameObject.GetComponent<AudioSource>().Play();
            }
            else if (menuIndex == 4)
            {
                BackToOptionsMenuFromDisplayButton();
                menuIndex = 1;
                gameObject.GetComponent<AudioSource>().Play();
            }
            else if (menuIndex == 5)
            {
                BackToOptionsMenuFromControlsButton();
                menuIndex = 1;
                gameObject.GetComponent<AudioSource>().Play();
            }
            else if (menuIndex == 6)
            {
                // QuitNoButton and NoButton don't change menuIndex themselves, so it is reset
                // here.
                QuitNoButton();
                menuIndex = 0;
                gameObject.GetComponent<AudioSource>().Play();
            }
            else if (menuIndex == 7)
            {
                NoButton();
                menuIndex = 0;
                gameObject.GetComponent<AudioSource>().Play();
            }
        }
    }

    /// <summary>
    /// With a save present (Continue visible) it asks for confirmation and sets index 7; otherwise
    /// it deletes any save and loads the scene named Tutorial directly.
    /// </summary>
    public void LoadLevelOne()
    {
        if (continueButton.activeInHierarchy)
        {
            newGameConfirmPanel.SetActive(true);
            mainMenuPanel.SetActive(false);
            menuIndex = 7;
        }
        else
        {
            GameController.gController.DeleteFile();
            SceneManager.LoadScene("Tutorial");
        }
    }

    /// <summary>
    /// Clearing the selection while the pointer hovers removes the keyboard or controller
    /// highlight; OnPointerExit puts the remembered object back.
    /// </summary>
    public void OnPointerEnter()
    {
        lastSelected = EventSystem.current.currentSelectedGameObject;
        EventSystem.current.SetSelectedGameObject(null);
    }

    public void OnPointerExit()
    {
        EventSystem.current.SetSelectedGameObject(lastSelected);
    }



    /// <summary>
    /// Guarded so a press while already in co-op does nothing. Selection moves to coopButton
    /// because soloButton is hidden, and the pref is written so Update's next poll keeps co-op.
    /// </summary>
    public void SwapToCoopMode()
    {
        if(!NewInput.newInputSettings.isCoOp)
        {
            NewInput.newInputSettings.isCoOp = true;
            soloButton.SetActive(false);
            coopButton.SetActive(true);
            EventSystem.current.SetSelectedGameObject(coopButton);
            PlayerPrefs.SetInt("isCoop", 1);
        }
    }

    /// <summary>
    /// Mirror of SwapToCoopMode, writing 0 to the pref.
    /// </summary>
    public void SwapToSoloMode()
    {
        if(NewInput.newInputSettings.isCoOp)
        {
            NewInput.newInputSettings.isCoOp = false;
            soloButton.SetActive(true);
            coopButton.SetActive(false);
            EventSystem.current.SetSelectedGameObject(soloButton);
            PlayerPrefs.SetInt("isCoop", 0);
        }
    }

    /// <summary>
    /// Loads save data, flags hasLoaded, then loads the saved build index in single mode. For index
    /// 4 or above the previous index is added alongside, e.g. currentLevel 5 loads scene 5 and adds
    /// scene 4; when the main load completes, scene 5 is made active. The callback reads
    /// currentLevel at completion time, not when the load starts.
    /// </summary>
    public void LoadSavedLevel()
    {
        GameController.gController.Load();
        GameController.gController.hasLoaded = true;
        AsyncOperation load = SceneManager.LoadSceneAsync(GameController.gController.currentLevel);
        if (GameController.gController.currentLevel >= 4)
        {
            SceneManager.LoadSceneAsync(GameController.gController.currentLevel - 1, LoadSceneMode.Additive);
        }
        load.completed += done => SceneManager.SetActiveScene(SceneManager.GetSceneByBuildIndex(GameController.gController.currentLevel));
    }

    /// <summary>
    /// Opens the quit confirmation; Cancel there (index 6) behaves like QuitNoButton.
    /// </summary>
    public void QuitGame()
    {
        mainMenuPanel.SetActive(false);
        quitGameConfirmPanel.SetActive(true);
        menuIndex = 6;
    }
    public void OptionsButton()
    {

        optionsPanel.SetActive(true);
        mainMenuPanel.SetActive(false);
        menuIndex = 1;
    }

    public void NoButton()
    {
        newGameConfirmPanel.SetActive(false);
        mainMenuPanel.SetActive(true);
    }

    /// <summary>
    /// Confirms a new game: deletes the save and loads the build index after the active scene.
    /// </summary>
    public void YesButton()
    {
        GameController.gController.DeleteFile();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
    /// <summary>
    /// Application.Quit has no effect in the Editor.
    /// </summary>
    public void QuitYesButton()
    {
        Application.Quit();
    }

    public void QuitNoButton()
    {
        quitGameConfirmPanel.SetActive(false);
        mainMenuPanel.SetActive(true);
    }

    public void AudioButton()
    {
        optionsPanel.SetActive(false);
        audioPanel.SetActive(true);
        menuIndex = 3;
    }

    public void DisplayButton()
    {
        optionsPanel.SetActive(false);
        displayPanel.SetActive(true);
        menuIndex = 4;
    }

    public void ControlsButton()
    {
        optionsPanel.SetActive(false);
        controlsPanel.SetActive(true);
        menuIndex = 5;
    }

    public void CreditsButton()
    {
        SceneManager.LoadScene("Credits");
    }

    public void BackToMainMenuButton()
    {
        optionsPanel.SetActive(false);
        mainMenuPanel.SetActive(true);
        menuIndex = 0;
    }

    public void BackToOptionsMenuFromAudioButton()
    {
        audioPanel.SetActive(false);
        optionsPanel.SetActive(true);
        menuIndex = 1;
    }



    /// <summary>
    /// The volume, brightness and reset handlers pass no slider value from here; all the work
    /// happens in GameController.
    /// </summary>
    public void MasterVol()
    {
        GameController.gController.ChangeMasterVolume();
    }

    public void MusicVol()
    {
        GameController.gController.ChangeBackgroundMusicVolume();
    }

    public void SFXVol()
    {
        GameController.gController.ChangeSFXVolume();
    }

    public void AudioReset()
    {
        GameController.gController.AudioRestoreDefaultsButton();
    }


    public void BackToOptionsMenuFromDisplayButton()
    {
        displayPanel.SetActive(false);
        optionsPanel.SetActive(true);
        menuIndex = 1;
    }

    /// <summary>
    /// Not guarded, so repeated presses rewrite the same state; the pref stores 0 for windowed and
    /// 1 for full screen, the values Update reads back.
    /// </summary>
    public void SwapToWindowed()
    {
        FullScreenButton.SetActive(false);
        WindowedButton.SetActive(true);
        EventSystem.current.SetSelectedGameObject(WindowedButton);
        Screen.fullScreen = false;
        PlayerPrefs.SetInt("WindowSettings", 0);
    }

    public void SwapToFullScreen()
    {
        WindowedButton.SetActive(false);
        FullScreenButton.SetActive(true);
        EventSystem.current.SetSelectedGameObject(FullScreenButton);
        Screen.fullScreen = true;
        PlayerPrefs.SetInt("WindowSettings", 1);
    }

    public void Brightness()
    {
        GameController.gController.BrightnessSlider();
    }

    public void DisplayReset()
    {
        GameController.gController.DisplayRestoreDefaultsButton();
    }




    public void BackToOptionsMenuFromControlsButton()
    {
        controlsPanel.SetActive(false);
        optionsPanel.SetActive(true);
        menuIndex = 1;
    }
}
