/*
 * Loops an Animator 'go' run. After a 3 s start delay it sets 'go' and polls every 0.1 s until the
 * bool is cleared, as GoCrazyCopterBehavior does on state exit. It then waits loopTime before the
 * next run.
 */
using UnityEngine;
using System.Collections;

public class CrazycopterHomeWrapper : MonoBehaviour
{
    private Animator anim;
    // Use this for initialization
    void Start () {
        anim = GetComponent<Animator>();
        StartCoroutine(GoCrazyCopter(3f));
    }

    public float loopTime = 20.0f;

    IEnumerator GoCrazyCopter(float waitingTime)
    {
        float wait = waitingTime;
        while (true)
        {
            yield return new WaitForSeconds(wait);
            wait = 0;

            anim.SetBool("go", true);
            while (anim.GetBool("go"))
            {
                yield return new WaitForSeconds(0.1f);
            }

            yield return new WaitForSeconds(loopTime);
        }
    }
}
