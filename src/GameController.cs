/*
 * The persistent game controller: the first copy is kept across scene loads and later copies
 * destroy themselves (after telling it to find the characters again). It holds the characters,
 * the checkpoint state, the shrine and skill flags and the save file, pauses with the Pause key
 * where there is gameplay (not in the main menu or the credits; the pause menu's Resume unpauses),
 * and applies the audio and display settings of the menu on screen to the mixer and the ambient light.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

public class GameController : MonoBehaviour
{
    public static GameController gController;

    [HideInInspector] public GameObject male, female;
    [HideInInspector] public MaleDataModel maleDM;
    [HideInInspector] public FemaleDataModel femaleDM;

    [Header("Checkpoints")]
    public Vector3 currentCheckPoint;
    public List<GameObject> checkPoints = new List<GameObject>();
    public int checkPointIndex;
    public GameObject lastCheckPoint;

    [Header("Save")]
    public bool hasSaved;
    public bool hasLoaded;
    public int currentLevel;

    [Header("Shrines and Skills")]
    public bool hasShrine1;
    public bool hasShrine2;
    public bool hasShrine3;
    public bool hasGlide, hasSprint, hasMag, hasClone, hasSlam, hasWhisper;

    [Header("Pause")]
    public bool isPaused;
    [HideInInspector] public Grayscale grayScale;
    private bool didPause;

    [Header("Settings")]
    public AudioMixerGroup MixGroup;

    //mixer parameters of the master, music and sfx sliders
    private static readonly string[] volumeNames = { "MasterVolume", "MusicVolume", "SFXVolume" };
    private const float defaultVolume = 0f;
    private const float defaultBrightness = 1f;

    private void Awake()
    {
        if (gController == null)
        {
            DontDestroyOnLoad(gameObject);
            gController = this;
            hasSaved = File.Exists(SavePath());
        }
        else if (gController != this)
        {
            Destroy(gameObject);
        }

        gController.FindCharacters();
    }

    private void Update()
    {
        string scene = SceneManager.GetActiveScene().name;
        if (scene != "MainMenu" && scene != "Credits" && cInput.GetButtonDown("Pause"))
        {
            isPaused = true;
        }

        if (isPaused)
        {
            UIController ui = FindObjectOfType<UIController>();
            if (ui != null && ui.clickedResume)
            {
                ui.clickedResume = false;
                isPaused = false;
            }
        }

        if (isPaused != didPause)
        {
            didPause = isPaused;
            if (isPaused)
            {
                grayScale = Camera.main.GetComponent<Grayscale>();
                grayScale.enabled = true;
                Time.timeScale = 0;
            }
            else
            {
                if (grayScale != null)
                {
                    grayScale.enabled = false;
                }
                if (Time.timeScale == 0)
                {
                    Time.timeScale = 1;
                }
            }
        }

        //a loaded save is applied once the characters are back
        if (hasLoaded && male != null)
        {
            male.transform.position = currentCheckPoint;
            female.transform.position = currentCheckPoint;

            if (hasShrine1 || hasGlide) femaleDM.UnlockGlide();
            if (hasShrine1 || hasSprint) maleDM.UnlockSprint();
            if (hasShrine2 || hasMag) femaleDM.UnlockMagnetic();
            if (hasShrine2 || hasClone) maleDM.UnlockClone();
            if (hasShrine3 || hasWhisper) femaleDM.UnlockWhisper();
            if (hasShrine3 || hasSlam) maleDM.UnlockSlam();

            hasLoaded = false;
        }
    }

    private void FindCharacters()
    {
        male = GameObject.Find("Male Character");
        female = GameObject.Find("Female Character");
        if (male != null)
        {
            maleDM = male.GetComponent<MaleDataModel>();
            femaleDM = female.GetComponent<FemaleDataModel>();
        }
    }

    #region Save

    private static string SavePath()
    {
        return Path.Combine(Application.persistentDataPath, "PlayerData.json");
    }

    private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

    public void Save()
    {
        PlayerData data = new PlayerData();
        data.hasSaved = true;
        data.currentCPX = currentCheckPoint.x;
        data.currentCPY = currentCheckPoint.y;
        data.currentCPZ = currentCheckPoint.z;
        data.currentLevel = SceneManager.GetActiveScene().buildIndex;
        data.hasShrine1 = hasShrine1;
        data.hasShrine2 = hasShrine2;
        data.hasShrine3 = hasShrine3;
        data.hasGlide = hasGlide;
        data.hasSprint = hasSprint;
        data.hasMag = hasMag;
        data.hasClone = hasClone;
        data.hasSlam = hasSlam;
        data.hasWhisper = hasWhisper;

        File.WriteAllText(SavePath(), JsonSerializer.Serialize(data, jsonOptions));
        hasSaved = true;
    }

    public void Load()
    {
        PlayerData data = JsonSerializer.Deserialize<PlayerData>(File.ReadAllText(SavePath()), jsonOptions);
        hasSaved = data.hasSaved;
        currentCheckPoint = new Vector3(data.currentCPX, data.currentCPY, data.currentCPZ);
        currentLevel = data.currentLevel;
        hasShrine1 = data.hasShrine1;
        hasShrine2 = data.hasShrine2;
        hasShrine3 = data.hasShrine3;
        hasGlide = data.hasGlide;
        hasSprint = data.hasSprint;
        hasMag = data.hasMag;
        hasClone = data.hasClone;
        hasSlam = data.hasSlam;
        hasWhisper = data.hasWhisper;
    }

    public void DeleteFile()
    {
        File.Delete(SavePath());
        hasSaved = false;
        hasShrine1 = hasShrine2 = hasShrine3 = false;
        hasGlide = hasSprint = hasMag = hasClone = hasSlam = hasWhisper = false;
    }

    #endregion

    #region Settings

    //the sliders of the menu on screen: master, music, sfx, brightness
    private Slider MenuSlider(int index)
    {
        MenuManager menu = FindObjectOfType<MenuManager>();
        if (menu != null)
        {
            return new Slider[] { menu.MasterVolumeSlider, menu.MusicVolumeSlider, menu.SFXVolumeSlider, menu.brightnessSlider }[index];
        }
        UIController ui = FindObjectOfType<UIController>();
        return new Slider[] { ui.MasterVolumeSlider, ui.MusicVolumeSlider, ui.SFXVolumeSlider, ui.brightnessSlider }[index];
    }

    private void SetVolume(int index)
    {
        float volume = MenuSlider(index).value;
        MixGroup.audioMixer.SetFloat(volumeNames[index], volume);
    }

    public void ChangeMasterVolume()
    {
        SetVolume(0);
    }

    public void ChangeBackgroundMusicVolume()
    {
        SetVolume(1);
    }

    public void ChangeSFXVolume()
    {
        SetVolume(2);
    }

    public void AudioRestoreDefaultsButton()
    {
        for (int i = 0; i < volumeNames.Length; i++)
        {
            MenuSlider(i).value = defaultVolume;
            SetVolume(i);
        }
    }

    public void BrightnessSlider()
    {
        float brightness = MenuSlider(3).value;
        RenderSettings.ambientLight = new Color(brightness, brightness, brightness);
    }

    public void DisplayRestoreDefaultsButton()
    {
        MenuSlider(3).value = defaultBrightness;
        BrightnessSlider();
        Screen.fullScreen = true;
        PlayerPrefs.SetInt("WindowSettings", 1);
    }

    #endregion
}
