/*
 * Lets the female character take control of the nearest Animal-tagged object within 500 units, and
 * limits that control with a draining energy value. Each frame outside a whisper, Update finds the
 * closest animal and caches its AnimalWhisper. CheckDistance then shows the animal's range sprite
 * and turns its own controller off or on according to female.isWhisper. While whispering, this shows the
 * lightning effect, attaches its end to the animal, drains energy and keeps the male's state
 * machine off. Once energy reaches zero, EndAnimalWhisper hands the animal back and frees the
 * male.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class WhisperController : MonoBehaviour
{
    /// <summary>
    /// Nearest Animal-tagged object from the last search; kept when no animal is found.
    /// </summary>
    [HideInInspector]
    public GameObject closest;
    [HideInInspector]
    public float distance;
    /// <summary>
    /// AnimalWhisper of the closest animal, replaced only when the new closest animal has one.
    /// </summary>
    [HideInInspector]
    public AnimalWhisper aniWhisp;
    private FemaleDataModel female;
    private GameObject whisperRangeSprite;
    /// <summary>
    /// Energy lost per second of control.
    /// </summary>
    public float animalEnergyDrain = 2;
    [HideInInspector]
    public float animalEnergy;
    public GameObject lightningBolt;
    public GameObject lightningEnd;
    // ------- Methods -------\\

    void Start()
    {

        // Read from this same object, so this component must sit on the object carrying
        // FemaleDataModel.
        female = GetComponent<FemaleDataModel>();
        animalEnergy = female.AnimalWhisperEnergyCost;
    }


    void Update()
    {


        //calls if the female has unlocked the whisper ability and is not already controlling an animal
        if (female.unlockedWhisper && !female.isWhisper)
        {
            //finds the closest animal to see if there is one there
            FindClosestAnimal();
        }

       //checks if the closest isnt null and then proceeds to do calculations
        if (closest != null)
        {
            //if its an animal then it passes the component to the aniWhisp var
            if (closest.GetComponent<AnimalWhisper>() != null)
            {
                aniWhisp = closest.GetComponent<AnimalWhisper>();
            }
            //Gets the distance to see if the animal is within 500 radius
            CheckDistance();
         }
        //while the female is whispering the animal is controlled
      if(female.isWhisper)
       {
            lightningBolt.SetActive(true);
            MasterAudio.PlaySound("SFX_Power_AnimalWhisper_Loop_01", 1f, 1f, 0f, null, false, false);
            //sets the end point of the lightning to the animal
            lightningEnd.transform.parent = aniWhisp.gameObject.transform;
            // Reparenting makes the bolt's end follow the animal, 5 units above its origin.
            lightningEnd.transform.localPosition = new Vector2 (0,5);
            // drains the animal energy
            DrainAnimalEnergy();
            //disables the male state machine
            GameController.gController.male.GetComponent<MaleStateMachine>().enabled = false;

            //if monkey then it plays some sound
            if(closest.layer == LayerMask.NameToLayer("Monkey"))
            {
                MasterAudio.PlaySound("SFX_Monkey_Positive_01", 1f, 1f, 0f, null, false, false);

            }
        }
      //else the animal cant be controlled and stays as the default animal
        else
        {
            //if the female is not whispering then the animal energy will be reset back to the normal amount and not run out
            animalEnergy = female.AnimalWhisperEnergyCost;
        }
        
        

        // Checked after the refill in the else branch, so only a drain during whisper can trigger
        // the end. For example, a starting energy of 10 with the default drain of 2 ends control
        // after 5 seconds.
        if (animalEnergy <= 0)
        {
            //if the animal is out of energy then the animal whisper will end
            EndAnimalWhisper();
        }
    }

    //ends the animal whisper
    void EndAnimalWhisper()
    {
        
        // Order matters: isWhisper is cleared before ResetAnimal re-enables the animal's own
        // controller, and the energy is refilled afterwards.
        female.canReleaseWhisper = true;
        //sets the whisper to false
        female.isWhisper = false;
        //disables the lightning bolt, lightning bolt is the effects on the male
        lightningBolt.SetActive(false);
        //stops the whisper loop sound
        MasterAudio.StopAllOfSound("SFX_Power_AnimalWhisper_Loop_01");
        // Uses aniWhisp, the animal cached from the closest search, to return control to its own
        // state machine.
        aniWhisp.ResetAnimal();
        //sets the animal energy back to the default value set in the female data model
        animalEnergy = female.AnimalWhisperEnergyCost;
        //if the female release the control the male can move again
        GameController.gController.maleDM.FreezeMovement(false);
        //re-enables the male state machine
        GameController.gController.male.GetComponent<MaleStateMachine>().enabled = true;
    }

    // drains the animals energy over time.
   public void DrainAnimalEnergy()
    {
        // Scaled by frame time so the drain is per second; 2 per second at 60 frames is about
        // 0.033 per frame.
        animalEnergy -= animalEnergyDrain * Time.deltaTime;
    }

    //finds the closest animal
    GameObject FindClosestAnimal()
    {
       //finds all gameobjects with the tag animal and stores it in a game object array
        GameObject[] gos = GameObject.FindGameObjectsWithTag("Animal");
        //set it to a float that is positive infinity, so any animal will be closer than it
        float distance = Mathf.Infinity;
        //sets the position to the character
        Vector3 position = transform.position;
        //for each animal that is in the game object array it first gets the distance between the position and the animal
        //to see if its closer if it is then closest is set to the current animal
        foreach (GameObject go in gos)
        {
            Vector3 diff = go.transform.position - position;
            // Squared distance keeps the same ordering as real distance without a square root;
            // ties keep the first animal found.
            float curDistance = diff.sqrMagnitude;
            if (curDistance < distance)
            {
                closest = go;
                distance = curDistance;
            }
        }
        // return the closest animal for comparison
        return closest;
    }

    // see the distance of the closest animal and see if its within range to work with
    void CheckDistance()
    {
        //if closest isnt null then it checks the distance between the player character and closest animal
        if (closest != null)
        {

            // Straight-line distance; when closest is null, the distance from the previous check
            // is reused.
            distance = Vector3.Distance(transform.position, closest.transform.position);

        }
        //it checks if its within 500 and the whisper ability is unlocked, if it is then it can be used to control the animal
        if (distance < 500 && female.unlockedWhisper)
        {
            if (aniWhisp != null && aniWhisp.whisperRangeSprite != null)
            {
                aniWhisp.whisperRangeSprite.SetActive(true);

            }
            //checks what animal the animal is, needs to find its controller to disable its normal activity.
            if (closest.layer == LayerMask.NameToLayer("Snake"))
            {
                // female.isWhisper, read after WhisperCheck, decides whether the snake keeps its
                // own controller or is put into IDLE and handed over.
                female.WhisperCheck();
                if (!female.isWhisper)
                {
                    closest.GetComponent<SnakeController>().enabled = true;
                }
                else
                {
                    closest.GetComponent<SnakeController>().SetState(SnakeController.SnakeStates.IDLE);
                    closest.GetComponent<SnakeController>().enabled = false;
                    aniWhisp.whisperRangeSprite.SetActive(false);
                }
            }

            else if (closest.layer == LayerMask.NameToLayer("Monkey"))
            {
                female.WhisperCheck();
                if (!female.isWhisper)
                {
                    closest.GetComponent<MonkeyStateMachine>().enabled = true;

                }
                else
                {
                    closest.GetComponent<MonkeyStateMachine>().enabled = false;
                    aniWhisp.whisperRangeSprite.SetActive(false);

                }
            }
        }
        //if its not within range it hides itself which is a white circle
        else if(closest != null && aniWhisp != null && aniWhisp.whisperRangeSprite != null)
        {
            // Out of range, only the sprite is hidden; the animal's controller is left in whatever
            // enable state it had.
            aniWhisp.whisperRangeSprite.SetActive(false);

        }

    }
    



}
