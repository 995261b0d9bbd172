// Jobs J1-J16 (start and game flow): boot, title, main menu, new game and continue, settings, credits,
// the pause menu, restart, the studio link, the frame-time counter and the level restart.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DigitalRuby.RainMaker;
using UnityStandardAssets.ImageEffects;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Drives the game's scenes through EngineHost and frame stepping, then checks the resulting set of
/// scenes, UI panels, saved data and input bindings as xunit facts and theories. The helpers open
/// either the main menu or a game scene, wait a few frames for start-up code to run, and return
/// that scene's controller. GC reads the static controller slot on every access, so after a reload
/// or destroy it refers to whichever controller holds the slot at that moment. Save state lives in
/// PlayerData.json under the base class's data directory and in PlayerPrefs. Several tests write
/// one of these, reload a scene, and check the value is read back. The panel theories call menu
/// methods by name through reflection, so their InlineData strings must match public method and
/// field names exactly.
/// </summary>
public class GameFlowTests : GameTest
{
    /// <summary>
    /// Tests check whether this file exists to see if a save was written or if a new game deleted
    /// it.
    /// </summary>
    string SaveFile { get { return Path.Combine(dataDir, "PlayerData.json"); } }
    static GameController GC { get { return GameController.gController; } }
    static string Active { get { return SceneManager.GetActiveScene().name; } }
    /// <summary>
    /// A name that matches no open scene gives an invalid Scene, whose isLoaded is false.
    /// </summary>
    static bool Loaded(string scene) { return SceneManager.GetSceneByName(scene).isLoaded; }
    /// <summary>
    /// Null when the event system has nothing selected, as J3 expects after the pointer enters the
    /// menu.
    /// </summary>
    static GameObject Selected { get { return EventSystem.current.currentSelectedGameObject; } }
    /// <summary>
    /// A count of 1 is passed to the base Hold; tests use this for a single key tap such as Escape.
    /// </summary>
    static void Press(KeyCode key) { Hold(1, key); }

    /// <summary>
    /// Two frames let the menu's start-up code run before the lookup; FindObjectOfType returns null
    /// if the scene has no MenuManager.
    /// </summary>
    static MenuManager OpenMenu()
    {
        EngineHost.Open("MainMenu");
        Frames(2);
        return Object.FindObjectOfType<MenuManager>();
    }

    /// <summary>
    /// Three frames leave time for scenes loaded at start-up to arrive, such as Tutorial, which J1
    /// expects beside MasterScene.
    /// </summary>
    static UIController OpenGame(string level = null)
    {
        EngineHost.Open(level ?? "MasterScene");
        Frames(3);
        return Object.FindObjectOfType<UIController>();
    }

    [Fact]
    public void J1_BootLoadsTutorialAndKeepsOneOfEachMustHave()
    {
        OpenGame();
        Assert.Equal("MasterScene", Active);
        Assert.True(Loaded("Tutorial"));
        Assert.Equal("Male Character", GC.male.name);
        Canvas amulet = Object.FindObjectOfType<AnimalEnergyBars>().amuletCanvas;   // looked up, hidden in MasterScene
        Assert.True(!amulet.gameObject.activeSelf && amulet.worldCamera == Camera.main);
        // These must-have types must each exist exactly once; the loop at the end compares against
        // the instances recorded here.
        Type[] kept = { typeof(GameController), typeof(NewInput), typeof(ComplexCamera), typeof(UIController), typeof(InGameCanvas),
            typeof(AnimalEnergyBars), typeof(DoNotDestroyOnLoad), typeof(MustHavesLoad), typeof(MaleDataModel), typeof(FemaleDataModel) };
        // Each type is mapped to its live instance. Later this lets the test check that the same
        // object survived, rather than an equal copy.
        Object[] first = kept.Select(Object.FindObjectOfType).ToArray();
        GameObject male = GC.male, female = GC.female;

        // A single-mode load unloads MasterScene and Tutorial, yet the characters held above must
        // outlive it.
        SceneManager.LoadScene("Level1");   // carries its own MustHavesLoad
        Frames(2);
        Assert.False(Loaded("MasterScene"));
        // A destroyed Unity object converts to false, so this fails if either character was lost
        // in the load.
        Assert.True(male && female);
        EngineHost.RunSeconds(1f);          // the kept characters stand on the new level's ground
        // Precision 1 rounds to one decimal place, so the male's height must be within about 0.05
        // of zero.
        Assert.Equal(0f, male.transform.position.y, 1);
        Assert.True(GC.maleDM.isOnGround && GC.femaleDM.isOnGround);
        // The additive load brings in a duplicate of every must-have. Each duplicate must remove
        // itself, because the loop below demands exactly one instance per type, and that instance
        // must be the first.
        SceneManager.LoadScene("MasterScene", LoadSceneMode.Additive);   // a copy of every must-have
        Frames(2);
        Assert.Equal("Level1", Active);
        // The additive MasterScene must not pull Tutorial in again, and Level1 stays the active
        // scene.
        Assert.False(Loaded("Tutorial"));
        for (int i = 0; i < kept.Length; i++)
            Assert.Same(first[i], Assert.Single(Object.FindObjectsOfType(kept[i])));
    }

    [Fact]
    public void J2_TitleFadesInAndOutThenLoadsMainMenu()
    {
        EngineHost.Open("Title");
        TitleText title = Object.FindObjectOfType<TitleText>();
        // At 1.5 s the text is still fully transparent, so the fade-in has not begun.
        EngineHost.RunSeconds(1.5f);
        Assert.Equal(0f, title.text.color.a);
        EngineHost.RunSeconds(2f);
        // At 3.5 s in, the peak alpha is recorded; both it and the green channel must be above
        // half.
        float shown = title.text.color.a;
        Assert.True(shown > 0.5f && title.text.color.g > 0.5f);
        EngineHost.RunSeconds(3.3f);
        // At 6.8 s in, the alpha must have fallen below half of the recorded peak while the object
        // is still active.
        Assert.True(title.text.color.a < shown / 2f);
        Assert.True(title.gameObject.activeSelf);
        // By 7.2 s the title object is turned off, but the scene only changes to MainMenu about a
        // second later.
        EngineHost.RunSeconds(0.4f);
        Assert.False(title.gameObject.activeSelf);
        Assert.Equal("Title", Active);
        EngineHost.RunSeconds(1f);
        Assert.Equal("MainMenu", Active);
    }

    [Fact]
    public void J2_AnyKeyOnTitleLoadsMainMenu()
    {
        EngineHost.Open("Title");
        // Ten frames let the title start up. A single Space tap then switches to MainMenu without
        // any further frames.
        Frames(10);
        Press(KeyCode.Space);
        Assert.Equal("MainMenu", Active);
    }

    [Fact]
    public void J3_MainMenuPanelsCancelAndSelection()
    {
        MenuManager menu = OpenMenu();
        // New Game is selected when the menu opens, and Continue stays hidden while no save
        // exists.
        Assert.Equal("New Game Button", Selected.name);
        Assert.False(menu.continueButton.activeSelf);
        // Continue appears one frame after a save, without reopening the menu.
        GC.Save();
        Frames(1);
        Assert.True(menu.continueButton.activeSelf);

        menu.OptionsButton();
        Frames(1);
        Assert.False(menu.mainMenuPanel.activeSelf);
        Assert.Equal("Audio Button", Selected.name);
        menu.AudioButton();
        // Escape from Audio steps back only to Options. The menu's AudioSource must be playing
        // after the step back.
        Press(KeyCode.Escape);
        Assert.True(menu.optionsPanel.activeSelf && !menu.audioPanel.activeSelf);
        Assert.True(menu.GetComponent<AudioSource>().isPlaying);
        Press(KeyCode.Escape);
        Assert.True(menu.mainMenuPanel.activeSelf && !menu.optionsPanel.activeSelf);
        Assert.Equal("New Game Button", Selected.name);
        // Escape serves as Cancel here, and in the main menu it must not set the pause flag.
        Assert.False(GC.isPaused);

        // Pointer entry clears the selection, and pointer exit restores New Game.
        menu.OnPointerEnter();
        Assert.Null(Selected);
        menu.OnPointerExit();
        Assert.Equal("New Game Button", Selected.name);
    }

    [Theory]
    [InlineData("OptionsButton,DisplayButton", "optionsPanel")]
    [InlineData("OptionsButton,ControlsButton", "optionsPanel")]
    [InlineData("QuitGame", "mainMenuPanel")]
    [InlineData("LoadLevelOne", "mainMenuPanel")]
    public void J3_CancelStepsBackOnePanel(string buttons, string back)
    {
        MenuManager menu = OpenMenu();
        // A save is written first so that LoadLevelOne shows its confirm panel instead of starting
        // a game, as J4 shows.
        GC.Save();
        Frames(1);
        GameObject[] panels = { menu.mainMenuPanel, menu.optionsPanel, menu.displayPanel, menu.controlsPanel, menu.quitGameConfirmPanel, menu.newGameConfirmPanel };
        // Each comma-separated name is invoked in order with no arguments; for example,
        // "OptionsButton,DisplayButton" opens Options and then Display.
        foreach (string b in buttons.Split(',')) typeof(MenuManager).GetMethod(b).Invoke(menu, null);
        Press(KeyCode.Escape);
        GameObject expected = (GameObject)typeof(MenuManager).GetField(back).GetValue(menu);
        // Exactly one of the six panels may remain active, the one named by back. The scene must
        // still be MainMenu, so Escape on a confirm panel does not act.
        Assert.Equal(new[] { expected }, panels.Where(p => p.activeSelf));
        Assert.Equal("MainMenu", Active);
    }

    [Fact]
    public void J4_NewGameOverASaveAsksFirst()
    {
        MenuManager menu = OpenMenu();
        // Setting a shrine before saving lets the test see that Yes clears earlier progress, not
        // only the file.
        GC.hasShrine1 = true;
        GC.Save();
        Frames(1);
        menu.LoadLevelOne();
        Assert.True(menu.newGameConfirmPanel.activeSelf && !menu.mainMenuPanel.activeSelf);
        // No returns to the main panel and leaves the save file in place.
        menu.NoButton();
        Assert.True(menu.mainMenuPanel.activeSelf && !menu.newGameConfirmPanel.activeSelf);
        Assert.True(File.Exists(SaveFile));

        menu.LoadLevelOne();
        // Yes deletes the file, resets hasSaved and the shrine, and loads Tutorial within two
        // frames.
        menu.YesButton();
        Frames(2);
        Assert.False(File.Exists(SaveFile));
        Assert.False(GC.hasSaved || GC.hasShrine1);
        Assert.Equal("Tutorial", Active);
    }

    [Fact]
    public void J4_NewGameWithoutASaveLoadsTutorialWithTheMustHaves()
    {
        MenuManager menu = OpenMenu();
        // The controller from the menu must be the single one in Tutorial, so MasterScene's copy
        // must not replace it.
        GameController controller = GC;
        menu.LoadLevelOne();
        Frames(3);
        Assert.Equal("Tutorial", Active);
        Assert.True(Loaded("MasterScene"));
        // Two scenes are open: Tutorial, which is active, and MasterScene beside it.
        Assert.Equal(2, SceneManager.sceneCount);
        Assert.Same(controller, Assert.Single(Object.FindObjectsOfType<GameController>()));
        Assert.Single(Object.FindObjectsOfType<NewInput>());
        Assert.Equal(GC.male, Object.FindObjectOfType<MaleDataModel>().gameObject);
        // Starting a new game without a save writes no save.
        Assert.False(File.Exists(SaveFile));
    }

    /// <summary>
    /// Level2 must come back with Level1 loaded beside it, while Tutorial comes back alone; before
    /// names that extra scene, or is null.
    /// </summary>
    [Theory]
    [InlineData("Level2", "Level1")]
    [InlineData("Tutorial", null)]
    public void J5_ContinueLoadsTheSavedLevelCheckpointAndSkills(string level, string before)
    {
        OpenGame(level);
        Vector3 checkPoint = new Vector3(400f, 0f, 0f);
        GC.currentCheckPoint = checkPoint;
        GC.hasShrine1 = GC.hasSlam = true;
        GC.Save();
        // The values are cleared after saving, so anything seen after Continue can only have come
        // from the save.
        GC.currentCheckPoint = Vector3.zero;
        GC.hasShrine1 = GC.hasSlam = false;
        SceneManager.LoadScene("MainMenu");
        Frames(2);

        Object.FindObjectOfType<MenuManager>().LoadSavedLevel();
        Frames(3);
        Assert.Equal(level, Active);
        // One scene is expected for Tutorial and two for Level2 with Level1.
        Assert.Equal(before == null ? 1 : 2, SceneManager.sceneCount);
        Assert.True(before == null || Loaded(before));
        // Precision 0 rounds the distance to a whole number, so each character must stand within
        // about half a unit of the checkpoint.
        Assert.Equal(0f, Vector3.Distance(checkPoint, GC.male.transform.position), 0);   // on the ground there
        Assert.Equal(0f, Vector3.Distance(checkPoint, GC.female.transform.position), 0);
        // Shrine1 and Slam together unlock glide, sprint and slam, but not whisper or clone.
        Assert.True(GC.femaleDM.unlockedGlide && GC.maleDM.unlockedSprint && GC.maleDM.unlockedSlam);
        Assert.False(GC.femaleDM.unlockedWhisper || GC.maleDM.unlockedClone);
        // hasLoaded must be false again once loading has finished.
        Assert.False(GC.hasLoaded);
    }

    [Fact]
    public void J5_SaveOfAnEarlierRunShowsContinueAtStart()
    {
        OpenMenu();
        GC.Save();
        // The controller is destroyed. The MainMenu load must then supply a controller whose
        // hasSaved is read from the file written by the earlier save.
        Object.Destroy(GC.gameObject);   // the game ends
        Frames(1);
        SceneManager.LoadScene("MainMenu");   // and starts again
        Frames(2);
        Assert.True(GC.hasSaved);
        Assert.True(Object.FindObjectOfType<MenuManager>().continueButton.activeSelf);
    }

    [Fact]
    public void J6_SoloCoopSwitchRebindsKeysAndFollowsInPanels()
    {
        MenuManager menu = OpenMenu();
        GameObject solo = null, coop = null;
        // A hint box is built with a visible solo panel and a hidden co-op panel, so that the mode
        // swaps below can be seen toggling both.
        EngineHost.Build(() =>
        {
            PopUpTextBox box = new GameObject("Hint Box").AddComponent<PopUpTextBox>();
            solo = box.soloPanel = Scenes.Obj("Solo Hint", Vector3.zero, box.transform);
            coop = box.coopPanel = Scenes.Obj("Coop Hint", Vector3.zero, box.transform, false);
        });
        EngineHost.Hold(KeyCode.JoystickButton4);   // the pad's left bumper: the male's solo jump
        Frames(2);
        Assert.True(cInput.GetButton("MaleJump"));
        EngineHost.Release(KeyCode.JoystickButton4);

        // After two frames, co-op mode must show in the shared input settings, in PlayerPrefs
        // isCoop 1, in the selected and hidden buttons, and in the controls sprite, which is the
        // third child.
        menu.SwapToCoopMode();
        Frames(2);
        Assert.True(NewInput.newInputSettings.isCoOp);
        Assert.Equal(1, PlayerPrefs.GetInt("isCoop"));
        Assert.Same(menu.coopButton, Selected);
        Assert.False(menu.soloButton.activeSelf);
        Assert.Same(menu.coopControlsImage, menu.controlsPanel.transform.GetChild(2).GetComponent<Image>().sprite);
        Assert.True(coop.activeSelf && !solo.activeSelf);
        EngineHost.Hold(KeyCode.JoystickButton4);
        Frames(1);
        // The bumper is still held but no longer jumps, so the true result after pressing A comes
        // from A's binding alone.
        Assert.False(cInput.GetButton("MaleJump"));
        EngineHost.Hold(KeyCode.Joystick1Button0);   // the first pad's A
        Frames(1);
        Assert.True(cInput.GetButton("MaleJump"));

        // One frame after returning to solo, isCoop is 0, and the hint panels and controls sprite
        // are switched back.
        menu.SwapToSoloMode();
        Frames(1);
        Assert.Equal(0, PlayerPrefs.GetInt("isCoop"));
        Assert.True(solo.activeSelf && !coop.activeSelf);
        Assert.Same(menu.soloControlsImage, menu.controlsPanel.transform.GetChild(2).GetComponent<Image>().sprite);
    }

    [Fact]
    public void J6_CoopChosenInTheMenuHoldsAfterNewGame()
    {
        MenuManager menu = OpenMenu();
        menu.SwapToCoopMode();
        // There is no save, so LoadLevelOne starts Tutorial at once, and the co-op binding must
        // survive that scene change.
        menu.LoadLevelOne();
        Frames(3);
        Assert.Equal("Tutorial", Active);
        EngineHost.Hold(KeyCode.Joystick1Button0);   // the first pad's A: the male's co-op jump
        Frames(1);
        Assert.True(cInput.GetButton("MaleJump"));
    }

    [Fact]
    public void J6_SavedCoopChoiceRulesTheGameAndPauseMenu()
    {
        // The choice is stored before the game opens, so co-op must be read from PlayerPrefs at
        // start-up.
        PlayerPrefs.SetInt("isCoop", 1);
        UIController ui = OpenGame();
        EngineHost.Hold(KeyCode.Joystick2Button0);   // the second pad's A: the female's co-op jump
        Frames(1);
        Assert.True(cInput.GetButton("FemaleJump"));
        EngineHost.Release(KeyCode.Joystick2Button0);
        Press(KeyCode.Escape);
        Assert.True(ui.coopWaterMark.activeSelf && !ui.soloWaterMark.activeSelf && ui.coopButton.activeSelf && !ui.soloButton.activeSelf);
        // The pause menu's controls image is child 0 of its panel, while the main menu's is child
        // 2.
        Assert.Same(ui.coopControlsImage, ui.controlsPanel.transform.GetChild(0).GetComponent<Image>().sprite);
        ui.SwapToSoloMode();
        Frames(1);
        Assert.Equal(0, PlayerPrefs.GetInt("isCoop"));
        Assert.True(ui.soloWaterMark.activeSelf && !ui.coopWaterMark.activeSelf && ui.soloButton.activeSelf);
        Assert.Same(ui.soloControlsImage, ui.controlsPanel.transform.GetChild(0).GetComponent<Image>().sprite);
    }

    [Fact]
    public void J7_WindowModeIsSavedAndKeptInStepByBothMenus()
    {
        UIController ui = OpenGame();
        MenuManager menu = null;
        // A menu canvas is built inside the game scene so that both menus exist together; a switch
        // in one must update the buttons of the other.
        EngineHost.Build(() => menu = Scenes.MenuCanvas());
        menu.SwapToWindowed();
        Frames(1);
        Assert.False(Screen.fullScreen);
        // WindowSettings 0 stands for windowed; J9 expects 1 after a reset to full screen.
        Assert.Equal(0, PlayerPrefs.GetInt("WindowSettings"));
        Assert.True(ui.WindowedButton.activeSelf && !ui.FullScreenButton.activeSelf);
        ui.SwapToFullScreen();
        Frames(1);
        Assert.True(Screen.fullScreen);
        Assert.True(menu.FullScreenButton.activeSelf && !menu.WindowedButton.activeSelf);
    }

    [Fact]
    public void J8_VolumeSlidersSetTheMixerAndReset()
    {
        MenuManager menu = OpenMenu();
        menu.MasterVolumeSlider.value = -10f;
        menu.MusicVolumeSlider.value = -20f;
        menu.SFXVolumeSlider.value = -30f;
        // Setting the slider values alone is not checked; each handler is called to copy its
        // slider into the mixer.
        menu.MasterVol();
        menu.MusicVol();
        menu.SFXVol();
        float v;
        // GetFloat returns false for a parameter that is not exposed, so this also proves that
        // MusicVolume exists.
        Assert.True(GC.MixGroup.audioMixer.GetFloat("MusicVolume", out v));
        Assert.Equal(-20f, v);
        GC.MixGroup.audioMixer.GetFloat("SFXVolume", out v);
        Assert.Equal(-30f, v);
        // A rain loop created with the menu must send its audio through the controller's mixer
        // group.
        Assert.Same(GC.MixGroup, new LoopingAudioSource(menu, Scenes.Clip("Rain", 1f)).AudioSource.outputAudioMixerGroup);

        // Reset returns the mixer parameters and the sliders to 0.
        menu.AudioReset();
        GC.MixGroup.audioMixer.GetFloat("MasterVolume", out v);
        Assert.Equal(0f, v);
        Assert.Equal(0f, menu.SFXVolumeSlider.value);
        GC.MixGroup.audioMixer.GetFloat("MusicVolume", out v);
        Assert.Equal(0f, v);
    }

    [Fact]
    public void J9_BrightnessSliderAndDisplayReset()
    {
        UIController ui = OpenGame();
        ui.SwapToWindowed();
        // The slider value becomes an equal-channel ambient light: 0.4 gives (0.4, 0.4, 0.4) with
        // alpha 1.
        ui.brightnessSlider.value = 0.4f;
        ui.Brightness();
        Assert.Equal(new Color(0.4f, 0.4f, 0.4f), RenderSettings.ambientLight);
        // Display reset restores the slider to 1, white ambient light, and full screen with
        // WindowSettings 1, undoing the windowed switch above.
        ui.DisplayReset();
        Assert.Equal(1f, ui.brightnessSlider.value);
        Assert.Equal(Color.white, RenderSettings.ambientLight);
        Assert.True(Screen.fullScreen);
        Assert.Equal(1, PlayerPrefs.GetInt("WindowSettings"));
    }

    [Fact]
    public void J10_QuitAsksForConfirmation()
    {
        MenuManager menu = OpenMenu();
        menu.QuitGame();
        Assert.True(menu.quitGameConfirmPanel.activeSelf && !menu.mainMenuPanel.activeSelf);
        menu.QuitNoButton();
        Assert.True(menu.mainMenuPanel.activeSelf && !menu.quitGameConfirmPanel.activeSelf);
        // quitRequested is the host's record of a quit call, and No must leave it unset.
        Assert.False(EngineHost.quitRequested);
        menu.QuitGame();
        menu.QuitYesButton();
        Assert.True(EngineHost.quitRequested);
    }

    [Fact]
    public void J11_CreditsFadeInSkipButtonAndBackToMenu()
    {
        // The game is opened first so the must-haves exist; the Credits scene must then hold no
        // ComplexCamera.
        OpenGame();
        SceneManager.LoadScene("MainMenu");
        Frames(2);
        Object.FindObjectOfType<MenuManager>().CreditsButton();
        Frames(2);
        Assert.Equal("Credits", Active);
        Assert.Null(Object.FindObjectOfType<ComplexCamera>());
        CreditsFadeIn credits = Object.FindObjectOfType<CreditsFadeIn>();
        EngineHost.RunSeconds(1f);
        // One second in, the fade panel's alpha lies between 0.4 and 0.6, and by 2.1 s the panel
        // is off.
        Assert.InRange(credits.fadePanel.color.a, 0.4f, 0.6f);
        EngineHost.RunSeconds(1.1f);
        Assert.False(credits.fadePanel.gameObject.activeSelf);

        Assert.False(credits.skipButton.activeSelf);
        Press(KeyCode.Escape);   // no pause here
        // Escape reveals the skip button, and the button hides again within four seconds.
        Assert.True(credits.skipButton.activeSelf);
        Assert.False(GC.isPaused);
        EngineHost.RunSeconds(4f);
        Assert.False(credits.skipButton.activeSelf);
        credits.LoadMainMenu();
        Frames(1);
        Assert.Equal("MainMenu", Active);
    }

    [Fact]
    public void J12_PauseMenuResumeAndExitToMenu()
    {
        UIController ui = OpenGame();
        // Pausing must enable Grayscale on the main camera, show the pause panel and set timeScale
        // to 0.
        Grayscale gray = Camera.main.GetComponent<Grayscale>();
        Press(KeyCode.Escape);
        Assert.True(GC.isPaused && gray.enabled && ui.pauseMenuPanel.activeSelf);
        Press(KeyCode.Escape);   // only Resume unpauses
        Assert.True(GC.isPaused && gray.enabled && ui.pauseMenuPanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // One frame after Resume, the pause, greyscale, panel and clickedResume are all cleared
        // and timeScale is back to 1.
        ui.ResumeGameClicked();
        Frames(1);
        Assert.False(GC.isPaused || gray.enabled || ui.pauseMenuPanel.activeSelf || ui.clickedResume);
        Assert.Equal(1f, Time.timeScale);

        Press(KeyCode.Escape);
        Assert.True(ui.pauseMenuPanel.activeSelf);
        // Leaving for the main menu first asks through exitConfirmPanel.
        ui.MainMenu();
        Assert.True(ui.exitConfirmPanel.activeSelf && !ui.pauseMenuPanel.activeSelf);
        ui.ExitYesButton();
        // Exiting clears the pause, restores timeScale, and removes the characters, camera, energy
        // bars, MustHavesLoad and UIController; only the controller remains.
        Frames(2);
        Assert.Equal("MainMenu", Active);
        Assert.False(GC.isPaused);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Object.FindObjectOfType<Characters>());
        Assert.Null(Object.FindObjectOfType<ComplexCamera>());
        Assert.Null(Object.FindObjectOfType<AnimalEnergyBars>());
        Assert.Null(Object.FindObjectOfType<MustHavesLoad>());
        Assert.Null(Object.FindObjectOfType<UIController>());
        Assert.True(GC);

        Object.FindObjectOfType<MenuManager>().LoadLevelOne();   // a new game brings fresh must-haves
        Frames(3);
        Assert.True(GC.male && GC.male == Object.FindObjectOfType<MaleDataModel>().gameObject);
        Assert.Single(Object.FindObjectsOfType<UIController>());
        Assert.True(Camera.main.GetComponent<ComplexCamera>());
    }

    [Theory]
    [InlineData("OptionsButton", "pauseMenuPanel")]
    [InlineData("OptionsButton,AudioButton", "optionsPanel")]
    [InlineData("OptionsButton,DisplayButton", "optionsPanel")]
    [InlineData("OptionsButton,ControlsButton", "optionsPanel")]
    [InlineData("MainMenu", "pauseMenuPanel")]
    public void J12_PauseMenuCancelStepsBackOnePanel(string buttons, string back)
    {
        UIController ui = OpenGame();
        // After this first Escape, each listed method runs, and a second Escape must step back one
        // panel while the game stays paused.
        Press(KeyCode.Escape);   // the keyboard's Escape is both Pause and Cancel
        GameObject[] panels = { ui.pauseMenuPanel, ui.optionsPanel, ui.audioPanel, ui.displayPanel, ui.controlsPanel, ui.exitConfirmPanel };
        foreach (string b in buttons.Split(',')) typeof(UIController).GetMethod(b).Invoke(ui, null);
        Press(KeyCode.Escape);
        GameObject expected = (GameObject)typeof(UIController).GetField(back).GetValue(ui);
        Assert.Equal(new[] { expected }, panels.Where(p => p.activeSelf));
        Assert.True(GC.isPaused);
        // The step back must also leave the pause menu's AudioSource playing.
        Assert.True(ui.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void J13_RestartFromLastCheckpoint()
    {
        UIController ui = OpenGame();
        Press(KeyCode.Escape);
        // Without a save the restart button is hidden, and calling restart anyway changes neither
        // the pause nor the death flag.
        Assert.False(ui.RestartButton.activeSelf);
        ui.RestartFromLastCheckPoint();   // no save: nothing happens
        Assert.True(GC.isPaused && ui.pauseMenuPanel.activeSelf);
        Assert.False(CharacterDeath.isDead);

        // The checkpoint is saved, and the restart button appears within one frame.
        GC.currentCheckPoint = new Vector3(800f, 105f, 0f);
        GC.Save();
        Frames(1);
        Assert.True(ui.RestartButton.activeSelf);
        // Restart unpauses, turns off greyscale and sets the static isDead flag. Four seconds
        // later the flag is clear and both characters are within 1 unit of x 800.
        ui.RestartFromLastCheckPoint();
        Assert.False(GC.isPaused || ui.pauseMenuPanel.activeSelf || GC.grayScale.enabled);
        Assert.True(CharacterDeath.isDead);
        EngineHost.RunSeconds(4f);
        Assert.False(CharacterDeath.isDead);
        Assert.Equal(800f, GC.male.transform.position.x, 1f);
        Assert.Equal(800f, GC.female.transform.position.x, 1f);
    }

    [Fact]
    public void J14_ButtonOpensTheStudioUrl()
    {
        TalleRex.ButtonOpenURL button = Make<TalleRex.ButtonOpenURL>("Studio Link", Vector3.zero);
        button.OpenUrl();
        // The host records every opened URL, and exactly one, the button's url, must be in that
        // record.
        Assert.Equal(new[] { button.url }, EngineHost.openedURLs);
    }

    [Fact]
    public void J15_FrameTimeCounterOnScreen()
    {
        Make<FPSDisplay>("FPS", Vector3.zero);
        // After 120 frames, the last label must hold one decimal of milliseconds starting with 16
        // and a whole frame rate from 60 to 69.
        Frames(120);
        Assert.Matches(@"^16\.\d ms \(6\d fps\)$", GUI.lastLabel);
    }

    [Fact]
    public void J16_RestartLevelAndFire1Latch()
    {
        OpenGame("Level1");
        Scene level = SceneManager.GetActiveScene();
        // The manager is created inside Level1; Assert.False(manager) below checks that the reload
        // destroyed it.
        GameManager manager = Make<GameManager>("Game Manager", Vector3.zero);
        // the latch is private and nothing reads it
        System.Reflection.FieldInfo latch = typeof(GameManager).GetField("m_isAxisInUse", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        // Holding Left Control for two frames sets the private latch, and one frame after release
        // it is clear.
        EngineHost.Hold(KeyCode.LeftControl);
        Frames(2);
        Assert.True((bool)latch.GetValue(manager));
        EngineHost.Release(KeyCode.LeftControl);
        Frames(1);
        Assert.False((bool)latch.GetValue(manager));
        // RestartLevel reloads Level1 as a new scene, so the Scene value differs even though the
        // name matches.
        manager.RestartLevel();
        Frames(1);
        Assert.Equal("Level1", Active);
        Assert.NotEqual(level, SceneManager.GetActiveScene());
        Assert.False(manager);
        // After the reload the kept characters must settle at height zero on the new ground,
        // within one decimal place.
        EngineHost.RunSeconds(1f);          // the kept characters stand on the reloaded ground
        Assert.Equal(0f, GC.male.transform.position.y, 1);
        Assert.True(GC.maleDM.isOnGround && GC.femaleDM.isOnGround);
    }
}
