/*
 * Cycles a hatch through the Animator's 'open' bool: open for timeOpened seconds, then closed for
 * timeClosed, starting open from Start. While the game is paused the animator is disabled, and
 * each pending switch is retried every 0.1 s instead of happening.
 */
using UnityEngine;

public class Hatch : MonoBehaviour {

    private Animator hatchAnimator;

    // Use this for initialization
    void Start()
    {
        hatchAnimator = GetComponent<Animator>();
        Opening();
    }

	// Update is called once per frame
	void Update () {
        if (EnemiesToPlayersLinker.GamePaused)
        {
            if (hatchAnimator.enabled)
            {
                hatchAnimator.enabled = false;
            }
        }
        else
        {
            if (!hatchAnimator.enabled)
            {
                hatchAnimator.enabled = true;
            }
        }
    }

    public float timeClosed = 1f;
    public float timeOpened = 3f;

    void Opening()
    {
        if (EnemiesToPlayersLinker.GamePaused)
        {
            Invoke("Opening", 0.1f);
            return;
        }
        // Clears any retry still queued, so only one Opening chain is pending.
        CancelInvoke("Opening");
        hatchAnimator.SetBool("open", true);
        Invoke("Closing", timeOpened);
    }

    void Closing()
    {
        if (EnemiesToPlayersLinker.GamePaused)
        {
            Invoke("Closing", 0.1f);
            return;
        }
        CancelInvoke("Closing");
        hatchAnimator.SetBool("open", false);
        Invoke("Opening", timeClosed);
    }

    /// <summary>
    /// Cancels both chains and leaves the hatch closed.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke("Opening");
        CancelInvoke("Closing");
        hatchAnimator.SetBool("open", false);
    }
}
