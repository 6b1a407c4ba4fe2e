/*
 * Animator state behaviour that spawns three guardian enemies as children of the animated object
 * when its state is entered. It holds them in cinematic poses and releases them once that object's
 * local position reaches (-0.8, 1.5, 0). Released guardians are reparented to the moving ground
 * and jump. When JumpPhase reaches 2 they switch from EnemyCinematic to their EnemyStateMachine,
 * and once idle they are registered with the linker. Game pause or fury freezes the animator and
 * all three guardians. Exit clears the references and disables the collider.
 */
using UnityEngine;

public class ChoperSpwanEnemies : StateMachineBehaviour {

    /// <summary>
    /// Looked up on each state entry; supplies the enemy prefabs, the pop counter, the moving
    /// ground and the linker.
    /// </summary>
    private CameraStage_3_2 cameraMoves;
    private EnemyStateMachine gardien1;
    private EnemyStateMachine gardien2;
    private EnemyStateMachine gardien3;
    /// <summary>
    /// Captured right after placement and reapplied every frame until release, so the guardians
    /// stay fixed on the animated object.
    /// </summary>
    private Vector3 gardien1DefaultLocalPos;
    private Vector3 gardien2DefaultLocalPos;
    private Vector3 gardien3DefaultLocalPos;
    /// <summary>
    /// False from entry until the release point is reached; after that phase 2 runs every frame.
    /// </summary>
    private bool spawned;
    private BoxCollider2D choperBoxCollider;
    /// <summary>
    /// Set while frozen, so the first unpaused frame calls PauseEnd on each guardian once.
    /// </summary>
    private bool pause;

    // OnStateEnter is called before OnStateEnter is called on any state inside this state machine
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        cameraMoves = Camera.main.GetComponent<CameraStage_3_2>();
        // All three come from index 7 of guardians1star and are parented to the animator's
        // transform, so they move with it.
        gardien1 = GameObject.Instantiate(cameraMoves.enemiesModel.guardians1star[7], animator.transform).GetComponentInChildren<EnemyStateMachine>();
        gardien1.Wrapper.transform.localPosition = new Vector3(-0.39f, -0.68f, 0);
        // Fury cannot hurt them while they ride in; updateGardienPhase2 turns this back on when
        // they go live.
        gardien1.canBeDamagedByFury = false;
        gardien1DefaultLocalPos = gardien1.Wrapper.transform.localPosition;
        initGardien(gardien1);

        gardien2 = GameObject.Instantiate(cameraMoves.enemiesModel.guardians1star[7], animator.transform).GetComponentInChildren<EnemyStateMachine>();
        gardien2.Wrapper.transform.localPosition = new Vector3(0.13f, -0.68f, 0);
        gardien2DefaultLocalPos = gardien2.Wrapper.transform.localPosition;
        gardien2.canBeDamagedByFury = false;
        initGardien(gardien2);

        gardien3 = GameObject.Instantiate(cameraMoves.enemiesModel.guardians1star[7], animator.transform).GetComponentInChildren<EnemyStateMachine>();
        gardien3.Wrapper.transform.localPosition = new Vector3(0.63f, -0.68f, 0);
        gardien3DefaultLocalPos = gardien3.Wrapper.transform.localPosition;
        gardien3.canBeDamagedByFury = false;
        initGardien(gardien3);

        animator.SetBool("spawn", false);
        spawned = false;
        
        choperBoxCollider = animator.GetComponent<BoxCollider2D>();
        choperBoxCollider.enabled = true;
    }

    private void initGardien(EnemyStateMachine enemy)
    {
        // Incrementing before naming gives unique names; e.g. with nbEnemiesPop at 4 the guardians
        // become enemy5_wrapper, enemy6_wrapper and enemy7_wrapper.
        cameraMoves.nbEnemiesPop++;
        enemy.Wrapper.name = "enemy" + cameraMoves.nbEnemiesPop + "_wrapper";

        EnemyCinematic enemyCinematic = enemy.GetComponent<EnemyCinematic>();
        // The state machine is disabled so that only EnemyCinematic drives the guardian until
        // phase 2 hands control back.
        enemy.enabled = false;
        enemyCinematic.enabled = true;

        enemyCinematic.ForcedProfondeur = -0.101f;
        enemyCinematic.ShadowRenderer.enabled = false;
        enemyCinematic.ForceReadyToJumpSprite();
        enemyCinematic.transform.localPosition = new Vector3(0, 0.2f, 0);
        if (enemy.WeaponCarried != 0)
        {
            enemy.WeaponLife = 0;
        }
    }

    // OnStateUpdate is called before OnStateUpdate is called on any state inside this state machine
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(EnemiesToPlayersLinker.GamePaused || (PlayableChar.FuryLaunched != null))
        {
            // Freezes the animator and each guardian, and skips the rest of the update while
            // paused.
            animator.enabled = false;
            gardien1.Pause();
            gardien2.Pause();
            gardien3.Pause();
            pause = true;
            return;
        }
        // The animator is not re-enabled on this first unpaused frame, only in a later frame where
        // gardien1 reports IsPaused.
        if (pause)
        {
            gardien1.PauseEnd(true, 1);
            gardien2.PauseEnd(true, 1);
            gardien3.PauseEnd(true, 1);
            pause = false;
        }
        else if(gardien1.IsPaused)
        {
            animator.enabled = true;
        }
        Debug.Log(gardien1.IsPaused);

        if (!spawned)
        {
            gardien1.Wrapper.transform.localPosition = gardien1DefaultLocalPos;
            gardien2.Wrapper.transform.localPosition = gardien2DefaultLocalPos;
            gardien3.Wrapper.transform.localPosition = gardien3DefaultLocalPos;
        }

        // Unity's Vector3 equality allows only a tiny tolerance, so the animation must put the
        // transform on this exact point for release to happen.
        if ((!spawned)&&(animator.transform.localPosition == new Vector3(-0.8f, 1.5f, 0)))
        {
            updateGardienPhase1(gardien1);
            updateGardienPhase1(gardien2);
            updateGardienPhase1(gardien3);
            spawned = true;
        }
        else if(spawned)
        {
            updateGardienPhase2(gardien1);
            updateGardienPhase2(gardien2);
            updateGardienPhase2(gardien3);
        }
    }

    private void updateGardienPhase1(EnemyStateMachine enemy)
    {
        EnemyCinematic enemyCinematic = enemy.GetComponent<EnemyCinematic>();
        // Reparenting to the moving ground detaches the guardian from the animated object.
        enemy.Wrapper.transform.parent = cameraMoves.movingGround.transform;
        enemy.JumpPhase = 1;
        enemyCinematic.RemoveForceSprite();
        // Depth is -0.101 while riding, -0.9 during the jump and 0 once idle.
        enemyCinematic.ForcedProfondeur = -0.9f;
        enemyCinematic.GetComponentInChildren<Weapon>().GetComponent<SpriteRenderer>().enabled = false;
    }

    private void updateGardienPhase2(EnemyStateMachine enemy)
    {
        EnemyCinematic enemyCinematic = enemy.GetComponent<EnemyCinematic>();
        // The !enemy.enabled check makes this hand-over run once, because enabled stays true
        // afterwards.
        if (enemy.JumpPhase == 2 && !enemy.enabled)
        {
            // The guardian becomes an active enemy here, 1.5 higher and with Life reset to 35.
            enemy.Hauteur = enemy.Hauteur + 1.5f;
            enemyCinematic.ShadowRenderer.enabled = true;
            enemy.enabled = true;
            enemy.canBeDamagedByFury = true;
            enemy.Life = 35;
            enemyCinematic.enabled = false;
            enemyCinematic.GetComponentInChildren<Weapon>().GetComponent<SpriteRenderer>().enabled = false;
        }
        else
        {
            // This runs on every idle frame, so each such frame calls RemoveEnemy then AddEnemy on
            // the linker.
            if(enemy.enabled && enemy.IsIdle)
            {
                enemyCinematic.ForcedProfondeur = 0;
                enemyCinematic.GetComponentInChildren<Weapon>().GetComponent<SpriteRenderer>().enabled = true;
                cameraMoves.linker.RemoveEnemy(enemy);
                cameraMoves.linker.AddEnemy(enemy);
            }
        }
    }

    // OnStateExit is called before OnStateExit is called on any state inside this state machine
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Only the references are cleared; the guardians themselves are not destroyed here.
        gardien1 = null;
        gardien2 = null;
        gardien3 = null;
        choperBoxCollider.enabled = false;
    }
}
