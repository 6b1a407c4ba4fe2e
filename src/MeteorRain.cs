/*
 * Spawns a timed burst of meteors. InvokeMeteorRain starts a repeating addMeteor, and meteorRainOn
 * blocks restarts until the burst ends. Each call places one meteor across the screen, and after
 * nb meteors the repetition is cancelled and the counter reset.
 */
using UnityEngine;

//Script gerant les générations de météorie


public class MeteorRain : MonoBehaviour
{
    public GameObject meteor;
    private int cpt;
    public bool invoke;
    public int nb = 5;
    public float delay = 0.3f;
    private bool meteorRainOn;

    public void Start()
    {
        cpt = 0;
        meteorRainOn = false;
    }

    public void Update()
    {
        if (invoke)
        {
            invoke = false;
            InvokeMeteorRain();
        }
    }

    public void InvokeMeteorRain()
    {
        if (!meteorRainOn)
        {
            // With delay 0.3 and nb 6, meteors appear at 0, 0.3, ... 1.5 s and the burst stops on
            // the sixth.
            InvokeRepeating("addMeteor", 0f, delay);
            meteorRainOn = true;
        }
    }

    private void addMeteor()
    {
        cpt++;

        // y lies between -1.5 and -0.5, and lower meteors get larger: y -0.5 gives scale 0.35, y
        // -1.5 gives 0.55. The same y is also used as z.
        float randYPositionPercentage = Random.Range(-0.5f, -1.5f);
        float scale = (-randYPositionPercentage - 0.5f) * 0.2f + 0.35f;

        float randXPositionPercentage = Random.Range(0f, 0.25f);
        // Cycles through the four screen quarters. For example, cpt 1 gives a viewport x from 0.25
        // to 0.5.
        randXPositionPercentage += (cpt % 4) * 0.25f;


        float randXPosition = Camera.main.ViewportToWorldPoint(new Vector2(randXPositionPercentage, 0)).x; //Un 4eme des meteres tombe à chaque 1/4eme de l'ecran.


        GameObject instance = Instantiate(meteor, new Vector3(randXPosition, randYPositionPercentage, randYPositionPercentage), new Quaternion());
        instance.transform.localScale = Vector3.one * scale;
        instance.SetActive(true);

        if (cpt >= nb)
        {
            CancelInvoke("addMeteor");
            meteorRainOn = false;
            cpt = 0;
        }
    }
}
