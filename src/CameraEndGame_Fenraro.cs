/*
 * Plays the Fenraro ending. Start lays out the staekars found under one wrapper with physics and
 * colliders off. Update waits through timed phases, then fades in the epilogue, while every
 * staekar walks toward its own ground target from phase 1 on. LateUpdate flips each staekar after
 * every frame's updates.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraEndGame_Fenraro : CameraMoves
{
    #region attributes
    [HideInInspector]
    public AudioSource audioSource;
    public GameObject staekarsWrapperGO;
    public GameObject epilogue;

    private EnemyCinematic[] staekars;
    #endregion

    //#############################################################################
    public override void Start()
    {
        this.nextLevelName = GetNextLevelName();
        base.Start();
        audioSource = GetComponent<AudioSource>();
        audioSource.volume = soundManager.soundEffectAudioSource.volume;
        audioSource.mute = soundManager.soundEffectAudioSource.mute;

        staekars = staekarsWrapperGO.GetComponentsInChildren<EnemyCinematic>();
        foreach (EnemyCinematic stk in staekars)
        {
            // x = -50 is a far-off goal that WalkToPoint keeps heading to. Keeping the current
            // local y leaves each staekar at its height.
            stk.TargetPosition = new Vector2(-50f, stk.Wrapper.transform.localPosition.y); // let them lay on the ground
            stk.DisableColliders();
            // Both rigid bodies stop simulating and every collider, including those in the
            // wrapper, is disabled, so the staekars cannot push or hit each other during the
            // cutscene.
            stk.RigidBody.simulated = false;
            stk.AnimatorRigidBody.simulated = false;
            stk.WeaponCarried = 0;
            stk.IsPickingUpWeapon = true;
            Collider2D[] wrapperColliders = stk.Wrapper.GetComponentsInChildren<Collider2D>();
            foreach (Collider2D col in wrapperColliders)
            {
                col.enabled = false;
            }
        }

        SwapToCinematicMode();
        UI.SetActive(false);
    }

    public string GetNextLevelName()
    {
        if (globalDataManager.currentSaveData.P1_model == 2 && globalDataManager.currentSaveData.Nb_players == 2)
        {
            if (globalDataManager.currentSaveData.P2_model == 1)
                return "cutSceneEndGameAllevik";
            else if (globalDataManager.currentSaveData.P2_model == 3)
                return "cutSceneEndGameTalteria";
        }
        if (globalDataManager.currentSaveData.Name == "modeRelax" || globalDataManager.currentSaveData.Name == "modeChampion")
        {
            bool P1Plays = !globalDataManager.currentSaveData.P1GameOverBeforeP2;
            // Same check as in the other endings, with Fenraro as model 2: P1Plays is inverted
            // when P1 is another model.
            P1Plays = (globalDataManager.currentSaveData.P1_model == 2) ? P1Plays : !P1Plays;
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
                // The welcome phase lasts 11 s here. No case handles -5, -3 or -1, so the switch
                // idles in them.
                Invoke("NextPhase", 11f);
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
                // Phase 2 has no case: the staekars walk for 15 s before phase 3 starts the fade.
                Invoke("NextPhase", 15f);
                playPhase++;
                break;
            case 3:
                FadeBG f = epilogue.GetComponent<FadeBG>();
                f.speedFade = 0.005f;
                StartCoroutine(f.StartFadeIn());
                playPhase++;
                break;
        }
        // Walking starts once the welcome sequence has set playPhase to 1 and continues through
        // the fade and after it.
        if (playPhase >= 1)
        {
            foreach (EnemyCinematic staekar in staekars)
            {
                staekar.WalkToPoint(staekar.TargetPosition, 0.6f, 0.6f, false, true);
            }
        }
        
    }
    public override void LateUpdate()
    {
        foreach (EnemyCinematic staekar in staekars)
        {
            // This runs after all Update calls each frame, so every staekar is flipped once per
            // frame after its walk step.
            staekar.Flip();
        }
    }
}
