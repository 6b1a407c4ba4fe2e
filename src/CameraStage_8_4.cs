/*
 * Runs the boss stage: an intro walk, a dialogue with a music transition, a boss title card, the
 * fight against the boss state machine, and an exit through a door followed by a fade. Update
 * advances playPhase. Several steps set a value that has no case (201, 3, 5, 9) and schedule
 * NextPhase with Invoke, so the timing there comes from the delay and not from checks made each
 * frame. Start connects the boss to its life bar and records its starting life in the animator.
 */
using UnityEngine;

public class CameraStage_8_4 : CameraMoves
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

    /// <summary>
    /// Prefab shown as the boss title card in phase 2; the instance is kept in
    /// boss6_UI_instantiated so phase 4 can destroy it.
    /// </summary>
    public GameObject boss6_UI;
    private GameObject boss6_UI_instantiated;

    private Boss6StateMachine boss6;
    private EnemyCinematic boss6Cinematic;

    private EndStartAnim endStartAnim;

    public override void Start(){

        base.Start();

        // boss6_wrapper must exist with a Boss6StateMachine below it, and that same object must
        // also carry EnemyCinematic.
        boss6                   = GameObject.Find("boss6_wrapper").GetComponentInChildren<Boss6StateMachine>();
        boss6Cinematic          = boss6.GetComponent<EnemyCinematic>();

        SwapToCinematicMode();
        LimitCameraLeft = 0.01f;
        cinematicPlayer1.TargetPosition = new Vector2(-1f, -0.8f);
        if(nbJoueursActifs == 2){
            cinematicPlayer2.TargetPosition = new Vector2(-1.5f, -1.3f);
        }
        cameraMainTargetPosition = new Vector2(0.3f, 0);
        p1ok = false;
        p2ok = false;


        // Max life is read from Life at Start, and the life bar under BossUI_8_4 is pointed at the
        // same boss.
        boss6.CharAnimator.SetInteger("bossMaxLife", boss6.Life);
        GameObject.Find("BossUI_8_4").GetComponentInChildren<BossLifeBar>().boss = boss6;
    }

    public override void Update(){

        base.Update();

        if(EnemiesToPlayersLinker.GamePaused){
            return;
        }

        switch(playPhase){


            // IntroPhase
            case 0 :
                if(PlayersWalkToPoints(0.8f, 0.8f, true)){
                    cinematicPlayer1.TargetPosition = new Vector2(-0.7f, -0.8f);
                    if(nbJoueursActifs == 2){
                        cinematicPlayer2.TargetPosition = new Vector2(-1.2f, -1.3f);
                    }
                    playPhase = 1;
                    linker.ClearAllEnemies();
                }
            break;
            case 1 :
                // Waits for both players and for the camera target set in Start.
                if(PlayersAndCameraToRespectiveTargetPositions(0.8f, 0.8f, 0.8f, 0.8f)){
                    
                    ProgressiveText txt1 = new ProgressiveText(avatarsChatbox.sprites[3],             langRecords.GetLine(54), 0.04f, 0.5f, true,  0f, 24);
                    ProgressiveText txt2 = new ProgressiveText(avatarsChatbox.sprites[modelP1-1],     langRecords.GetLine(55), 0.06f, 0.5f, false, 0f, 24);
                    ProgressiveText txt3 = new ProgressiveText(avatarsChatbox.sprites[3],             langRecords.GetLine(56), 0.04f, 0.5f, true,  0.5f, 34);


                    showProgTxt.StartNewText( new ProgressiveText[] { txt1, txt2, txt3 } );

                    playPhase = 201;

                    // The music stops and the vinyl transition plays. NextPhase is invoked after
                    // the clip's length while phase 201, which has no case, idles. Case 202 then
                    // waits for the dialogue to finish before starting the pre-boss loop.
                    soundManager.musiqueAudioSource.Stop();
                    soundManager.PlayDelayedSoundEffect(soundManager.transitionVinyl,0,1f);
                    Invoke("NextPhase", soundManager.transitionVinyl.length);
                }
            break;
            case 202 :
                if(showProgTxt.CoroutineEnded){
                    soundManager.musiqueAudioSource.clip = soundManager.bouclePreBoss;
                    soundManager.musiqueAudioSource.Play();
                    playPhase = 2;
                }
            break;
            
            case 2 :
                // The title card is placed at the camera position with z -50, and the normal UI
                // stays hidden for the 4 seconds before NextPhase.
                Vector3 targetPosition = Camera.main.transform.position;
                targetPosition.z = -50; // mettre devant la UI en add bleue
                boss6_UI_instantiated   = Instantiate(boss6_UI, targetPosition, new Quaternion());
                UI.SetActive(false);
                playPhase = 3;
                Invoke("NextPhase", 4f );
            break;
            case 4 :
                Destroy(boss6_UI_instantiated);
                UI.SetActive(true);
                Invoke("NextPhase", 0.3f );
                playPhase = 5;
                // The boss is added to the linker here, after the card is removed and while the
                // 0.3-second delay runs.
                linker.AddEnemy(boss6);
            break;


            // BOSS INTRODUCTION
            case 6 :

                GoImgBlink();
                soundManager.musiqueAudioSource.clip = soundManager.bossMusic;
                soundManager.musiqueAudioSource.Play();
                SwapToPlayMode();
                // Control passes from the cinematic script to the boss state machine. The camera
                // is held between 0.01 and 0.3, and allowGoingBack is set in the shared config for
                // the fight.
                boss6Cinematic.enabled = false;
                boss6.enabled = true;
                LimitCameraLeft = 0.01f;
                LimitCameraRight = 0.3f;
                Lib.Config.allowGoingBack = true;
                playPhase = 7;
            break;
            case 7 :
                // When the fight ends, the players and the camera move right toward the door area.
                if(DoesPlayPhaseEnd()){

                    SwapToCinematicMode();
                    cameraMainTargetPosition = new Vector2(0.96f, 0);
                    cinematicPlayer1.TargetPosition = new Vector2(2.5f, -0.5f);
                    if(nbJoueursActifs == 2){
                        cinematicPlayer2.TargetPosition = new Vector2(2.2f, -0.7f);
                    }
                    playPhase = 8;
                }
            break;
            case 8 :

                // On arrival, the players get a further target at x 4 and the door's animator
                // opens. NextPhase runs after 1 second, and phase 9 idles until then.
                if(PlayersAndCameraToRespectiveTargetPositions(0.8f, 0.8f, 0.8f, 0.8f)){   

                    cinematicPlayer1.TargetPosition = new Vector2(4f, -0.5f);
                    if(nbJoueursActifs == 2){
                        cinematicPlayer2.TargetPosition = new Vector2(4f, -0.7f);
                    }

                    GameObject.Find("door_8_4").GetComponent<Animator>().SetBool("open", true);
                    playPhase = 9;
                    Invoke("NextPhase", 1f);

                    
                }
            break;



            // END OF STAGE
            case 10 :
                // The fade starts once PlayersWalkToPoints reports arrival; phase 11 has no case.
                if(PlayersWalkToPoints(0.8f, 0.8f, false) && PlayersWalkToPoints(0.8f, 0.8f, false)){
                    StartCoroutine(GameObject.Find("UI_fade/FadeBG").GetComponent<FadeBG>().StartFadeIn());
                    playPhase = 11;
                }
            break;
        }
    }

}
