/*
 * Kill zone. A player entering it is reported to CharacterDeath. Any other object is destroyed,
 * unless onlyKillsCharacters is set, in which case non-players are left alone.
 */
using UnityEngine;

public class ObjectDestroyer : MonoBehaviour
{
    public bool onlyKillsCharacters;
    
    void OnTriggerEnter2D(Collider2D other)
    {
        if (onlyKillsCharacters)
        {
            if (other.tag == "Player")
            {                
                CharacterDeath.CharacterDied(other.gameObject);
            }
        }
        else if(other.tag == "Player")
        {
            CharacterDeath.CharacterDied(other.gameObject);
        }

        else
        {
            Destroy(other.gameObject);
        }

    }

    // Use this for initialization
    void Start()
    {
	}

    // Update is called once per frame
    void Update()
    {
		
	}


} //end of class
