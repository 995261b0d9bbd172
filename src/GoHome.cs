/*
 * When the Equals key is pressed, moves every listed character to the target's local position plus
 * offset, with z zeroed. It then shifts the first character further by characterSeparation.
 * Finally it broadcasts SetZoomOutEnter false to this object and its children and sets the main
 * camera's zoom range.
 */
using UnityEngine;

public class GoHome : MonoBehaviour
{

    public Transform[] characters;

    public Vector2 characterSeparation = new Vector2(150, 0);

    public Vector2 offset;
    public Transform target;

    private ComplexCamera cCam;

    void Start()
    {
        cCam = Camera.main.GetComponent<ComplexCamera>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Equals))
        {
            foreach (Transform t in characters)
            {
                Vector3 newPos;
                newPos = target.transform.localPosition;
                newPos.x += offset.x ;
                newPos.y += offset.y ;
                newPos.z = 0 ;
                t.transform.localPosition = newPos;
            }

            for (int i = 0; i < characters.Length; i++)
            {
                Vector3 spawnPosition;
                spawnPosition = target.transform.localPosition;
                spawnPosition.x += offset.x;
                spawnPosition.y += offset.y;
                spawnPosition.z = 0;
                if(i == 0)
                {
                    // Only index 0 gets the separation: with the target at (0,0), offset (0,0) and
                    // the default separation, character 0 ends at x 150 and the others at x 0.
                    spawnPosition.x += characterSeparation.x;
                    spawnPosition.y += characterSeparation.y;
                    characters[0].transform.localPosition = spawnPosition;
                }
                
            }
            
            gameObject.BroadcastMessage("SetZoomOutEnter", false);
            cCam.minZoomDistance = 650;
            cCam.maxZoomDistance = 950;
        }
    }
}
