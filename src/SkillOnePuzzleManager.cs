/*
 * Runs a four-block colour puzzle: each block slot has a tracked colour (yellow or green), a
 * ColorChanger whose flags follow that colour, and a matching glide object whose material colour
 * is toggled alongside it. When a block is destroyed, RespawnBlock recreates it from blockPrefab
 * after a delay, flips its colour and calls the matching ChangeBlockNColor, which flips the glide
 * and the partner block: 1 with 2, 3 with 4. Update checks every frame whether all four blocks and
 * all four glides are green and drives this object's Animator IsOpen bool from the result.
 */
using UnityEngine;

public class SkillOnePuzzleManager : MonoBehaviour
{
    /// <summary>
    /// Serialized so the starting blocks can be assigned in the Inspector; RespawnBlock replaces
    /// the reference with a new instance after the block is destroyed.
    /// </summary>
    [SerializeField]
    private GameObject block1;
    public Transform block1Spawn;
    private ColorChanger block1ColorChanger;
    /// <summary>
    /// Tracked colour of block1; Start sets it to yellow whatever the Inspector holds, and the
    /// toggle logic only acts on Color.yellow and Color.green.
    /// </summary>
    public Color block1Color;

    [SerializeField]
    private GameObject block2;
    public Transform block2Spawn;
    private ColorChanger block2ColorChanger;
    public Color block2Color;

    [SerializeField]
    private GameObject block3;
    public Transform block3Spawn;
    private ColorChanger block3ColorChanger;
    public Color block3Color;

    [SerializeField]
    private GameObject block4;
    public Transform block4Spawn;
    private ColorChanger block4ColorChanger;
    public Color block4Color;

    public GameObject blockPrefab;

    public GameObject glide1;
    private Renderer glide1Renderer;

    public GameObject glide2;
    private Renderer glide2Renderer;

    public GameObject glide3;
    private Renderer glide3Renderer;

    public GameObject glide4;
    private Renderer glide4Renderer;

    /// <summary>
    /// Respawn delay counter in seconds, shared by all four slots.
    /// </summary>
    [SerializeField]
    private float timer;

    /// <summary>
    /// Recomputed every frame by Update, so a value set elsewhere lasts at most until the next
    /// Update.
    /// </summary>
    public bool allGreen;

    // Start is called before the first frame update
    void Start()
    {
        // Each starting block must carry a ColorChanger and each glide a Renderer; a missing one
        // leaves a null that throws on first use.
        block1ColorChanger = block1.GetComponent<ColorChanger>();
        block1Color = Color.yellow;

        block2ColorChanger = block2.GetComponent<ColorChanger>();
        block2Color = Color.yellow;

        block3ColorChanger = block3.GetComponent<ColorChanger>();
        block3Color = Color.yellow;

        block4ColorChanger = block4.GetComponent<ColorChanger>();
        block4Color = Color.yellow;

        // Renderer.material returns a per-renderer material instance, so the later colour writes
        // affect only that glide.
        glide1Renderer = glide1.GetComponent<Renderer>();
        glide2Renderer = glide2.GetComponent<Renderer>();
        glide3Renderer = glide3.GetComponent<Renderer>();
        glide4Renderer = glide4.GetComponent<Renderer>();

    }

    // Update is called once per frame
    void Update()
    {
        // Respawning runs before the check, so a block recreated this frame counts toward allGreen
        // immediately.
        RespawnBlock();

        if (block1Color == Color.green && block2Color == Color.green)
        {
            // Glide materials must start as exactly yellow or green; the Change methods only
            // toggle between those two, so any other colour never reaches green and the puzzle
            // cannot open.
            if(block3Color == Color.green && block4Color == Color.green
                && glide1Renderer.material.color == Color.green
                && glide2Renderer.material.color == Color.green
                && glide3Renderer.material.color == Color.green
                && glide4Renderer.material.color == Color.green)

            {

                allGreen = true;
            }
            else
            {
                allGreen = false;
            }

        }
        else
        {
            allGreen = false;
        }

        if(allGreen == true)
        {
            // Set every frame: open while the puzzle is solved, closed as soon as any block or
            // glide leaves green. Needs an Animator on this object.
            gameObject.GetComponent<Animator>().SetBool("IsOpen", true);
        }
        else
        {
            gameObject.GetComponent<Animator>().SetBool("IsOpen", false);
        }




    }

    /// <summary>
    /// Whether block4 is yellow or green, the steps are the same: toggle glide4 between yellow and
    /// green, then toggle block3's tracked colour and its ColorChanger flags. A colour other than
    /// yellow or green leaves that part untouched.
    /// </summary>
    private void ChangeBlock4Color()
    {
        if (block4Color == Color.yellow)
        {
            if (glide4Renderer.material.color == Color.yellow)
            {
                glide4Renderer.material.color = Color.green;
            }
            else if (glide4Renderer.material.color == Color.green)
            {
                glide4Renderer.material.color = Color.yellow;
            }

            if (block3Color == Color.yellow)
            {
                block3Color = Color.green;
                block3ColorChanger.isGreen = true;
            }
            else if (block3Color == Color.green)
            {
                block3Color = Color.yellow;
                block3ColorChanger.isGreen = false;
                block3ColorChanger.isYellow = true;
            }
        }

        else if (block4Color == Color.green)
        {
            if (glide4Renderer.material.color == Color.yellow)
            {
                glide4Renderer.material.color = Color.green;
            }
            else if (glide4Renderer.material.color == Color.green)
            {
                glide4Renderer.material.color = Color.yellow;
            }

            if (block3Color == Color.yellow)
            {
                block3Color = Color.green;
                block3ColorChanger.isGreen = true;
            }
            else if (block3Color == Color.green)
            {
                block3Color = Color.yellow;
                block3ColorChanger.isGreen = false;
                block3ColorChanger.isYellow = true;
            }
        }
    }

    /// <summary>
    /// Same pattern as ChangeBlock4Color with the roles swapped: toggles glide3 and block4.
    /// Respawning block3 therefore flips block3, glide3 and block4, and respawning block4 flips
    /// block4, glide4 and block3.
    /// </summary>
    private void ChangeBlock3Color()
    {
        if (block3Color == Color.yellow)
        {
            if (glide3Renderer.material.color == Color.yellow)
            {
                glide3Renderer.material.color = Color.green;
            }
            else if (glide3Renderer.material.color == Color.green)
            {
                glide3Renderer.material.color = Color.yellow;
            }

            if (block4Color == Color.yellow)
            {
                block4Color = Color.green;
                block4ColorChanger.isGreen = true;
            }
            else if (block4Color == Color.green)
            {
                block4Color = Color.yellow;
                block4ColorChanger.isGreen = false;
                block4ColorChanger.isYellow = true;
            }
        }

        else if (block3Color == Color.green)
        {
            if (glide3Renderer.material.color == Color.yellow)
            {
                glide3Renderer.material.color = Color.green;
            }
            else if (glide3Renderer.material.color == Color.green)
            {
                glide3Renderer.material.color = Color.yellow;
            }

            if (block4Color == Color.yellow)
            {
                block4Color = Color.green;
                block4ColorChanger.isGreen = true;
            }
            else if (block4Color == Color.green)
            {
                block4Color = Color.yellow;
                block4ColorChanger.isGreen = false;
                block4ColorChanger.isYellow = true;
            }
        }



    }

    /// <summary>
    /// Pairs block2 with block1: toggles glide2 and block1's tracked colour and flags.
    /// </summary>
    private void ChangeBlock2Color()
    {

        if (block2Color == Color.yellow)
        {
            if (glide2Renderer.material.color == Color.yellow)
            {
                glide2Renderer.material.color = Color.green;
            }
            else if (glide2Renderer.material.color == Color.green)
            {
                glide2Renderer.material.color = Color.yellow;
            }

            if (block1Color == Color.yellow)
            {
                block1Color = Color.green;
                block1ColorChanger.isGreen = true;
            }
            else if (block1Color == Color.green)
            {
                block1Color = Color.yellow;
                block1ColorChanger.isGreen = false;
                block1ColorChanger.isYellow = true;
            }
        }

        else if (block2Color == Color.green)
        {
            if (glide2Renderer.material.color == Color.yellow)
            {
                glide2Renderer.material.color = Color.green;
            }
            else if (glide2Renderer.material.color == Color.green)
            {
                glide2Renderer.material.color = Color.yellow;
            }

            if (block1Color == Color.yellow)
            {
                block1Color = Color.green;
                block1ColorChanger.isGreen = true;
            }
            else if (block1Color == Color.green)
            {
                block1Color = Color.yellow;
                block1ColorChanger.isGreen = false;
                block1ColorChanger.isYellow = true;
            }



        }
    }

    /// <summary>
    /// Pairs block1 with block2: toggles glide1 and block2. Example from the all-yellow start:
    /// respawning block1 turns block1, glide1 and block2 green; respawning block2 next flips block2
    /// back to yellow, glide2 to green and block1 to yellow.
    /// </summary>
    private void ChangeBlock1Color()
    {
        if (block1Color == Color.yellow)
        {
            if(glide1Renderer.material.color == Color.yellow)
            {
                glide1Renderer.material.color = Color.green;
            }
            else if(glide1Renderer.material.color == Color.green)
            {
                glide1Renderer.material.color = Color.yellow;
            }

            if (block2Color == Color.yellow)
            {
                block2Color = Color.green;
                block2ColorChanger.isGreen = true;
            }
            else if (block2Color == Color.green)
            {
                block2Color = Color.yellow;
                block2ColorChanger.isGreen = false;
                block2ColorChanger.isYellow = true;
            }
        }

        else if (block1Color == Color.green)
        {
            if (glide1Renderer.material.color == Color.yellow)
            {
                glide1Renderer.material.color = Color.green;
            }
            else if (glide1Renderer.material.color == Color.green)
            {
                glide1Renderer.material.color = Color.yellow;
            }

            if (block2Color == Color.yellow)
            {
                block2Color = Color.green;
                block2ColorChanger.isGreen = true;
            }
            else if (block2Color == Color.green)
            {
                block2Color = Color.yellow;
                block2ColorChanger.isGreen = false;
                block2ColorChanger.isYellow = true;
            }
        }

        

    }

    /// <summary>
    /// Slots are checked in the order 4, 3, 2, 1. Unity's == null is also true for a destroyed
    /// object, so a crushed block reads as missing. Each missing slot adds the frame time to the
    /// shared timer, so with two blocks gone it rises twice as fast, and whichever slot's check
    /// first sees 3 seconds spawns its block and resets the timer for the rest.
    /// </summary>
    private void RespawnBlock()
    {
        if (block4 == null)
        {
            timer += Time.deltaTime;

            if(timer >= 3f)
            {
                // Spawned at the slot's spawn point with no rotation and given the slot's fixed
                // name; the new ColorChanger replaces the reference to the destroyed block's.
                block4 = Instantiate(blockPrefab, block4Spawn.position, Quaternion.identity);
                block4.name = "Skill1Crushable (3)";
                block4ColorChanger = block4.GetComponent<ColorChanger>();

                // The respawned block takes the opposite of the slot's last tracked colour and
                // sets both flags explicitly; e.g. a block destroyed while yellow comes back
                // green.
                if (block4Color == Color.yellow)
                {
                    block4Color = Color.green;
                    block4ColorChanger.isGreen = true;
                    block4ColorChanger.isYellow = false;
                }
                else if (block4Color == Color.green)
                {
                    block4Color = Color.yellow;
                    block4ColorChanger.isGreen = false;
                    block4ColorChanger.isYellow = true;
                }



                // Also toggles glide4 and block3, so one respawn changes three pieces of the
                // puzzle.
                ChangeBlock4Color();

                // Reset only after a spawn, so another missing block waits a fresh 3 seconds from
                // this frame.
                timer = 0;
            }
        }

        if(block3 == null)
        {
            timer += Time.deltaTime;

            if(timer >= 3f)
            {
                // Same respawn steps as slot 4, followed by ChangeBlock3Color, which flips glide3
                // and block4.
                block3 = Instantiate(blockPrefab, block3Spawn.position, Quaternion.identity);
                block3.name = "Skill1Crushable (2)";
                block3ColorChanger = block3.GetComponent<ColorChanger>();

                if (block3Color == Color.yellow)
                {
                    block3Color = Color.green;
                    block3ColorChanger.isGreen = true;
                    block3ColorChanger.isYellow = false;
                }
                else if (block3Color == Color.green)
                {
                    block3Color = Color.yellow;
                    block3ColorChanger.isGreen = false;
                    block3ColorChanger.isYellow = true;
                }



                ChangeBlock3Color();

                timer = 0;
            }
        }

        if(block2 == null)
        {
            timer += Time.deltaTime;

            if(timer >= 3f)
            {
                block2 = Instantiate(blockPrefab, block2Spawn.position, Quaternion.identity);
                block2.name = "Skill1Crushable (1)";
                block2ColorChanger = block2.GetComponent<ColorChanger>();

                if (block2Color == Color.yellow)
                {
                    block2Color = Color.green;
                    block2ColorChanger.isGreen = true;
                    block2ColorChanger.isYellow = false;
                }
                else if (block2Color == Color.green)
                {
                    block2Color = Color.yellow;
                    block2ColorChanger.isGreen = false;
                    block2ColorChanger.isYellow = true;
                }



                ChangeBlock2Color();

                timer = 0;
            }
        }

        if (block1 == null)
        {
            timer += Time.deltaTime;

            if(timer >= 3f)
            {
                block1 = Instantiate(blockPrefab, block1Spawn.position, Quaternion.identity);
                block1.name = "Skill1Crushable";
                block1ColorChanger = block1.GetComponent<ColorChanger>();

                if (block1Color == Color.yellow)
                {
                    block1Color = Color.green;
                    block1ColorChanger.isGreen = true;
                    block1ColorChanger.isYellow = false;
                }
                else if (block1Color == Color.green)
                {
                    block1Color = Color.yellow;
                    block1ColorChanger.isGreen = false;
                    block1ColorChanger.isYellow = true;
                }



                ChangeBlock1Color();

                timer = 0f;
            }
        }
    }
}
