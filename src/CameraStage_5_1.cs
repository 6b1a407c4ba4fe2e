/*
 * Runs one stage as a per-frame state machine keyed on the inherited playPhase field. Start sets
 * up ambient audio and cinematic mode and hides the caisse objects; Update runs the base update,
 * handles the intro pause, then executes the current switch case, which advances playPhase when
 * its condition is met. Most phases follow a loop: spawn a wave with InstantiateEnemy, wait on
 * linker.RemainingEnemies, extend LimitCameraRight, then wait until LimitCameraLeft catches up
 * before the next wave, with some steps also gated on animated tree life. Several phase numbers
 * have no case of their own and are left only by a delayed NextPhase call scheduled with Invoke.
 * The last phases play the boss cinematic, add guard waves at fixed fractions of the boss's life,
 * and end with a fade.
 */
using UnityEngine;

/// <summary>
/// Inherits the camera limits, player references, linker, soundManager, dialogue display and the
/// playPhase counter from CameraMoves, and only adds the stage-specific sequence.
/// </summary>
public class CameraStage_5_1 : CameraMoves
{
    /**
     * ***PUBLIC***
     **/

    public GameObject boss1GO, AnimatedStart;
    /// <summary>
    /// Indexed directly from 0 to 4 in Update (trees 0 to 3 gate phases or power-ups, tree 4 runs
    /// the shake before the boss appears), so the array needs at least five entries, each with the
    /// components read below.
    /// </summary>
    public GameObject[] animatedTrees;
    /// <summary>
    /// Prefab shown full screen when the boss is introduced; its instance is kept in
    /// UIBossScreenInstance so phase 363 can destroy it.
    /// </summary>
    public GameObject UIBossScreen;

    public AudioClip forestAudio, fireAudio;

    [HideInInspector]
    public AudioSource audioSource;

    /**
    * ***PRIVATES***
    **/
    GameObject caisse1, caisse2;
    EnemyStateMachine rasta1, rasta2, rasta3;
    Boss1StateMachine boss1;
    EnemyCinematic boss1cinematic, rasta1cinematic, rasta2cinematic, rasta3cinematic;
    /// <summary>
    /// Counts the shake steps applied to the large tree in phase 34; it starts at 0 and the boss
    /// spawns once it passes 5.
    /// </summary>
    int animatedTreeBigShakeIntensity;
    GameObject UIBossScreenInstance;
    /// <summary>
    /// Boss life captured when the fight starts, so the guard-wave thresholds stay fractions of the
    /// starting value even as boss1.Life falls.
    /// </summary>
    int boss1defaultLife;
    /// <summary>
    /// Non-null only after phase 0 spawns the intro animation; Update polls it during the pause to
    /// know when to resume.
    /// </summary>
    EndStartAnim endStartAnim;
    /// <summary>
    /// Arrow popped in phase 5, held here so phase 50 can destroy it once the first tree is down.
    /// </summary>
    GameObject arrow;

    /**
     * *** DEFAULT UNITY METHODS ***
     **/
    public override void Start()
    {
        // The base setup must run first because the lines below read soundManager, nbJoueursActifs
        // and the cinematic players it provides.
        base.Start();

        audioSource = GetComponent<AudioSource>();
        // Volume and mute are copied from the sound-effect source once, at start; later changes to
        // that source are not picked up here.
        audioSource.volume = soundManager.soundEffectAudioSource.volume;
        audioSource.mute = soundManager.soundEffectAudioSource.mute;
        audioSource.clip = forestAudio;
        audioSource.Play();

        animatedTreeBigShakeIntensity = 0;

        // Starting in cinematic mode lets phase 0 walk the players to these targets on their own
        // before control is handed over.
        SwapToCinematicMode();
        cinematicPlayer1.TargetPosition = new Vector2(-0.5f, -0.5f);

        if (nbJoueursActifs == 2)
        {
            cinematicPlayer2.TargetPosition = new Vector2(-1.5f, -1f);
        }

        // GameObject.Find cannot see inactive objects, so the caisse wrappers are looked up while
        // still active, then hidden until phase 6 shows them again.
        caisse1 = GameObject.Find("caisse_wrapper");
        caisse1.SetActive(false);

        if (nbJoueursActifs == 2)
        {
            // The second caisse is used only with two players; with one player caisse2 stays null
            // and is never touched.
            caisse2 = GameObject.Find("caisse2_wrapper");
            caisse2.SetActive(false);
        }
    }

    public override void Update()
    {
        base.Update();

        // While the game is paused the whole stage script stops, including the tree checks at the
        // end; the only work left is watching the intro animation.
        if (EnemiesToPlayersLinker.GamePaused)
        {
            if (endStartAnim != null)
            {
                if (endStartAnim.animEnded)
                {
                    // Destroying the parent removes the whole instantiated prefab. Because Unity
                    // treats a destroyed object as equal to null, endStartAnim fails the check
                    // above on later frames, so EndPauseAll is called once.
                    Destroy(endStartAnim.transform.parent.gameObject);
                    linker.EndPauseAll();
                }
            }

            return;
        }

        // The clip comparison stops the fire clip from being restarted on every frame once the
        // camera is past the limit.
        if (!audioSource.clip.Equals(fireAudio))
        {

            // The left camera limit plus this frame's delta is compared against a fixed x value;
            // crossing it swaps the forest loop for the fire clip.
            if (LimitCameraLeft + Time.deltaTime >= 31.15f)
            {
                audioSource.clip = fireAudio;
                audioSource.Play();
            }
        }

        // Cases that only spawn or only change camera limits set playPhase forward themselves, so
        // each case normally runs its action once; cases with no matching number, such as 1, 51 or
        // 92, do nothing until an invoked NextPhase moves playPhase on.
        switch (playPhase)
        {
            //Debut, arrivée sur scène des 2 joueurs
            case 0:
                // Runs every frame until PlayersWalkToPoints returns true, then sets up the first
                // play area from 0.1 to 2.5 on x.
                if (PlayersWalkToPoints(0.8f, 0.8f, false))
                {
                    LimitCameraRight = 2.5f;
                    LimitCameraLeft = 0.1f;
                    SwapToPlayMode();
                    
                    // The spawned intro animation is found through its child EndStartAnim, and
                    // PauseAll freezes play until the pause branch at the top of Update sees
                    // animEnded.
                    endStartAnim = Instantiate(AnimatedStart).GetComponentInChildren<EndStartAnim>();
                    linker.PauseAll();
                   
                    // No case handles 1, so the switch is idle here; the only scheduled change is
                    // the NextPhase call invoked 2.5 s later.
                    playPhase = 1;

                    Invoke("NextPhase", 2.5f);

                    // Any enemies already present are removed before the first wave, so the
                    // RemainingEnemies checks below count only enemies spawned by this script.
                    linker.ClearAllEnemies();
                }
                
                break;
            case 2:
                // Waits until the left camera limit reaches the 2.5 right limit set in phase 0,
                // meaning the camera has scrolled into the open area, then spawns the first wave.
                if (LimitCameraLeft + Time.deltaTime > 2.5f)
                {
                    InstantiateEnemy(enemiesModel.rasta2star[0], -1f, false);
                    InstantiateEnemy(enemiesModel.prisonniers2star[0], -1.5f, true);
                    InstantiateEnemy(enemiesModel.prisonniers3star[9], -0.75f, true);

                    // With two players each wave gets extra enemies, a pattern repeated in every
                    // spawn case below.
                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.brigand2star[0], -1.2f, false);
                        InstantiateEnemy(enemiesModel.rasta2star[1], -0.85f, false);
                    }

                    playPhase = 3;
                }
                break;
            case 3: //Combat
                // Only a fully cleared wave opens more of the level: GoImgBlink runs and the right
                // limit moves to 7, which phase 4 then waits for.
                if (linker.RemainingEnemies() == 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 7f;
                    playPhase = 4;
                }
                break;
            case 4: //Déplacement caméra
                if (LimitCameraLeft + Time.deltaTime > 7f)
                {
                    // Walking and dash state are reset before cinematic mode so neither player
                    // keeps moving or dashing during the dialogue.
                    player1.IsWalking = false;
                    if (nbJoueursActifs == 2)
                    {
                        player2.IsWalking = false;
                        player2.DashState = 0;
                    }
                    player1.DashState = 0;
                    
                    SwapToCinematicMode();

                    //prochaine phase en fin de conversation ( ==> 5 )
                    var PT = new ProgressiveText(avatarsChatbox.sprites[modelP1 - 1], langRecords.GetLine(43), 0.06f, 0.5f, false, 0);
                    // The avatar index treats modelP1 as 1-based: with modelP1 = 1 both lines use
                    // sprites[0].
                    var PT2 = new ProgressiveText(avatarsChatbox.sprites[modelP1 - 1], langRecords.GetLine(44), 0.06f, 0.5f, false, 0);
                    
                    // StartNewText runs the lines in order; phase 5 polls CoroutineEnded to know
                    // when the dialogue is done.
                    showProgTxt.StartNewText(new ProgressiveText[] { PT, PT2 }, false);

                    playPhase = 5;
                }
                break;
            case 5:
                if (showProgTxt.CoroutineEnded)
                {
                    SwapToPlayMode();

                    Vector3 arrowPosition = new Vector3(7.46f, 0.5f, -0.12f);
                    // The arrow comes from the PopArrow component on globalDataManager at a fixed
                    // world position and is kept in the arrow field.
                    arrow = globalDataManager.GetComponent<PopArrow>().PopNewArrow(arrowPosition);

                    playPhase = 50;
                }
                break;
            case 50:
                // The stage stays in phase 50 until the first animated tree's Life drops to 0 or
                // below; the fight only continues after that tree has been knocked down.
                if (animatedTrees[0].GetComponent<AnimatedTree>().Life <= 0)
                {
                    Destroy(arrow);

                    playPhase = 51;
                    // Phase 51 has no case; the one-second NextPhase delay leaves a pause before
                    // the phase 52 spawn check.
                    Invoke("NextPhase", 1);
                }
                break;
            case 52:
                // Uses at most one remaining enemy rather than zero, so this wave arrives while
                // the last enemy of the earlier group is still standing.
                if (linker.RemainingEnemies() <= 1)
                {
                    InstantiateEnemy(enemiesModel.rasta2star[0], -0.7f, false);
                    InstantiateEnemy(enemiesModel.prisonniers2star[2], -1.5f, true);
                    InstantiateEnemy(enemiesModel.prisonniers3star[7], -1f, true);

                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.brigand2star[0], -0.92f, false);
                        InstantiateEnemy(enemiesModel.rasta2star[1], -1.3f, false);
                    }

                    playPhase = 6;
                }
                break;
            case 6: //HUMAINS CAISSE CAISSE HUMAINS
                if (linker.RemainingEnemies() == 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 10f;
                    // The hidden caisse wrappers are shown again only now, once this wave is
                    // cleared, and stay inactive until then.
                    caisse1.SetActive(true);
                    if (nbJoueursActifs == 2)
                    {
                        caisse2.SetActive(true);
                    }
                    playPhase = 7;
                }
                break;
            case 7:
                // Same catch-up test as earlier: the new wave spawns only once the left limit
                // passes the right limit of 10 set in phase 6.
                if (LimitCameraLeft + Time.deltaTime > 10f)
                {
                    InstantiateEnemy(enemiesModel.prisonniers2star[0], -0.7f, false);
                    InstantiateEnemy(enemiesModel.prisonniers2star[4], -1.5f, true);
                    InstantiateEnemy(enemiesModel.prisonniers2star[7], -1f, true);

                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.prisonniers2star[8], -0.92f, false);
                        InstantiateEnemy(enemiesModel.prisonniers2star[1], -1.3f, false);
                    }

                    playPhase = 8;
                }
                break;
            case 8:
                // A fresh group spawns right after the previous one is cleared, without moving the
                // camera, so phases 7 to 9 are one area fought in two groups.
                if (linker.RemainingEnemies() == 0)
                {
                    InstantiateEnemy(enemiesModel.prisonniers2star[1], -0.7f, false);
                    InstantiateEnemy(enemiesModel.prisonniers3star[2], -1.5f, true);
                    InstantiateEnemy(enemiesModel.prisonniers2star[3], -1f, true);

                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.prisonniers2star[4], -0.92f, false);
                        InstantiateEnemy(enemiesModel.prisonniers3star[5], -1.3f, false);
                    }

                    playPhase = 9;
                }
                break;
            case 9:
                if (linker.RemainingEnemies() == 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 12.5f;
                    playPhase = 91;
                }
                break;
            case 91:
                // Both conditions must hold: the camera has reached 12.5 and the second animated
                // tree has been knocked down, so reaching the area without felling the tree keeps
                // the stage here.
                if (LimitCameraLeft + Time.deltaTime > 12.5f && animatedTrees[1].GetComponent<AnimatedTree>().Life <= 0)
                {
                    playPhase = 92;
                    Invoke("NextPhase", 1);
                }
                break;
            case 93:
                // Spawns while one enemy is left, then phase 11 repeats the same one-left test, so
                // the waves in phases 93 and 11 chain without a full clear.
                if (linker.RemainingEnemies() <= 1)
                {
                    InstantiateEnemy(enemiesModel.rasta2star[0], -0.7f, false);
                    InstantiateEnemy(enemiesModel.prisonniers2star[6], -1.5f, true);
                    InstantiateEnemy(enemiesModel.brigand1star[1], -1f, true);

                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.prisonniers2star[2], -0.92f, false);
                        InstantiateEnemy(enemiesModel.rasta2star[1], -1.3f, false);
                    }

                    playPhase = 11;
                }
                break;
            case 11:
                if (linker.RemainingEnemies() <= 1)
                {
                    InstantiateEnemy(enemiesModel.brigand3star[0], -0.7f, false);

                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.brigand3star[1], -0.92f, true);
                    }

                    playPhase = 12;
                }
                break;
            case 12:
                if (linker.RemainingEnemies() == 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 15f;
                    playPhase = 13;
                }
                break;
            case 13:
                if (LimitCameraLeft + Time.deltaTime > 15f)
                {
                    InstantiateEnemy(enemiesModel.brigand3star[0], -0.7f, false);
                    InstantiateEnemy(enemiesModel.rasta2star[0], -0.7f, false);
                    InstantiateEnemy(enemiesModel.prisonniers3star[6], -1.5f, true);

                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.brigand3star[1], -0.92f, true);
                    }

                    playPhase = 14;
                }
                break;
            case 14:
                if (linker.RemainingEnemies() <= 1)
                {
                    InstantiateEnemy(enemiesModel.brigand2star[0], -0.7f, false);
                    InstantiateEnemy(enemiesModel.brigand3star[0], -0.75f, false);
                    InstantiateEnemy(enemiesModel.prisonniers2star[3], -1.5f, true);

                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.prisonniers3star[1], -0.92f, true);
                    }

                    playPhase = 15;
                }
                break;
            case 15:
                if (linker.RemainingEnemies() == 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 19f;
                    playPhase = 16;
                }
                break;
            case 16:
                // Third tree gate, at 19; its Life is also checked at the end of Update, where a
                // further drop to -3 enables a power-up animation.
                if (LimitCameraLeft + Time.deltaTime > 19f && animatedTrees[2].GetComponent<AnimatedTree>().Life <= 0)
                {
                    playPhase = 161;
                    Invoke("NextPhase", 1);
                }
                break;
            case 162:
                if (linker.RemainingEnemies() <= 1)
                {
                    InstantiateEnemy(enemiesModel.brigand3star[1], -0.7f, false);
                    InstantiateEnemy(enemiesModel.rasta3star[0], -0.75f, false);
                    InstantiateEnemy(enemiesModel.prisonniers3star[3], -1.5f, true);

                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.prisonniers3star[1], -0.92f, true);
                    }

                    playPhase = 17;
                }
                break;
            case 17:
                if (linker.RemainingEnemies() == 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 21f;
                    playPhase = 18;
                }
                break;
            case 18:
                if (LimitCameraLeft + Time.deltaTime > 21f)
                {
                    InstantiateEnemy(enemiesModel.rasta3star[1], -0.7f, false);
                    InstantiateEnemy(enemiesModel.rasta3star[0], -0.75f, false);
                    InstantiateEnemy(enemiesModel.prisonniers3star[3], -1.5f, true);
                    InstantiateEnemy(enemiesModel.brigand3star[0], -0.8f, false);

                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.prisonniers3star[1], -0.92f, true);
                    }

                    playPhase = 19;
                }
                break;
            case 19:
                if (linker.RemainingEnemies() == 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 23f;
                    playPhase = 20;
                }
                break;
            case 20:
                if (LimitCameraLeft + Time.deltaTime > 23f)
                {
                    InstantiateEnemy(enemiesModel.cuisiniers3star[1], -0.7f, false);
                    InstantiateEnemy(enemiesModel.rasta3star[0], -0.75f, false);
                    InstantiateEnemy(enemiesModel.prisonniers2star[3], -1.5f, true);
                    InstantiateEnemy(enemiesModel.brigand3star[0], -0.8f, false);

                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.cuisiniers3star[1], -0.92f, true);
                    }

                    playPhase = 21;
                }
                break;
            case 21:
                if (linker.RemainingEnemies() == 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 25f;
                    playPhase = 22;
                }
                break;
            case 22:
                // Fourth tree gate, at 25; the same tree's Life reaching -6 is handled at the end
                // of Update.
                if (LimitCameraLeft + Time.deltaTime > 25f && animatedTrees[3].GetComponent<AnimatedTree>().Life <= 0)
                {
                    playPhase = 221;
                    Invoke("NextPhase", 1);
                }
                break;
            case 222:
                if (linker.RemainingEnemies() <= 1)
                {
                    InstantiateEnemy(enemiesModel.cuisiniers3star[0], -0.7f, false);
                    InstantiateEnemy(enemiesModel.rasta3star[0], -0.75f, false);
                    InstantiateEnemy(enemiesModel.prisonniers3star[1], -1.5f, true);
                    InstantiateEnemy(enemiesModel.prisonniers2star[6], -1f, true);

                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.cuisiniers3star[0], -0.92f, false);
                    }

                    playPhase = 23;
                }
                break;
            case 23:
                if (linker.RemainingEnemies() == 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 28f;
                    playPhase = 24;
                }
                break;
            case 24:
                if (LimitCameraLeft + Time.deltaTime > 28f)
                {
                    InstantiateEnemy(enemiesModel.prisonniers3star[1], -1.5f, true);
                    // This call leaves out the boolean argument, so InstantiateEnemy's default for
                    // it applies; the same holds for the other two-argument calls in phases 24 to
                    // 28.
                    InstantiateEnemy(enemiesModel.prisonniers3star[6], -1.5f);
                    InstantiateEnemy(enemiesModel.prisonniers2star[1], -1f, true);
                    InstantiateEnemy(enemiesModel.prisonniers3star[6], -1f);
                    InstantiateEnemy(enemiesModel.prisonniers2star[1], -0.8f, true);

                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.prisonniers2star[1], -1.2f, true);
                        InstantiateEnemy(enemiesModel.prisonniers3star[6], -1.2f);
                    }

                    playPhase = 25;
                }
                break;
            case 25:
                if (linker.RemainingEnemies() == 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 31f;
                    playPhase = 26;
                }
                break;
            case 26:
                if (LimitCameraLeft + Time.deltaTime > 31f)
                {
                    InstantiateEnemy(enemiesModel.prisonniers3star[7], -1.5f, true);
                    InstantiateEnemy(enemiesModel.prisonniers3star[8], -1.5f);
                    InstantiateEnemy(enemiesModel.brigand3star[1], -1f, true);
                    InstantiateEnemy(enemiesModel.prisonniers2star[9], -1f);
                    InstantiateEnemy(enemiesModel.rasta3star[1], -0.8f, true);

                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.prisonniers3star[6], -1.2f, true);
                        InstantiateEnemy(enemiesModel.prisonniers4star[5], -1.2f);
                    }

                    playPhase = 27;
                }
                break;
            case 27:
                if (linker.RemainingEnemies() == 0)
                {
                    GoImgBlink();
                    LimitCameraRight = 34.5f;
                    playPhase = 28;
                }
                break;
            case 28:
                if (LimitCameraLeft + Time.deltaTime > 34.5f)
                {
                    InstantiateEnemy(enemiesModel.prisonniers4star[1], -1.5f, true);
                    InstantiateEnemy(enemiesModel.prisonniers3star[2], -1.5f);
                    InstantiateEnemy(enemiesModel.prisonniers2star[3], -1f, true);
                    InstantiateEnemy(enemiesModel.cuisiniers3star[1], -1f);
                    InstantiateEnemy(enemiesModel.rasta3star[1], -0.8f, true);

                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.cuisiniers3star[1], -0.8f);
                        InstantiateEnemy(enemiesModel.rasta3star[1], -0.95f, true);
                    }

                    playPhase = 29;
                }
                break;
            // BOSS
            case 29:
                // The boss sequence starts from phase 29 only when DoesPlayPhaseEnd returns true;
                // the phase 28 wave is never checked directly.
                if (DoesPlayPhaseEnd())
                {
                    SwapToCinematicMode();
                    // The players are sent to fixed points near the end of the level, at y = -0.8,
                    // for the boss cinematic.
                    cinematicPlayer1.TargetPosition = new Vector2(33.5f, -0.8f);
                    if (nbJoueursActifs == 2)
                    {
                        cinematicPlayer2.TargetPosition = new Vector2(35f, -0.8f);
                    }
                    playPhase = 30;
                }

                break;
            case 30:
                if (PlayersWalkToPoints(0.8f, 0.6f, false))
                {
                    // Facing is set after the walk so the two players turn opposite ways.
                    player1.PositionRight = true;

                    if (nbJoueursActifs == 2)
                    {
                        player2.PositionRight = false;
                    }

                    playPhase = 31;
                }
                break;
            case 31:
                // This case sets no new phase, so these lines run on every frame while playPhase
                // is 31 and the delayed NextPhase is what moves it to 32.
                player1.CharAnimator.SetBool("sitDown", true);
                player1.WeaponCarried = 0;
                player1.WeaponLife = 0;
                // Clearing the weapon sprite, WeaponCarried and WeaponLife leaves each player with
                // no weapon shown or held going into the boss fight.
                player1.GetComponentInChildren<Weapon>().GetComponent<SpriteRenderer>().sprite = null;
                if (nbJoueursActifs == 2)
                {
                    player2.CharAnimator.SetBool("sitDown", true);
                    player2.WeaponCarried = 0;
                    player2.WeaponLife = 0;
                    player2.GetComponentInChildren<Weapon>().GetComponent<SpriteRenderer>().sprite = null;
                }
                Invoke("NextPhase", 1);
                break;
            case 32: //baisse valeurs de la lumiere générale pour la rendre plus nocturne
                // Lowers the directional light by 0.01 and raises persoLight by 0.006 on each
                // frame, not each second, so the fade length depends on frame rate; starting from
                // 1.0 it takes about 81 frames to fall below 0.2.
                if (GameObject.Find("Directional light").GetComponent<Light>().intensity >= .2f)
                {
                    GameObject.Find("Directional light").GetComponent<Light>().intensity -= .01f;
                    GameObject.Find("persoLight").GetComponent<Light>().intensity += .006f;
                }
                else
                {
                    // Once the light is below 0.2, music fades out and playPhase moves to 302,
                    // which has no case; the invoked NextPhase one second later moves it on.
                    soundManager.MusicFadeOut();
                    Invoke("NextPhase", 1f);
                    playPhase = 302;
                }
                break;
            //pre boss cinematique caméra + soundmanager
            case 303:
                // The pre-boss loop replaces the music faded out in phase 32.
                soundManager.musiqueAudioSource.clip = soundManager.bouclePreBoss;
                soundManager.musiqueAudioSource.Play();
                playPhase = 33;
                // Phase 33 has no case; the 3.5 s NextPhase delay leaves that long with the camera
                // held before the tree shake in phase 34.
                Invoke("NextPhase", 3.5f);
                break;
            case 34: // grand arbre qui tombe dans le feu mort
                // A shake step is applied only when the Animator's shakeIntensity reads 0, so each
                // step waits for the previous shake to reset it. The counter is increased inside
                // the SetInteger call, going 1, 2 ... 6 over six steps; when it is 6 the else
                // branch spawns the boss on the following frame.
                if (animatedTreeBigShakeIntensity <= 5 && animatedTrees[4].GetComponent<Animator>().GetInteger("shakeIntensity") == 0)
                {
                    animatedTrees[4].GetComponent<Animator>().SetInteger("shakeIntensity", animatedTreeBigShakeIntensity += 1);
                }
                //puis boss qui saute en bas du grand arbre
                else if (animatedTreeBigShakeIntensity > 5)
                {
                    // The boss prefab is spawned above the ground at (36, 2) and found through its
                    // child Boss1StateMachine; the state machine is turned off so the
                    // EnemyCinematic component drives the jump instead.
                    boss1 = Instantiate(boss1GO, new Vector3(36, 2), new Quaternion()).GetComponentInChildren<Boss1StateMachine>();
                    boss1.enabled = false;
                    boss1cinematic = boss1.GetComponent<EnemyCinematic>();
                    boss1cinematic.enabled = true;
                    boss1cinematic.PositionRight = false;
                    // The forced sprite, fixed depth of -0.85 and JumpPhase 1 start the scripted
                    // jump down; phase 35 watches JumpPhase.
                    boss1cinematic.ForceJumpDescSprite();
                    boss1cinematic.ForcedProfondeur = -0.85f;
                    boss1cinematic.JumpPhase = 1;


                    playPhase = 35;
                }
                break;
            case 35:
                if (boss1cinematic.JumpPhase == 2)
                {
                    // When the cinematic reports JumpPhase 2, Hauteur is raised by 2.35 once, so
                    // the descent starts from that height; phase 36 waits for it to reach 0 or
                    // below.
                    boss1cinematic.Hauteur += 2.35f;
                    playPhase = 36;
                }
                break;
            // descend jusqua profondeur = z moins un peu, pour ensuite pouvoir le taper au sol en cinématique
            case 36:
                // Landing hands control back: the players stand up from the sitDown pose and are
                // set falling rather than idle, so they play a get-up sequence.
                if (boss1cinematic.Hauteur <= 0)
                {
                    SwapToPlayMode();
                    player1.PositionRight = true;
                    player1.CharAnimator.SetBool("sitDown", false);
                    player1.CharAnimator.Play("idle");
                    player1.IsFalling = true;
                    player1.IsIdle = false;

                    if (nbJoueursActifs == 2)
                    {
                        player2.PositionRight = true;
                        player2.CharAnimator.SetBool("sitDown", false);
                        player2.CharAnimator.Play("idle");
                        player2.IsFalling = true;
                        player2.IsIdle = false;
                    }

                    // Clearing the forced depth and sprite releases the boss from its cinematic
                    // placement, and AddEnemy registers it with linker.
                    boss1cinematic.ForcedProfondeur = 0;
                    boss1cinematic.RemoveForceSprite();
                    linker.AddEnemy(boss1);
                    playPhase = 361;
                }
                break;
            case 361:
                // Each player is moved horizontally by its own speed for this frame only, while
                // phase 361 lasts.
                player1.WrapperTranslate(player1.DeterminePlayerSpeed().x * Time.deltaTime, 0 , 0);
                if (nbJoueursActifs == 2)
                {
                    player2.WrapperTranslate(player2.DeterminePlayerSpeed().x * Time.deltaTime, 0, 0);
                }

                // Only player1's state is checked; once it is idle, not falling and not standing
                // up, the boss intro screen is shown.
                if (!player1.IsFalling && !player1.IsStandingUp && player1.IsIdle)
                {
                    Vector3 v3 = Camera.main.transform.position;
                    v3.z = -50;
                    // The screen is placed at the main camera's x and y with z forced to -50, and
                    // the normal UI is hidden while it is shown.
                    UIBossScreenInstance = Instantiate(UIBossScreen, v3, new Quaternion());
                    UI.SetActive(false);

                    playPhase = 362;
                    // Phase 362 has no case; the screen stays up for the 4 s before NextPhase, and
                    // phase 363 removes it.
                    Invoke("NextPhase", 4);
                    SwapToCinematicMode();
                }
                break;
            case 363:
                // Destroying the screen and turning the UI back on must go together, or the HUD
                // would stay hidden for the dialogue and fight.
                Destroy(UIBossScreenInstance);
                UI.SetActive(true);
                playPhase = 37;
                break;
            // discussions
            case 37: {
                // The braces give PT2 its own scope; without them it would share the switch
                // block's scope and clash with the PT2 declared inside case 4's if block.
                var PT2 = new ProgressiveText(avatarsChatbox.sprites[3], langRecords.GetLine(45), 0.06f, 0.5f, true, 0);
                var PT3 = new ProgressiveText(avatarsChatbox.sprites[3], langRecords.GetLine(46), 0.06f, 0.5f, true, 0);
                var PT4 = new ProgressiveText(avatarsChatbox.sprites[3], langRecords.GetLine(47), 0.06f, 0.5f, true, 0);
                
                showProgTxt.StartNewText(new ProgressiveText[] { PT2, PT3, PT4 }, false);
                playPhase = 38;
                break;
            }
                
            case 38:
                // The fight starts only after the three boss lines finish, polled through
                // CoroutineEnded as in phase 5.
                if (showProgTxt.CoroutineEnded)
                {
                    SwapToPlayMode();
                    GoImgBlink();


                    // The life bar is bound to the boss before its state machine is enabled, so it
                    // reads this instance from the first fight frame.
                    GameObject.Find("BossUI_5_1").GetComponentInChildren<BossLifeBar>().boss = boss1;
                    
                    // Control passes from the cinematic component to the state machine; only one
                    // of the two is enabled at a time.
                    boss1.enabled = true;
                    boss1cinematic.enabled = false;
                    // Boss life depends on player count and is set here, overriding any value from
                    // the prefab, then stored in boss1defaultLife and passed to the animator as
                    // bossMaxLife.
                    boss1.Life = nbJoueursActifs == 2 ? 350 : 280;
                    boss1defaultLife = boss1.Life;
                    boss1.CharAnimator.SetInteger("bossMaxLife", boss1.Life);


                    // on change musique juste avant que le combat contre le boss commence
                    soundManager.musiqueAudioSource.clip = soundManager.bossMusic;
                    soundManager.musiqueAudioSource.Play();

                    playPhase = 381;
                }
                break;


            // boss avec gardes:
            case 381:
                // Guard waves start as boss life falls past sevenths of its starting value. With
                // 280 life the thresholds are 240, 200, 160, 120 and 80 across phases 381 to 40;
                // with 350 they are 300, 250, 200, 150 and 100. Each phase spawns once and then
                // waits for the next threshold, so a large hit can cross several thresholds over
                // consecutive frames.
                if (boss1.Life <= Mathf.RoundToInt(boss1defaultLife * 6.0f / 7.0f))
                {
                    InstantiateEnemy(enemiesModel.guardians3star[1], -0.7f, false, 0, false);
                    InstantiateEnemy(enemiesModel.guardians3star[0], -1.2f, false, 0, false);
                    InstantiateEnemy(enemiesModel.guardians3star[3], -0.8f, false, 0, false);

                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.guardians3star[2], -1f, false, 0, false);
                        InstantiateEnemy(enemiesModel.guardians3star[4], -1.5f, false, 0, false);
                    }

                    playPhase = 382;

                }
                break;
            case 382:
                if (boss1.Life <= Mathf.RoundToInt(boss1defaultLife * 5.0f / 7.0f))
                {
                    InstantiateEnemy(enemiesModel.guardians3star[1], -0.7f, false, 0, false);
                    InstantiateEnemy(enemiesModel.guardians4star[0], -1.2f, false, 0, false);
                    InstantiateEnemy(enemiesModel.guardians3star[3], -0.8f, false, 0, false);

                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.guardians4star[2], -1f, false, 0, false);
                        InstantiateEnemy(enemiesModel.guardians3star[4], -1.5f, false, 0, false);
                    }

                    playPhase = 383;

                }
                break;
            case 383:
                if (boss1.Life <= Mathf.RoundToInt(boss1defaultLife * 4.0f / 7.0f))
                {
                    InstantiateEnemy(enemiesModel.guardians4star[1], -0.7f, false, 0, false);
                    InstantiateEnemy(enemiesModel.guardians4star[0], -1.2f, false, 0, false);
                    InstantiateEnemy(enemiesModel.guardians4star[3], -0.8f, false, 0, false);

                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.guardians4star[2], -1f, false, 0, false);
                        InstantiateEnemy(enemiesModel.guardians4star[4], -1.5f, false, 0, false);
                    }

                    playPhase = 39;

                }
                break;
            case 39:
                if (boss1.Life <= Mathf.RoundToInt(boss1defaultLife * 3.0f / 7.0f))
                {
                    InstantiateEnemy(enemiesModel.guardians4star[1], -0.7f, false, 0, false);
                    InstantiateEnemy(enemiesModel.guardians4star[0], -1.2f, false, 0, false);
                    InstantiateEnemy(enemiesModel.rasta3star[1], -0.8f, false, 0, false);

                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.guardians4star[2], -1f, false, 0, false);
                        InstantiateEnemy(enemiesModel.rasta3star[1], -0.8f, true, 0, false);
                    }

                    playPhase = 40;

                }
                break;
            case 40:
                if (boss1.Life <= Mathf.RoundToInt(boss1defaultLife * 2.0f / 7.0f))
                {
                    InstantiateEnemy(enemiesModel.guardians4star[1], -0.7f, false, 0, false);
                    InstantiateEnemy(enemiesModel.guardians4star[0], -1.2f, false, 0, false);
                    InstantiateEnemy(enemiesModel.cuisiniers3star[1], -0.8f, false, 0, false);

                    if (nbJoueursActifs == 2)
                    {
                        InstantiateEnemy(enemiesModel.cuisiniers3star[0], -1f, false, 0, false);
                    }

                    playPhase = 401;
                }
                break;
            case 401:
                if (boss1.Life <= 0)
                {
                    // on coupe la musique
                    soundManager.musiqueAudioSource.Stop();

                    // When the boss dies, every object tagged enemy still in the scene is found
                    // and its Life set to 0, so leftover guards do not keep the fight going.
                    GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");

                    foreach (GameObject e in enemies)
                    {
                        var ene = e.GetComponent<EnemyStateMachine>();
                        ene.Life = 0;
                    }
                    playPhase = 41;
                }
                break;
            case 41:
                if (DoesPlayPhaseEnd())
                {
                    SwapToCinematicMode();
                    // The players walk to x 39 and 38 while keeping their current y, so only
                    // horizontal movement is scripted here.
                    cinematicPlayer1.TargetPosition = new Vector2(39, cinematicPlayer1.WrapperPosition.y);
                    if (nbJoueursActifs == 2)
                    {
                        cinematicPlayer2.TargetPosition = new Vector2(38, cinematicPlayer2.WrapperPosition.y);
                    }

                    playPhase = 42;
                }

                break;
            case 42:
                //une fois les joueurs arrivés ==> fondu noir
                if (PlayersWalkToPoints(0.8f, 0.8f, false))
                {
                    // The fade starts as a coroutine on this object once both players arrive;
                    // phase 43 has no case, so the switch does nothing more after this.
                    StartCoroutine(GameObject.Find("UI_fade/FadeBG").GetComponent<FadeBG>().StartFadeIn());
                    playPhase = 43;
                }
                break;
        }

        // gere la fin de l'arbre penché
        if (animatedTrees[2].GetComponent<AnimatedTree>().Life <= -3)
        {
            // These checks run on every unpaused frame in any phase; tree Life keeps dropping
            // below zero after it falls, and at -3 for the third tree the power-up animator is
            // enabled.
            GameObject.Find("powerUpFallingTree3").GetComponent<Animator>().enabled = true; // "hack"
        }

        // The fourth tree has the same check with a deeper threshold of -6 before its power-up
        // animator is enabled.
        if (animatedTrees[3].GetComponent<AnimatedTree>().Life <= -6)
        {
            GameObject.Find("powerUpFallingTree4").GetComponent<Animator>().enabled = true; // "hack"
        }
    }
}
