/*
 * Runs stage 2-4, where a scripted line of text splits two rounds of combat. Start removes three
 * brigands, cuisinierOnScene and prisonnierBlondOnScene from linker tracking and leaves their
 * enabled flags untouched. It then starts a walk-in with the camera held between 0.1 and 0.7.
 * Update is frozen while paused. It first runs spawned waves (1, 101, 102), then moves players and
 * camera to set points and shows the text (103). When the text ends, phase 2 wakes the scene
 * characters, adds them back to the linker and returns to play. Further waves run through 205,
 * 206, 3, 306 and 4 before the exit walk and fade in 8.
 */
using UnityEngine;

public class CameraStage_2_4 : CameraMoves
{
    BrigandStateMachine brigand1;
    BrigandStateMachine brigand2;
    BrigandStateMachine brigand3;
    CuisinierStateMachine cuisinierOnScene;
    PrisonnierStateMachine prisonnierBlondOnScene;

    public override void Start()
    {
        base.Start();

        // These five scene characters are only removed from linker tracking here. Phase 2 enables
        // their animators, colliders and triggers and adds them back to the linker.
        brigand1 = GameObject.Find("brigand1_wrapper/animator").GetComponent<BrigandStateMachine>();
        linker.RemoveEnemy(brigand1);
        brigand2 = GameObject.Find("brigand2_wrapper/animator").GetComponent<BrigandStateMachine>();
        linker.RemoveEnemy(brigand2);
        brigand3 = GameObject.Find("brigand3_wrapper/animator").GetComponent<BrigandStateMachine>();
        linker.RemoveEnemy(brigand3);
        cuisinierOnScene = GameObject.Find("cuisinier1_1star_wrapper/animator").GetComponent<CuisinierStateMachine>();
        linker.RemoveEnemy(cuisinierOnScene);
        prisonnierBlondOnScene = GameObject.Find("prisonnier_blond_1star_wrapper/animator").GetComponent<PrisonnierStateMachine>();
        linker.RemoveEnemy(prisonnierBlondOnScene);

        SwapToCinematicMode();
        cinematicPlayer1.TargetPosition = new Vector2(-0.8f, -0.9f);
        if (nbJoueursActifs == 2) cinematicPlayer2.TargetPosition = new Vector2(-1.8f, -0.9f);
        LimitCameraLeft = 0.1f;
        // The right limit is set here to 0.7, so phase 1 can wait on it directly without phase 0
        // changing it.
        LimitCameraRight = 0.7f;
    }

    public override void Update()
    {
        base.Update();

        if (EnemiesToPlayersLinker.GamePaused)
            return;

        switch (playPhase)
        {
            case 0:
                // Once both players reach their points, play mode resumes, GoImgBlink is called
                // and all tracked enemies are cleared together.
                if (PlayersWalkToPoints(0.8f, 0.8f))
                {
                    SwapToPlayMode();
                    GoImgBlink();
                    linker.ClearAllEnemies();
                    playPhase = 1;
                }
                break;

            case 1:
                // 0.7 matches the right limit set in Start. For example, a left limit of 0.69 plus
                // a 0.016 step gives 0.706 and starts the wave.
                if (LimitCameraLeft + Time.deltaTime >= 0.7f)
                {
                    InstantiateEnemy(enemiesModel.prisonniers2star[5], -0.75f, false);
                    InstantiateEnemy(enemiesModel.brigand1star[0], -1.25f, true);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.prisonniers2star[1], -1f, true);
                    }
                    playPhase = 101;
                }
                break;
				
				case 101:
				// The second group waits for a full clear. It has four enemies, five with two
				// players.
				if (linker.RemainingEnemies() <= 0)
                {	
					InstantiateEnemy(enemiesModel.prisonniers2star[0], -0.75f, false);
                    InstantiateEnemy(enemiesModel.brigand2star[0], -0.75f, true);
                    InstantiateEnemy(enemiesModel.guardians3star[5], -1.25f, true);
                    InstantiateEnemy(enemiesModel.brigand2star[1], -1.25f, false);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.guardians2star[5], -1f, true);
                    }
                    playPhase = 102;
                }
                break;
				
				case 102:
                // When DoesPlayPhaseEnd reports the fight done, fixed targets are set: player 1 at
                // (6, -1.35), player 2 at (5, -1.35) and the main camera at (5.4, 0).
                if (DoesPlayPhaseEnd())
                {
                    SwapToCinematicMode();
                    cinematicPlayer1.TargetPosition = new Vector2(6, -1.35f);
                    if (nbJoueursActifs == 2)
                    {
                        cinematicPlayer2.TargetPosition = new Vector2(5, -1.35f);
                    }
					cameraMainTargetPosition = new Vector2(5.4f, 0);
                    playPhase =103;
                }
                break;

            case 103:
                if (PlayersAndCameraToRespectiveTargetPositions(0.8f, 0.8f, 0.8f, 0.8f))
                {

                    ProgressiveText[] toShow = new ProgressiveText[1];
                    toShow[0] = new ProgressiveText(
                        avatarsChatbox.sprites[modelP1 - 1],
                        langRecords.GetLine(10),
                        0.06f,
                        0.5f);
                    
                    showProgTxt.StartNewText(toShow);

                    // Numbering jumps back to 2 here; the switch acts on the assigned value, not
                    // on the order of the cases.
                    playPhase = 2;
                }
                break;

            case 2:
                // Nothing resumes until the text coroutine reports it has ended.
                if (showProgTxt.CoroutineEnded)
                {
						// Each scene character gets its animator, wrapper collider and full-ground
						// trigger enabled. brigand1 and brigand2 play jump_recover and the other
						// two play standUp. brigand3 plays no clip, but its hurt-box trigger and
						// rigidbody simulation are turned back on.
						brigand1.CharAnimator.enabled = true;
						brigand1.CharAnimator.Play("jump_recover");
						brigand1.WrapperCollider.enabled = true;
						brigand1.FullGroundTrigger.enabled = true;
						brigand2.CharAnimator.enabled = true;
						brigand2.CharAnimator.Play("jump_recover");
						brigand2.WrapperCollider.enabled = true;
						brigand2.FullGroundTrigger.enabled = true;
						brigand3.CharAnimator.enabled = true;
						brigand3.WrapperCollider.enabled = true;
						brigand3.FullGroundTrigger.enabled = true;
						brigand3.HurtBoxTrigger.enabled = true;
						brigand3.AnimatorRigidBody.simulated = true;
						cuisinierOnScene.CharAnimator.enabled = true;
						cuisinierOnScene.CharAnimator.Play("standUp");
						cuisinierOnScene.WrapperCollider.enabled = true;
						cuisinierOnScene.FullGroundTrigger.enabled = true;
						prisonnierBlondOnScene.CharAnimator.enabled = true;
						prisonnierBlondOnScene.CharAnimator.Play("standUp");
						prisonnierBlondOnScene.WrapperCollider.enabled = true;
						prisonnierBlondOnScene.FullGroundTrigger.enabled = true;
						// The groundTrigger box collider under bidonVert_wrapper is switched on at
						// the same moment.
						GameObject.Find("bidonVert_wrapper/bidonVert/groundTrigger").GetComponent<BoxCollider2D>().enabled = true;
						
						
						// The five are added back to the linker before their state machines are
						// enabled and play mode resumes.
						linker.AddEnemy(brigand1);
                        linker.AddEnemy(brigand2);
                        linker.AddEnemy(brigand3);
                        linker.AddEnemy(cuisinierOnScene);
                        linker.AddEnemy(prisonnierBlondOnScene);
						
						brigand1.enabled = true;
						brigand2.enabled = true;
						brigand3.enabled = true;
						cuisinierOnScene.enabled = true;
						prisonnierBlondOnScene.enabled = true;
						SwapToPlayMode();
						playPhase = 205;
                }
                break;
				
				case 205:
				// Phase 205 fires once the linker reports no enemies left. It spawns four enemies,
				// seven with two players.
				if (linker.RemainingEnemies() <= 0)
				{
                    InstantiateEnemy(enemiesModel.guardians3star[1], -0.7f, false);
                    InstantiateEnemy(enemiesModel.guardians3star[8], -1.2f, false);
                    InstantiateEnemy(enemiesModel.guardians3star[4], -0.5f, false);
                    InstantiateEnemy(enemiesModel.brigand2star[0], -1f, true);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.brigand2star[1], -0.7f, true);
                        InstantiateEnemy(enemiesModel.guardians2star[2], -0.7f, true);
						InstantiateEnemy(enemiesModel.guardians2star[8], -0.7f, true);
                    }
                    playPhase = 206;
                }
                break;
				
				case 206:
				// After a full clear the right limit moves to 13 and GoImgBlink is called.
				if (linker.RemainingEnemies() <= 0)
				{
                    GoImgBlink();
                    LimitCameraRight = 13f;
                    playPhase = 3;
                }
                break;
				
                case 3:
                // 13 is the right limit just set in phase 206. This wave spawns four enemies, or
                // seven for two players.
                if (LimitCameraLeft + Time.deltaTime >= 13f)
                {
                    InstantiateEnemy(enemiesModel.cuisinierWithWeapon2star, -0.9f, false);
                    InstantiateEnemy(enemiesModel.guardians3star[8], -1.2f, false);
                    InstantiateEnemy(enemiesModel.guardians3star[0], -0.5f, false);
                    InstantiateEnemy(enemiesModel.brigand2star[1], -1f, true);
                    if (nbJoueursActifs == 2)
                    {
						InstantiateEnemy(enemiesModel.brigand2star[1], -0.7f, true);
                        InstantiateEnemy(enemiesModel.guardians2star[2], -0.7f, false);
						InstantiateEnemy(enemiesModel.cuisinierWithWeapon1star, -1.1f, true);
                    }
                    playPhase = 306;
                }
                break;

			case 306:
                // This is an overlap wave that fires at two or fewer remaining. If exactly two
                // remain, two of four have fallen with one player, or five of seven with two
                // players; it then adds two, or three.
                if (linker.RemainingEnemies() <= 2)
                {
                    InstantiateEnemy(enemiesModel.cuisinierWithWeapon1star, -0.7f, true);
                    InstantiateEnemy(enemiesModel.brigand2star[0], -1f, false);
                    if (nbJoueursActifs == 2)
					{
						InstantiateEnemy(enemiesModel.brigand2star[1], -1f, false);
					}
                    playPhase = 4;
                }
                break;

            case 4:
                //end last phase
                if (DoesPlayPhaseEnd())
                {

                    SwapToCinematicMode();

                    cinematicPlayer1.TargetPosition =
                        new Vector2(17, player1.WrapperPosition.y);

                    if (nbJoueursActifs == 2)
                        cinematicPlayer2.TargetPosition =
                            new Vector2(18, player2.WrapperPosition.y);

                    playPhase = 8;
                }

                break;

            case 8:
                //pass to next cinematic
                if (PlayersWalkToPoints(0.8f, 0.8f))
                {
                    StartCoroutine(GameObject.Find("UI_fade/FadeBG").GetComponent<FadeBG>().StartFadeIn());

                    playPhase = 9;
                }
                break;

            default:
                break;
        }
    }
}
