/*
 * Runs the closing cutscene of stage 3-2 as a sequence of playPhase values checked in Update.
 * Start plays the attached AudioSource at the sound manager's effect volume and mute state,
 * switches to cinematic mode, hides the UI and raises the players. Update then enables the raft's
 * Animator, starts the players' jump with a forced depth, scale and splash sound, and finally
 * starts the screen fade. Values with no case (1, 3, 119) leave Update idle until the NextPhase
 * call scheduled with Invoke runs.
 */
using UnityEngine;

/// <summary>
/// Permet de s'occuper des déplacements de la caméra pour le 3-2 (Cutscene de fin) *
/// </summary>

public class CameraStage_3_2_cutsceneEnd : CameraMoves
{
    [HideInInspector]
    public AudioSource audioSource;

    public GameObject AnimatedStart;

    GameObject radeauSansEau;

    public override void Start()
    {
        base.Start();

        audioSource = GetComponent<AudioSource>();
        audioSource.volume = soundManager.soundEffectAudioSource.volume;
        audioSource.mute = soundManager.soundEffectAudioSource.mute;
        audioSource.Play();

        SwapToCinematicMode();
        UI.SetActive(false);
   


        // The cinematic wrapper moves up 12.8 while Hauteur is set 3 higher, at 15.8; player 2
        // gets 13.3 and 16.3.
        cinematicPlayer1.WrapperTranslate(0f, 12.8f, 0f);
        player1.Hauteur = 15.8f;

        if (nbJoueursActifs == 2)
        {
            cinematicPlayer2.WrapperTranslate(0f, 13.3f, 0f);
            player2.Hauteur = 16.3f;
        }

        radeauSansEau = GameObject.Find("radeau_sans_eau_3_2");
    }

    public override void Update()
    {
        base.Update();


        // While paused, no case runs, so no phase can advance.
        if (EnemiesToPlayersLinker.GamePaused)
        {
            return;
        }

        switch (playPhase)
        {
            case 0:
                playPhase = 1;

                Invoke("NextPhase", 1f);
                break;
            case 2:

                radeauSansEau.GetComponent<Animator>().enabled = true;

                playPhase = 3;
                Invoke("NextPhase", 1f);
                break;
            case 4:

                player1.JumpPhase = 1;
                cinematicPlayer1.ForcedProfondeur = -0.5f;
                cinematicPlayer1.forcedScale = 1.14f;
                if (nbJoueursActifs == 2)
                {
                    player2.JumpPhase = 1;
                    cinematicPlayer2.ForcedProfondeur = -0.7f;
                    cinematicPlayer2.forcedScale = 1.18f;
                }
                soundManager.PlayDelayedSoundEffect(soundManager.splashes[0], 0f, 1f);

                // 119 has no case, so Update idles until the NextPhase call scheduled two seconds
                // later.
                playPhase = 119;
                Invoke("NextPhase", 2f);
                break;
            case 120:

                StartCoroutine(GameObject.Find("UI_fade/FadeBG").GetComponent<FadeBG>().StartFadeIn());
                playPhase++;
                break;
        }
    }
}
