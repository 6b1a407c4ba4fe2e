/*
 * Scripts stage 4-1 as one state machine on playPhase, advanced once per Update. It runs an
 * opening with the players lying on the ground, a scripted walk-in by three rasta enemies, a
 * three-line dialogue, a chain of fight waves, and a final walk followed by a screen fade.
 * SwapToCinematicMode and SwapToPlayMode switch control between script and players. Each wave
 * waits for LimitCameraRight to be raised after the previous wave is cleared and for
 * LimitCameraLeft to catch up to it. The rasta fields are shared by phases 3 to 5, so those phases
 * must run in order. While EnemiesToPlayersLinker.GamePaused is set, only the cleanup of the start
 * animation runs.
 */
using UnityEngine;

/// <summary>
/// Permet de s'occuper des déplacements de la caméra pour le 4-1*
/// </summary>
public class CameraStage_4_1 : CameraMoves
{
    /// <summary>
    /// Assigned in Start from the AudioSource on this object; without that component GetComponent
    /// returns null and the volume line throws.
    /// </summary>
    [HideInInspector]
    public AudioSource audioSource;

    public GameObject AnimatedStart;
    public AudioClip water;

    /// <summary>
    /// Set in phase 3 when the three scripted enemies spawn and used through phase 5; they are null
    /// before phase 3.
    /// </summary>
    EnemyStateMachine rasta1, rasta2, rasta3;
    EnemyCinematic rasta1cinematic, rasta2cinematic, rasta3cinematic;

    /// <summary>
    /// Set in phase 21 from the instantiated AnimatedStart prefab; its parent is destroyed from the
    /// paused branch of Update.
    /// </summary>
    EndStartAnim endStartAnim;

    public override void Start()
    {
        base.Start();

        audioSource = GetComponent<AudioSource>();
        // Copies the sound manager's effect volume and mute, so the water clip follows the same
        // sound settings as other effects.
        audioSource.volume = soundManager.soundEffectAudioSource.volume;
        audioSource.mute = soundManager.soundEffectAudioSource.mute;
        audioSource.clip = water;
        audioSource.Play();

        SwapToCinematicMode();

        // Both players start at fixed positions with the fall sprite forced; phase 2 removes the
        // forced sprite and plays standUp.
        cinematicPlayer1.WrapperPosition = new Vector2(-0.5f, -0.6f);
        cinematicPlayer1.ForceGroundFallSprite();

        // Left and right limits of 0 pin the camera during the opening; phase 0 raises the left
        // limit to 0.1 and phase 2 raises the right limit to 1.
        LimitCameraLeft = 0f;
        LimitCameraRight = 0f;

        if (nbJoueursActifs == 2)
        {

            cinematicPlayer2.WrapperPosition = new Vector2(-1.5f, -0.5f);
            cinematicPlayer2.ForceGroundFallSprite();

        }
    }

    public override void Update()
    {

        base.Update();

        if (EnemiesToPlayersLinker.GamePaused)
        {
            // This check runs only while paused, because Update returns early otherwise. Once
            // animEnded is set, the prefab root is destroyed. After destruction, Unity's
            // overloaded null check makes endStartAnim compare equal to null, so Destroy is not
            // called again on later paused frames.
            if(endStartAnim != null)
            { 
                if (endStartAnim.animEnded)
                {
                    Destroy(endStartAnim.transform.parent.gameObject);
                }

            }

            return;
        }


        // Values with no case (1, 17) leave Update idle; case 0 sets 1 and waits for the NextPhase
        // call scheduled 2.5 seconds later.
        switch (playPhase)
        {


            case 0:
                playPhase = 1;

                LimitCameraLeft = 0.1f;
                Invoke("NextPhase", 2.5f);

                // Clearing linker here means the later RemainingEnemies checks count the enemies
                // spawned by this script.
                linker.ClearAllEnemies();

                break;

            case 2:

                cinematicPlayer1.RemoveForceSprite();
                cinematicPlayer1.CharAnimator.Play("standUp");

                if (nbJoueursActifs == 2)
                {
                    cinematicPlayer2.RemoveForceSprite();
                    cinematicPlayer2.CharAnimator.Play("standUp");
                }


                // Control returns to the players once they have stood up, and the right limit of 1
                // lets them scroll toward the first trigger.
                SwapToPlayMode();

                LimitCameraRight = 1f;

                playPhase = 21;
                break;

            case 21:

                // Waits until player 1 reports IsIdle after standUp before spawning the
                // AnimatedStart prefab; player 2 is not checked.
                if(cinematicPlayer1.IsIdle)
                {
                    endStartAnim = Instantiate(AnimatedStart).GetComponentInChildren<EndStartAnim>();
                    playPhase = 3;
                }

                break;

            case 3:

                // Adding Time.deltaTime lets the check pass within one frame of the target: with
                // deltaTime 0.02, a limit of 0.985 already gives 1.005 and triggers. The same test
                // with targets 3, 5, 7 and 9.8 gates the later waves.
                if(LimitCameraLeft + Time.deltaTime >= 1f)
                {

                    // Both the camera check and DoesPlayPhaseEnd must hold; until they do, phase 3
                    // is retested every frame.
                    if(DoesPlayPhaseEnd() == true)                {

                        SwapToCinematicMode();

                        player1.IsWalking = false;
                        cinematicPlayer1.TargetPosition = new Vector2(2f, player1.WrapperPosition.y);

                        if (nbJoueursActifs == 2)
                        {
                            cinematicPlayer2.TargetPosition = new Vector2(1f, player1.WrapperPosition.y);
                            player2.IsWalking = false;
                        }

                        // Three copies of rasta1star[0] are spawned, with second arguments 0, -0.5
                        // and -1. For each, the EnemyStateMachine and the EnemyCinematic on the
                        // same object are kept for the scripted walk. The targets below send them
                        // to x = 3.2, 3 and 3.2 at their own current y.
                        rasta1 = InstantiateEnemy(enemiesModel.rasta1star[0], -0f, true, 0, false, true).GetComponentInChildren<EnemyStateMachine>();
                        rasta1cinematic = rasta1.GetComponent<EnemyCinematic>();

                        rasta2 = InstantiateEnemy(enemiesModel.rasta1star[0], -0.5f, true, 0, false, true).GetComponentInChildren<EnemyStateMachine>();
                        rasta2cinematic = rasta2.GetComponent<EnemyCinematic>();

                        rasta3 = InstantiateEnemy(enemiesModel.rasta1star[0], -1f, true, 0, false, true).GetComponentInChildren<EnemyStateMachine>();
                        rasta3cinematic = rasta3.GetComponent<EnemyCinematic>();

                        rasta1cinematic.TargetPosition = new Vector2(3.2f, rasta1.WrapperPosition.y);

                        rasta2cinematic.TargetPosition = new Vector2(3f, rasta2.WrapperPosition.y);

                        rasta3cinematic.TargetPosition = new Vector2(3.2f, rasta3.WrapperPosition.y);


                        playPhase = 31;
                    }
                }
                break;

            case 31:

                // Turning off each state machine and turning on its EnemyCinematic hands the three
                // enemies to scripted movement. This runs one frame after they spawn, and phase 5
                // reverses both switches.
                rasta1.enabled = false;
                rasta2.enabled = false;
                rasta3.enabled = false;

                rasta1cinematic.enabled = true;
                rasta2cinematic.enabled = true;
                rasta3cinematic.enabled = true;

                cinematicPlayer1.IsWalking = true;

                if (nbJoueursActifs == 2)
                {
                    cinematicPlayer2.IsWalking = true;
                }

                playPhase = 4;

                break;

            case 4:

                // p1ok and p2ok are fields, not locals. Each walker whose WalkToPoint returns true
                // has IsWalking cleared. WalkToPoint is still called every frame for all walkers
                // until the whole group has arrived.
                p1ok = rasta1cinematic.WalkToPoint(rasta1cinematic.TargetPosition, 0.8f, 1f, true, true);
                if (p1ok) rasta1cinematic.IsWalking = false;

                p2ok = rasta2cinematic.WalkToPoint(rasta2cinematic.TargetPosition, 0.8f, 1f, true, true);
                if (p2ok) rasta2cinematic.IsWalking = false;

                bool p3ok = rasta3cinematic.WalkToPoint(rasta3cinematic.TargetPosition, 0.8f, 1f, true, true);

                // With two players, playersOk becomes true only when both players' WalkToPoint
                // calls return true in the same frame. Each player is also set to PositionRight
                // once its own call returns true.
                bool playersOk = cinematicPlayer1.WalkToPoint(new Vector2(2f, cinematicPlayer1.WrapperPosition.y), 0.8f, 0.8f, true, true);

                if(playersOk == true)
                {
                    cinematicPlayer1.IsWalking = false;
                    cinematicPlayer1.PositionRight = true;
                }

                if (nbJoueursActifs == 2)
                {
                    bool p2okAlt = cinematicPlayer2.WalkToPoint(new Vector2(2f, cinematicPlayer2.WrapperPosition.y), 0.8f, 0.8f, true, true);

                    playersOk = playersOk && p2okAlt;

                    if(p2okAlt == true)
                    {
                        cinematicPlayer2.IsWalking = false;
                        cinematicPlayer2.PositionRight = true;
                    }

                }



                if (p3ok == true)
                {
                    rasta3cinematic.IsWalking = false;
                }

                // The dialogue starts only on the first frame in which all three enemies and the
                // players report true together.
                if (p1ok == true && p2ok == true && p3ok == true && playersOk == true)
                {
                    ProgressiveText showRt11 = new ProgressiveText(avatarsChatbox.sprites[modelP1 - 1], langRecords.GetLine(30), 0.06f, .5f, false);
                    ProgressiveText showRtI = new ProgressiveText(avatarsChatbox.sprites[3], langRecords.GetLine(31), 0.06f, .5f, true, 0f, 24, true);
                    ProgressiveText showRt12 = new ProgressiveText(avatarsChatbox.sprites[modelP1 - 1], langRecords.GetLine(32), .06f, .5f);


                    // The three texts are passed together as one array; phase 5 waits for
                    // showProgTxt.CoroutineEnded before moving on.
                    showProgTxt.StartNewText(new ProgressiveText[3] { showRt11, showRtI, showRt12 }, false);

                    playPhase = 5;
                }


                break;
            case 5:
                if (showProgTxt.CoroutineEnded)
                {
                    // After the dialogue, the enemies go back to their state machines and the game
                    // goes back to play mode, so the fight starts with these three.
                    rasta1.enabled = true;
                    rasta2.enabled = true;
                    rasta3.enabled = true;

                    rasta1cinematic.enabled = false;
                    rasta2cinematic.enabled = false;
                    rasta3cinematic.enabled = false;

                    SwapToPlayMode();

                    playPhase = 6;
                }
                break;
            case 6:

                // Each cleared wave blinks the go image and raises LimitCameraRight, to 3, 5, 7
                // and then 9.8. The next odd phase waits for LimitCameraLeft to catch up before it
                // spawns the next wave.
                if (linker.RemainingEnemies() == 0)
                {

                    GoImgBlink();

                    LimitCameraRight = 3f;
                    playPhase = 7;
                }

                break;

            case 7:

                if (LimitCameraLeft + Time.deltaTime >= 3f)
                {

                    // Each wave spawns three enemies, plus a fourth at -0.6 only with two players.
                    // Unlike phase 3, the fifth argument is true here and the results are not
                    // kept.
                    InstantiateEnemy(enemiesModel.rasta1star[1], -0f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
                    InstantiateEnemy(enemiesModel.rasta1star[1], -0.5f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
                    InstantiateEnemy(enemiesModel.rasta1star[1], -1f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
                    if (nbJoueursActifs == 2)
                        InstantiateEnemy(enemiesModel.rasta1star[1], -0.6f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();

                    playPhase = 8;
                }
                break;

            case 8:

                if (linker.RemainingEnemies() == 0)
                {
                    GoImgBlink();

                    LimitCameraRight = 5f;
                    playPhase = 9;
                }

                break;

            case 9:

                if (LimitCameraLeft + Time.deltaTime >= 5f)
                {

                    InstantiateEnemy(enemiesModel.rasta1star[0], -0f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
                    InstantiateEnemy(enemiesModel.prisonniers3star[1], -0.5f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
                    InstantiateEnemy(enemiesModel.prisonniers3star[2], -1f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
                    if (nbJoueursActifs == 2)
                        InstantiateEnemy(enemiesModel.rasta1star[1], -0.6f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();

                    playPhase = 10;
                }
                break;
            case 10:

                if (linker.RemainingEnemies() == 0)
                {
                    GoImgBlink();

                    LimitCameraRight = 7f;
                    playPhase = 11;
                }

                break;

            case 11:

                if (LimitCameraLeft + Time.deltaTime >= 7f)
                {

                    InstantiateEnemy(enemiesModel.rasta1star[1], -0f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
                    InstantiateEnemy(enemiesModel.prisonniers3star[4], -0.5f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
                    InstantiateEnemy(enemiesModel.prisonniers3star[5], -1f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
                    if (nbJoueursActifs == 2)
                        InstantiateEnemy(enemiesModel.rasta1star[0], -0.6f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();

                    playPhase = 12;
                }
                break;
            case 12:

                if (linker.RemainingEnemies() == 0)
                {

                    GoImgBlink();

                    LimitCameraRight = 9.8f;
                    playPhase = 13;
                }

                break;

            case 13:

                if (LimitCameraLeft + Time.deltaTime >= 9.8f)
                {

                    InstantiateEnemy(enemiesModel.rasta1star[1], -0f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
                    InstantiateEnemy(enemiesModel.rasta1star[0], -0.5f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
                    InstantiateEnemy(enemiesModel.prisonniers3star[4], -1f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
                    if (nbJoueursActifs == 2)
                        InstantiateEnemy(enemiesModel.prisonniers3star[1], -0.6f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();

                    playPhase = 14;
                }
                break;

            case 14:

                // This wave follows the previous one at once, with no GoImgBlink and no new camera
                // limit.
                if (linker.RemainingEnemies() == 0)
                {
                    InstantiateEnemy(enemiesModel.rasta1star[1], -0f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
                    InstantiateEnemy(enemiesModel.cuisiniers2star[1], -0.5f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
                    InstantiateEnemy(enemiesModel.rasta1star[0], -1f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
                    if (nbJoueursActifs == 2)
                        InstantiateEnemy(enemiesModel.rasta1star[1], -0.6f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();

                    playPhase = 15;
                }
                break;

            case 15:

                // Once the last wave's play phase ends, the players are sent to x = 14 and 13
                // before the fade.
                if (DoesPlayPhaseEnd() == true)
                {

                    SwapToCinematicMode();

                    cinematicPlayer1.TargetPosition = new Vector2(14f, cinematicPlayer1.WrapperPosition.y);

                    if (nbJoueursActifs == 2)
                    {
                        cinematicPlayer2.TargetPosition = new Vector2(13f, cinematicPlayer2.WrapperPosition.y);
                    }

                    playPhase = 16;

                }
                break;

            case 16:

                // After the fade coroutine starts, playPhase 17 has no case, which ends the
                // sequence.
                if (PlayersWalkToPoints(0.8f, 0.8f, false))
                {
                    StartCoroutine(GameObject.Find("UI_fade/FadeBG").GetComponent<FadeBG>().StartFadeIn());
                    playPhase = 17;
                }
                break;
        }

    }//Fin de l'Update()

}
