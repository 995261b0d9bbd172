/*
 * Opens a row of doors one at a time, one per lever pull: each time the lever reads down, it is
 * set back up and the next door's Animator gets IsOpen. The count goes back to zero whenever
 * CharacterDeath.charactersAreMoving is set.
 */
using UnityEngine;

public class BoxHopper : MonoBehaviour
{

    public LeverTriggerGen2 lever;

    public int pullIndex;
    public GreenDoor[] doors;
    // Use this for initialization
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {      
        if (pullIndex <= 4)
        {
            if(lever.isUp == false)
            {
                pullIndex++;                
                lever.isUp = true;
                // pullIndex is one past the door it opens: with pullIndex 3 the door at index 2
                // opens, and pulls past the last door open nothing.
                if (pullIndex < doors.Length + 1)
                {
                    doors[pullIndex - 1].GetComponent<Animator>().SetBool("IsOpen", true);
                }
            }
        }

        if(CharacterDeath.charactersAreMoving)
        {
            pullIndex = 0;
        }
    }
}
