/*
 * Drives this stage as a per-frame state machine: Update reads the inherited playPhase, checks one
 * condition per frame, and on success acts and moves to the next phase. Players walk in under
 * cinematic control, then alternate between waves spawned through InstantiateEnemy and waits on
 * the linker's remaining-enemy count, with the camera's right limit raised between waves and the
 * next wave held until LimitCameraLeft catches up. Eight enemies already in the scene are found
 * and hidden in Start, then revealed one or two at a time: each fades in, walks a short way down
 * with physics off, sometimes plays a descending jump, and is then given back to its state machine
 * and the linker. Phase numbers are not consecutive (15 goes to 151, 18 to 21, 24 to 241, 245 to
 * 25), so the order comes from the assignments, not from the numbers. The stage ends with the
 * players walked off to the right and a UI fade started.
 */
using UnityEngine;

public class CameraStage_4_3 : CameraMoves
{

    /// <summary>
    /// Scene enemies indexed 0 to 7. Index i is the object named "rasta{i}_wrapper/animator", and
    /// rastasCinematic[i] is the EnemyCinematic on that same object, so both arrays must stay the
    /// same length and order.
    /// </summary>
    EnemyStateMachine[] rastas;
    EnemyCinematic[] rastasCinematic;

  

    /// <summary>
    /// base.Start runs first, before any inherited member below is used. After that the players are
    /// put in cinematic mode and the hidden enemies are prepared.
    /// </summary>
    public override void Start()
    {
        base.Start();

        // Cinematic mode comes before the targets are set, and phase 0 walks the players to them.
        // Only x changes: player 1 goes to -1.5 and player 2 to -2, just behind; both keep their
        // current y.
        SwapToCinematicMode();

        cinematicPlayer1.TargetPosition = new Vector2(-1.5f, cinematicPlayer1.WrapperPosition.y);
        if (nbJoueursActifs == 2)
        {
            cinematicPlayer2.TargetPosition = new Vector2(-2f, cinematicPlayer2.WrapperPosition.y);
        }

        // Fixed at 8 to match the names rasta0 to rasta7. GameObject.Find returns only active
        // objects, so each object must be active in the scene at load; a missing one makes
        // GetComponent throw. They are found first and deactivated after, because a later Find
        // could not reach them.
        rastas = new EnemyStateMachine[8];
        rastasCinematic = new EnemyCinematic[8];
        for(int ri = 0; ri < 8; ++ri) {
            rastas[ri] = GameObject.Find("rasta" + ri + "_wrapper/animator").GetComponent<EnemyStateMachine>();
            rastasCinematic[ri] = rastas[ri].GetComponent<EnemyCinematic>();
            // Alpha 0 means every later fade-in starts from invisible. The fade phases only stop
            // once alpha is at least 1.
            rastas[ri].CharRenderer.color = new Color(1f, 1f, 1f, 0f);
            rastas[ri].Wrapper.SetActive(false);
            // Removed from the linker so RemainingEnemies ignores these hidden enemies until
            // AddEnemy brings each one back after its entrance.
            linker.RemoveEnemy(rastas[ri]);
        }

        LimitCameraLeft = 0.1f; 
    }

    /// <summary>
    /// base.Update runs every frame. The pause check then stops every phase from advancing, so no
    /// wait, fade or spawn makes progress while paused.
    /// </summary>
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
                // Fires on the frame both players reach the targets set in Start. The right camera
                // limit opens to 0.5, play mode starts, and the linker is emptied before the first
                // wave spawns in phase 1.
                if (PlayersWalkToPoints(0.8f, 0.8f, false))
                {
                    LimitCameraRight = 0.5f;
                    GoImgBlink();
                    SwapToPlayMode();
                    playPhase = 1;

                    linker.ClearAllEnemies();
                }
            break;
            case 1:
                // Waits until LimitCameraLeft is within one frame's deltaTime of the 0.5 set just
                // before. For example, 0.49 + 0.016 = 0.506 fires. Phases 7, 12, 17 and 24 use the
                // same test against 2.5, 5.5, 10 and 14.8.
                if (LimitCameraLeft + Time.deltaTime >= 0.5f)
                {
                    // First wave: three enemies, or five with two players. The argument meanings
                    // belong to InstantiateEnemy and are passed through unchanged.
                    InstantiateEnemy(enemiesModel.rasta2star[0], -1f, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.prisonniers3star[3], -0.5f, true, 0);
                    InstantiateEnemy(enemiesModel.prisonniers3star[5], -0.6f, true, 0);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.rasta2star[1], -0.5f, false, 0, true, true);
                        InstantiateEnemy(enemiesModel.prisonniers3star[4], -0.6f, false, 0);
                    }
                    playPhase = 2;
                }
            break;
            case 2:
                // Uses <= 1 rather than 0, so rastas 0 and 1 start to appear while one enemy of
                // the first wave is still alive.
                if (linker.RemainingEnemies() <= 1)
                {
       
                    rastas[0].Wrapper.SetActive(true);
                    rastas[1].Wrapper.SetActive(true);
                    playPhase = 3;
                }
            break;
            case 3:
                // Fades both together by 0.05 alpha per frame, so about 20 frames from 0; float
                // rounding can add one. The step is per frame, not per second, so the speed
                // depends on frame rate. The loop runs until both reach 1.
                if (rastas[0].CharRenderer.color.a < 1f || rastas[1].CharRenderer.color.a < 1f)
                {
                    Color c = rastas[0].CharRenderer.color;
                    c.a += 0.05f;
                    rastas[0].CharRenderer.color = c;

                    c = rastas[1].CharRenderer.color;
                    c.a += 0.05f;
                    rastas[1].CharRenderer.color = c;
                }
                else
                {
                    // The cinematic controller takes over with rigidbody simulation off, so
                    // physics does not fight the scripted walk. The target is the current position
                    // moved 0.1 down in y, a short step into the play area.
                    rastasCinematic[0].enabled = true;
                    rastasCinematic[0].RigidBody.simulated = false;
                    rastasCinematic[0].TargetPosition = rastas[0].WrapperPosition2D;
                    rastasCinematic[0].TargetPosition.y -= 0.1f;

                    rastasCinematic[1].enabled = true;
                    rastasCinematic[1].RigidBody.simulated = false;
                    rastasCinematic[1].TargetPosition = rastas[1].WrapperPosition2D;
                    rastasCinematic[1].TargetPosition.y -= 0.1f;
                    playPhase = 4;
                }
            break;
            case 4:
                // Both walks run every frame so the two move in parallel. The inherited p1ok and
                // p2ok hold each result, and the phase waits for both.
                p1ok = rastasCinematic[0].WalkToPoint(rastasCinematic[0].TargetPosition, 0.8f, 0.6f, true, true);
                p2ok = rastasCinematic[1].WalkToPoint(rastasCinematic[1].TargetPosition, 0.8f, 0.6f, true, true);

                if (p1ok && p2ok)
                {
                    // After walking, each gets 0.2 added to Hauteur, the "jumpDESC" animation and
                    // JumpPhase 2. Phase 5 then waits until both read JumpPhase 0.
                    rastasCinematic[0].Hauteur += 0.2f;
                    rastasCinematic[0].CharAnimator.Play("jumpDESC");
                    rastasCinematic[0].JumpPhase = 2;

                    rastasCinematic[1].Hauteur += 0.2f;
                    rastasCinematic[1].CharAnimator.Play("jumpDESC");
                    rastasCinematic[1].JumpPhase = 2;
                    playPhase = 5;
                }
            break;
            case 5:
                if (rastasCinematic[0].JumpPhase == 0 && rastasCinematic[1].JumpPhase == 0)
                {
                    // Hand back, in this order: physics on, cinematic off, state machine on, then
                    // AddEnemy so the linker counts it. Two brigands are added, one with a single
                    // player. The next wait covers these and the two rastas.
                    rastasCinematic[0].RigidBody.simulated = true;
                    rastasCinematic[0].enabled = false;
                    rastas[0].enabled = true;
                    linker.AddEnemy(rastas[0]);

                    rastasCinematic[1].RigidBody.simulated = true;
                    rastasCinematic[1].enabled = false;
                    rastas[1].enabled = true;
                    linker.AddEnemy(rastas[1]);
                    InstantiateEnemy(enemiesModel.brigand2star[1], -1.5f, true, 0);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.brigand2star[0], -0.5f, true, 0);
                    }
                    playPhase = 6;
                }
                
            break;
            case 6:
                // This wait uses <= 0, while the later waits use == 0.
                if (linker.RemainingEnemies() <= 0)
                {
                    GoImgBlink();
                    // The right limit opens to 2.5, and phase 7 holds rasta 2 back until
                    // LimitCameraLeft has followed.
                    LimitCameraRight = 2.5f;
                    playPhase = 7;
                }
            break;
            case 7:
                if (LimitCameraLeft + Time.deltaTime >= 2.5f)
                {
                    // Only rasta 2 is activated here. Phases 8 to 10 repeat the fade, walk and
                    // jump of phases 3 to 5 for this one enemy.
                    rastas[2].Wrapper.SetActive(true);
                    playPhase = 8;
                }
            break;
            case 8:
                if (rastas[2].CharRenderer.color.a < 1f)
                {
                    Color c = rastas[2].CharRenderer.color;
                    c.a += 0.05f;
                    rastas[2].CharRenderer.color = c;
                }
                else
                {
                    rastasCinematic[2].enabled = true;
                    rastasCinematic[2].RigidBody.simulated = false;
                    rastasCinematic[2].TargetPosition = rastas[2].WrapperPosition2D;
                    rastasCinematic[2].TargetPosition.y -= 0.1f;
                    playPhase = 9;
                }
            break;
            case 9:
                // Single-enemy version of phase 4. The return value of WalkToPoint decides
                // directly, with no p1ok or p2ok.
                if (rastasCinematic[2].WalkToPoint(rastasCinematic[2].TargetPosition, 0.8f, 0.6f, true, true))
                {
                    rastasCinematic[2].Hauteur += 0.2f;
                    rastasCinematic[2].CharAnimator.Play("jumpDESC");
                    rastasCinematic[2].JumpPhase = 2;
                    playPhase = 10;
                }
            break;
            case 10:
                if (rastasCinematic[2].JumpPhase == 0)
                {
                    // Same hand-back order as phase 5. Then a wave of three, or four with two
                    // players, spawns on the same frame rasta 2 becomes active.
                    rastasCinematic[2].RigidBody.simulated = true;
                    rastasCinematic[2].enabled = false;
                    rastas[2].enabled = true;
                    linker.AddEnemy(rastas[2]);

                    InstantiateEnemy(enemiesModel.rasta2star[1], -1.5f, false, 0, true, true);
                    InstantiateEnemy(enemiesModel.prisonniers3star[6], -0.75f, true, 0);
                    InstantiateEnemy(enemiesModel.prisonniers3star[8], -1f, true, 0);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.prisonniers3star[5], -1.5f, true, 0);
                    }
                    playPhase = 11;
                }
                
            break;
            case 11:
                // The wave and rasta 2 must all be gone before the right limit opens to 5.5.
                if (linker.RemainingEnemies() == 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 5.5f;
                    playPhase = 12;
                }
            break;
            case 12:
                if (LimitCameraLeft + Time.deltaTime >= 5.5f)
                {
                    // Wave of four, or six with two players, once the left limit nears 5.5.
                    InstantiateEnemy(enemiesModel.rasta2star[1], -1.5f, false, 0);
                    InstantiateEnemy(enemiesModel.prisonniers3star[0], -0.8f, true, 0);
                    InstantiateEnemy(enemiesModel.prisonniers3star[9], -0.9f, false, 0);
                    InstantiateEnemy(enemiesModel.brigand2star[0], -1.5f, true, 0);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.brigand2star[0], -1.3f, false, 0);
                        InstantiateEnemy(enemiesModel.brigand2star[1], -1f, false, 0);
                    }
                    playPhase = 13;
                }
            break;
            case 13:
                if (linker.RemainingEnemies() == 0)
                {
                    // Rasta 3 appears only after that wave is fully cleared. Phases 14 and 15 fade
                    // it and walk it down, with no jump.
                    rastas[3].Wrapper.SetActive(true);
                    playPhase = 14;
                }
            break;
            case 14:
                if (rastas[3].CharRenderer.color.a < 1f)
                {
                    Color c = rastas[3].CharRenderer.color;
                    c.a += 0.05f;
                    rastas[3].CharRenderer.color = c;
                }
                else
                {
                    rastasCinematic[3].enabled = true;
                    rastasCinematic[3].RigidBody.simulated = false;
                    rastasCinematic[3].TargetPosition = rastas[3].WrapperPosition2D;
                    rastasCinematic[3].TargetPosition.y -= 0.1f;
                    playPhase = 15;
                }
            break;
            case 15:
                if (rastasCinematic[3].WalkToPoint(rastasCinematic[3].TargetPosition, 0.8f, 0.6f, true, true))
                {
                    // Without a jump phase, rasta 3 is handed back on the frame its walk ends. Its
                    // wave spawns at once, and the machine moves to 151, not 16.
                    rastasCinematic[3].RigidBody.simulated = true;
                    rastasCinematic[3].enabled = false;
                    rastas[3].enabled = true;
                    linker.AddEnemy(rastas[3]);

            
                    InstantiateEnemy(enemiesModel.rasta2star[0], -1.5f, false, 0);
                    InstantiateEnemy(enemiesModel.prisonniers3star[5], -0.9f, true, 0);
                    InstantiateEnemy(enemiesModel.prisonniers3star[6], -1f, false, 0);
                    InstantiateEnemy(enemiesModel.brigand2star[1], -1.5f, true, 0);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.brigand2star[1], -1.3f, false, 0);
                        InstantiateEnemy(enemiesModel.brigand2star[0], -1f, true, 0);
                    }
                    playPhase = 151;
                }
                
            break;
            // Same pattern for rasta 4: wait for a clear field, then activate in phase 151, fade
            // in phase 152, walk and hand back in phase 153.
            case 151:
                if (linker.RemainingEnemies() == 0)
                {
                    rastas[4].Wrapper.SetActive(true);
                    playPhase = 152;
                }
            break;
            case 152:
                if (rastas[4].CharRenderer.color.a < 1f)
                {
                    Color c = rastas[4].CharRenderer.color;
                    c.a += 0.05f;
                    rastas[4].CharRenderer.color = c;
                }
                else
                {
                    rastasCinematic[4].enabled = true;
                    rastasCinematic[4].RigidBody.simulated = false;
                    rastasCinematic[4].TargetPosition = rastas[4].WrapperPosition2D;
                    rastasCinematic[4].TargetPosition.y -= 0.1f;
                    playPhase = 153;
                }
            break;
            case 153:
                if (rastasCinematic[4].WalkToPoint(rastasCinematic[4].TargetPosition, 0.8f, 0.6f, true, true))
                {
                    // Rasta 4 joins the linker, then a wave of four, or six with two players.
                    // Phase 16 waits for all of them.
                    rastasCinematic[4].RigidBody.simulated = true;
                    rastasCinematic[4].enabled = false;
                    rastas[4].enabled = true;
                    linker.AddEnemy(rastas[4]);

                    InstantiateEnemy(enemiesModel.rastaWithWeapon1star, -1f, false, 0);
                    InstantiateEnemy(enemiesModel.prisonniers3star[0], -0.75f, true, 0);
                    InstantiateEnemy(enemiesModel.prisonniers3star[9], -0.9f, true, 0);
                    InstantiateEnemy(enemiesModel.brigand2star[0], -1.5f, true, 0);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.brigand2star[0], -0.95f, false, 0);
                        InstantiateEnemy(enemiesModel.brigand2star[1], -0.9f, false, 0);
                    }
                    playPhase = 16;
                }
                
            break;
            case 16:
                if (linker.RemainingEnemies() == 0)
                {
                    GoImgBlink();
                    // The right limit opens to 10 for the next section.
                    LimitCameraRight = 10f;
                    playPhase = 17;
                }
            break;
            case 17:
                if (LimitCameraLeft + Time.deltaTime >= 10f)
                {
                    // Here rasta 5 is activated on the same frame a wave of four (six with two
                    // players) spawns, so the wave is already fighting while rasta 5 fades in
                    // during phase 18.
                    rastas[5].Wrapper.SetActive(true);
                    InstantiateEnemy(enemiesModel.cuisinierWithWeapon2star, -1.5f, false, 0); 
                    InstantiateEnemy(enemiesModel.brigand2star[0], -1.5f, true, 0);
                    InstantiateEnemy(enemiesModel.prisonniers3star[9], -1.4f, true, 0);
                    InstantiateEnemy(enemiesModel.brigand2star[0], -1.45f, true, 0);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.brigand2star[0], -1.45f, false, 0);
                        InstantiateEnemy(enemiesModel.cuisinierWithWeapon1star, -1f, false, 0);
                    }
                    playPhase = 18;
                }
            break;
            case 18:
                if (rastas[5].CharRenderer.color.a < 1f)
                {
                    Color c = rastas[5].CharRenderer.color;
                    c.a += 0.05f;
                    rastas[5].CharRenderer.color = c;
                }
                else
                {
                    rastasCinematic[5].enabled = true;
                    rastasCinematic[5].RigidBody.simulated = false;
                    rastasCinematic[5].TargetPosition = rastas[5].WrapperPosition2D;
                    rastasCinematic[5].TargetPosition.y -= 0.1f;
                    // Moves to 21; phases 19 and 20 are never set here.
                    playPhase = 21;
                }
            break;
            case 21:
                if (rastasCinematic[5].WalkToPoint(rastasCinematic[5].TargetPosition, 0.8f, 0.6f, true, true))
                {
                    // Same descending jump as phase 4, for rasta 5 alone. Phase 22 waits for its
                    // JumpPhase to return to 0.
                    rastasCinematic[5].Hauteur += 0.2f;
                    rastasCinematic[5].CharAnimator.Play("jumpDESC");
                    rastasCinematic[5].JumpPhase = 2;
                    playPhase = 22;
                }
            break;
            case 22:
                if (rastasCinematic[5].JumpPhase == 0)
                {
                    // Rasta 5 is handed back. Only two-player games get one more enemy here.
                    rastasCinematic[5].RigidBody.simulated = true;
                    rastasCinematic[5].enabled = false;
                    rastas[5].enabled = true;
                    linker.AddEnemy(rastas[5]);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.rasta2star[1], -1.5f, false, 0);
                    }
                    playPhase = 23;
                }
                
            break;
            case 23:
                if (linker.RemainingEnemies() == 0)
                {
                    GoImgBlink();
                    // The right limit opens to 14.8 for the final section.
                    LimitCameraRight = 14.8f;
                    playPhase = 24;
                }
            break;
            case 24:
                if (LimitCameraLeft + Time.deltaTime >= 14.8f)
                {
                    // Rasta 6 is activated together with a wave of three, or five with two
                    // players. Phases 241 and 242 fade it and walk it, with no jump.
                    rastas[6].Wrapper.SetActive(true);
                    InstantiateEnemy(enemiesModel.rastaWithWeapon2star, -1f, false, 0); 
                    InstantiateEnemy(enemiesModel.brigand2star[0], -1.5f, true, 0);
                    InstantiateEnemy(enemiesModel.prisonniers3star[9], -0.75f, true, 0);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.brigand2star[0], -1.2f, false, 0);
                        InstantiateEnemy(enemiesModel.rastaWithWeapon2star, -0.85f, false, 0);
                    }
                    playPhase = 241;
                }
            break;
            case 241:
                if (rastas[6].CharRenderer.color.a < 1f)
                {
                    Color c = rastas[6].CharRenderer.color;
                    c.a += 0.05f;
                    rastas[6].CharRenderer.color = c;
                }
                else
                {
                    rastasCinematic[6].enabled = true;
                    rastasCinematic[6].RigidBody.simulated = false;
                    rastasCinematic[6].TargetPosition = rastas[6].WrapperPosition2D;
                    rastasCinematic[6].TargetPosition.y -= 0.1f;
                    playPhase = 242;
                }
            break;
            case 242:
                if (rastasCinematic[6].WalkToPoint(rastasCinematic[6].TargetPosition, 0.8f, 0.6f, true, true))
                {
                    // Rasta 6 joins the linker, so phase 243 waits for it as well as its wave.
                    rastasCinematic[6].RigidBody.simulated = true;
                    rastasCinematic[6].enabled = false;
                    rastas[6].enabled = true;
                    linker.AddEnemy(rastas[6]);
                    playPhase = 243;
                }
                
            break;
            case 243:
                if (linker.RemainingEnemies() == 0)
                {
                    // Rasta 7 and another wave appear together once everything is cleared. Phases
                    // 244 and 245 repeat the fade and walk used for rasta 6.
                    rastas[7].Wrapper.SetActive(true);
                    InstantiateEnemy(enemiesModel.rasta2star[1], -1f, false, 0);
                    InstantiateEnemy(enemiesModel.brigand2star[0], -1.5f, true, 0);
                    InstantiateEnemy(enemiesModel.prisonniers3star[9], -0.75f, true, 0);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.brigand2star[0], -1.2f, false, 0);
                        InstantiateEnemy(enemiesModel.rastaWithWeapon2star, -0.85f, false, 0);
                    }
                    playPhase = 244;
                }
            break;
            case 244:
                if (rastas[7].CharRenderer.color.a < 1f)
                {
                    Color c = rastas[7].CharRenderer.color;
                    c.a += 0.05f;
                    rastas[7].CharRenderer.color = c;
                }
                else
                {
                    rastasCinematic[7].enabled = true;
                    rastasCinematic[7].RigidBody.simulated = false;
                    rastasCinematic[7].TargetPosition = rastas[7].WrapperPosition2D;
                    rastasCinematic[7].TargetPosition.y -= 0.1f;
                    playPhase = 245;
                }
            break;
            case 245:
                if (rastasCinematic[7].WalkToPoint(rastasCinematic[7].TargetPosition, 0.8f, 0.6f, true, true))
                {
                    // After rasta 7 is handed back, the machine moves to 25 and waits for the
                    // field to clear again.
                    rastasCinematic[7].RigidBody.simulated = true;
                    rastasCinematic[7].enabled = false;
                    rastas[7].enabled = true;
                    linker.AddEnemy(rastas[7]);
                    playPhase = 25;
                }
                
            break;
            case 25:
                if (linker.RemainingEnemies() == 0)
                {
                    // Final wave: three enemies, or five with two players. It spawns only once
                    // rasta 7 and its wave are gone.
                    InstantiateEnemy(enemiesModel.rastaWithWeapon2star, -1f, false, 0); 
                    InstantiateEnemy(enemiesModel.cuisinierWithWeapon1star, -1.5f, true, 0);
                    InstantiateEnemy(enemiesModel.prisonniers3star[9], -0.75f, true, 0);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.brigand2star[0], -1.2f, false, 0);
                        InstantiateEnemy(enemiesModel.rastaWithWeapon2star, -0.85f, false, 0);
                    }
                    playPhase = 26;
                }
            break;
            case 26:
                // The last wait uses the inherited DoesPlayPhaseEnd instead of RemainingEnemies.
                // When it passes, the players return to cinematic control.
                if (DoesPlayPhaseEnd())
                {
                    SwapToCinematicMode();

                    // Exit targets at x 19 and 18, player 2 again just behind, each keeping its
                    // current y.
                    cinematicPlayer1.TargetPosition = new Vector2(19, cinematicPlayer1.WrapperPosition.y);
                    if (nbJoueursActifs == 2)
                    {
                        cinematicPlayer2.TargetPosition = new Vector2(18, cinematicPlayer2.WrapperPosition.y);
                    }
                    playPhase = 27;
                }
            break;
            case 27:
                if (PlayersWalkToPoints(0.8f,.8f, false))
                {
                    // The fade object is looked up by path when needed. Phase 28 has no case, so
                    // the coroutine starts once and this switch does nothing more afterwards.
                    StartCoroutine(GameObject.Find("UI_fade/FadeBG").GetComponent<FadeBG>().StartFadeIn());
                    playPhase = 28;
                }
            break;
        }
    }


}
