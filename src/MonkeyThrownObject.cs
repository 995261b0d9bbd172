/*
 * Handles a thrown projectile. Hitting anything but a Player spawns a slime or moss object 30
 * units below the projectile and removes the projectile. Hitting a Player makes the main camera's
 * ComplexCamera shake and also removes the projectile.
 */
using UnityEngine;
using System.Collections;

public class MonkeyThrownObject : MonoBehaviour
{
    /// <summary>
    /// Static, so all projectiles share it. Each projectile reads it only in Start, so it must be
    /// set before that projectile is spawned.
    /// </summary>
    [HideInInspector]
    public static bool throwingSlime;
    [HideInInspector]
    public static bool deleteThrownObject;
    public GameObject slime;
    public GameObject moss;

    GameObject thrownObject;
    GameObject thrown;

    void Start()
    {
        if (throwingSlime)
        {
            thrownObject = slime;
        }
        else
        {
            thrownObject = moss;
        }
    }

    void Update()
    {

    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag != "Player")
        {
            thrown = Instantiate(thrownObject, new Vector2(transform.position.x, transform.position.y - 30f), transform.rotation);

            if (deleteThrownObject)
            {
                StartCoroutine(TurnOffThrownColliders());

                Destroy(thrown, 3.0f);
            }
            Destroy(gameObject);
        }
        else
        {
            Camera.main.GetComponent<ComplexCamera>().shake = true;
            Destroy(gameObject);
        }
    }

    IEnumerator TurnOffThrownColliders()
    {
        yield return new WaitForSeconds(2.5f);
        thrown.GetComponent<BoxCollider2D>().enabled = false;
        StopCoroutine(TurnOffThrownColliders());
    }
}
