/*
 * Runs the stage 1_4 sequence as a per-frame state machine on playPhase, on top of CameraMoves.
 * Start spawns five guards frozen in cinematic mode and sets the players' walk targets. Update
 * then moves through an intro dialogue, two fights, a lights-out cut, the boss entrance and a
 * fade. Some phases set playPhase directly once their condition holds. Others set a value that has
 * no case and schedule NextPhase with Invoke, so Update idles for that delay. base.Update runs
 * first every frame, and while EnemiesToPlayersLinker.GamePaused is set the switch is skipped.
 */
using UnityEngine;

public class CameraStage_1_4 : CameraMoves
{
    public GameObject boss1;
    public GameObject bossUI;
    public GameObject carteMagnetique;

    /// <summary>
    /// Taken from the boss instance in phase 7, and phase 15 makes the camera follow its transform,
    /// so phase 15 depends on phase 7 having run.
    /// </summary>
    private EnemyCinematic boss1Cinematic;
    private EnemyStateMachine[] gards;
    private GameObject animatedSpot;
    private Boss1StateMachine boss1StateMachine;
    private GameObject instantiateBossUI;
    private AnimEnded gateToOpen;

    private GameObject instantiatedMagnetCard;
    private GameObject arrow;

    private int vaguesBoss;

    public override void Start()
    {
        base.Start();

        // animatedSpot must be looked up before it is deactivated below, because GameObject.Find
        // does not return inactive objects.
        animatedSpot = GameObject.Find("animatedSpot");
        gateToOpen = GameObject.Find("frontRightWall_1_4").GetComponent<AnimEnded>();
        animatedSpot.SetActive(false);

        SwapToCinematicMode();
        // These targets are what PlayersWalkToPoints moves the players towards in phase 0; the
        // second player's target is set only when two players are active.
        cinematicPlayer1.TargetPosition = new Vector2(0.0f, -0.7f);
        if (nbJoueursActifs == 2)
            cinematicPlayer2.TargetPosition = new Vector2(-0.8f, -0.9f);

        // All five guards come from the same 1-star prefab at fixed positions, and each wrapper is
        // renamed gard0 to gard4.
        gards = new EnemyStateMachine[5];

        gards[0] = Instantiate(enemiesModel.guardians1star[0], new Vector3(0.85f, -1.3f), new Quaternion()).GetComponentInChildren<EnemyStateMachine>();
        gards[0].Wrapper.name = "gard0";

        gards[1] = Instantiate(enemiesModel.guardians1star[0], new Vector3(1.67f, -1.12f), new Quaternion()).GetComponentInChildren<EnemyStateMachine>();
        gards[1].Wrapper.name = "gard1";

        gards[2] = Instantiate(enemiesModel.guardians1star[0], new Vector3(2.08f, -0.78f), new Quaternion()).GetComponentInChildren<EnemyStateMachine>();
        gards[2].Wrapper.name = "gard2";

        gards[3] = Instantiate(enemiesModel.guardians1star[0], new Vector3(2.01f, -0.31f), new Quaternion()).GetComponentInChildren<EnemyStateMachine>();
        gards[3].Wrapper.name = "gard3";

        gards[4] = Instantiate(enemiesModel.guardians1star[0], new Vector3(1.21f, -0.12f), new Quaternion()).GetComponentInChildren<EnemyStateMachine>();
        gards[4].Wrapper.name = "gard4";

        gards[0]._scaleModifier = gards[1]._scaleModifier = gards[2]._scaleModifier = gards[3]._scaleModifier = gards[4]._scaleModifier = 1f;

        // Each guard starts facing left and waiting, with its AI state machine off and
        // EnemyCinematic on, so it stays in place during the dialogue; phase 1 reverses each of
        // these switches.
        foreach (EnemyStateMachine gard in gards)
        {
            gard.PositionRight = false;
            gard.Flip();
            gard.IsWaiting = true;
            gard.enabled = false;
            gard.GetComponent<EnemyCinematic>().enabled = true;
        }

        Lib.Config.allowGoingBack = true;
        LimitCameraLeft = 0.1f;
    }

    public override void Update()
    {
        base.Update();

        // While paused, only phase 262 does anything: it lifts the pause, bumps playPhase to 263
        // so this runs once, and schedules NextPhase after 0.2 s.
        if (EnemiesToPlayersLinker.GamePaused)
        {
            if (playPhase == 262)
            {
                linker.EndPauseAll();
                playPhase++;
                Invoke("NextPhase", 0.2f);
            }
            return;
        }

        switch (playPhase)
        {
            case 0:
                // Phase 0 waits until both players reach their Start targets. It then sets every
                // guard laughing except gards[2] and queues two lines: langRecords entry 7 with
                // chatbox avatar 3, and entry 8 with player 1's avatar, since modelP1 counts from
                // 1.
                if (PlayersWalkToPoints(0.8f, 0.6f, false))
                {
                    foreach (EnemyStateMachine gard in gards)
                    {
                        gard.CharAnimator.SetBool("laugh", true);
                    }
                    gards[2].CharAnimator.SetBool("laugh", false);

                    ProgressiveText autorité = new ProgressiveText(avatarsChatbox.sprites[3], langRecords.GetLine(7), 0.06f, 0.5f, true, 0.0f, 24, true);
                    ProgressiveText p1 = new ProgressiveText(avatarsChatbox.sprites[modelP1 - 1], langRecords.GetLine(8), 0.06f, 0.5f, false, 0.0f, 24, false);

                    showProgTxt.StartNewText(new[] { autorité, p1 }, false);

                    playPhase = 1;
                }
                break;

            case 1:
                // Once the dialogue coroutine has finished, the spot lights up and each guard's
                // laugh, waiting flag and cinematic control are undone, handing it to its state
                // machine before play mode starts.
                if (showProgTxt.CoroutineEnded)
                {
                    Lib.Config.allowGoingBack = true;
                    LimitCameraLeft = 0.1f;

                    animatedSpot.SetActive(true);

                    foreach (EnemyStateMachine gard in gards)
                    {
                        gard.CharAnimator.SetBool("laugh", false);
                        gard.IsWaiting = false;
                        gard.enabled = true;
                        gard.GetComponent<EnemyCinematic>().enabled = false;
                    }

                    SwapToPlayMode();
                    GameObject.Find("frontLeftWall_1_4").SetActive(false); 
                    playPhase = 2;
                }
                break;

            case 2:
                // Both conditions are needed for the second wave: all guards beaten and the camera
                // scrolled to x >= 2. If the guards fall before the camera gets there, the check
                // just repeats each frame.
                if (linker.RemainingEnemies() == 0)
                {
                    if (Camera.main.transform.position.x >= 2)
                    {
                        InstantiateEnemy(enemiesModel.guardians2star[2], -1f);
                        InstantiateEnemy(enemiesModel.guardians2star[1], 0f);
                        InstantiateEnemy(enemiesModel.guardians2star[4], -0.5f);
                        InstantiateEnemy(enemiesModel.guardians2star[3], -1.2f);
                        InstantiateEnemy(enemiesModel.guardians2star[5], -0.8f);

                        playPhase = 3;
                    }
                }
                break;

            case 3:
                // When the fight ends, both players stop and face left, the music stops, the
                // spotOff sound plays and the UI is hidden, then playPhase 4 idles for 1.5 s.
                if (DoesPlayPhaseEnd())
                {
                    player1.IsWalking = false;
                    player1.PositionRight = false;
                    if (nbJoueursActifs == 2)
                    {
                        player2.IsWalking = false;
                        player2.PositionRight = false;
                    }
                    SwapToCinematicMode();
                    soundManager.musiqueAudioSource.Stop();
                    GameObject.Find("spotOff").GetComponent<AudioSource>().Play();
                    UI.SetActive(false);
                    // This second lookup works only because phase 1 re-activated animatedSpot.
                    GameObject.Find("animatedSpot").SetActive(false);
                    playPhase = 4;
                    Invoke("NextPhase", 1.5f);
                }
                break;

            case 5:
                // Phase 5 runs a single frame: it lights every Light under bossSpot, sets the
                // camera target to the origin and waits 1 s before the phase 7 scroll.
                GameObject.Find("spotOn").GetComponent<AudioSource>().Play();
                foreach (Light light in GameObject.Find("bossSpot").GetComponentsInChildren<Light>())
                    light.enabled = true;
                playPhase = 6;
                cameraMainTargetPosition = Vector2.zero;
                Invoke("NextPhase", 1f);
                break;

            case 7:
                // When the scroll reports arrival, the boss is spawned above at (-1.2, 7.5) with
                // its AI disabled and its cinematic component driving it at a forced depth of
                // 0.61. Its life bar gets the reference, and the camera target moves up to (0, 8).
                if (CameraMainCinematicScroll(2f, 2f))
                {
                    GameObject.Find("drama").GetComponent<AudioSource>().Play();

                    boss1StateMachine = Instantiate(boss1, new Vector3(-1.2f, 7.5f), new Quaternion()).GetComponentInChildren<Boss1StateMachine>();
                    boss1StateMachine.Wrapper.name = "boss_wrapper";
                    boss1StateMachine.enabled = false;
                    boss1Cinematic = boss1StateMachine.GetComponent<EnemyCinematic>();
                    boss1Cinematic.enabled = true;
                    boss1Cinematic.ForcedProfondeur = 0.61f;
                    boss1StateMachine.PositionRight = true;

                    GameObject.Find("BossUI_1_4").GetComponentInChildren<BossLifeBar>().boss = boss1StateMachine;

                    cameraMainTargetPosition = new Vector2(0.0f, 8f);
                    playPhase = 8;
                }
                break;

            case 8:
                // After the second scroll reaches (0, 8), the zoom sound plays and playPhase 10
                // waits 1 s.
                if (CameraMainCinematicScroll(1f, 0.6f))
                {
                    GameObject.Find("zoom").GetComponent<AudioSource>().Play();
                    Invoke("NextPhase", 1f);
                    playPhase = 10;
                }
                break;

            case 11:
                // Phases 11 and 13 are instant camera cuts, each held for 1.5 s: size 0.9 tilted
                // -14 degrees, then size 0.55 tilted 15 degrees.
                Camera.main.orthographicSize = 0.9f;
                Camera.main.transform.position = new Vector3(-0.78f, 8f, Camera.main.transform.position.z);
                Camera.main.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, -14f));
                playPhase = 12;
                Invoke("NextPhase", 1.5f);
                break;

            case 13:
                Camera.main.orthographicSize = 0.55f;
                Camera.main.transform.position = new Vector3(-1.05f, 8.39f, Camera.main.transform.position.z);
                Camera.main.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 15f));
                playPhase = 14;
                Invoke("NextPhase", 1.5f);
                break;

            case 15:
                // Phase 15 starts the pre-boss loop and spawns the boss UI at z -50. It also
                // restores zoom 1.57 with no rotation and follows the boss transform taken in
                // phase 7.
                soundManager.musiqueAudioSource.clip = soundManager.bouclePreBoss;
                soundManager.musiqueAudioSource.Play();
                instantiateBossUI = Instantiate(bossUI, new Vector3(0f, 7.5f, -50f), new Quaternion());
                Camera.main.orthographicSize = 1.57f;
                Camera.main.transform.rotation = Quaternion.Euler(Vector3.zero);
                CameraStartFollowGameObject(boss1Cinematic.transform);
                playPhase = 16;
                Invoke("NextPhase", 4f);
                break;
            case 17:
                // No value from 18 to 33 has a case here, so after this jump Update only waits for
                // the delayed NextPhase call.
                Invoke("NextPhase", 0.3f);
                playPhase = 33;
                break;

            case 34:
                // Case 34 starts StartFadeIn once and then moves playPhase on to 35.
                StartCoroutine(GameObject.Find("UI_fade/FadeBG").GetComponent<FadeBG>().StartFadeIn());
                playPhase = 35;
                break;
        }
    }
}
