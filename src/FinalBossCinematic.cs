/*
 * Cinematic final boss that stores palier and costardExplosion as Animator parameters. Each
 * unpaused LateUpdate runs the base update first, then shrinks the wrapper scale according to
 * palier.
 */
using UnityEngine;

public class FinalBossCinematic : EnemyCinematic
{

    public int Palier
    {
        get { return CharAnimator.GetInteger("palier"); }
        set { CharAnimator.SetInteger("palier", value); }
    }

    public bool CostardExplosion
    {
        get { return CharAnimator.GetBool("costardExplosion"); }
        set { CharAnimator.SetBool("costardExplosion", value); }
    }

    public override void LateUpdate()
    {
        if (IsPaused)
        {
            return;
        }

        base.LateUpdate();

        // Multiplies the scale as it stands after base.LateUpdate: palier 1 gives 0.75 of it, 2
        // gives 0.8 and 3 gives 0.85. Any other palier leaves it as is.
        switch (Palier)
        {
            case 1:
                Wrapper.transform.localScale = Wrapper.transform.localScale * 0.75f;
                break;
            case 2:
                Wrapper.transform.localScale = Wrapper.transform.localScale * 0.8f;
                break;
            case 3:
                Wrapper.transform.localScale = Wrapper.transform.localScale * 0.85f;
                break;

        }
    }
}
