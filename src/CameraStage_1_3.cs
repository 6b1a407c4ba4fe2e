/*
 * Runs the scripted sequence of this level as a phase machine: Start places the players, spawns
 * five prisoners frozen in their cells and caches the scene objects, then Update advances one
 * phase at a time. Each phase polls a condition every frame, such as a walk ending, a camera
 * threshold, an animator flag or the linker's enemy count. Only on the frame the condition holds
 * does the phase do its one-time work and move on. Guardian waves and prisoner releases alternate
 * with cinematic scenes: the cell bars opening, a wall breaking to release a cook, Player1 at a
 * gate and a closing boss elevator with a fade. The state shared across frames is playPhase, the
 * camera limits, the linker's enemy list and the cached cinematic components.
 */
using UnityEngine;

/// <summary>
/// Start must finish before the first Update, because almost every case dereferences the animators
/// and prisoners cached there; one missing scene object in Start therefore halts the whole
/// sequence.
/// </summary>
public class CameraStage_1_3 : CameraMoves
{
    /// <summary>
    /// Animators of the five cell-bar canvases; the sequence sets their "open" bool and then polls
    /// their "ended" bool, so each controller needs both parameters. Bars 1 and 2 free the first
    /// two prisoners, bars 3 to 5 the other three.
    /// </summary>
    private Animator canvasBarreaux1;
    private Animator canvasBarreaux2;
    private Animator canvasBarreaux3;
    private Animator canvasBarreaux4;
    private Animator canvasBarreaux5;

    /// <summary>
    /// The five freed prisoners; each state machine is paired with the EnemyCinematic on the same
    /// object, which moves it while the state machine is disabled.
    /// </summary>
    private PrisonnierStateMachine enemyBLond;
    private PrisonnierStateMachine enemyChauve;
    private PrisonnierStateMachine enemyCourtNoir;
    private PrisonnierStateMachine enemyLongNoir;
    private PrisonnierStateMachine enemyMullet;
    private EnemyCinematic cinematicBLond;
    private EnemyCinematic cinematicChauve;
    private EnemyCinematic cinematicCourtNoir;
    private EnemyCinematic cinematicLongNoir;
    private EnemyCinematic cinematicMullet;

    /// <summary>
    /// Assigned in the inspector and instantiated only in phase 15; its children must carry an
    /// EnemyCinematic, with a Boss1StateMachine on the same object.
    /// </summary>
    public GameObject boss1;
    private EnemyCinematic boss1Cinematic;

    /// <summary>
    /// Animator of the breaking wall; the same object carries the BreakingWall component whose
    /// broken flag phase 71 polls.
    /// </summary>
    private Animator wallBreaking;
    private GameObject cuisinierBehindWall;
    private EnemyCinematic cuisinierCinematic;

    /// <summary>
    /// Played once, on the frame Player1 becomes idle in phase 105.
    /// </summary>
    public AudioClip alarmGate;

    // Use this for initialization
    public override void Start()
    {
        // Performs the common tasks of CameraMoves components
        base.Start();

        // GameObject.Find returns null for a missing or inactive object, so each of these names
        // must exist and be active when Start runs, or the GetComponent call throws.
        canvasBarreaux1 = GameObject.Find("canvasBarreaux1").GetComponent<Animator>();
        canvasBarreaux2 = GameObject.Find("canvasBarreaux2").GetComponent<Animator>();
        canvasBarreaux3 = GameObject.Find("canvasBarreaux3").GetComponent<Animator>();
        canvasBarreaux4 = GameObject.Find("canvasBarreaux4").GetComponent<Animator>();
        canvasBarreaux5 = GameObject.Find("canvasBarreaux5").GetComponent<Animator>();

        wallBreaking = GameObject.Find("breakingWall_1_3").GetComponent<Animator>();

        // The players don't have control their movements or their shots in this level start event
        SwapToCinematicMode();

        // Place Player1 at the end of the "hall" containing the prison cells, looking front
        cinematicPlayer1.TargetPosition = new Vector2(-0.5f, -0.6f);

        // If there is 2 players, do the same for Player2 the player 2
        if (nbJoueursActifs == 2) {
            // Player2 stands one unit left of Player1 on the same line (-1.5 against -0.5), so the
            // two do not overlap.
            cinematicPlayer2.TargetPosition = new Vector2(-1.5f, -0.6f);

            // Change he drawing order of the players, so when they 
            // pass in front or behind objects they and/or objects 
            // are correctly drawed.
            player2.CharRenderer.sortingOrder = 2;
            // The weapon sprite and every particle renderer get the same order as the body;
            // otherwise they would be drawn at a different layer from the character they belong
            // to.
            player2.GetComponentInChildren<Weapon>().GetComponent<SpriteRenderer>().sortingOrder = 2;
            ParticleSystem[] childParticles = player2.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem particle in childParticles) {
                particle.GetComponent<Renderer>().sortingOrder = 2;
            }
        }

        // Prevent to scroll the camera backwards
        LimitCameraLeft = 0;
        // The camera starts confined between 0 and 2; each cleared wave below raises
        // LimitCameraRight to open the next stretch.
        LimitCameraRight = 2;

        // Change the drawing order of Player1, so it looks "before" objects
        player1.CharRenderer.sortingOrder = 2;
        player1.GetComponentInChildren<Weapon>().GetComponent<SpriteRenderer>().sortingOrder = 2;
        ParticleSystem[] childParticles2 = player1.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particle in childParticles2) {
            particle.GetComponent<Renderer>().sortingOrder = 2;
        }

        // Instantiate enemies (invisible/imobile 5 freed prisoners under cinematic control)
        enemyBLond = Instantiate(enemiesModel.prisonniers1star[0], new Vector3(0.79f, -0.01f, 0.51f), new Quaternion()).GetComponentInChildren<PrisonnierStateMachine>();
        enemyChauve = Instantiate(enemiesModel.prisonniers1star[1], new Vector3(2.84f, -0.01f, 0.51f), new Quaternion()).GetComponentInChildren<PrisonnierStateMachine>();
        enemyCourtNoir = Instantiate(enemiesModel.prisonniers1star[2], new Vector3(4.82f, -0.01f, 0.51f), new Quaternion()).GetComponentInChildren<PrisonnierStateMachine>();
        enemyLongNoir = Instantiate(enemiesModel.prisonniers1star[3], new Vector3(6.85f, -0.01f, 0.51f), new Quaternion()).GetComponentInChildren<PrisonnierStateMachine>();
        enemyMullet = Instantiate(enemiesModel.prisonniers1star[4], new Vector3(8.82f, -0.01f, 0.51f), new Quaternion()).GetComponentInChildren<PrisonnierStateMachine>();
        enemyBLond._scaleModifier = 1f;
        enemyChauve._scaleModifier = 1f;
        enemyCourtNoir._scaleModifier = 1f;
        enemyLongNoir._scaleModifier = 1f;
        enemyMullet._scaleModifier = 1f;

        // The cinematic component lives on the same object as the state machine found above.
        cinematicBLond = enemyBLond.GetComponent<EnemyCinematic>();
        cinematicChauve = enemyChauve.GetComponent<EnemyCinematic>();
        cinematicCourtNoir = enemyCourtNoir.GetComponent<EnemyCinematic>();
        cinematicLongNoir = enemyLongNoir.GetComponent<EnemyCinematic>();
        cinematicMullet = enemyMullet.GetComponent<EnemyCinematic>();

        // Until released, each prisoner has no colliders, a disabled state machine, IsWaiting set
        // and no entry in the linker, so it can neither be hit nor counted while still in its
        // cell.
        cinematicBLond.DisableColliders();
        cinematicChauve.DisableColliders();
        cinematicCourtNoir.DisableColliders();
        cinematicLongNoir.DisableColliders();
        cinematicMullet.DisableColliders();

        enemyBLond.enabled = false;
        enemyChauve.enabled = false;
        enemyCourtNoir.enabled = false;
        enemyLongNoir.enabled = false;
        enemyMullet.enabled = false;

        enemyBLond.IsWaiting = true;
        enemyChauve.IsWaiting = true;
        enemyCourtNoir.IsWaiting = true;
        enemyMullet.IsWaiting = true;
        enemyLongNoir.IsWaiting = true;

        // Removing them keeps the wave checks in Update from waiting on prisoners that are not
        // fighting yet; they are added back in phases 220 and 420.
        linker.RemoveEnemy(enemyBLond);
        linker.RemoveEnemy(enemyChauve);
        linker.RemoveEnemy(enemyCourtNoir);
        linker.RemoveEnemy(enemyLongNoir);
        linker.RemoveEnemy(enemyMullet);
    }

    // Update is called once per frame
    public override void Update()
    {
        //Performs the common tasks of CameraMoves components
        base.Update();

        // While paused, base.Update still runs but the phase machine does not advance.
        if (EnemiesToPlayersLinker.GamePaused) {
            return;
        }

        // Sub-steps use derived numbers: 210 to 230 after 2, 410 to 430 after 4, 71 to 74 after 7,
        // then 101 to 109 with 205 and 206. Values with no case (72, 205, 18) leave the switch
        // idle until playPhase changes elsewhere.
        switch (playPhase) {
            case 0:
                // Phase 0 waits for both players to reach the targets set in Start; only the
                // sprite renderer of the front-left wall is disabled, and the object itself stays.
                if (PlayersWalkToPoints(0.8f, 0.8f, false)) {
                    GameObject wall = GameObject.Find("frontLeftWall_1_3");
                    wall.GetComponent<SpriteRenderer>().enabled = false;

                    // The players regain control of their shots
                    SwapToPlayMode();

                    GoImgBlink();

                    // Clear all remaining enemies
                    linker.ClearAllEnemies();

                    playPhase = 1;
                }
                break;
            case 1:
                // Adding Time.deltaTime lets the wave fire one frame ahead: with LimitCameraLeft
                // at 1.99 and a 0.016 s frame, 1.99 + 0.016 = 2.006 passes the threshold of 2.
                if ((LimitCameraLeft + Time.deltaTime) >= 2) {
                    // Two guardians always spawn; a third is added only with two active players.
                    // Later waves repeat this pattern.
                    InstantiateEnemy(enemiesModel.guardians1star[0], -0.75f, true, 2, true, true);
                    InstantiateEnemy(enemiesModel.guardians1star[3], -1.25f, true, 2, true, true);

                    if (nbJoueursActifs == 2) {
                        InstantiateEnemy(enemiesModel.guardians1star[1], 0, true, 2, true, true);
                    }

                    playPhase = 2;
                }
                break;
            case 2:
                // Phase 2 opens only the first two bars, once the guardian wave is gone.
                if (linker.RemainingEnemies() <= 0) {
                    canvasBarreaux1.SetBool("open", true);
                    canvasBarreaux2.SetBool("open", true);
                    playPhase = 210;
                }
                break;
            case 210:
                // Until both bars report "ended", the prisoners stay frozen in their cells.
                if (canvasBarreaux1.GetBool("ended") && canvasBarreaux2.GetBool("ended")) {
                    cinematicBLond.enabled = true;
                    // Each prisoner keeps its x and walks to y -0.3, out of its cell. It is drawn
                    // at order 2 with its child sprites, the same order as the players.
                    cinematicBLond.TargetPosition = new Vector2(cinematicBLond.WrapperPosition.x, -0.3f);
                    cinematicBLond.GetComponent<SpriteRenderer>().sortingOrder = 2;
                    foreach(SpriteRenderer spriteR in enemyBLond.GetComponentsInChildren<SpriteRenderer>()) {
                        spriteR.sortingOrder = 2;
                    }

                    cinematicChauve.enabled = true;
                    cinematicChauve.TargetPosition = new Vector2(cinematicChauve.WrapperPosition.x, -0.3f);
                    cinematicChauve.GetComponent<SpriteRenderer>().sortingOrder = 2;
                    foreach (SpriteRenderer spriteR in enemyChauve.GetComponentsInChildren<SpriteRenderer>()) {
                        spriteR.sortingOrder = 2;
                    }

                    // IsWaiting is cleared before the walk, while the state machine stays disabled
                    // until the walk ends.
                    enemyBLond.IsWaiting = false;
                    enemyChauve.IsWaiting = false;

                    playPhase = 220;
                }
                break;
            case 220:
                // Both walks run every frame, and the handover happens only on a frame where both
                // report arrival.
                p1ok = cinematicBLond.WalkToPoint(cinematicBLond.TargetPosition, 0.8f, 0.6f, true, true);
                p2ok = cinematicChauve.WalkToPoint(cinematicChauve.TargetPosition, 0.8f, 0.6f, true, true);

                if (p1ok && p2ok) {
                    // Handover from cinematic to AI: colliders back on, cinematic off, state
                    // machine on, and registration with the linker so the next RemainingEnemies
                    // check counts them.
                    cinematicBLond.EnableColliders();
                    cinematicChauve.EnableColliders();

                    cinematicBLond.enabled = false;
                    cinematicChauve.enabled = false;

                    enemyBLond.enabled = true;
                    enemyChauve.enabled = true;

                    linker.AddEnemy(enemyBLond);
                    linker.AddEnemy(enemyChauve);

                    playPhase = 230;
                }
                break;
            case 230:
                // Once both freed prisoners are beaten, the right limit opens to 6.86, where phase
                // 3 spawns the next wave.
                if (linker.RemainingEnemies() == 0) {
                    GoImgBlink();
                    LimitCameraRight = 6.86f;
                    playPhase = 3;
                }
                break;
            case 3:
                if ((LimitCameraLeft + Time.deltaTime) >= 6.86f) {
                    // Unlike in the first wave, the second guardian here gets false as its third
                    // argument; the other arguments match.
                    InstantiateEnemy(enemiesModel.guardians1star[2], -0.75f, true, 2, true, true);
                    InstantiateEnemy(enemiesModel.guardians1star[0], -1.25f, false, 2, true, true);

                    if (nbJoueursActifs == 2) {
                        InstantiateEnemy(enemiesModel.guardians1star[1], 0, true, 2, true, true);
                    }

                    playPhase = 4;
                }
                break;
            case 4:
                // Same release pattern as phase 2, this time for the last three cells.
                if (linker.RemainingEnemies() == 0) {
                    canvasBarreaux3.SetBool("open", true);
                    canvasBarreaux4.SetBool("open", true);
                    canvasBarreaux5.SetBool("open", true);
                    playPhase = 410;
                }
                break;
            case 410:
                if (canvasBarreaux3.GetBool("ended") && canvasBarreaux4.GetBool("ended") && canvasBarreaux5.GetBool("ended")) {
                    cinematicCourtNoir.enabled = true;
                    cinematicCourtNoir.TargetPosition = new Vector2(cinematicCourtNoir.WrapperPosition.x, -0.3f);
                    cinematicCourtNoir.GetComponent<SpriteRenderer>().sortingOrder = 2;
                    // Here the child sprites are collected from the cinematic component instead of
                    // the state machine as in phase 210; both live on the same object.
                    foreach (SpriteRenderer spriteR in cinematicCourtNoir.GetComponentsInChildren<SpriteRenderer>()) {
                        spriteR.sortingOrder = 2;
                    }

                    cinematicLongNoir.enabled = true;
                    cinematicLongNoir.TargetPosition = new Vector2(cinematicLongNoir.WrapperPosition.x, -0.3f);
                    cinematicLongNoir.GetComponent<SpriteRenderer>().sortingOrder = 2;
                    foreach (SpriteRenderer spriteR in cinematicLongNoir.GetComponentsInChildren<SpriteRenderer>()) {
                        spriteR.sortingOrder = 2;
                    }

                    cinematicMullet.enabled = true;
                    cinematicMullet.TargetPosition = new Vector2(cinematicMullet.WrapperPosition.x, -0.3f);
                    cinematicMullet.GetComponent<SpriteRenderer>().sortingOrder = 2;
                    foreach (SpriteRenderer spriteR in cinematicMullet.GetComponentsInChildren<SpriteRenderer>()) {
                        spriteR.sortingOrder = 2;
                    }

                    enemyCourtNoir.IsWaiting = false;
                    enemyLongNoir.IsWaiting = false;
                    enemyMullet.IsWaiting = false;

                    playPhase = 420;
                }
                break;
            case 420:
                p1ok = cinematicCourtNoir.WalkToPoint(cinematicCourtNoir.TargetPosition, 0.8f, 0.6f, true, true);
                p2ok = cinematicLongNoir.WalkToPoint(cinematicLongNoir.TargetPosition, 0.8f, 0.6f, true, true);

                // The third walk needs its own arrival flag, held in a local.
                bool p3ok = cinematicMullet.WalkToPoint(cinematicMullet.TargetPosition, 0.8f, 0.6f, true, true);

                if (p1ok && p2ok && p3ok) {
                    cinematicCourtNoir.EnableColliders();
                    cinematicLongNoir.EnableColliders();
                    cinematicMullet.EnableColliders();

                    cinematicCourtNoir.enabled = false;
                    cinematicLongNoir.enabled = false;
                    cinematicMullet.enabled = false;

                    enemyCourtNoir.enabled = true;
                    enemyLongNoir.enabled = true;
                    enemyMullet.enabled = true;

                    linker.AddEnemy(enemyCourtNoir);
                    linker.AddEnemy(enemyLongNoir);
                    linker.AddEnemy(enemyMullet);

                    playPhase = 430;
                }
                break;
            case 430:
                if (linker.RemainingEnemies() <= 0) {
                    // Clearing the three prisoners raises the right limit to 13; waves then
                    // trigger at 11 (phase 5) and 12.5 (phase 6) as the camera scrolls.
                    LimitCameraRight = 13;
                    GoImgBlink();
                    playPhase = 5;
                }
                break;
            case 5:
                if ((LimitCameraLeft + Time.deltaTime) >= 11) {
                    InstantiateEnemy(enemiesModel.guardians1star[4], -0.75f, true, 2, true, true);
                    InstantiateEnemy(enemiesModel.prisonniers1star[8], -1.25f, false, 2, true, true);

                    if (nbJoueursActifs == 2) {
                        InstantiateEnemy(enemiesModel.guardians1star[5], 0, true, 2, true, true);
                    }

                    playPhase = 6;
                }

                break;
            case 6:
                // Phase 6 spawns something only with two players; with one player it just advances
                // once the threshold of 12.5 is reached.
                if ((LimitCameraLeft + Time.deltaTime) >= 12.5f) {
                    if (nbJoueursActifs == 2) {
                        InstantiateEnemy(enemiesModel.guardians1star[3], 0, true, 2, true, true);
                    }

                    playPhase = 7;
                }

                break;
            case 7:
                // The wall animation starts and the cook is spawned on the same frame.
                if (DoesPlayPhaseEnd()) {
                    wallBreaking.SetBool("breakingWall", true);

                    // The cook is taken off its AI at once: fixed depth 1, the wait animation,
                    // state machine disabled, cinematic enabled, no colliders and not walking.
                    cuisinierBehindWall = InstantiateEnemy(enemiesModel.cuisinierWithWeapon1star, 0.0f, true, 0, false, true);
                    Debug.Log("cuisinier instantiated");

                    cuisinierCinematic = cuisinierBehindWall.GetComponentInChildren<EnemyCinematic>();
                    // Setting the position after InstantiateEnemy overrides wherever that call
                    // placed the cook, here (13.17, 0.1) behind the wall.
                    cuisinierBehindWall.transform.position = new Vector3(13.17f, 0.1f);

                    cuisinierCinematic.ForcedProfondeur = 1f;
                    cuisinierCinematic.GetComponent<EnemyStateMachine>()._scaleModifier = 1f;
                    cuisinierCinematic.CharAnimator.SetBool("wait", true);

                    cuisinierCinematic.GetComponent<EnemyStateMachine>().enabled = false;
                    cuisinierCinematic.enabled = true;

                    cuisinierCinematic.DisableColliders();

                    cuisinierCinematic.IsWalking = false;

                    playPhase = 71;
                }
                break;
            case 71:
                // Once BreakingWall reports broken, the colliders of the wall and its two triggers
                // are enabled. The cook returns to depth 0 and to drawing order 2.
                if (wallBreaking.GetComponent<BreakingWall>().broken) {
                    GameObject.Find("wallBreakingWall").GetComponent<BoxCollider2D>().enabled = true;
                    GameObject.Find("wallBreakingWallTriggerLeft").GetComponent<BoxCollider2D>().enabled = true;
                    GameObject.Find("wallBreakingWallTriggerRight").GetComponent<BoxCollider2D>().enabled = true;

                    cuisinierCinematic.ForcedProfondeur = 0f;

                    cuisinierCinematic.GetComponent<SpriteRenderer>().sortingOrder = 2;
                    foreach (SpriteRenderer spriteR in cuisinierCinematic.GetComponentsInChildren<SpriteRenderer>()) {
                        spriteR.sortingOrder = 2;
                    }
                    // The cook keeps its x and targets y -0.7.
                    cuisinierCinematic.TargetPosition = new Vector2(cuisinierCinematic.WrapperPosition.x, -0.7f);

                    // No case handles 72, so Update leaves the cook untouched for the 0.25 s
                    // before the invoked NextPhase; 73 is the next handled value.
                    playPhase = 72;
                    Invoke("NextPhase", 0.25f);
                }
                break;
            case 73:
                // Walk the cook to the center of the room
                if (cuisinierCinematic.CharAnimator.GetBool("wait")) {
                    cuisinierCinematic.CharAnimator.SetBool("wait", false);
                    cuisinierCinematic.CharAnimator.SetFloat("walkAnimationSpeed", 1f);
                }
                // On arrival the cook gets its colliders back and its state machine takes over;
                // phase 74 then waits until the linker counts no enemies.
                if (cuisinierCinematic.WalkToPoint(cuisinierCinematic.TargetPosition, 0.8f, 0.6f, false, true)) {
                    cuisinierCinematic.EnableColliders();

                    cuisinierCinematic.GetComponent<EnemyStateMachine>().enabled = true;
                    cuisinierCinematic.enabled = false;

                    playPhase = 74;
                }
                break;
            case 74:
                if (linker.RemainingEnemies() <= 0) {
                    GoImgBlink();
                    // The right limit opens to 20.4; phase 8 fires at 19.2 and phase 9 at 20.4
                    // itself.
                    LimitCameraRight = 20.4f;
                    playPhase = 8;
                }
                break;
            case 8:
                if ((LimitCameraLeft + Time.deltaTime) >= 19.2f) {
                    // The wallUpForEnemies collider is enabled only from this wave on.
                    GameObject.Find("wallUpForEnemies").GetComponent<BoxCollider2D>().enabled = true;

                    InstantiateEnemy(enemiesModel.guardians1star[1], -0.75f, false, 2, true, true);
                    InstantiateEnemy(enemiesModel.prisonniers1star[4], -1.25f, false, 2, true, true);

                    if (nbJoueursActifs == 2) {
                        InstantiateEnemy(enemiesModel.guardians1star[0], 0, true, 2, true, true);
                    }

                    playPhase = 9;
                }

                break;
            case 9:
                if ((LimitCameraLeft + Time.deltaTime) >= 20.4f) {
                    InstantiateEnemy(enemiesModel.guardians1star[0], -0.75f, false, 2, true, true);
                    InstantiateEnemy(enemiesModel.prisonniers1star[5], -1.25f, false, 2, true, true);

                    if (nbJoueursActifs == 2) {
                        InstantiateEnemy(enemiesModel.guardians1star[2], 0, false, 2, true, true);
                    }

                    playPhase = 10;
                }

                break;
            case 10:
                // Reinforcements spawn as soon as fewer than two enemies are still active, without
                // waiting for the room to empty.
                if (linker.RemainingActivesEnemies() < 2) {
                    InstantiateEnemy(enemiesModel.guardians1star[1], -0.75f, false, 2, true, true);
                    InstantiateEnemy(enemiesModel.prisonniers1star[9], -1.25f, false, 2, true, true);

                    if (nbJoueursActifs == 2) {
                        InstantiateEnemy(enemiesModel.guardians1star[3], 0, false, 2, true, true);
                    }

                    playPhase = 101;
                }
                break;
            case 101:
                // In the gate scene only Player1 is scripted; Player2's cinematic walk is stopped
                // and its DashState reset to 0.
                if (DoesPlayPhaseEnd()) {
                    SwapToCinematicMode();

                    cinematicPlayer1.TargetPosition = new Vector2(20f, -0.25f);
                    if (nbJoueursActifs == 2) {
                        cinematicPlayer2.IsWalking = false;
                        player2.DashState = 0;
                    }

                    playPhase = 102;
                }
                break;
            case 102:
                // Player1 moves in steps: to (20, -0.25), then straight up to (20, 0), then to
                // (18, 0.1) behind the scenery.
                if (cinematicPlayer1.WalkToPoint(cinematicPlayer1.TargetPosition, 0.8f, 0.6f, true, true)) {
                    cinematicPlayer1.TargetPosition = new Vector2(20f, 0.0f);
                    playPhase = 103;
                }
                break;
            case 103:
                if (cinematicPlayer1.WalkToPoint(cinematicPlayer1.TargetPosition, 0.8f, 0.6f, true, true)) {
                    // Change the drawing order of Player1, so it looks "behind" objects
                    player1.CharRenderer.sortingOrder = 0;
                    // Here every child sprite renderer, not just the weapon, drops to order 0
                    // along with the particles, so no part of the player stays in front.
                    SpriteRenderer[] childSpriteRenderers = player1.GetComponentsInChildren<SpriteRenderer>();
                    foreach (SpriteRenderer spriteR in childSpriteRenderers) {
                        spriteR.sortingOrder = 0;
                    }

                    ParticleSystem[] childParticles = player1.GetComponentsInChildren<ParticleSystem>();
                    foreach (ParticleSystem particle in childParticles) {
                        particle.GetComponent<Renderer>().sortingOrder = 0;
                    }

                    // Depth 1 is the same forced value the cook and the boss get while they are
                    // behind scenery.
                    cinematicPlayer1.ForcedProfondeur = 1f;

                    cinematicPlayer1.TargetPosition = new Vector2(18f, 0.1f);
                    playPhase = 104;
                }
                break;
            case 104:
                if (cinematicPlayer1.WalkToPoint(cinematicPlayer1.TargetPosition, 0.8f, 0.6f, true, true)) {
                    // Player1 faces left with ChargeOn set for one phase only.
                    player1.PositionRight = false;
                    player1.ChargeOn = true;

                    playPhase = 105;
                }
                break;

            case 105:
                // Turn the character imobile, but keep his looked direction
                player1.ChargeOn = false;
                // These two flags are forced every frame of phase 105 until the cinematic reports
                // idle.
                player1.IsWalking = false;
                if (cinematicPlayer1.IsIdle) {
                    // The shake (0.005 for 1.0) and the alarm fire once, on the first frame
                    // Player1 is idle.
                    Camera.main.GetComponent<CameraEffects>().CameraShake(0.005f, 1.0f);
                    soundManager.PlayDelayedSoundEffect(alarmGate, 0, 1f);

                    cinematicPlayer1.TargetPosition = new Vector2(20f, 0f);

                    // No case handles 205, so Player1 holds still for the 1.5 s before NextPhase;
                    // 206 is the next handled value.
                    Invoke("NextPhase", 1.5f);

                    playPhase = 205;
                }
                break;
            case 206:
                // The walk back to (20, 0) undoes phase 103: drawing order 2 and depth 0 again,
                // then a step down to (20, -0.25).
                if (cinematicPlayer1.WalkToPoint(cinematicPlayer1.TargetPosition, 0.8f, 0.6f, true, true)) {
                    player1.CharRenderer.sortingOrder = 2;
                    SpriteRenderer[] childSpriteRenderers = player1.GetComponentsInChildren<SpriteRenderer>();
                    foreach (SpriteRenderer spriteR in childSpriteRenderers) {
                        spriteR.sortingOrder = 2;
                    }

                    ParticleSystem[] childParticles = player1.GetComponentsInChildren<ParticleSystem>();
                    foreach (ParticleSystem particle in childParticles) {
                        particle.GetComponent<Renderer>().sortingOrder = 2;
                    }

                    cinematicPlayer1.ForcedProfondeur = 0f;

                    cinematicPlayer1.TargetPosition = new Vector2(20f, -0.25f);
                    // Case 206 continues to 107, back in the 101 to 109 range.
                    playPhase = 107;
                }
                break;
            case 107:
                if (cinematicPlayer1.WalkToPoint(cinematicPlayer1.TargetPosition, 0.8f, 0.6f, true, true)) {
                    // Open the door to the next room
                    GameObject.Find("wallMid").GetComponent<BoxCollider2D>().enabled = false;
                    // With both wallMid colliders disabled, the players can pass into the next
                    // room; the right limit opens to 25.5 and control returns.
                    GameObject.Find("wallMidTrigger").GetComponent<BoxCollider2D>().enabled = false;

                    GoImgBlink();
                    LimitCameraRight = 25.5f;

                    SwapToPlayMode();

                    playPhase = 108;
                }

                break;
            case 108:
                if ((LimitCameraLeft + Time.deltaTime) >= 25.5f) {
                    // Five enemies spawn with two players, three with one.
                    InstantiateEnemy(enemiesModel.guardians1star[4], -0.75f, true, 2, true, true);
                    InstantiateEnemy(enemiesModel.prisonniers1star[2], 0, true, 2, true, true);
                    InstantiateEnemy(enemiesModel.prisonniers1star[3], -1.25f, true, 2, true, true);

                    if (nbJoueursActifs == 2) {
                        InstantiateEnemy(enemiesModel.guardians1star[4], -0.2f, true, 2, true, true);
                        InstantiateEnemy(enemiesModel.prisonniers1star[1], -0.35f, true, 2, true, true);
                    }

                    playPhase = 109;
                }
                break;
            case 109:
                if (linker.RemainingEnemies() == 0) {
                    GoImgBlink();
                    // The right limit is 29.95, while phase 11 fires at 29.9, just before the
                    // camera reaches it.
                    LimitCameraRight = 29.95f;
                    playPhase = 11;
                }
                break;
            case 11:
                if ((LimitCameraLeft + Time.deltaTime) >= 29.9f) {
                    InstantiateEnemy(enemiesModel.guardians1star[5], -0.75f, false, 2, true, true);
                    InstantiateEnemy(enemiesModel.prisonniers1star[5], -1.25f, false, 2, true, true);

                    if (nbJoueursActifs == 2) {
                        InstantiateEnemy(enemiesModel.guardians1star[6], 0, false, 2, true, true);
                    }

                    playPhase = 12;
                }
                break;
            case 12:
                // The final wave spawns only after everything from phase 11 is gone.
                if (linker.RemainingEnemies() <= 0) {
                    InstantiateEnemy(enemiesModel.guardians1star[2], -0.75f, false, 2, true, true);
                    InstantiateEnemy(enemiesModel.prisonniers1star[1], -1.25f, false, 2, true, true);

                    if (nbJoueursActifs == 2) {
                        InstantiateEnemy(enemiesModel.guardians1star[1], 0, false, 2, true, true);
                    }

                    playPhase = 13;
                }

                break;
            case 13:
                if (DoesPlayPhaseEnd()) {
                    SwapToCinematicMode();

                    // In the closing scene the players walk to x 31.5 and 30.5, then both to x 33,
                    // all at y -0.7.
                    cinematicPlayer1.TargetPosition = new Vector2(31.5f, -0.7f);

                    // Pour "fermer" la porte arrière
                    GameObject wall = GameObject.Find("frontRightWall_1_3");
                    // Only the z of the wall's local position changes, to -2; x and y are kept.
                    wall.transform.localPosition = new Vector3(wall.transform.localPosition.x, wall.transform.localPosition.y, -2);

                    if (nbJoueursActifs == 2) {
                        cinematicPlayer2.TargetPosition = new Vector2(30.5f, -0.7f);
                    }

                    playPhase = 14;
                }
                break;
            case 14:
                if (PlayersWalkToPoints(0.8f, 0.8f, false)) {
                    cinematicPlayer1.TargetPosition = new Vector2(33f, -0.7f);

                    if (nbJoueursActifs == 2) {
                        cinematicPlayer2.TargetPosition = new Vector2(33f, -0.7f);
                    }

                    playPhase = 15;
                }
                break;
            case 15:
                if (PlayersWalkToPoints(0.8f, 0.8f, false)) {
                    // Instantiate the boss coming from the elevator
                    boss1Cinematic = Instantiate(boss1, new Vector3(27.9f, 0f, 1f), new Quaternion()).GetComponentInChildren<EnemyCinematic>();
                    boss1Cinematic.GetComponent<Boss1StateMachine>().enabled = false;
                    boss1Cinematic.enabled = true;
                    boss1Cinematic.WrapperCollider.enabled = false;
                    boss1Cinematic.FullGroundTrigger.enabled = false;
                    boss1Cinematic.ForcedProfondeur = 1f;

                    boss1Cinematic.TargetPosition = new Vector2(30.4f, 0f);
                    playPhase = 16;
                }
                break;
            case 16:
                if (boss1Cinematic.WalkToPoint(boss1Cinematic.TargetPosition, 0.8f, 0.6f, false, true)) {
                    GameObject elevator = GameObject.Find("ascenseur");
                    // Reparenting the elevator to the boss wrapper makes it follow the boss when
                    // phase 17 moves it up to y 1.5.
                    elevator.transform.parent = boss1Cinematic.Wrapper.transform;

                    boss1Cinematic.TargetPosition = new Vector2(30.4f, 1.5f);
                    playPhase = 17;
                }

                break;
            case 17:
                // This walk uses 0.3 instead of 0.6 and false as its last argument, unlike the
                // approach in phase 16.
                if (boss1Cinematic.WalkToPoint(boss1Cinematic.TargetPosition, 0.8f, 0.3f, false, false)) {
                    // Phase 18 has no case, so the switch idles once the fade coroutine starts.
                    StartCoroutine(GameObject.Find("UI_fade/FadeBG").GetComponent<FadeBG>().StartFadeIn());

                    playPhase = 18;
                }
                break;
        }
    }
}
