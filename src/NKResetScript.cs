/*
 * Resets the NK animator and re-enables its trigger objects once per character reset. When
 * CharacterDeath.charactersAreMoving goes up, it clears the trigger and Level9 bools, sets NKReset
 * and reactivates the triggers; the first checkpoint also reactivates level9Trigger. didReset then
 * blocks repeats until a Player enters this object's trigger, which re-arms it and clears NKReset.
 */
using UnityEngine;

public class NKResetScript : MonoBehaviour
{
    public Animator NKAnim;

    public bool isFirstCheckpoint;
    public bool isSecondCheckpoint;

    public GameObject level9Trigger;

    public GameObject trigger21;
    public GameObject trigger22;
    public GameObject trigger23;
    public GameObject trigger24;

    bool didReset;

    void Start()
    {

    }

    void Update()
    {
        if (CharacterDeath.charactersAreMoving == true && !didReset)
        {
            // If both checkpoint flags are set, both blocks run in the same frame, and the first
            // checkpoint's extra level9Trigger activation still applies.
            if (isFirstCheckpoint)
            {
                NKAnim.SetBool("Trigger2.1", false);
                NKAnim.SetBool("Trigger2.2", false);
                NKAnim.SetBool("Trigger2.3", false);
                NKAnim.SetBool("Trigger2.4", false);
                NKAnim.SetBool("Level9", false);
                NKAnim.SetBool("NKReset", true);

                level9Trigger.SetActive(true);

                trigger21.SetActive(true);
                trigger22.SetActive(true);
                trigger23.SetActive(true);
                trigger24.SetActive(true);

                didReset = true;
            }

            if (isSecondCheckpoint)
            {
                NKAnim.SetBool("Trigger2.1", false);
                NKAnim.SetBool("Trigger2.2", false);
                NKAnim.SetBool("Trigger2.3", false);
                NKAnim.SetBool("Trigger2.4", false);
                NKAnim.SetBool("Level9", false);
                NKAnim.SetBool("NKReset", true);

                trigger21.SetActive(true);
                trigger22.SetActive(true);
                trigger23.SetActive(true);
                trigger24.SetActive(true);

                didReset = true;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            didReset = false;
            NKAnim.SetBool("NKReset", false);
        }
    }
}
