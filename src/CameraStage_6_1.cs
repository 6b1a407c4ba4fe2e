/*
 * Scripts the opening cutscene and the enemy waves of one scrolling stage as a frame-driven state
 * machine on the inherited playPhase counter. Start puts the players in cinematic mode with walk
 * targets, makes their fullGroundTrigger colliders solid on layer 12 and hides the crate wrappers.
 * Update then moves forward one phase at a time. Most combat phases come in pairs: an odd phase
 * waits for the left camera limit to reach the right limit set earlier and spawns a wave placed
 * relative to the camera's height, and the next even phase waits until the linker reports no
 * enemies, blinks the go image and pushes the right limit further. The last phases return to
 * cinematic mode, walk the players off and start a screen fade.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class CameraStage_6_1 : CameraMoves
{
    /// <summary>
    /// Prefab instantiated in phase 1. Its child EndStartAnim is kept in endStartAnim so the paused
    /// branch of Update can remove the animation object once it has ended.
    /// </summary>
    public GameObject AnimatedStart;

    /// <summary>
    /// Crate wrappers found by name in Start and deactivated. caisse2 is looked up only when two
    /// players are active, so it stays null in a one-player game.
    /// </summary>
    GameObject caisse1;
    GameObject caisse2;

    /// <summary>
    /// Assigned in phase 1 and set to null on each frame of phase 0. While the game is paused,
    /// Update destroys this component's parent object once animEnded is true.
    /// </summary>
    EndStartAnim endStartAnim;

    public override void Start()
    {
        base.Start();
        SwapToCinematicMode();

        // Each active player's fullGroundTrigger child is found by its wrapper name plus a path.
        // It is changed from a trigger into a solid collider and moved to layer 12 for this stage.
        BoxCollider2D playerTrigger1 = GameObject.Find(player1.Wrapper.name + "/fullGroundTrigger").GetComponent<BoxCollider2D>();
        playerTrigger1.isTrigger = false;
        GameObject.Find(player1.Wrapper.name + "/fullGroundTrigger").layer = 12;
        // Walk target for player 1 in the opening cinematic. Phase 0 waits on PlayersWalkToPoints
        // until the players arrive.
        cinematicPlayer1.TargetPosition = new Vector2(-0.5f, -0.5f);

        // The second player is set up only in two-player games. With one player, player2 and
        // cinematicPlayer2 are not touched.
        if (nbJoueursActifs == 2)
        {
            GameObject.Find(player2.Wrapper.name + "/fullGroundTrigger").layer = 12;
            BoxCollider2D playerTrigger2 = GameObject.Find(player2.Wrapper.name + "/fullGroundTrigger").GetComponent<BoxCollider2D>();
            playerTrigger2.isTrigger = false;
            cinematicPlayer2.TargetPosition = new Vector2(-1.5f, -1f);
        }

        // The crates are found while they are still active, because GameObject.Find does not
        // return inactive objects, and are hidden right after.
        caisse1 = GameObject.Find("caisse_wrapper");
        caisse1.SetActive(false);

        if(nbJoueursActifs == 2)
        {
            caisse2 = GameObject.Find("caisse2_wrapper");
            caisse2.SetActive(false);
        }
    }

    public override void Update()
    {
        base.Update();

        // No phase advances while the game is paused. This paused branch is the only place the
        // start animation is removed: its parent object is destroyed once animEnded is set.
        if (EnemiesToPlayersLinker.GamePaused)
        {
            if(endStartAnim != null && endStartAnim.animEnded)
            {
                Destroy(endStartAnim.transform.parent.gameObject);
            }

            return;
        }

        // playPhase values that have no case, such as 2 and 24, leave Update idle. 301 and 191 are
        // extra sub-phases placed between the whole-number steps.
        switch (playPhase) 
        {
            case 0:
                endStartAnim = null;

                // Once the players reach their cinematic targets, any enemies still held by the
                // linker are cleared before the stage begins.
                if (PlayersWalkToPoints(0.8f, 0.8f))
                {
                    playPhase = 1;
                    linker.ClearAllEnemies();
                }
                break;
            case 1:
                // Spawns the start animation and parks on phase 2, which has no case. NextPhase is
                // invoked 2.5 seconds later, and case 3 is the next value this switch handles.
                endStartAnim = Instantiate(AnimatedStart).GetComponentInChildren<EndStartAnim>();
                playPhase = 2;

                // The camera's scroll range is bounded to 0 to 3 for the first fight area.
                LimitCameraRight = 3f;
                LimitCameraLeft = 0f;
                
                Invoke("NextPhase", 2.5f);
                break;
                
            case 3:
                // Waits until player1's component has been disabled, then switches to play mode.
                // Until that happens, this phase repeats every frame.
                if (!player1.enabled)
                {
                    SwapToPlayMode();

                    // Using 301 instead of 4 keeps the first wave trigger separate from the kill
                    // check that phase 4 performs.
                    playPhase = 301;
                    
                }
                break;
            case 301:
                // Phase de combat
                if(LimitCameraLeft + Time.deltaTime > 3f)
                {
                    // The wave fires once the left camera limit comes within one frame's deltaTime
                    // of 3. For example, LimitCameraLeft 2.99 plus deltaTime 0.016 gives 3.006, so
                    // it spawns. Each y is an offset from the camera's current y, so spawn heights
                    // follow the camera.
                    InstantiateEnemy(enemiesModel.guardians3star[4], -0.5f + Camera.main.transform.position.y, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.guardians2star[6], -1f + Camera.main.transform.position.y, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.prisonniers2star[6], -1.2f + Camera.main.transform.position.y, true, 0, true, true);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.guardians3star[0], -0.8f + Camera.main.transform.position.y, true, 0, true, true);
                    }

                    // Moving to the next phase in the same frame keeps this wave from being
                    // spawned again on later frames.
                    playPhase = 4;
                }

                

                break;
            case 4:
                // Even phases gate progress on the linker reporting zero remaining enemies. The go
                // image then blinks and the right limit moves to 6, opening the next area.
                if (linker.RemainingEnemies() == 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 6f;

                    playPhase = 5;
                }
                break;
            case 5:
                // Same trigger as phase 301 but with a threshold of 6, matching the right limit
                // that phase 4 just set.
                if (LimitCameraLeft + Time.deltaTime > 6f)
                {
                    InstantiateEnemy(enemiesModel.guardians3star[4], -0.5f + Camera.main.transform.position.y, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.guardians3star[6], -1f + Camera.main.transform.position.y, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.prisonniers3star[6], -1.2f + Camera.main.transform.position.y, true, 0, true, true);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.guardians3star[0], -0.8f + Camera.main.transform.position.y, true, 0, true, true);
                    }

                    playPhase = 6;
                }

                break;
            case 6:
                if (linker.RemainingEnemies() == 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 9f;
                    playPhase = 7;
                }
                break;
            case 7:
                if (LimitCameraLeft + Time.deltaTime > 9f)
                {
                    // Each later odd phase triggers on the right limit set by the preceding even
                    // phase: 9, 13, 15, 18, 20, 24, 26 and 30.5 in turn.
                    InstantiateEnemy(enemiesModel.guardians3star[4], -0.5f + Camera.main.transform.position.y, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.brigand3star[0], -1f + Camera.main.transform.position.y, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.prisonniers3star[6], -1.2f + Camera.main.transform.position.y, true, 0, true, true);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.guardians3star[0], -0.8f + Camera.main.transform.position.y, true, 0, true, true);
                    }

                    playPhase = 8;
                }

                break;
            case 8:
                if (linker.RemainingEnemies() == 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 13f;
                    playPhase = 9;
                }
                break;
            case 9:
                if (LimitCameraLeft + Time.deltaTime > 13f)
                {
                    InstantiateEnemy(enemiesModel.guardians3star[4], -0.5f + Camera.main.transform.position.y, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.brigand3star[0], -1f + Camera.main.transform.position.y, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.cuisiniers3star[0], -1.2f + Camera.main.transform.position.y, true, 0, true, true);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.cuisiniers2star[0], -0.8f + Camera.main.transform.position.y, true, 0, true, true);
                    }

                    playPhase = 10;
                }

                break;
            case 10:
                if (linker.RemainingEnemies() == 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 15f;
                    playPhase = 11;
                }
                break;
            case 11:
                if (LimitCameraLeft + Time.deltaTime > 15f)
                {
                    // From this wave on, some enemies pass false as the third argument. Two-player
                    // games add two extra enemies here instead of one.
                    InstantiateEnemy(enemiesModel.guardians4star[4], -0.5f + Camera.main.transform.position.y, false, 0, true, true);
                    InstantiateEnemy(enemiesModel.brigand3star[0], -1f + Camera.main.transform.position.y, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.prisonniers3star[7], -1.2f + Camera.main.transform.position.y, false, 0, true, true);
                    InstantiateEnemy(enemiesModel.prisonniers3star[6], -0.8f + Camera.main.transform.position.y, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.brigand3star[0], -1.5f + Camera.main.transform.position.y, true, 0, true, true);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.cuisiniers2star[0], -0.85f + Camera.main.transform.position.y, true, 0, true, true);
                        InstantiateEnemy(enemiesModel.prisonniers3star[8], -1.1f + Camera.main.transform.position.y, true, 0, true, true);
                    }

                    playPhase = 12;
                }
                break;
            case 12:
                if (linker.RemainingEnemies() == 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 18f;
                    playPhase = 13;
                }
                break;
            case 13:
                if (LimitCameraLeft + Time.deltaTime > 18f)
                {
                    InstantiateEnemy(enemiesModel.cuisiniers1star[0], -0.5f + Camera.main.transform.position.y, false, 0, true, true);
                    InstantiateEnemy(enemiesModel.prisonniers4star[1], -1f + Camera.main.transform.position.y, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.prisonniers3star[7], -1.2f + Camera.main.transform.position.y, false, 0, true, true);
                    InstantiateEnemy(enemiesModel.prisonniers3star[6], -0.8f + Camera.main.transform.position.y, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.brigand3star[0], -1.5f + Camera.main.transform.position.y, true, 0, true, true);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.cuisiniers2star[0], -0.85f + Camera.main.transform.position.y, true, 0, true, true);
                        InstantiateEnemy(enemiesModel.prisonniers3star[8], -1.1f + Camera.main.transform.position.y, true, 0, true, true);
                    }

                    playPhase = 14;
                }
                break;
            case 14:
                if (linker.RemainingEnemies() == 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 20f;
                    playPhase = 15;
                }
                break;
            case 15:
                if (LimitCameraLeft + Time.deltaTime > 20f)
                {
                    InstantiateEnemy(enemiesModel.cuisiniers1star[0], -0.5f + Camera.main.transform.position.y, false, 0, true, true);
                    InstantiateEnemy(enemiesModel.prisonniers4star[1], -1f + Camera.main.transform.position.y, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.prisonniers3star[7], -1.2f + Camera.main.transform.position.y, false, 0, true, true);
                    InstantiateEnemy(enemiesModel.brigand3star[0], -0.8f + Camera.main.transform.position.y, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.brigand3star[0], -1.5f + Camera.main.transform.position.y, true, 0, true, true);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.cuisiniers2star[0], -0.85f + Camera.main.transform.position.y, true, 0, true, true);
                        InstantiateEnemy(enemiesModel.prisonniers4star[8], -1.1f + Camera.main.transform.position.y, true, 0, true, true);
                    }

                    playPhase = 16;
                }
                break;
            case 16:
                if (linker.RemainingEnemies() == 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 24f;
                    playPhase = 17;
                }
                break;
            case 17:
                if (LimitCameraLeft + Time.deltaTime > 24f)
                {
                    InstantiateEnemy(enemiesModel.guardians3star[1], -1f + Camera.main.transform.position.y, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.guardians4star[7], -1.2f + Camera.main.transform.position.y, false, 0, true, true);
                    InstantiateEnemy(enemiesModel.guardians4star[0], -0.8f + Camera.main.transform.position.y, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.brigand3star[0], -1.5f + Camera.main.transform.position.y, true, 0, true, true);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.cuisiniers2star[0], -0.85f + Camera.main.transform.position.y, true, 0, true, true);
                        InstantiateEnemy(enemiesModel.prisonniers4star[8], -1.1f + Camera.main.transform.position.y, true, 0, true, true);
                    }

                    playPhase = 18;
                }
                break;
            case 18:
                if (linker.RemainingEnemies() == 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 26f;
                    playPhase = 19;
                }
                break;
            case 19:
                if (LimitCameraLeft + Time.deltaTime > 26f)
                {
                    InstantiateEnemy(enemiesModel.guardians3star[1], -1f + Camera.main.transform.position.y, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.cuisiniers2star[0], -1.2f + Camera.main.transform.position.y, false, 0, true, true);
                    InstantiateEnemy(enemiesModel.guardians3star[0], -0.8f + Camera.main.transform.position.y, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.brigand3star[0], -1.5f + Camera.main.transform.position.y, true, 0, true, true);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.cuisiniers2star[0], -0.85f + Camera.main.transform.position.y, true, 0, true, true);
                        InstantiateEnemy(enemiesModel.prisonniers3star[8], -1.1f + Camera.main.transform.position.y, true, 0, true, true);
                    }

                    // Goes to 191 instead of 20, so a reinforcement group joins this fight before
                    // it is cleared.
                    playPhase = 191;
                }
                break;
            case 191:
                // Uses <= 1 rather than == 0, so the reinforcements can arrive while one enemy of
                // the previous wave is still standing. The check also passes when none are left.
                if(linker.RemainingEnemies() <= 1)
                {
                    InstantiateEnemy(enemiesModel.guardians3star[1], -1f + Camera.main.transform.position.y, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.brigand3star[0], -1.5f + Camera.main.transform.position.y, true, 0, true, true);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.prisonniers3star[8], -1.1f + Camera.main.transform.position.y, true, 0, true, true);
                    }

                    playPhase = 20;
                }
                break;
            case 20:
                // Once the linker reports no enemies left, the right limit opens to 30.5 for the
                // final wave.
                if (linker.RemainingEnemies() == 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 30.5f;
                    playPhase = 21;
                }
                break;
            case 21:
                if (LimitCameraLeft + Time.deltaTime > 30.5f)
                {
                    // cuisinierWithWeapon2star is passed as a single prefab rather than an indexed
                    // array entry.
                    InstantiateEnemy(enemiesModel.cuisinierWithWeapon2star, -1f + Camera.main.transform.position.y, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.cuisiniers2star[0], -1.2f + Camera.main.transform.position.y, false, 0, true, true);
                    InstantiateEnemy(enemiesModel.cuisiniers2star[1], -0.8f + Camera.main.transform.position.y, true, 0, true, true);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.cuisiniers2star[0], -0.85f + Camera.main.transform.position.y, true, 0, true, true);
                    }

                    playPhase = 22;
                }
                break;
            case 22:
                // The end of the final wave is decided by DoesPlayPhaseEnd rather than by a
                // remaining-enemies check. The players are then put back in cinematic mode with
                // exit targets at x 34.
                if (DoesPlayPhaseEnd())
                {
                    SwapToCinematicMode();
                    cinematicPlayer1.TargetPosition = new Vector2(34f, 2.5f);
                    if (nbJoueursActifs == 2)
                    {
                        cinematicPlayer2.TargetPosition = new Vector2(34f, 1.5f);
                    }

                    playPhase = 23;
                }
                break;
            case 23:
                // This call passes false as a third argument, unlike phase 0. Once it returns
                // true, the FadeBG fade-in coroutine starts on the UI_fade object and the phase
                // moves to 24, which no case handles, so Update stops acting.
                if (PlayersWalkToPoints(0.8f, 0.8f, false))
                {
                    StartCoroutine(GameObject.Find("UI_fade/FadeBG").GetComponent<FadeBG>().StartFadeIn());

                    playPhase = 24;
                }
                break;
        }
    }
}
