/*
 * Runs stage 2_1 from Update as a playPhase state machine on top of CameraMoves. The stage opens
 * with an intro walk and one line of dialogue, then a start animation that holds the game paused.
 * Waves follow, gated by camera limits and enemy counts, and it ends with the players walking off
 * and a fade. Six brigands already in the scene are taken off the linker and disabled in Start.
 * Later phases bring them in through scripted walks and jumps, each then handed back to its
 * BrigandStateMachine and added again. Scroll gates raise LimitCameraRight, and the next wave
 * spawns once LimitCameraLeft has nearly reached it.
 */
using UnityEngine;

public class CameraStage_2_1 : CameraMoves
{
    public GameObject AnimatedStart;
    /// <summary>
    /// Brigands 1 to 5 each keep an EnemyCinematic for scripted moves; brigand6 has none because
    /// phase 3 releases it straight into play.
    /// </summary>
    private BrigandStateMachine brigand1, brigand2, brigand3;
    private EnemyCinematic brigand1cinematic, brigand2cinematic, brigand3cinematic;
    private BrigandStateMachine brigand4, brigand5, brigand6;
    private EnemyCinematic brigand4cinematic, brigand5cinematic;
    /// <summary>
    /// Null until phase 1 instantiates AnimatedStart, which is why the paused branch checks it for
    /// null first.
    /// </summary>
    private EndStartAnim endStartAnim;

    public override void Start()
    {
        base.Start();

        // Each brigand is removed from the linker right after lookup, so it stays out of the
        // linker's enemies until a later phase calls AddEnemy for it.
        brigand1 = GameObject.Find("brigand1_wrapper/animator").GetComponent<BrigandStateMachine>();
        brigand1cinematic = brigand1.GetComponent<EnemyCinematic>();
        linker.RemoveEnemy(brigand1);

        brigand2 = GameObject.Find("brigand2_wrapper/animator").GetComponent<BrigandStateMachine>();
        brigand2cinematic = brigand2.GetComponent<EnemyCinematic>();
        linker.RemoveEnemy(brigand2);

        brigand3 = GameObject.Find("brigand3_wrapper/animator").GetComponent<BrigandStateMachine>();
        brigand3cinematic = brigand3.GetComponent<EnemyCinematic>();
        linker.RemoveEnemy(brigand3);

        brigand4 = GameObject.Find("brigand4_wrapper/animator").GetComponent<BrigandStateMachine>();
        brigand4cinematic = brigand4.GetComponent<EnemyCinematic>();
        linker.RemoveEnemy(brigand4);

        brigand5 = GameObject.Find("brigand5_wrapper/animator").GetComponent<BrigandStateMachine>();
        brigand5cinematic = brigand5.GetComponent<EnemyCinematic>();
        linker.RemoveEnemy(brigand5);

        brigand6 = GameObject.Find("brigand6_wrapper/animator").GetComponent<BrigandStateMachine>();

        // With all six state machines off, the brigands stay inert until a phase hands one over.
        brigand1.enabled = false;
        brigand2.enabled = false;
        brigand3.enabled = false;
        brigand4.enabled = false;
        brigand5.enabled = false;
        brigand6.enabled = false;
        linker.RemoveEnemy(brigand6);

        SwapToCinematicMode();

        cinematicPlayer1.TargetPosition = new Vector2(-0.8f, -0.9f);
        if (nbJoueursActifs == 2)
            cinematicPlayer2.TargetPosition = new Vector2(-1.8f, -0.9f);
    }

    public override void Update()
    {
        base.Update();

        // While paused, the only work is waiting for the start animation to report animEnded. Its
        // parent object is then destroyed and the pause is lifted.
        if (EnemiesToPlayersLinker.GamePaused)
        {
            if (endStartAnim != null && endStartAnim.animEnded)
            {
                Destroy(endStartAnim.transform.parent.gameObject);
                linker.EndPauseAll();
            }
            return;
        }

        switch (playPhase)
        {
            case 0:
                // Once both players arrive, player 1's avatar speaks langRecords entry 9.
                if (PlayersWalkToPoints(0.8f, 0.8f, false))
                {
                    ProgressiveText p1 = new ProgressiveText(avatarsChatbox.sprites[modelP1 - 1], langRecords.GetLine(9), 0.06f, 0.5f, false, 0.25f, 24, false);

                    showProgTxt.StartNewText(new[] { p1 }, false);
                    playPhase = 1;
                }
                break;

            case 1:
                if (showProgTxt.CoroutineEnded)
                {
                    // After the dialogue, play mode starts but everything is paused while the
                    // AnimatedStart animation plays. LimitCameraRight is capped at 3 for the first
                    // scroll gate.
                    SwapToPlayMode();
                    linker.PauseAll();
                    endStartAnim = Instantiate(AnimatedStart).GetComponentInChildren<EndStartAnim>();
                    playPhase = 101;
                    LimitCameraRight = 3;
                }
                break;

            case 101:
                // The deltaTime term gives one frame of slack: with LimitCameraLeft at 2.99 and a
                // 0.016 s frame, 3.006 >= 3 passes. The third spawn happens only with two players.
                if (LimitCameraLeft + Time.deltaTime >= 3)
                {
                    InstantiateEnemy(enemiesModel.guardians1star[8], -0.75f, true);
                    InstantiateEnemy(enemiesModel.guardians2star[0], -1.25f, true);
                    if (nbJoueursActifs == 2)
                        InstantiateEnemy(enemiesModel.guardians1star[7], -1f, true);

                    playPhase = 2;
                }
                break;

            case 2:
                // After the first wave, brigands 1 and 2 play jump_recover at forced depth 0.06
                // and all three are added back to the linker. Brigand 3 gets only its animator and
                // starts a cinematic walk to x 3.5 at its current height, with physics off.
                if (linker.RemainingEnemies() <= 0)
                {
                    brigand1.CharAnimator.enabled = true;
                    brigand1.CharAnimator.Play("jump_recover");
                    brigand1cinematic.ForcedProfondeur = 0.06f;

                    brigand2.CharAnimator.enabled = true;
                    brigand2.CharAnimator.Play("jump_recover");
                    brigand2cinematic.ForcedProfondeur = 0.06f;

                    brigand3.CharAnimator.enabled = true;
                    linker.AddEnemy(brigand2);
                    linker.AddEnemy(brigand3);
                    linker.AddEnemy(brigand1);

                    brigand3cinematic.enabled = true;
                    brigand3cinematic.RigidBody.simulated = false;
                    brigand3cinematic.TargetPosition = new Vector2(3.5f, brigand3cinematic.WrapperPosition.y);
                    brigand3cinematic.ForcedProfondeur = 0.06f;
                    playPhase = 201;
                }
                break;

            case 201:
                // Brigand 3 keeps walking every frame while this waits for brigand 2's state
                // machine and brigand 1's cinematic to report idle. Then brigand 1 gets its own x
                // 3.5 target and brigand 2 starts jumping through JumpPhase 1.
                brigand3cinematic.WalkToPoint(brigand3cinematic.TargetPosition, 1f, 1f, true, true);
                if (brigand2.IsIdle && brigand1cinematic.IsIdle)
                {
                    brigand1cinematic.enabled = true;
                    brigand1cinematic.TargetPosition = new Vector2(3.5f, brigand1cinematic.WrapperPosition.y);
                    brigand1cinematic.RigidBody.simulated = false;

                    brigand2cinematic.enabled = true;
                    brigand2cinematic.RigidBody.simulated = false;
                    brigand2.JumpPhase = 1;

                    playPhase = 202;
                }
                break;

            case 202:
                brigand1cinematic.WalkToPoint(brigand1cinematic.TargetPosition, 1f, 1f, true, true);
                brigand3cinematic.WalkToPoint(brigand3cinematic.TargetPosition, 1f, 1f, true, true);

                // Handover pattern, repeated for brigand 3 in phase 204 and brigand 1 in phase
                // 205. Once JumpPhase reads 2, height rises by 0.3 and the cinematic is disabled.
                // The state machine, collider, hurt box and physics come back on, and forced depth
                // returns to 0.
                if (brigand2.JumpPhase == 2)
                {
                    brigand2.Hauteur += 0.3f;
                    brigand2cinematic.enabled = false;

                    brigand2.enabled = true;
                    brigand2.WrapperCollider.enabled = true;
                    brigand2.HurtBoxTrigger.enabled = true;
                    brigand2cinematic.RigidBody.simulated = true;
                    brigand2cinematic.ForcedProfondeur = 0f;
                    playPhase = 203;
                }
                break;

            case 203:
                brigand1cinematic.WalkToPoint(brigand1cinematic.TargetPosition, 1f, 1f, true, true);
                // Brigand 1 keeps walking, and brigand 3 begins its jump only after its own walk
                // reports arrival.
                if (brigand3cinematic.WalkToPoint(brigand3cinematic.TargetPosition, 1f, 1f, true, true))
                {
                    brigand3.JumpPhase = 1;
                    playPhase = 204;
                }
                break;

            case 204:
                // The !brigand3.enabled test makes this handover run once, since the block itself
                // enables brigand3.
                if (brigand3.JumpPhase == 2 && !brigand3.enabled)
                {
                    brigand3.Hauteur += 0.3f;
                    brigand3cinematic.enabled = false;

                    brigand3.enabled = true;
                    brigand3.WrapperCollider.enabled = true;
                    brigand3.HurtBoxTrigger.enabled = true;
                    brigand3cinematic.RigidBody.simulated = true;
                    brigand3cinematic.ForcedProfondeur = 0f;
                }

                // WalkToPoint is on the left of &&, so brigand 1 keeps walking each frame. It
                // jumps only after arriving and after brigand 3's cinematic has been switched off,
                // which makes it the last of the three.
                if (brigand1cinematic.WalkToPoint(brigand1cinematic.TargetPosition, 1f, 1f, true, true) && !brigand3cinematic.enabled)
                {
                    brigand1.JumpPhase = 1;
                    playPhase = 205;
                }
                break;

            case 205:
                if (brigand1.JumpPhase == 2)
                {
                    brigand1.Hauteur += 0.3f;
                    brigand1cinematic.enabled = false;

                    brigand1.enabled = true;
                    brigand1.WrapperCollider.enabled = true;
                    brigand1.HurtBoxTrigger.enabled = true;
                    brigand1cinematic.RigidBody.simulated = true;
                    brigand1cinematic.ForcedProfondeur = 0f;
                    playPhase = 206;
                }
                break;

            case 206:
                // Clearing the brigands triggers GoImgBlink and moves the right scroll limit out
                // to 7.7.
                if (linker.RemainingEnemies() <= 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 7.7f;
                    playPhase = 3;
                }
                break;



            case 3:
                // Same one-frame-slack gate as phase 101, now at 7.7; two of the spawns are added
                // only with two players.
                if (LimitCameraLeft + Time.deltaTime >= 7.7f)
                {
                    InstantiateEnemy(enemiesModel.guardians2star[3], -1.25f, true);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.prisonniers1star[0], -0.75f, true);
                        InstantiateEnemy(enemiesModel.guardians2star[4], -1f, true);
                    }

                    // Brigand 6 is added to the linker and released at once with standUp. Brigand
                    // 4 plays jump_recover in place, and brigand 5 walks to x 8 at depth 0.07.
                    // Both keep collider, hurt box and physics off until their jumps finish.
                    brigand4.CharAnimator.enabled = true;
                    brigand5.CharAnimator.enabled = true;
                    brigand6.CharAnimator.enabled = true;

                    linker.AddEnemy(brigand6);

                    brigand4.CharAnimator.Play("jump_recover");
                    brigand6.enabled = true;
                    brigand6.WrapperCollider.enabled = true;
                    brigand6.HurtBoxTrigger.enabled = true;
                    brigand6.RigidBody.simulated = true;
                    brigand6.CharAnimator.Play("standUp");

                    brigand5cinematic.TargetPosition = new Vector2(8f, brigand5.WrapperPosition.y);
                    brigand5cinematic.enabled = true;
                    brigand5cinematic.ForcedProfondeur = 0.07f;

                    brigand4.WrapperCollider.enabled = false;
                    brigand4.HurtBoxTrigger.enabled = false;
                    brigand4cinematic.RigidBody.simulated = false;
                    brigand5.WrapperCollider.enabled = false;
                    brigand5.HurtBoxTrigger.enabled = false;
                    brigand5.RigidBody.simulated = false;

                    playPhase = 301;
                }
                break;

            case 301:
                brigand5cinematic.WalkToPoint(brigand5cinematic.TargetPosition, 1f, 1f, true, true);
                // Brigand 5 keeps walking while brigand 4's cinematic jump starts as soon as
                // brigand 4 reports idle. This pair uses the cinematic's JumpPhase rather than the
                // state machine's.
                if (brigand4.IsIdle)
                {
                    brigand4cinematic.JumpPhase = 1;
                    playPhase = 302;
                }
                break;

            case 302:
                if (brigand5cinematic.WalkToPoint(brigand5cinematic.TargetPosition, 1f, 1f, true, true))
                {
                    brigand5cinematic.JumpPhase = 1;
                    playPhase = 303;
                }
                break;

            case 303:
                // When brigand 4 lands it is switched to MoveForward, re-enabled with collision
                // and physics, added to the linker and raised by 0.3.
                if (brigand4cinematic.JumpPhase == 2)
                {
                    brigand4.currentState = EnemyStateMachine.Etat.MoveForward;
                    brigand4.enabled = true;
                    brigand4.WrapperCollider.enabled = true;
                    brigand4.HurtBoxTrigger.enabled = true;
                    brigand4cinematic.RigidBody.simulated = true;
                    linker.AddEnemy(brigand4);

                    brigand4.Hauteur += 0.3f;
                    playPhase = 305;
                }
                break;

            case 305:
                // Same handover for brigand 5, which also clears its forced depth and disables its
                // cinematic.
                if (brigand5cinematic.JumpPhase == 2)
                {
                    brigand5.currentState = EnemyStateMachine.Etat.MoveForward;

                    brigand5.enabled = true;
                    brigand5cinematic.ForcedProfondeur = 0f;
                    brigand5cinematic.enabled = false;
                    brigand5.WrapperCollider.enabled = true;
                    brigand5.HurtBoxTrigger.enabled = true;
                    brigand5cinematic.RigidBody.simulated = true;
                    linker.AddEnemy(brigand5);

                    brigand5.Hauteur += 0.3f;
                    playPhase = 306;
                }
                break;

            case 306:
                // Reinforcements come while up to two enemies are still fighting, so this wave
                // overlaps the previous one; the two-player extra is spawned without the third
                // argument.
                if (linker.RemainingEnemies() <= 2)
                {
                    InstantiateEnemy(enemiesModel.guardians2star[4], -1f, true);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.prisonniers1star[9], -1f);
                    }
                    playPhase = 4;
                }
                break;

            case 4:
                // Clearing everything triggers GoImgBlink and opens the scroll limit to 13.4.
                if (linker.RemainingEnemies() <= 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 13.4f;
                    playPhase = 5;
                }
                break;

            case 5:
                // Gate at 13.4 with the same one-frame slack; two of the five spawns require two
                // players.
                if (LimitCameraLeft + Time.deltaTime >= 13.4f)
                {
                    InstantiateEnemy(enemiesModel.guardians2star[7], -1.2f);
                    InstantiateEnemy(enemiesModel.prisonniers1star[2], -0.5f);
                    InstantiateEnemy(enemiesModel.guardians2star[1], -0.5f, true);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.guardians2star[0], -0.75f, true);
                        InstantiateEnemy(enemiesModel.prisonniers1star[4], -0.75f);
                    }
                    playPhase = 6;
                }
                break;

            case 6:
                // This wave has no scroll gate and spawns as soon as the previous one is cleared.
                if (linker.RemainingEnemies() <= 0)
                {
                    InstantiateEnemy(enemiesModel.cuisinierWithWeapon1star, -1.2f);
                    InstantiateEnemy(enemiesModel.guardians2star[5], -0.5f);
                    InstantiateEnemy(enemiesModel.brigand1star[1], -0.5f, true);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.brigand1star[0], -0.75f, true);
                        InstantiateEnemy(enemiesModel.cuisinierWithWeapon1star, -0.75f, true);
                    }
                    playPhase = 7;
                }
                break;

            case 7:
                // When play ends, the players walk right to x 17 and 18, keeping their current
                // heights.
                if (DoesPlayPhaseEnd())
                {
                    SwapToCinematicMode();
                    cinematicPlayer1.TargetPosition = new Vector2(17f, cinematicPlayer1.WrapperPosition.y);
                    if (nbJoueursActifs == 2)
                        cinematicPlayer2.TargetPosition = new Vector2(18f, cinematicPlayer2.WrapperPosition.y);
                    playPhase = 8;
                }
                break;

            case 8:
                // On arrival the fade starts; playPhase 9 has no case, so Update does nothing
                // after this.
                if (PlayersWalkToPoints(0.8f, 0.8f, false))
                {
                    StartCoroutine(GameObject.Find("UI_fade/FadeBG").GetComponent<FadeBG>().StartFadeIn());
                    playPhase = 9;
                }
                break;
        }
    }
}
