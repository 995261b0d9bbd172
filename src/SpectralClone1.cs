/*
 * Destroys this object on the first frame in which CharacterDeath.charactersAreMoving reads true.
 */
using UnityEngine;
using DG.Tweening;

public class SpectralClone1 : MonoBehaviour {

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
        if (CharacterDeath.charactersAreMoving) {
            Destroy(gameObject);
        }
    }
}
