/*
 * Scripts stage 4-2 as a playPhase state machine run from Update. The players first walk in under
 * cinematic control. After that, phases alternate: wait for LimitCameraLeft to reach a newly
 * raised LimitCameraRight, spawn a wave, then wait for linker's enemy count to drop. Four enemies
 * already in the scene are hidden in Start and revealed one at a time: each fades in and takes a
 * short scripted walk with physics off, some then drop with a jump, and only after that is each
 * handed back to its EnemyStateMachine and added to linker. The stage ends with a walk to x = 19
 * and 18 and a screen fade.
 */
using UnityEngine;

/// <summary>
/// Permet de s'occuper des déplacements de la caméra pour le 4-2*
/// </summary>
public class CameraStage_4_2 : CameraMoves
{
    /// <summary>
    /// rastas and rastasCinematic are parallel arrays indexed 0 to 3, matching the scene objects
    /// rasta0_wrapper to rasta3_wrapper.
    /// </summary>
    EnemyStateMachine[] rastas;
    EnemyCinematic[] rastasCinematic;

    public override void Start()
    {
        base.Start();

        SwapToCinematicMode();

        // Targets for the phase 0 walk-in: player 1 goes to x = -0.5 and player 2 to -1.5, each
        // keeping its current y.
        cinematicPlayer1.TargetPosition = new Vector2(-0.5f, cinematicPlayer1.WrapperPosition.y);
        if (nbJoueursActifs == 2)
            cinematicPlayer2.TargetPosition = new Vector2(-1.5f, cinematicPlayer2.WrapperPosition.y);

        //preloader
        rastas = new EnemyStateMachine[4];
        rastasCinematic = new EnemyCinematic[4];

        for (int i = 0; i < 4; i++)
        {

            // GameObject.Find returns null when a path is missing, and the GetComponent call then
            // throws, so all four objects must exist in the scene.
            rastas[i] = GameObject.Find("rasta" + i + "_wrapper/animator").GetComponent<EnemyStateMachine>();
            rastasCinematic[i] = rastas[i].GetComponent<EnemyCinematic>();

            // Alpha 0 and an inactive wrapper hide each enemy; the reveal phases reactivate the
            // wrapper and raise alpha back to 1.
            rastas[i].CharRenderer.color = new Color(1, 1, 1, 0);

            rastas[i].Wrapper.SetActive(false);

            // Removing them keeps them out of linker until each is added back with AddEnemy after
            // its entrance.
            linker.RemoveEnemy(rastas[i]);
        }

        // Only the left limit is set here; phase 0 sets the right limit to 2 once the walk-in
        // ends.
        LimitCameraLeft = 0.1f;
    }

    public override void Update()
    {

        base.Update();

        if (EnemiesToPlayersLinker.GamePaused)
            return;

        switch (playPhase)
        {
            case 0:

                // ClearAllEnemies runs after control returns to the players, so the later counts
                // cover only enemies this script spawns or adds.
                if(PlayersWalkToPoints(0.8f, 0.8f, false))
                {
                    LimitCameraRight = 2f;
                    GoImgBlink();

                    SwapToPlayMode();
                    playPhase = 1;
                    linker.ClearAllEnemies();
                }

                break;

            case 1:

                if (LimitCameraLeft + Time.deltaTime >= 2f)
                {

                    // Three enemies always spawn, plus two with third argument false in two-player
                    // games, so this wave has 3 or 5 enemies.
                    InstantiateEnemy(enemiesModel.rasta1star[0], -1f, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.rasta2star[1], -0.5f, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.prisonniers2star[3], -0.6f, true, 0, true, true);
                    if (nbJoueursActifs == 2)
                        InstantiateEnemy(enemiesModel.prisonniers2star[4], -0.5f, false, 0, true, true);
                    if (nbJoueursActifs == 2)
                        InstantiateEnemy(enemiesModel.prisonniers2star[7], -0.6f, false, 0, true, true);

                    playPhase = 2;
                }
                break;

            case 2:

                // rasta0 is revealed while one enemy from this wave is still left, so it joins
                // before the wave ends.
                if (linker.RemainingEnemies() <= 1)
                {
                    rastas[0].Wrapper.SetActive(true);
                    playPhase = 3;
                }

                break;

            case 3:

                // Alpha grows by 0.05 per Update call while below 1, so going from 0 to 1 takes
                // about 20 frames; the speed depends on frame rate, not on elapsed time.
                if (rastas[0].CharRenderer.color.a < 1f)
                {

                    Color col = rastas[0].CharRenderer.color;
                    col.a += 0.05f;
                    rastas[0].CharRenderer.color = col;

                }
                else
                {
                    // With physics off, the enemy gets a target 0.1 lower in y than its current
                    // position, so its scripted walk is a short one.
                    rastasCinematic[0].enabled = true;
                    rastasCinematic[0].RigidBody.simulated = false;
                    rastasCinematic[0].TargetPosition = rastas[0].WrapperPosition2D;
                    rastasCinematic[0].TargetPosition.y -= 0.1f;
                    playPhase = 4;
                }

                break;

            case 4:

                if(rastasCinematic[0].WalkToPoint(rastasCinematic[0].TargetPosition, 0.8f, 0.6f, true, true) == true)
                {
                    // Raising Hauteur by 0.2, playing jumpDESC and setting JumpPhase to 2 starts
                    // the drop; the next phase waits for JumpPhase to return to 0.
                    rastasCinematic[0].Hauteur += 0.2f;
                    rastasCinematic[0].CharAnimator.Play("jumpDESC");
                    rastasCinematic[0].JumpPhase = 2;
                    playPhase = 5;

                }

                break;

            case 5:

                if(rastasCinematic[0].JumpPhase == 0)
                {

                    // The hand-off order is physics on, scripted control off, state machine on,
                    // then AddEnemy, so that phase 6's RemainingEnemies <= 0 test includes this
                    // enemy.
                    rastasCinematic[0].RigidBody.simulated = true;
                    rastasCinematic[0].enabled = false;
                    rastas[0].enabled = true;
                    linker.AddEnemy(rastas[0]);

                    InstantiateEnemy(enemiesModel.rasta1star[0], -1.5f, false, 0, true, true);
                    InstantiateEnemy(enemiesModel.prisonniers2star[0], -1.5f, true, 0, true, true);

                    if (nbJoueursActifs == 2)
                        InstantiateEnemy(enemiesModel.brigand2star[1], -0.5f, true, 0, true, true);

                    playPhase = 6;
                }

                break;

            case 6:

                if(linker.RemainingEnemies() <= 0)
                {

                    GoImgBlink();

                    LimitCameraRight = 6f;
                    playPhase = 7;
                }

                break;

            case 7:

                if(LimitCameraLeft + Time.deltaTime >= 6f)
                {

                    InstantiateEnemy(enemiesModel.rasta1star[0], -1f, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.rasta2star[0], -0.5f, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.prisonniers2star[5], -0.6f, true, 0, true, true);
                    if (nbJoueursActifs == 2)
                        InstantiateEnemy(enemiesModel.prisonniers2star[2], -0.5f, false, 0, true, true);
                    if (nbJoueursActifs == 2)
                        InstantiateEnemy(enemiesModel.prisonniers3star[3], -0.6f, false, 0, true, true);

                    // Phase values run 7, 71, 72, 8; they only need to match the cases, not be
                    // consecutive.
                    playPhase = 71;
                }

                break;

            case 71:

                if(linker.RemainingEnemies() == 0)
                {

                    GoImgBlink();

                    LimitCameraRight = 8.5f;
                    playPhase = 72;
                }

                break;

            case 72:

                if (LimitCameraLeft + Time.deltaTime >= 8.5f)
                {

                    InstantiateEnemy(enemiesModel.rasta2star[1], -1f, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.rasta1star[0], -0.5f, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.prisonniers3star[4], -0.6f, true, 0, true, true);
                    if (nbJoueursActifs == 2)
                        InstantiateEnemy(enemiesModel.rasta1star[1], -0.5f, false, 0, true, true);
                    if (nbJoueursActifs == 2)
                        InstantiateEnemy(enemiesModel.prisonniers3star[0], -0.6f, false, 0, true, true);


                    playPhase = 8;
                }

                break;

            case 8:
               
                // Second reveal, at one remaining enemy. rasta1 uses the same fade and short walk,
                // but phase 10 skips the jump and adds it to linker as soon as WalkToPoint returns
                // true.
                if (linker.RemainingEnemies() <= 1)
                {
                    rastas[1].Wrapper.SetActive(true);
                    playPhase = 9;
                }
                
                break;

            case 9:

                if (rastas[1].CharRenderer.color.a < 1f)
                {

                    Color col = rastas[1].CharRenderer.color;
                    col.a += 0.05f;
                    rastas[1].CharRenderer.color = col;

                }
                else
                {
                    rastasCinematic[1].enabled = true;
                    rastasCinematic[1].RigidBody.simulated = false;
                    rastasCinematic[1].TargetPosition = rastas[1].WrapperPosition2D;
                    rastasCinematic[1].TargetPosition.y -= 0.1f;
                    playPhase = 10;
                }

                break;

            case 10:

                if (rastasCinematic[1].WalkToPoint(rastasCinematic[1].TargetPosition, 0.8f, 0.6f, true, true) == true)
                {
                    rastasCinematic[1].RigidBody.simulated = true;
                    rastasCinematic[1].enabled = false;
                    rastas[1].enabled = true;
                    linker.AddEnemy(rastas[1]);

                    InstantiateEnemy(enemiesModel.rasta1star[1], -1.5f, false, 0, true, true);
                    InstantiateEnemy(enemiesModel.brigand3star[0], -1.6f, true, 0, true, true);

                    if (nbJoueursActifs == 2)
                        InstantiateEnemy(enemiesModel.brigand2star[1], -0.5f, true, 0, true, true);

                    playPhase = 11;
                }

                break;

            case 11:

                // The threshold here is two: once rasta1 and the two or three enemies from phase
                // 10 are down to at most two, rasta2 appears.
                if(linker.RemainingEnemies() <= 2)
                {
                    rastas[2].Wrapper.SetActive(true);
                    playPhase = 12;
                }

                break;

            case 12:

                if (rastas[2].CharRenderer.color.a < 1f)
                {

                    Color col = rastas[2].CharRenderer.color;
                    col.a += 0.05f;
                    rastas[2].CharRenderer.color = col;

                }
                else
                {
                    rastasCinematic[2].enabled = true;
                    rastasCinematic[2].RigidBody.simulated = false;
                    rastasCinematic[2].TargetPosition = rastas[2].WrapperPosition2D;
                    rastasCinematic[2].TargetPosition.y -= 0.1f;
                    playPhase = 13;
                }

                break;

            case 13:
                if (rastasCinematic[2].WalkToPoint(rastasCinematic[2].TargetPosition, 0.8f, 0.6f, true, true) == true)
                {
                    rastasCinematic[2].RigidBody.simulated = true;
                    rastasCinematic[2].enabled = false;
                    rastas[2].enabled = true;
                    linker.AddEnemy(rastas[2]);

                    playPhase = 14;
                }

                break;

            case 14:

                // rasta2 was just added, so this waits for at most two remaining enemies before
                // spawning one more, or two with two players.
                if(linker.RemainingEnemies() <= 2)
                {
                    
                    InstantiateEnemy(enemiesModel.prisonniers3star[0], -1f, true, 0, true, true);
                    if (nbJoueursActifs == 2)
                        InstantiateEnemy(enemiesModel.rasta1star[0], -1f, false, 0, true, true);
                    playPhase = 15;
                }

                break;

            case 15:

                if(linker.RemainingEnemies() == 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 11.5f;
                    playPhase = 16;
                }

                break;

            case 16:

                if(LimitCameraLeft + Time.deltaTime >= 11.5f)
                {

                    InstantiateEnemy(enemiesModel.rasta1star[1], -1f, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.brigand2star[0], -0.5f, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.prisonniers3star[6], -0.6f, true, 0, true, true);
                    if (nbJoueursActifs == 2)
                        InstantiateEnemy(enemiesModel.rasta1star[0], -0.5f, false, 0, true, true);
                    if (nbJoueursActifs == 2)
                        InstantiateEnemy(enemiesModel.prisonniers3star[0], -0.6f, false, 0, true, true);

                    playPhase = 17;
                }

                break;

            case 17:

                if (linker.RemainingEnemies() == 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 14.9f;
                    // There is no case 18; phase 19 follows directly.
                    playPhase = 19;
                }

                break;

            case 19:

                if(LimitCameraLeft + Time.deltaTime >= 14.9f)
                {
                    // rasta3's reveal starts together with a wave, not on a remaining-enemies
                    // threshold.
                    rastas[3].Wrapper.SetActive(true);

                    InstantiateEnemy(enemiesModel.cuisinierWithWeapon1star, -1.5f, false, 0, true, true);
                    InstantiateEnemy(enemiesModel.prisonniers3star[6], -1.5f, true, 0, true, true);
                    InstantiateEnemy(enemiesModel.brigand2star[0], -0.5f, false, 0, true, true);
                    if (nbJoueursActifs == 2)
                        InstantiateEnemy(enemiesModel.rasta1star[0], -0.5f, true, 0, true, true);

                    playPhase = 20;
                }

                break;

            case 20:

                if (rastas[3].CharRenderer.color.a < 1f)
                {

                    Color col = rastas[3].CharRenderer.color;
                    col.a += 0.05f;
                    rastas[3].CharRenderer.color = col;

                }
                else
                {
                    rastasCinematic[3].enabled = true;
                    rastasCinematic[3].RigidBody.simulated = false;
                    rastasCinematic[3].TargetPosition = rastas[3].WrapperPosition2D;
                    rastasCinematic[3].TargetPosition.y -= 0.1f;
                    playPhase = 21;
                }

                break;

            case 21:

                if (rastasCinematic[3].WalkToPoint(rastasCinematic[3].TargetPosition, 0.8f, 0.6f, true, true) == true)
                {
                    // Like rasta0, rasta3 drops with jumpDESC before phase 22 hands it over.
                    rastasCinematic[3].Hauteur += 0.2f;
                    rastasCinematic[3].CharAnimator.Play("jumpDESC");
                    rastasCinematic[3].JumpPhase = 2;
                    playPhase = 22;

                }

                break;

            case 22:

                if (rastasCinematic[3].JumpPhase == 0)
                {

                    rastasCinematic[3].RigidBody.simulated = true;
                    rastasCinematic[3].enabled = false;
                    rastas[3].enabled = true;
                    linker.AddEnemy(rastas[3]);

                    if (nbJoueursActifs == 2)
                        InstantiateEnemy(enemiesModel.rasta1star[0], -1.5f, false, 0, true, true);

                    playPhase = 23;
                }

                break;

            case 23:

                // After DoesPlayPhaseEnd, the players are walked to x = 19 and 18; then the fade
                // starts and phase 25, which has no case, ends the sequence.
                if(DoesPlayPhaseEnd() == true)
                {

                    SwapToCinematicMode();

                    cinematicPlayer1.TargetPosition = new Vector2(19f, cinematicPlayer1.WrapperPosition.y);

                    if (nbJoueursActifs == 2)
                        cinematicPlayer2.TargetPosition = new Vector2(18f, cinematicPlayer2.WrapperPosition.y);

                    playPhase = 24;
                }

                break;

            case 24:

                if(PlayersWalkToPoints(0.8f, 0.8f, false))
                {
                    StartCoroutine(GameObject.Find("UI_fade/FadeBG").GetComponent<FadeBG>().StartFadeIn());
                    playPhase = 25;
                }

                break;
        }
    }
}
