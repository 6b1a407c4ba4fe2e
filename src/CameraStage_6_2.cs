/*
 * Runs a boss encounter stage on the inherited playPhase counter: an entry cinematic with a camera
 * scroll, a music transition and dialogue, a boss title screen, then the fight and an exit walk
 * that ends in a screen fade. Start looks up the boss state machine and its cinematic component,
 * removes the boss from the linker and sets its life from the player count. Update advances the
 * phases frame by frame. Several phases park on a value no case handles (200, 40, 4, 6) while
 * NextPhase is invoked after a delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraStage_6_2 : CameraMoves
{
    public GameObject gardien;
    public GameObject gardien2;
    public GameObject gardien3;
    public GameObject gardien4;
    public GameObject gardien5;
    public GameObject gardienAvecArme;
    public GameObject prisonnierBlond;
    public GameObject prisonnierChauve;
    public GameObject prisonnierMullet;
    public GameObject prisonnierRoux;
    public GameObject prisonnierLongNoir;
    public GameObject prisonnierCourtNoir;
    public GameObject cuisinier;
    public GameObject cuisinierAvecLouche;
    public GameObject rasta;
    public GameObject brigand;
    public GameObject AnimatedStart;
    public GameObject UIBossScreen;

    /// <summary>
    /// Boss state machine found in Start. It is kept out of the linker until phase 5 and enabled
    /// only in phase 7.
    /// </summary>
    private Boss4StateMachine boss4;
    /// <summary>
    /// Cinematic component on the same object as boss4. It is enabled for the intro and disabled
    /// when the fight starts.
    /// </summary>
    private EnemyCinematic boss4cinematic;
    private GameObject UIBossScreenInstance;
    private GameObject FrontWall;
    private EndStartAnim endStartAnim;

    public override void Start()
    {
        base.Start();
        boss4 = GameObject.Find("boss4yeti_wrapper/animator").GetComponent<Boss4StateMachine>();
        boss4cinematic = boss4.GetComponent<EnemyCinematic>();
        FrontWall = GameObject.Find("frontWall_6_2");

        SwapToCinematicMode();

        cameraMainTargetPosition = new Vector2(1.5f, 0f);

        cinematicPlayer1.TargetPosition = new Vector2(0.2f, -0.5f);
        if (nbJoueursActifs == 2)
        {
            cinematicPlayer2.TargetPosition = new Vector2(-0.3f, -1f);
        }

        // Removing the boss from the linker keeps it out of the enemy count during the intro.
        // Phase 5 adds it back.
        linker.RemoveEnemy(boss4);
        // Boss life is 320 with two players and 260 otherwise. The animator's bossMaxLife
        // parameter receives the same value.
        boss4.Life = nbJoueursActifs == 2 ? 320 : 260;
        boss4.CharAnimator.SetInteger("bossMaxLife", boss4.Life);
    }

    public override void Update()
    {
        base.Update();

        if (EnemiesToPlayersLinker.GamePaused)
        {
            return;
        }

        switch (playPhase)
        {
            case 0:
                // The camera starts scrolling only once player 1's x reaches -1, while the players
                // keep walking toward their targets.
                if(player1.WrapperPosition.x >= -1f)
                {
                    CameraMainCinematicScroll(0.8f, 0.8f);
                }

                if (PlayersWalkToPoints(0.8f, 0.8f))
                {
                    player1.IsWalking = false;
                    if(nbJoueursActifs == 2)
                    {
                        player2.IsWalking = false;
                    }
                    playPhase = 1;
                    linker.ClearAllEnemies();
                }
                break;
            case 1:
                // Keeps scrolling the camera until CameraMainCinematicScroll returns true. It then
                // locks the camera between 0.5 and 1.5, sets allowGoingBack, stops the music and
                // plays the vinyl transition.
                if (CameraMainCinematicScroll(0.8f, 0.8f))
                {
                    playPhase = 200;

                    LimitCameraRight = 1.5f;
                    LimitCameraLeft = 0.5f;
                    Lib.Config.allowGoingBack = true;

                    SwapToCinematicMode();
                    boss4cinematic.enabled = true;

                    soundManager.musiqueAudioSource.Stop();
                    soundManager.PlayDelayedSoundEffect(soundManager.transitionVinyl, 0, 1);
                    // playPhase 200 has no case, so nothing runs until NextPhase is invoked after
                    // the transition clip's length. Case 201 then starts the pre-boss music loop.
                    Invoke("NextPhase", soundManager.transitionVinyl.length);
                }
                break;
            case 201:
                soundManager.musiqueAudioSource.clip = soundManager.bouclePreBoss;
                soundManager.musiqueAudioSource.Play();
                playPhase = 2;
                break;
            case 2:
                // modelP1 is read as 1-based, so a value of 1 selects avatar sprite 0. The third
                // text uses sprite 3 and a shorter 0.03 character delay.
                ProgressiveText txt = new ProgressiveText(avatarsChatbox.sprites[modelP1 - 1], langRecords.GetLine(48), 0.06f, 0.5f, false, 0f, 24, false);
                ProgressiveText txt2 = new ProgressiveText(avatarsChatbox.sprites[modelP1 - 1], langRecords.GetLine(49), 0.06f, 0.5f, false, 0f, 24, false);
                ProgressiveText txt3 = new ProgressiveText(avatarsChatbox.sprites[3], langRecords.GetLine(50), 0.03f, 0.5f, true, 0f, 24, true);
                showProgTxt.StartNewText(new ProgressiveText[] { txt, txt2, txt3 }, false);

                playPhase = 3;
                break;
            case 3:
                if (showProgTxt.CoroutineEnded)
                {
                    // The boss screen is placed at the camera's x and y with z forced to -50. The
                    // main UI is hidden, and the phase waits four seconds on 40.
                    Vector3 pos = Camera.main.transform.position;
                    pos.z = -50;

                    UIBossScreenInstance = Instantiate(UIBossScreen, pos, new Quaternion());
                    UI.SetActive(false);

                    playPhase = 40;
                    Invoke("NextPhase", 4f);
                }
                break;
            case 41:
                // Destroys the boss screen and restores the UI. Phase 4 has no case, so 0.3
                // seconds pass before NextPhase runs.
                Destroy(UIBossScreenInstance);
                UI.SetActive(true);
                Invoke("NextPhase", 0.3f);

                playPhase = 4;
                break;
            case 5:
                GoImgBlink();

                // The boss rejoins the linker here, so it is counted again as an enemy, and the
                // boss life bar is bound to it.
                linker.AddEnemy(boss4);
                playPhase = 6;
                Invoke("NextPhase", 1f);

                GameObject.Find("BossUI_6_2").GetComponentInChildren<BossLifeBar>().boss = boss4;
                break;
            case 7:
                SwapToPlayMode();

                soundManager.musiqueAudioSource.clip = soundManager.bossMusic;
                soundManager.musiqueAudioSource.Play();

                // Swapping these two components hands the boss from cinematic control to its fight
                // state machine.
                boss4.enabled = true;
                boss4cinematic.enabled = false;

                playPhase = 8;
                break;
            case 8:
                // After the fight ends, the players walk first to x 1.8 (1.3 for player 2), then
                // in phase 9 to x 4.5 with the front wall sprite shown.
                if (DoesPlayPhaseEnd())
                {
                    SwapToCinematicMode();
                    cinematicPlayer1.TargetPosition = new Vector2(1.8f, -0.8f);
                    if (nbJoueursActifs == 2)
                    {
                        cinematicPlayer2.TargetPosition = new Vector2(1.3f, -0.8f);
                    }

                    playPhase = 9;
                }
                break;
            case 9:
                CameraMainCinematicScroll(0.8f, 0.8f);

                if (PlayersWalkToPoints(0.8f, 0.6f))
                {
                    cinematicPlayer1.TargetPosition = new Vector2(4.5f, -0.8f);
                    if (nbJoueursActifs == 2)
                    {
                        cinematicPlayer2.TargetPosition = new Vector2(4.5f, -0.8f);
                    }
                    FrontWall.GetComponent<SpriteRenderer>().enabled = true;

                    playPhase = 10;
                }
                break;
            case 10:
                CameraMainCinematicScroll(0.8f, 0.8f);

                if (PlayersWalkToPoints(0.8f, 0.6f))
                {
                    // The fade-in starts when the players reach the second point. Phase 11 has no
                    // case, so Update stops acting.
                    StartCoroutine(GameObject.Find("UI_fade/FadeBG").GetComponent<FadeBG>().StartFadeIn());

                    playPhase = 11;
                }
                break;
        }
    }
}
