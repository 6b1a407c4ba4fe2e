/*
 * Scripts one stage as a phase machine run from Update, keyed on playPhase. Each case waits on a
 * condition, such as players or enemies reaching a target, dialogue ending, a wave being cleared
 * or a camera limit being reached, and then sets up the next step. Cinematic steps disable each
 * non-boss EnemyStateMachine and drive its EnemyCinematic instead, and play steps reverse that
 * swap. Start takes the boss out of the linker, and it is only animated in the final detonator,
 * explosion and fade phases. The wave arrays keep the spawned enemies so later phases can walk
 * them and check their arrival.
 */
using UnityEngine;

public class CameraStage_3_1 : CameraMoves
{
	/// <summary>
	/// Prefab instantiated in phase 4. Its child EndStartAnim is polled while the game is paused,
	/// and its root is destroyed once that animation ends.
	/// </summary>
	public GameObject AnimatedStart;
	public Sprite detonatorActivated;
	public GameObject explosion;
	public AudioClip explosionSound;

	/// <summary>
	/// Found by scene path in Start. The type-filtered loops skip it, so it stays waiting until
	/// phase 16 clears IsWaiting.
	/// </summary>
	private BossGeneralStateMachine bossGeneral;
	/// <summary>
	/// Set in phase 4 and read only in the paused branch at the top of Update.
	/// </summary>
	private EndStartAnim endStartAnim;

	// vagues
	 private int tailleVaguePrisonniers;
	// vague1
	private EnemyStateMachine[] brigandsDuPont = new EnemyStateMachine[3];
	private EnemyStateMachine[] gardiensDuPont = new EnemyStateMachine[3];
	/// <summary>
	/// Holds up to five prisoners. Phase 7 fills only the first tailleVaguePrisonniers slots (three
	/// or five), and phase 8 loops over the same count.
	/// </summary>
	private EnemyStateMachine[] prisonniersDuPont = new EnemyStateMachine[5];
	private EnemyCinematic[] brigandsDuPontCinematic = new EnemyCinematic[3];
	private EnemyCinematic[] gardiensDuPontCinematic = new EnemyCinematic[3];
	private EnemyCinematic[] prisonniersDuPontCinematic = new EnemyCinematic[5];
	
	/// <summary>
	/// Freezes the boss in its wait animation, then puts the players in cinematic mode. Player 1
	/// targets x 0 and player 2 targets x -0.3, each at its current height, and phase 0 walks them
	/// there.
	/// </summary>
	public override void Start()
	{
		base.Start();
		
		bossGeneral = GameObject.Find("bossGeneral_wrapper/animator").GetComponent<BossGeneralStateMachine>();
		linker.RemoveEnemy(bossGeneral);
		bossGeneral.CharAnimator.Play("wait");
		bossGeneral.IsWaiting = true;
		
		SwapToCinematicMode();
		cinematicPlayer1.TargetPosition = new Vector2(0f, cinematicPlayer1.WrapperPosition.y);
		if (nbJoueursActifs == 2) {
			cinematicPlayer2.TargetPosition = new Vector2(-0.3f, cinematicPlayer2.WrapperPosition.y); 
		}
		
	}

	public override void Update() {
		base.Update();

		// While paused from phase 4, only the start animation is watched. When it reports
		// animEnded, its wrapper root is destroyed and the pause is ended, so phase 41 can run
		// once play resumes.
		if (EnemiesToPlayersLinker.GamePaused) {
			if (endStartAnim != null && endStartAnim.animEnded) {
				Destroy(endStartAnim.transform.parent.gameObject);
				linker.EndPauseAll();
			}
			return;
		}

		switch (playPhase)
		{
		case 0:
			// Returns true once the players reach the targets set in Start. Only then are leftover
			// enemies cleared and the first dialogue line started.
			if (PlayersWalkToPoints(0.8f, 0.8f, false)) {
				linker.ClearAllEnemies();
				// modelP1 is treated as one-based here, so modelP1 1 selects sprites[0].
				ProgressiveText progTxt = new ProgressiveText(avatarsChatbox.sprites[modelP1 - 1], langRecords.GetLine(21), 0.03f, 0.5f, false, 0,24, false);
				showProgTxt.StartNewText(new ProgressiveText[]{ progTxt }, false);
				playPhase += 1;
			}
			break;
		case 1:
			// Waits for the first dialogue to end. Brigands are given targets at x 2 or 1.9, and
			// guardians at negative x between -1.5 and -2.
			if (showProgTxt.CoroutineEnded) {
				// vague 1
				brigandsDuPont[0] = InstantiateEnemy(enemiesModel.guardians2star[0], -0.45f, true, 0, true, false).GetComponentInChildren<EnemyStateMachine>();
				brigandsDuPontCinematic[0] = brigandsDuPont[0].GetComponent<EnemyCinematic>();

				brigandsDuPont[1] = InstantiateEnemy(enemiesModel.cuisinierWithWeapon1star, -0.75f, true, 0, true, false).GetComponentInChildren<EnemyStateMachine>();
				brigandsDuPontCinematic[1] = brigandsDuPont[1].GetComponent<EnemyCinematic>();

				brigandsDuPont[2] = InstantiateEnemy(enemiesModel.brigand2star[0], -1.05f, true, 0, true, false).GetComponentInChildren<EnemyStateMachine>();
				brigandsDuPontCinematic[2] = brigandsDuPont[2].GetComponent<EnemyCinematic>();

				brigandsDuPontCinematic[0].TargetPosition = new Vector2(2f, -0.45f);
				brigandsDuPontCinematic[1].TargetPosition = new Vector2(1.9f, -0.75f);
				brigandsDuPontCinematic[2].TargetPosition = new Vector2(2f, -1.05f);

				gardiensDuPont[0] = InstantiateEnemy(enemiesModel.guardians2star[0], -0.45f, false, 0, true, false).GetComponentInChildren<EnemyStateMachine>();
				gardiensDuPontCinematic[0] = gardiensDuPont[0].GetComponent<EnemyCinematic>();

				gardiensDuPont[1] = InstantiateEnemy(enemiesModel.guardians1star[0], -0.75f, false, 0, true, false).GetComponentInChildren<EnemyStateMachine>();
				gardiensDuPontCinematic[1] = gardiensDuPont[1].GetComponent<EnemyCinematic>();

				gardiensDuPont[2] = InstantiateEnemy(enemiesModel.guardians2star[2], -1.05f, false, 0, true, false).GetComponentInChildren<EnemyStateMachine>();
				gardiensDuPontCinematic[2] = gardiensDuPont[2].GetComponent<EnemyCinematic>();

				// Every tagged wrapper is switched to cinematic control, not just this wave. The
				// boss is skipped by exact type, so its waiting state is kept.
				GameObject[] enWrapper = GameObject.FindGameObjectsWithTag("enemyWrapper");
				foreach (GameObject enWrap in enWrapper) {
					EnemyStateMachine en = enWrap.GetComponentInChildren<EnemyStateMachine>();
					if (en.GetType() != typeof(BossGeneralStateMachine)) {
						Debug.Log(en);
						en.enabled = false;
						en._scaleModifier = 1f;
						en.GetComponent<EnemyCinematic>().enabled = true;
					}
				}

				gardiensDuPontCinematic[0].TargetPosition = new Vector2(-1.5f, -0.45f);
				gardiensDuPontCinematic[1].TargetPosition = new Vector2(-1.75f, -0.75f);
				gardiensDuPontCinematic[2].TargetPosition = new Vector2(-2f, -1.05f);
				playPhase += 1;
			}
			break;
		case 2:
			// WalkToPoint is called every frame for all three brigands, even after one has
			// arrived. The phase advances only when all three report arrival in the same frame.
			p1ok = brigandsDuPontCinematic[0].WalkToPoint(brigandsDuPontCinematic[0].TargetPosition, 0.8f, 0.8f, true, true);
			if (p1ok) brigandsDuPontCinematic[0].IsWalking = false;
			p2ok = brigandsDuPontCinematic[1].WalkToPoint(brigandsDuPontCinematic[1].TargetPosition, 0.8f, 0.8f, true, true);
			if (p2ok) brigandsDuPontCinematic[1].IsWalking = false;
			// p3ok is declared here but shares the switch block's scope, so case 3 assigns it
			// before reading it.
			bool p3ok = brigandsDuPontCinematic[2].WalkToPoint(brigandsDuPontCinematic[2].TargetPosition, 0.8f, 0.8f, true, true);
			if (p3ok) brigandsDuPontCinematic[2].IsWalking = false;

			if (p1ok && p2ok && p3ok) {
				ProgressiveText progTxt2 = new ProgressiveText(avatarsChatbox.sprites[3], langRecords.GetLine(22), 0.06f, 0.5f, true, 0,24, true);
				ProgressiveText progTxt = new ProgressiveText(avatarsChatbox.sprites[modelP1 - 1], langRecords.GetLine(23), 0.06f, 0.5f, false, 0,24, false);
				showProgTxt.StartNewText(new ProgressiveText[]{ progTxt2, progTxt }, false);
				playPhase = 3;
			}
			break;
		case 3:
			if (showProgTxt.CoroutineEnded) {
				// Guardians start walking only after the dialogue ends. Each one that has arrived
				// is sent to the crossed-arms animation while the others keep walking.
				p1ok = gardiensDuPontCinematic[0].WalkToPoint(gardiensDuPontCinematic[0].TargetPosition, 0.8f, 0.8f, true, true);
				if (p1ok) gardiensDuPontCinematic[0].CharAnimator.Play("gard_crossedArms");
				p2ok = gardiensDuPontCinematic[1].WalkToPoint(gardiensDuPontCinematic[1].TargetPosition, 0.8f, 0.8f, true, true);
				if (p2ok) gardiensDuPontCinematic[1].CharAnimator.Play("gard_crossedArms");
				p3ok = gardiensDuPontCinematic[2].WalkToPoint(gardiensDuPontCinematic[2].TargetPosition, 0.8f, 0.8f, true, true);
				if (p3ok) gardiensDuPontCinematic[2].CharAnimator.Play("gard_crossedArms");
				if (p1ok && p2ok && p3ok) {
					ProgressiveText progTxt2 = new ProgressiveText(avatarsChatbox.sprites[4], langRecords.GetLine(24), 0.06f, 0.5f, false, 0,24,true);
					ProgressiveText progTxt = new ProgressiveText(avatarsChatbox.sprites[modelP1 -1], langRecords.GetLine(25), 0.06f, 0.5f, true, 0,24, false);
					showProgTxt.StartNewText(new ProgressiveText[]{ progTxt2, progTxt }, false);
					playPhase = 4;
				}
			}
			break;
		case 4:
			if (showProgTxt.CoroutineEnded) {
				// Pauses everything and spawns the start animation. The pause branch at the top of
				// Update then takes over, so phase 41 is reached only after the pause lifts.
				linker.PauseAll();
				GameObject endStartAnimWrapper = Instantiate(AnimatedStart);
				endStartAnim = endStartAnimWrapper.GetComponentInChildren<EndStartAnim>();

				playPhase = 41;
			}
			break;
		case 41:
			// Runs once. It hands every non-boss enemy back to its state machine and to the
			// linker's assignments, forcing idle on all of them except cooks, then waits in phase
			// 5.
			SwapToPlayMode();

			foreach (GameObject enWrap in GameObject.FindGameObjectsWithTag("enemyWrapper")) {
				EnemyStateMachine en = enWrap.GetComponentInChildren<EnemyStateMachine>();
				if (en.GetType() != typeof(BossGeneralStateMachine)) {
					en.enabled = true;
					if (en.GetType() != typeof(CuisinierStateMachine)) {
						en.CharAnimator.Play("idle");
					}
					en.GetComponent<EnemyCinematic>().enabled = false;
				}
			}
			linker.RebalanceInactiveEnemies();
			linker.ReassignAttackingPlayer1();
			linker.ReassignAttackingPlayer2();
			
			playPhase = 5;
			break;
		case 5:
			// Once the wave is cleared, the right camera limit is raised to 2.1 and phase 6 waits
			// for the left limit to follow.
			if (linker.RemainingEnemies() <= 0) {
				// vague 2
				LimitCameraRight = 2.1f;
				GoImgBlink();
				playPhase += 1;
			}
			break;
		case 6:
			// Passes once the left camera limit is within one frame's deltaTime of 2.1. For
			// example, a limit of 2.09 plus a deltaTime of 0.016 gives 2.106, which passes.
			if ((LimitCameraLeft + Time.deltaTime) >= 2.1f) {
				SwapToCinematicMode();
				// Targets are viewport points converted to world space for the current camera:
				// 55%/25% for player 1 and 45%/35% for player 2.
				cinematicPlayer1.TargetPosition = Camera.main.ViewportToWorldPoint(new Vector3(0.55f,0.25f));
				if (nbJoueursActifs == 2) {
					cinematicPlayer2.TargetPosition = Camera.main.ViewportToWorldPoint(new Vector3(0.45f,0.35f));
				}
				playPhase += 1;
			}
			break;
		case 7:
			if (PlayersWalkToPoints(0.8f, 0.8f, false)) {
				player1.PositionRight = false;
				// Only the first three (one player) or five (two players) prisoners of the array
				// are spawned here and walked in phase 8.
				tailleVaguePrisonniers = 3;
				if (nbJoueursActifs == 2) {
					player2.PositionRight = false;
					tailleVaguePrisonniers = 5;
				} 
				GameObject[] prisonniersToInstantiate = {enemiesModel.guardians1star[7], enemiesModel.prisonniers1star[2], 
					enemiesModel.prisonniers1star[5], enemiesModel.prisonniers1star[3], enemiesModel.prisonniers1star[4]
				};
		
				// offsetX drops by 0.2 before each use, giving -0.3, -0.5, -0.7, -0.9 and -1.1
				// across the five slots. Each target x is the world x at 35% of the viewport plus
				// that offset, which lines the prisoners up.
				float offsetX = -0.1f;
				for (int i = 0; i < tailleVaguePrisonniers; i++)
				{
					offsetX -= 0.2f;

					prisonniersDuPontCinematic[i] = InstantiateEnemy(prisonniersToInstantiate[i], offsetX, false, 0, true, false).GetComponentInChildren<EnemyCinematic>();
					prisonniersDuPontCinematic[i].WrapperTranslate(offsetX, 0, 0);
					prisonniersDuPontCinematic[i].enabled = true;
					prisonniersDuPontCinematic[i].IsWalking = true;
					float cameraOffset = Camera.main.ViewportToWorldPoint(new Vector3(0.35f,0)).x + offsetX;
					prisonniersDuPontCinematic[i].TargetPosition = new Vector2(cameraOffset, prisonniersDuPontCinematic[i].WrapperPosition.y);

					// The state machine is disabled so that only EnemyCinematic moves the prisoner
					// through phase 8. Phase 9 re-enables it.
					prisonniersDuPont[i] = prisonniersDuPontCinematic[i].GetComponent<EnemyStateMachine>();
					prisonniersDuPont[i].enabled = false;
					prisonniersDuPont[i]._scaleModifier = 1f;
					prisonniersDuPont[i].CharAnimator.SetFloat("walkAnimationSpeed", 1f);
				}
				playPhase += 1;
			}
			break;
		case 8:
			// walkEnded starts true and is cleared by any prisoner not yet at its target, so the
			// dialogue starts only when every spawned prisoner has arrived.
			bool walkEnded = true;
			for (int i = 0; i < tailleVaguePrisonniers; i++)
			{
				if (!prisonniersDuPontCinematic[i].WalkToPoint(prisonniersDuPontCinematic[i].TargetPosition, 0.8f, 0.8f, true, true)) walkEnded = false;
				else prisonniersDuPontCinematic[i].IsWalking = false;
			}
			if (walkEnded) {
				ProgressiveText progTxt2 = new ProgressiveText(avatarsChatbox.sprites[4], langRecords.GetLine(26), 0.06f, 0.5f, false, 0,24,true);
				ProgressiveText progTxt = new ProgressiveText(avatarsChatbox.sprites[modelP1 -1], langRecords.GetLine(27), 0.03f, 0.5f, true, 0,24, false);
				showProgTxt.StartNewText(new ProgressiveText[]{progTxt2, progTxt }, false);
				playPhase += 1;
			}
			break;
		case 9:
			if (showProgTxt.CoroutineEnded) {
				// After the dialogue ends, the prisoners and any other non-boss enemies are handed
				// back to their state machines for play.
				SwapToPlayMode();
				foreach (GameObject enWrap in GameObject.FindGameObjectsWithTag("enemyWrapper")) {
					EnemyStateMachine en = enWrap.GetComponentInChildren<EnemyStateMachine>();
					if (en.GetType() != typeof(BossGeneralStateMachine)) {
						en.enabled = true;
						en.GetComponent<EnemyCinematic>().enabled = false;
					}
				}
				playPhase += 1;
			}
			break;
		case 10:
			if (linker.RemainingEnemies() == 0) {
				GoImgBlink();
				LimitCameraRight = 4f;
				playPhase += 1;
			}
			break;
		case 11:
			// vague 3
			if ((LimitCameraLeft + Time.deltaTime) >= 4f) {
				InstantiateEnemy(enemiesModel.brigand2star[0], -0.5f, false, 0, true, true);
				InstantiateEnemy(enemiesModel.guardians2star[2], -0.8f, false, 0, true, true);
				InstantiateEnemy(enemiesModel.cuisinierWithWeapon1star, -0.5f, true, 0, true, true);
				if (nbJoueursActifs == 2) {
					InstantiateEnemy(enemiesModel.brigand3star[1], -0.8f, true, 0, true, true);
					InstantiateEnemy(enemiesModel.prisonniers2star[6], -1.5f, false, 0, true, true);
				} 
				playPhase += 1;
			}
			break;
		case 12:
			if (linker.RemainingEnemies() == 0) {
				// vague 4
				GoImgBlink();
				LimitCameraRight = 6f;
				playPhase += 1;
			}
			break;
		case 13:
			// Same camera check against x 6. The spawn pattern mirrors wave 3, with three enemies
			// or five with two players.
			if ((LimitCameraLeft + Time.deltaTime) >= 6f) {
				InstantiateEnemy(enemiesModel.brigand2star[1], -0.5f, true, 0, true, true);
				InstantiateEnemy(enemiesModel.guardians3star[7], -0.8f, true, 0, true, true);
				InstantiateEnemy(enemiesModel.cuisiniers2star[0], -0.5f, false, 0, true, true);
				if (nbJoueursActifs == 2) {
					InstantiateEnemy(enemiesModel.guardians2star[2], -0.8f, false, 0, true, true);
					InstantiateEnemy(enemiesModel.prisonniers2star[3], -1.5f, true, 0, true, true);
				} 
				playPhase += 1;
			}
			break;
		case 14:
			// Wave 5 spawns in the same frame wave 4 is cleared, with no camera move in between.
			if (linker.RemainingEnemies() == 0) {
				// vague 5
				InstantiateEnemy(enemiesModel.brigand2star[1], -0.5f, true, 0, true, true);
				InstantiateEnemy(enemiesModel.guardians3star[8], -0.8f, true, 0, true, true);
				InstantiateEnemy(enemiesModel.cuisiniers2star[1], -0.5f, false, 0, true, true);
				if (nbJoueursActifs == 2) {
					InstantiateEnemy(enemiesModel.guardians2star[6], -0.8f, false, 0, true, true);
					InstantiateEnemy(enemiesModel.prisonniers2star[9], -1.5f, true, 0, true, true);
				} 
				playPhase += 1;
			}
			break;
		case 15:
			// Once DoesPlayPhaseEnd is true, the music stops, the UI hides and the camera target
			// moves to x 14.4 for the boss scene.
			if (DoesPlayPhaseEnd()) {
				// boss general
				soundManager.musiqueAudioSource.Stop();
				soundManager.PlayDelayedSoundEffect(soundManager.transitionVinyl, 0f, 1f);
				UI.SetActive(false);
				SwapToCinematicMode();
				cameraMainTargetPosition = new Vector2(14.4f, 0f);
				playPhase += 1;
			}
			break;
		case 16:
			// Players are held still on every frame of the scroll. Once CameraMainCinematicScroll
			// returns true, the boss leaves its wait state and speaks two lines.
			player1.IsWalking = false;
			if (nbJoueursActifs == 2) {
				player2.IsWalking = false;
			}
			if (CameraMainCinematicScroll(1.2f, 0.8f)) {
				bossGeneral.IsWaiting = false;
				bossGeneral.CharAnimator.SetBool("talk", true);
				ProgressiveText progTxt = new ProgressiveText(avatarsChatbox.sprites[5], langRecords.GetLine(28), 0.06f, 0.5f, true, 0,28, false);
				ProgressiveText progTxt2 = new ProgressiveText(avatarsChatbox.sprites[5], langRecords.GetLine(29), 0.06f, 0.5f, true, 0,28, false);
				showProgTxt.StartNewText(new ProgressiveText[]{progTxt, progTxt2}, false);

				playPhase += 1;
			}
			break;
		case 17:
			if (showProgTxt.CoroutineEnded) {
				// il met le pied sur le bouton
				player1.WeaponCarried = 0;
				if (nbJoueursActifs == 2) {
					player2.WeaponCarried = 0;
				}
				bossGeneral.CharAnimator.SetBool("talk", false);
				bossGeneral.CharAnimator.Play("bossGeneral_feetOnDetonator");
				
				ProgressiveText progTxt = new ProgressiveText(avatarsChatbox.sprites[5], langRecords.GetLine(147), 0.05f, 0.5f, true, 0.1f, 34, false);
				showProgTxt.StartNewText(new ProgressiveText[]{progTxt}, false);
				playPhase += 1;
			}
			break;
		case 18:
			if (showProgTxt.CoroutineEnded) {
				// il appuie sur le bouton
				bossGeneral.CharAnimator.SetBool("pressDetonator", true);
				// Swaps in the activated detonator sprite and turns on the endCinematic animator
				// and all of its child sprites. The camera then shakes alongside the explosion and
				// its sound.
				GameObject.Find("Detonateur").GetComponent<SpriteRenderer>().sprite = detonatorActivated;
				// il disparaît
				GameObject cinematicFin = GameObject.Find("endCinematic");
				cinematicFin.GetComponent<Animator>().enabled = true;
				foreach (SpriteRenderer sprite in cinematicFin.GetComponentsInChildren<SpriteRenderer>()) {
					sprite.enabled = true;
				}
				Camera.main.GetComponent<CameraEffects>().CameraShake(0.01f, 3f);
				explosion.SetActive(true);
				soundManager.PlayDelayedSoundEffect(explosionSound, 0f, 1f);
				// playPhase becomes 19, which no case handles, so Update does nothing until
				// playPhase reaches 20.
				Invoke("NextPhase", 2f);
				playPhase += 1;
			}
			break;
		case 20: 
			// Starts the fade once, then moves to 21 so it is not started again.
			StartCoroutine(GameObject.Find("UI_fade/FadeBG").GetComponent<FadeBG>().StartFadeIn());
			playPhase += 1;
			break;
		}
	}
}
