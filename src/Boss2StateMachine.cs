/*
 * Runs the second boss on top of EnemyStateMachine. Its phase and teleport step are stored as
 * Animator integers, so animation states and this class read the same values. Start finds the
 * arena walls, picks a walk target from the camera type and sets Life from the active player
 * count. Each unpaused frame with no teleport running, Update counts down cooldowns and sends the
 * boss to its center point once phase 0 life drops under half. It schedules startAttack when
 * touching the tracked player, runs base.Update, and may start a teleport once Life reaches
 * nextPalier.
 */
using UnityEngine;

public class Boss2StateMachine : EnemyStateMachine
{
    /// <summary>
    /// Copied into airFall, groundFall and hit when the phase 0 walk to the center begins.
    /// </summary>
    public Sprite WeaponHit;
    public Sprite WeaponAirFall;
    public Sprite WeaponGrouandFall;


    /// <summary>
    /// Seconds before a phase 0 attack may start; Update clamps it to exactly 0 because the attack
    /// check compares with 0.
    /// </summary>
    private float _attackCDPhase0 = 0f;

    /// <summary>
    /// Public so Boss2WeaponPunch can restart it from timerCDPhase1 when the punch state ends.
    /// </summary>
    [HideInInspector]
    public float _attackCDPhase1 = 0f;
    
    /// <summary>
    /// Seconds before another teleport may start; CheckIfShouldStartTeleport requires exactly 0, so
    /// Update snaps leftovers to 0.
    /// </summary>
    private float _teleportCD = 0f;
    public float timerTeleportCD = 2f;
    public float timerCDPhase0 = 5f;
    public float timerCDPhase1 = 3f;

    /// <summary>
    /// Life as set in Start; the phase 0 threshold is half of it, rounded.
    /// </summary>
    private int defaultLife;

    /// <summary>
    /// Its spawn offset is rescaled every frame from defaultThrowMagicLocalPosition, so the scaling
    /// never compounds.
    /// </summary>
    Projectile throwMagicProjectile;
    Vector3 defaultThrowMagicLocalPosition;

    /// <summary>
    /// wallUp and wallDown must exist in the scene; the left and right walls are optional and
    /// null-checked where used.
    /// </summary>
    BoxCollider2D wallUp;
    BoxCollider2D wallDown;
    BoxCollider2D wallLeft;
    BoxCollider2D wallRight;

    /// <summary>
    /// Teleports can start once Life is at or below this; it starts at 80 and each teleport resets
    /// it to Life minus 20.
    /// </summary>
    [HideInInspector]
    public int nextPalier;
    /// <summary>
    /// World point chosen by DetermineFadeInPoint when a teleport begins.
    /// </summary>
    [HideInInspector]
    public Vector2 fadeInPos;
    /// <summary>
    /// Target of the phase 0 walk, chosen in Start from the camera's exact type.
    /// </summary>
    private Vector2 cameraCenter;

    private int directionX; // 1 si droite, -1 si gauche
    private int directionY; // 1 si haut, -1 si bas

    public override void Start ()
    {
        base.Start();

	    fadeInPos = Vector2.zero;
        nextPalier = 80;
        _attackCDPhase0 = 0;
        _attackCDPhase1 = 0;
        _teleportCD = 0;
        currentState = Etat.Wait;
	    // GameObject.Find result is used directly here, unlike the left and right walls below.
	    wallUp = GameObject.Find("wallUp").GetComponent<BoxCollider2D>();
	    wallDown = GameObject.Find("wallDown").GetComponent<BoxCollider2D>();
	    var wallLeftGO = GameObject.Find("wallLeft");
	    if (wallLeftGO != null) {
		    wallLeft = wallLeftGO.GetComponent<BoxCollider2D>();
	    }
	    var wallRightGO = GameObject.Find("wallRight");
	    if (wallRightGO != null) {
		    wallRight = wallRightGO.GetComponent<BoxCollider2D>();
	    }
        throwMagicProjectile = GetComponent<Projectile>();
        // Saved before any scaling, as the base for the per-frame rescale at the end of Update.
        defaultThrowMagicLocalPosition = throwMagicProjectile.projectileLocalPosition;
	    // Exact type comparison: only a camera whose component is exactly CameraStage_9_2 gets the
	    // (1, -1) center.
	    if (UnityEngine.Camera.main.GetComponent<CameraMoves>().GetType() != typeof(CameraStage_9_2)) {
		    cameraCenter = new Vector2(7, -1.5f);
	    } else {
		    cameraCenter = new Vector2(1, -1f);
	    }
	    
	    // 280 when nbJoueursActifs is 2, otherwise 180.
	    Life = UnityEngine.Camera.main.GetComponent<CameraMoves>().nbJoueursActifs == 2 ? 280 : 180;
        
	    defaultLife = Life;
	    // The Animator also receives the starting life as "bossMaxLife".
	    CharAnimator.SetInteger("bossMaxLife", Life);
    }

    //Gets/Sets the Animator attribute "bossPhase"
    public int BossPhase
    {
        // Kept in the Animator so transitions and this class always agree on the current phase.
        get
        {
            return CharAnimator.GetInteger("bossPhase");
        }
        set
        {
            CharAnimator.SetInteger("bossPhase", value);
        }
    }

    //Gets/Sets the Animator attribute "teleportPhase"
    public int TeleportPhase
    {
        // Update does nothing while this is non-zero; a teleport sets it to 1.
        get
        {
            return CharAnimator.GetInteger("teleportPhase");
        }
        set
        {
            CharAnimator.SetInteger("teleportPhase", value);
        }
    }


    // Update is called once per frame
    public override void Update()
    {
		
        //---------Phase d'Update classique (SIMILAIRE AUX AUTRES BOSS)---------
        if (IsPaused) {
            // Clearing the attack flags while paused stops queued hits, and returning early
            // freezes every timer.
            IsPunching = false;
            IsKicking = false;
            return;
        }

        // During a teleport no cooldown, attack check or base.Update runs.
        if (TeleportPhase != 0) {
            return;
        }

        //Décrementation du timer lorsq'il est strictement positif
        if(_teleportCD > 0)
            _teleportCD -= Time.deltaTime;
        else
            _teleportCD = 0; 
		
		

		
		
		
        //---------PHASE 0---------
        if (BossPhase == 0 && Life < Mathf.RoundToInt(defaultLife * 0.5f) && IsControllable && (IsIdle || IsWalking)) {
            // Physics and the trigger handler stay off for the walk; UpdateWalkToCenter turns them
            // back on when it arrives.
            RigidBody.simulated = false;
            GetComponent<EnemyTriggerHandler>().enabled = false;
            airFall = WeaponAirFall;
            groundFall = WeaponGrouandFall;
            hit = WeaponHit;
            Attack = 20;
            // Returning skips the attack check and base.Update while walking. Arrival sets
            // IsControllable false, which stops this block from running again.
            UpdateWalkToCenter();
            return;
        }
		
		

        // Clamped to exactly 0, because the attack branches below test for equality with 0.
        if (_attackCDPhase0 > 0) {
            _attackCDPhase0 -= Time.deltaTime;
            if (_attackCDPhase0 < 0)
                _attackCDPhase0 = 0;
        }

        //met à jour le cd de son attaque de phase1
        if (_attackCDPhase1 > 0) {
            _attackCDPhase1 -= Time.deltaTime;
            if (_attackCDPhase1 < 0)
                _attackCDPhase1 = 0;
        }
            
        // Forced on every frame, so each hit from this boss is flagged as a knock-down attack.
        if (IsAttackingKnockDown == false) {
            IsAttackingKnockDown = true;
        }
        
        //Si le boss 2 touche joeurActif (Un collider du layer player) alors il se met à frapper si son CD d'attaque est terminé
        if(AttachedPlayer != null && GroundTrigger.IsTouching(AttachedPlayer.GroundTrigger)) {
            // An attack needs the phase's cooldown at 0 and no object tagged "weaponThrown" in the
            // scene. startAttack runs one second later; the cooldown restarts and control is
            // removed at once, so this branch cannot fire again during the delay.
            if (BossPhase == 0 && _attackCDPhase0 == 0 && GameObject.FindGameObjectsWithTag("weaponThrown").Length == 0) {
                IsWalking = false;
                Invoke("startAttack", 1f);
                _attackCDPhase0 = timerCDPhase0;
                IsControllable = false;
            } else if (BossPhase == 1 && _attackCDPhase1 == 0 && GameObject.FindGameObjectsWithTag("weaponThrown").Length == 0) {
                // Phase 1 uses the same delay and control lock, with the shorter timerCDPhase1
                // cooldown.
                IsWalking = false;
                Invoke("startAttack", 1f);
                _attackCDPhase1 = timerCDPhase1;
                IsControllable = false;
            }
        }

        base.Update();

        // début d'un move spécial (téléportation)
        if (currentState != Etat.SpecialMove && CheckIfShouldStartTeleport()) {
            currentState = Etat.SpecialMove;
            // Example: Life 75 gives a next threshold of 55.
            nextPalier = Life - 20;
            // Example: Life 15 would give -5, so the threshold drops to -15000 and
            // CheckIfShouldStartTeleport's Life check blocks further teleports.
            if (nextPalier <= 0) nextPalier = -15000;
            _teleportCD = timerTeleportCD;
            // Physics off and TeleportPhase 1 make the next Update calls return early until the
            // teleport phase returns to 0.
            RigidBody.simulated = false;
            TeleportPhase = 1;

            // Uses the boss position at the moment the teleport starts.
            DetermineFadeInPoint();
        }
        
        if(!IsPunching && IsControllable) {
            switch (currentState)
            {
                case Etat.SpecialMove:
                    UpdateSpecialMove();
                break;
            }
        } 
        

        // Keeps the projectile's spawn offset in proportion to the wrapper's vertical scale.
        throwMagicProjectile.projectileLocalPosition = defaultThrowMagicLocalPosition * Wrapper.transform.localScale.y;
	
         
    }

    /// <summary>
    /// Called every frame of the phase 0 walk. When WalkToPoint returns true, it restores physics,
    /// the trigger handler and the hurtbox, sets IsPickingUpWeapon, turns toward the tracked
    /// player, and leaves IsControllable false.
    /// </summary>
    private void UpdateWalkToCenter()
    {
        // Captured before WalkToPoint so the difference below is this frame's movement.
        var currentPosition = WrapperPosition2D;
        if (GetComponent<CinematicChar>().WalkToPoint(cameraCenter, 1f, 0.8f)) {
            IsControllable = false;
            IsPickingUpWeapon = true;
            RigidBody.simulated = true;
            GetComponent<EnemyTriggerHandler>().enabled = true;
            HurtBoxTrigger.enabled = true;
            GetComponent<Rigidbody2D>().simulated = true;
            checkFlip();
            return;
        }

        GetComponent<EnemyTriggerHandler>().enabled = false;
        GetComponent<Rigidbody2D>().simulated = false;
        HurtBoxTrigger.enabled = false;

        CharAnimator.applyRootMotion = true;
        // Example: a move of (0.012, 0.004) gives diff (1.2, 0.4). The x axis dominates, so speed
        // is 1.2, which faces right and is already inside [0.8, 1.6].
        var diff = (WrapperPosition2D * 100) - (currentPosition * 100);

        float speed = Mathf.Abs(diff.x) > Mathf.Abs(diff.y) ? diff.x : diff.y;
        PositionRight = diff.x > 0;
        // The wrapper's x scale is negative exactly when PositionRight is true; Flip runs only on
        // a mismatch.
        if ((Wrapper.transform.localScale.x < 0) != PositionRight) {
            Flip();
        }
        // Magnitude is clamped to 0.8–1.6 and signed by facing: diff x of -2.0 gives -1.6, and
        // -0.3 gives -0.8.
        if (!PositionRight) {
            if (speed < -1.6f) speed = -1.6f;
            else if (speed > -0.8f) speed = -0.8f;
            else speed = - Mathf.Abs(speed);
        } else {
            if (speed > 1.6) speed = 1.6f;
            else if (speed < .8f) speed = 0.8f;
            else speed = Mathf.Abs(speed);
        }
        CharAnimator.SetFloat("walkAnimationSpeed", speed);

    }

    // mettre le boss à droite ou à gauche en fonction du joueur actif
    private void checkFlip()
    {
        if (AttachedPlayer == null) {
            return;
        }

        // The player's x plus playerLocalPositionX is compared with the animator's x; a tie faces
        // left.
        float joueurActifX = AttachedPlayer.WrapperPosition.x;
        if (joueurActifX + playerLocalPositionX <= CharAnimator.transform.position.x && PositionRight) {
            PositionRight = false;   
        } else if (joueurActifX+ playerLocalPositionX > CharAnimator.transform.position.x && PositionRight == false) {
            PositionRight = true;
        }

        if ((Wrapper.transform.localScale.x < 0) != PositionRight ) {
            Flip();
        } 
    }
	
	
	
	
	
    

    // determine the fadeIn point of the boss
    private void DetermineFadeInPoint()
    {
        // Viewport coordinates run 0–1 from the bottom-left. The boss reappears on the opposite
        // horizontal side, low on screen if it was in the upper half. Example: (0.3, 0.7) gives
        // viewport (0.9, 0.1).
        Vector3 positionWorldToViewportPoint =  UnityEngine.Camera.main.WorldToViewportPoint(WrapperPosition);
		
        if (UnityEngine.Camera.main.GetComponent<CameraMoves>().GetType() != typeof(CameraStage_9_2))
        {
            if (positionWorldToViewportPoint.x <= 0.5)
            {
                if (positionWorldToViewportPoint.y <= 0.5)
                {
                    fadeInPos = UnityEngine.Camera.main.ViewportToWorldPoint(new Vector2(0.9f, 0.5f));
                                           
                }
                else
                {
                    fadeInPos = UnityEngine.Camera.main.ViewportToWorldPoint(new Vector2(0.9f, 0.1f));
                    
                }
            }
            else
            {
                if (positionWorldToViewportPoint.y <= 0.5)
                {
                    fadeInPos = UnityEngine.Camera.main.ViewportToWorldPoint(new Vector2(0.1f, 0.5f));
                    
                }
                else
                {
                    fadeInPos = UnityEngine.Camera.main.ViewportToWorldPoint(new Vector2(0.1f, 0.1f));
                }
            }

        }
        else // if stage 9-2
        {
            // Stage 9-2 uses x 0.8 or 0.2 and y 0.4 when the boss is in the lower half.
            if (positionWorldToViewportPoint.x <= 0.5)
            {
                if (positionWorldToViewportPoint.y <= 0.5)
                {
                    fadeInPos = UnityEngine.Camera.main.ViewportToWorldPoint(new Vector2(0.8f, 0.4f));
                }
                else
                {
                    fadeInPos = UnityEngine.Camera.main.ViewportToWorldPoint(new Vector2(0.9f, 0.1f));
                }
            }
            else
            {
                if (positionWorldToViewportPoint.y <= 0.5)
                {
                    fadeInPos = UnityEngine.Camera.main.ViewportToWorldPoint(new Vector2(0.2f, 0.4f));
                }
                else
                {
                    fadeInPos = UnityEngine.Camera.main.ViewportToWorldPoint(new Vector2(0.1f, 0.1f));
                }
            }
        }

        
    }


    /// <summary>
    /// Invoked one second after the attack check. It returns control, and Boss2WeaponPunch clears
    /// IsPunching.
    /// </summary>
    void startAttack()
    {
        IsPunching = true;
        currentState = Etat.Attack; 
		
        IsControllable = true;

    }
    
    




    /*-----------------------------------------BEHAVIOR ANIMATIONS-----------------------------------------*/
    // renvoie true si toutes les conditions sont remplies, false sinon
    bool CheckIfShouldStartTeleport()
    {
        // Every check must pass: a phase other than 0, a cooldown of 0, no teleport running, Life
        // at or below nextPalier, controllable, and moving forward. Example: Life 80 against 80
        // passes.
        if (BossPhase == 0) return false; 
        if (_teleportCD != 0) return false;
        if (TeleportPhase != 0) return false;
        if (Life > nextPalier) return false;
        if (IsControllable == false) return false;
        if (currentState != Etat.MoveForward) return false;
        
        return true;
    }

    public void UpdateSpecialMove()
    {
    }
	
	
	
	

    //-----Update MOVE_FORWARD
    public override void UpdateMoveForward()
    {
        // Phase 0 picks the target once. Phase 1 runs each frame: it sets directionX toward the
        // target (left if none), reacts to screen edges and walls, and sets velo to (directionX,
        // 0.7·directionY).
        if (IsWalking == false) IsWalking = true;

        //Regarde quel joueur est le plus proche
        switch (phase)
        {
            case 0:
			
                //détermine qui est le player à poursuivre
                initAttachedPlayer();

                //passe à la phase des déplacements du boss
                phase = 1;

                break;

            case 1:

                //Détermine la direction du boss
                if(AttachedPlayer != null)
                {
                    //Si le boss doit aller à droite
                    if (AttachedPlayer.WrapperPosition.x > WrapperPosition.x) {
                        directionX = 1;
                    }
                    else {
                        //Le boss doit aller à gauche
                        directionX = -1;
                    }
                }
                else
                {
                    //Le boss doit aller à gauche
                    directionX = -1;
                }
            
			
                // When off screen, the boss turns around the player and skips the velocity update
                // this frame.
                if (!isFullyVisible()) {
                    currentState = Etat.TurnAroundPlayer;
                    return;
                }


                // Touching the top or bottom wall re-picks the nearest player and recomputes
                // directionY, which only initAttachedPlayer sets.
                if (isFullyVisible() && (WrapperCollider.IsTouching(wallUp) || WrapperCollider.IsTouching(wallDown))) {

                    //détermine qui est le player à poursuivre
                    initAttachedPlayer();

                    //passe à la phase des déplacements du boss
                    phase = 1;
                }
                else if ((wallLeft != null && WrapperCollider.IsTouching(wallLeft)) || (wallRight != null && WrapperCollider.IsTouching(wallRight))) {
                    //ralenti le boss lorsqu'il touche un des murs
                    currentState = Etat.TurnAroundPlayer;
                    // Touching a side wall switches to TurnAroundPlayer and resets the walk
                    // animation speed to 1.
                    CharAnimator.SetFloat("walkAnimationSpeed", 1f);
                }


                //Met à jour le vecteur vélocité (vecteur directionel)
                velo = new Vector2(directionX * 1f, directionY * 0.7f);
            
                break;
            
        }
    }



    //---Personne suivie (Priorise le joueur LE PLUS PROCHE en x)
    private void initAttachedPlayer()
    {
        //En mode solo
        if (GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>().currentSaveData.Nb_players != 2) {
            // Any player count other than 2 in the save data tracks player1.
            AttachedPlayer = cameraMoves.player1;
        }
        else { 
            //nb_players == 2
            float dist1 = Mathf.Abs(cameraMoves.player1.WrapperPosition.x - WrapperPosition.x);
            // Closest in x wins; a tie goes to player1.
            float dist2 = Mathf.Abs(cameraMoves.player2.WrapperPosition.x - WrapperPosition.x);


            //Priorise celui le plus proche en x
            if (dist1 <= dist2) {
                AttachedPlayer = cameraMoves.player1;
            }
            else {
                AttachedPlayer = cameraMoves.player2;
            }
        }
    
        //Le boss doit suivre le joueur en haut si le joueur choisit est plus en haut que le boss
        if (AttachedPlayer.WrapperPosition.y < WrapperPosition.y) {
            // A player level with the boss counts as above it, giving +1.
            directionY = -1;
        }
        else {
            directionY = 1;
        }
    }



    // check if the sprite is displayed on the screen
    private bool isFullyVisible()
    {
        float x = UnityEngine.Camera.main.WorldToScreenPoint(WrapperPosition).x;
        // Counts as visible when the screen x lies between 0 and the screen width minus the
        // collider's x size.
        return x > 0 && x < Screen.width - WrapperCollider.size.x ;
    }


    //Rapprochement du boss d'un seul coup
    public override void rapprochementRapide()
    {
        //nothing
    }




	
}
