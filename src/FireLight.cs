/*
 * Makes a light flicker like a flame by driving its intensity and a small positional jitter from
 * Perlin noise over time, until Extinguish turns it off for good.
 */
using UnityEngine;

public class FireLight : MonoBehaviour {

    float rnd;
    bool burning = true;

    // Use this for initialization
    void Start ()
    {
        // A random offset between 0 and 50 into the noise field, so separate fires do not flicker
        // in step.
        rnd = Random.value * 50;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (burning) {

            // Perlin noise returns roughly 0 to 1, so the intensity moves within that range.
            GetComponent<Light>().intensity = 1 * Mathf.PerlinNoise(rnd + Time.time, rnd + 0.5f + Time.time * 0.5f);

            // Each axis samples its own region of the noise and subtracts 0.5, so the light
            // wanders about half a unit around one unit above its parent.
            float posX = Mathf.PerlinNoise(rnd + Time.time * 0.5f, rnd + 1 + Time.time * 2) - 0.5f;

            float posY = Mathf.PerlinNoise(rnd + 2 + Time.time * 0.5f, rnd + 3 + Time.time * 2) - 0.5f;

            float posZ = Mathf.PerlinNoise(rnd + 4 + Time.time * 0.5f, rnd + 5 + Time.time * 2) - 0.5f;

            transform.localPosition = Vector3.up + new Vector3(posX, posY, posZ) * 1;

        }
    }

    public void Extinguish()
    {
        // Once burning is false, Update leaves the light where it last was.
        burning = false;

        GetComponent<Light>().enabled = false;
    }
}
