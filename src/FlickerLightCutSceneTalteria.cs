/*
 * Flickers a Light like FlickerLight. Dark phases lower intensity by 0.5 to 1 per frame, bright
 * phases restore it, and each phase lasts 0.02 to 0.1 s.
 */
using UnityEngine;

public class FlickerLightCutSceneTalteria : MonoBehaviour {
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
            flickerLight.intensity -= Random.Range(0.5f, 1f);
        }

        if (compteur <= 0)
        {
            lightUp = !lightUp;
            if (lightUp)
            {
                if (nbFlick > 0)
                {
                    nbFlick--;
                    compteur = Random.Range(0.02f, 0.1f);
                }
                else
                {
                    nbFlick = Random.Range(1, 5);
                    // Unlike FlickerLight, the reset after a burst is also 0.02 to 0.1 s, so there
                    // is no long steady pause and the light flickers continuously.
                    compteur = Random.Range(.02f, .1f);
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
