using UnityEngine;

//Script gerant les degats émis par l'attaque en shockwave (jauge qui monte autour du final boss (quête du froid))

public class ShockWave : MonoBehaviour
{
    /// <summary>
    /// Setting this for one frame starts the shockwave animation under the parent.
    /// </summary>
    [HideInInspector]
    public bool shockWaveOn = false;

    private Animator anim;

    void Start()
    {
        anim = GameObject.Find("ShockWave").GetComponent<Animator>();
        shockWaveOn = false;
    }

    void Update()
    {
        if (shockWaveOn)
        {
            anim.SetBool("shockWave", true);
            Vector3 pos = transform.parent.position;
            // Set slightly in front of the parent in z and a bit lower in y, so it draws over the
            // boss at its feet.
            pos.z -= 0.0001f;
            pos.y -= 0.2f;
            anim.transform.position = pos;

            shockWaveOn = false;
        }
    }
}
