using UnityEngine;

public class FinalBossDesk : MonoBehaviour
{
    [HideInInspector]
    public bool explosion;
    private FinalBossStateMachine finalBoss;
    // Start is called before the first frame update
    void Start()
    {
        explosion = false;
        finalBoss = GetComponentInParent<FinalBossStateMachine>();
    }

    // Update is called once per frame
    void Update()
    {
        // The flag is cleared right after it is used, so the explosion is triggered only once. The
        // boss shadow then shows from this point on.
        if (explosion)
        {
            GetComponent<Animator>().SetBool("explosion", true);
            explosion = false;
            finalBoss.ShadowRenderer.enabled = true;
        }
    }
}
