// Jobs J17-J34: input and the two characters, driven by the keys NewInput binds (male S/F E/D W A, female
// J/L I/K O Semicolon). The game is entered as New Game enters it: Tutorial, whose MustHavesLoad loads
// MasterScene (controller, input, camera, both characters) on top; a test's own objects are laid out with
// Tutorial, so they come before the characters in the frame loop, as a level's objects do.
using System;
using System.IO;
using DarkTonic.MasterAudio;
using Spine.Unity;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>
/// Each test calls Play first, then drives the game with keys and frames and a few direct field
/// settings. Speeds and distances are checked against Physics2D stepping: 30 frames at 60 fps are
/// 0.5 s, which is 25 steps of 0.02 s.
/// </summary>
public class CharacterTests : GameTest
{
    /// <summary>
    /// Play reads these from the game controller once the scene has loaded, so they stay null until
    /// Play has run.
    /// </summary>
    MaleDataModel male;
    FemaleDataModel female;

    /// <summary>
    /// The Tutorial builder is replaced only when a level is given, and the test's objects are then
    /// built right after the tutorial's inside the same scene open. The three frames let
    /// MasterScene load on top, so the controller and its two data models can be read afterwards.
    /// </summary>
    void Play(Action level = null)
    {
        if (level != null) EngineHost.RegisterScene("Tutorial", () => { Scenes.Tutorial(); level(); });
        EngineHost.Open("Tutorial");
        Frames(3);
        male = GameController.gController.maleDM;
        female = GameController.gController.femaleDM;
    }

    /// <summary>
    /// Down keeps keys held across later Frames calls and asserts until Up releases them, for holds
    /// that span several checks.
    /// </summary>
    static void Down(params KeyCode[] keys) { foreach (KeyCode k in keys) EngineHost.Hold(k); }
    static void Up(params KeyCode[] keys) { foreach (KeyCode k in keys) EngineHost.Release(k); }

    // a one-frame press on a frame that has a physics step (every sixth frame has none at 60 fps), for
    // the scripts that read a button-down in FixedUpdate
    static void Press(KeyCode key)
    {
        // The frame whose count is a multiple of six is taken as the one without a step: 6 frames
        // at 60 fps are 0.1 s, or five steps of 0.02 s. Moving on one frame first lands the press
        // on a frame that has a step.
        if (Time.frameCount % 6 == 0) Frames(1);
        Hold(1, key);
    }

    /// <summary>
    /// Matches by sound group name alone, so it is true while any voice of that group plays; the
    /// tests use it to see loops start and stop.
    /// </summary>
    static bool Playing(string group) { return MasterAudio.Playing.Exists(p => p.SoundGroup == group); }

    /// <summary>
    /// Gives the name of the animation now current on the given track of the object's
    /// SkeletonAnimation; J31 reads track 1 for the carry overlay that sits over track 0.
    /// </summary>
    static string Clip(Component c, int track = 0) { return c.GetComponent<SkeletonAnimation>().state.GetCurrent(track).Animation.Name; }

    /// <summary>
    /// The box has no body of its own. Physics2D skips any pair whose two sides share a body, null
    /// included, so this box only meets colliders that have one, such as the characters. Being a
    /// trigger, it never holds anything up.
    /// </summary>
    static GameObject Box(string name, Vector3 at, string tag, Vector2 trigger)
    {
        GameObject g = Scenes.Obj(name, at);
        g.tag = tag;
        Scenes.Add<BoxCollider2D>(g, c => { c.isTrigger = true; c.size = trigger; });
        return g;
    }

    static ObjectIdentifier Identified(GameObject g, string identity)
    {
        return Scenes.Add<ObjectIdentifier>(g, o => o.identity = identity);
    }

    /// <summary>
    /// The crate's only collider is the trigger, so Physics2D finds no solid collider on its body
    /// and never lands it. It sinks under gravity at the default scale of 1, about 0.05 units in
    /// the first tenth of a second, which the short grab tests can ignore.
    /// </summary>
    static ObjectIdentifier GrabCrate(Vector3 at, float width)
    {
        GameObject g = Box("Crate", at, "Grab", new Vector2(width, 100f));
        g.AddComponent<Rigidbody2D>();
        return Identified(g, "Grab");
    }

    /// <summary>
    /// Placed at y 60, the 120-high solid box reaches down to y 0, where the characters stand in
    /// these tests, so the animal starts on the ground. Its gravityScale of 100 is the scale J25
    /// finds on her.
    /// </summary>
    static AnimalWhisper Animal(string layer, Vector3 at)
    {
        GameObject g = Scenes.Obj(layer, at);
        g.tag = "Animal";
        g.layer = LayerMask.NameToLayer(layer);
        Scenes.Add<Rigidbody2D>(g, b => b.gravityScale = 100f);
        Scenes.Add<BoxCollider2D>(g, c => c.size = new Vector2(80f, 120f));
        g.AddComponent<SkeletonAnimator>();
        g.AddComponent<Animator>();
        // Any layer other than Monkey gets a SnakeController, with the Ground layer as what it
        // checks for ground.
        if (layer == "Monkey") g.AddComponent<MonkeyStateMachine>();
        else Scenes.Add<SnakeController>(g, s => s.collisionGroundLayers = LayerMask.GetMask("Ground"));
        GameObject range = Scenes.Obj("Whisper Range", Vector3.zero, g.transform, false);
        return Scenes.Add<AnimalWhisper>(g, a => { a.collisionGroundLayers = LayerMask.GetMask("Ground"); a.whisperRangeSprite = range; });
    }

    /// <summary>
    /// A is his interact key. The first held frame reports Down, Hold and isPressed together, the
    /// second drops Down, and the release frame reports Up alone, for that one frame only.
    /// </summary>
    [Fact]
    public void J17_KeyBindingsAndInteractEdges()
    {
        Play();
        CharacterButtonState a = male.input.GetButton[Button.MaleInteract];
        Down(KeyCode.A);
        Frames(1);
        Assert.True(a.Down && a.Hold && a.isPressed && !a.Up);
        Frames(1);
        Assert.True(!a.Down && a.Hold && a.isPressed);
        Assert.False(male.input.GetButton[Button.FemaleInteract].Hold);
        Up(KeyCode.A);
        Frames(1);
        Assert.True(a.Up && !a.Hold && !a.isPressed && !a.Down);
        Frames(1);
        Assert.False(a.Up);

        // co-op rebinds on the fly; the keyboard keys still drive both characters
        NewInput.newInputSettings.isCoOp = true;
        // In co-op, F still runs him right and J runs her left. Thirty frames are 25 steps, so at
        // the run speed of 500 less friction (J18) each covers close to 250, well past the
        // asserted 200.
        float mx = male.transform.position.x, fx = female.transform.position.x;
        Hold(30, KeyCode.F, KeyCode.J);
        Assert.True(male.transform.position.x > mx + 200f);
        Assert.True(female.transform.position.x < fx - 200f);
        Hold(1, KeyCode.Escape);   // Pause, bound by the on-the-fly rebinding
        Assert.True(GameController.gController.isPaused);
    }

    /// <summary>
    /// The Veldazo body's 180-high box is offset 90 up, so its bottom sits at its origin at y 0,
    /// like the characters'. With isMale set, it must keep exactly his x.
    /// </summary>
    [Fact]
    public void J18_WalkRunAndTurn()
    {
        VeldazoScript other = null;
        Play(() =>
        {
            GameObject g = Scenes.Obj("Veldazo", new Vector3(0f, 0f, 0f));
            Scenes.Add<Rigidbody2D>(g, b => b.gravityScale = 100f);
            Scenes.Add<BoxCollider2D>(g, c => { c.size = new Vector2(60f, 180f); c.offset = new Vector2(0f, 90f); });
            other = Scenes.Add<VeldazoScript>(g, v => v.isMale = true);
        });
        Down(KeyCode.F);
        Frames(30);
        Assert.True(male.isRunning);
        // Rigidbody2D.Step takes one step of ground friction off velocity.x before it moves the
        // body. Both the speed and the 25-step distance therefore use 500 less GroundFriction.
        Assert.Equal(500f - GroundFriction, male.body2D.velocity.x, 3);
        Assert.Equal(25 * (500f - GroundFriction) * 0.02f, male.transform.position.x, 0);   // 25 steps
        Assert.Equal(male.transform.position.x, other.transform.position.x);
        Up(KeyCode.F);
        // Five frames of S only turn him round: he faces left with scale x at -10, and he ends
        // idle at speed 0 rather than moving.
        Hold(5, KeyCode.S);
        Assert.False(male.isFacingRight);
        Assert.Equal(-10f, male.transform.localScale.x);
        Assert.True(male.isIdle);
        Assert.Equal(0f, male.body2D.velocity.x);
        // walking: only at the slower drag speed (J21)
    }

    /// <summary>
    /// The patch is a trigger named after the case, centred 10 up and 60 high, so it spans y -20 to
    /// 40 around his feet without holding him up. Only the Slime and Moss cases give it a
    /// component.
    /// </summary>
    [Theory]
    [InlineData("Ground", true)]
    [InlineData("Air", false)]
    [InlineData("Slime", false)]
    [InlineData("Moss", false)]
    public void J19_JumpFromTheGroundNotFromMossOrSlime(string under, bool jumps)
    {
        Play(() =>
        {
            GameObject patch = Box(under, new Vector3(0f, 10f, 0f), "Untagged", new Vector2(400f, 60f));
            if (under == "Slime") patch.AddComponent<Slime>();
            if (under == "Moss") patch.AddComponent<MossBehavior>();
        });
        // In the Air case he is lifted 500 before the two frames, so the one-frame W comes while
        // he is falling, with the patch far below.
        if (under == "Air") male.transform.position += Vector3.up * 500f;
        Frames(2);
        Hold(1, KeyCode.W);
        // A jump shows as an upward speed above 500 after the single W frame; where he may not
        // jump, the speed must stay at or below that.
        Assert.Equal(jumps, male.body2D.velocity.y > 500f);
    }

    /// <summary>
    /// 120 frames are 2 s, long enough for the rise and the fall. The peak is sampled every frame
    /// and must lie between 180 and 260.
    /// </summary>
    [Fact]
    public void J19_AJumpRisesAboutACharactersHeightAndLands()
    {
        Play();
        Hold(1, KeyCode.W);
        float top = 0f;
        for (int i = 0; i < 120; i++) { Frames(1); top = Mathf.Max(top, male.transform.position.y); }
        Assert.InRange(top, 180f, 260f);
        Assert.Equal(0f, male.transform.position.y, 0);   // back on the ground
        // velocity.y is exactly 0 only from the step after the landing one, when Physics2D treats
        // him as resting on his ground.
        Assert.True(male.isOnGround && male.body2D.velocity.y == 0f);
    }

    /// <summary>
    /// With 60 energy he can afford a roll. W while crouched starts it at 1500 less friction and
    /// costs between 41.5 and 42, leaving about 18. Thirty-five frames later the roll is over, and
    /// releasing D stands him up at speed 0.
    /// </summary>
    [Fact]
    public void J20_CrouchAndRoll()
    {
        Play();
        male.Energy = 60f;
        Down(KeyCode.D);
        Frames(3);
        Assert.True(male.isCrouching);
        float energy = male.Energy;
        Hold(1, KeyCode.W);
        Assert.True(male.isRolling);
        Assert.Equal(1500f - GroundFriction, male.body2D.velocity.x, 3);
        Assert.InRange(male.Energy, energy - 42f, energy - 41.5f);
        Frames(35);
        Assert.False(male.isRolling);
        Up(KeyCode.D);
        Frames(2);
        Assert.False(male.isCrouching);
        Assert.Equal(0f, male.body2D.velocity.x);
    }

    /// <summary>
    /// The raft is 3000 wide and centred at x 1000, so it runs from -500 to 2500 under both
    /// characters, and its top at y 10 lifts him onto it. The ceiling's underside is at y 200.
    /// After the crouch, releasing D must leave him crouched on the raft, which must have become
    /// his parent.
    /// </summary>
    [Fact]
    public void J20_UnderALowCeilingOnARaftStaysCrouched()
    {
        Play(() =>
        {
            Scenes.Ground("Raft", 1000f, 0f, 3000f, 20f).AddComponent<ParentCollidingObject>();
            Scenes.Ground("Ceiling", 0f, 250f, 200f, 100f);
        });
        Down(KeyCode.D);
        Frames(3);
        Up(KeyCode.D);
        Frames(3);
        Assert.Equal("Raft", male.transform.parent.name);
        Assert.True(male.isCrouching);
    }

    /// <summary>
    /// The second W comes 35 frames, about 0.58 s, after the roll and must do nothing. The refusal
    /// at 30 energy shows the cost is above 30, as J20's cost of about 41.5 is, and energy at or
    /// above 30 shows nothing was taken. The last W, some 2.2 s in with full energy, rolls again.
    /// </summary>
    [Fact]
    public void J20_RollWaitsOutItsCooldownAndNeedsEnergy()
    {
        Play();
        male.Energy = 100f;
        Down(KeyCode.D);
        Frames(3);
        Hold(1, KeyCode.W);
        Assert.True(male.isRolling);
        Frames(35);
        Hold(1, KeyCode.W);
        Assert.False(male.isRolling);   // 0.6 s after the roll: still cooling down
        Frames(30);
        male.Energy = 30f;
        Hold(1, KeyCode.W);
        Assert.False(male.isRolling);   // cooled down, but less energy than a roll costs
        Assert.True(male.Energy >= 30f);
        Frames(65);
        male.Energy = 100f;
        Hold(1, KeyCode.W);
        Assert.True(male.isRolling);
    }

    /// <summary>
    /// One body carries two colliders. The 220-wide Drag trigger spans x -10 to 210 and covers him
    /// at x 0. The 100-wide solid box spans x 50 to 150 and sits on the Ground layer.
    /// </summary>
    [Theory]
    [InlineData(0f)]
    [InlineData(-1000f)]   // on a lower ledge
    public void J21_DragADragObject(float y)
    {
        Rigidbody2D crate = null;
        Play(() =>
        {
            Scenes.Ground("Ledge", 0f, y, 1000f);
            GameObject g = Box("Crate", new Vector3(100f, y + 50f, 0f), "Drag", new Vector2(220f, 100f));
            g.layer = LayerMask.NameToLayer("Ground");
            Scenes.Add<BoxCollider2D>(g, c => c.size = new Vector2(100f, 100f));
            crate = Scenes.Add<Rigidbody2D>(g, b => b.gravityScale = 100f);
        });
        male.transform.position = new Vector3(0f, y, 0f);
        Down(KeyCode.A);
        Frames(3);
        Assert.True(male.isDragging);
        Down(KeyCode.S);
        Frames(30);
        Assert.True(male.isWalking);
        Assert.True(male.isFacingRight);
        // While dragging he walks left yet still faces right, at the walking speed of 150 less
        // friction. Over 25 steps of 0.02 s that is just under 75 units, and the crate keeps its
        // 100 lead.
        Assert.Equal(-25 * (150f - GroundFriction) * 0.02f, male.transform.position.x, 0);   // 25 steps
        Assert.Equal(100f, crate.transform.position.x - male.transform.position.x, 0);
        Assert.True(Playing("SFX_Power_Drag_Loop_01"));
        Up(KeyCode.S, KeyCode.A);
        Frames(2);
        Assert.False(male.isDragging);
        Assert.False(Playing("SFX_Power_Drag_Loop_01"));
    }

    /// <summary>
    /// The crate's trigger spans x 10 to 110 and y 0 to 100, starting just right of him at x 0. Two
    /// frames of A pick it up, and its body is switched off while he carries it.
    /// </summary>
    [Fact]
    public void J22_GrabCarryAndThrow()
    {
        ObjectIdentifier crate = null;
        Play(() => crate = GrabCrate(new Vector3(60f, 50f, 0f), 100f));
        Rigidbody2D body = crate.GetComponent<Rigidbody2D>();
        Hold(2, KeyCode.A);
        Assert.True(male.isGrabbing);
        Assert.False(body.simulated);
        Down(KeyCode.F);
        Frames(20);
        // Twenty frames are a third of a second, or 16 whole steps. He carries at 150, against the
        // 300 he has again once he lets go.
        Assert.Equal(16 * (150f - GroundFriction) * 0.02f, male.transform.position.x, 0);   // carried at half the walking speed
        Assert.InRange(Vector3.Distance(male.grab_parentObject.position, crate.transform.position), 0f, 10.5f);   // a step behind
        Up(KeyCode.F);
        Hold(2, KeyCode.A);
        Assert.False(male.isGrabbing);
        Assert.True(body.simulated);
        Assert.Equal(300f, male.speedHorizontal);
    }

    /// <summary>
    /// The 300-wide trigger is centred at x -100 and spans -250 to 50, covering him at 0 and her at
    /// -200. Both press interact on the same frames, and she must end up holding it alone.
    /// </summary>
    [Fact]
    public void J22_TheOtherCharactersPressTakesItOver()
    {
        ObjectIdentifier crate = null;
        Play(() => crate = GrabCrate(new Vector3(-100f, 50f, 0f), 300f));
        Hold(2, KeyCode.A, KeyCode.Semicolon);
        Frames(3);
        Assert.False(male.isGrabbing);
        Assert.True(female.isGrabbing);
        Assert.True(crate.femaleIsPressing && !crate.maleIsPressing);
        Assert.InRange(Vector3.Distance(female.grab_parentObject.position, crate.transform.position), 0f, 5f);
    }

    /// <summary>
    /// The 400 by 800 vine trigger spans x -200 to 200 and y -100 to 700 around him. A gravityScale
    /// of 0 gives Physics2D no up direction, so he is neither pulled down nor landed while
    /// climbing. Releasing must restore the scale kept in character_priorGravityScale.
    /// </summary>
    [Theory]
    [InlineData("VineVertical", KeyCode.E, 0f, 100f)]
    [InlineData("VineHorizontal", KeyCode.F, 100f, 0f)]
    public void J23_ClimbVines(string vine, KeyCode key, float dx, float dy)
    {
        Play(() => Identified(Box("Vine", new Vector3(0f, 300f, 0f), "Climbable", new Vector2(400f, 800f)), vine));
        Down(KeyCode.A);
        Frames(3);
        Assert.True(male.isClimbing);
        Assert.Equal(vine == "VineVertical", male.isClimbVertical);
        Assert.Equal(vine == "VineHorizontal", male.isClimbHorizontal);
        Assert.Equal(0f, male.body2D.gravityScale);
        Vector3 from = male.transform.position;
        Down(key);
        Frames(30);
        // Thirty frames of the key move him 100 along the vine's axis and not at all across it.
        Assert.Equal(dx, male.transform.position.x - from.x, 0);
        Assert.Equal(dy, male.transform.position.y - from.y, 0);
        Assert.True(Playing("SFX_Climb_Loop_01"));
        Up(KeyCode.A, key);
        Frames(2);
        Assert.False(male.isClimbing);
        Assert.Equal(male.character_priorGravityScale, male.body2D.gravityScale);
    }

    /// <summary>
    /// From 0 energy, 60 frames add 7 while they stand 200 apart, but only 5 once she stands at x
    /// -900, 900 from him. From 99, a full second would pass 100, so the last assert shows the cap.
    /// </summary>
    [Fact]
    public void J24_EnergyRegenerationWithProximityBonusAndFreezeMovement()
    {
        Play();
        male.Energy = female.Energy = 0f;
        Frames(60);
        Assert.Equal(7f, male.Energy, 1);   // 200 apart: 7 a second
        Assert.Equal(7f, female.Energy, 1);
        female.transform.position = new Vector3(-900f, 0f, 0f);
        male.Energy = 0f;
        Frames(60);
        Assert.Equal(5f, male.Energy, 1);   // 900 apart: 5 a second
        male.Energy = 99f;
        Frames(60);
        Assert.Equal(100f, male.Energy);

        Down(KeyCode.F);
        Frames(30);
        // The 90 frames, 75 steps, must let the stepped friction bring 500 down to 0. The next 30
        // frames check that he stays put.
        male.FreezeMovement(true);           // frozen while running: the key does nothing, the ground's friction stops him
        Frames(90);
        Assert.Equal(0f, male.body2D.velocity.x);
        float x = male.transform.position.x;
        Frames(30);
        Assert.Equal(x, male.transform.position.x);
        male.FreezeMovement(false);
        Frames(30);
        Up(KeyCode.F);
        // F is still held after the unfreeze, so the 30 frames run him on by over 200.
        Assert.True(male.transform.position.x > x + 200f);
    }

    /// <summary>
    /// She starts 1500 up and falling at 300, which keeps her airborne through the glide and the
    /// interact checks. At 15 energy the glide must stop within one frame, and once O is released
    /// her gravityScale must be back at 100.
    /// </summary>
    [Fact]
    public void J25_FemaleGlide()
    {
        Play();
        female.UnlockGlide();
        female.Energy = 100f;
        female.transform.position = new Vector3(-200f, 1500f, 0f);
        female.body2D.velocity = new Vector2(0f, -300f);
        GameObject particles = female.GetComponent<FemaleStateMachine>().glideParticles;
        Frames(2);
        Down(KeyCode.O);
        Frames(30);
        Assert.True(female.isGlide);
        Assert.InRange(female.body2D.velocity.y, -160f, -0.5f);
        Assert.True(particles.activeSelf && particles.GetComponent<ParticleSystem>().isPlaying);
        Assert.True(Playing("SFX_Power_Fly_Loop_02"));
        Assert.True(female.Energy < 100f);
        female.Energy = 15f;
        Frames(1);
        Assert.False(female.isGlide);   // out of glide energy
        Assert.False(particles.activeSelf || Playing("SFX_Power_Fly_Loop_02"));   // nor its sound and particles
        Up(KeyCode.O);
        Frames(1);
        Assert.False(particles.activeSelf);
        Assert.False(Playing("SFX_Power_Fly_Loop_02"));
        Assert.Equal(100f, female.body2D.gravityScale);   // the glide's gravity given back

        // FemGlide: interact held while falling slows the fall too; the gravity is halved once and comes back
        float fall = female.body2D.velocity.y, gravity = female.body2D.gravityScale;
        Down(KeyCode.Semicolon);
        Frames(5);
        Assert.Equal(gravity / 2f, female.body2D.gravityScale);
        Assert.InRange(female.body2D.velocity.y, fall, -0.5f);
        Up(KeyCode.Semicolon);
        Frames(1);
        Assert.Equal(gravity, female.body2D.gravityScale);
    }

    [Fact]
    public void J26_FemaleMagneticAttraction()
    {
        Play();
        female.UnlockMagnetic();
        female.Energy = 50f;
        Frames(70);   // a second on the ground first
        GameObject range = female.magAttRangeSprite;
        float energy = female.Energy;
        Down(KeyCode.Semicolon, KeyCode.I);
        Frames(30);
        Assert.True(female.isMagneticAttracting);
        Assert.True(range.activeSelf && range.GetComponent<ParticleSystem>().isPlaying);
        Assert.True(female.Energy < energy);
        Up(KeyCode.Semicolon, KeyCode.I);
        Frames(1);
        Assert.False(female.isMagneticAttracting);
        Assert.False(range.activeSelf);
    }

    /// <summary>
    /// The monkey is 150 from her at x -200, and the vine above spans y 150 to 350, within its
    /// jump. A drain of 10 must run the animal out within the 5 s below.
    /// </summary>
    [Fact]
    public void J27_FemaleAnimalWhisper()
    {
        AnimalWhisper monkey = null;
        Play(() =>
        {
            monkey = Animal("Monkey", new Vector3(-350f, 60f, 0f));
            Identified(Box("Vine", new Vector3(-350f, 250f, 0f), "Climbable", new Vector2(300f, 200f)), "VineVertical");   // within a jump
        });
        Rigidbody2D body = monkey.GetComponent<Rigidbody2D>();
        Animator anim = monkey.GetComponent<Animator>();
        WhisperController whisper = female.GetComponent<WhisperController>();
        AnimalEnergyBars bars = UnityEngine.Object.FindObjectOfType<AnimalEnergyBars>();
        whisper.animalEnergyDrain = 10f;
        female.UnlockWhisper();
        female.Energy = 100f;
        // Taking the monkey must cost her about half of her 100 energy, switch off its own state
        // machine and stun him.
        Hold(2, KeyCode.K, KeyCode.Semicolon);
        Assert.True(female.isWhisper);
        Assert.Same(monkey.gameObject, AnimalWhisper.controlledAnimal);
        Assert.False(monkey.GetComponent<MonkeyStateMachine>().enabled);
        Assert.True(male.isStuned);
        Assert.InRange(female.Energy, 50f, 51f);

        // While she whispers, her keys drive the animal: L moves it right at 300 less friction and
        // flips its skeleton.
        Down(KeyCode.L);   // idle -> move
        Frames(10);
        Assert.Equal(300f - GroundFriction, body.velocity.x, 3);
        Assert.True(monkey.GetComponent<SkeletonAnimator>().skeleton.flipX && anim.GetBool("isWalking"));
        Up(KeyCode.L);
        Frames(3);
        Assert.Equal(0f, body.velocity.x);
        // It jumps at 600. Ten frames, about 8 steps, of gravity at scale 100 (981 per second
        // squared) take off about 157, leaving about 440, inside the asserted range.
        Press(KeyCode.O);   // idle -> jump -> in the air
        Frames(10);
        Assert.InRange(body.velocity.y, 300f, 600f);   // jumped at 600, slowed by gravity since
        Assert.True(anim.GetBool("inAir"));
        // Her interact held sends it up into the vine. There it clings with zero velocity, the
        // camera is centred on it, and the bar shows part of its energy left.
        Down(KeyCode.Semicolon);   // up into the vine: climb
        Frames(40);
        Assert.True(anim.GetBool("isClimbing"));
        Assert.Equal(Vector2.zero, body.velocity);
        Assert.Equal(monkey.transform.position.x, Camera.main.transform.position.x);
        Assert.Equal(monkey.transform.position.y, Camera.main.transform.position.y);
        Assert.True(bars.animalEnergyBarGUI.activeSelf);
        Assert.InRange(bars.AnimalEnergyBar.fillAmount, 0.01f, 0.99f);

        Up(KeyCode.Semicolon);
        EngineHost.RunSeconds(5f);   // the animal's energy runs out
        Assert.False(female.isWhisper);
        Assert.True(monkey.GetComponent<MonkeyStateMachine>().enabled);
        Assert.False(male.isStuned);
        Assert.True(male.GetComponent<MaleStateMachine>().enabled);
        Assert.False(whisper.lightningBolt.activeSelf);
        Assert.False(bars.animalEnergyBarGUI.activeSelf);
        Assert.False(Playing("SFX_Power_AnimalWhisper_Loop_01"));
    }

    /// <summary>
    /// At x -750 the monkey is 550 from her and out of range. Moved to 150 away it is in range, so
    /// the second refusal comes from her 40 energy, below the roughly 50 the whisper takes in the
    /// test above.
    /// </summary>
    [Fact]
    public void J27_NoWhisperOutOfRangeOrWithoutEnergy()
    {
        AnimalWhisper monkey = null;
        Play(() => monkey = Animal("Monkey", new Vector3(-750f, 60f, 0f)));
        female.UnlockWhisper();
        female.Energy = 100f;
        Hold(2, KeyCode.K, KeyCode.Semicolon);
        Assert.False(female.isWhisper);   // 550 away
        monkey.transform.position = new Vector3(-350f, 60f, 0f);
        female.Energy = 40f;
        Hold(2, KeyCode.K, KeyCode.Semicolon);
        Assert.False(female.isWhisper);   // too little energy
        Assert.True(female.Energy > 40f);
        Assert.True(monkey.GetComponent<MonkeyStateMachine>().enabled);
    }

    /// <summary>
    /// The first monkey is 150 from her and the other 300, so she takes the first. Driving it left
    /// for 50 frames, past -520, puts it more than 320 away, farther than the other. The bolt must
    /// still end on it, and the other keeps its own state machine.
    /// </summary>
    [Fact]
    public void J27_WhisperKeepsToTheAnimalTakenWhenAnotherComesNearer()
    {
        AnimalWhisper first = null, other = null;
        Play(() => { first = Animal("Monkey", new Vector3(-350f, 60f, 0f)); other = Animal("Monkey", new Vector3(100f, 60f, 0f)); });
        female.UnlockWhisper();
        female.Energy = 100f;
        Hold(2, KeyCode.K, KeyCode.Semicolon);
        Assert.Same(first.gameObject, AnimalWhisper.controlledAnimal);
        Hold(50, KeyCode.J);   // driven off: the other, 300 from her, is now the nearer
        Assert.True(first.transform.position.x < -520f);
        Assert.Same(first.transform, female.GetComponent<WhisperController>().lightningEnd.transform.parent);
        Assert.True(other.GetComponent<MonkeyStateMachine>().enabled);
    }

    /// <summary>
    /// The snake's 80-wide box spans x -390 to -310, and the vine trigger with no identity spans
    /// -290 to -270. Twenty frames right must bring the snake's centre past -320. A drain of 50
    /// must end the whisper within 1.2 s and give the snake its controller back.
    /// </summary>
    [Fact]
    public void J27_WhisperedSnakeIsHandedBackWhenEnergyRunsOut()
    {
        AnimalWhisper snake = null;
        Play(() =>
        {
            snake = Animal("Snake", new Vector3(-350f, 60f, 0f));
            Box("Vine", new Vector3(-280f, 60f, 0f), "Climbable", new Vector2(20f, 200f));   // one without an identity
        });
        SnakeController own = snake.GetComponent<SnakeController>();
        female.GetComponent<WhisperController>().animalEnergyDrain = 50f;
        female.UnlockWhisper();
        female.Energy = 100f;
        Hold(2, KeyCode.K, KeyCode.Semicolon);
        Assert.True(female.isWhisper);
        Assert.False(own.enabled);
        Assert.Equal(SnakeController.SnakeStates.IDLE, own.curState);
        Hold(20, KeyCode.L);   // driven into the vine
        Assert.True(snake.transform.position.x > -320f);
        EngineHost.RunSeconds(1.2f);
        Assert.False(female.isWhisper);
        Assert.True(own.enabled);
        Assert.False(male.isStuned);
        Assert.True(male.GetComponent<MaleStateMachine>().enabled);
    }

    /// <summary>
    /// A and E together for one frame cast the sprint: 1500 less friction at once, for about 30
    /// energy. After 15 frames the three after-images and the sprint effect run, and a second later
    /// all of them have stopped and his speed is back at 0.
    /// </summary>
    [Fact]
    public void J28_MaleSprintWithAfterImages()
    {
        Play();
        male.UnlockSprint();
        male.Energy = 100f;
        MaleSprintEffect fx = male.GetComponent<MaleSprintEffect>();
        Frames(70);   // a second on the ground first
        Hold(1, KeyCode.A, KeyCode.E);
        Assert.True(male.castingSprint);
        Assert.Equal(1500f - GroundFriction, male.body2D.velocity.x, 3);
        Assert.InRange(male.Energy, 70f, 71f);
        Frames(15);
        Assert.True(fx.image1.activeSelf && fx.image2.activeSelf && fx.image3.activeSelf && fx.sprint.isPlaying);
        EngineHost.RunSeconds(1f);
        Assert.False(male.castingSprint);
        Assert.False(fx.image1.activeSelf || fx.image2.activeSelf || fx.image3.activeSelf || fx.sprint.isPlaying);
        Assert.Equal(0f, male.body2D.velocity.x);
    }

    [Fact]
    public void J29_MaleSpectralClone()
    {
        // The Hint Zone trigger spans x 20 to 220 and y 5 to 205, just ahead of him.
        Play(() => Box("Hint Zone", new Vector3(120f, 105f, 0f), "Untagged", new Vector2(200f, 200f)));   // a trigger does not block
        male.UnlockClone();
        male.Energy = 100f;
        MaleStateMachine sm = male.GetComponent<MaleStateMachine>();
        Renderer predictor = sm.dontCast.GetComponent<Renderer>();
        Assert.False(predictor.enabled);
        Down(KeyCode.D);
        Frames(3);
        Assert.True(predictor.enabled);
        // A while crouched casts one clone at the spawner for about 30 energy.
        Hold(1, KeyCode.A);
        GameObject first = Assert.Single(sm.specClones);
        Assert.Equal(0f, Vector3.Distance(sm.spawner.position, first.transform.position), 0);
        Assert.InRange(male.Energy, 70f, 71f);
        Frames(70);
        Hold(1, KeyCode.A);
        Assert.Single(sm.specClones);   // none cast into the first one: the predictor overlaps it
        Up(KeyCode.D);
        // After 20 frames of S he casts from another place, and the new clone replaces the first:
        // the list still holds one, and the first object is destroyed.
        Hold(20, KeyCode.S);
        Down(KeyCode.D);
        Frames(3);
        Hold(1, KeyCode.A);
        GameObject second = Assert.Single(sm.specClones);   // one clone kept
        // == null uses Unity's overloaded equality, which is true once the object has been
        // destroyed.
        Assert.True(first == null);
        Up(KeyCode.D);
        Frames(1);
        Assert.False(predictor.enabled);
        // The kept clone must be gone within 30 s. A RemoveClone made by hand with a 1 s timer is
        // inactive by 1.1 s; reactivating it must restart its timer, so two frames later it is
        // still active.
        EngineHost.RunSeconds(30f);
        Assert.Empty(sm.specClones);
        Assert.True(second == null);
        RemoveClone reused = Make<RemoveClone>("Clone", Vector3.zero, (g, r) => r.timeTillDisable = 1f);
        EngineHost.RunSeconds(1.1f);
        Assert.False(reused.gameObject.activeSelf);
        reused.gameObject.SetActive(true);  // used again: it stays its full time
        Frames(2);
        Assert.True(reused.gameObject.activeSelf);
    }

    /// <summary>
    /// He is cast 400 up. A and D together set his fall to -500 and cost about 30 energy. At that
    /// speed, with gravity only adding to it, 400 units take under 0.8 s, or 48 frames, within the
    /// 60-frame wait. The effect must start on landing and not before.
    /// </summary>
    [Fact]
    public void J30_MaleSlamWithLandingEffect()
    {
        Play();
        male.UnlockSlam();
        male.Energy = 100f;
        ParticleSystem slam = male.GetComponent<MaleSlamEffect>().slam;
        male.transform.position = new Vector3(0f, 400f, 0f);
        Frames(2);
        Hold(1, KeyCode.A, KeyCode.D);
        Assert.True(male.castingSlam);
        Assert.Equal(-500f, male.body2D.velocity.y);
        Assert.InRange(male.Energy, 70f, 71f);
        Assert.False(slam.isPlaying);
        for (int i = 0; i < 60 && !male.isOnGround; i++) Frames(1);
        Assert.True(slam.isPlaying);
        Assert.InRange(slam.transform.position.y, -1f, 50f);   // at his feet, as the ground check finds the ground
        Assert.Equal(1f, slam.transform.localScale.x);
        Assert.True(Playing("SFX_Power_Slam_01"));
    }

    /// <summary>
    /// Run plays at time scale 4 with the Animator's HorizontalSpeed at 500 less friction.
    /// Crouching shrinks the collider from 6 by 18 to 5 by 7.57, and standing up restores it.
    /// </summary>
    [Fact]
    public void J31_CharacterAnimation()
    {
        Play(() => GrabCrate(new Vector3(60f, 50f, 0f), 100f));
        Animator anim = male.GetComponent<Animator>();
        Frames(2);
        Assert.Equal("Idle", Clip(male));
        Down(KeyCode.F);
        Frames(5);
        Assert.Equal("Run", Clip(male));
        Assert.Equal(4f, male.GetComponent<SkeletonAnimation>().state.GetCurrent(0).TimeScale);
        Assert.True(anim.GetBool("Running"));
        Assert.Equal(500f - GroundFriction, anim.GetFloat("HorizontalSpeed"), 3);
        Up(KeyCode.F);
        Down(KeyCode.D);
        Frames(5);
        Assert.Equal("Crouch", Clip(male));
        Assert.True(anim.GetBool("Crouching"));
        Assert.Equal(new Vector2(5f, 7.57f), male.collider.size);
        Up(KeyCode.D);
        Frames(5);
        Assert.Equal("Idle", Clip(male));
        Assert.Equal(new Vector2(6f, 18f), male.collider.size);
        Hold(2, KeyCode.A);   // picks the crate up: the carry overlay on track 1
        Assert.Equal("Carry", Clip(male, 1));
        Assert.True(anim.GetBool("Grabbing"));
    }

    /// <summary>
    /// Holding E for 20 frames climbs him, then 5 frames with only A held keep him still on the
    /// vine. Letting go must then play InAir at time scale 0.5.
    /// </summary>
    [Fact]
    public void J31_TheClipAfterAStillClimbPlays()
    {
        Play(() => Identified(Box("Vine", new Vector3(0f, 300f, 0f), "Climbable", new Vector2(400f, 800f)), "VineVertical"));
        Down(KeyCode.A, KeyCode.E);
        Frames(20);
        Up(KeyCode.E);
        Frames(5);             // holds still on the vine, then lets go
        Up(KeyCode.A);
        Frames(5);
        Assert.Equal("InAir", Clip(male));
        Assert.Equal(0.5f, male.GetComponent<SkeletonAnimation>().state.GetCurrent(0).TimeScale);
    }

    /// <summary>
    /// The ramp is 600 long, centred at (465, 103) and turned 20°. Half of its length spans 300·cos
    /// 20° ≈ 282 in x, which puts its foot near x 183. Its top rises about 0.36 per unit of x (tan
    /// 20°), so y 80 is reached some 220 right of the foot.
    /// </summary>
    [Fact]
    public void J32_SlopesPushTheCharacterUpARamp()
    {
        // a 20° ramp rising from the ground at x 180
        Play(() => Scenes.Ground("Ramp", 465f, 103f, 600f, 20f).transform.rotation = Quaternion.Euler(0f, 0f, 20f));
        Frames(60);
        // He stands at x 0, short of the foot, so Physics2D finds no ramp under his middle and he
        // stays at y 0.
        Assert.Equal(0f, male.transform.position.y, 1);                    // the slanted hit ahead does not lift him
        Assert.True(male.isOnGround && male.body2D.velocity.y == 0f);
        Assert.Equal(0f, female.body2D.velocity.y);                        // flat ground under her: nothing
        Hold(50, KeyCode.F);
        Assert.True(male.transform.position.y > 80f);                      // he walks up the ramp
    }

    /// <summary>
    /// Her ramp is the mirror of his: centred at x -885 and turned -20°, it spans x from about
    /// -1167 to -603 and rises to the left. Ninety frames of J from -200 take her up it.
    /// </summary>
    [Fact]
    public void J32_BothWalkDownARampAndOnOntoTheGround()
    {
        // his ramp rises from x 180 to the right, hers from x -600 to the left
        Play(() =>
        {
            Scenes.Ground("Ramp", 465f, 103f, 600f, 20f).transform.rotation = Quaternion.Euler(0f, 0f, 20f);
            Scenes.Ground("Ramp", -885f, 103f, 600f, 20f).transform.rotation = Quaternion.Euler(0f, 0f, -20f);
        });
        Hold(50, KeyCode.F);
        Hold(90, KeyCode.J);
        Assert.True(male.transform.position.y > 80f && female.transform.position.y > 80f);
        // Walking back, he must end left of -310 and she right of -560 before the checks, both on
        // the flat ground at y 0.
        Hold(90, KeyCode.S);
        Hold(60, KeyCode.L);
        Frames(30);
        Assert.True(male.transform.position.x < -310f && female.transform.position.x > -560f);   // clear of the slope rays
        foreach (Characters c in new Characters[] { male, female })
        {
            Assert.Equal(0f, c.transform.position.y, 1);
            Assert.True(c.isOnGround);
        }
    }

    /// <summary>
    /// 100 frames are about 83 steps at 500 less friction, near 830 units from x 0. That is just
    /// enough to pass the tutorial checkpoint at x 800, which the save file must record as
    /// currentCPX 800.
    /// </summary>
    [Fact]
    public void J33_Checkpoints()
    {
        Play();
        CheckPoints cp = UnityEngine.Object.FindObjectOfType<CheckPoints>();
        Hold(100, KeyCode.F);
        Assert.Equal(cp.transform.position, GameController.gController.currentCheckPoint);
        Assert.True(cp.GetComponentInChildren<Animator>().GetBool("isActive"));
        Assert.True(cp.GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.True(GameController.gController.hasSaved);
        Assert.Contains("\"currentCPX\":800", File.ReadAllText(Path.Combine(dataDir, "PlayerData.json")));
    }

    /// <summary>
    /// The second checkpoint at x 1200 lies within the reach of the 150 frames, about 1250. Only
    /// the last checkpoint reached stays in checkPoints, and running back for 150 frames takes him
    /// past 800 again, so the first becomes current once more.
    /// </summary>
    [Fact]
    public void J33_OnlyTheLastCheckpointStaysLit()
    {
        CheckPoints second = null;
        Play(() => second = Scenes.CheckPoint(new Vector3(1200f, 150f, 0f)));
        CheckPoints first = UnityEngine.Object.FindObjectOfType<CheckPoints>();
        GameController gc = GameController.gController;
        Hold(150, KeyCode.F);   // through both
        Assert.Equal(second.gameObject, Assert.Single(gc.checkPoints));
        Assert.Equal(1, gc.checkPointIndex);
        Assert.False(first.GetComponentInChildren<Animator>().GetBool("isActive"));
        Assert.False(first.GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.True(second.GetComponentInChildren<ParticleSystem>().isPlaying);
        Hold(150, KeyCode.S);   // back to the first
        Assert.Equal(first.gameObject, Assert.Single(gc.checkPoints));
        Assert.Equal(first.transform.position, gc.currentCheckPoint);
        Assert.True(first.GetComponentInChildren<Animator>().GetBool("isActive"));
        Assert.False(second.GetComponentInChildren<Animator>().GetBool("isActive"));
    }

    [Fact]
    public void J34_DeathAndRespawn()
    {
        // The spikes trigger spans x 1050 to 1150 and y 0 to 300, so running right reaches it
        // within the 200-frame cap. Its ObjectDestroyer must set CharacterDeath.isDead.
        Play(() => Box("Spikes", new Vector3(1100f, 150f, 0f), "Untagged", new Vector2(100f, 300f)).AddComponent<ObjectDestroyer>());
        Camera cam = Camera.main;
        Down(KeyCode.F);
        for (int i = 0; i < 200 && !CharacterDeath.isDead; i++) Frames(1);
        Up(KeyCode.F);
        float died = Time.time;
        Assert.True(CharacterDeath.isDead);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.False(cam.GetComponent<ComplexCamera>().enabled);
        Assert.Equal(male.transform.position.x, cam.transform.position.x, 0);
        Assert.True(male.isStuned && female.isStuned);
        Assert.Contains("Death", MasterAudio.FiredCustomEvents);
        Assert.False(CharacterDeath.GUICanvas.activeSelf);

        for (int i = 0; i < 300 && !CharacterDeath.charactersAreMoving; i++) Frames(1);
        Assert.InRange(Time.time - died, 0.95f, 1.05f);   // one respawn (both colliders touched): 0.5 s, then a 0.5 s fade
        Vector3 checkpoint = GameController.gController.currentCheckPoint;
        Assert.Equal(800f, checkpoint.x);
        // Both characters are put on the checkpoint itself at x 800, even though only he ran into
        // the spikes.
        Assert.Equal(checkpoint, male.transform.position);
        Assert.Equal(checkpoint, female.transform.position);
        Assert.Equal(1f, cam.GetComponent<ScreenOverlay>().intensity);
        for (int i = 0; i < 300 && CharacterDeath.isDead; i++) Frames(1);
        Assert.False(CharacterDeath.isDead);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(cam.GetComponent<ComplexCamera>().enabled);
        Assert.True(CharacterDeath.GUICanvas.activeSelf);
        Assert.False(male.isStuned || female.isStuned);
        // Respawn must leave him with 50 energy.
        Assert.Equal(50f, male.Energy, 0);
        Frames(60);                                       // he died running: he lands at the checkpoint
        Assert.Equal(800f, male.transform.position.x, 0);
        Assert.Equal(0f, male.transform.position.y, 0);
        Assert.True(male.isOnGround);
    }

    [Fact]
    public void J34_RespawnResetsThePuzzles()
    {
        // The block starts at (300, 50) and is moved to (500, 300) by hand. Calling CharacterDied
        // directly starts the same death without a hazard, and 2 s cover the respawn. By then the
        // block must be back, the clone destroyed, and the Night King's animator reset with the
        // checked triggers shown.
        MoveBackToOriginalPosition block = null;
        NKResetScript nk = null;
        GameObject clone = null;
        Play(() =>
        {
            block = Scenes.Obj("Block", new Vector3(300f, 50f, 0f)).AddComponent<MoveBackToOriginalPosition>();
            clone = Scenes.Obj("Spectral Clone", new Vector3(120f, 105f, 0f));
            clone.AddComponent<SpectralClone1>();
            GameObject boss = Scenes.Obj("Night King", new Vector3(3000f, 100f, 0f));
            Animator nkAnim = boss.AddComponent<Animator>();
            nk = Scenes.Add<NKResetScript>(Scenes.Obj("NK Reset", new Vector3(3000f, 100f, 0f)), r =>
            {
                r.NKAnim = nkAnim;
                r.isFirstCheckpoint = true;
                r.level9Trigger = Scenes.Obj("Level9 Trigger", Vector3.zero, null, false);
                r.trigger21 = Scenes.Obj("Trigger 2.1", Vector3.zero, null, false);
                r.trigger22 = Scenes.Obj("Trigger 2.2", Vector3.zero, null, false);
                r.trigger23 = Scenes.Obj("Trigger 2.3", Vector3.zero, null, false);
                r.trigger24 = Scenes.Obj("Trigger 2.4", Vector3.zero, null, false);
            });
        });
        block.transform.position = new Vector3(500f, 300f, 0f);   // pushed about
        nk.NKAnim.SetBool("Level9", true);
        CharacterDeath.CharacterDied(male.gameObject);
        EngineHost.RunSeconds(2f);
        Assert.Equal(new Vector3(300f, 50f, 0f), block.transform.position);
        Assert.True(clone == null);
        Assert.True(nk.NKAnim.GetBool("NKReset"));
        Assert.False(nk.NKAnim.GetBool("Level9"));
        Assert.True(nk.level9Trigger.activeSelf && nk.trigger21.activeSelf && nk.trigger24.activeSelf);
    }
}
