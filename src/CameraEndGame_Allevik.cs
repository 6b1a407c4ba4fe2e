/*
 * Plays the Allevik ending cutscene as a per-frame state machine on the inherited playPhase
 * counter. Start picks the next scene, copies the sound settings, gathers an EnemyCinematic for
 * each rasta and switches to cinematic mode. Update then moves through the phases when a dialogue
 * coroutine reports CoroutineEnded, when all rastas are idle, or through delayed NextPhase
 * invokes. Slides are shared work: ControlRastaGlissade marks a rasta with the (8, 8) target for
 * 0.6 s, and Update moves every marked rasta sideways during that time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class CameraEndGame_Allevik : CameraMoves
{
    #region attributes
    [HideInInspector]
    public AudioSource audioSource;
    public GameObject[] rastasGO; // list of rastas(0 is Ikemen, 1 is sunglasses, 2 is hat, 3 is dreads)
    public GameObject epilogue;

    /// <summary>
    /// Parallel to rastasGO: entry i is the EnemyCinematic found under rastasGO[i], so the index
    /// order in the comment above still applies.
    /// </summary>
    private EnemyCinematic[] rastas;
    #endregion

    //#############################################################################
    public override void Start()
    {
        // The scene is chosen before base.Start() runs, so the base setup already sees this
        // ending's real next scene.
        this.nextLevelName = GetNextLevelName();
        base.Start();
        audioSource = GetComponent<AudioSource>();
        // Volume and mute come from the sound manager's effect source, so the cutscene audio
        // follows the player's current sound settings.
        audioSource.volume = soundManager.soundEffectAudioSource.volume;
        audioSource.mute = soundManager.soundEffectAudioSource.mute;

        rastas = new EnemyCinematic[rastasGO.Length];
        int i = 0;
        foreach (GameObject r in rastasGO)
        {
            // Each rastasGO entry needs an EnemyCinematic on itself or on a child. Update uses
            // CharAnimator and IsIdle on every entry.
            rastas[i] = r.GetComponentInChildren<EnemyCinematic>();
            i++;
        }

        SwapToCinematicMode();
        UI.SetActive(false);
    }

    public string GetNextLevelName()
    {
        // Two players with P1 on model 1: the partner's ending plays next, Staekar for model 2 and
        // Talteria for model 3. Any other P2 model falls through to the mode checks.
        if (globalDataManager.currentSaveData.P1_model == 1 && globalDataManager.currentSaveData.Nb_players == 2)
        {
            if (globalDataManager.currentSaveData.P2_model == 2)
                return "cutSceneEndGameStaekar";
            else if (globalDataManager.currentSaveData.P2_model == 3)
                return "cutSceneEndGameTalteria";
        }
        // Only the relax and champion modes can lead to the hi-score screen or back to their own
        // mode. Any other save name ends in the hidden ending.
        if (globalDataManager.currentSaveData.Name == "modeRelax" || globalDataManager.currentSaveData.Name == "modeChampion")
        {
            bool P1Plays = !globalDataManager.currentSaveData.P1GameOverBeforeP2;
            // P1Plays starts as "P1 did not lose first" and is inverted when P1 is not Allevik
            // (model 1). For example, P1 on model 2 who did not lose first gives P1Plays = false.
            P1Plays = (globalDataManager.currentSaveData.P1_model == 1) ? P1Plays : !P1Plays;
            // A hi score by either player leads to endGameHiScore. Only the order of the two
            // checks depends on P1Plays.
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
        // While paused, the phase switch, the slide movement and the endless jump loop below all
        // stop together.
        if (EnemiesToPlayersLinker.GamePaused) return;

        switch (playPhase)
        {
            case 0:
                playPhase = -5; // -5 is the welcome screen, -4 is just after it
                // No case handles -5, -3 or -1, so the switch does nothing in those phases. The
                // delayed NextPhase call is the only thing scheduled meanwhile.
                Invoke("NextPhase", 4f);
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
            case 1:
                // The whole switch shares one scope, so txt, txt2 and txt3 are declared here and
                // only reassigned in later cases.
                ProgressiveText txt = new ProgressiveText(avatarsChatbox.sprites[3], langRecords.GetLine(138), 0.06f, 0.5f, false, 0f, 24, true);
                ProgressiveText txt2 = new ProgressiveText(avatarsChatbox.sprites[3], langRecords.GetLine(139), 0.06f, 0.5f, false, 0f, 24, true);
                ProgressiveText txt3 = new ProgressiveText(avatarsChatbox.sprites[3], langRecords.GetLine(140), 0.03f, 0.5f, true, 0f, 24, true);
                showProgTxt.StartNewText(new ProgressiveText[] { txt, txt2, txt3 });
                // -100 is a waiting state: the jump starts only after all three lines have
                // finished displaying.
                playPhase = -100;
                break;
            case -100:
                if (showProgTxt.CoroutineEnded)
                {
                    foreach (EnemyCinematic e in rastas)
                    {
                        // Root motion is turned off so the jump animation does not move the
                        // rastas' transforms.
                        e.CharAnimator.applyRootMotion = false;
                        e.CharAnimator.Play("rasta_jumpPray");
                    }
                    playPhase = 2;
                }
                break;
            // rashtas jump and show in their jubilaitons on camera : HIIIIIIIIIIIIIIIIIIAAAAAAAAAAAA!!!!!!!!
            case 2:
                // The four indices are hard-coded, so rastasGO needs at least four entries or this
                // line throws.
                if (rastas[0].IsIdle && rastas[1].IsIdle && rastas[2].IsIdle && rastas[3].IsIdle)
                {
                    txt = new ProgressiveText(avatarsChatbox.sprites[3], langRecords.GetLine(141), 0.06f, 0.5f, false, 0f, 24, true);
                    txt2 = new ProgressiveText(avatarsChatbox.sprites[3], langRecords.GetLine(142), 0.03f, 0.5f, true, 0f, 24, true);
                    showProgTxt.StartNewText(new ProgressiveText[] { txt, txt2 });
                    playPhase++;
                }
                break;
            case 3:
                if (showProgTxt.CoroutineEnded)
                {
                    foreach (EnemyCinematic e in rastas)
                    {
                        e.CharAnimator.Play("rasta_jumpPray");
                    }
                    playPhase++;
                }
                break;
            case 4:
                if (rastas[0].IsIdle && rastas[1].IsIdle && rastas[2].IsIdle && rastas[3].IsIdle)
                {
                    txt = new ProgressiveText(avatarsChatbox.sprites[0], langRecords.GetLine(143), 0.06f, 0.5f, false, 0f, 24, false);
                    txt2 = new ProgressiveText(avatarsChatbox.sprites[0], langRecords.GetLine(144), 0.08f, 0.5f, false, 0f, 24, false);
                    txt3 = new ProgressiveText(avatarsChatbox.sprites[0], langRecords.GetLine(145), 0.06f, 0.5f, false, 0f, 24, false);
                    showProgTxt.StartNewText(new ProgressiveText[] { txt, txt2, txt3 });
                    playPhase++;
                }
                break;
            case 5:
                if (showProgTxt.CoroutineEnded)
                {
                    txt = new ProgressiveText(avatarsChatbox.sprites[3], langRecords.GetLine(146), 0.06f, 0.5f, false, 0f, 24, true);
                    showProgTxt.StartNewText(new ProgressiveText[] { txt });
                    playPhase++;
                }
                break;
            // leave the scene with a glissade back to the scene
            case 6:
                // The closing line must finish before the rastas slide away.
                if (showProgTxt.CoroutineEnded)
                {
                    foreach (EnemyCinematic e in rastas)
                    {
                        e.CharAnimator.Play("Glissade_1startup");
                        StartCoroutine(ControlRastaGlissade(e));
                    }
                    // No case handles phase 7. The switch idles there until the 0.6 s NextPhase
                    // call, which matches the length of the slide.
                    playPhase++;
                    // wait before loading the end phase
                    Invoke("NextPhase", 0.6f);
                }
                break;
            case 8: // invert the rastas to have Allevik on the other side of the screen, also larger enemie at left
                foreach (EnemyCinematic e in rastas)
                {
                    e.Flip();
                }
                playPhase++;
                break;
            case 9:
                // Every rasta must be idle before the next jump starts. An empty rastas array
                // would count as finished at once.
                bool finished = true;
                foreach (EnemyCinematic e in rastas)
                {
                    if (!e.IsIdle)
                        finished = false;
                }
                if (finished)
                {
                    foreach (EnemyCinematic e in rastas)
                    {
                        e.CharAnimator.Play("rasta_jumpPray");
                    }
                    playPhase++;
                }
                break;
            case 10:
                finished = true;
                foreach (EnemyCinematic e in rastas)
                {
                    if (!e.IsIdle)
                        finished = false;
                }
                if (finished)
                {
                    foreach (EnemyCinematic e in rastas)
                    {
                        e.CharAnimator.Play("rasta_jumpPray");
                    }
                    playPhase++;
                }
                break;
            case 11:
                finished = true;
                foreach (EnemyCinematic e in rastas)
                {
                    if (!e.IsIdle)
                        finished = false;
                }
                if (finished)
                {
                    foreach (EnemyCinematic e in rastas)
                    {
                        // Setting PositionRight makes the scroll step in Update positive, so this
                        // second slide goes to the right.
                        e.PositionRight = true;
                        e.CharAnimator.Play("Glissade_1startup");
                        StartCoroutine(ControlRastaGlissade(e));
                    }
                    playPhase++;
                    // wait before loading the end phase
                    Invoke("NextPhase", 0.6f);
                }
                break;
            case 13:
                finished = true;
                foreach (EnemyCinematic e in rastas)
                {
                    if (!e.IsIdle)
                        finished = false;
                }
                if (finished)
                {
                    foreach (EnemyCinematic e in rastas)
                    {
                        e.Flip();
                        e.CharAnimator.Play("rasta_jumpPray");
                    }
                    playPhase++;
                }
                break;
            case 14:
                finished = true;
                foreach (EnemyCinematic e in rastas)
                {
                    if (!e.IsIdle)
                        finished = false;
                }
                if (finished)
                {
                    foreach (EnemyCinematic e in rastas)
                    {
                        e.CharAnimator.Play("rasta_jumpPray");
                    }
                    playPhase++;
                }
                break;
            case 15:
                finished = true;
                foreach (EnemyCinematic e in rastas)
                {
                    if (!e.IsIdle)
                        finished = false;
                }
                if (finished)
                {
                    foreach (EnemyCinematic e in rastas)
                    {
                        e.CharAnimator.Play("rasta_jumpPray");
                    }
                    playPhase++;
                    // Phase 16 has no case. The 0.5 s invoke leads to the fade, while the loop at
                    // the end of Update keeps the rastas jumping.
                    Invoke("NextPhase", 0.5f);
                }
                break;
            case 17:    // the fade into the epilogue
                FadeBG f = epilogue.GetComponent<FadeBG>();
                // speedFade is set before the fade coroutine starts so that the epilogue fades in
                // slowly.
                f.speedFade = 0.005f;
                StartCoroutine(f.StartFadeIn());
                playPhase++;
                break;
        }
        // rastas scrolling for every player action
        foreach (EnemyCinematic e in rastas)
        {
            // scrolling coroutine when rasta goes left
            if (e.TargetPosition == new Vector2(8, 8))
            {
                // The step is 3 units per second: over the 0.6 s that ControlRastaGlissade keeps
                // the marker, a rasta moves about 1.8 units, to the left unless PositionRight is
                // set.
                float rightOrLeft = (e.PositionRight) ? Time.deltaTime*3f : -Time.deltaTime*3f;
                e.WrapperTranslate(rightOrLeft, 0, 0);
            }
        }
        // keep calling an animation
        if (playPhase > 15)
        {
            // From phase 16 on, the rastas jump again whenever all of them are idle, so the
            // jubilation lasts until the scene changes.
            bool finished = true;
            foreach (EnemyCinematic e in rastas)
            {
                if (!e.IsIdle)
                    finished = false;
            }
            if (finished)
            {
                foreach (EnemyCinematic e in rastas)
                {
                    e.CharAnimator.Play("rasta_jumpPray");
                }
            }
        }
	}

    //#############################################################################
    private IEnumerator ControlRastaGlissade(EnemyCinematic rasta)
    {
        // (8, 8) is a marker value, not a destination: Update slides any rasta whose
        // TargetPosition equals it. After 0.6 s it is reset to zero, which stops the slide, and
        // standUp plays. Any other code that sets exactly (8, 8) would start the same slide.
        rasta.TargetPosition = new Vector2(8, 8);

        // wait while rashtas are scrolling
        yield return new WaitForSeconds(0.6f);
        // stop scrolling animation
        rasta.TargetPosition = Vector2.zero;
        // recovering first animation image
        rasta.CharAnimator.Play("standUp");
    }
}
