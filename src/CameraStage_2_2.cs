/*
 * Runs stage 2-2 as a per-frame state machine keyed on the inherited playPhase integer. Start
 * plays the wind clip at the sound manager's effect volume and mute setting. It also takes the
 * five scene brigands out of the linker's tracking, disables their state machines and opens a
 * cinematic walk-in. Update then runs one phase per frame while the game is not paused. Each phase
 * waits on player arrival, on the camera's left limit reaching the current right limit, or on the
 * linker's remaining-enemy count, then spawns a wave or widens the camera and sets the next phase.
 * The order comes only from those assignments: 0 to 3, then 306, 4, 5, 501, 6 through 10.
 */
using UnityEngine;

public class CameraStage_2_2 : CameraMoves
{
    public AudioClip wind1;
    public AudioClip wind2;

    AudioSource audioSource;
    BrigandStateMachine brigand1;
    BrigandStateMachine brigand2;
    BrigandStateMachine brigand3;
    BrigandStateMachine brigand4;
    BrigandStateMachine brigand5;

    public override void Start()
    {
        base.Start();

        audioSource = GetComponent<AudioSource>();
        // Volume and mute are copied from the sound manager's effect source, so the wind starts
        // with the same settings as other sound effects.
        audioSource.volume = soundManager.soundEffectAudioSource.volume;
        audioSource.mute = soundManager.soundEffectAudioSource.mute;
        audioSource.clip = wind1;
        audioSource.Play();

        // Each brigand is found by scene path and removed from the linker right away, and all five
        // state machines are disabled just below. If a path is missing from the scene, Find
        // returns null and the GetComponent call throws.
        brigand1 = GameObject.Find("brigand1_wrapper/animator").GetComponent<BrigandStateMachine>();
        linker.RemoveEnemy(brigand1);
        brigand2 = GameObject.Find("brigand2_wrapper/animator").GetComponent<BrigandStateMachine>();
        linker.RemoveEnemy(brigand2);
        brigand3 = GameObject.Find("brigand3_wrapper/animator").GetComponent<BrigandStateMachine>();
        linker.RemoveEnemy(brigand3);
        brigand4 = GameObject.Find("brigand4_wrapper/animator").GetComponent<BrigandStateMachine>();
        linker.RemoveEnemy(brigand4);
        brigand5 = GameObject.Find("brigand5_wrapper/animator").GetComponent<BrigandStateMachine>();
        linker.RemoveEnemy(brigand5);
        brigand1.enabled = false;
        brigand2.enabled = false;
        brigand3.enabled = false;
        brigand4.enabled = false;
        brigand5.enabled = false;

        // The stage opens as a cinematic. Player 1 walks to (-0.8, -0.9), and player 2, only when
        // two players are active, walks to (-1.8, -0.9), one unit further left.
        SwapToCinematicMode();
        cinematicPlayer1.TargetPosition = new Vector2(-0.8f, -0.9f);
        if (nbJoueursActifs == 2) cinematicPlayer2.TargetPosition = new Vector2(-1.8f, -0.9f);
        // The left limit starts at 0.1; the phase checks below compare it against each new right
        // limit.
        LimitCameraLeft = 0.1f;
    }

    public override void Update()
    {
        base.Update();

        // base.Update still runs every frame, but while paused no phase can wait out its
        // condition, spawn or advance.
        if (EnemiesToPlayersLinker.GamePaused)
            return;

        switch (playPhase)
        {
            case 0:
                // Once the walk-in finishes, phase 0 hands control to the players, stops player
                // 1's walking state, clears every tracked enemy and opens the right limit to 1.
                if (PlayersWalkToPoints(0.8f, 0.8f))
                {
                    SwapToPlayMode();
                    GoImgBlink();
                    player1.IsWalking = false;
                    linker.ClearAllEnemies();
                    LimitCameraRight = 1f;
                    playPhase = 1;
                }
                break;
            case 1:
                // This frame's deltaTime is added to the left limit, so the check can pass just
                // before that limit reaches 1. For example, a left limit of 0.99 plus a 0.016 step
                // gives 1.006, which starts the wave.
                if (LimitCameraLeft + Time.deltaTime >= 1f)
                {
                    InstantiateEnemy(enemiesModel.prisonniers2star[0], -0.7f, true);
                    InstantiateEnemy(enemiesModel.prisonniers2star[1], -1.2f, true);
                    InstantiateEnemy(enemiesModel.prisonniers2star[2], -0.5f, true);

                    // A second player adds one enemy: three spawns for one player, four for two.
                    if (nbJoueursActifs == 2)
                        InstantiateEnemy(enemiesModel.prisonniers2star[4], -1f, false);

                    playPhase = 2;
                }
                break;
            case 2:
                // When the linker reports no enemies left, the right limit moves to 5 and
                // GoImgBlink is called before the next scroll.
                if (linker.RemainingEnemies() <= 0)
                {
                    LimitCameraRight = 5f;
                    GoImgBlink();
                    playPhase = 3;
                }
                break;
            case 3:
                if (LimitCameraLeft + Time.deltaTime >= 5f)
                {
                    InstantiateEnemy(enemiesModel.prisonniers2star[0], -0.7f, true);
                    InstantiateEnemy(enemiesModel.prisonniers2star[1], -1.2f, true);
                    InstantiateEnemy(enemiesModel.brigand1star[1], -0.7f, false);
					
					if (nbJoueursActifs == 2)
                        InstantiateEnemy(enemiesModel.prisonniers2star[3], -1.2f, false);
					
					// 306 follows 3 only because of this assignment; the order of the cases in the
					// switch has no effect.
					playPhase = 306;
                }
                break;
				case 306:
                // This waits for two or fewer enemies instead of zero, so the second group joins
                // while the first is still fighting. With one player, phase 3 spawned three
                // enemies, so this fires after one falls; with two players it spawned four and
                // fires after two fall.
                if (linker.RemainingEnemies() <= 2)
                {
                    InstantiateEnemy(enemiesModel.brigand1star[0], -0.7f, true);
                    InstantiateEnemy(enemiesModel.prisonniers2star[1], -1.2f, true);
                    InstantiateEnemy(enemiesModel.brigand1star[1], -0.7f, false);
					
					if (nbJoueursActifs == 2)
					{
                        InstantiateEnemy(enemiesModel.prisonniers2star[3], -1.2f, false);
                        InstantiateEnemy(enemiesModel.guardians2star[0], -1f, false);
					}

                    playPhase = 4;
                }
                break;
            case 4:
                if (linker.RemainingEnemies() <= 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 9.5f;
                    playPhase = 5;
                }
                break;
            case 5:
                if (LimitCameraLeft + Time.deltaTime >= 9.5f)
                {
                    InstantiateEnemy(enemiesModel.guardians2star[4], -0.7f, true);
                    InstantiateEnemy(enemiesModel.guardians2star[5], -0.8f, true);
                    InstantiateEnemy(enemiesModel.prisonniers2star[9], -1.2f, true);
                    InstantiateEnemy(enemiesModel.brigand1star[1], -0.7f, false);

					if (nbJoueursActifs == 2)
					{
                        InstantiateEnemy(enemiesModel.prisonniers2star[3], -1.2f, false);
                        InstantiateEnemy(enemiesModel.guardians2star[0], -1f, false);
					}
						
					playPhase = 501;
                }
                break;
				case 501:
                // Phase 501 sends its follow-up group only once the whole 9.5 wave is gone, with
                // no overlap.
                if (linker.RemainingEnemies() == 0)
                {
					InstantiateEnemy(enemiesModel.guardians2star[3], -0.7f, true);
					InstantiateEnemy(enemiesModel.guardians2star[2], -0.8f, true);
					InstantiateEnemy(enemiesModel.prisonniers2star[3], -1.2f, true);
					InstantiateEnemy(enemiesModel.prisonniers2star[8], -0.7f, false);
						
					if (nbJoueursActifs == 2)
					{
						InstantiateEnemy(enemiesModel.prisonniers2star[3], -1.2f, false);
						InstantiateEnemy(enemiesModel.prisonniers2star[7], -1f, false);
					}

                    playPhase = 6;
                }
                break;
            case 6:
                if (linker.RemainingEnemies() <= 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 13.2f;
                    playPhase = 7;
                }
                break;
            case 7:
                if (LimitCameraLeft + Time.deltaTime >= 13.2f)
                {
                    InstantiateEnemy(enemiesModel.guardians2star[4], -0.7f, true);
                    InstantiateEnemy(enemiesModel.prisonniers2star[4], -1.2f, true);
                    InstantiateEnemy(enemiesModel.brigand1star[0], -0.7f, false);

					if (nbJoueursActifs == 2)
					{
                        InstantiateEnemy(enemiesModel.prisonniers2star[0], -1.2f, false);
                        InstantiateEnemy(enemiesModel.brigand1star[1], -1f, false);
					}
					
                    playPhase = 8;
                }
                break;
            case 8:
                //end level
                if (DoesPlayPhaseEnd())
                {

                    SwapToCinematicMode();

                    cinematicPlayer1.TargetPosition =
                        new Vector2(17, cinematicPlayer1.WrapperPosition.y);

                    if (nbJoueursActifs == 2)
                        cinematicPlayer2.TargetPosition =
                            new Vector2(18, cinematicPlayer2.WrapperPosition.y);

                    playPhase = 9;
                }

                break;
            case 9:
                //pass to next cinematic
                if (PlayersWalkToPoints(0.8f, 0.8f))
                {
                    StartCoroutine(GameObject.Find("UI_fade/FadeBG").GetComponent<FadeBG>().StartFadeIn());

                    playPhase = 10;
                }
                break;
            default:
                break;
        }
    }
}
