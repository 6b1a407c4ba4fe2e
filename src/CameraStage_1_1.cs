/*
 * Runs the opening stage as a per-frame script driven by the inherited playPhase counter. Awake
 * finds or spawns the cast: both players, a third seated character and two scripted enemies. Start
 * switches most of them into cinematic control with collisions and triggers turned off. Update
 * first checks for the start banner's pause, then steps through phases: the enemies arrive and
 * land, four timed enemy waves follow, and the players walk off to the right, jump and walk to a
 * final point. A screen fade ends the sequence. Awake must run before Start and Update, which rely
 * on the references it stores.
 */
using Lib;
using UnityEngine;

public class CameraStage_1_1 : CameraMoves
{
    /// <summary>
    /// Prefab spawned once play begins; it must hold an EndStartAnim in its children, whose
    /// animEnded flag ends the pause.
    /// </summary>
    public GameObject AnimatedStart;

    /// <summary>
    /// The two scripted enemies each carry a state machine for normal play and an EnemyCinematic
    /// for scripted moves; the script enables only one of the pair at a time.
    /// </summary>
    private EnemyStateMachine enemy1;
    private EnemyStateMachine enemy2;
    private EnemyCinematic enemy1cinematic;
    private EnemyCinematic enemy2cinematic;
    /// <summary>
    /// perso3 is never player-controlled here; it stays seated as scenery for the whole stage.
    /// </summary>
    private PlayableChar perso1;
    private PlayableChar perso2;
    private PlayableChar perso3;
    private CinematicChar perso1cinematic;
    private CinematicChar perso2cinematic;

    /// <summary>
    /// Stays null until phase 201, so the pause branch in Update does nothing before then.
    /// </summary>
    private EndStartAnim endStartAnim;
    /// <summary>
    /// Walk speeds for phase 10, computed once at the end of phase 9 so they stay fixed while phase
    /// 10 runs.
    /// </summary>
    private float persoSpeedX;
    private float persoSpeedY;

    /// <summary>
    /// Builds the cast. The scene must already contain player1_wrapper, enemy_wrapper and
    /// enemy2_wrapper, each with an animator child; otherwise Find returns null and the
    /// GetComponent calls throw.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        enemyNumber = 0;

        // Player 1 is looked up in the scene rather than spawned.
        perso1 = GameObject.Find("player1_wrapper/animator").GetComponent<PlayableChar>();
        perso1cinematic = perso1.GetComponent<CinematicChar>();

        // With fewer than two active players, a second character is still spawned for the
        // cutscene. Its model is the one player 1 did not pick, and P2_model is rewritten in the
        // save data so the table below sees a consistent pair.
        if(nbJoueursActifs != 2)
        {
            GameObject persoModel;

            if(globalDataManager.currentSaveData.P1_model == 1)
            {
                persoModel = vikingObj;
                globalDataManager.currentSaveData.P2_model = 2;
            }
            else
            {
                persoModel = sauvageonneObj;
                globalDataManager.currentSaveData.P2_model = 1;
            }

            // Both branches name the object player2_wrapper because the lookup just below finds it
            // by that path. The only difference is whether it is parented under playersParent.
            if(playersParent == null)
            {
                GameObject go = (GameObject)Instantiate(persoModel, new Vector3(player2pos.x, player2pos.y, player2pos.y), new Quaternion());
                go.name = "player2_wrapper";
            }
            else
            {
                GameObject go = (GameObject) Instantiate(persoModel, new Vector3(player2pos.x, player2pos.y, player2pos.y), new Quaternion(), playersParent);
                go.name = "player2_wrapper";
            }
        }

        // Runs in both modes: in two-player mode player2_wrapper must already be in the scene.
        perso2 = GameObject.Find("player2_wrapper/animator").GetComponent<PlayableChar>();
        perso2cinematic = perso2.GetComponent<CinematicChar>();

        // Chooses the seated character's model from the two player models, so that, as the
        // branches show, it differs from both. Pairs not listed keep perso3Obj. In one-player mode
        // P2_model has just been set to 1 or 2, so the P2_model == 3 branches can only be reached
        // with two players.
        GameObject persoStaticModel = this.perso3Obj;
        // selection du bon modèle de perso
        if(globalDataManager.currentSaveData.P1_model == 1)
        {
            if(globalDataManager.currentSaveData.P2_model == 2)
            {
                persoStaticModel = perso3Obj;
            }
            else if(globalDataManager.currentSaveData.P2_model == 3)
            {
                persoStaticModel = vikingObj;
            }
        }
        else if(globalDataManager.currentSaveData.P1_model == 2)
        {
            if(globalDataManager.currentSaveData.P2_model == 1)
            {
                persoStaticModel = perso3Obj;
            }
            else if(globalDataManager.currentSaveData.P2_model == 3)
            {
                persoStaticModel = sauvageonneObj;
            }
        }
        else if(globalDataManager.currentSaveData.P1_model == 3)
        {
            if(globalDataManager.currentSaveData.P2_model == 2)
            {
                persoStaticModel = sauvageonneObj;
            }
            else if(globalDataManager.currentSaveData.P2_model == 1)
            {
                persoStaticModel = vikingObj;
            }
        }

        // Spawned at depth -1.0, then moved to depth 0.9 in Start through WrapperPosition.
        GameObject perso3GameObject = (GameObject) Instantiate(persoStaticModel, new Vector3(0.6f, 0.05f, -1.0f), new Quaternion(), playersParent);
        perso3 = perso3GameObject.GetComponentInChildren<PlayableChar>();
        perso3GameObject.name = "player3_wrapper";

        enemy1 = GameObject.Find("enemy_wrapper/animator").GetComponent<EnemyStateMachine>();
        enemy1cinematic = enemy1.GetComponent<EnemyCinematic>();
        enemy2 = GameObject.Find("enemy2_wrapper/animator").GetComponent<EnemyStateMachine>();
        enemy2cinematic = enemy2.GetComponent<EnemyCinematic>();

        // Enemies start under cinematic control so the state machine's AI does not act during the
        // entrance.
        enemy1.enabled = false;
        enemy1cinematic.enabled = true;

        enemy2.enabled = false;
        enemy2cinematic.enabled = true;

        // Turns perso3 into a prop: its player logic is off and its box collider cannot block
        // anyone.
        perso3.enabled = false;
        perso3.GetComponent<CinematicChar>().enabled = true;
        perso3.GetComponent<BoxCollider2D>().enabled = false;
    }

    /// <summary>
    /// Runs after every Awake, so it can use the wrapper, collider and rigidbody links the
    /// characters set up in their own Awake.
    /// </summary>
    public override void Start()
    {
        base.Start();

        // Trigger handlers, hurt boxes and solid wrapper colliders are all disabled. As a result,
        // nothing can hit or block the scripted characters until phase 2 turns the enemy handlers
        // back on.
        enemy1.Wrapper.GetComponentInChildren<EnemyTriggerHandler>().enabled = false;
        enemy2.Wrapper.GetComponentInChildren<EnemyTriggerHandler>().enabled = false;

        perso3.HurtBoxTrigger.attachedRigidbody.simulated = false;

        enemy1.WrapperCollider.isTrigger = true;
        enemy2.WrapperCollider.isTrigger = true;

        enemy1.GetComponent<EnemyCinematic>().ForcedProfondeur = 1.5f;
        enemy2.GetComponent<EnemyCinematic>().ForcedProfondeur = 1.5f;

        // Removing the enemies from the linker keeps them out of RemainingEnemies during the
        // entrance. Phase 2 adds them back, and phase 3 counts them.
        linker.RemoveEnemy(enemy1);
        linker.RemoveEnemy(enemy2);

        perso3.GetComponent<CinematicChar>().enabled = true;
        perso3.GetComponent<CinematicChar>().ForcedProfondeur = 1.1f;
        // Sets the "attablee" animator bool and forces depth 1.1 for perso3, the same values given
        // to a seated perso2 in one-player mode.
        perso3.CharAnimator.SetBool("attablee", true);
        perso3.WrapperCollider.enabled = false;
        perso3.HurtBoxTrigger.enabled = false;
        perso3.HurtBoxTrigger.attachedRigidbody.simulated = false;

        perso3.IsControllable = false;

        perso3.Wrapper.GetComponentInChildren<FullGroundTrigger>().GetComponent<BoxCollider2D>().enabled = false;
        perso3.WrapperCollider.attachedRigidbody.simulated = false;

        perso3.WrapperPosition = new Vector3(0.6f, 0.05f, 0.9f);

        playPhase = 0;

        // In two-player mode perso2 stays playable. Otherwise it gets the same seated set-up as
        // perso3, placed at x 0.0 next to perso3 at x 0.6.
        if(nbJoueursActifs == 2)
        {
            perso2.GetComponent<CinematicChar>().enabled = false;
            perso2.enabled = true;
        }
        else
        {
            perso2.enabled = false;
            perso2cinematic.enabled = true;

            perso2cinematic.ForcedProfondeur = 1.1f;
            perso2.CharAnimator.SetBool("attablee", true);
            perso2.WrapperPosition = new Vector3(0.0f, 0.05f, 0.9f);
            // Compounds on the wrapper's current scale, so calling Start twice would enlarge it
            // again.
            perso2.Wrapper.transform.localScale *= 1.09f;
            perso2.IsControllable = false;

            perso2.HurtBoxTrigger.attachedRigidbody.simulated = false;
            perso2.WrapperCollider.enabled = false;
            perso2.HurtBoxTrigger.enabled = false;
            perso2.WrapperCollider.attachedRigidbody.simulated = false;

            perso2.Wrapper.GetComponentInChildren<FullGroundTrigger>().GetComponent<BoxCollider2D>().enabled = false;
         }

        enemy1.PositionRight = true;

        // Screen limits for the cinematic; phase 0 lowers the ratio to 0.6 once the enemies have
        // arrived.
        Config.limitCharScreenRatio = 0.8f;
        Config.allowGoingBack = true;

        this.SwapToCinematicMode();
    }

    /// <summary>
    /// Each case sets playPhase for the next frame, so one step is taken per frame at most. The
    /// order is 0, 1, 2, 201, 3 to 7, 8, 81, 9, 10, 11, 12; after that playPhase is 13, which has
    /// no case.
    /// </summary>
    public override void Update()
    {
        base.Update();

        // While the linker is paused, no phase runs. The only way out here is the start banner:
        // once its animation reports it has ended, its parent object is destroyed and the pause is
        // lifted.
        if(EnemiesToPlayersLinker.GamePaused)
        {
            if(endStartAnim != null && endStartAnim.animEnded)
            {
                Destroy(endStartAnim.transform.parent.gameObject);
                linker.EndPauseAll();
            }
            return;
        }

        switch(playPhase)
        {

            // WalkToPoint returns true when the target is reached. Each enemy keeps its own x and
            // walks to y 0.15 at 0.3 on both axes. It is called every frame until both report
            // arrival.
            case 0:
            // les ennemis arrivent dans le decor

            bool isMovementDoneEnemy1 = enemy1.GetComponent<EnemyCinematic>().WalkToPoint(new Vector2(enemy1.WrapperPosition.x, 0.15f), 0.3f, 0.3f, true, true);
            bool isMovementDoneEnemy2 = enemy2.GetComponent<EnemyCinematic>().WalkToPoint(new Vector2(enemy2.WrapperPosition.x, 0.15f), 0.3f, 0.3f, true, true);

            // Setting JumpPhase to 1 hands the jump to the enemies; phases 1 and 2 only watch for
            // the values the enemies report back.
            if(isMovementDoneEnemy1 && isMovementDoneEnemy2)
            {
                enemy1.JumpPhase = 1;
                enemy2.JumpPhase = 1;
                playPhase = 1;
                Config.limitCharScreenRatio = 0.6f;
            }

            break;

            // Only enemy1's JumpPhase is checked, and both enemies are changed together when it
            // reaches 2. Depth goes from 1.5 to 0, and z is set equal to y, the same z = y
            // convention used when player 2 is spawned.
            case 1:

            // les ennemis descendent du ciel
            if(enemy1.JumpPhase == 2)
            {
                enemy1.Hauteur = 1.0f;
                enemy2.Hauteur = 1.0f;

                enemy1.GetComponent<EnemyCinematic>().ForcedProfondeur = 0.0f;
                enemy2.GetComponent<EnemyCinematic>().ForcedProfondeur = 0.0f;

                enemy1.WrapperPosition = new Vector3(enemy1.WrapperPosition.x, enemy1.WrapperPosition.y, enemy1.WrapperPosition.y);
                enemy2.WrapperPosition = new Vector3(enemy2.WrapperPosition.x, enemy2.WrapperPosition.y, enemy2.WrapperPosition.y);

                enemy1.GetComponent<EnemyCinematic>().enabled = false;
                enemy2.GetComponent<EnemyCinematic>().enabled = false;

                playPhase = 2;
            }

            break;

            case 2:

            // Waits for both enemies to finish their jumps (JumpPhase 0). Then their AI goes back
            // on, they rejoin the linker's list, and their trigger handlers are turned on again.
            if(enemy1.JumpPhase == 0 && enemy2.JumpPhase == 0)
            {
                enemy1.enabled = true;
                enemy2.enabled = true;

                linker.AddEnemy(enemy1);
                linker.AddEnemy(enemy2);

                enemy1.Wrapper.GetComponentInChildren<EnemyTriggerHandler>().enabled = true;
                enemy2.Wrapper.GetComponentInChildren<EnemyTriggerHandler>().enabled = true;

                playPhase = 201;
            }

            break;

            // Runs for one frame only. It gives control back to the players, shows the start
            // banner and pauses the linker, and the pause branch above waits for the banner to
            // finish.
            case 201:
            
            SwapToPlayMode();

            endStartAnim = ((GameObject)Instantiate(AnimatedStart)).GetComponentInChildren<EndStartAnim>();
            linker.PauseAll();

            playPhase = 3;

            break;

            case 3:

            // The first wave spawns once at most one of the two opening enemies is left, so it can
            // overlap with the last one. Each later wave waits for zero. Every wave adds more
            // enemies when two players are active, for example 2 or 3 here.
            if(linker.RemainingEnemies() <= 1)
            {
                this.InstantiateEnemy(enemiesModel.guardians1star[3], -1.25f, true, 0, true, true);
                this.InstantiateEnemy(enemiesModel.guardians1star[0], -1.0f, false, 0, true, true);

                if(nbJoueursActifs == 2)
                {
                    this.InstantiateEnemy(enemiesModel.guardians1star[2], -0.8f, true, 0, true, true);
                }

                playPhase = 4;
            }

            break;

            case 4:

            if(linker.RemainingEnemies() <= 0)
            {
                this.InstantiateEnemy(enemiesModel.guardians1star[0], -0.5f, true, 0, true, true);
                this.InstantiateEnemy(enemiesModel.guardians1star[1], -1.25f, false, 0, true, true);

                if(nbJoueursActifs == 2)
                {
                    this.InstantiateEnemy(enemiesModel.guardians1star[3], -1.25f, true, 0, true, true);
                }

                playPhase = 5;
            }

            break;

            case 5:

            if(linker.RemainingEnemies() <= 0)
            {
                this.InstantiateEnemy(enemiesModel.guardians1star[3], -0.5f, true,  0, true, true);
                this.InstantiateEnemy(enemiesModel.guardians1star[0], -0.8f, false, 0, true, true);
                this.InstantiateEnemy(enemiesModel.guardians1star[6], -1.2f, false, 0, true, true);

                if(nbJoueursActifs == 2)
                {
                    this.InstantiateEnemy(enemiesModel.guardians1star[2], -1f, true, 0, true, true);
                    this.InstantiateEnemy(enemiesModel.guardians1star[1], -0.5f, false, 0, true, true);
                }

                playPhase = 6;
            }

            break;

            // The last wave adds cuisinierMiniBoss1star, once in one-player mode and twice with
            // two players.
            case 6:

            if(linker.RemainingEnemies() <= 0)
            {
                this.InstantiateEnemy(enemiesModel.guardians1star[0], -1.0f, false, 0, true, true);
                this.InstantiateEnemy(enemiesModel.cuisinierMiniBoss1star, -1.0f, true, 0, true, true);
                this.InstantiateEnemy(enemiesModel.guardians1star[2], -0.5f, true, 0, true, true);

                if(nbJoueursActifs == 2)
                {
                    this.InstantiateEnemy(enemiesModel.cuisinierMiniBoss1star, -0.9f, false, 0, true, true);
                    this.InstantiateEnemy(enemiesModel.guardians1star[4], -0.6f, true, 0, true, true);
                }

                playPhase = 7;
            }

            break;

            // Once DoesPlayPhaseEnd reports true, the exit begins. The camera's right limit is set
            // to 3.5, player 1 is switched to cinematic control and stopped, and wallUp and
            // wallDown become triggers so they no longer block the walk.
            case 7:

            if(DoesPlayPhaseEnd())
            {
                LimitCameraRight = 3.5f;

                perso1cinematic.enabled = true;
                perso1.enabled = false;

                perso1.PositionRight = true;
                perso1.VitesseX = 0.0f;
                perso1.VitesseY = 0.0f;
                perso1.IsWalking = false;
                GameObject.Find("wallUp").GetComponent<BoxCollider2D>().isTrigger = true;
                GameObject.Find("wallDown").GetComponent<BoxCollider2D>().isTrigger = true;

                // With one player p2ok starts true, so every perso2 step in the later phases is
                // skipped; the same reset recurs at each phase change.
                p1ok = false;
                p2ok = (nbJoueursActifs == 1);

                // The target is 10 units to the right, far enough that the walk in phase 8 ends on
                // contact with wallRight rather than on arrival.
                perso1cinematic.TargetPosition = new Vector2(perso1.WrapperPosition.x + 10.0f, perso1.WrapperPosition.y);

                if(!p2ok)
                {
                    perso2.PositionRight = true;

                    CinematicChar cinematicChar = perso2.GetComponent<CinematicChar>();

                    cinematicChar.enabled = true;
                    perso2.enabled = false;

                    // The target's y is taken from perso1's position, so both players aim at the
                    // same height.
                    cinematicChar.TargetPosition = new Vector2(perso2.WrapperPosition.x + 10.0f, perso1.WrapperPosition.y);
                    perso2.VitesseX = 0.0f;
                    perso2.VitesseY = 0.0f;
                    perso2.IsWalking = false;
                }

                playPhase = 8;
            }

            break;

            case 8:

            // Pans the camera right at 0.7 units per second until it reaches LimitCameraRight
            // (3.5). For example, at 60 frames per second it moves about 0.0117 per frame.
            if (Camera.main.transform.position.x < LimitCameraRight)
            {
                Camera.main.transform.Translate(new Vector3(0.7f * Time.deltaTime, 0.0f, 0.0f));
            }

            if(!p1ok)
            {
                perso1.PositionRight = true;

                // wallRight is looked up every frame. A player counts as done when its wrapper
                // collider touches it, not when it reaches TargetPosition.
                if(perso1.WrapperCollider.IsTouching(GameObject.Find("wallRight").GetComponent<Collider2D>()))
                {
                    p1ok = true;
                    perso1.IsWalking = false;
                }
                else
                {
                    perso1cinematic.WalkToPoint(perso1.GetComponent<CinematicChar>().TargetPosition, 0.7f, 0.7f, true, true);
                }
            }

            if(!p2ok)
            {
                perso2.PositionRight = true;

                if(perso2.WrapperCollider.IsTouching(GameObject.Find("wallRight").GetComponent<Collider2D>()))
                {
                    p2ok = true;
                    perso2.IsWalking = false;
                }
                else
                {
                    perso2cinematic.WalkToPoint(perso2.GetComponent<CinematicChar>().TargetPosition, 0.7f, 0.7f, true, true);
                }
            }

            if(p1ok && p2ok)
            {
                p1ok = false;
                p2ok = (nbJoueursActifs == 1);

                playPhase = 81;
            }

            break;

            // Runs for one frame and only starts the jumps; phase 9 follows their progress.
            case 81:

            perso1.JumpPhase = 1;

            if(!p2ok)
            {
                perso2.JumpPhase = 1;
            }
                
            playPhase = 9;

            break;

            case 9:

            if(Camera.main.transform.position.x < LimitCameraRight)
            {
                Camera.main.transform.Translate(new Vector3(0.7f * Time.deltaTime, 0.0f, 0.0f));
            }

            if(perso1.JumpPhase != 0)
            {
                // The first frame a player reports JumpPhase 2, 0.4 is added to its height and its
                // depth is forced to 1.1. p1ok and p2ok make sure this happens only once per jump.
                if(perso1.JumpPhase == 2 && !p1ok)
                {
                    p1ok = true;
                    perso1.Hauteur += 0.4f;
                    perso1cinematic.ForcedProfondeur = 1.1f;

                }
                // While still airborne, the player drifts right at 1 unit per second.
                if(perso1.Hauteur > 0.0f)
                {
                    perso1.WrapperTranslate(1.0f * Time.deltaTime, 0.0f, 0.0f);
                }
            }

            if((nbJoueursActifs == 2) && (perso2.JumpPhase != 0))
            {
                if(perso2.JumpPhase == 2 && !p2ok)
                {
                    p2ok = true;
                    perso2.Hauteur += 0.4f;
                    perso2cinematic.ForcedProfondeur = 1.1f;
                }
                if(perso2.Hauteur > 0.0f)
                {
                    perso2.WrapperTranslate(1.0f * Time.deltaTime, 0.0f, 0.0f);
                }
            }
                

            // Leaves only when player 1 has landed (JumpPhase 0, height 0 or below), and, with two
            // players, when player 2 has passed JumpPhase 2 and is back at 0.
            if(perso1.JumpPhase == 0 && perso1.Hauteur <= 0.0f)
            {
                if(p2ok && perso2.JumpPhase == 0)
                {

                    perso1.Wrapper.layer = 12;
                    perso2.Wrapper.layer = 12;

                    perso1cinematic.TargetPosition = new Vector2(5.0f, 0.5f);

                    p1ok = false;
                    p2ok = (nbJoueursActifs == 1);

                    if(!p2ok)
                    {
                        perso2cinematic.TargetPosition = new Vector2(5.0f, 0.5f);
                    }

                    // Lerp with t = 1.0 returns the end value, so the speeds depend only on the
                    // target (5.0, 0.5). This gives persoSpeedX = 0.1 × 5.0 = 0.5 and persoSpeedY
                    // = 1.0 × 0.5 = 0.5.
                    persoSpeedX = 0.1f * Mathf.Lerp(perso1cinematic.WrapperPosition2D.x, perso1cinematic.TargetPosition.x, 1.0f);
                    persoSpeedY = 1.0f * Mathf.Lerp(perso1cinematic.WrapperPosition2D.y, perso1cinematic.TargetPosition.y, 1.0f);

                    playPhase = 10;
                }
            }

            break;

            case 10:

            bool movementDoneP1 = perso1cinematic.WalkToPoint(perso1cinematic.TargetPosition, persoSpeedX, persoSpeedY, true, true);

            // On arrival the target moves to (6.0, 0.5) for phase 11. p1ok stops this player being
            // checked by the if(!p2ok)-style guard only for player 2; player 1's WalkToPoint is
            // still called every frame until both are done.
            if(movementDoneP1)
            {
                perso1cinematic.TargetPosition = new Vector2(6.0f, 0.5f);
                p1ok = true;
            }

            if(!p2ok)
            {
                bool movementDoneP2 = perso2cinematic.WalkToPoint(perso2cinematic.TargetPosition, persoSpeedX, persoSpeedY, true, true);

                if(movementDoneP2)
                {
                    perso2cinematic.TargetPosition = new Vector2(6.0f, 0.5f);
                    p2ok = true;
                }
            }

            if(p1ok && p2ok)
            {
                p1ok = false;
                p2ok = (nbJoueursActifs == 1);

                playPhase = 11;
            }

            break;

            case 11:

            // Final walk to (6.0, 0.5) at 0.7 on both axes; the flags record arrival.
            bool movementDoneP1b = perso1cinematic.WalkToPoint(perso1cinematic.TargetPosition, 0.7f, 0.7f, true, true);

            if(movementDoneP1b)
            {
                p1ok = true;
            }

            if(!p2ok)
            {
                bool movementDoneP2b = perso2cinematic.WalkToPoint(perso2cinematic.TargetPosition, 0.7f, 0.7f, true, true);

                if(movementDoneP2b)
                {
                    p2ok = true;
                }
            }

            if(p1ok && p2ok)
            {
                playPhase = 12;
            }

            break;

            // Starts the screen fade once, then playPhase moves to 13, for which there is no case,
            // so Update does nothing more after base.Update.
            case 12:

            StartCoroutine(GameObject.Find("UI_fade/FadeBG").GetComponent<FadeBG>().StartFadeIn());

            ++playPhase;

            break;


        }
    }
}
