/*
 * Fades the renderer's material colour between random colours and picks a new target each time the
 * timer passes timeShift.
 */
using UnityEngine;

public class ChangeBackgroundColor : MonoBehaviour
{
public float timeShift = 2.0f;
 
Color colourStart;
Color colourEnd;
 
float i;
 
float rate = 1;
 
    // Use this for initialization
    void Start ()
    {
          colourStart = new Color (Random.value, Random.value, Random.value);
          colourEnd = new Color (Random.value, Random.value, Random.value);
    }
        
    // Update is called once per frame
    void Update ()
    {
            // Lerp clamps its parameter at 1. With rate 1 and timeShift 2, the colour reaches the
            // target after one second and holds it for another second before the next pick.
            i += (Time.deltaTime * rate);
            Color color = Color.Lerp (colourStart, colourEnd, i);
            GetComponent<Renderer>().material.color = color;
        
            if (i >= timeShift)
            {
                i = 0;
                colourStart = GetComponent<Renderer>().material.color;
           colourEnd = new Color (Random.value, Random.value, Random.value);
        }
    }
}
