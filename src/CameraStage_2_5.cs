/*
 * Runs a scripted scene as a state machine on playPhase. Start takes the three cooks and boss2 out
 * of the enemy linker and puts the players in cinematic mode. Each Update then runs the case for
 * the current phase, and most cases wait on a walk, a camera scroll, the end of a dialogue or an
 * idle check before moving on. Case numbers with no case of their own are left by
 * Invoke("NextPhase", delay), so timed pauses pass outside Update. The players pick up fury
 * power-ups and are knocked down by boss2, then the boss intro plays, control returns and the
 * fight runs to a walk-off and fade.
 */
using UnityEngine;

public class CameraStage_2_5 : CameraMoves {
	//LOCALS
	// Prefabs references.
    public GameObject UIBoss;
    public AudioClip pickupPowerUp;
    
    private GameObject instantiateBossUI;
    /// <summary>
    /// These are found in Start and removed from the linker, and unlike boss2 they are never added
    /// back.
    /// </summary>
    private EnemyStateMachine cuisinier1;
    private EnemyStateMachine cuisinier2;
    private EnemyStateMachine cuisinier3;
    private EnemyStateMachine boss2;

    public override void Start(){
    	base.Start();
		
    	cuisinier1 = GameObject.Find("cuisinier1_wrapper/animator").GetComponent<EnemyStateMachine>();
		linker.RemoveEnemy(cuisinier1);
    	cuisinier2 = GameObject.Find("cuisinier2_wrapper/animator").GetComponent<EnemyStateMachine>();
		linker.RemoveEnemy(cuisinier2);
    	cuisinier3 = GameObject.Find("cuisinier3_wrapper/animator").GetComponent<EnemyStateMachine>();
		linker.RemoveEnemy(cuisinier3);
    	boss2 = GameObject.Find("boss2_wrapper/animator").GetComponent<EnemyStateMachine>();
        // During the cinematic boss2 ignores fury damage and fires from height 1.1, and case 15
        // lowers this to 0.82 when play starts.
        boss2.canBeDamagedByFury = false;
        boss2.GetComponent<Projectile>().projectileLocalPosition.y = 1.1f;
		linker.RemoveEnemy(boss2);

		// Player 1 walks to x 0 and, with two players, player 2 trails at -0.7, both keeping their
		// current heights.
		SwapToCinematicMode();
		cinematicPlayer1.TargetPosition = new Vector2(0f, cinematicPlayer1.WrapperPosition.y);
		if(nbJoueursActifs == 2){
			cinematicPlayer2.TargetPosition = new Vector2(-0.7f, cinematicPlayer2.WrapperPosition.y);
		}
    }

    public override void Update(){
    	base.Update();
    	
		// base.Update still runs while paused, and only the phase logic is frozen.
		if (EnemiesToPlayersLinker.GamePaused) return;

		switch (playPhase) {
			//intro phase
			case 0:
				if (PlayersWalkToPoints(0.8f, 0.8f, true)){
					cinematicPlayer1.TargetPosition = new Vector2(2.5f, player1.WrapperPosition.y);
					if(nbJoueursActifs == 2){
						cinematicPlayer2.TargetPosition = new Vector2(1.8f, player2.WrapperPosition.y);
					}
					cameraMainTargetPosition = new Vector2(2f, 0f);
					linker.ClearAllEnemies();
					playPhase = 1;
				}
			break;

			case 1:
				if (PlayersAndCameraToRespectiveTargetPositions(0.8f, 0.8f, 0.8f, 0.8f)) {
					cameraMainTargetPosition = new Vector2(2f, -0.9f);
					playPhase = 101;
				}
			break;

			case 101:
				if (PlayersAndCameraToRespectiveTargetPositions(0.8f, 0.8f, 0.8f, 0.8f)) {
					// modelP1 is used as a 1-based index into the avatars, so modelP1 = 2 picks
					// sprites[1]. The other speaker's lines use sprites[3] and pass true where the
					// player's lines pass false.
					ProgressiveText pt01 = new ProgressiveText (avatarsChatbox.sprites[modelP1 - 1], langRecords.GetLine(11), 0.06f, 0.5f, false, 0f, 24, false);
					ProgressiveText pt02 = new ProgressiveText (avatarsChatbox.sprites[3], langRecords.GetLine(12), 0.06f, 0.5f, true, 0f, 24, true);
					ProgressiveText pt03 = new ProgressiveText (avatarsChatbox.sprites[modelP1 - 1], langRecords.GetLine(13), 0.06f, 0.5f, false, 0f, 24, false);
					ProgressiveText pt04 = new ProgressiveText (avatarsChatbox.sprites[3], langRecords.GetLine(14), 0.06f, 0.5f, true, 0f, 24, true);
					ProgressiveText pt05 = new ProgressiveText (avatarsChatbox.sprites[modelP1 - 1], langRecords.GetLine(15), 0.06f, 0.5f, false, 0f, 24, false);
					
					// Case 2 polls CoroutineEnded to wait for all five lines to finish.
					showProgTxt.StartNewText (new ProgressiveText[] {pt01, pt02, pt03, pt04, pt05}, false);
        			
					playPhase = 2;
				}
			break;
			
			case 2:
				if (showProgTxt.CoroutineEnded) {
					cinematicPlayer1.TargetPosition = new Vector2(5.5f, player1.WrapperPosition.y);
					if(nbJoueursActifs == 2){
						cinematicPlayer2.TargetPosition = new Vector2(4.8f, player2.WrapperPosition.y);
					}
					cameraMainTargetPosition = new Vector2(5.5f, 0f);
					playPhase = 201;
				}
			break;
			
			case 201:
				if (PlayersAndCameraToRespectiveTargetPositions(0.8f, 0.8f, 0.8f, 0.8f)) {
					if(player1.WeaponCarried == 0) {
						player1.CharAnimator.Play("chargedKick_1startup");
					}else{
						player1.CharAnimator.Play("weapon_chargedKick_1startup");
					}
					if(nbJoueursActifs == 2){
						if(player2.WeaponCarried == 0) {
							player2.CharAnimator.Play("chargedKick_1startup");
						}else{
							player2.CharAnimator.Play("weapon_chargedKick_1startup");
						}
					}
					// No case handles 202, so Update does nothing until the delayed NextPhase call
					// changes playPhase. Case 203 then waits for the short step to x 6 and 5.3.
					playPhase = 202;
					cinematicPlayer1.TargetPosition = new Vector2(6f, player1.WrapperPosition.y);
					if(nbJoueursActifs == 2){
						cinematicPlayer2.TargetPosition = new Vector2(5.3f, player2.WrapperPosition.y);
					}
					Invoke("NextPhase", 0.7f);
				}
			break;


			case 203:
				if (PlayersWalkToPoints(0.8f, 0.8f, false)) {
					playPhase = 204;
				}
			break;
			
			case 204:
				// Player 1 takes the last object tagged powerUpFury and player 2 the one before
				// it, so there must be at least as many such objects as active players. Fury is
				// capped at 200, so 150 points plus a modifier of 80 gives 230, which is clamped
				// to 200.
				GameObject[] powerUps = GameObject.FindGameObjectsWithTag("powerUpFury");
				PowerUpFury p1 = powerUps[powerUps.Length - 1].GetComponent<PowerUpFury>();
				player1.IsPickingUpPowerUp = true;
				soundManager.PlayDelayedSoundEffect(pickupPowerUp, 0f, 1f);
				player1.FuryPoints = player1.FuryPoints + p1.FuryModifier;
				if(player1.FuryPoints > 200f) player1.FuryPoints = 200f;
				Destroy(p1.gameObject);
				if(nbJoueursActifs == 2){
					PowerUpFury p2 = powerUps[powerUps.Length - 2].GetComponent<PowerUpFury>();
					player2.IsPickingUpPowerUp = true;
					player2.FuryPoints = player2.FuryPoints + p2.FuryModifier;
					if(player2.FuryPoints > 200f) player2.FuryPoints = 200f;
					Destroy(p2.gameObject);
				}
				playPhase = 205;
			break;

			case 205:
			// Only player 1's idle state is checked before the next walk.
			if(player1.IsIdle) {
				cinematicPlayer1.TargetPosition = new Vector2(7f, player1.WrapperPosition.y);
				if(nbJoueursActifs == 2){
					cinematicPlayer2.TargetPosition = new Vector2(6.3f, player2.WrapperPosition.y);
				}
				cameraMainTargetPosition = new Vector2(7f, 0f);

				playPhase = 3;
			}
			break;

			case 3:
				if (PlayersAndCameraToRespectiveTargetPositions(0.8f, 0.8f, 0.8f, 0.8f)) {
					cameraMainTargetPosition = new Vector2(7f, -0.9f);
					playPhase = 301;
				}
			break;

			case 301:
				if (CameraMainCinematicScroll(0.8f, 0.8f)) {
					ProgressiveText pt01 = new ProgressiveText (avatarsChatbox.sprites[modelP1 - 1], langRecords.GetLine(16), 0.06f, 0.5f, false, 0f, 24, false);
					ProgressiveText pt02 = new ProgressiveText (avatarsChatbox.sprites[4], langRecords.GetLine(17), 0.06f, 0.5f, true, 0f, 24, true);
					ProgressiveText pt03 = new ProgressiveText (avatarsChatbox.sprites[4], langRecords.GetLine(18), 0.06f, 0.5f, true, 0f, 24, true);
					ProgressiveText pt04 = new ProgressiveText (avatarsChatbox.sprites[modelP1 - 1], langRecords.GetLine(19), 0.03f, 0.5f, false, 0f, 24, false);
					ProgressiveText pt05 = new ProgressiveText (avatarsChatbox.sprites[4], langRecords.GetLine(20), 0.03f, 0.5f, true, 0f, 24, true);

					showProgTxt.StartNewText (new ProgressiveText[] {pt01, pt02, pt03, pt04, pt05}, false);

					// The music stops and the vinyl transition plays. NextPhase fires after the
					// clip's length, and case 31 then starts the pre-boss loop while the dialogue
					// may still be showing.
					soundManager.musiqueAudioSource.Stop();
	        		soundManager.PlayDelayedSoundEffect(soundManager.transitionVinyl, 0f, 1f);
	                
	        		Invoke("NextPhase", soundManager.transitionVinyl.length);
					playPhase = 30;
				}
			break;

			case 31:
	        	soundManager.musiqueAudioSource.clip = soundManager.bouclePreBoss;
	        	soundManager.musiqueAudioSource.Play();
				playPhase = 4;
			break;

			case 4:
				if (showProgTxt.CoroutineEnded) {
					// Fury is turned on one player at a time: player 2 only once player 1 is idle
					// again, and case 6 then waits for player 2 as well.
					player1.Fury = true;
					playPhase = 5;
				}
			break;
			
			case 5:
				if(player1.IsIdle) {
					if(nbJoueursActifs == 2){
						player2.Fury = true;
					}
					playPhase = 6;
				}
			break;

			case 6:
				// The single-player test comes first, so player2 is not read when only one player
				// is active.
				if (nbJoueursActifs == 1 || player2.IsIdle) {
					playPhase = 61;
					Invoke("NextPhase", 0.4f);
				}
			break;
			
			case 62:
				// Colliders and the controller come back while forceIncontrollable keeps input
				// blocked until case 15.
				boss2.IsPunching = true;
				cinematicPlayer1.EnableColliders();
				player1.enabled = true;
				player1.forceIncontrollable = true;
				playPhase = 8;
			break;
			
			case 8:
				// This fires when player 1 is falling with fury left. Fury is stopped and emptied,
				// and NextPhase runs half a second later.
				if (player1.IsFalling && player1.FuryPoints != 0f) {
					StartCoroutine(player1.StopFury());
					player1.FuryPoints = 0f;
					playPhase = 9;
					Invoke("NextPhase", 0.5f);
				}
			break;
			
			case 10:
				if(nbJoueursActifs == 2){
					boss2.IsPunching = true;
					cinematicPlayer2.EnableColliders();
					player2.enabled = true;
					player2.forceIncontrollable = true;
					playPhase = 11;
				}else{
					// In single player the second knock-down is skipped by jumping straight to 13.
					playPhase = 13;
				}
			break;
			
			case 11:
				if (player2.IsFalling && player2.FuryPoints != 0f) {
					StartCoroutine(player2.StopFury());
					player2.FuryPoints = 0f;
					playPhase = 12;
					Invoke("NextPhase", 0.5f);
				}
			break;


			case 13:
				// The boss UI spawns at the camera's x and y with z set to -50, and the normal UI
				// stays hidden for the 4 seconds before NextPhase leads on to 132.
				Vector3 nv = Camera.main.transform.position;
	            nv.z = -50f;                
	            instantiateBossUI = Instantiate(UIBoss, nv, new Quaternion()) as GameObject;
	       	    UI.SetActive(false);
	 			playPhase = 131;
	 			Invoke("NextPhase", 4f);
			break;

			case 132:
				Destroy(instantiateBossUI);
	   		    UI.SetActive(true);
	 			Invoke("NextPhase", 0.3f);
	 			playPhase = 133;
			break;


			case 134:
				GoImgBlink();
	        	soundManager.musiqueAudioSource.clip = soundManager.bossMusic;
	        	soundManager.musiqueAudioSource.Play();
				// boss2 rejoins the linker only here, so the zero-remaining check in case 16
				// counts it.
				linker.AddEnemy(boss2);
				playPhase = 14;
 				Invoke("NextPhase", 1f);
			break;
			
			case 15:
				// Both players leave the fall state and regain input. Then boss2 resumes with its
				// projectile height back at 0.82 and its CinematicChar disabled.
				player1.forceIncontrollable = false;
				player1.InvokeEndOfFall(0f);
				if(nbJoueursActifs == 2){
					player2.forceIncontrollable = false;
					player2.InvokeEndOfFall(0f);
				}
				SwapToPlayMode();
				boss2.PauseEnd(false, -1f);
				boss2.enabled = true;
				boss2.GetComponent<Projectile>().projectileLocalPosition.y = 0.82f;
				boss2.GetComponent<CinematicChar>().enabled = false;
				playPhase = 151;
			break;
			
			case 151:
				// This runs one frame after the switch to play mode and points the life bar under
				// BossUI_2_5 at boss2.
				GameObject.Find("BossUI_2_5").GetComponentInChildren<BossLifeBar>().boss = boss2;
				playPhase = 16;
			break;
			
			case 16:
				if (linker.RemainingEnemies() == 0) playPhase = 17;
			break;
			
			case 17:
				// Once DoesPlayPhaseEnd allows it, cinematic mode returns and both players walk to
				// x 11.
				if (DoesPlayPhaseEnd()) {
					SwapToCinematicMode();
					cinematicPlayer1.TargetPosition = new Vector2(11f, player1.WrapperPosition.y);
					if(nbJoueursActifs == 2){
						cinematicPlayer2.TargetPosition = new Vector2(11f, player2.WrapperPosition.y);
					}
					playPhase = 18;
				}
			break;
			
			case 18:
				if (PlayersWalkToPoints(0.8f, 0.8f, false)) {
	            	// Phase 19 has no case, so once the fade starts Update idles from here on.
	            	StartCoroutine(GameObject.Find("UI_fade/FadeBG").GetComponent<FadeBG>().StartFadeIn());
					playPhase = 19;
				}
			break;
		}
    }
}
