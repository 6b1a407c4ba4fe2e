/*
 * Makes a Light flicker in bursts. Bright phases restore the original intensity, dark phases lower
 * it, and compteur times each phase.
 */
using UnityEngine;

public class FlickerLight : MonoBehaviour {
    private Light flickerLight;
    private float defaultIntensity;
    private bool lightUp;
    private float compteur;
    private int nbFlick;

    // Use this for initialization
    void Start()
    {
        flickerLight = GetComponent<Light>();
        defaultIntensity = flickerLight.intensity;
        lightUp = false;
        compteur = 0.1f;

        // Random.Range with ints excludes the maximum, so a burst has 1 to 4 short bright flashes.
        nbFlick = Random.Range(1, 5);
    }

    // Update is called once per frame
    void Update()
    {
        if (lightUp)
        {
            flickerLight.intensity = defaultIntensity;
        }
        else
        {
            // The drop is per frame, not scaled by time, so a dark phase dims further at higher
            // frame rates.
            flickerLight.intensity -= Random.Range(0.5f, 1f);
        }

        if (compteur <= 0)
        {
            lightUp = !lightUp;
            if (lightUp)
            {
                // E.g. nbFlick 2 gives dark, short bright, dark, short bright, dark, then 0.7 to 3
                // s of steady light with a new count.
                if (nbFlick > 0)
                {
                    nbFlick--;
                    compteur = Random.Range(0.02f, 0.1f);
                }
                else
                {
                    nbFlick = Random.Range(1, 5);
                    compteur = Random.Range(0.7f, 3f);
                }
            }
            else
            {
                compteur = Random.Range(0.02f, 0.1f);
            }

        }
        else
        {
            compteur -= Time.deltaTime;
        }
    }
}
