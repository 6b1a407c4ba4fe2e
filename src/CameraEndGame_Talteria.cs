/*
 * Plays the Talteria ending as a timed sequence on playPhase. Most steps set an animation and then
 * schedule NextPhase. Steps that show dialogue wait for showProgTxt.CoroutineEnded before moving
 * on. The flicker light runs between phases 15 and 21. The guard's punch is slowed through an
 * animator parameter. The epilogue fade starts at phase 26, and Talteria goes on acting behind it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Talteria ending: Talteria walks, turns and writes between dialogue lines while a flickering light
/// runs and the guard punches.
/// </summary>
public class CameraEndGame_Talteria : CameraMoves
{
    #region attributes
    [HideInInspector]
    public AudioSource audioSource;
    public GameObject epilogue;

    public GameObject gardienGO;
    public GameObject talteriaGO;

    /// <summary>
    /// gardien and talteria are found under the two scene objects in Start and used by every later
    /// phase.
    /// </summary>
    private EnemyCinematic gardien;
    private CinematicChar talteria;
    FlickerLightCutSceneTalteria flickerLight;
    #endregion

    public override void Start()
    {
        this.nextLevelName = GetNextLevelName();
        base.Start();
        // Needs an object named "lights_endGameTalteria" with a FlickerLightCutSceneTalteria in its
        // children; if it is missing, Start throws.
        flickerLight = GameObject.Find("lights_endGameTalteria").GetComponentInChildren<FlickerLightCutSceneTalteria>();

        talteria = talteriaGO.GetComponentInChildren<CinematicChar>();
        gardien = gardienGO.GetComponentInChildren<EnemyCinematic>();

        // These starting poses are set in Start, so they show during the welcome phases before the
        // sequence begins.
        talteria.CharAnimator.Play("doctor_talteria_read");
        gardien.CharAnimator.Play("gard_crossedArms");

        audioSource = GetComponent<AudioSource>();
        audioSource.volume = soundManager.soundEffectAudioSource.volume;
        audioSource.mute = soundManager.soundEffectAudioSource.mute;

        SwapToCinematicMode();
        UI.SetActive(false);
    }

    public string GetNextLevelName()
    {
        // Same routing as the other endings, but here P1 is model 3 and the partner is Allevik or
        // Staekar.
        if (globalDataManager.currentSaveData.P1_model == 3 && globalDataManager.currentSaveData.Nb_players == 2)
        {
            if (globalDataManager.currentSaveData.P2_model == 1)
                return "cutSceneEndGameAllevik";
            else if (globalDataManager.currentSaveData.P2_model == 2)
                return "cutSceneEndGameStaekar";
        }
        if (globalDataManager.currentSaveData.Name == "modeRelax" || globalDataManager.currentSaveData.Name == "modeChampion")
        {
            bool P1Plays = !globalDataManager.currentSaveData.P1GameOverBeforeP2;
            // Same rule as in the other endings, with Talteria as model 3: P1Plays is inverted
            // when P1 is another model.
            P1Plays = (globalDataManager.currentSaveData.P1_model == 3) ? P1Plays : !P1Plays;
            if (globalDataManager.checkIfHiScoreIsReached(P1Plays))
                return "endGameHiScore";
            else if (globalDataManager.checkIfHiScoreIsReached(!P1Plays))
                return "endGameHiScore";
            else
                return (globalDataManager.currentSaveData.Name == "modeRelax") ? "modeRelax" : "modeChampion";
        }

        return "cutSceneHiddenEnding";
    }

    //#############################################################################
    public override void Update()
    {
        base.Update();
        if (EnemiesToPlayersLinker.GamePaused) return;

        switch (playPhase)
        {
            case 0:
                playPhase = -5; // -5 is the welcome screen, -4 is just after it
                // The welcome phase lasts 8 s. No case handles -5, -3 or -1, so the switch idles
                // in them.
                Invoke("NextPhase", 8f);
                break;
            case -4:
                epilogue.GetComponentInChildren<UnityEngine.UI.Text>().enabled = false;
                epilogue.GetComponent<FadeBG>().enabled = true;
                playPhase = -3; // goes back to the "end phases"
                Invoke("NextPhase", 2f);
                break;
            case -2:
                playPhase = 1; // back to the "real phases"
                break;
            // Dialog to Talteria
            case 1:
                talteria.CharAnimator.Play("doctor_talteria_walk");
                playPhase++;
                // Odd phases such as 2, 4 and 6 have no case. The switch waits in them until the
                // scheduled NextPhase call.
                Invoke("NextPhase", 1.2f);
                break;
            case 3:
                // Each Flip is paired with a PositionRight value so that the flag keeps matching
                // the side Talteria faces. Here she turns left, and phase 5 turns her back.
                talteria.Flip();
                talteria.PositionRight = false;
                playPhase++;
                Invoke("NextPhase", 1.2f);
                break;
            case 5:
                talteria.Flip();
                talteria.PositionRight = true;
                talteria.CharAnimator.Play("doctor_talteria_read");
                playPhase++;
                Invoke("NextPhase", 0.3f);
                break;
            case 7:
                // txt and txt2 are declared here, and later cases reassign them because the whole
                // switch shares one scope.
                ProgressiveText txt = new ProgressiveText(avatarsChatbox.sprites[2], langRecords.GetLine(116), 0.06f, 0.5f, false, 0f, 24, false);
                ProgressiveText txt2 = new ProgressiveText(avatarsChatbox.sprites[2], langRecords.GetLine(117), 0.06f, 0.5f, false, 0f, 24, false);
                showProgTxt.StartNewText(new ProgressiveText[] { txt, txt2 });
                playPhase++;
                break;
            case 8:
                if(showProgTxt.CoroutineEnded)
                {
                    talteria.CharAnimator.Play("doctor_talteria_walk");
                    playPhase++;
                    Invoke("NextPhase", 1f);
                }
                break;
            case 10:
                talteria.CharAnimator.Play("doctor_talteria_write");
                talteria.Flip();
                talteria.PositionRight = false;
                txt = new ProgressiveText(avatarsChatbox.sprites[2], langRecords.GetLine(118), 0.06f, 0.5f, true, 0f, 24, false);
                showProgTxt.StartNewText(new ProgressiveText[] { txt });
                playPhase++;
                break;
            case 11:
                if (showProgTxt.CoroutineEnded)
                {
                    talteria.CharAnimator.Play("doctor_talteria_walk");
                    playPhase++;
                    Invoke("NextPhase", 1f);
                }
                break;
            case 13:
                talteria.CharAnimator.Play("doctor_talteria_write");
                talteria.Flip();
                talteria.PositionRight = true;
                playPhase++;
                Invoke("NextPhase", 1f);
                break;
            case 15:
                talteria.CharAnimator.Play("doctor_talteria_read");
                // Enabling the component starts the flicker. Phase 21 disables it again.
                flickerLight.enabled = true;
                playPhase++;
                Invoke("NextPhase", 1f);
                break;
            case 17:
                txt = new ProgressiveText(avatarsChatbox.sprites[2], langRecords.GetLine(119), 0.06f, 0.5f, false, 0f, 24, false);
                showProgTxt.StartNewText(new ProgressiveText[] { txt });
                playPhase++;
                // The 0.5 s invoke moves to phase 18, which has no case. Phase 19 then waits for
                // this line to finish.
                Invoke("NextPhase", 0.5f);
                break;
            case 19:
                if (showProgTxt.CoroutineEnded)
                {
                    gardien.CharAnimator.SetFloat("punchSpeedMultiplier", 0.05f); // delay punch to stop reactive aggressivity
                    gardien.CharAnimator.Play("punch1_1active");
                    playPhase++;
                    Invoke("NextPhase", 0.2f);
                    
                }
                break;
            case 21:
                flickerLight.enabled = false;
                // The flicker can leave the light at any intensity, so it is reset to 1 after the
                // component is disabled.
                flickerLight.GetComponent<Light>().intensity = 1f;
                gardien.CharAnimator.Play("gard_crossedArms");
                txt = new ProgressiveText(avatarsChatbox.sprites[2], langRecords.GetLine(120), 0.06f, 0.5f, true, 0f, 24, false);
                showProgTxt.StartNewText(new ProgressiveText[] { txt });
                playPhase++;
                break;
            case 22:
                if (showProgTxt.CoroutineEnded)
                {
                    talteria.CharAnimator.Play("doctor_talteria_walk");
                    playPhase++;
                    Invoke("NextPhase", 1f);
                }
                break;
            case 24:
                talteria.CharAnimator.Play("doctor_talteria_write");
                talteria.Flip();
                talteria.PositionRight = false;
                playPhase++;
                Invoke("NextPhase", 1f);
                break;
            case 26:
                talteria.CharAnimator.Play("doctor_talteria_walk");
                playPhase++;
                Invoke("NextPhase", 1f);
                // The fade starts here while Talteria keeps walking and writing behind it.
                FadeBG f = epilogue.GetComponent<FadeBG>();
                // The fade speed is set before the coroutine starts.
                f.speedFade = 0.005f;
                StartCoroutine(f.StartFadeIn());
                break;
            case 28:
                talteria.CharAnimator.Play("doctor_talteria_write");
                talteria.Flip();
                talteria.PositionRight = true;
                playPhase++;
                // Phase 29 and later have no case, so Talteria keeps her last pose while the
                // epilogue covers the scene.
                Invoke("NextPhase", 1f);
                break;
        }
    }
}
