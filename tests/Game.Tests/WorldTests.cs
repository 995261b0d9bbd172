// World jobs J35-J54: the puzzle pieces laid out around the characters of MasterScene in the Tutorial,
// worked by keys held as the players hold them.
using System;
using System.Linq;
using DarkTonic.MasterAudio;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Every test opens the Tutorial through Play, adds pieces with Put and its wrappers, moves the
/// characters only by held keys and engine steps, and then reads state back from components.
/// Positions follow from about 8 units a walking frame, and Hold adds one release frame: Hold(40,
/// MaleRight) moves him about 41 × 8 = 328, to near x 328.
/// </summary>
public class WorldTests : GameTest
{
    // the male stands at x 0, the female at -200, both on the ground (y 0); walking covers ~8 a frame
    const KeyCode MaleLeft = KeyCode.S, MaleRight = KeyCode.F, MaleInteract = KeyCode.A;
    /// <summary>
    /// These are the per-character walk and interact keys. The tests also use W as his jump key, E
    /// held with his interact, and O for her gun.
    /// </summary>
    const KeyCode FemaleLeft = KeyCode.J, FemaleRight = KeyCode.L, FemaleInteract = KeyCode.Semicolon;

    /// <summary>
    /// The controller is read on each access rather than cached, because the base constructor nulls
    /// every writable static before each test, so a reference from an earlier test is not reused.
    /// </summary>
    static GameController GC { get { return GameController.gController; } }
    /// <summary>
    /// Both characters are reached through the controller, so these accessors are only meaningful
    /// after Play.
    /// </summary>
    static MaleDataModel Male { get { return GC.maleDM; } }
    static FemaleDataModel Female { get { return GC.femaleDM; } }

    /// <summary>
    /// Runs three frames after opening the scene so its objects have woken and started before a
    /// test finds them with FindObjectOfType or reads their positions.
    /// </summary>
    static void Play()
    {
        EngineHost.Open("Tutorial");
        Frames(3);
    }

    /// <summary>An object laid out in the level: a box collider (a trigger unless solid) and what setup adds.</summary>
    static GameObject Put(string name, float x, float y, float w, float h, Action<GameObject> setup = null, bool solid = false)
    {
        GameObject g = null;
        // Setup runs inside Build, so any field it sets is in place before the object wakes, as a
        // scene's serialized values would be.
        EngineHost.Build(() =>
        {
            g = Scenes.Obj(name, new Vector3(x, y, 0f));
            // A width of zero adds no collider, which gives bare markers such as targets, spawn
            // points and spots. Otherwise the w × h box is centred on (x, y), so Put(..., 300,
            // 105, 100, 200) spans x 250 to 350 and y 5 to 205.
            if (w > 0) Scenes.Add<BoxCollider2D>(g, c => { c.isTrigger = !solid; c.size = new Vector2(w, h); });
            setup?.Invoke(g);
        });
        return g;
    }

    static T Put<T>(float x, float y, float w, float h, Action<GameObject, T> setup = null) where T : Component
    {
        T t = null;
        // The object takes the component type's name. The component is added after the collider,
        // and setup receives both.
        Put(typeof(T).Name, x, y, w, h, g => { t = g.AddComponent<T>(); setup?.Invoke(g, t); });
        return t;
    }

    /// <summary>A 100 x 100 physics crate (gravity scale 100, as the game puts it back).</summary>
    static Rigidbody2D Crate(float x, float y, string tag = "Grab")
    {
        Rigidbody2D b = null;
        // The crate is solid and 100 tall, so a crate centred at y 50 rests on the ground at y 0.
        // The tag lets a test pick Grab or Drag behaviour for the same body.
        Put("Crate", x, y, 100, 100, g => { g.tag = tag; b = Scenes.Add<Rigidbody2D>(g, r => r.gravityScale = 100f); }, true);
        return b;
    }

    static LeverTriggerGen2 Gen2Lever(float x)
    {
        // The 100 × 200 trigger centred at y 100 spans x − 50 to x + 50 and y 0 to 200.
        // Gen2Lever(-200) therefore surrounds the female's start, and Gen2Lever(0) surrounds the
        // male's.
        return Put<LeverTriggerGen2>(x, 100, 100, 200, (g, l) => { g.AddComponent<Animator>(); g.AddComponent<InputCheck>(); });
    }

    static Animator Anim(Component c) { return c.GetComponent<Animator>(); }
    /// <summary>
    /// Checks layer 0 of the object's own Animator only.
    /// </summary>
    static bool InState(Component c, string state) { return Anim(c).GetCurrentAnimatorStateInfo(0).IsName(state); }
    static float X(Component c) { return c.transform.position.x; }
    static float Y(Component c) { return c.transform.position.y; }
    /// <summary>
    /// One static flag covers both characters, so it reads true when either has died.
    /// </summary>
    static bool Dead { get { return CharacterDeath.isDead; } }

    #region J35 Levers

    [Fact]
    public void J35_LeverFlipsOnTheInteractOfWhoStandsAtIt()
    {
        Play();
        LeverTrigger lever = Object.FindObjectOfType<LeverTrigger>();
        Hold(40, MaleRight);                 // to the Tutorial's lever at x 350
        Hold(10, MaleInteract);              // held: one flip only
        // One press from the start sets it down; the second, separate press below brings it back
        // up, with the animator bool and state agreeing with isUp.
        Assert.False(lever.isUp);
        Assert.True(InState(lever, "LeverDown"));
        Hold(1, FemaleInteract);             // she is far away
        Assert.False(lever.isUp);
        Hold(1, MaleInteract);
        Assert.True(lever.isUp && Anim(lever).GetBool("LeverUp") && InState(lever, "LeverUp"));
    }

    [Fact]
    public void J35_Gen2LeverPullsFirstThenSecondOnlyForWhoIsInside()
    {
        Play();
        LeverTriggerGen2 lever = Gen2Lever(-200);
        // Two frames let the lever's trigger register who is inside before any press is made.
        Frames(2);
        Hold(1, MaleInteract);               // the male is not at it
        Assert.True(lever.isUp);
        Hold(1, FemaleInteract);
        // The first pull sets FirstPull, and the next pull swaps it for SecondPull as isUp
        // returns, so the pulls alternate.
        Assert.True(!lever.isUp && Anim(lever).GetBool("FirstPull") && !Anim(lever).GetBool("SecondPull"));
        Hold(1, FemaleInteract);
        Assert.True(lever.isUp && !Anim(lever).GetBool("FirstPull") && Anim(lever).GetBool("SecondPull"));
        // 31 × 8 = 248 takes her to about x 48, past the lever's right edge at −150.
        Hold(30, FemaleRight);               // she walks away: her press no longer counts
        Hold(1, FemaleInteract);
        Assert.True(lever.isUp);
    }

    #endregion

    #region J36 Plates and doors

    [Fact]
    public void J36_PlateOpensTheDoorWhileStoodOn()
    {
        Play();
        SwitchContactPlate plate = Object.FindObjectOfType<SwitchContactPlate>();
        Animator door = Anim(Object.FindObjectOfType<BlueDoor>());
        Assert.False(door.GetBool("IsOpen"));
        // 37 × 8 ≈ 296 takes her from −200 to about −496.
        Hold(36, FemaleLeft);                // onto the plate at x -500
        Assert.True(plate.isDepressed && door.GetBool("IsOpen"));
        // The same count to the right brings her back near −200.
        Hold(36, FemaleRight);               // and off again: the door closes
        Assert.False(plate.isDepressed || door.GetBool("IsOpen"));
    }

    [Fact]
    public void J36_PlateHeldUntilLastBodyLeaves_GreenDoorFollowsLeverOrPlate()
    {
        Play();
        SwitchContactPlate plate = Object.FindObjectOfType<SwitchContactPlate>();
        LeverTriggerGen2 lever = Gen2Lever(-200);
        // The door stands far left at −1000, away from both characters. Its lever and plate lists
        // are set by field name before it wakes.
        GreenDoor green = Put<GreenDoor>(-1000, 150, 50, 300, (g, d) =>
        {
            g.AddComponent<Animator>();
            Scenes.SetField(d, "ConnectedLevers", new[] { lever.gameObject });
            Scenes.SetField(d, "ConnectedSwitches", new[] { plate.gameObject });
        });
        // A 100-tall crate centred at y 60 has its bottom at 10, so it lands on the plate and
        // holds it from the first frames.
        Rigidbody2D crate = Crate(-500, 60);
        Frames(2);
        Assert.True(plate.isDepressed && Anim(green).GetBool("IsOpen"));
        Hold(36, FemaleLeft);                // she steps on beside the crate
        // The crate is lifted away rather than destroyed, so only her presence can keep the plate
        // down.
        crate.transform.position = new Vector3(-500, 1000, 0);
        Frames(2);
        Assert.True(plate.isDepressed);      // she still holds it
        // She ends back near −200, inside the Gen2 lever's trigger, which is why her next interact
        // counts.
        Hold(36, FemaleRight);
        Assert.False(plate.isDepressed || Anim(green).GetBool("IsOpen"));
        Hold(1, FemaleInteract);             // the lever alone opens it
        Assert.True(Anim(green).GetBool("IsOpen"));
        // The second pull clears FirstPull, and the door shuts again with the plate empty, so the
        // door follows the lever's pulled state.
        Hold(1, FemaleInteract);
        Assert.False(Anim(green).GetBool("IsOpen"));
    }

    #endregion

    #region J37 Door runes

    [Fact]
    public void J37_RuneDoorOpensForItsCharacterAlone()
    {
        Play();
        SpriteRenderer maleRune = null;
        // A width of 0 leaves the doors without colliders. Each rune is a child object with its
        // own SpriteRenderer, and the male's renderer is kept for the colour check.
        GreenDoor maleDoor = Put<GreenDoor>(250, 150, 0, 0, (g, d) =>
        {
            g.AddComponent<Animator>();
            GameObject rune = Scenes.Obj("Rune", Vector3.zero, g.transform);
            maleRune = rune.AddComponent<SpriteRenderer>();
            rune.AddComponent<MaleDoorRune>();
        });
        GreenDoor femaleDoor = Put<GreenDoor>(-450, 150, 0, 0, (g, d) =>
        {
            g.AddComponent<Animator>();
            GameObject rune = Scenes.Obj("Rune", Vector3.zero, g.transform);
            rune.AddComponent<SpriteRenderer>();
            rune.AddComponent<FemaleDoorRune>();
        });
        // With the characters 200 apart at the start, both doors are expected open. The rune flags
        // are statics, which the base constructor clears between tests.
        Frames(2);
        Assert.True(Anim(maleDoor).GetBool("IsOpen") && MaleDoorRune.doorIsOpen);
        Assert.True(Anim(femaleDoor).GetBool("IsOpen") && FemaleDoorRune.doorIsOpen);
        // 26 × 8 = 208 brings her from −200 to about x 8, beside him.
        Hold(25, FemaleRight);               // she joins him: his door shuts, and she left hers
        Assert.False(Anim(maleDoor).GetBool("IsOpen") || MaleDoorRune.doorIsOpen);
        Assert.True(InState(maleDoor, "Door Closed") && maleRune.color == Color.blue);
        Assert.False(Anim(femaleDoor).GetBool("IsOpen") || FemaleDoorRune.doorIsOpen);
    }

    #endregion

    #region J38 Moving platforms

    static MovingPlatform Platform(float x, float y, Action<MovingPlatform> setup)
    {
        // This is a 300 × 40 trigger. The two sprites carry names so an assertion can tell by name
        // which one the platform shows.
        return Put<MovingPlatform>(x, y, 300, 40, (g, p) =>
        {
            p.platformSprite = g.AddComponent<SpriteRenderer>();
            p.greenSprite = new Sprite { name = "Green" };
            p.redSprite = new Sprite { name = "Red" };
            setup(p);
        });
    }

    [Fact]
    public void J38_PlatformRunsWhileItsPlateIsHeld()
    {
        Play();
        // Placed far right, away from both characters, and wired to the Tutorial's plate at −500.
        MovingPlatform p = Platform(1500, 400, m =>
        {
            m.togglePlatform = m.isHorizontal = true;
            m.movementSpeed = 200;
            m.ConnectedSwitch = Object.FindObjectOfType<SwitchContactPlate>();
        });
        // While the plate is up, 30 frames leave it in place with the red sprite.
        Frames(30);
        Assert.Equal(1500f, X(p));
        Assert.Equal("Red", p.platformSprite.sprite.name);
        Hold(36, FemaleLeft);                // onto the plate
        // Within 30 frames at speed 200 it is expected to have moved more than 50 to the right and
        // show green.
        Frames(30);
        Assert.True(X(p) > 1550f);
        Assert.Equal("Green", p.platformSprite.sprite.name);
        Hold(36, FemaleRight);
        // Once she steps off, it stops where it is and does not return to 1500.
        float x = X(p);
        Frames(30);
        Assert.Equal(x, X(p));
        Assert.Equal("Red", p.platformSprite.sprite.name);
    }

    [Fact]
    public void J38_PlatformPausesAtEachEnd_PlayerDetectionStartsItForBoth()
    {
        Play();
        // 100 distance at speed 200 gives 100 / 200 = 0.5 s to the top, at 400 + 100 = 500.
        MovingPlatform lift = Platform(2000, 400, m => { m.isVertical = true; m.movementSpeed = 200; m.verticalDistance = 100; });
        MovingPlatform slow = Platform(2500, 400, m => { m.isVertical = true; m.verticalDistance = 10; });   // default speed: under 1 a step
        // 0.6 s reaches the top with a little margin; the next 1.2 s ends at 1.8 s, still within
        // the pause.
        EngineHost.RunSeconds(0.6f);
        Assert.Equal(500f, Y(lift), 1);      // at the top after 0.5 s ...
        EngineHost.RunSeconds(1.2f);
        Assert.Equal(500f, Y(lift), 1);      // ... and idle there for 1.5 s
        Assert.True(lift.didTravelUp);
        EngineHost.RunSeconds(0.6f);
        // At 2.4 s it has left the top and is heading down.
        Assert.True(Y(lift) < 480f);
        Assert.True(Y(slow) < 405f);        // it too paused once at the top

        // The platform spans x −250 to 50.
        MovingPlatform ride = Platform(-100, 400, m => { m.togglePlatform = m.isHorizontal = true; m.movementSpeed = 200; });
        // The 100 × 100 detection box covers x −200 to −100 and is made a child of the platform so
        // it moves with it.
        Put("Detection", -150, 105, 100, 100, g => g.AddComponent<PlayerDetection>()).transform.SetParent(ride.transform);
        Frames(30);
        Assert.Equal(-100f, X(ride));        // only she stands in it
        // 16 × 8 = 128 takes her to about −328, outside the box, and 13 × 8 = 104 takes him to
        // about −104, inside.
        Hold(15, FemaleLeft);                // she leaves, he comes in alone
        Hold(12, MaleLeft);
        Frames(30);
        Assert.Equal(-100f, X(ride));
        // She returns to about −200, so both are in the box at once.
        Hold(15, FemaleRight);               // she joins him: it runs on its own from then on
        Frames(30);
        // togglePlatform is cleared, so the platform keeps running from then on without the
        // detection.
        Assert.True(X(ride) > -50f && !ride.togglePlatform);
    }

    [Fact]
    public void J38_BoxHopperOpensDoorsPullByPullThenThrowsBoxes()
    {
        Play();
        // The hopper lever surrounds her and the throw lever surrounds him, so each character
        // works one lever.
        LeverTriggerGen2 hopperLever = Gen2Lever(-200), throwLever = Gen2Lever(0);
        GreenDoor[] doors = { Put<GreenDoor>(600, 150, 50, 300, (g, d) => g.AddComponent<Animator>()),
                              Put<GreenDoor>(700, 150, 50, 300, (g, d) => g.AddComponent<Animator>()) };
        // Size 0, so the hopper has no collider of its own and acts only through its lever and
        // doors.
        BoxHopper hopper = Put<BoxHopper>(0, 0, 0, 0, (g, h) => { h.lever = hopperLever; h.doors = doors; });
        // The box prefab carries its own body, collider and Grab tag, and each thrown copy is
        // found later by its KillAnimalWithBox component.
        GameObject box = Scenes.Prefab("Throw Box", g =>
        {
            g.tag = "Grab";
            g.AddComponent<Rigidbody2D>();
            Scenes.Add<BoxCollider2D>(g, c => c.size = new Vector2(100, 100));
        });
        GameObject[] spawners = { Put("Spawner", 1000, 600, 0, 0), Put("Spawner", 1200, 600, 0, 0) };
        Put<ThrowBoxCreator>(0, 0, 0, 0, (g, t) =>
        {
            t.throwBox = box; t.ConnectedLever = throwLever; t.ConnectedDoors = doors; t.bHopper = hopper; t.boxSpawners = spawners;
        });
        Frames(2);
        Hold(1, FemaleInteract);
        // After the first pull the count is 1 and only the first door is open. The lever is
        // expected back up, ready for the next pull.
        Assert.True(hopper.pullIndex == 1 && hopperLever.isUp && Anim(doors[0]).GetBool("IsOpen") && !Anim(doors[1]).GetBool("IsOpen"));
        // Three more pulls bring the count to 4 and open the second door.
        for (int i = 0; i < 3; i++) Hold(1, FemaleInteract);
        Assert.True(hopper.pullIndex == 4 && Anim(doors[1]).GetBool("IsOpen"));
        // His pull on the throw lever at 0 produces one box at each spawner's x.
        Hold(1, MaleInteract);
        KillAnimalWithBox[] thrown = Object.FindObjectsOfType<KillAnimalWithBox>();
        Assert.Equal(new[] { 1000f, 1200f }, thrown.Select(X).OrderBy(x => x));
        // Throwing also resets the count and shuts both doors.
        Assert.True(hopper.pullIndex == 0 && doors.All(d => !Anim(d).GetBool("IsOpen") && InState(d, "Door Closed")));

        // a thrown box kills an animal it hits fast, not one it touches slowly
        GameObject slowHit = Put("Koala", 1200, 450, 100, 100, g => g.tag = "Animal", true);
        // Each koala is solid, tagged Animal, and placed 150 below one of the boxes at y 600.
        GameObject fastHit = Put("Koala", 1000, 450, 100, 100, g => g.tag = "Animal", true);
        // The two boxes get the same path at −500 and −200, so only their speed decides which
        // koala goes.
        thrown.First(t => X(t) == 1000f).GetComponent<Rigidbody2D>().velocity = new Vector2(0, -500);
        thrown.First(t => X(t) == 1200f).GetComponent<Rigidbody2D>().velocity = new Vector2(0, -200);
        Frames(30);
        Assert.True(fastHit == null && slowHit != null);
    }

    [Fact]
    public void J38_HopperPlatformCarriesWhatLandsOnItUntilStopped()
    {
        Play();
        LeverTrigger lever = Object.FindObjectOfType<LeverTrigger>();
        // The far target at 5000 lets nothing but the stop end p's run.
        Transform end = Put("End", 5000, 300, 0, 0).transform;
        // p is tagged Finish and has a kinematic body, so it moves by script and carries what it
        // parents.
        MoveBoxHopperPlatforms p = Put<MoveBoxHopperPlatforms>(1000, 300, 200, 40, (g, m) =>
        {
            g.tag = "Finish";
            Scenes.Add<Rigidbody2D>(g, b => b.isKinematic = true);
            m.target = end; m.ConnectedLever = lever;
        });
        // Made solid after Put so the crate can stand on it rather than fall through.
        p.GetComponent<BoxCollider2D>().isTrigger = false;
        // The stop is 50 wide at 1400, so its left edge is at 1375. p's right edge, 100 from its
        // centre, meets it when p is at 1275, the low end of the expected range.
        Put<StopBoxHopper>(1400, 300, 50, 50, (g, s) => s.ConnectedLever = lever);
        Transform near = Put("Near", 1100, 600, 0, 0).transform;
        // q has no collider, and its target lies 100 to the right.
        MoveBoxHopperPlatforms q = Put<MoveBoxHopperPlatforms>(1000, 600, 0, 0, (g, m) => { m.target = near; m.ConnectedLever = lever; });
        // Centred at 370 with half-height 50, the crate's bottom is at 320, the top of p (300 +
        // 20).
        Rigidbody2D crate = Crate(1000, 370);   // standing on it
        Frames(2);
        // Landing on p parents the crate to it, which is how it travels along.
        Assert.Same(p.transform, crate.transform.parent);
        // 41 × 8 ≈ 328 brings him to the Tutorial's lever at 350.
        Hold(40, MaleRight);
        Hold(1, MaleInteract);               // pulled: it runs right until the stop turns the lever back
        EngineHost.RunSeconds(2f);
        Assert.True(lever.isUp);
        Assert.InRange(X(p), 1275f, 1300f);
        // Being parented, the crate keeps pace with p.
        Assert.Equal(X(p), X(crate), 1);
        Assert.InRange(X(q), 1100f, 1106f);  // the other one stopped at its target
    }

    [Fact]
    public void J38_PuzzlesGoBackWhenTheCharactersRespawn()
    {
        Play();
        MovingPlatform p = Platform(2000, 400, m => { m.isHorizontal = true; m.movementSpeed = 100; });
        // Surrounds her, so her press is the first pull.
        LeverTriggerGen2 lever = Gen2Lever(-200);
        BoxHopper hopper = Put<BoxHopper>(0, 0, 0, 0, (g, h) => { h.lever = lever; h.doors = new GreenDoor[0]; });
        Hold(1, FemaleInteract);
        EngineHost.RunSeconds(1f);
        // At speed 100 for 1 s, the platform has passed 2090.
        Assert.True(hopper.pullIndex == 1 && X(p) > 2090f);
        ObjectDestroyer hazard = Put<ObjectDestroyer>(0, 105, 100, 200);    // something deadly falls on him
        Frames(2);
        // The hazard is removed two frames later, once the death has registered.
        Object.Destroy(hazard.gameObject);
        Assert.True(Dead);
        EngineHost.RunSeconds(1.1f);         // the dim; then everyone goes back to the checkpoint
        // After the respawn the platform is back short of 2090 and the hopper count is reset.
        Assert.True(X(p) < 2090f);
        Assert.Equal(0, hopper.pullIndex);
    }

    #endregion

    #region J39 Fans

    static Fan MakeFan(float x, float y, Action<Fan> setup)
    {
        // A 400 × 600 trigger with a named Leaves particle child, whose play state the tests read.
        return Put<Fan>(x, y, 400, 600, (g, f) =>
        {
            f.spriteRend = g.AddComponent<SpriteRenderer>();
            Scenes.Obj("Leaves", Vector3.zero, g.transform).AddComponent<ParticleSystem>();
            setup(f);
        });
    }

    [Fact]
    public void J39_FanBlowsBodiesAndCharactersInItsStream()
    {
        Play();
        // Centred at (200, 300), the stream covers x 0 to 400 and y 0 to 600, which includes him
        // at 0 and the crate at 100.
        Fan fan = MakeFan(200, 300, f => { f.isBlowingUp = true; f.fanForce = 3000; });   // strong enough to lift a crate
        Rigidbody2D crate = Crate(100, 300);
        Frames(10);
        Assert.True(crate.velocity.y > 0 && crate.velocity.x == 0);
        // In the stream a body gets mass 2 and drag 2. After it leaves, mass 10, drag 0 and
        // gravity 100 are expected, matching how Crate made it.
        Assert.True(crate.mass == 2 && crate.drag == 2);
        Assert.True(Male.characterInFan && fan.GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.Equal(Color.green, fan.spriteRend.color);
        crate.transform.position = new Vector3(3000, 300, 0);
        Frames(2);
        Assert.True(crate.mass == 10 && crate.drag == 0 && crate.gravityScale == 100);
        // 41 × 8 ≈ 328 takes him to about −328, out of the stream.
        Hold(40, MaleLeft);
        Assert.False(Male.characterInFan);
    }

    [Fact]
    public void J39_CharacterWalkingOutOfASideFanStaysOnTheGround()
    {
        Play();
        MakeFan(-300, 300, f => f.isBlowingRight = true);   // round the female: no gravity in it
        Frames(10);
        Assert.True(Female.characterInFan && Female.body2D.gravityScale == 0);
        // 61 × 8 ≈ 488 takes her to about −688, past the fan's left edge at −500. The extra 30
        // frames let her settle.
        Hold(60, FemaleLeft);
        Frames(30);
        Assert.True(!Female.characterInFan && Female.body2D.gravityScale == 100);
        Assert.Equal(0f, Y(Female), 1);
        Assert.True(Female.isOnGround);
    }

    [Fact]
    public void J39_SwitchedFanBlowsOnlyWhileItsLeverIsDown()
    {
        Play();
        LeverTriggerGen2 lever = Gen2Lever(-200);
        // The stream covers x 800 to 1200. ConnectedLever is set by field name to the lever's game
        // object, and the lever surrounds her.
        Fan fan = MakeFan(1000, 300, f => { f.isBlowingRight = true; f.toggleFan = true; Scenes.SetField(f, "ConnectedLever", lever.gameObject); });
        // The Drag tag gives a heavier body, mass 30. Centred at y 50, it sits on the ground
        // inside the stream.
        Rigidbody2D crate = Crate(1000, 50, "Drag");   // on the ground in its stream
        Frames(10);
        Assert.Equal(Vector2.zero, crate.velocity);
        Assert.True(crate.mass == 30 && crate.gravityScale == 100);
        Assert.Equal(Color.red, fan.spriteRend.color);
        // Her pull switches the fan on: the crate loses gravity, is pushed right, and the sprite
        // turns green.
        Hold(1, FemaleInteract);
        Frames(5);
        Assert.True(crate.velocity.x > 0 && crate.gravityScale == 0);
        Assert.Equal(Color.green, fan.spriteRend.color);
        Hold(1, FemaleInteract);             // off again: its gravity back, the crate stays on the ground
        Frames(40);
        Assert.Equal(100f, crate.gravityScale);
        Assert.Equal(50f, Y(crate), 1);
        Assert.False(fan.GetComponentInChildren<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void J39_FanGroupTurnsWhileLeverUpAndCyclesDirection()
    {
        Play();
        LeverTrigger lever = Object.FindObjectOfType<LeverTrigger>();
        // The centre is 300 below the fan, which is the radius it turns on.
        Transform center = Put("Center", 2000, 500, 0, 0).transform;
        Fan fan = MakeFan(2000, 800, f =>
        {
            f.isBlowingUp = true;
            Scenes.Add<FanGroupRotation>(f.gameObject, r => { r.isFirstFan = true; r.lever = lever; r.centerPiece = center; });
        });
        // A 3D BoxCollider with no 2D collider of its own. Its controller points at the fan's 2D
        // box, and its y size is expected to match the fan's 600.
        BoxCollider wind = Put<BoxCollider>(0, 0, 0, 0, (g, b) => Scenes.Add<FanColliderController>(g, c => c.mainCollider = fan.GetComponent<BoxCollider2D>()));
        EngineHost.RunSeconds(5.1f);
        Assert.True(fan.isBlowingUp && fan.isBlowingRight && !fan.isBlowingDown && !fan.isBlowingLeft);
        Rigidbody2D crate = Crate(X(fan), Y(fan));
        Frames(5);
        Assert.True(crate.velocity.x > 0);   // blown up and right now
        // A 51° turn about a point 300 below gives x ≈ 2000 − 300 × sin 51° ≈ 2000 − 233 = 1767.
        Assert.InRange(X(fan), 1700f, 1800f);     // turned 51 degrees about the center
        Assert.Equal(600f, wind.size.y);
        // He walks to the Tutorial lever at 350 and pulls it.
        Hold(40, MaleRight);
        Hold(1, MaleInteract);               // lever down: the group stops turning
        float x = X(fan);
        Frames(30);
        Assert.Equal(x, X(fan));
    }

    #endregion

    #region J40 Portals

    static Portal MakePortal(float x, float y, float w, Action<Portal> setup = null)
    {
        // The portal is 200 tall and w wide, with a SpriteRenderer whose colour is checked.
        return Put<Portal>(x, y, w, 200, (g, p) => { g.AddComponent<SpriteRenderer>(); setup?.Invoke(p); });
    }

    [Fact]
    public void J40_PairPortalSendsBothCharactersOnlyTogether()
    {
        Play();
        Portal far = MakePortal(3000, 100, 100);
        // Spanning x −50 to 50, it covers him at 0.
        Portal near = MakePortal(0, 100, 100, p => { p.targetPortal = far.transform; p.yAdjust = 50; });
        // Set after the near portal is built, so that each portal targets the other.
        far.targetPortal = near.transform;
        Frames(10);
        Assert.Equal(0f, X(Male));           // he waits for her
        // 21 × 8 = 168 takes her to about −32, into the near portal.
        Hold(20, FemaleRight);               // she joins him and goes on walking there
        Assert.Equal(3000f, X(Male));
        Assert.InRange(Y(Male), 100f, 150f); // 50 above the far portal, falling since
        Assert.InRange(Y(Female), 100f, 150f);
        Assert.InRange(X(Female), 3000f, 3050f);
        // Assert.All runs its lambda once per element of the 60 zeroed ints, so this steps 60
        // single frames and checks him after each.
        Assert.All(new int[60], i => { Frames(1); Assert.Equal(3000f, X(Male)); });   // the far one does not send them back
    }

    [Fact]
    public void J40_SinglePortalAndTeleporters()
    {
        Play();
        Transform target = MakePortal(3000, 100, 100).transform;
        // The single portal spans x 150 to 250.
        Portal single = MakePortal(200, 100, 100, p => { p.isSingleCharacterPortal = true; p.targetPortal = target; });
        Transform elevator = Put("Elevator", -100, 300, 0, 0).transform;
        // This teleporter spans x −550 to −450.
        Put<TeleportBackToElevator>(-500, 100, 100, 200, (g, t) => t.target = elevator);
        Transform[] spots = { Put("Spot", 4000, 100, 0, 0).transform, Put("Spot", 4200, 100, 0, 0).transform };
        // A 100 × 100 box at 1000 with two destination spots.
        Put<TeleportBox>(1000, 100, 100, 100, (g, t) => t.posToGoTo = spots);
        Frames(2);
        // 31 × 8 = 248 takes her to about −448, at the teleporter's right edge.
        Hold(30, FemaleLeft);                // the elevator's edge sends her back up
        Assert.True(Y(Female) > 200f && X(Female) > -150f);
        Assert.Equal(Color.magenta, single.GetComponent<SpriteRenderer>().color);
        // 26 × 8 = 208 puts him inside 150 to 250, while she stays left of 0.
        Hold(25, MaleRight);                 // the single portal takes him alone
        Assert.True(X(Male) >= 3000f && X(Female) < 0f);

        // a starts inside the teleport box; b waits at 700 until it is moved in.
        Rigidbody2D a = Crate(1000, 100), b = Crate(700, 100);
        Frames(2);
        // A sent box is expected kinematic, untagged and unrotated at the first spot.
        Assert.True(a.transform.position == spots[0].position && a.isKinematic && a.tag == "Untagged" && a.transform.rotation == Quaternion.identity);
        // A second collider, at index 1, of 151 × 129 is expected on the sent box.
        Assert.Equal(new Vector2(151, 129), a.GetComponents<BoxCollider2D>()[1].size);
        // b is moved in next and goes to the second spot, so boxes take the listed spots in turn.
        b.transform.position = new Vector3(1000, 100, 0);
        Frames(2);
        Assert.True(b.transform.position == spots[1].position);
    }

    #endregion

    #region J41 Elevator guns

    static ElevatorGun Gun(string name, float x)
    {
        // With gravity scale 0, the shot's velocity stays as the gun sets it until it is removed.
        GameObject shot = Scenes.Prefab("Shot", g => g.AddComponent<Rigidbody2D>().gravityScale = 0f);   // flies straight
        ElevatorGun gun = null;
        // The 200 × 1000 trigger spans x ± 100 around the gun and reaches from about −395 to 605
        // in y.
        Put(name, x, 105, 200, 1000, g =>
        {
            Scenes.Obj("Barrel", Vector3.zero, g.transform);
            // The spawn point sits 100 to the left of the gun's centre.
            GameObject spawn = Scenes.Obj("Spawn", new Vector3(-100, 0, 0), g.transform);
            gun = Scenes.Add<ElevatorGun>(g, e => { e.projectile = shot; e.spawnPoint = spawn; });
        });
        return gun;
    }

    [Fact]
    public void J41_ElevatorGunIsMannedByJumpAndFiresOnInteract()
    {
        Play();
        // Unlocked first so the test can see that manning the gun clears it.
        Male.UnlockClone();
        ElevatorGun gun = Gun("Left Gun", 0);
        Frames(2);
        Hold(1, KeyCode.W);                  // his jump key mans it
        Assert.True(gun.maleGunManned && Male.isStuned && !Male.unlockedClone);
        EngineHost.Hold(KeyCode.E);          // aim up, then fire, holding the trigger
        Hold(10, MaleInteract);
        EngineHost.Release(KeyCode.E);
        GameObject shot = GameObject.Find("Shot(Clone)");
        // Equal parts −1500 and 1500 fire up and to the left at 45°.
        Assert.Equal(new Vector2(-1500, 1500), shot.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(1, gun.gun1FireCount);
        // Child 0, the barrel, turns to 315°, which agrees with that up-left shot.
        Assert.Equal(315f, gun.transform.GetChild(0).localRotation.eulerAngles.z, 1);
        EngineHost.RunSeconds(5f);
        // After 5 s the shot is gone; a destroyed object compares equal to null through
        // UnityEngine.Object's == operator.
        Assert.True(shot == null);
    }

    [Fact]
    public void J41_ElevatorTopFreesTheGunnerWithSkills()
    {
        Play();
        // The left gun surrounds her, and the right one sits far away.
        ElevatorGun left = Gun("Left Gun", -200), right = Gun("Right Gun", 2000);
        // 200 distance at speed 100 gives 2 s to the top, so the 2.5 s below is enough.
        MovingPlatform elevator = Platform(3000, 400, m => { m.isVertical = true; m.movementSpeed = 100; m.verticalDistance = 200; });
        // Both objects start inactive, so the plate script switching them on can be seen.
        GameObject destroyer = Put("Object Destroyer", 0, 0, 0, 0, g => g.SetActive(false));
        GameObject text = Put("Instructions", 0, 0, 0, 0, g => g.SetActive(false));
        Animator guns = Put<Animator>(0, 0, 0, 0);
        // The 150 × 40 plate at (−200, 20) spans y 0 to 40, under her feet, and carries
        // EnableObjectDestroyer wired to both guns and the elevator.
        Put<SwitchContactPlate>(-200, 20, 150, 40, (g, s) =>
            Scenes.Add<EnableObjectDestroyer>(g, e => { e.OD = destroyer; e.anim = guns; e.elevator = elevator; e.eg1 = left; e.eg2 = right; e.textInstructions = text; }));
        Frames(2);
        Assert.True(destroyer.activeSelf && text.activeSelf && guns.GetBool("enableGuns"));
        Hold(1, KeyCode.O);                  // she mans the left gun
        Assert.True(left.femaleGunManned && Female.isStuned);
        EngineHost.RunSeconds(2.5f);         // the elevator reaches the top
        Assert.True(elevator.didTravelUp && !left.femaleGunManned && !Female.isStuned);
        // Leaving the gun at the top also unlocks glide and magnetic for her and restores her
        // gravity.
        Assert.True(Female.unlockedGlide && Female.unlockedMagnetic && Female.body2D.gravityScale == 100);
        Assert.False(guns.GetBool("enableGuns"));
    }

    #endregion

    #region J42 Crushers

    [Fact]
    public void J42_CrusherDropsRestsRetractsAndKills()
    {
        Play();
        // a solid block that hangs (gravity scale 0) with its killing trigger
        Rigidbody2D crusher = Put<Rigidbody2D>(1000, 600, 200, 100, (g, b) =>
        {
            // Gravity scale 0 keeps the block hanging at 600.
            b.gravityScale = 0f;
            // A solid collider of the same size is added beside the trigger from Put.
            Scenes.Add<BoxCollider2D>(g, c => c.size = new Vector2(200, 100));
            g.AddComponent<Crusher>();
            g.AddComponent<CrusherStateMachine>();
        });
        // At 4.9 s it still hangs at 600.
        EngineHost.RunSeconds(4.9f);
        Assert.True(crusher.gravityScale == 0f && Y(crusher) == 600f);
        // Between 4.9 and 5.1 s it switches to gravity scale 1500.
        EngineHost.RunSeconds(0.2f);
        Assert.Equal(1500f, crusher.gravityScale);   // it drops
        EngineHost.RunSeconds(0.5f);
        // Half of its 100 height is 50, so a rest on the floor at y 0 puts its centre at 50.
        Assert.Equal(50f, Y(crusher), 0);            // onto the floor
        EngineHost.RunSeconds(2.5f);
        Assert.Equal(0f, crusher.gravityScale);      // after its rest it lifts back
        Assert.InRange(Y(crusher), 51f, 599f);
        EngineHost.RunSeconds(2f);
        // At 10.1 s it is back near 600, so the cycle is about 5 s hanging, a fall, a 2.5 s rest,
        // then the lift.
        Assert.InRange(Y(crusher), 590f, 600f);

        // 121 × 8 ≈ 968 puts him inside the crusher's span of x 900 to 1100.
        Hold(120, MaleRight);                        // under it
        // Single frames up to 300, stopping at the first frame he is dead, so the asserts see the
        // state right after the kill.
        for (int i = 0; i < 300 && !Dead; i++) Frames(1);
        Assert.True(Dead && Time.timeScale == 0.5f && MasterAudio.FiredCustomEvents.Contains("Death"));
    }

    #endregion

    #region J43 Crushable blocks and the skill-one puzzle

    static GameObject Block(string name, float x, bool partSprint)
    {
        // A 100 × 200 trigger with a Sprite child that has a renderer and two BoxCollider2Ds. Anim
        // and CrushableSprite are set by field name, and partSprint decides whether a sprint
        // breaks the block.
        return Put(name, x, 105, 100, 200, g =>
        {
            GameObject sprite = Scenes.Obj("Sprite", Vector3.zero, g.transform);
            sprite.AddComponent<SpriteRenderer>();
            sprite.AddComponent<BoxCollider2D>();
            sprite.AddComponent<BoxCollider2D>();
            Animator a = g.AddComponent<Animator>();
            Scenes.Add<CrushableObject>(g, c => { c.partSprint = partSprint; Scenes.SetField(c, "Anim", a); Scenes.SetField(c, "CrushableSprite", sprite); });
        });
    }

    [Fact]
    public void J43_SprintBreaksCrushableBlocks_SlamOnesStand()
    {
        Play();
        // The slam-only block spans x 150 to 250, and the sprintable one spans 350 to 450, further
        // along his path.
        GameObject slamOnly = Block("Slam Block", 200, false), sprintable = Block("Sprint Block", 400, true);
        Male.UnlockSprint();
        EngineHost.RunSeconds(4.5f);         // energy for it
        Hold(1, KeyCode.E, MaleInteract);    // sprint
        Assert.True(Male.castingSprint);
        EngineHost.RunSeconds(0.8f);
        // After 0.8 s only the block with partSprint set is gone.
        Assert.True(sprintable == null && slamOnly != null);
        Assert.Contains(MasterAudio.Playing, p => p.SoundGroup == "SFX_Power_Smash_01");
    }

    [Fact]
    public void J43_SkillOnePuzzleRespawnsBlocksAndOpensWhenAllGreen()
    {
        Play();
        // The prefab used for respawned blocks, with a ColorChanger and a sprite child like the
        // placed blocks.
        GameObject prefab = Scenes.Prefab("Skill1Crushable", g =>
        {
            g.AddComponent<ColorChanger>();
            Scenes.Obj("Sprite", Vector3.zero, g.transform).AddComponent<SpriteRenderer>();
        });
        GameObject[] blocks = new GameObject[4], glides = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // The blocks stand at x 1000, 1200, 1400 and 1600, each with no collider and a
            // ColorChanger.
            blocks[i] = Put("Block", 1000 + 200 * i, 105, 0, 0, g => { g.AddComponent<ColorChanger>(); Scenes.Obj("Sprite", Vector3.zero, g.transform).AddComponent<SpriteRenderer>(); });
            // The glide colours alternate for i 0 to 3 as yellow, green, yellow, green.
            Color c = i % 2 == 0 ? Color.yellow : Color.green;
            glides[i] = Put("Glide", 1000 + 200 * i, 600, 0, 0, g => g.AddComponent<SpriteRenderer>().material.color = c);
        }
        // The manager gets block1 to block4, their matching Spawn transforms and glide1 to glide4
        // by field name.
        SkillOnePuzzleManager m = Put<SkillOnePuzzleManager>(2000, 300, 0, 0, (g, s) =>
        {
            g.AddComponent<Animator>();
            string[] n = { "block1", "block2", "block3", "block4" };
            for (int i = 0; i < 4; i++)
            {
                Scenes.SetField(s, n[i], blocks[i]);
                Scenes.SetField(s, n[i] + "Spawn", blocks[i].transform);
                Scenes.SetField(s, "glide" + (i + 1), glides[i]);
            }
            s.blockPrefab = prefab;
        });
        Frames(2);
        Object.Destroy(blocks[0]);           // crushed, as the male would
        // A little over 3 s lets the crushed block come back from the prefab.
        EngineHost.RunSeconds(3.1f);
        // The respawned block is found by the prefab's name.
        ColorChanger b1 = GameObject.Find("Skill1Crushable").GetComponent<ColorChanger>();
        // Crushing the first block turns it and the second block green, and the first glide turns
        // green too.
        Assert.True(b1.isGreen && blocks[1].GetComponent<ColorChanger>().isGreen);
        Assert.Equal(Color.green, b1.GetComponentInChildren<SpriteRenderer>().color);
        Assert.Equal(Color.green, glides[0].GetComponent<Renderer>().material.color);
        Assert.False(m.allGreen || Anim(m).GetBool("IsOpen"));
        // With the third crushed as well, all four are expected green and the door opens.
        Object.Destroy(blocks[2]);
        EngineHost.RunSeconds(3.1f);
        Assert.True(m.allGreen && Anim(m).GetBool("IsOpen"));
        Object.Destroy(GameObject.Find("Skill1Crushable (2)"));   // block 3 and 4 back to yellow
        EngineHost.RunSeconds(3.1f);
        // With two back to yellow, allGreen clears and the door closes.
        Assert.False(m.allGreen || Anim(m).GetBool("IsOpen"));
    }

    #endregion

    #region J44 Deadly hazards

    [Fact]
    public void J44_KillZoneKillsCharactersAndDestroysObjects()
    {
        Play();
        // The zone spans x 250 to 350 and y 5 to 205.
        Put<ObjectDestroyer>(300, 105, 100, 200);
        // Dropped from 400, the crate falls into the zone under gravity scale 100.
        Rigidbody2D crate = Crate(300, 400);       // falls into it
        Frames(40);
        // The crate is destroyed, and objects do not set the death flag.
        Assert.True(crate == null && !Dead);
        // 41 × 8 ≈ 328 walks him into the zone.
        Hold(40, MaleRight);
        Assert.True(Dead && Male.isStuned && Time.timeScale == 0.5f);
        Assert.Contains("Death", MasterAudio.FiredCustomEvents);
    }

    [Fact]
    public void J44_HazardsKillOnlyWhenArmed()
    {
        Play();
        Rigidbody2D boulder = Put<Rigidbody2D>(150, 105, 100, 100, (g, b) => g.AddComponent<BoulderBehavior>());
        // Made solid so the boulder hits him instead of passing through.
        boulder.GetComponent<BoxCollider2D>().isTrigger = false;
        // The branch is kinematic, with a 100 × 100 killing trigger as a child.
        Rigidbody2D branch = Put<Rigidbody2D>(-200, 400, 0, 0, (g, b) =>
        {
            b.isKinematic = true;
            b.gravityScale = 100;
            GameObject kill = Scenes.Obj("Kill", Vector3.zero, g.transform);
            Scenes.Add<BoxCollider2D>(kill, c => { c.isTrigger = true; c.size = new Vector2(100, 100); });
            kill.AddComponent<BranchKill>();
        });
        Rigidbody2D crate = Crate(-1000, 105);
        // This destroyer only kills characters, so the crate inside it must survive.
        Put<ObjectDestroyer>(-1000, 105, 100, 100, (g, o) => o.onlyKillsCharacters = true);
        // −399 is one unit below the −400 at which the next test expects a kill.
        boulder.velocity = new Vector2(-399, 0);     // rolls slowly into him
        branch.transform.position = new Vector3(-200, 105, 0);  // a resting branch put down on her
        EngineHost.RunSeconds(0.4f);
        Assert.False(Dead);
        Assert.True(crate != null);
        branch.transform.position = new Vector3(-200, 400, 0);
        branch.isKinematic = false;                             // it breaks off and falls on her
        EngineHost.RunSeconds(0.7f);
        Assert.True(Dead);
    }

    [Fact]
    public void J44_FastBoulderKills()
    {
        Play();
        // The boulder starts 400 away, so at −400 it reaches him within the 1 s run.
        Rigidbody2D boulder = Put<Rigidbody2D>(400, 105, 100, 100, (g, b) => g.AddComponent<BoulderBehavior>());
        boulder.GetComponent<BoxCollider2D>().isTrigger = false;
        boulder.velocity = new Vector2(-400, 0);
        EngineHost.RunSeconds(1f);
        Assert.True(Dead);
    }

    [Fact]
    public void J44_FallingBranchBreaksFallsAndGrowsBack()
    {
        Play();
        // Three named sprites, so each break stage can be told apart with Assert.Same.
        Sprite whole = new Sprite { name = "Whole" }, mid = new Sprite { name = "Mid" }, full = new Sprite { name = "Full" };
        SpriteRenderer tree = null;
        Rigidbody2D branch = Put<Rigidbody2D>(0, 400, 0, 0, (g, b) =>
        {
            tree = g.AddComponent<SpriteRenderer>();
            tree.sprite = whole;
            // The touch trigger sits 250 below the branch, at y 150.
            GameObject touch = Scenes.Obj("Touch", new Vector3(0, -250, 0), g.transform);
            Scenes.Add<BoxCollider2D>(touch, c => { c.isTrigger = true; c.size = new Vector2(100, 100); });
            Scenes.Add<FallingBranchBehavior>(touch, f => { f.parentPos = g.transform; f.wholeSprite = whole; f.midBreakSprite = mid; f.fullBreakSprite = full; });
        });
        // After 0.6 s the branch shows mid-break and is still held kinematic.
        EngineHost.RunSeconds(0.6f);
        Assert.Same(mid, tree.sprite);
        Assert.True(branch.isKinematic);
        // After 1.6 s in all it shows full break and is let fall.
        EngineHost.RunSeconds(1f);
        Assert.Same(full, tree.sprite);
        Assert.False(branch.isKinematic);    // it falls
        // Set down at y 100, standing in for where it landed.
        branch.transform.position = new Vector3(0, 100, 0);
        EngineHost.RunSeconds(5f);
        // After 5 s it is back at 400, kinematic and whole.
        Assert.True(branch.isKinematic && Y(branch) == 400f);
        Assert.Same(whole, tree.sprite);
    }

    [Fact]
    public void J44_TrapsThornsAndRisingWater()
    {
        Play();
        // The block hangs at (1000, 800) with a trigger from Put, and the trap below drops it.
        Rigidbody2D block = Put<Rigidbody2D>(1000, 800, 100, 100);
        Put<TriggerTrap>(300, 105, 100, 200, (g, t) => t.block = block);
        // The water's killer is a child 500 below the animator, with a 3000 × 100 collider.
        Animator water = Put<Animator>(600, 105, 100, 200, (g, a) =>
        {
            g.AddComponent<RisingWater>();
            GameObject killer = Scenes.Obj("Water", new Vector3(0, -500, 0), g.transform);
            Scenes.Add<BoxCollider2D>(killer, c => c.size = new Vector2(3000, 100));
            killer.AddComponent<RisingWaterPlayerKiller>();
        });
        // The thorns stand at −2000, away from both characters.
        Collider2D thorns = Put<ThornBehavior>(-2000, 105, 100, 200).GetComponent<Collider2D>();
        Frames(2);
        Assert.Equal(0f, block.gravityScale);
        // 41 × 8 ≈ 328 takes him through the trap at 250 to 350.
        Hold(40, MaleRight);
        Assert.Equal(500f, block.gravityScale);      // the trap let go as he passed
        // 36 × 8 = 288 more, to about 616, inside the water trigger at 550 to 650.
        Hold(35, MaleRight);
        Assert.True(water.GetBool("RoomTriggered"));
        water.transform.GetChild(0).position = Male.transform.position;   // the water has risen to him
        Frames(2);
        // The death also resets the room: RoomTriggered clears and the animator returns to idle.
        Assert.True(Dead && !water.GetBool("RoomTriggered") && InState(water, "RisingWaterIdle"));
        Assert.False(thorns.isTrigger);              // solid while a character is dead
        // After 3 s the death has ended, and the thorns are a trigger again.
        EngineHost.RunSeconds(3f);
        Assert.True(!Dead && thorns.isTrigger);
        thorns.transform.position = Female.transform.position + new Vector3(-300, 0, 0);
        // They stand 300 to her left, and 41 × 8 = 328 walks her into them.
        Hold(40, FemaleLeft);
        Assert.True(Dead && Female.isDead);
    }

    [Fact]
    public void J44_BlockSpawnerDropsARow_DragBlockKillsOnlyWhileFalling()
    {
        Play();
        GameObject blockPrefab = Scenes.Prefab("Block", g => g.AddComponent<BoxCollider2D>());
        GameObject dangerPrefab = Scenes.Prefab("Danger", g => g.AddComponent<BoxCollider2D>());
        // Three columns from a spawner at (1000, 1000).
        Put<BlockSpawner>(1000, 1000, 0, 0, (g, s) => { s.blockObject = blockPrefab; s.dangerObject = dangerPrefab; s.blockCols = 3; });
        Frames(2);
        // The falling rows are the bodies named Parent Danger.
        Rigidbody2D[] rows = GameObject.FindObjectsOfType<Rigidbody2D>().Where(b => b.name == "Parent Danger").ToArray();
        // The centres are 100 apart, starting 150 to the right of the spawner: 1150, 1250, 1350.
        Assert.Equal(new[] { 1150f, 1250f, 1350f }, rows.Select(X).OrderBy(x => x));
        Assert.All(rows, r => Assert.True(r.gravityScale == 100 && r.transform.childCount == 2));

        // A solid 100 × 200 body with gravity 100 that starts 400 up and so falls.
        Rigidbody2D drag = Put<Rigidbody2D>(2000, 400, 100, 200, (g, b) =>
        {
            b.gravityScale = 100;
            g.GetComponent<BoxCollider2D>().isTrigger = false;
            Scenes.Obj("Killer", Vector3.zero, g.transform, false).AddComponent<ObjectDestroyer>();
            // The mask tells it which layers count as landing.
            Scenes.Add<DragBlock>(g, d => d.collisionGroundLayers = LayerMask.GetMask("Ground"));
        });
        GameObject killer = drag.transform.GetChild(0).gameObject;
        Frames(5);                            // falling
        Assert.True(killer.activeSelf);
        EngineHost.RunSeconds(1f);            // down on the ground
        // After landing, the killer child is switched off, so the block is deadly only while it
        // falls.
        Assert.False(killer.activeSelf);
    }

    #endregion

    #region J45 Other triggers

    [Fact]
    public void J45_EdgeGivesWayUnderAPushingCharacter()
    {
        Play();
        // Scaled 5000 along x at y 105, the edge lies across his path.
        EdgeCollider2D edge = Put<EdgeCollider2D>(0, 105, 0, 0, (g, e) => { g.transform.localScale = new Vector3(5000, 1, 1); g.AddComponent<EdgeDetection>(); });
        EngineHost.Hold(MaleRight);
        Frames(30);
        Assert.True(edge.enabled);           // a short push does nothing
        int off = 0, back = 0;
        // The loop counts frames with the edge off, and frames with it on again after it has been
        // off once.
        for (int i = 0; i < 90; i++) { Frames(1); if (!edge.enabled) off++; else if (off > 0) back++; }
        EngineHost.Release(MaleRight);
        Assert.True(off > 0 && back > 0);    // it gives way, then comes back
    }

    [Fact]
    public void J45_TriggersActOnObjectsThatEnter()
    {
        Play();
        // The boundary spans x 500 to 1500 and y 0 to 1000, so the crate named gone starts inside
        // it.
        Put<ExitBoundary>(1000, 500, 1000, 1000);
        Rigidbody2D gone = Crate(1000, 500), rock = Crate(2000, 500);
        ObjectIdentifier pull = null;
        Put<TurnIntoGrabbable>(2000, 500, 100, 100);
        // Added inside Build so the identifier wakes in place, already inside the
        // TurnIntoGrabbable trigger.
        EngineHost.Build(() => { pull = rock.gameObject.AddComponent<ObjectIdentifier>(); pull.identity = "Pull"; });
        // The respawn point is at (3000, 500), with the Danger-tagged spikes 300 above it.
        Transform home = Put("RespawnLocation", 3000, 500, 100, 100).transform;
        Put("Spikes", 3000, 800, 100, 100, g => g.tag = "Danger");
        Rigidbody2D box = Crate(3000, 500);
        // RespawnObj is also added inside Build, after the crate itself has woken.
        EngineHost.Build(() => box.gameObject.AddComponent<RespawnObj>());
        Frames(2);
        gone.transform.position = new Vector3(1000, 2000, 0);   // out of bounds
        box.transform.position = new Vector3(3000, 800, 0);       // falls onto the spikes
        Frames(2);
        Assert.True(gone == null);
        // Entering the trigger changes the rock's identity from Pull to Grab.
        Assert.Equal("Grab", pull.identity);
        Assert.True(box.transform.position == home.position);
    }

    [Fact]
    public void J45_TriggersActOnCharactersThatEnter()
    {
        Play();
        // Both skills are unlocked first so the reset can be seen.
        Male.UnlockSlam(); Female.UnlockWhisper();
        // The soft platform is solid on the Ground layer, at y 400 above him.
        GameObject soft = Put("Soft Platform", 0, 400, 300, 40, g => g.layer = LayerMask.NameToLayer("Ground"), true);
        // The passage is a 100-tall trigger child carrying SoftPlatform.
        Put("Passage", 0, 400, 300, 100, g => { g.transform.SetParent(soft.transform); g.AddComponent<SoftPlatform>(); });
        // The stop trigger sits at y 700, above the platform.
        Put<StopCharacterMove>(0, 700, 300, 20);
        // The reset trigger spans x −850 to −750.
        Put<ResetSkills>(-800, 105, 100, 200);
        Frames(2);
        Hold(1, KeyCode.W);                  // he jumps up through the soft platform ...
        Frames(25);
        // While he passes up through it, the platform moves to layer 0 and stops blocking.
        Assert.Equal(0, soft.layer);
        EngineHost.RunSeconds(1f);           // ... and is stopped in the air above it
        Assert.Equal(Vector2.zero, Male.body2D.velocity);
        // Once he is above it, the Ground layer is restored.
        Assert.Equal(LayerMask.NameToLayer("Ground"), soft.layer);
        Assert.True(Male.unlockedSlam);
        // 76 × 8 = 608 takes her from −200 to about −808.
        Hold(75, FemaleLeft);                // she walks into the reset
        Assert.False(Male.unlockedSlam || Female.unlockedWhisper);
    }

    #endregion

    #region J46 Surfaces

    [Fact]
    public void J46_SlimeSlowsAndStopsJumps_MossCarries()
    {
        Play();
        // The slime spans x 100 to 900.
        Slime slime = Put<Slime>(500, 105, 800, 200);
        // 31 × 8 = 248 puts him inside it.
        Hold(30, MaleRight);
        Assert.True(Male.isOnSlime);
        float x = X(Male);
        Hold(30, MaleRight);
        // 31 frames at 0.3 × 8 ≈ 74 units, inside the 30 to 120 window.
        Assert.InRange(X(Male) - x, 30f, 120f);  // at 0.3 of the walking speed
        Hold(1, KeyCode.W);
        Assert.False(Male.isJumping);
        // Only the Slime component is destroyed; its object and trigger remain.
        Object.Destroy(slime);
        Frames(1);
        Assert.False(Male.isOnSlime);

        // The moss spans x −1200 to −400.
        Put<MossBehavior>(-800, 105, 800, 200);
        // 41 × 8 ≈ 328 takes her to about −528, inside.
        Hold(40, FemaleLeft);
        Assert.True(Female.isOnMoss);
        x = X(Female);
        Frames(30);                          // no key held: the moss keeps her at her entry speed
        // 30 frames at her walking speed of 8 make about −240.
        Assert.InRange(X(Female) - x, -260f, -240f);
    }

    [Fact]
    public void J46_JumpAndLandingSoundsFollowTheSurface()
    {
        Play();
        // The stone floor spans x 300 to 700, with its top at y 100.
        Put("Stone Floor", 500, 50, 400, 100, g => g.tag = "Stone");
        // A 10 × 10 kinematic trigger inside the stone floor, standing in for the feet the sounds
        // follow.
        JumpSoundController sounds = Put<JumpSoundController>(500, 50, 10, 10, (g, j) => g.AddComponent<Rigidbody2D>().isKinematic = true);
        Frames(2);
        Assert.True(sounds.isStone && !sounds.isWood);
        // The jump sound variation is picked from the surface flag.
        Hold(1, KeyCode.W);
        Assert.Contains(MasterAudio.Playing, p => p.SoundGroup == "Jump Sounds" && p.Variation == "SFX_Jump_Stone_01");
        EngineHost.RunSeconds(1.5f);         // gravity brings him back down
        Assert.Contains(MasterAudio.Playing, p => p.SoundGroup == "Landing Sounds" && p.Variation == "SFX_Land_Stone_01");
        Put("Wood Floor", 900, 50, 400, 100, g => g.tag = "Wood");   // next to the stone
        sounds.transform.position = new Vector3(800, 50, 0);         // into the wood: its enter comes before the stone's exit
        Frames(2);
        Assert.True(sounds.isWood && !sounds.isStone);
    }

    #endregion

    #region J47 Gravity flip

    [Fact]
    public void J47_GravityZoneFlipsWhoeverPressesLast()
    {
        Play();
        // The zone spans x −300 to 100, which covers both characters.
        GravityBehavior zone = Put<GravityBehavior>(-100, 105, 400, 200);
        // The range spans x −400 to 200 and is parented to the zone.
        Put("Range", -100, 105, 600, 300, g => g.AddComponent<GravityDetectionRange>()).transform.SetParent(zone.transform);
        Frames(2);
        Hold(1, MaleInteract);
        Assert.True(zone.isOnAntiGravity && Male.GetComponent<MaleStateMachine>().isOnAntiGrav);
        // Flipped, he has negative gravity and a negated vertical speed.
        Assert.True(Male.body2D.gravityScale == -100 && Male.speedVertical == -700);
        Assert.True(Male.GetComponent<SkeletonAnimation>().skeleton.flipX);
        // The grab point's distance from him is recorded so it can be compared after the
        // half-turn.
        Transform grab = Male.grab_parentObject;
        float above = Vector3.Distance(grab.position, Male.transform.position);
        EngineHost.RunSeconds(0.6f);
        Assert.Equal(-1f, Male.transform.rotation.z);   // (x, y, -180, 0) normalised: 180° about z
        Assert.Equal(above, Vector3.Distance(grab.position, Male.transform.position), 1f);
        // The last presser takes the flip, and the other character reverts.
        Hold(1, FemaleInteract);             // she takes it over
        Assert.True(Female.body2D.gravityScale == -100 && Male.body2D.gravityScale == 100);
        Assert.False(Male.GetComponent<MaleStateMachine>().isOnAntiGrav);
        EngineHost.RunSeconds(0.6f);
        Assert.Equal(Quaternion.identity, Male.transform.rotation);   // upright again
        // 51 × 8 = 408 takes her to about −608, outside the range.
        Hold(50, FemaleLeft);                // leaving the range reverts her
        Assert.True(Female.body2D.gravityScale == 100 && !zone.femalePressed && !zone.isOnAntiGravity);
        EngineHost.RunSeconds(0.6f);
        Assert.Equal(Quaternion.identity, Female.transform.rotation);
    }

    [Fact]
    public void J47_FlippedCharacterStandsUnderTheCeilingAndJumpsDownFromIt()
    {
        Play();
        EngineHost.Build(() => Scenes.Ground("Ceiling", -100, 600, 1000));   // its underside at y 400
        Put<GravityBehavior>(-100, 105, 400, 200);
        Put("Range", -100, 105, 600, 300, g => g.AddComponent<GravityDetectionRange>()).transform.SetParent(Object.FindObjectOfType<GravityBehavior>().transform);
        Frames(2);
        // The interact is held for two frames.
        Hold(2, MaleInteract);
        EngineHost.RunSeconds(1.5f);
        Assert.Equal(400f, Y(Male), 1);      // turned over, his feet against the underside
        Assert.True(Male.isOnGround);
        Hold(1, KeyCode.W);
        Frames(10);
        // Flipped, his jump pushes him away from the ceiling, which is downward.
        Assert.True(Y(Male) < 350f && Male.body2D.velocity.y < 0f);   // his jump takes him down
        EngineHost.RunSeconds(1.5f);
        Hold(2, FemaleInteract);             // she takes it over: he falls back, she goes up
        EngineHost.RunSeconds(1.5f);
        Assert.Equal(0f, Y(Male), 1);
        Assert.Equal(400f, Y(Female), 1);
        Assert.True(Male.isOnGround && Female.isOnGround);
        Hold(2, MaleInteract);               // and back to him; then she walks in right under him and takes it
        EngineHost.RunSeconds(1.5f);
        Assert.True(Y(Male) > 399f && Y(Female) < 1f);
        // 25 × 8 = 200 takes her from −200 to about 0, right under him.
        Hold(24, FemaleRight);
        Assert.InRange(X(Female), -30f, 30f);
        Hold(2, FemaleInteract);
        EngineHost.RunSeconds(1.5f);
        Assert.True(Female.body2D.gravityScale == -100 && Male.body2D.gravityScale == 100);
        // Both are flipped at once at the same x, and each must stay at or above the floor.
        Assert.True(Y(Male) > -1f && Y(Female) > -1f);  // neither goes through the floor
    }

    #endregion

    #region J48 Shrines

    static Shrine MakeShrine(float x, float w, Action<Shrine> setup)
    {
        // A w × 200 trigger at y 105, with an Animator and a particle unlock effect.
        return Put<Shrine>(x, 105, w, 200, (g, s) =>
        {
            g.AddComponent<Animator>();
            s.unlockEffect = Scenes.Obj("Unlock Effect", Vector3.zero, g.transform).AddComponent<ParticleSystem>();
            setup(s);
        });
    }

    [Fact]
    public void J48_ShrineUnlocksGroupedSkillsForBoth()
    {
        Play();
        // 400 wide spans x −300 to 100, so both characters stand in it.
        Shrine shrine = MakeShrine(-100, 400, s => s.isFirstShrine = true);
        Frames(2);
        Assert.False(Female.unlockedGlide);
        // A single press from either character is enough.
        Hold(1, MaleInteract);
        Assert.True(Female.unlockedGlide && Male.unlockedSprint && GC.hasShrine1);
        Assert.False(GC.hasShrine2 || Female.unlockedMagnetic);
        Assert.True(Anim(shrine).GetBool("Active") && shrine.unlockEffect.isPlaying);
    }

    [Fact]
    public void J48_SingleShrineWaitsForBothAndUnlocksItsOneSkill()
    {
        Play();
        // 100 wide spans x −50 to 50, so only he is in it at first.
        Shrine shrine = MakeShrine(0, 100, s => { s.isIndividual = true; s.unlockSlam = true; });
        Frames(2);
        Hold(1, MaleInteract);               // alone: nothing happens
        Assert.False(Male.unlockedSlam || Anim(shrine).GetBool("Active"));
        // 21 × 8 = 168 takes her to about −32, inside.
        Hold(20, FemaleRight);
        Hold(1, FemaleInteract);
        Assert.True(Male.unlockedSlam && GC.hasSlam);
        Assert.False(GC.hasShrine3 || Female.unlockedWhisper || Male.unlockedSprint);
    }

    #endregion

    #region J49 Campfire

    [Fact]
    public void J49_CampfireTakesBothToTheNextLevel()
    {
        Play();
        // The fire spans x −300 to 100, covering both characters.
        LevelLoader fire = Put<LevelLoader>(-100, 105, 400, 200, (g, l) =>
        {
            // A 4 s clip, so its end can be timed against the dim.
            Scenes.Add<AudioSource>(g, a => a.clip = Scenes.Clip("Campfire", 4f));
            g.AddComponent<SkeletonAnimation>();
            Scenes.Obj("Flames", Vector3.zero, g.transform);
            // The Night Light trigger is handed to the loader as its collider.
            l.bCollider = Scenes.Add<BoxCollider2D>(Scenes.Obj("Night Light", Vector3.zero, g.transform), c => c.isTrigger = true);
            l.levelToLoad = 3;
        });
        AudioSource sound = fire.GetComponent<AudioSource>();
        Frames(2);
        // On entry both characters sit down and are stunned.
        Assert.True(Male.isSitting && Female.isSitting && Male.isStuned && Female.isStuned);
        VignetteAndChromaticAberration dim = Camera.main.GetComponent<VignetteAndChromaticAberration>();
        EngineHost.RunSeconds(0.5f);
        Assert.True(dim.enabled && dim.intensity > 0.4f && sound.isPlaying);
        EngineHost.RunSeconds(1.6f);         // dim, then the clip's last 3 s: the next level loads on top
        // At 2.1 s the next level is loaded while the Tutorial is still loaded.
        Assert.True(SceneManager.GetSceneByName("Level1").isLoaded && SceneManager.GetSceneByName("Tutorial").isLoaded);
        Assert.Equal("Burnt Out", fire.GetComponent<SkeletonAnimation>().state.GetCurrent(0).Animation.Name);
        // Child 0, the flames, is switched off.
        Assert.False(fire.transform.GetChild(0).gameObject.activeSelf);
        EngineHost.RunSeconds(1.2f);         // the screen brightens and they stand up there
        // At 3.3 s the new level is active, the characters are free, and the fire object has been
        // removed.
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Assert.False(Male.isSitting || Female.isSitting || Male.isStuned || dim.enabled);
        Assert.True(fire == null);
        EngineHost.RunSeconds(1f);
        Assert.False(sound.isPlaying);       // the 4 s clip played once, from the start of the dim
    }

    #endregion

    #region J50 End trigger

    [Fact]
    public void J50_EndTriggerShowsTextsPlaysSoundsAndLoadsNextLevel()
    {
        Play();
        // The two texts are hidden by the end trigger once it starts.
        GameObject[] texts = { Put("Well Done", 0, 0, 0, 0), Put("Thanks", 0, 0, 0, 0) };
        // Three clips of 1 s each.
        AudioClip[] clips = { Scenes.Clip("Chime", 1f), Scenes.Clip("Wind", 1f), Scenes.Clip("Cheer", 1f) };
        // The end trigger spans x 350 to 450.
        Put<EndTrigger>(400, 105, 100, 200, (g, e) =>
        {
            g.AddComponent<AudioSource>();
            Scenes.Add<AudioManager>(g, a => a.soundClips = clips);
            e.textGUI = texts;
            e.nextLevelAvailable = true;
        });
        AudioSource audio = Object.FindObjectOfType<EndTrigger>().GetComponent<AudioSource>();
        Frames(2);
        Assert.False(texts[0].activeSelf || texts[1].activeSelf);
        // 41 × 8 ≈ 328 brings him to it.
        Hold(40, MaleRight);
        // On entry the first text shows and the third clip plays.
        Assert.True(texts[0].activeSelf && audio.clip == clips[2] && audio.isPlaying);
        EngineHost.RunSeconds(2.5f);
        // After 2.5 s the second text shows and the first clip plays at a pitch near 1.
        Assert.True(texts[1].activeSelf && audio.clip == clips[0]);
        Assert.InRange(audio.pitch, 0.9f, 1.1f);
        EngineHost.RunSeconds(4f);
        Frames(2);
        // After 6.5 s plus two frames the next level is active.
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
    }

    #endregion

    #region J51 Fade to credits

    [Fact]
    public void J51_FadeToCreditsDeletesTheSaveAndEndsTheGame()
    {
        Play();
        // Saving first creates the file that the credits are expected to delete.
        GC.Save();
        // The trigger spans x 350 to 450, on his path to the right.
        Put<FadeToCredits>(400, 105, 100, 200);
        // The reference is kept to check that his object is destroyed.
        GameObject male = GC.male;
        Hold(40, MaleRight);
        ScreenOverlay screen = Camera.main.GetComponent<ScreenOverlay>();
        Assert.True(screen.enabled && screen.intensity > 0);
        EngineHost.RunSeconds(2.5f);
        Frames(2);
        Assert.Equal("Credits", SceneManager.GetActiveScene().name);
        // The save is looked for in dataDir, the folder the base class sets as the game's data
        // path.
        Assert.False(GC.hasSaved || System.IO.Directory.GetFiles(dataDir).Any(f => f.EndsWith("PlayerData.json")));
        Assert.True(male == null && Object.FindObjectOfType<UIController>() == null && Object.FindObjectOfType<MustHavesLoad>() == null);
    }

    #endregion

    #region J52 Camera pan

    [Fact]
    public void J52_CameraPansToTheRevealedObjectThenComesBack()
    {
        Play();
        SwitchContactPlate plate = Put<SwitchContactPlate>(-200, 20, 150, 40);    // under her
        // The object the camera pans to is at (2000, 500).
        Put<MoveCameraToObject>(2000, 500, 0, 0, (g, m) => m.ConnectedSwitch = plate);
        Camera cam = Camera.main;
        Frames(2);
        // During the pan the usual camera script is off and both characters are stunned.
        Assert.False(cam.GetComponent<ComplexCamera>().enabled);
        Assert.True(Male.isStuned && Female.isStuned);
        EngineHost.RunSeconds(3.5f);
        Assert.InRange(X(cam), 1800f, 2000f);
        // The camera keeps its depth of −1000 while panning.
        Assert.Equal(-1000f, cam.transform.position.z);
        EngineHost.RunSeconds(0.6f);
        // After 4.1 s the camera script is back on and both characters are free.
        Assert.True(cam.GetComponent<ComplexCamera>().enabled && !Male.isStuned && !Female.isStuned);
    }

    [Fact]
    public void J52_PanEndsThoughThePlateIsLeftMidway()
    {
        Play();
        SwitchContactPlate plate = Put<SwitchContactPlate>(600, 300, 150, 40);   // in the air: a crate falls through it
        Put<MoveCameraToObject>(2000, 500, 0, 0, (g, m) => m.ConnectedSwitch = plate);
        // The crate's bottom starts at 350 and falls through the plate, which spans y 280 to 320.
        Crate(600, 400);
        Frames(40);
        // The plate is already released, yet the pan is still under way.
        Assert.True(!plate.isDepressed && Male.isStuned);
        EngineHost.RunSeconds(4f);
        Assert.True(Camera.main.GetComponent<ComplexCamera>().enabled && !Male.isStuned && !Female.isStuned);
    }

    #endregion

    #region J53 Info panels

    static T Panel<T>(float x, float w) where T : Component
    {
        // A w × 200 trigger with an Image child and a TextMeshPro child whose alphas are checked.
        return Put<T>(x, 105, w, 200, (g, p) =>
        {
            Scenes.Obj("Icon", Vector3.zero, g.transform).AddComponent<Image>();
            Scenes.Obj("Text", Vector3.zero, g.transform).AddComponent<TextMeshProUGUI>();
        });
    }

    [Fact]
    public void J53_PopUpFadesInOnEntryThenOut()
    {
        Play();
        // The box spans x 350 to 450.
        PopUpTextBox box = Panel<PopUpTextBox>(400, 100);
        GameObject solo = Put("Solo Panel", 0, 0, 0, 0), coop = Put("Coop Panel", 0, 0, 0, 0);
        // The panels are set after the box has woken; the next frames show the solo panel.
        box.soloPanel = solo; box.coopPanel = coop;
        Image icon = box.GetComponentInChildren<Image>();
        TextMeshProUGUI text = box.GetComponentInChildren<TextMeshProUGUI>();
        Frames(2);
        Assert.True(solo.activeSelf && !coop.activeSelf);
        // 45 × 8 = 360 puts him just inside, mid fade-in.
        Hold(44, MaleRight);
        Assert.InRange(icon.color.a, 0.05f, 0.95f);
        EngineHost.RunSeconds(0.5f);
        Assert.True(box.didEnter);
        EngineHost.RunSeconds(1.6f);
        Assert.True(icon.color.a <= 0 && text.color.a <= 0);
        // Once faded out, the box turns itself off and clears didEnter.
        Assert.False(box.enabled || box.didEnter);
    }

    [Fact]
    public void J53_DisplayTextWaitsForBothAndAnInteract()
    {
        Play();
        // The panel spans x −50 to 50, which covers him at first.
        DisplayText panel = Panel<DisplayText>(0, 100);
        Image icon = panel.GetComponentInChildren<Image>();
        Frames(2);
        Hold(1, MaleInteract);               // alone
        Assert.False(panel.didEnter);
        // 21 × 8 = 168 takes her to about −32, inside.
        Hold(20, FemaleRight);
        Hold(1, FemaleInteract);
        Assert.True(panel.didEnter && panel.maleIn && panel.femaleIn);
        // After her press, the fade is under way.
        Assert.InRange(icon.color.a, 0.01f, 0.5f);
        EngineHost.RunSeconds(2.2f);
        Assert.True(icon.color.a <= 0 && !panel.enabled);
    }

    #endregion

    #region J54 Rotating objects

    [Fact]
    public void J54_BothOnThePlateSetObjectsTurning()
    {
        Play();
        // The gear is far away and has no collider, so only the plate can start it.
        RotateBehaviour gear = Put<RotateBehaviour>(2000, 500, 0, 0);
        // The plate spans x −50 to 50 and lists the gear.
        Put<ActivationBehaviour>(0, 105, 100, 200, (g, a) => { a.scripts = new[] { gear }; a.activates = true; });
        Frames(30);                          // only he stands on it
        Assert.False(gear.isActive);
        Assert.Equal(0f, gear.transform.eulerAngles.z);
        // 21 × 8 = 168 takes him out; she then reaches about −32, inside.
        Hold(20, MaleRight);                 // he leaves before she comes
        Hold(20, FemaleRight);
        Frames(5);
        Assert.False(gear.isActive);
        // He comes back by the same 168 to about 0, so both are on it.
        Hold(20, MaleLeft);
        EngineHost.RunSeconds(1f);
        Assert.True(gear.isActive);
        // 1 s of turning gives 9 to 12 degrees.
        Assert.InRange(gear.transform.eulerAngles.z, 9f, 12f);
    }

    #endregion
}
