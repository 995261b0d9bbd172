/*
 * When any Player enters this trigger, clears all six skill-unlock flags on both characters' data
 * models, which Start takes from GameController.gController.
 */
using UnityEngine;

public class ResetSkills : MonoBehaviour
{
    MaleDataModel male;
    FemaleDataModel female;

    void Start()
    {
        male = GameController.gController.maleDM;
        female = GameController.gController.femaleDM;
    }

    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // One character touching it relocks skills for both.
        if (other.tag == "Player")
        {
            male.unlockedClone = false;
            male.unlockedSlam = false;
            male.unlockedSprint = false;
            female.unlockedGlide = false;
            female.unlockedMagnetic = false;
            female.unlockedWhisper = false;
        }
    }
}
