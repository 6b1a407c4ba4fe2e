/*
 * Runs stage 2-3 as a per-frame state machine on the inherited playPhase value. Start plays the
 * wind clip with the sound manager's effect volume and mute. It also detaches three scene brigands
 * from the linker, disables their state machines and begins a cinematic walk-in. Update is skipped
 * while the game is paused; otherwise each phase waits on arrival, on the left camera limit
 * reaching the right one, or on the linker's remaining-enemy count, then spawns enemies or widens
 * the camera and picks the next phase. The path runs 0, 1, 2, 3, 305, 306, 4, 5, 6, 7, 8, 9 and
 * stops at 10.
 */
using UnityEngine;

public class CameraStage_2_3 : CameraMoves
{
    public AudioClip wind1;
    public AudioClip wind2;

    AudioSource audioSource;
    BrigandStateMachine brigand1;
    BrigandStateMachine brigand2;
    BrigandStateMachine brigand3;

    public override void Start()
    {
        base.Start();

        audioSource = GetComponent<AudioSource>();
        audioSource.volume = soundManager.soundEffectAudioSource.volume;
        audioSource.mute = soundManager.soundEffectAudioSource.mute;
        audioSource.clip = wind1;
        audioSource.Play();

        // The brigands are removed from linker tracking right after lookup and disabled below. A
        // missing scene path makes Find return null and the GetComponent call throw.
        brigand1 = GameObject.Find("brigand1_wrapper/animator").GetComponent<BrigandStateMachine>();
        linker.RemoveEnemy(brigand1);
        brigand2 = GameObject.Find("brigand2_wrapper/animator").GetComponent<BrigandStateMachine>();
        linker.RemoveEnemy(brigand2);
        brigand3 = GameObject.Find("brigand3_wrapper/animator").GetComponent<BrigandStateMachine>();
        linker.RemoveEnemy(brigand3);
         brigand1.enabled = false;
        brigand2.enabled = false;
        brigand3.enabled = false;
		
        // Player 1 targets (-0.8, -0.9), and player 2, when present, targets (-1.8, -0.9), so they
        // arrive one unit apart.
        SwapToCinematicMode();
        cinematicPlayer1.TargetPosition = new Vector2(-0.8f, -0.9f);
        if (nbJoueursActifs == 2) cinematicPlayer2.TargetPosition = new Vector2(-1.8f, -0.9f);
        LimitCameraLeft = 0.1f;
    }

    public override void Update()
    {
        base.Update();

        // Pausing freezes the phase machine only after base.Update has already run this frame.
        if (EnemiesToPlayersLinker.GamePaused)
            return;

        switch (playPhase)
        {
            case 0:
                // After the walk-in, control passes to the players, the right limit opens to 1 and
                // all tracked enemies are cleared before the first wave.
                if (PlayersWalkToPoints(0.8f, 0.8f))
                {
                    SwapToPlayMode();
                    GoImgBlink();
                    player1.IsWalking = false;
                    LimitCameraRight = 1f;
                    linker.ClearAllEnemies();
                    playPhase = 1;
                }
                break;

            case 1:
                // The wave starts once LimitCameraLeft plus this frame's time step reaches 1, the
                // right limit set in phase 0.
                if (LimitCameraLeft + Time.deltaTime >= 1f)
                {
                    InstantiateEnemy(enemiesModel.prisonniers2star[0], -0.7f, true);
                    InstantiateEnemy(enemiesModel.brigand1star[0], -1.2f, true);
                    InstantiateEnemy(enemiesModel.prisonniers2star[4], -0.8f, false);
                    InstantiateEnemy(enemiesModel.guardians2star[3], -1.2f, false);
                    // With two players this wave grows from four enemies to six.
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.prisonniers2star[6], -1.1f, false);
						InstantiateEnemy(enemiesModel.prisonniers2star[5], -1.2f, true);
                    }
                    playPhase = 2;
                }
                break;

            case 2:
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
                    InstantiateEnemy(enemiesModel.prisonniers2star[5], -0.7f, true);
                    InstantiateEnemy(enemiesModel.brigand1star[1], -1.2f, true);
                    InstantiateEnemy(enemiesModel.guardians2star[4], -1.2f, false);
					
					if (nbJoueursActifs == 2)
					{
						InstantiateEnemy(enemiesModel.prisonniers2star[5], -1.1f, true);
					}
					
					// Two overlap phases follow. Phases 305 and 306 each fire once at most two
					// enemies remain, so three groups can arrive before the zone is fully cleared.
					playPhase = 305;
                }
                break;
			
				case 305:
				// With one player, phase 3 spawned three enemies, so this fires after one falls;
				// with two players it spawned four and fires after two fall.
				if (linker.RemainingEnemies() <= 2)
                {		
					InstantiateEnemy(enemiesModel.prisonniers2star[1], -0.7f, true);
					InstantiateEnemy(enemiesModel.brigand1star[0], -1.2f, true);
					InstantiateEnemy(enemiesModel.prisonniers2star[3], -0.7f, false);
					InstantiateEnemy(enemiesModel.guardians2star[4], -1.2f, false);
					
					if (nbJoueursActifs == 2)
					{
						InstantiateEnemy(enemiesModel.prisonniers2star[5], -1.1f, false);
						InstantiateEnemy(enemiesModel.prisonniers2star[0], -1.1f, true);
					}
                    playPhase = 306;
                }
                break;
			
				case 306:
                // Phase 306 again waits for two or fewer. If exactly two remained when 305 fired,
                // its four new enemies (six with two players) mean four (or six) must fall before
                // this wave.
                if (linker.RemainingEnemies() <= 2)
                {
                    InstantiateEnemy(enemiesModel.prisonniers2star[0], -0.7f, true);
                    InstantiateEnemy(enemiesModel.cuisiniers2star[0], -1.2f, true);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.prisonniers2star[6], -1.2f, false);
                        InstantiateEnemy(enemiesModel.cuisiniers2star[1], -0.7f, false);
                    }
                    playPhase = 4;
                }
                break;

            case 4:
                // Phase 4 requires a full clear before the right limit moves to 9.5.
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
                    InstantiateEnemy(enemiesModel.prisonniers2star[1], -0.7f, true);
                    InstantiateEnemy(enemiesModel.prisonniers2star[3], -0.7f, false);
                    InstantiateEnemy(enemiesModel.guardians2star[5], -1.2f, false);
                    InstantiateEnemy(enemiesModel.guardians2star[1], -1f, false);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.prisonniers2star[5], -1.1f, false);
                        InstantiateEnemy(enemiesModel.prisonniers2star[3], -1.2f, true);
                        InstantiateEnemy(enemiesModel.guardians2star[4], -1f, false);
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
                // The last wave has two enemies, plus one for two players. Its end is detected by
                // DoesPlayPhaseEnd, not by the enemy count.
                if (LimitCameraLeft + Time.deltaTime >= 13.2f)
                {
                    InstantiateEnemy(enemiesModel.prisonniers2star[0], -0.7f, true);
                    InstantiateEnemy(enemiesModel.cuisiniers2star[0], -1.2f, true);
                    if (nbJoueursActifs == 2)
                        InstantiateEnemy(enemiesModel.cuisiniers2star[1], -0.7f, false);
                    playPhase = 8;
                }
                break;

            case 8:
                //end level
                if (DoesPlayPhaseEnd())
                {
                    // Each player's colliders are switched off before the exit walk to x 17
                    // (player 2 to 18), which keeps their current y.
                    SwapToCinematicMode();
                    cinematicPlayer1.DisableColliders();
                    cinematicPlayer1.TargetPosition =
                        new Vector2(17, cinematicPlayer1.WrapperPosition.y);

                    if (nbJoueursActifs == 2)
                    {
                        cinematicPlayer2.DisableColliders();
                        cinematicPlayer2.TargetPosition =
                            new Vector2(18, cinematicPlayer2.WrapperPosition.y);
                    }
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
