/*
 * When a Player-tagged collider enters, makes this checkpoint current, starts its particles and
 * animator, and trims GameController's checkPoints list so that checkPointIndex tracks its count.
 * Re-entering the current checkpoint drops the duplicate entry, and reaching a new one stops the
 * previous checkpoint's effects. The game is saved after every entry.
 */
using UnityEngine;

public class CheckPoints : MonoBehaviour
{
    private void Start()
    {        
    }

    private void Update()
    {        
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            GameController.gController.currentCheckPoint = gameObject.transform.position;
            ParticleSystem[] particle = this.GetComponentsInChildren<ParticleSystem>();
            this.GetComponentInChildren<Animator>().SetBool("isActive", true);

            for (int i = 0; i < particle.Length; i++)
            {             
                particle[i].Play();
            }
            
            GameController.gController.checkPoints.Add(this.gameObject);
            GameController.gController.checkPointIndex++;     

            if (GameController.gController.checkPointIndex == 1)
            {
                GameController.gController.lastCheckPoint = this.gameObject;
            }

            if (GameController.gController.checkPointIndex > 1)
            {
                // The entry before the one just added: with [A, B] and index 2 it is A.
                GameController.gController.lastCheckPoint = GameController.gController.checkPoints[GameController.gController.checkPointIndex-2];   
            }

            // Re-entering the current checkpoint: [B, B] with index 2 gives last == B, so the
            // duplicate at index 1 is removed, leaving [B] and index 1.
            if (GameController.gController.lastCheckPoint == this.gameObject && GameController.gController.checkPointIndex > 1)
            {
                GameController.gController.checkPointIndex--;
                GameController.gController.checkPoints.RemoveAt(GameController.gController.checkPointIndex);
            }

            if(GameController.gController.checkPointIndex > 1 && this.gameObject != GameController.gController.lastCheckPoint && GameController.gController.lastCheckPoint != null)
            {
                ParticleSystem[] lastParticle = GameController.gController.lastCheckPoint.GetComponentsInChildren<ParticleSystem>();
                for (int i = 0; i < lastParticle.Length; i++)
                {             
                    lastParticle[i].Stop();
                }
                GameController.gController.lastCheckPoint.GetComponentInChildren<Animator>().SetBool("isActive", false);
            }                    

            // Reaching a new checkpoint: [A, B] becomes [B], so after each entry the list holds
            // only the latest checkpoint.
            if (GameController.gController.checkPointIndex >= 2)
            {
                GameController.gController.checkPoints.RemoveAt(0);
                GameController.gController.checkPointIndex--;
            }
            GameController.gController.Save();              
        }
    }
}
