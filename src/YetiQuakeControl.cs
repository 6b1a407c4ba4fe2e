/*
 * Runs the yeti's quake. While YetiQuakeStarted is set, each Update in which the camera is not
 * already shaking starts a new shake and plays the charge sound. It also knocks down each grounded
 * active player and turns them toward the yeti. The flag is never cleared here, so the effect
 * repeats every time a shake ends.
 */
using UnityEngine;

public class YetiQuakeControl : MonoBehaviour
{
    public bool YetiQuakeStarted;
    public AudioClip bidouCharge;

    private CameraEffects cameraEffects;
    private CameraMoves cameraMoves;

    private Boss4StateMachine yeti;

    private SoundManager soundManager;

    void Start()
    {
        cameraEffects = (Camera.main.GetComponent<CameraEffects>());
        cameraMoves = (Camera.main.GetComponent<CameraMoves>());
        yeti = GetComponent<Boss4StateMachine>();
    }

    void Update()
    {
        if (YetiQuakeStarted == true && cameraEffects.shaking != true)
        {
            cameraEffects.CameraShake(0.01f, 0.8f);

            soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
            soundManager.PlayDelayedSoundEffect(bidouCharge, 0f, 1f);

            // Only players on the ground (Hauteur 0 or less) fall, and each falls with KO 0.8
            // while facing right when the yeti is to their right.
            if (cameraMoves.player1.Hauteur <= 0)
            {
                cameraMoves.player1.PositionRight = (yeti.WrapperPosition.x > cameraMoves.player1.WrapperPosition.x);
                cameraMoves.player1.IsFalling = true;
                cameraMoves.player1.KO = 0.8f;
            }

            // Player 2 is affected only when two players are active.
            if ((cameraMoves.nbJoueursActifs == 2) && cameraMoves.player2.Hauteur <= 0)
            {           
                cameraMoves.player2.IsFalling = true;
                cameraMoves.player2.PositionRight = (yeti.WrapperPosition.x > cameraMoves.player2.WrapperPosition.x);
                cameraMoves.player2.KO = 0.8f;
            }
        }
    }
}
