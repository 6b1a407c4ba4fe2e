/*
 * Runs a scrolling stage with acid pits in three parts: an intro walk and dialogue, a chain of
 * enemy waves driven by playPhase, and a cinematic exit ending in a fade. Each unpaused Update
 * first checks every player, and every enemy tagged "enemy", for falling into acid and for being
 * off screen; then it runs the case for the current phase. Each case waits for its condition (the
 * camera limit reached, an enemy count, or text finished) before it spawns, unlocks or moves the
 * next limit, and then sets the next phase number. A fall into acid is a sequence stored in each
 * character's FallingIntoAcidPhase. The hatch colliders found at Start decide whether acid under a
 * hatch counts.
 */
using UnityEngine;

public class CameraStage_8_3 : CameraMoves
{

    /// <summary>
    /// Start assigns this clip to the attached AudioSource and starts it playing.
    /// </summary>
    public AudioClip ambiant;

    /// <summary>
    /// Parent of the wall and ground colliders meant for enemies. Phases switch single children on
    /// or off by index (1 to 5), and CheckEnemyPushedOutOfScreen makes an enemy ignore all of them
    /// while it is off screen.
    /// </summary>
    public GameObject wallGroundForEnemies;

    /// <summary>
    /// Filled by GetComponent in Start, so the object carrying this script must also have an
    /// AudioSource.
    /// </summary>
    [HideInInspector]
    public AudioSource audioSource;

    /// <summary>
    /// Acid areas found under the "acidSurfaces" object; IsCharacterFallInAcid tells them apart by
    /// GameObject name.
    /// </summary>
    AcidSurface[] acidSurfaces;
    /// <summary>
    /// Colliders of the hatches over acid3, acid4 and acid5. A character touching one of these
    /// while touching its acid does not fall in.
    /// </summary>
    PolygonCollider2D hatch3collider;
    PolygonCollider2D hatch4collider;
    PolygonCollider2D hatch5collider;
    /// <summary>
    /// Hatch component of hatch5, kept so phase 16 can disable it and close its animator.
    /// </summary>
    Hatch hatch5;

    public override void Start()
    {

        base.Start();

        audioSource = GetComponent<AudioSource>();
        // Volume and mute are copied from the sound-effect source once, here; nothing in this
        // class updates them afterwards.
        audioSource.volume = soundManager.soundEffectAudioSource.volume;
        audioSource.mute   = soundManager.soundEffectAudioSource.mute;
        audioSource.clip = ambiant;
        audioSource.Play();

        // Each Find below must succeed, because its result is used at once; a missing or renamed
        // object throws at Start.
        acidSurfaces        = GameObject.Find("acidSurfaces").GetComponentsInChildren<AcidSurface>();
        hatch3collider      = GameObject.Find("hatch3_8_3").GetComponent<PolygonCollider2D>();
        hatch4collider      = GameObject.Find("hatch4_8_3").GetComponent<PolygonCollider2D>();
        hatch5collider      = GameObject.Find("hatch5_8_3").GetComponent<PolygonCollider2D>();
        hatch5 = hatch5collider.GetComponent<Hatch>();

        // The stage opens in cinematic mode with the players walking to their starting marks, and
        // phase 0 waits for them to arrive.
        SwapToCinematicMode();
        LimitCameraLeft = 0.01f;
        cinematicPlayer1.TargetPosition = new Vector2(-0.8f, -0.8f);
        if(nbJoueursActifs == 2){
            cinematicPlayer2.TargetPosition = new Vector2(-1f, -1f);
        }
        p1ok = false;
        p2ok = false;

    }

    public override void Update()
    {

        base.Update();

        // While the game is paused, neither the acid checks nor the phase logic run, so waves and
        // acid sequences freeze too.
        if(EnemiesToPlayersLinker.GamePaused){
            return;
        }

        // Player2 is checked only in two-player games. Enemies are gathered by tag every frame,
        // and each must have an EnemyStateMachine on the same object, since it is used directly as
        // a Character.
        CheckAndUpdateCharacterFallInAcid(player1);
        if(nbJoueursActifs == 2){
            CheckAndUpdateCharacterFallInAcid(player2);
        }
        foreach(GameObject enemyGO in GameObject.FindGameObjectsWithTag("enemy")){
            CheckAndUpdateCharacterFallInAcid(enemyGO.GetComponent<EnemyStateMachine>());
            CheckEnemyPushedOutOfScreen(enemyGO.GetComponent<EnemyStateMachine>());
        }

        // Phases only move forward. Values with no case (161 and 18) leave the switch idle, and
        // 101 is an extra step between 10 and 11.
        switch(playPhase){

            // IntroPhase
            case 0 :
                if(PlayersWalkToPoints(0.8f, 0.8f, false)){
                    // modelP1 is used as a 1-based index into the avatar sprites.
                    ProgressiveText txt1 = new ProgressiveText(avatarsChatbox.sprites[modelP1-1], langRecords.GetLine(53), 0.06f, 0.5f, false, 0, 24);
                    showProgTxt.StartNewText( new ProgressiveText[] { txt1 } );
                    playPhase = 2;
                    linker.ClearAllEnemies();
                }
            break;

            case 2:
                if(showProgTxt.CoroutineEnded){
                    
                    GoImgBlink();
                    SwapToPlayMode();
                    // Opening the right limit to 3.2 lets the camera scroll; phase 3 spawns its
                    // wave once the left limit catches up.
                    LimitCameraRight = 3.2f;
                    playPhase = 3;

                }
            break;


            // Play Phase - Level
            case 3:
                // The wave fires when the left limit comes within one frame's deltaTime of the
                // right limit. For example, with LimitCameraRight 3.2, LimitCameraLeft 3.19 and
                // deltaTime 0.016, the sum 3.206 >= 3.2, so it fires.
                if(LimitCameraLeft + Time.deltaTime >= LimitCameraRight){

                    // Spawn heights are offsets from the main camera's y, so they follow the
                    // camera vertically. Calls that end with false spawn with popRight false
                    // instead of the default true.
                    InstantiateEnemy_8_3(enemiesModel.guardians5star[0], -0.8f + Camera.main.transform.position.y);
                    InstantiateEnemy_8_3(enemiesModel.guardians5star[1], -1f   + Camera.main.transform.position.y);
                    InstantiateEnemy_8_3(enemiesModel.guardians5star[2], -1.2f + Camera.main.transform.position.y, false);
                    // Every wave in this switch adds one or two enemies when two players are
                    // active.
                    if(nbJoueursActifs == 2){
                        InstantiateEnemy_8_3(enemiesModel.guardians5star[3], -0.85f   + Camera.main.transform.position.y);
                    }
                    playPhase = 4;

                }
            break;
            case 4:
                // The second group waits until the linker reports that no enemies remain.
                if(linker.RemainingEnemies() == 0){
                    InstantiateEnemy_8_3(enemiesModel.guardians5star[4], -0.95f + Camera.main.transform.position.y);
                    InstantiateEnemy_8_3(enemiesModel.guardians5star[5], -1f + Camera.main.transform.position.y);
                    InstantiateEnemy_8_3(enemiesModel.guardians5star[6], -1.5f + Camera.main.transform.position.y, false);
                    InstantiateEnemy_8_3(enemiesModel.prisonniers5star[9], -1.2f + Camera.main.transform.position.y, false);
                    if(nbJoueursActifs == 2){
                        InstantiateEnemy_8_3(enemiesModel.prisonniers5star[9], -0.85f   + Camera.main.transform.position.y);
                        InstantiateEnemy_8_3(enemiesModel.guardians5star[5], -1.1f + Camera.main.transform.position.y);
                    }
                    playPhase = 5;
                }
            break;
            case 5:
                // After a cleared wave, the right limit moves to the next stop. The same clear,
                // blink and extend pattern repeats with 8.8, 13.2 and 14.8.
                if(linker.RemainingEnemies() == 0){
                    GoImgBlink();
                    LimitCameraRight = 5.9f;
                    playPhase = 6;
                }
            break;
            case 6:
                if(LimitCameraLeft + Time.deltaTime >= LimitCameraRight){

                    InstantiateEnemy_8_3(enemiesModel.guardians5star[7], -0.8f + Camera.main.transform.position.y);
                    InstantiateEnemy_8_3(enemiesModel.guardians5star[3], -1f   + Camera.main.transform.position.y);
                    InstantiateEnemy_8_3(enemiesModel.guardians5star[0], -1f + Camera.main.transform.position.y, false);
                    InstantiateEnemy_8_3(enemiesModel.prisonniers5star[9], -0.8f + Camera.main.transform.position.y, false);
                    if(nbJoueursActifs == 2){
                        InstantiateEnemy_8_3(enemiesModel.guardians5star[1], -0.85f   + Camera.main.transform.position.y);
                    }
                    playPhase = 7;
                }
            break;
            case 7:
                if(linker.RemainingEnemies() == 0){
                    GoImgBlink();
                    LimitCameraRight = 8.8f;
                    playPhase = 8;
                }
            break;
            case 8:
                // This uses a fixed 7.5 rather than LimitCameraRight (8.8). The Hatch components
                // for acid3 and acid4 and wall child 1 therefore switch on before the camera
                // reaches the wave stop of phase 9.
                if(LimitCameraLeft + Time.deltaTime >= 7.5f ){
                    hatch3collider.GetComponent<Hatch>().enabled = true;
                    hatch4collider.GetComponent<Hatch>().enabled = true;
                    wallGroundForEnemies.transform.GetChild(1).GetComponent<Collider2D>().enabled = true;
                    playPhase = 9;
                }
            break;
            case 9:
                if(LimitCameraLeft + Time.deltaTime >= LimitCameraRight){

                    InstantiateEnemy_8_3(enemiesModel.guardians5star[0], -0.8f + Camera.main.transform.position.y);
                    InstantiateEnemy_8_3(enemiesModel.guardians5star[1], -0.7f   + Camera.main.transform.position.y);
                    InstantiateEnemy_8_3(enemiesModel.guardians5star[7], -1.3f + Camera.main.transform.position.y, false);
                    if(nbJoueursActifs == 2){
                        InstantiateEnemy_8_3(enemiesModel.guardians5star[3], -1.1f   + Camera.main.transform.position.y, false);
                    }
                    playPhase = 10;
                }
            break;
            case 10:
                // A threshold of 2 lets the next group arrive while two enemies of the previous
                // group are still present. Phase 101 repeats this once more, and phase 11 then
                // waits for a full clear.
                if(linker.RemainingEnemies() <= 2){
                    InstantiateEnemy_8_3(enemiesModel.prisonniers5star[1], -0.8f + Camera.main.transform.position.y);
                    InstantiateEnemy_8_3(enemiesModel.prisonniers5star[4], -0.85f   + Camera.main.transform.position.y);
                    if(nbJoueursActifs == 2){
                        InstantiateEnemy_8_3(enemiesModel.prisonniers5star[5], -0.9f   + Camera.main.transform.position.y);
                    }
                    playPhase = 101;
                }
            break;
            case 101:
                if(linker.RemainingEnemies() <= 2){
                    InstantiateEnemy_8_3(enemiesModel.prisonniers5star[6], -0.8f + Camera.main.transform.position.y);
                    if(nbJoueursActifs == 2){
                        InstantiateEnemy_8_3(enemiesModel.guardians5star[7], -0.85f   + Camera.main.transform.position.y);
                    }
                    playPhase = 11;
                }
            break;
            case 11:
                if(linker.RemainingEnemies() == 0){
                    GoImgBlink();
                    LimitCameraRight = 13.2f;
                    playPhase = 12;
                }
            break;
            case 12:
                if(LimitCameraLeft + Time.deltaTime >= LimitCameraRight){
                    // Before this wave spawns, enemy wall child 2 is swapped for child 3, hatch5's
                    // Hatch is enabled and hatch3's Hatch is disabled.
                    wallGroundForEnemies.transform.GetChild(2).GetComponent<Collider2D>().enabled = false;
                    wallGroundForEnemies.transform.GetChild(3).GetComponent<Collider2D>().enabled = true;
                    hatch5collider.GetComponent<Hatch>().enabled = true;

                    hatch3collider.GetComponent<Hatch>().enabled = false;

                    InstantiateEnemy_8_3(enemiesModel.guardians5star[7], -1.5f   + Camera.main.transform.position.y);
                    InstantiateEnemy_8_3(enemiesModel.prisonniers5star[6], -1.2f   + Camera.main.transform.position.y);
                    InstantiateEnemy_8_3(enemiesModel.brigand5star[0], -0.7f   + Camera.main.transform.position.y, false);
                    if(nbJoueursActifs == 2){
                        InstantiateEnemy_8_3(enemiesModel.brigand5star[1], -0.75f   + Camera.main.transform.position.y, false);
                    }
                    playPhase = 13;
                }
            break;
            case 13:
                if(linker.RemainingEnemies() <= 2){
                    InstantiateEnemy_8_3(enemiesModel.brigand5star[0], -0.8f + Camera.main.transform.position.y);
                    InstantiateEnemy_8_3(enemiesModel.brigand5star[1], -1f   + Camera.main.transform.position.y);
                    if(nbJoueursActifs == 2){
                        InstantiateEnemy_8_3(enemiesModel.brigand5star[0], -0.85f   + Camera.main.transform.position.y);
                    }
                    playPhase = 14;
                }
            break;
            case 14:
                if(linker.RemainingEnemies() == 0){
                    GoImgBlink();
                    LimitCameraRight = 14.8f;
                    playPhase = 15;
                }
            break;
            case 15:
                if(LimitCameraLeft + Time.deltaTime >= LimitCameraRight){
                    // The same kind of swap further along: child 4 off, child 5 on.
                    wallGroundForEnemies.transform.GetChild(4).GetComponent<Collider2D>().enabled = false;
                    wallGroundForEnemies.transform.GetChild(5).GetComponent<Collider2D>().enabled = true;

                    InstantiateEnemy_8_3(enemiesModel.guardians5star[7], -0.8f   + Camera.main.transform.position.y);
                    InstantiateEnemy_8_3(enemiesModel.guardians5star[5], -1f  + Camera.main.transform.position.y);
                    InstantiateEnemy_8_3(enemiesModel.cuisiniers5star[0], -0.8f + Camera.main.transform.position.y, false);
                    InstantiateEnemy_8_3(enemiesModel.brigand5star[0], -0.9f   + Camera.main.transform.position.y, false);
                    if(nbJoueursActifs == 2){
                        InstantiateEnemy_8_3(enemiesModel.guardians5star[0], -0.85f   + Camera.main.transform.position.y);
                        InstantiateEnemy_8_3(enemiesModel.cuisiniers5star[0], -0.85f   + Camera.main.transform.position.y, false);
                    }
                    playPhase = 16;
                }
            break;
            case 16:
                // After the last wave, the players are sent to x 18 at their current y, and hatch5
                // is disabled with its animator set to closed.
                if(DoesPlayPhaseEnd()){
                    cinematicPlayer1.TargetPosition = new Vector2(18f, cinematicPlayer1.WrapperPosition.y);
                    if(nbJoueursActifs == 2){
                        cinematicPlayer2.TargetPosition = new Vector2(18f, cinematicPlayer2.WrapperPosition.y);
                    }
                    hatch5.enabled = false;
                    hatch5.GetComponent<Animator>().SetBool("open",false);
                    // No case handles 161, so the switch idles for the 4 seconds until the invoked
                    // NextPhase runs; case 162 then waits for DoesPlayPhaseEnd before the
                    // cinematic walk.
                    playPhase = 161;
                    Invoke("NextPhase", 4f);
                }
            break;
            
            case 162:
                if(DoesPlayPhaseEnd()){
                    SwapToCinematicMode();
                    playPhase = 17;
        
                }
            break;

            case 17:
                if(PlayersWalkToPoints(0.8f, 0.8f, false)){
                    // The fade-in runs as a coroutine on this object. Phase 18 has no case, so the
                    // phase logic stops here.
                    StartCoroutine(GameObject.Find("UI_fade/FadeBG").GetComponent<FadeBG>().StartFadeIn());
                    
                    playPhase = 18;
                }
            break;

        }
    }

    /// <summary>
    /// While shouldDisableWrapperCollider holds, collision between the enemy's wrapper collider and
    /// every collider under wallGroundForEnemies is turned off; otherwise it is turned back on. An
    /// off-screen, controllable enemy can thus pass through the enemy walls. The setting is applied
    /// again every frame for every enemy.
    /// </summary>
    private void CheckEnemyPushedOutOfScreen(EnemyStateMachine enemy){
        if(shouldDisableWrapperCollider(enemy)){
            Collider2D[] wallGroundCollider2Ds = wallGroundForEnemies.GetComponentsInChildren<Collider2D>();
            foreach(Collider2D wgCollider in wallGroundCollider2Ds){
                Physics2D.IgnoreCollision(enemy.WrapperCollider, wgCollider, true);
            }
        }else if(shouldDisableWrapperCollider(enemy) == false){
            Collider2D[] wallGroundCollider2Ds = wallGroundForEnemies.GetComponentsInChildren<Collider2D>();
            foreach(Collider2D wgCollider in wallGroundCollider2Ds){
                Physics2D.IgnoreCollision(enemy.WrapperCollider, wgCollider, false);
            }
        }
    }

    /// <summary>
    /// Returns true only when the state machine is enabled, the enemy is off screen and it is
    /// controllable. If any one of these fails, the walls stay solid for that enemy.
    /// </summary>
    private bool shouldDisableWrapperCollider(EnemyStateMachine enemy){
        if(enemy.enabled == false)
            return false;
        if(enemy.IsOutOfScreen() == false)
            return false;
        if(enemy.IsControllable == false)
            return false;
        return true;
    }

    /// <summary>
    /// Moves a character through FallingIntoAcidPhase: 0 is normal, 1 means it just entered the
    /// acid, 2 means it was lifted for the fall, and 3 means it has splashed and is frozen. The
    /// branches form an if-else chain, so a character advances at most one step per frame.
    /// </summary>
    private void CheckAndUpdateCharacterFallInAcid(Character character){
        if(IsCharacterFallInAcid(character)){
            character.FallingIntoAcidPhase = 1;
            character.ShadowRenderer.enabled = false;
            // The jumpIntoAcid animation and the 0.4 sprite offset apply only to a standing
            // character (not falling and JumpPhase 0); a character in the air keeps its current
            // animation.
            if( (character.IsFalling == false) && (character.IsFallingFromAir == false) && (character.JumpPhase == 0) ){
                character.CharAnimator.Play("jumpIntoAcid");
                character.transform.localPosition = new Vector3(0,0.4f,0);
            }
        }
        else if( character.FallingIntoAcidPhase == 1 && character.FallForce < 0 ){
            character.Hauteur += 0.4f;
            character.FallingIntoAcidPhase = 2;
        }
        else if(character.FallingIntoAcidPhase != 0 && character.Hauteur <= 0 && character.FallingIntoAcidPhase != 3){
            // The wrapper snaps to the CinematicChar target chosen by IsCharacterFallInAcid, with
            // z equal to y, as in the other wrapper positions in this file.
            character.WrapperPosition = new Vector3( character.GetComponent<CinematicChar>().TargetPosition.x, character.GetComponent<CinematicChar>().TargetPosition.y, character.GetComponent<CinematicChar>().TargetPosition.y);
            character.FallingIntoAcidPhase = 3;
            character.RemoveForceSprite();
            // Control, physics and velocity are removed, so the character stays in the acid while
            // AcidSplash plays.
            character.IsControllable = false;
            character.RigidBody.simulated = false;
            character.VitesseX = 0;
            character.VitesseY = 0;
            character.Wrapper.layer = (character.IsPlayer())?12:11;
            character.transform.localPosition = Vector3.zero;
            character.CharAnimator.Play("AcidSplash");
        }
    }

    /// <summary>
    /// Besides giving an answer, a hit also moves the character: it sets the wrapper position and
    /// the CinematicChar target to a spot chosen for each acid and, for players, a respawn point. A
    /// character already in the acid sequence, at JumpPhase 1 or above the ground (Hauteur &gt; 0)
    /// never counts.
    /// </summary>
    private bool IsCharacterFallInAcid(Character character){
        if( character.FallingIntoAcidPhase != 0 )
            return false;
        if( character.JumpPhase == 1 )
            return false;
        if( character.Hauteur > 0 )
            return false;
        foreach(AcidSurface acid in acidSurfaces){
            // acid1 always counts. acid3, acid4 and acid5 count only when the small ground trigger
            // is not also touching that hatch's collider, so standing on a hatch does not cause a
            // fall. A surface with any other name is ignored and the loop moves on.
            if( character.SmallGroundTrigger.IsTouching(acid.GetComponent<PolygonCollider2D>()) ){
                if(acid.name == "acid1"){
                    if(character.IsPlayer()){
                        ((PlayableChar)character).RespawnPosition = new Vector2(0.5f,-0.8f);
                    }
                    // Every character that reaches this line, enemies included, needs a
                    // CinematicChar component, because the result is used directly.
                    character.GetComponent<CinematicChar>().TargetPosition = new Vector2(1.1f,-0.55f);
                    character.WrapperPosition = new Vector3(1.1f,-0.55f,-0.55f);
                    return true;
                }
                if(acid.name == "acid3" && character.SmallGroundTrigger.IsTouching(hatch3collider) == false){
                    if(character.IsPlayer()){
                        ((PlayableChar)character).RespawnPosition = new Vector2(6.3f,-0.8f);
                    }
                    character.GetComponent<CinematicChar>().TargetPosition = new Vector2(6.5f,-0.55f);
                    character.WrapperPosition = new Vector3(6.5f,-0.55f,-0.55f);
                    return true;
                }
                if(acid.name == "acid4" && character.SmallGroundTrigger.IsTouching(hatch4collider) == false){
                    if(character.IsPlayer()){
                        ((PlayableChar)character).RespawnPosition = new Vector2(10.8f,-0.35f);
                    }
                    character.GetComponent<CinematicChar>().TargetPosition = new Vector2(11f,-1.05f);
                    character.WrapperPosition = new Vector3(11f,-1.05f,-1.05f);
                    return true;
                }
                if(acid.name == "acid5" && character.SmallGroundTrigger.IsTouching(hatch5collider) == false){
                    if(character.IsPlayer()){
                        ((PlayableChar)character).RespawnPosition = new Vector2(15.65f,-0.8f);
                    }
                    character.GetComponent<CinematicChar>().TargetPosition = new Vector2(15.1f,-0.55f);
                    character.WrapperPosition = new Vector3(15.1f,-0.55f,-0.55f);
                    return true;
                }
            } 
        }
        return false;
    }

    /// <summary>
    /// Calls the inherited InstantiateEnemy, then puts the FullGroundTrigger of the new enemy, and
    /// of every enemy tagged "enemy", on layer 12; the wrapper that InstantiateEnemy returned is
    /// returned.
    /// </summary>
    public GameObject InstantiateEnemy_8_3(GameObject enemyGO, float posY, bool popRight = true, float decalage = 0)
    {
        GameObject wrapper = InstantiateEnemy(enemyGO, posY, popRight);
        // The new enemy is set directly, so it gets the layer even if the tag search below does
        // not return it.
        wrapper.GetComponentInChildren<EnemyStateMachine>().FullGroundTrigger.gameObject.layer = 12;
        // set all other bad guys to not collide with each other
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
        foreach (GameObject enemy in enemies)
        {
            // Every tagged enemy object must carry an EnemyStateMachine, or this line throws.
            EnemyStateMachine enemySM = enemy.GetComponent<EnemyStateMachine>();
            enemySM.FullGroundTrigger.gameObject.layer = 12;
        }
        return wrapper;
    }
}
