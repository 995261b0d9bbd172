// Jobs J55-J68: enemies and animals, camera and effects, and the rules they rest on.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using DigitalRuby.RainMaker;
using Spine.Unity;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>
/// Tests enemies, animals, cameras and visual and sound effects by building objects at run time and
/// checking their component state. Each test opens the master scene through Master, or builds a
/// plain camera, and then lays its own objects with the Lay, Box, Snake, Koala and Thrown helpers.
/// It drives time and input through EngineHost and Frames and then asserts on fields, animations,
/// velocities and camera values. The gc and cCam properties look the game controller and the main
/// camera's ComplexCamera up again on every read, so they follow whatever scene is loaded. Some
/// tests also set static fields, such as the thrown-object flags, in mid-run.
/// </summary>
public class EnemyCameraEffectTests : GameTest
{
    /// <summary>
    /// Read from the static controller on every access, so after a scene load it gives the
    /// controller that is current at that moment.
    /// </summary>
    static GameController gc { get { return GameController.gController; } }
    /// <summary>
    /// Looks up Camera.main each time, so it returns null once no camera tagged main is present.
    /// </summary>
    static ComplexCamera cCam { get { return Camera.main.GetComponent<ComplexCamera>(); } }

    /// <summary>
    /// Most tests start here, so their objects are laid into a scene that already holds both
    /// characters, the controller and the complex camera.
    /// </summary>
    static void Master()
    {
        EngineHost.Open("MasterScene");
        // Two frames pass before a test lays anything, so the scene's own objects have already
        // stepped.
        Frames(2);
    }

    // lays one object out as a scene would, its components set up in setup
    static GameObject Lay(string name, Vector3 position, Action<GameObject> setup)
    {
        // Set inside the lambda, so the value returned is the object made by the Build call.
        GameObject g = null;
        // The object is created and configured in the same Build call, so the fields set in setup
        // are in place when its components first run.
        EngineHost.Build(() => { g = Scenes.Obj(name, position); setup(g); });
        return g;
    }

    static T Get<T>(object o, string field)
    {
        // Reads a public or private instance field by name through reflection. A missing name
        // makes GetField return null and throws on GetValue, and a type that does not match T
        // throws on the cast.
        return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
    }

    /// <summary>
    /// Always sets z to 0, which keeps the character on the plane of the 2D colliders.
    /// </summary>
    static void Place(GameObject g, float x, float y) { g.transform.position = new Vector3(x, y, 0f); }

    static BoxCollider2D Box(GameObject g, float w, float h, bool trigger)
    {
        // Sizes are in world units before scale, and trigger selects between an overlap area and a
        // solid body.
        return Scenes.Add<BoxCollider2D>(g, c => { c.size = new Vector2(w, h); c.isTrigger = trigger; });
    }

    /// <summary>
    /// A prefab with no gravity, a 30-unit circle collider and a BatController. The spawner gets it
    /// through its bat field.
    /// </summary>
    static GameObject BatPrefab()
    {
        // The prefab's root object has to be called "Bat", because the test looks the spawned bat
        // up as GameObject.Find("Bat").
        return Scenes.Prefab("Bat Prefab", g =>
        {
            g.AddComponent<SpriteRenderer>();
            g.AddComponent<Rigidbody2D>().gravityScale = 0f;   // it flies
            Scenes.Add<CircleCollider2D>(g, c => c.radius = 30f);
            g.AddComponent<BatController>();
        });
    }

    [Fact]
    public void J55_BatSpawnsComesAtTheCharacterAndFleesACrouch()
    {
        Master();
        // The trigger box is 200 by 800 and centred at (0, 300), so it covers x from -100 to 100
        // and y from -100 to 700, which is the male's starting place.
        BatSpawner sp = Lay("Bat Spawner", new Vector3(0f, 300f, 0f), g =>
        {
            Box(g, 200f, 800f, true);
            // Because spawnOnce is set, a single entry spawns a single bat and the area is never
            // armed again.
            Scenes.Add<BatSpawner>(g, s => { s.bat = BatPrefab(); s.spawnOnce = true; s.batMovementSpeed = 300f; s.spawnCoolDown = 1f; });
        }).GetComponent<BatSpawner>();
        Frames(2);
        // The spawner records which character entered, and it turns off its own trigger so that he
        // cannot enter again.
        Assert.Same(gc.male, sp.characterThatTriggered);
        Assert.False(sp.GetComponent<BoxCollider2D>().enabled);
        // No bat is present at 2.9 s, but one is found at 4.1 s, so the spawn falls between these
        // two times.
        EngineHost.RunSeconds(2.9f);
        Assert.Null(GameObject.Find("Bat"));
        EngineHost.Hold(KeyCode.D);          // he crouches as it comes down at him
        EngineHost.RunSeconds(1.2f);
        GameObject bat = GameObject.Find("Bat");
        Assert.Same(sp.transform, bat.transform.parent);
        // The spawner passes its batMovementSpeed on to the bat it creates.
        Assert.Equal(300f, bat.GetComponent<BatController>().movementSpeed);
        Assert.False(bat.GetComponent<CircleCollider2D>().enabled);   // it flees, untouched
        Assert.False(cCam.shake);
        // Both components are positive, up and to the right and under 400, which means the bat is
        // moving away from him.
        Vector2 v = bat.GetComponent<Rigidbody2D>().velocity;
        Assert.InRange(v.x, 100f, 399f);
        Assert.InRange(v.y, 100f, 399f);
        EngineHost.RunSeconds(5f);
        EngineHost.Release(KeyCode.D);
        // Unity's overloaded == returns true for a destroyed object, so this checks that the bat
        // has been removed, not that the reference was cleared.
        Assert.True(bat == null);
        Assert.False(sp.GetComponent<BoxCollider2D>().enabled); // once only
        // The camera's child particle system plays only when a bat touches a character, and none
        // did here.
        Assert.False(Camera.main.GetComponentInChildren<ParticleSystem>().isPlaying);

        // a bullet leaving the screen is removed
        GameObject bullet = Lay("Bullet", Camera.main.transform.position + Vector3.forward * 1000f, g =>
        {
            g.AddComponent<SpriteRenderer>();
            g.AddComponent<Bullet>();
        });
        Frames(1);
        // A 5000-unit step to the right puts it far outside the orthographic view, and one frame
        // is enough for it to be destroyed.
        bullet.transform.position += new Vector3(5000f, 0f, 0f);
        Frames(1);
        Assert.True(bullet == null);
    }

    [Fact]
    public void J55_BatTouchedShakesTheCameraAndTheSpawnerRearms()
    {
        Master();
        // Centred at x -200 with a width of 100, the box covers -250 to -150, so only the female
        // is inside it at the start.
        BatSpawner sp = Lay("Bat Spawner", new Vector3(-200f, 300f, 0f), g =>
        {
            Box(g, 100f, 800f, true);
            // Unlike the first bat test, spawnOnce is left unset here, and the 2 s cooldown
            // decides when the area can spawn again.
            Scenes.Add<BatSpawner>(g, s => { s.bat = BatPrefab(); s.spawnTimeDelay = 0.5f; s.spawnCoolDown = 2f; });
        }).GetComponent<BatSpawner>();
        Frames(2);
        // isMale false records that the female was the one who entered, and femaleDM is then taken
        // from the controller.
        Assert.False(sp.isMale);
        Assert.Same(gc.femaleDM, sp.femaleDM);
        EngineHost.RunSeconds(1.5f); // it comes down at her, 150 above her feet, and touches her head
        GameObject bat = GameObject.Find("Bat");
        // The touch starts the camera's particle burst and its shake, and the bat then turns off
        // its collider so it cannot hit twice.
        Assert.True(Camera.main.GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.True(cCam.shake);
        Assert.False(bat.GetComponent<CircleCollider2D>().enabled);
        Assert.True(bat.GetComponent<Rigidbody2D>().velocity.x >= 100f);
        // A snapshot of the live bats, used to tell a newly spawned bat from the first one.
        BatController[] before = UnityEngine.Object.FindObjectsOfType<BatController>();
        EngineHost.RunSeconds(1.5f); // 2 s after the entry the area is armed again: she is still in it
        // A BatController that was missing from the snapshot shows the spawner re-armed and
        // spawned again while the female was still standing in the area.
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<BatController>(), b => !before.Contains(b));
    }

    // a snake on the ground facing left; its body and attack range are on Ignore Raycast, out of the ray it casts
    static SnakeController Snake(float x)
    {
        // Laid at y 50 with a default Rigidbody2D, so it falls under gravity onto the ground the
        // test expects.
        return Lay("Snake", new Vector3(x, 50f, 0f), g =>
        {
            // The root object goes on the Snake layer, while its children are moved to Ignore
            // Raycast.
            g.layer = LayerMask.NameToLayer("Snake");
            g.AddComponent<Rigidbody2D>();
            GameObject body = Scenes.Obj("Body", Vector3.zero, g.transform), range = Scenes.Obj("Attack Range", Vector3.zero, g.transform);
            body.layer = range.layer = LayerMask.NameToLayer("Ignore Raycast");
            Box(body, 160f, 100f, false);
            // The attack range is a 250-radius trigger, so a character closer than 250 to the
            // snake's centre is inside it.
            Scenes.Add<CircleCollider2D>(range, c => { c.isTrigger = true; c.radius = 250f; });
            // Only the Ground layer is used for the snake's ground check.
            Scenes.Add<SnakeController>(g, s => s.collisionGroundLayers = LayerMask.GetMask("Ground"));
        }).GetComponent<SnakeController>();
    }

    [Fact]
    public void J56_SnakeWarnsLungesKnocksBackAndStuns()
    {
        Master();
        // The male starts 800 units from the snake at x 2800, which is outside its 250 attack
        // range.
        Place(gc.male, 2000f, 0f); // facing the snake, his clone predictor before him
        Place(gc.female, 1800f, 0f);
        SnakeController snake = Snake(2800f);
        Frames(2);
        Assert.Equal(SnakeController.SnakeStates.PATROL, snake.curState);
        Assert.True(snake.isOnGround);
        // The patrol moves at -200 on x, which is to the left and toward the characters.
        Assert.Equal(-200f, snake.GetComponent<Rigidbody2D>().velocity.x);
        SnakeController.SnakeStates seen = snake.curState;
        // Waits frame by frame, up to 300 frames, for the snake to enter WARN, and leaves the loop
        // as soon as it does.
        for (int i = 0; i < 300 && seen != SnakeController.SnakeStates.WARN; i++) { Frames(1); seen = snake.curState; }
        EngineHost.Hold(KeyCode.F); // it stops to warn him; he walks on into its range, and stops as it attacks
        // F stays held until the attack state begins, for up to 120 frames.
        for (int i = 0; i < 120 && snake.curState != SnakeController.SnakeStates.ATTACK; i++) Frames(1);
        EngineHost.Release(KeyCode.F);
        // Runs up to 300 more frames until the attack lands and the male is stunned.
        for (int i = 0; i < 300 && !gc.maleDM.isStuned; i++) Frames(1);
        Assert.True(gc.maleDM.isStuned);
        Assert.True(cCam.shake);
        // The knockback throws him left, faster than 500 units a second.
        Assert.True(gc.male.GetComponent<Rigidbody2D>().velocity.x < -500f);
        Frames(2);
        // Right after its attack, the snake drops back to IDLE.
        Assert.Equal(SnakeController.SnakeStates.IDLE, snake.curState);
        EngineHost.RunSeconds(4.5f);
        // The stun is still on 4.5 s later and has ended by 5.5 s, so its length falls between
        // those two times.
        Assert.True(gc.maleDM.isStuned);
        EngineHost.RunSeconds(1f);
        Assert.False(gc.maleDM.isStuned);
        Assert.Equal(SnakeController.SnakeStates.IDLE, snake.curState);
        // Holding S for 90 frames takes him far enough away that the snake loses sight of him and
        // goes back to patrolling.
        Hold(90, KeyCode.S); // he gets out of its sight
        Assert.Equal(SnakeController.SnakeStates.PATROL, snake.curState);
    }

    [Fact]
    public void J56_SnakeTurnsAtAWaypointAndIsBlindBehindAWall()
    {
        Master();
        Place(gc.female, 2000f, 0f);
        Place(gc.male, 1800f, 0f);
        // The turning snake patrols toward a waypoint at 3200. The blind snake stands at 2700, and
        // the wall at 2300 lies between it and the female at 2000.
        SnakeController turning = Snake(3500f), blind = Snake(2700f);
        // The snake recognises the waypoint by its "Snake Waypoint" tag, and the thin trigger is
        // what it walks into.
        Lay("Snake Waypoint", new Vector3(3200f, 100f, 0f), g => { g.tag = "Snake Waypoint"; Box(g, 20f, 100f, true); });
        // A solid box 300 high centred at y 150 blocks everything from 0 to 300, which is where a
        // ray toward the female would pass.
        Lay("Wall", new Vector3(2300f, 150f, 0f), g => Box(g, 40f, 300f, false));
        EngineHost.RunSeconds(0.8f);
        Assert.Equal(SnakeController.SnakeStates.PATROL, blind.curState); // the female is 500 away, behind the wall
        // Turning to face right sets localScale.x to -1, because the snake faces left at scale 1.
        Assert.Equal(-1f, turning.transform.localScale.x);
        Assert.True(turning.isFacingRight);
        Assert.Equal(200f, turning.GetComponent<Rigidbody2D>().velocity.x);
    }

    static KoalaBehavior Koala(float x, float y, float height, bool patrol)
    {
        // Sets up the two shake icons and the patrol flag, which KoalaBehavior reads when the
        // koala is laid.
        return Lay("Koala", new Vector3(x, y, 0f), g =>
        {
            g.AddComponent<SkeletonAnimation>();
            // The trigger box's height sets how far it reaches, and the two koala tests choose the
            // height so that it does or does not cover a character.
            Box(g, 200f, height, true);
            g.AddComponent<PolygonCollider2D>();
            Scenes.Add<KoalaBehavior>(g, k =>
            {
                k.shakeLeftIcon = Scenes.Obj("Shake Left Icon", Vector3.zero);
                k.shakeRightIcon = Scenes.Obj("Shake Right Icon", Vector3.zero);
                k.doesPatrol = patrol;
            });
        }).GetComponent<KoalaBehavior>();
    }

    [Fact]
    public void J57_KoalaClingsToTheMaleUntilHeShakesItOff()
    {
        Master();
        // The trigger is 600 high centred at y 400, so it covers y from 100 to 700 and x from -100
        // to 100, and the male is inside it from the first frame.
        KoalaBehavior koala = Koala(0f, 400f, 600f, false);
        GameObject left = koala.shakeLeftIcon, right = koala.shakeRightIcon;
        SkeletonAnimation anim = koala.GetComponent<SkeletonAnimation>();
        Frames(3);
        Assert.Equal("ClingToFace", anim.state.GetCurrent(0).Animation.Name);
        Assert.True(gc.maleDM.isStuned);
        Assert.False(gc.femaleDM.isStuned);
        // While the koala clings to him, his gravity scale is set to 100.
        Assert.Equal(100f, gc.male.GetComponent<Rigidbody2D>().gravityScale);
        Assert.True(cCam.shake);
        // Only the left shake icon shows while the koala holds the male.
        Assert.True(left.activeSelf);
        Assert.False(right.activeSelf);
        // The koala stays 125 above his position. Precision 1 compares the two values after
        // rounding each to one decimal place.
        Assert.Equal(gc.male.transform.position.y + 125f, koala.transform.position.y, 1);
        Hold(20, KeyCode.F); // held counts once
        // Each round is one frame of S and then one frame of F. After six rounds he is still
        // stunned, and the seventh frees him, so it takes seven pairs of alternating presses.
        for (int i = 0; i < 7; i++) { Hold(1, KeyCode.S); Hold(1, KeyCode.F); if (i == 5) Assert.True(gc.maleDM.isStuned); }
        Assert.False(gc.maleDM.isStuned);
        Assert.False(left.activeSelf);
        Assert.Equal("Jump", anim.state.GetCurrent(0).Animation.Name);
        // Once the male has shaken it off, the koala turns off its polygon collider and is
        // destroyed within 5 s.
        Assert.False(koala.GetComponent<PolygonCollider2D>().enabled);
        EngineHost.RunSeconds(5f);
        Assert.True(koala == null);
    }

    [Fact]
    public void J57_PatrollingKoalaClimbsAndTakesOnlyOneCharacter()
    {
        Master();
        // Its box is 300 high and centred at (-200, 350), covering y 200 to 500. With patrol on it
        // climbs instead of grabbing at once.
        KoalaBehavior koala = Koala(-200f, 350f, 300f, true);
        SkeletonAnimation anim = koala.GetComponent<SkeletonAnimation>();
        EngineHost.RunSeconds(1f);
        Assert.Equal("Climb/Up", anim.state.GetCurrent(0).Animation.Name);
        // With gravity off, the Rigidbody2D does not pull it back down while it climbs.
        Assert.Equal(0f, koala.body2D.gravityScale);
        Assert.InRange(koala.transform.position.y, 395f, 405f); // 50 a second up from 350
        Hold(10, KeyCode.O); // the female jumps into it
        EngineHost.RunSeconds(0.5f);
        Assert.Equal("ClingToFace", anim.state.GetCurrent(0).Animation.Name);
        // Grabbing a character sets doesPatrol to false.
        Assert.False(koala.doesPatrol);
        Assert.True(gc.femaleDM.isStuned);
        Assert.True(koala.shakeRightIcon.activeSelf);
        // Putting the male on top of the clinging koala tests that it holds on to one character
        // only.
        Place(gc.male, koala.transform.position.x, koala.transform.position.y);
        Frames(3);
        Assert.False(gc.maleDM.isStuned);
        // Precision 0 rounds both values to whole units.
        Assert.Equal(gc.female.transform.position.y + 125f, koala.transform.position.y, 0);
    }

    [Fact]
    public void J58_NightKingPatrolsBetweenWaypointsAndKillsOnTouch()
    {
        Master();
        // The behaviour patrols between the transforms in navPoints, in array order, starting with
        // A at 1800 and then B at 1200.
        Transform[] nav = { Lay("Nav A", new Vector3(1800f, 150f, 0f), g => { g.tag = "WayPoint"; Box(g, 20f, 20f, true); }).transform,
            Lay("Nav B", new Vector3(1200f, 150f, 0f), g => { g.tag = "WayPoint"; Box(g, 20f, 20f, true); }).transform };
        // Starts halfway between the two waypoints, at x 1500.
        NightKingBehavior boss = Lay("Night King", new Vector3(1500f, 150f, 0f), g =>
        {
            g.AddComponent<Rigidbody2D>();
            Box(g, 100f, 100f, true);
            g.AddComponent<NightKingDataModel>();
            Scenes.Add<NightKingBehavior>(g, b => b.navPoints = nav);
        }).GetComponent<NightKingBehavior>();
        NightKingDataModel data = boss.GetComponent<NightKingDataModel>();
        EngineHost.RunSeconds(0.2f);
        // After 0.2 s it has not moved, so it idles before its first leg.
        Assert.Equal(1500f, boss.transform.position.x); // idles first
        EngineHost.RunSeconds(0.9f);
        Assert.Equal(1800f, boss.transform.position.x, 0);
        // While heading right toward 1800 its localScale.x is -1, and on the way back to 1200 it
        // is 1.
        Assert.Equal(-1f, boss.transform.localScale.x);
        Assert.False(data.maleWithinProxmity);
        // Placed at 1500, 300 units from the boss at 1800, yet the proximity flag turns on, so the
        // flag covers a wider area than the boss's 100-unit box.
        Place(gc.male, 1500f, 105f);
        Frames(1);
        Assert.True(data.maleWithinProxmity);
        Assert.False(data.femaleWithinProximity);
        EngineHost.RunSeconds(0.6f);
        // A character's death is recorded in the static CharacterDeath.isDead and halves
        // Time.timeScale.
        Assert.True(CharacterDeath.isDead);
        Assert.Equal(0.5f, Time.timeScale);
        EngineHost.RunSeconds(0.4f);
        Assert.Equal(1200f, boss.transform.position.x, 0);
        Assert.Equal(1f, boss.transform.localScale.x);
        // canSpawn is private, so it is read through the Get helper.
        Assert.False(Get<bool>(boss, "canSpawn")); // the last waypoint wraps the patrol round
    }

    [Fact]
    public void J59_MonkeyGuideAnimatesAndHandsOverTheAmulet()
    {
        Master();
        // The amulet icon is the first child of the GUI Amulet object and starts out inactive.
        GameObject amulet = GameObject.Find("GUI Amulet").transform.GetChild(0).gameObject;
        Assert.False(amulet.activeSelf);
        TutMonkeyAnimControls monkey = Lay("Tutorial Monkey", new Vector3(600f, 100f, 0f), g =>
        {
            g.layer = LayerMask.NameToLayer("Monkey");
            g.AddComponent<Rigidbody2D>();
            Box(g, 80f, 120f, false);
            Animator a = g.AddComponent<Animator>();
            SkeletonAnimator sa = g.AddComponent<SkeletonAnimator>();
            // The mover's ground check uses only the Ground layer, the same as the snake's.
            MonkeyPathFinding p = Scenes.Add<MonkeyPathFinding>(g, m => m.collisionGroundLayers = LayerMask.GetMask("Ground"));
            Scenes.Add<TutMonkeyAnimControls>(g, c => { c.anim = a; c.sA = sa; c.mPF = p; });
        }).GetComponent<TutMonkeyAnimControls>();
        // At x 700 the stop is 100 to the right of the monkey, and 0.5 s at 200 a second brings it
        // there.
        MonkeyWayPoints stop = Lay("Monkey Stop", new Vector3(700f, 100f, 0f), g =>
        {
            Scenes.Add<CircleCollider2D>(g, c => { c.isTrigger = true; c.radius = 20f; });
            Scenes.Add<MonkeyWayPoints>(g, w => w.isMonkeyStop = true);
        }).GetComponent<MonkeyWayPoints>();
        // The text box, the art and the final waypoint sit around x 150, and the male walks there
        // in the last part of the test.
        GameObject textBox = Lay("Amulet Text Box", new Vector3(150f, 105f, 0f), g => Box(g, 300f, 200f, true));
        GameObject art = Lay("Amulet Art", new Vector3(150f, 150f, 0f), g => g.AddComponent<SpriteRenderer>());
        MonkeyWayPoints final = Lay("Final Waypoint", new Vector3(150f, 105f, 0f), g =>
        {
            Scenes.Add<CircleCollider2D>(g, c => { c.isTrigger = true; c.radius = 50f; });
            Scenes.Add<MonkeyWayPoints>(g, w =>
            {
                w.isFinal = true; w.AmuletTextBox = textBox; w.amuletart = art;
                // The particle system is a child of the final waypoint and plays when the amulet
                // is handed over.
                w.receiveEffect = Scenes.Obj("Receive Effect", Vector3.zero, g.transform).AddComponent<ParticleSystem>();
            });
        }).GetComponent<MonkeyWayPoints>();
        // its mover animation walks it right, facing right
        monkey.isFacingRight = monkey.isWalking = true;
        // The velocity is set by hand, so the monkey moves without its path-finding choosing a
        // route.
        monkey.GetComponent<Rigidbody2D>().velocity = new Vector2(200f, 0f);
        Animator anim = monkey.anim;
        Frames(3);
        Assert.True(anim.GetBool("OnGround"));
        // While facing right the skeleton is flipped, so its art must be drawn facing left.
        Assert.True(monkey.sA.skeleton.flipX);
        Assert.True(anim.GetBool("isWalking"));
        Assert.False(anim.GetBool("isIdle"));
        EngineHost.RunSeconds(0.5f);
        // The monkey stop turns its own component off once the monkey has reached it.
        Assert.False(stop.enabled);
        // With idle and walking both set, the animator bools show which one takes priority.
        monkey.isIdle = monkey.enterJump = true;
        monkey.isFacingRight = false;
        Frames(1);
        Assert.True(anim.GetBool("isIdle")); // idle wins over walking
        Assert.False(anim.GetBool("isWalking"));
        Assert.True(anim.GetBool("jumpEnter"));
        Assert.False(monkey.sA.skeleton.flipX);

        Assert.True(final.enabled);
        // Holding F for 30 frames brings the male into the 50-radius trigger of the final
        // waypoint.
        Hold(30, KeyCode.F); // the male walks to the monkey's last waypoint
        Assert.True(amulet.activeSelf);
        Assert.True(final.receiveEffect.isPlaying);
        // After the handover the text box collider, the art, the trigger and the component itself
        // are all switched off, so the handover cannot happen a second time.
        Assert.False(textBox.GetComponent<BoxCollider2D>().enabled);
        Assert.False(art.activeSelf);
        Assert.False(final.GetComponent<CircleCollider2D>().enabled);
        Assert.False(final.enabled);
    }

    static GameObject Thrown(float x, float y, Vector2 velocity)
    {
        return Lay("Thrown Object", new Vector3(x, y, 0f), g =>
        {
            // The starting velocity is given to the body when it is built, so the object is
            // already falling as it is laid.
            Scenes.Add<Rigidbody2D>(g, b => b.velocity = velocity);
            Box(g, 20f, 20f, false);
            Scenes.Add<MonkeyThrownObject>(g, t =>
            {
                // Both prefabs are flat 100 by 20 solid boxes, and the ground they are left on is
                // found again by their clone names.
                t.slime = Scenes.Prefab("Slime", p => Box(p, 100f, 20f, false));
                t.moss = Scenes.Prefab("Moss", p => Box(p, 100f, 20f, false));
            });
        });
    }

    [Fact]
    public void J59_ThrownObjectLeavesMossOrSlimeAndShakesOnAHit()
    {
        Master();
        // Thrown while throwingSlime is still unset, so this one leaves moss.
        GameObject moss = Thrown(1000f, 200f, new Vector2(0f, -500f));
        Frames(1);
        // The flag is static and is read when each throw starts, so the two objects laid after it
        // both leave slime.
        MonkeyThrownObject.throwingSlime = true; // read as a throw starts
        GameObject slime = Thrown(1300f, 600f, new Vector2(0f, -500f));
        GameObject hit = Thrown(-200f, 400f, new Vector2(0f, -500f)); // onto the female
        EngineHost.RunSeconds(0.6f);
        // Also static, read as a thrown object lands, and removing the object depends on it.
        MonkeyThrownObject.deleteThrownObject = true; // read as it lands
        EngineHost.RunSeconds(0.6f);
        // All three thrown objects are destroyed, while the mess they leave stays behind as
        // separate objects.
        Assert.True(moss == null && slime == null && hit == null);
        Assert.True(cCam.shake);
        GameObject mossMade = GameObject.Find("Moss(Clone)"), slimeMade = GameObject.Find("Slime(Clone)");
        // Moss appears at the x where the object landed. Its y of about -20 is 30 below the spot
        // where it came to rest.
        Assert.Equal(1000f, mossMade.transform.position.x);
        Assert.InRange(mossMade.transform.position.y, -30f, -10f); // 30 below where it landed
        Assert.Equal(1300f, slimeMade.transform.position.x);
        // Exactly one Slime(Clone) collider exists, so the throw that hit the female left no
        // slime.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<BoxCollider2D>(), c => c.name == "Slime(Clone)"); // none from the hit
        EngineHost.RunSeconds(3f);
        // Slime disappears after a few seconds, but moss stays.
        Assert.True(slimeMade == null);
        Assert.False(mossMade == null);
    }

    [Fact]
    public void J60_CameraZoomsFollowsKeepsBothOnScreenAndShakes()
    {
        Master();
        Camera cam = Camera.main;
        // -100 is the midpoint of the two characters at the start.
        Assert.Equal(-100f, cam.transform.position.x, 1); // between them
        Assert.Equal(650f, cam.orthographicSize, 1); // the scene's closest zoom
        Place(gc.female, -1500f, 0f);
        Frames(1);
        // With the female moved to -1500, the centre follows the midpoint of the two characters
        // again.
        Assert.Equal(-750f, cam.transform.position.x, 1);
        // The expected size is 1500 × 0.95 × 1080 / 1920, about 801.6, which lies between the
        // closest zoom of 650 and the farthest of 950.
        Assert.Equal(1500f * 0.95f * 1080f / 1920f, cam.orthographicSize, 1);
        // Adds ground high enough for the male to stand at y 800.
        Lay("Ledge", Vector3.zero, g => Scenes.Ground("Ledge", 100f, 800f, 200f));
        Place(gc.female, -100f, 0f);
        Place(gc.male, 100f, 800f);          // up on the ledge
        Frames(2);
        // The characters are 800 apart in height, more than the width-based size, so the height
        // sets the size.
        Assert.Equal(800f, cam.orthographicSize, 1); // the height apart wins
        // The centre rises at most 375 above the lower character, plus an offset between 100 and
        // 200.
        Assert.InRange(cam.transform.position.y, 375f + 100f, 375f + 200f); // at most 375 (and the offset) above the lower
        Place(gc.male, 100f, 0f);
        Place(gc.female, -4000f, 0f);
        Frames(1);
        // The characters are 4100 apart, which would need a size well over 950, so the size stops
        // at the farthest zoom.
        Assert.Equal(950f, cam.orthographicSize); // the farthest out
        // Instead of the view widening further, the female is pushed back in, to 3 units inside
        // the left edge of the view.
        Assert.Equal(cam.ScreenToWorldPoint(Vector3.zero).x + 3f, gc.female.transform.position.x, 1); // held at the edge, by half her capsule's own width
        cCam.shake = true;
        Vector3 still = cam.transform.position;
        Frames(1);
        // Within a single frame of shake being set, the camera has moved away from where it stood.
        Assert.NotEqual(still, cam.transform.position);
        EngineHost.RunSeconds(1.5f);
        Assert.False(cCam.shake);
        // Shake ends by itself after 1.5 s, and shakeDuration is back at 1.5 for the next shake.
        Assert.Equal(1.5f, cCam.shakeDuration);
    }

    [Fact]
    public void J61_ZoomTriggersBossRoomAndGoHome()
    {
        Master();
        // An empty object named RoomCenterX at x 1500. Once the male is in the boss room, the
        // camera is drawn toward it.
        Lay("RoomCenterX", new Vector3(1500f, 0f, 0f), g => { });
        ZoomOutCam zoomOut = null;
        ZoomInCam zoomIn = null;
        GoHome home = null;
        EngineHost.Build(() =>
        {
            GameObject h = Scenes.Obj("Go Home", Vector3.zero);
            // Zoom Out is a child of Go Home placed at the origin, so its world position is (100,
            // 100). Zoom In stands at -850, next to the home target.
            GameObject o = Scenes.Obj("Zoom Out", new Vector3(100f, 100f, 0f), h.transform), i = Scenes.Obj("Zoom In", new Vector3(-850f, 100f, 0f));
            Box(o, 20f, 400f, true);
            Box(i, 20f, 400f, true);
            zoomOut = Scenes.Add<ZoomOutCam>(o, z => z.isBossRoomEntrance = true);
            zoomIn = Scenes.Add<ZoomInCam>(i, z => z.isBossRoomExit = true);
            // Each trigger holds a reference to the other, because entering one has to clear the
            // state of the other.
            zoomOut.zoomInCam = zoomIn;
            zoomIn.zoomOutCam = zoomOut;
            Transform target = Scenes.Obj("Home", new Vector3(-1000f, 50f, 0f)).transform;
            // Going home moves each character in the characters array to the target with its own
            // offset.
            home = Scenes.Add<GoHome>(h, g => { g.characters = new[] { gc.male.transform, gc.female.transform }; g.target = target; g.offset = new Vector2(0f, 55f); });
        });
        EngineHost.Hold(KeyCode.F); // the male walks into the boss room
        // Waits, up to 600 frames, for the male to reach the boss room trigger.
        for (int n = 0; n < 600 && !cCam.isBossRoom; n++) Frames(1);
        float camX = Camera.main.transform.position.x;
        EngineHost.RunSeconds(0.5f);
        Assert.True(zoomOut.didZoomOut);
        // The camera moves more than 100 units to the right within 0.5 s, pulled toward the room
        // centre at 1500.
        Assert.True(Camera.main.transform.position.x > camX + 100f); // drawn to the room's centre
        Assert.InRange(cCam.minZoomDistance, 400f, 1400f);
        Assert.InRange(cCam.maxZoomDistance, 1000f, 1400f);
        EngineHost.Release(KeyCode.F);

        // Pressing Equals for one frame triggers the return home.
        EngineHost.Hold(KeyCode.Equals);
        Frames(1);
        EngineHost.Release(KeyCode.Equals);
        // The target is at (-1000, 50) with offset (0, 55): the male ends up at -1000 + 150 = -850
        // and 50 + 55 = 105, and the female at -1000.
        Assert.Equal(new Vector3(-850f, 105f, 0f), gc.male.transform.position); // home, apart by 150
        Assert.Equal(-1000f, gc.female.transform.position.x);
        // Going home sets the zoom range back to 650 and 950 and clears both flags on the zoom-out
        // trigger.
        Assert.Equal(650f, cCam.minZoomDistance);
        Assert.Equal(950f, cCam.maxZoomDistance);
        Assert.False(zoomOut.didZoomOut || zoomOut.zoomOutDidEnter);
        // His home position at -850 is inside the zoom-in trigger, so the next frames register
        // leaving the boss room.
        Frames(2); // the male stands in the zoom-in trigger by his home: out of the boss room
        Assert.True(zoomIn.zoomInDidEnter);
        Assert.False(cCam.isBossRoom);
        Assert.Equal(650f, cCam.minZoomDistance, 1);
    }

    [Fact]
    public void J61_LeverZoomsTheCameraOut()
    {
        Master();
        LeverTrigger lever = null;
        // A CameraZoom on the lever ties the camera's zoom range to whether the lever is up or
        // down.
        EngineHost.Build(() => { lever = Scenes.Lever(new Vector3(0f, 100f, 0f)); lever.gameObject.AddComponent<CameraZoom>(); });
        EngineHost.RunSeconds(1f);
        // The ranges are wide because the zoom eases toward its targets over time, not in a single
        // jump.
        Assert.InRange(cCam.minZoomDistance, 300f, 650f); // lever up: toward 650 and 950
        Assert.InRange(cCam.maxZoomDistance, 950f, 951f);
        // One frame of A pulls the lever down.
        Hold(1, KeyCode.A);
        Assert.False(lever.isUp);
        EngineHost.RunSeconds(1f);
        // With the lever down, both limits move toward a wider view, between 1000 and 1500.
        Assert.InRange(cCam.minZoomDistance, 1000f, 1500f);
        Assert.InRange(cCam.maxZoomDistance, 1200f, 1500f);
    }

    [Fact]
    public void J62_OtherCamerasFollowTheirTargets()
    {
        Master();
        CameraFollow follow = null;
        CameraFollowTwo two = null;
        CameraFollowTwoObjects pair = null;
        EngineHost.Build(() =>
        {
            // The two corner objects at ±100 mark the bounds that CameraFollow keeps to when
            // cameraBoundaries is on.
            Scenes.Obj("BottomLeft", new Vector3(-100f, -100f, 0f));
            Scenes.Obj("UpperRight", new Vector3(100f, 100f, 0f));
            GameObject f = Scenes.Obj("Follow Camera", new Vector3(0f, 0f, -10f));
            f.AddComponent<Camera>();
            follow = Scenes.Add<CameraFollow>(f, c => c.cameraBoundaries = true);
            GameObject t = Scenes.Obj("Two Camera", Vector3.zero);
            t.AddComponent<Camera>();
            // The two targets are set directly on the camera, so it follows the male and the
            // female without searching for them.
            two = Scenes.Add<CameraFollowTwo>(t, c => { c.target1 = gc.male.transform; c.target2 = gc.female.transform; });
            GameObject p = Scenes.Obj("Pair Camera", new Vector3(0f, 0f, -10f));
            p.AddComponent<Camera>();
            pair = Scenes.Add<CameraFollowTwoObjects>(p, c => { c.player1 = gc.male.transform; c.player2 = gc.female.transform; });
        });
        EngineHost.RunSeconds(1f);
        // The follow camera chose the male as its target without being given one.
        Assert.Same(gc.male, follow.target);
        Assert.Equal(0f, follow.transform.position.y, 0);
        Place(gc.male, 300f, 0f);
        EngineHost.RunSeconds(1f);
        // The male is at 300, but the camera's x stops at 100, the UpperRight corner.
        Assert.Equal(100f, follow.transform.position.x, 0); // kept inside the bounds

        // The midpoint of the characters is what the two two-target cameras are compared to.
        Vector3 mid = (gc.male.transform.position + gc.female.transform.position) / 2f;
        Assert.Equal(mid.x, two.transform.position.x, 1f); // a unit aside
        Assert.Equal(mid.y, two.transform.position.y, 1f);
        // The CameraFollowTwo camera stands at z -1000, and the pair camera keeps the -10 it was
        // laid at.
        Assert.Equal(-1000f, two.transform.position.z);
        Assert.Equal(12f, two.GetComponent<Camera>().orthographicSize); // far apart: the largest size
        Assert.Equal(new Vector3(mid.x, mid.y, -10f), pair.transform.position);
    }

    static float Angle(Transform from, Transform to)
    {
        Vector3 d = to.position - from.position;
        // Gives the direction from one transform to another in degrees, moved into [0, 360). For
        // example, a target straight below gives -90 + 360 = 270, and one to the left gives (180 +
        // 360) % 360 = 180.
        return (Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg + 360f) % 360f;
    }

    [Fact]
    public void J63_ArrowsPointAtAnOffScreenCharacterAndTrackersTurn()
    {
        Master();
        GameObject maleArrow = null, femaleArrow = null;
        OffScreenArrows arrow = null;
        LookAt malePivot = null, femalePivot = null;
        EngineHost.Build(() =>
        {
            // The last argument creates the arrows inactive, so the arrow scripts are the only
            // thing that turns them on.
            maleArrow = Scenes.Obj("Male Arrow", Vector3.zero, null, false);
            femaleArrow = Scenes.Obj("Female Arrow", Vector3.zero, null, false);
            gc.male.AddComponent<MaleOffScreenArrow>().maleArrow = maleArrow;
            gc.female.AddComponent<FemaleOffScreenArrow>().femaleArrow = femaleArrow;
            arrow = Scenes.Obj("Off Screen Arrow", Vector3.zero).AddComponent<OffScreenArrows>();
            malePivot = Scenes.Obj("maleTrackerPivot", Vector3.zero).AddComponent<LookAt>();
            femalePivot = Scenes.Obj("femaleTrackerPivot", Vector3.zero).AddComponent<LookAt>();
        });
        Frames(2);
        // Both characters are in view after two frames, so both arrows stay hidden.
        Assert.False(maleArrow.activeSelf);
        Assert.False(femaleArrow.activeSelf);
        // Each tracker pivot is turned toward its own target: the male's first child and the
        // female's second child.
        Assert.Equal(Angle(malePivot.transform, gc.male.transform.GetChild(0)), malePivot.transform.eulerAngles.z, 1);
        Assert.Equal(Angle(femalePivot.transform, gc.female.transform.GetChild(1)), femalePivot.transform.eulerAngles.z, 1);

        // Only the male leaves the view, so only his arrow shows.
        Place(gc.male, 0f, 3000f); // far above the view
        Frames(2);
        Assert.True(maleArrow.activeSelf);
        Assert.False(femaleArrow.activeSelf);
        // eulerAngles.z is where the arrow's x axis points, and adding 90 gives its up axis. That
        // is what has to point at the male.
        Assert.Equal(Angle(arrow.transform, gc.male.transform), (arrow.transform.eulerAngles.z + 90f) % 360f, 1f); // its up axis at him
        // The arrow is held at 95% of the viewport height, just below the top edge.
        Assert.Equal(0.95f, Camera.main.WorldToViewportPoint(arrow.transform.position).y, 2); // at the top edge
        Place(gc.male, 0f, 105f);
        Frames(2);
        Assert.False(maleArrow.activeSelf);
    }

    [Fact]
    public void J64_RainComesInAStateOfItsStrengthAndFadesAway()
    {
        Master();
        RainController rain = Lay("Rain", Vector3.zero, g =>
        {
            g.AddComponent<RainScript2D>();
            // Setting min equal to max fixes each spell: 1 s of rain and 3 s without rain.
            Scenes.Add<RainController>(g, r => { r.minRainTime = r.maxRainTime = 1f; r.minNoRainTime = r.maxNoRainTime = 3f; });
        }).GetComponent<RainController>();
        RainScript2D script = rain.GetComponent<RainScript2D>();
        // At 2.9 s the 3 s dry spell has not ended yet.
        EngineHost.RunSeconds(2.9f);
        Assert.Equal(RainController.RainStates.NONE, rain.curState);
        Assert.Equal(0f, script.RainIntensity);
        EngineHost.RunSeconds(0.3f);
        // Lower bound of intensity for each strength: 0.1 for LIGHT, 0.25 for MEDIUM, anything
        // else 0.75. The check allows up to three times that value.
        float low = rain.curState == RainController.RainStates.LIGHT ? 0.1f : rain.curState == RainController.RainStates.MEDIUM ? 0.25f : 0.75f;
        Assert.NotEqual(RainController.RainStates.NONE, rain.curState);
        Assert.InRange(script.RainIntensity, low, low * 3f + 0.01f);
        EngineHost.RunSeconds(1f);
        // One second in, the 1 s rain spell is over and the intensity is falling but has not yet
        // reached zero.
        Assert.InRange(script.RainIntensity, 0.001f, low * 3f); // fading out
        EngineHost.RunSeconds(1f);
        // Another second later the rain is back in NONE at zero intensity.
        Assert.Equal(RainController.RainStates.NONE, rain.curState);
        Assert.Equal(0f, script.RainIntensity);

        // its looping sound goes through the game's mixer and fades to its target
        LoopingAudioSource sound = new LoopingAudioSource(script, Scenes.Clip("Rain", 5f));
        Assert.Same(gc.MixGroup, sound.AudioSource.outputAudioMixerGroup);
        Assert.False(sound.AudioSource.isPlaying);
        // Play takes the target volume, and the volume then rises toward 0.8 over the following
        // updates.
        sound.Play(0.8f);
        for (int n = 0; n < 180; n++) { Frames(1); sound.Update(); }
        Assert.True(sound.AudioSource.isPlaying);
        Assert.InRange(sound.AudioSource.volume, 0.7f, 0.8f);
        // Stop fades the volume down instead of cutting it, so it is still checked after 180 more
        // updates.
        sound.Stop();
        for (int n = 0; n < 180; n++) { Frames(1); sound.Update(); }
        Assert.InRange(sound.AudioSource.volume, 0f, 0.1f);
    }

    [Fact]
    public void J64_RainSoundSkipsTheMixerOnTheTitleOrWithoutAController()
    {
        // Every call lays a new Rain object and wraps it with a null clip. The check only looks at
        // the mixer group that gets chosen.
        Func<AudioSource> sound = () => new LoopingAudioSource(Lay("Rain", Vector3.zero, x => x.AddComponent<RainScript2D>()).GetComponent<RainScript2D>(), null).AudioSource;
        // A scene opened without the master scene has no game controller, so there is no mixer
        // group to send the sound to.
        EngineHost.Open("Credits");
        Assert.Null(sound().outputAudioMixerGroup);
        Master();
        // Loading Title with LoadScene keeps the controller alive, yet the sound still gets no
        // mixer group in the Title scene.
        SceneManager.LoadScene("Title"); // the controller stays
        Frames(1);
        Assert.NotNull(gc);
        Assert.Null(sound().outputAudioMixerGroup);
    }

    [Fact]
    public void J65_TwirlAndVortexDistortTheFrameAndTrianglesCachesItsMeshes()
    {
        Master();
        Twirl twirl = null;
        Vortex vortex = null;
        EngineHost.Build(() =>
        {
            // The twirl goes on the main camera, and the vortex goes on a camera of its own.
            twirl = Scenes.Add<Twirl>(Camera.main.gameObject, t => t.angle = 90f);
            vortex = Scenes.Add<Vortex>(Scenes.Obj("Vortex Camera", Vector3.zero), v => { v.center = new Vector2(0.2f, 0.7f); v.angle = 180f; });
            vortex.gameObject.AddComponent<Camera>();
        });
        Frames(1);
        // The angle is given in degrees and stored in radians: 90° gives π/2 and 180° gives π.
        Assert.Equal(Mathf.PI / 2f, twirl.material.GetFloat("_Angle"), 4);
        // The x and y are the twirl's default centre of 0.5, and the z and w are its radius of 0.3
        // on each axis.
        Assert.Equal(new Vector4(0.5f, 0.5f, 0.3f, 0.3f), twirl.material.GetVector("_CenterRadius"));
        Assert.Equal(Mathf.PI, vortex.material.GetFloat("_Angle"), 4);
        Assert.Equal(new Vector4(0.2f, 0.7f, 0.4f, 0.4f), vortex.material.GetVector("_CenterRadius"));

        // the grid of one point-triangle per cell, in meshes of at most 21666
        Type triangles = typeof(Twirl).Assembly.GetType("UnityStandardAssets.ImageEffects.Triangles");
        // GetMeshes is a private static method, so it is called through reflection with the grid
        // width and height.
        Func<int, int, Mesh[]> get = (w, h) => (Mesh[])triangles.GetMethod("GetMeshes", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { w, h });
        Mesh[] meshes = get(320, 240);
        // 320 × 240 = 76,800 cells, one triangle each, split as 3 × 21,666 + 11,802. That makes
        // 64,998 vertices in each full mesh.
        Assert.Equal(new[] { 21666, 21666, 21666, 11802 }, meshes.Select(m => m.triangles.Length / 3));
        // 240 × 320 has the same cell count, and the cached array is returned rather than a new
        // one.
        Assert.Same(meshes, get(240, 320)); // same cell count: kept
        // In a grid 4 wide, cell 5 is column 1 of row 1, so its uv2 is (1/4, 1/2). Each cell uses
        // three vertices, so cell 5 starts at vertex 15.
        Assert.Equal(new Vector2(0.25f, 0.5f), get(4, 2)[0].uv2[5 * 3]);
        Assert.Equal(new Vector3(-0.5f, 0f, 1f), get(4, 2)[0].vertices[5 * 3 + 2]);
    }

    [Fact]
    public void J66_FireFlickersBackgroundShiftsParticlesScaleAndMovementRises()
    {
        // This test opens no scene. It lays its objects into whatever the host has, and the
        // campfire's x of 10 is what the world position check uses.
        GameObject parent = Lay("Campfire", new Vector3(10f, 0f, 0f), g => { });
        FireLight fire = null;
        EngineHost.Build(() =>
        {
            GameObject l = Scenes.Obj("Fire Light", Vector3.zero, parent.transform);
            l.AddComponent<Light>();
            fire = l.AddComponent<FireLight>();
        });
        Light light = fire.GetComponent<Light>();
        ChangeBackgroundColor back = Lay("Background", Vector3.zero, g => { g.AddComponent<SpriteRenderer>(); Scenes.Add<ChangeBackgroundColor>(g, c => c.timeShift = 1f); }).GetComponent<ChangeBackgroundColor>();
        GameObject effect = Lay("Effect", Vector3.zero, g =>
        {
            Scenes.Obj("Sparks", Vector3.zero, g.transform).AddComponent<ParticleSystem>();
            // The multiplier scales the particle systems in its children.
            Scenes.Add<ParticleSystemMultiplier>(g, m => m.multiplier = 2f);
        });
        Movement rising = Lay("Rising", Vector3.zero, g => { g.AddComponent<Rigidbody2D>(); g.AddComponent<Movement>(); }).GetComponent<Movement>();
        Frames(1);
        ParticleSystem sparks = effect.GetComponentInChildren<ParticleSystem>();
        // Compared with Unity's defaults of 1, 5 and 5, size and speed are doubled and lifetime
        // grows by half, to 7.5.
        Assert.Equal(new[] { 2f, 10f, 7.5f }, new[] { sparks.startSize, sparks.startSpeed, sparks.startLifetime });
        float[] seen = new float[30];
        Color first = back.GetComponent<Renderer>().material.color;
        for (int n = 0; n < 30; n++)
        {
            Frames(1);
            seen[n] = light.intensity;
            Assert.InRange(light.intensity, 0f, 1f);
            // Each axis may move up to 0.5 from (0, 1, 0), so the bound is √(3 × 0.5²) ≈ 0.87.
            Assert.InRange((fire.transform.localPosition - Vector3.up).magnitude, 0f, 0.87f); // within half a unit on each axis
        }
        // More than 10 different intensities over 30 frames means the light changes rather than
        // holding one value.
        Assert.True(seen.Distinct().Count() > 10); // it flickers
        Assert.NotEqual(first, back.GetComponent<Renderer>().material.color);
        // 31 frames at 60 a second have passed since the object was laid, and 40 units a second ×
        // 31/60 ≈ 20.7, allowed to be off by 2.
        Assert.Equal(40f * 31f / 60f, rising.transform.position.y, 2f); // 40 a second up
        fire.Extinguish();
        // Once extinguished, the light's local position should stay where it was at this moment.
        Vector3 at = fire.transform.localPosition;
        Frames(50);
        Color shifted = back.GetComponent<Renderer>().material.color;
        Frames(5);
        // The colour captured after 50 frames changes within the next 5 frames, because a new 1 s
        // shift has started.
        Assert.NotEqual(shifted, back.GetComponent<Renderer>().material.color); // after 1 s a new shift starts
        Assert.False(light.enabled);
        Assert.Equal(at, fire.transform.localPosition);
        // The world position is the frozen local one plus the campfire's x of 10.
        Assert.Equal(at + new Vector3(10f, 0f, 0f), fire.transform.position);
    }

    [Fact]
    public void J67_BenchmarkSpawnsTextsAndVertexShakeJitters()
    {
        // The material has a null shader, and the test only checks that the legacy texts share
        // this material.
        Font font = new Font { material = new Material((Shader)null) };
        Lay("Benchmark", Vector3.zero, g => g.AddComponent<Benchmark03>());
        // SpawnType 1 makes three legacy TextMesh objects with the given font, where the default
        // setup made TextMeshPro texts.
        Lay("Benchmark Legacy", Vector3.zero, g => Scenes.Add<Benchmark03>(g, b => { b.SpawnType = 1; b.NumberOfNPC = 3; b.TheFont = font; }));
        TextMeshPro shaken = Lay("Shaking Text", Vector3.zero, g =>
        {
            Scenes.Add<TextMeshPro>(g, t => t.text = "AB\nC");
            g.AddComponent<VertexShakeB>();
        }).GetComponent<TextMeshPro>();
        Frames(1);
        TextMeshPro[] texts = UnityEngine.Object.FindObjectsOfType<TextMeshPro>().Where(t => t != shaken).ToArray();
        // The default Benchmark03 gives twelve TextMeshPro texts, each an "@" at size 96 in opaque
        // yellow.
        Assert.Equal(12, texts.Length);
        Assert.All(texts, t => Assert.Equal(("@", 96f, (Color)new Color32(255, 255, 0, 255)), (t.text, t.fontSize, t.color)));
        TextMesh[] legacy = UnityEngine.Object.FindObjectsOfType<TextMesh>();
        Assert.Equal(3, legacy.Length);
        Assert.All(legacy, t => Assert.Same(font.material, t.GetComponent<Renderer>().sharedMaterial));

        // source is the layout's own vertex array, and before is the mesh as drawn after the
        // shake.
        Vector3[] source = shaken.textInfo.meshInfo[0].vertices, before = shaken.textInfo.meshInfo[0].mesh.vertices;
        Assert.NotEqual(source, before); // shaken
        // The shake writes only to the mesh, so the layout vertices stay where they were.
        Assert.Equal(source[0], shaken.textInfo.meshInfo[0].vertices[0]); // the layout itself is kept
        EngineHost.RunSeconds(0.11f);
        Assert.NotEqual(before, shaken.textInfo.meshInfo[0].mesh.vertices); // shaken anew
        for (int n = 0; n < 4; n++)
            Assert.InRange((shaken.textInfo.meshInfo[0].mesh.vertices[n] - source[n]).magnitude, 0.01f, 6f); // a few units at most
        Vector3[] shook = shaken.textInfo.meshInfo[0].mesh.vertices;
        // Vertices 0 and 2 are opposite corners, so their midpoint is the quad's centre. The
        // centre stays within 0.5 of its place, so the quad jitters around where it belongs.
        Assert.InRange(((shook[0] + shook[2]) / 2 - (source[0] + source[2]) / 2).magnitude, 0f, 0.5f); // about its own place
        shaken.text = "A longer line";
        EngineHost.RunSeconds(0.2f);
        // The new text has 13 characters, so the mesh is rebuilt with 13 × 4 = 52 vertices.
        Assert.Equal(13 * 4, shaken.textInfo.meshInfo[0].mesh.vertices.Length); // rebuilt for the new text
    }

    /// <summary>
    /// A do-nothing subclass that can be added as a component. The test uses it to see whether a
    /// constraint registers with its SkeletonUtility.
    /// </summary>
    class Constraint : SkeletonUtilityConstraint { public override void DoUpdate() { } }

    static IEnumerator Wait(float seconds, Action done)
    {
        // The wait runs on scaled time, and the callback comes only after it.
        yield return new WaitForSeconds(seconds);
        done();
    }

    [Fact]
    public void J68_HelpersPlayFadeLoadDrawAndRunCoroutinesAndConstraints()
    {
        // Only a plain camera is built here, with no master scene, so the helpers run without the
        // game controller.
        EngineHost.Build(() => Scenes.PlainCamera());
        AudioSource source = null;
        GameObject owner = Lay("Sound Owner", Vector3.zero, g =>
        {
            source = g.AddComponent<AudioSource>();
            Scenes.Add<AudioManager>(g, a => a.soundClips = new[] { Scenes.Clip("Chime", 0.5f) });
            g.AddComponent<StaticCoroutine>();
        });
        // Clip 0 is played on a new object under the given name, apart from the owner.
        ComponentHelper.DetachAudio(owner, "Detached Chime", 0);
        GameObject detached = GameObject.Find("Detached Chime");
        Assert.True(detached.GetComponent<AudioSource>().isPlaying);
        // The detached sound gets a random pitch within ±0.1.
        Assert.InRange(detached.GetComponent<AudioSource>().pitch, 0.9f, 1.1f);
        ComponentHelper.AudioLoop(owner, 0, true);
        Assert.True(source.isPlaying && source.loop);
        int frames = 0;
        source.volume = 0.2f;
        // From 0.2 at 0.1 a second, the fade takes 2 s, which is 120 frames at 60 a second. At the
        // end the source stops and its volume is reset to 0.7.
        while (!ComponentHelper.FadeOut(source, 0f, 0.7f)) { Frames(1); frames++; } // too slow a speed is 0.1 a second
        Assert.InRange(frames, 118, 121);
        Assert.False(source.isPlaying);
        Assert.Equal(0.7f, source.volume);
        source.volume = 0f;
        frames = 0;
        // From 0 at 1 a second up to 0.5 takes 0.5 s, which is 30 frames.
        while (!ComponentHelper.FadeIn(source, 1f, 0.5f)) { Frames(1); frames++; }
        Assert.InRange(frames, 29, 31);
        Assert.Equal(0.5f, source.volume);
        Assert.True(detached == null); // gone once its clip is over

        LineRenderer line = Lay("Line", Vector3.zero, g => g.AddComponent<LineRenderer>()).GetComponent<LineRenderer>();
        // Point 0 of the line is set to a given world position.
        ComponentHelper.DrawLinePointFromCustomPosition(0, line, new Vector3(1f, 2f, 3f));
        // The mouse is placed at the right edge of the screen, halfway up.
        EngineHost.SetMousePosition(new Vector3(Screen.width, Screen.height / 2f, 0f));
        ComponentHelper.DrawLinePointsFromMousePosition(2, line);
        Assert.Equal(new Vector3(1f, 2f, 3f), line.GetPosition(0));
        // The mouse point turns into world space at depth 1, the viewport point (1, 0.5). The
        // helper for the mouse position gives the same point.
        Assert.Equal(Camera.main.ViewportToWorldPoint(new Vector3(1f, 0.5f, 1f)), line.GetPosition(1));
        Assert.Equal(line.GetPosition(1), ComponentHelper.GetMousePositionFromScreen());
        ComponentHelper.SetSpriteColor(Lay("Sprite", Vector3.zero, g => g.AddComponent<SpriteRenderer>()), Color.red);
        Assert.Equal(Color.red, GameObject.Find("Sprite").GetComponent<SpriteRenderer>().color);
        GameObject fx = null;
        Lay("Scaled", Vector3.zero, g => { g.transform.localScale = Vector3.one * 3f; fx = Scenes.Obj("Burst", Vector3.zero, g.transform); fx.AddComponent<ParticleSystem>(); });
        ComponentHelper.PlayParticleEffect(fx.GetComponent<ParticleSystem>());
        Assert.True(fx.GetComponent<ParticleSystem>().isPlaying);
        // Playing the effect unparents it, so it loses the 3× scale of its old parent and ends at
        // unit scale.
        Assert.Null(fx.transform.parent);
        Assert.Equal(Vector3.one, fx.transform.lossyScale);

        bool ran = false, completed = false;
        // completed copies ran at the moment the second callback fires, so it is true only if that
        // callback comes after the coroutine has finished.
        StaticCoroutine.DoCoroutine(Wait(0.5f, () => ran = true), () => completed = ran);
        EngineHost.RunSeconds(0.4f);
        Assert.False(ran);
        // At 0.6 s the 0.5 s wait is over and the completion callback has run.
        EngineHost.RunSeconds(0.2f);
        Assert.True(completed);

        SkeletonUtility utility = null;
        Constraint constraint = null;
        EngineHost.Build(() =>
        {
            utility = Scenes.Obj("Skeleton", Vector3.zero).AddComponent<SkeletonUtility>();
            GameObject bone = Scenes.Obj("Bone", Vector3.zero, utility.transform);
            bone.AddComponent<SkeletonUtilityBone>();
            constraint = bone.AddComponent<Constraint>();
        });
        // Adding the constraint under a bone registers it in the utility's constraint list.
        Assert.Contains(constraint, utility.constraintComponents);
        constraint.enabled = false;
        // Turning the constraint off removes it from the list again.
        Assert.Empty(utility.constraintComponents);

        EngineHost.Open("Title");
        // An index of -1 leaves the Title scene loaded.
        ComponentHelper.SelectLevel(-1);
        Frames(1);
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
        // NextLevel moves on from Title to MainMenu.
        ComponentHelper.NextLevel();
        Frames(1);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // Index 0 brings back the Title scene.
        ComponentHelper.SelectLevel(0);
        Frames(1);
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
    }
}
