/*
 * Plays the character-presentation cutscene as a state machine on playPhase, with one step run per
 * frame. Awake spawns the two player prefabs, finds a third character already in the scene, and
 * puts all three under cinematic control with their gameplay scripts and detection turned off.
 * Start sets up the general and the two guards with their first targets, and starts music only if
 * none is playing. Update then steps through these stages: camera scroll, overlay fade, enemies
 * walking in, dialogue, the selection menu, doors opening, everyone walking off, and finally the
 * save-data lives being copied and a fade started. Phases 1, 6 and 13 have no code that advances
 * them; they wait on the delayed NextPhase calls.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

//Gestion de la cam&#233;ra / de l'environnement dans l'&#233;cran de pr&#233;sentation des personnages
public class CameraCharSelectScreen : CameraMoves
{
    /// <summary>
    /// Start assigns this clip to the Musique source only when that source has no clip, so music
    /// already playing from an earlier scene is not restarted.
    /// </summary>
    public AudioClip musiqueCharcSelect;
    /// <summary>
    /// Parent whose child SpriteRenderers are faded to transparent in phase 2.
    /// </summary>
    GameObject overlay;
    /// <summary>
    /// Scroll speed for phase 0; it starts at 0.5 in Start and grows by 1.5 per second, so after
    /// one second it is 2.0.
    /// </summary>
    float speed;
    /// <summary>
    /// Third character, found in the scene rather than instantiated; only phase 16 sets its Life.
    /// </summary>
    [HideInInspector]
    public PlayableChar player3;
    

    [HideInInspector]
    public CinematicChar cinematicPlayer3;
    /// <summary>
    /// Each child Animator gets its "open" bool set in phase 12.
    /// </summary>
    GameObject doors;    

    /// <summary>
    /// Each actor is held twice: the cinematic component does the walking, and the state machine
    /// gives access to the animator and state flags.
    /// </summary>
    EnemyCinematic bossGeneralCinematic;
    EnemyCinematic gard1Cinematic;
    EnemyCinematic gard2Cinematic;
    EnemyStateMachine bossGeneral;
    EnemyStateMachine gard1;
    EnemyStateMachine gard2;

    /// <summary>
    /// Phase 11 swaps these two lights when the menu appears.
    /// </summary>
    Light directionLight;
    Light cellLight;
    /// <summary>
    /// Hidden in Awake and shown in phase 11; phase 12 waits until it is inactive again.
    /// </summary>
    GameObject menuCharacSelect;
    int model1;
    int model2;

    public override void Awake()
    {
        // Base camera state: no pending camera move, no enemies, two active players.
        deltaCameraMove = 0.0f;
        enemyNumber = 0;
        nbJoueursActifs = 2;
        directionLight = GameObject.Find("DirectionalLight").GetComponent<Light>();
        cellLight = GameObject.Find("CellLight").GetComponent<Light>();
        menuCharacSelect = GameObject.Find("MenuCharacSelect");
        // The reference is taken before the menu is deactivated, because GameObject.Find does not
        // return inactive objects.
        menuCharacSelect.SetActive(false);
        doors = GameObject.Find("doors");
        GameObject goGlobalDataManager = GameObject.Find("GlobalDataManager");
        GameObject track = new GameObject();
        GameObject AvatarsChatbox = GameObject.Find("AvatarsChatbox");
        // The chatbox pieces are looked up optionally here, but phases 4, 8 and 10 use
        // avatarsChatbox and showProgTxt without checks.
        if (AvatarsChatbox != null)
        {
            avatarsChatbox = AvatarsChatbox.GetComponent<AvatarSpritesChatbox>();
        }
        GameObject ChatText = GameObject.Find("ChatText");
        if (ChatText != null)
        {
            showProgTxt = ChatText.GetComponent<ShowProgressiveText>();
        }
        // current save data
        if (goGlobalDataManager == null)
        {
            // Without a GlobalDataManager in the scene, everything below is skipped, including
            // spawning and linking the players.
            return;
        }
        globalDataManager = goGlobalDataManager.GetComponent<GlobalDataManager>();
        langRecords = globalDataManager.GetComponent<LangRecords>();                                

        // Loads saved data before anything reads currentSaveData: Start logs Nb_players and phase
        // 16 copies lives and continues from it.
        globalDataManager.LoadUserData();

        //the player A
        track = sauvageonneObj;
        // Player A's prefab is sauvageonneObj, parented under playersParent and renamed so the
        // "player1_wrapper/animator" path lookup below can find it.
        GameObject go = Instantiate(track, new Vector3(player1pos.x, player1pos.y, player1pos.y), new Quaternion(), playersParent);
        go.name = "player1_wrapper";
        
        GameObject track2 = new GameObject();
        // Player B's prefab is vikingObj, spawned the same way and renamed to player2_wrapper.
        track2 = vikingObj;                

        //the player B
        GameObject go2 = Instantiate(track2, new Vector3(player2pos.x, player2pos.y, player2pos.y), new Quaternion(), playersParent);
        go2.name = "player2_wrapper";

        linker = Camera.main.GetComponent<EnemiesToPlayersLinker>();

        // These lookups depend on the wrapper names set just above; player3_wrapper must already
        // exist in the scene, since it is not spawned here.
        player1 = GameObject.Find("player1_wrapper/animator").GetComponent<PlayableChar>();
        cinematicPlayer1 = player1.GetComponent<CinematicChar>();
        player2 = GameObject.Find("player2_wrapper/animator").GetComponent<PlayableChar>();
        cinematicPlayer2 = player2.GetComponent<CinematicChar>();

        player3 = GameObject.Find("player3_wrapper/animator").GetComponent<PlayableChar>();
        cinematicPlayer3 = player3.GetComponent<CinematicChar>();

        // All three start in the "prisonniere" pose; player3's Animator is reached through
        // GetComponent rather than CharAnimator.
        player1.CharAnimator.SetBool("prisonniere", true);
        player2.CharAnimator.SetBool("prisonniere", true);
        player3.GetComponent<Animator>().SetBool("prisonniere", true);

        //We Initialize players LIFE here
        player1.Life = 200;
        player2.Life = 200;
        //désactiver les scripts des joueurs + hurtbox pour qu'ils ne puissent pas être detectés
        player1.enabled = false;
        player2.enabled = false;
        player3.enabled = false;
        // Only players 1 and 2 have their hurtbox, wrapper collider and rigidbody turned off here;
        // for player3, Start turns off only its HurtBoxTrigger and AnimatorRigidBody.
        player1.HurtBoxTrigger.enabled = false;
        player2.HurtBoxTrigger.enabled = false;
        player1.WrapperCollider.enabled = false;
        player2.WrapperCollider.enabled = false;
        player1.RigidBody.simulated = false;
        player2.RigidBody.simulated = false;
        // The CinematicChar components take over movement; the 0.95 scale set below is overwritten
        // every frame by Update.
        cinematicPlayer1.enabled = true;
        cinematicPlayer2.enabled = true;
        cinematicPlayer3.enabled = true;
        cinematicPlayer1.forcedScale = 0.95f;
        cinematicPlayer2.forcedScale = 0.95f;
        cinematicPlayer3.forcedScale = 0.95f;
        // The sequence starts at phase 0, the camera scroll.
        playPhase = 0;
        overlay = GameObject.Find("overlay");
    }

	// Use this for initialization
	public override void Start()
    {
        base.Start();             
        // Physics is switched off on the animator bodies of all three characters, so only
        // cinematic movement places them.
        player1.AnimatorRigidBody.simulated = false;
        player2.AnimatorRigidBody.simulated = false;
        player3.AnimatorRigidBody.simulated = false;        
        player1.HurtBoxTrigger.enabled = false;
        player2.HurtBoxTrigger.enabled = false;
        player3.HurtBoxTrigger.enabled = false;
        AudioSource musiqueAudioSource = GameObject.Find("SoundManager/Musique").GetComponent<AudioSource>();

        // Music starts only if the Musique source has no clip yet.
        if (musiqueAudioSource.clip == null)
        {
            musiqueAudioSource.clip = musiqueCharcSelect;
            musiqueAudioSource.Play();
        } 
        // Reads currentSaveData, so this needs the GlobalDataManager that Awake found.
        Debug.Log("globalDataManager.Nb_players " + globalDataManager.currentSaveData.Nb_players);
        // The general idles at scale 1 and is drawn at sorting order 0. His target keeps his
        // current y, so his walk in phase 3 is horizontal to x = -1.02.
        bossGeneralCinematic = GameObject.Find("bossGeneral_wrapper/animator").GetComponent<EnemyCinematic>();
        bossGeneralCinematic.GetComponent<Animator>().Play("idle");
        bossGeneralCinematic.forcedScale = 1f;
        bossGeneralCinematic.TargetPosition = new Vector2(-1.02f, bossGeneralCinematic.WrapperPosition.y);
        bossGeneralCinematic.CharRenderer.sortingOrder = 0;
        bossGeneral = bossGeneralCinematic.GetComponent<EnemyStateMachine>();

        gard1Cinematic = GameObject.Find("gard1_wrapper/animator").GetComponent<EnemyCinematic>();
        gard2Cinematic = GameObject.Find("gard2_wrapper/animator").GetComponent<EnemyCinematic>();

        // The guards move through their cinematic components, while their state machines are
        // disabled and cannot be hurt by fury.
        gard1Cinematic.enabled = true;
        gard1Cinematic.TargetPosition = new Vector2(0.68f, -0.45f);
        gard1 = gard1Cinematic.GetComponent<EnemyStateMachine>();
        gard1.enabled = false;
        gard2Cinematic.enabled = true;
        gard2Cinematic.TargetPosition = new Vector2(0.9f, -0.75f);
        gard2 = gard2Cinematic.GetComponent<EnemyStateMachine>();
        gard2.enabled = false;
        // The guards' scales are fixed here, unlike the players', whose scale Update recomputes
        // each frame from their height.
        gard1Cinematic.forcedScale = 1.06f;
        gard2Cinematic.forcedScale = 1.1f;
        gard1.canBeDamagedByFury = false;
        gard2.canBeDamagedByFury = false;
        //move view to show players
        cameraMainTargetPosition = Vector2.zero;
        
        // Initial scroll speed, which phase 0 increases every frame.
        speed = 0.5f;
                        
        //reset les points de vie des joueurs
        player1.Life = 200;
        player2.Life = 200;
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();
        // Scale follows depth: at y = -0.6 the scale is 0.9 + 0.15 = 1.05, and at y = 0 it is 0.9,
        // so lower characters are drawn larger.
        cinematicPlayer1.forcedScale = 0.9f - cinematicPlayer1.WrapperPosition.y * 0.25f;
        cinematicPlayer2.forcedScale = 0.9f - cinematicPlayer2.WrapperPosition.y * 0.25f;
        cinematicPlayer3.forcedScale = 0.9f - cinematicPlayer3.WrapperPosition.y * 0.25f;


        // Each case runs once per frame until it changes playPhase; once it reaches 17, no case
        // matches and only the scaling above keeps running.
        switch (playPhase)
        {
            case 0://apparition du général
                speed += 1.5f * Time.deltaTime;
                // Once the scroll reports arrival, the phase moves to 1, which has no case, and
                // NextPhase is scheduled 0.5 s later.
                if (CameraMainCinematicScroll(1f, speed) == true)
                {
                    playPhase = 1;
                    Invoke("NextPhase", 0.5f);
                }
                break;                           
            case 2://apparition du fond plus clair
                                    
                // Alpha drops by 0.4 per second, so a fully opaque sprite takes 2.5 s. The phase
                // becomes 3 as soon as any one child reaches zero, and the other children keep the
                // alpha they had on that frame.
                foreach (SpriteRenderer overlaySprite in overlay.GetComponentsInChildren<SpriteRenderer>())
                {
                    Color newColor = overlaySprite.color;
                    newColor.a -= 0.4f * Time.deltaTime;
                    if (newColor.a <= 0)
                    {
                        newColor.a = 0;
                        playPhase = 3;
                    }
                    overlaySprite.color = newColor;
                }
                
                break;
            case 3:
                // All three actors walk every frame, and each one that arrives is frozen in its
                // pose. The phase advances only on a frame where all three WalkToPoint calls
                // return true.
                p1ok = bossGeneralCinematic.WalkToPoint(bossGeneralCinematic.TargetPosition, 0.8f, 0.6f, true, true);
                if(p1ok)
                    bossGeneralCinematic.GetComponent<Animator>().SetBool("wait", true);
                p2ok = gard1Cinematic.WalkToPoint(gard1Cinematic.TargetPosition, 0.8f, 0.6f, true, true);
                if(p2ok)
                {                    
                    gard1Cinematic.IsWalking = false;
                    gard1.CharAnimator.Play("gard_crossedArms");                    
                }
                bool p3ok = gard2Cinematic.WalkToPoint(gard2Cinematic.TargetPosition, 0.8f, 0.6f, true, true);
                if(p3ok)
                {
                    gard2Cinematic.IsWalking = false;
                    gard2.CharAnimator.Play("gard_crossedArms");
                }
                if (p1ok && p2ok && p3ok)
                    playPhase = 4;
                break;
            case 4://bruit du général
                ProgressiveText pt1 = new ProgressiveText(avatarsChatbox.sprites[0], langRecords.GetLine(122), 0.06f, 0.5f, false, 0, 24, false);
                ProgressiveText pt2 = new ProgressiveText(avatarsChatbox.sprites[0], langRecords.GetLine(123), 0.06f, 0.5f, false, 0, 24, false);
                ProgressiveText pt3 = new ProgressiveText(avatarsChatbox.sprites[0], langRecords.GetLine(124), 0.06f, 0.5f, false, 0, 24, false);
                ProgressiveText pt4 = new ProgressiveText(avatarsChatbox.sprites[0], langRecords.GetLine(125), 0.06f, 0.5f, false, 0, 24, false);
                ProgressiveText pt5 = new ProgressiveText(avatarsChatbox.sprites[1], langRecords.GetLine(126), 0.06f, 0.5f, true, 0.2f, 24, true);
                ProgressiveText pt6 = new ProgressiveText(avatarsChatbox.sprites[0], langRecords.GetLine(127), 0.06f, 0.5f, false, 0, 24, false);
                ProgressiveText pt7 = new ProgressiveText(avatarsChatbox.sprites[1], langRecords.GetLine(128), 0.06f, 0.5f, true, 0.2f, 24, true);
                ProgressiveText pt8 = new ProgressiveText(avatarsChatbox.sprites[0], langRecords.GetLine(129), 0.06f, 0.5f, false, 0.2f, 36, false);
                ProgressiveText pt9 = new ProgressiveText(avatarsChatbox.sprites[0], langRecords.GetLine(130), 0.06f, 0.5f, false, 0.5f, 48, false);
                ProgressiveText pt10 = new ProgressiveText(avatarsChatbox.sprites[0], langRecords.GetLine(131), 0.06f, 0.5f, false, 0.3f, 40, false);
                showProgTxt.StartNewText(new ProgressiveText[] { pt1, pt2, pt3, pt4, pt5, pt6, pt7, pt8, pt9, pt10}, false);
                playPhase = 5;
                break;
            case 5:
                // Polls the text coroutine. When it ends, the general does his chargedKick, gets a
                // new target at x = 0, and NextPhase is scheduled 4 s later.
                if(showProgTxt.CoroutineEnded)
                {                    
                    bossGeneral.CharAnimator.Play("chargedKick");
                    playPhase = 6;
                    Invoke("NextPhase", 4f);
                    bossGeneralCinematic.TargetPosition = new Vector2(0f, bossGeneralCinematic.WrapperPosition.y);
                    bossGeneral.IsWaiting = false;
                }
                
                break;
            case 6://wait point
                // While waiting, the general's IsWalking flag is cleared every frame.
                bossGeneral.IsWalking = false;
                
                break;
            case 7://le général s'avance apres le wait point
                // The general walks to x = 0 and is set waiting on arrival, which moves the
                // sequence to the next dialogue.
                if (bossGeneralCinematic.WalkToPoint(bossGeneralCinematic.TargetPosition, 0.8f, 0.6f, true, true))
                {
                    bossGeneral.IsWaiting = true;
                    playPhase = 8;
                }                    
                break;
            case 8://bruit de général
                pt1 = new ProgressiveText(avatarsChatbox.sprites[0], langRecords.GetLine(132), 0.06f, 0.5f, false, 0, 24, false);
                pt2 = new ProgressiveText(avatarsChatbox.sprites[2], langRecords.GetLine(133), 0.06f, 0.5f, true, 0.2f, 35, true);
                pt3 = new ProgressiveText(avatarsChatbox.sprites[0], langRecords.GetLine(134), 0.06f, 0.5f, false, 0, 24, false);
                pt4 = new ProgressiveText(avatarsChatbox.sprites[2], langRecords.GetLine(135), 0.06f, 0.5f, true, 0.2f, 35, true);
                pt5 = new ProgressiveText(avatarsChatbox.sprites[0], langRecords.GetLine(136), 0.06f, 0.5f, false, 0, 24, false);
                showProgTxt.StartNewText(new ProgressiveText[] { pt1, pt2, pt3, pt4, pt5 }, false);
                bossGeneralCinematic.TargetPosition = new Vector2(3.15f, bossGeneralCinematic.WrapperPosition.y);
                gard1Cinematic.TargetPosition = new Vector2(1.94f, gard1Cinematic.WrapperPosition.y);
                gard2Cinematic.TargetPosition = new Vector2(2.37f, gard2Cinematic.WrapperPosition.y);

                playPhase = 9;

                break;
            case 9://garde s'en va
                // Movement begins only after the dialogue ends. Guards still walking replay
                // "walk", and each guard that arrives turns with PositionRight = false and crosses
                // its arms.
                if(showProgTxt.CoroutineEnded)
                {
                    bossGeneral.IsWaiting = false;
                    p1ok = bossGeneralCinematic.WalkToPoint(bossGeneralCinematic.TargetPosition, 0.8f, 0.6f, true, true);
                    if(p1ok)
                       bossGeneralCinematic.IsWalking = false;
                    p2ok = gard1Cinematic.WalkToPoint(gard1Cinematic.TargetPosition, 0.8f, 0.6f, true, true);
                    if (p2ok)
                    {
                        gard1Cinematic.IsWalking = false;
                        gard1.CharAnimator.Play("gard_crossedArms");
                        gard1.PositionRight = false;
                    }
                    else
                        gard1.CharAnimator.Play("walk");

                    p3ok = gard2Cinematic.WalkToPoint(gard2Cinematic.TargetPosition, 0.8f, 0.6f, true, true);
                    if (p3ok)
                    {
                        gard2Cinematic.IsWalking = false;
                        gard2.CharAnimator.Play("gard_crossedArms");
                        gard2.PositionRight = false;
                    }
                    else
                        gard2.CharAnimator.Play("walk");
                    if (p1ok && p2ok && p3ok)
                        playPhase = 10;
                }
                break;
            case 10://avance
                
                pt1 = new ProgressiveText(avatarsChatbox.sprites[2], langRecords.GetLine(137), 0.06f, 0.5f, true, 0.2f, 35, true);
                showProgTxt.StartNewText(new ProgressiveText[] { pt1 }, false);
                cinematicPlayer1.TargetPosition = new Vector2(-1f, -0.6f);
                cinematicPlayer2.TargetPosition = new Vector2(0.35f, -0.6f);
                cinematicPlayer3.TargetPosition = new Vector2(1.35f, -0.6f);
                
                playPhase = 11;
                break;
            case 11://affichage du menu de sélection
                
                // Once the line ends, the directional light goes off, the cell light comes on, and
                // the selection menu is shown.
                if(showProgTxt.CoroutineEnded)
                {                    
                    directionLight.enabled = false;
                    cellLight.enabled = true;
                    menuCharacSelect.SetActive(true);
                    playPhase++;
                }                
                
                break;
            case 12:
                // Waits until the selection menu has been deactivated, then opens every door
                // animator. The phase moves to 13, which has no case, and NextPhase is scheduled 1
                // s later.
                if(menuCharacSelect.activeSelf == false)
                {
                    foreach (Animator anim in doors.GetComponentsInChildren<Animator>())
                    {
                        anim.SetBool("open", true);
                    }                    
                    playPhase ++;
                    Invoke("NextPhase", 1);
                }
                break;
            
            case 14://sortie de champ
                
                // The players walk to the line-up at the slower speed 0.2 and face right as each
                // one arrives.
                p1ok = cinematicPlayer1.WalkToPoint(cinematicPlayer1.TargetPosition, 0.2f, 0.6f, true, true);
                if(p1ok == true)
                {
                    cinematicPlayer1.IsWalking = false;
                    cinematicPlayer1.PositionRight = true;
                }
                p2ok = cinematicPlayer2.WalkToPoint(cinematicPlayer2.TargetPosition, 0.2f, 0.6f, true, true);
                if (p2ok == true)
                {
                    cinematicPlayer2.IsWalking = false;
                    cinematicPlayer2.PositionRight = true;
                }
                p3ok = cinematicPlayer3.WalkToPoint(cinematicPlayer3.TargetPosition, 0.2f, 0.6f, true, true);
                if (p3ok == true)
                {
                    cinematicPlayer3.IsWalking = false;
                    cinematicPlayer3.PositionRight = true;
                }
                if(p1ok && p2ok && p3ok)
                {
                    // Once all three are lined up, each is sent to x = 3.5; all three targets use
                    // player 1's current y.
                    cinematicPlayer1.TargetPosition = new Vector2(3.5f, cinematicPlayer1.WrapperPosition.y);
                    cinematicPlayer2.TargetPosition = new Vector2(3.5f, cinematicPlayer1.WrapperPosition.y);
                    cinematicPlayer3.TargetPosition = new Vector2(3.5f, cinematicPlayer1.WrapperPosition.y);
                    playPhase++;
                }                
                break;

            case 15://sortie de champ
                // The players walk off at 0.8. When all three arrive, their cinematic scripts are
                // disabled, and the guards are set to idle and sent to x = 3.5.
                p1ok = cinematicPlayer1.WalkToPoint(cinematicPlayer1.TargetPosition, 0.8f, 0.6f, true, true);
                if (p1ok == true)
                    cinematicPlayer1.IsWalking = false;
                p2ok = cinematicPlayer2.WalkToPoint(cinematicPlayer2.TargetPosition, 0.8f, 0.6f, true, true);
                if (p2ok == true)
                    cinematicPlayer2.IsWalking = false;
                p3ok = cinematicPlayer3.WalkToPoint(cinematicPlayer3.TargetPosition, 0.8f, 0.6f, true, true);
                if (p3ok == true)
                    cinematicPlayer3.IsWalking = false;
                if (p1ok && p2ok && p3ok)
                {
                    cinematicPlayer1.enabled = false;
                    cinematicPlayer2.enabled = false;
                    cinematicPlayer3.enabled = false;
                    gard1Cinematic.TargetPosition = new Vector2(3.5f, gard1Cinematic.WrapperPosition.y);
                    gard2Cinematic.TargetPosition = new Vector2(3.5f, gard2Cinematic.WrapperPosition.y);
                    gard1.CharAnimator.Play("idle");
                    gard2.CharAnimator.Play("idle");
                    playPhase++;
                }
                break;
            case 16:
                // When both guards arrive, Life and FuryPoints are reset for all three characters.
                // Lives, lives per continue and continues are copied from the save data for
                // players 1 and 2 only.
                p1ok = gard1Cinematic.WalkToPoint(gard1Cinematic.TargetPosition, 0.8f, 0.6f, true, true);
                if (p1ok == true)
                    gard1Cinematic.IsWalking = false;
                p2ok = gard2Cinematic.WalkToPoint(gard2Cinematic.TargetPosition, 0.8f, 0.6f, true, true);
                if (p2ok == true)
                    gard2Cinematic.IsWalking = false;
                if (p1ok && p2ok)
                {
                    player1.Life = 200;
                    player1.FuryPoints = 0f;
                    player2.Life = 200;
                    player2.FuryPoints = 0f;
                    player3.Life = 200;
                    player3.FuryPoints = 0f;
                    player1.Lifes = globalDataManager.currentSaveData.P1_lifes;
                    player1.LifesPerContinue = globalDataManager.currentSaveData.P1_lifesPerContinue;
                    player1.Continues = globalDataManager.currentSaveData.P1_continues;
                    player2.Lifes = globalDataManager.currentSaveData.P2_lifes;
                    player2.LifesPerContinue = globalDataManager.currentSaveData.P2_lifesPerContinue;
                    player2.Continues = globalDataManager.currentSaveData.P2_continues;

                    // The fade coroutine runs on this component, and playPhase moves to 17, which
                    // ends the sequence.
                    StartCoroutine(GameObject.Find("UI_fade/FadeBG").GetComponent<FadeBG>().StartFadeIn());
                    playPhase ++;
                }
                break;
        }
        
    }

    //Exécuté après Update
    public override void LateUpdate()
    {
        // No extra work after Update beyond the base camera's LateUpdate.
        base.LateUpdate();
    }
}
