/*
 * Scripts one stage as a linear state machine. Start puts the camera in cinematic mode and gives
 * the players walk targets. Each Update then advances the integer playPhase by at most one step,
 * when that phase's condition holds. Phases alternate between spawning an enemy group once
 * LimitCameraLeft passes a threshold, and waiting for the group to be cleared, after which
 * GoImgBlink is called and LimitCameraRight is raised. A dialogue runs between the walk-in and the
 * fighting, and the stage ends with a scripted walk-out and a fade; the second player's target and
 * extra enemies apply only when nbJoueursActifs is 2.
 */
using UnityEngine;

public class CameraStage_1_2 : CameraMoves
{
    // Start is called before the first frame update
    public override void Start()
    {
        // The base start runs first, so inherited setup is in place before the mode switch and the
        // walk targets below are applied.
        base.Start();
        SwapToCinematicMode();
        // Player 1 is sent to x 0.5 and, with two players, player 2 mirrors it at x -0.5; phase 0
        // waits for these walks to finish.
        cinematicPlayer1.TargetPosition = new Vector2(0.5f, -0.7f);
        if (nbJoueursActifs == 2)
        {
            cinematicPlayer2.TargetPosition = new Vector2(-0.5f, -0.7f);
        }
    }
    
    public override void Update()
    {
        // The base update runs every frame, paused or not; only the phase logic below is skipped
        // during a pause.
        base.Update();
        if (EnemiesToPlayersLinker.GamePaused) // si le jeu est en pause (donc si lecture de dialogue) ne rien faire dans update
            return;
        // Each case tests one condition and, when it holds, acts once and moves playPhase on, so
        // no phase acts twice. The order follows the assignments rather than the numbers (1 goes
        // to 101, then to 2). A value with no case, such as the final 30, makes this switch do
        // nothing.
        switch (playPhase)
        {
            case 0:
                // phase de marche pendant quelques secondes
                if (PlayersWalkToPoints(0.8f, 0.8f, false))
                {
                    // The left wall's local z is set to 0 once the walk-in ends.
                    GameObject cageLeft = GameObject.Find("murGauche");
                    // GameObject.Find returns null when no object named murGauche exists, so this
                    // line needs that object in the scene. Only z changes here; x and y are copied
                    // back unchanged.
                    cageLeft.transform.localPosition = new Vector3(
                        cageLeft.transform.localPosition.x,
                        cageLeft.transform.localPosition.y,
                        0);
                    // le dialogue
                    ProgressiveText txt = new ProgressiveText(avatarsChatbox.sprites[0], langRecords.GetLine(6), 0.06f, 0.5f, false, 0.25f, 24, false);
                    showProgTxt.StartNewText(new[] { txt }, false); // afficher le dialogue d'intro (inhibe les deplacements du joueur dans les phases suivantes)
                    playPhase = 1;
                }
                break;
            case 1:
                // si intro montree
                if (showProgTxt.CoroutineEnded)
                {
                    SwapToPlayMode();  // repasser en mode jeu
                    // Enemies are cleared as control returns to the players, ahead of the first
                    // spawn in phase 101.
                    linker.ClearAllEnemies();
                    GoImgBlink();
                    playPhase = 101;
                }
                break;
            case 101:
                // Spawn triggers add one frame's deltaTime to LimitCameraLeft, so they fire
                // slightly early. At 60 frames per second (deltaTime about 0.0167), this one fires
                // once LimitCameraLeft reaches about 1.983 rather than 2. Every threshold below
                // uses the same form.
                if (LimitCameraLeft + Time.deltaTime >= 2)
                {
                    // Indices must exist in the enemiesModel arrays. Where the third argument is
                    // left out, InstantiateEnemy's default for it applies.
                    InstantiateEnemy(enemiesModel.guardians1star[0], -0.75f, true);
                    InstantiateEnemy(enemiesModel.prisonniers1star[3], -1.25f, true);
                    // Only with two active players is a third enemy added, and phase 2's clear
                    // check then waits for it too.
                    if (nbJoueursActifs==2)
                    {
                        InstantiateEnemy(enemiesModel.guardians1star[1],-1f,true);
                    }
                    playPhase = 2;
                }
                break;
            case 2:
                // The group must be fully gone (count zero or less) before GoImgBlink and the next
                // limit change.
                if (linker.RemainingEnemies() <= 0)
                {
                    GoImgBlink();
                    // Each clear phase raises LimitCameraRight past the next spawn threshold: here
                    // 6.5 against phase 3's 5, later 13 against phases 5 and 6 at 11 and 12.5.
                    LimitCameraRight = 6.5f;
                    playPhase = 3;
                }
                break;
            case 3:
                if (LimitCameraLeft + Time.deltaTime >= 5)
                {
                    InstantiateEnemy(enemiesModel.guardians1star[4], -0.75f, true);
                    InstantiateEnemy(enemiesModel.prisonniers1star[2], -1.25f);
                    if (nbJoueursActifs==2)
                    {
                        InstantiateEnemy(enemiesModel.guardians1star[3],-1f,true);
                    }
                    playPhase = 4;
                }
                break;
            case 4:
                if (linker.RemainingEnemies() <= 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 13f;
                    playPhase = 5;
                }
                break;
            // prochain couloir
            case 5:
                // Phases 5 and 6 spawn at 11 and 12.5 with no clear check between them, so phase 7
                // waits for both groups together.
                if (LimitCameraLeft + Time.deltaTime >= 11)
                {
                    InstantiateEnemy(enemiesModel.guardians1star[7], -0.75f, true);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.guardians1star[8],-1f);
                    }
                    playPhase = 6;
                }
                break;
            case 6: // en double mais avec 3 ennemis !
                if (LimitCameraLeft + Time.deltaTime >= 12.5f)
                {
                    InstantiateEnemy(enemiesModel.guardians1star[2], -0.75f, true);
                    InstantiateEnemy(enemiesModel.prisonniers1star[1], -1.25f, true);
                    InstantiateEnemy(enemiesModel.guardians1star[6],-1.25f); // pattes bleues
                    if (nbJoueursActifs==2)
                    {
                        InstantiateEnemy(enemiesModel.guardians1star[3],-1f,true);
                        InstantiateEnemy(enemiesModel.guardians1star[5],-0.7f);
                    }
                    playPhase = 7;
                }
                break;
            case 7:
                if (linker.RemainingEnemies() <= 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 20.4f;
                    playPhase = 8;
                }
                break;
            // prochain couloir
            case 8:
                if (LimitCameraLeft + Time.deltaTime >= 19.2f)
                {
                    InstantiateEnemy(enemiesModel.guardians1star[4], -0.75f, true);
                    if (nbJoueursActifs==2)
                    {
                        InstantiateEnemy(enemiesModel.guardians1star[5],-0.7f);
                    }
                    playPhase = 9;
                }
                break;
            case 9: // trois ennemis par joueur
                // Phases 8 and 9 trigger at 19.2 and 20.4, both at or below the 20.4 limit set in
                // phase 7.
                if (LimitCameraLeft + Time.deltaTime >= 20.4f) // couloir suivant
                {
                    InstantiateEnemy(enemiesModel.guardians1star[2], -0.75f, true);
                    InstantiateEnemy(enemiesModel.guardians1star[1], -1.25f, true);
                    InstantiateEnemy(enemiesModel.prisonniers1star[6], -1.25f);
                    if (nbJoueursActifs==2)
                    {
                        InstantiateEnemy(enemiesModel.guardians1star[3],-1f,true);
                        InstantiateEnemy(enemiesModel.prisonniers1star[5],-0.7f);
                    }
                    playPhase = 10;
                }
                break;
            case 10:
                // Reinforcements arrive while the fight goes on: once RemainingActivesEnemies
                // reports fewer than two, another wave is created. With one player, phase 9's
                // three enemies must drop to one first.
                if (linker.RemainingActivesEnemies() < 2)
                {
                    InstantiateEnemy(enemiesModel.guardians1star[2], -0.75f, true);
                    InstantiateEnemy(enemiesModel.guardians1star[6],-1.25f);
                    if (nbJoueursActifs==2)
                    {
                        InstantiateEnemy(enemiesModel.guardians1star[5],-0.7f);
                    }
                    playPhase = 11;
                }
                break;
            case 11:
                if (linker.RemainingActivesEnemies() < 2)
                {
                    // This last reinforcement draws from cuisiniers1star and adds one enemy,
                    // whatever the player count.
                    InstantiateEnemy(enemiesModel.cuisiniers1star[1], -0.75f, true);
                    playPhase = 12;
                }
                break;
            case 12:
                // This full clear check runs only after the groups of phases 9 to 11 have all been
                // spawned.
                if (linker.RemainingEnemies() <= 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 22.8f;
                    playPhase = 13;
                }
                break;
            // prochain couloir
            case 13:
                // Phases 13 to 15 spawn at 21.4, 22.3 and 22.8 without waiting for clears; the
                // last equals the right limit set in phase 12.
                if (LimitCameraLeft + Time.deltaTime >= 21.4f) // 3 par joueurs
                {
                    InstantiateEnemy(enemiesModel.guardians1star[3], -0.5f, true);
                    InstantiateEnemy(enemiesModel.prisonniers1star[9], -1.25f);
                    if (nbJoueursActifs==2)
                    {
                        InstantiateEnemy(enemiesModel.guardians1star[0],-1f,true);
                        InstantiateEnemy(enemiesModel.guardians1star[1],-0.7f);
                    }
                    playPhase = 14;
                }
                break;
            case 14:
                if (LimitCameraLeft + Time.deltaTime >= 22.3f)
                {
                    InstantiateEnemy(enemiesModel.guardians1star[1], -0.5f, true);
                    if (nbJoueursActifs==2)
                    {
                        InstantiateEnemy(enemiesModel.guardians1star[0],-1f,true);
                    }
                    playPhase = 15;
                }
                break;
            case 15:
                if (LimitCameraLeft + Time.deltaTime >= 22.8f)
                {
                    InstantiateEnemy(enemiesModel.guardians1star[1], -0.5f, true);
                    InstantiateEnemy(enemiesModel.prisonniers1star[8], -1.25f);
                    if (nbJoueursActifs==2)
                    {
                        InstantiateEnemy(enemiesModel.guardians1star[0],-0.7f);
                    }
                    playPhase = 16;
                }
                break;
            case 16:
                // Same reinforcement pattern as phases 10 and 11: two waves triggered by fewer
                // than two active enemies, the second a single enemy whatever the player count.
                if (linker.RemainingActivesEnemies() < 2)
                {
                    InstantiateEnemy(enemiesModel.guardians1star[3], -0.5f, true);
                    if (nbJoueursActifs==2)
                    {
                        InstantiateEnemy(enemiesModel.guardians1star[1],-0.7f);
                    }
                    playPhase = 17;
                }
                break;
            case 17:
                if (linker.RemainingActivesEnemies() < 2)
                {
                    InstantiateEnemy(enemiesModel.guardians1star[0], -0.5f, true);
                    playPhase = 18;
                }
                break;
            case 18:
                if (linker.RemainingEnemies() <= 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 29.8f;
                    playPhase = 19;
                }
                break;
            // prochain couloir
            case 19:
                if (LimitCameraLeft + Time.deltaTime >= 28) // deux par joueur
                {
                    InstantiateEnemy(enemiesModel.guardians1star[3], -0.5f, true);
                    InstantiateEnemy(enemiesModel.prisonniers1star[7], -1.25f);
                    if (nbJoueursActifs==2)
                    {
                        InstantiateEnemy(enemiesModel.guardians1star[0],-1f,true);
                    }
                    playPhase = 20;
                }
                break;
            case 20:
                if (LimitCameraLeft + Time.deltaTime >= 29f)
                {
                    InstantiateEnemy(enemiesModel.guardians1star[0], -0.5f, true);
                    if (nbJoueursActifs==2)
                    {
                        InstantiateEnemy(enemiesModel.guardians1star[6],-0.7f);
                    }
                    playPhase = 21;
                }
                break;
            case 21:
                // Unlike the other clear phases, this one also needs LimitCameraLeft near 29.8,
                // the right limit set in phase 18, so clearing the enemies alone is not enough.
                if (linker.RemainingEnemies() <= 0 && LimitCameraLeft + Time.deltaTime >= 29.8f)
                {
                    GoImgBlink();
                    LimitCameraRight = 33.4f;
                    playPhase = 22;
                }
                break;
            // prochain couloir
            case 22:
                if (LimitCameraLeft + Time.deltaTime >= 33.4f) // quatorzieme
                {
                    InstantiateEnemy(enemiesModel.guardians1star[3], -0.5f, true);
                    InstantiateEnemy(enemiesModel.prisonniers1star[6], -1.25f);
                    // This third enemy is spawned even with one player, giving three enemies, or
                    // five with two players.
                    InstantiateEnemy(enemiesModel.guardians1star[5], -1f);
                    if (nbJoueursActifs==2)
                    {
                        InstantiateEnemy(enemiesModel.guardians1star[4],-1f,true);
                        InstantiateEnemy(enemiesModel.guardians1star[2],-0.7f);
                    }
                    playPhase = 23;
                }
                break;
            case 23:
                if (linker.RemainingEnemies() <= 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 39.9f;
                    playPhase = 24;
                }
                break;
            // prochain couloir
            case 24:
                if (LimitCameraLeft + Time.deltaTime >= 37.9f) // quinzieme
                {
                    InstantiateEnemy(enemiesModel.guardians1star[4], -1f);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.guardians1star[2],-0.7f);
                    }
                    playPhase = 25;
                }
                break;
            case 25:
                // The final spawn needs both LimitCameraLeft near 39.8 and zero active enemies, so
                // the phase 24 group must be dealt with first.
                if (LimitCameraLeft + Time.deltaTime >= 39.8f && linker.RemainingActivesEnemies() == 0) // seizieme
                {
                    InstantiateEnemy(enemiesModel.guardians1star[7], -1f);
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.guardians1star[4],-1f);
                    }
                    playPhase = 26;
                }
                break;
            case 26:
                // DoesPlayPhaseEnd is inherited; until it returns true, the stage stays in play
                // mode with nothing left to spawn.
                if (DoesPlayPhaseEnd())
                {
                    SwapToCinematicMode();
                    // Player 1 goes to x 41 and player 2 to x 40, keeping player 1 one unit ahead,
                    // as in the later walk targets.
                    cinematicPlayer1.TargetPosition = new Vector2(41f, -0.7f);
                    GameObject cageRight = GameObject.Find("murDroite");
                    // Only the z of murDroite's local position changes, to -3. As with murGauche,
                    // the object must exist or Find returns null and this line throws.
                    cageRight.transform.localPosition = new Vector3(
                        cageRight.transform.localPosition.x,
                        cageRight.transform.localPosition.y,
                        -3);
                    if (nbJoueursActifs==2)
                    {
                        cinematicPlayer2.TargetPosition = new Vector2(40f, -0.7f);
                    }
                    playPhase = 27;
                }
                break;
            case 27:
                if (PlayersWalkToPoints(0.8f,0.8f,false)) 
                {
                    // After the first walk-out, the targets move two units further right, to 43
                    // and 42.
                    cinematicPlayer1.TargetPosition = new Vector2(43f, -0.7f);
                    if (nbJoueursActifs == 2)
                    {
                        cinematicPlayer2.TargetPosition = new Vector2(42f, -0.7f);
                    }
                    playPhase = 28;
                }
                break;
            case 28:
                if (PlayersWalkToPoints(0.8f,0.8f,false)) 
                {
                    // Phase 28 assigns the same targets as phase 27, so phase 29 starts once
                    // PlayersWalkToPoints reports them reached again.
                    cinematicPlayer1.TargetPosition = new Vector2(43f, -0.7f);
                    if (nbJoueursActifs == 2)
                    {
                        cinematicPlayer2.TargetPosition = new Vector2(42f, -0.7f);
                    }
                    playPhase = 29;
                }
                break;
            case 29:
                if (PlayersWalkToPoints(0.8f,0.8f,false))
                {
                    // The fade coroutine is started on this object from the FadeBG component at
                    // UI_fade/FadeBG. playPhase 30 has no case, so the stage logic stops acting
                    // after this.
                    StartCoroutine(GameObject.Find("UI_fade/FadeBG").GetComponent<FadeBG>().StartFadeIn());
                    playPhase = 30;
                }
                break;
        }
    }
}
