/*
 * Runs stage 4-4 as a phase machine on top of CameraMoves. Start hides and freezes both bosses and
 * sets their life from the player count. It also removes every enemy from the linker and scales
 * the four rastas. Update then moves playPhase through cinematic walks, dialogue, a rasta fight,
 * the first boss fight, the second boss's entrance mid-fight and a closing fade. Each case waits
 * for one condition (a walk reached, the text coroutine ended, animations idle) before setting the
 * next phase. Phases 11, 13, 22, 24 and 81 have no case, so they wait until the NextPhase call
 * scheduled with Invoke changes playPhase.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraStage_4_4 : CameraMoves {

	public GameObject bossUI1;		// Liste des UI de présentation du boss
	public GameObject bossUI2;		// Liste des UI de présentation du boss
	private GameObject instantiateBossUI;		// GameObject instancié de l'interface utilisateur UI
	private Boss3StateMachine boss3flamen; 			// Machine à états du boss
	private Boss3StateMachine boss3vearfer;
	private EnemyCinematic boss3flamenCinematic;		// Animator du boss en cinematic
	private EnemyCinematic boss3vearferCinematic;
	/// <summary>
	/// Four rastas found by name, rasta0 to rasta3. Index i here matches index i in
	/// rastasCinematic, since both come from the same object.
	/// </summary>
	private RastaStateMachine[] rastas;
	private EnemyCinematic[] rastasCinematic;
	/// <summary>
	/// Set in phase 14, when the first fight starts. Phases 21 and 23 use it to hide and restore
	/// the bar around the second boss presentation, so they rely on phase 14 having run.
	/// </summary>
	private BossLifeBar flamenLifeBar;

	public override void Start () 
	{
		base.Start ();

		// Initialisation du boss
		boss3flamen = GameObject.Find("boss3flamen_wrapper/animator").GetComponent<Boss3StateMachine> ();
		boss3flamenCinematic = boss3flamen.GetComponent<EnemyCinematic> ();
		boss3vearfer = GameObject.Find("boss3vearfer_wrapper/animator").GetComponent<Boss3StateMachine> ();
		boss3vearferCinematic = boss3vearfer.GetComponent<EnemyCinematic> ();
		// Both bosses are frozen: state machine, both physics bodies and animator are off. Phases
		// 8, 14, 18 and 25 switch these parts back on one by one.
		boss3flamen.enabled = false;
		boss3vearfer.enabled = false;
		boss3flamen.RigidBody.simulated = false;
		boss3vearfer.RigidBody.simulated = false;
		boss3flamen.AnimatorRigidBody.simulated = false;
		boss3vearfer.AnimatorRigidBody.simulated = false;
		boss3flamen.CharAnimator.enabled = false;
		boss3vearfer.CharAnimator.enabled = false;
		
		// Paramétrage de la vie du boss
		if (nbJoueursActifs == 2) {
			boss3flamen.Life = 200;
			boss3vearfer.Life = 100;
		} else {
			boss3flamen.Life = 150;
			boss3vearfer.Life = 75;
		}
		
		// Le boss ne doit pas se faire attaquer durant la cinematique du boss
		linker.RemoveEnemy (boss3flamen);
		linker.RemoveEnemy (boss3vearfer);

		rastas = new RastaStateMachine[4];
		rastasCinematic = new EnemyCinematic[4];
		for (int i = 0; i < 4; i++) {
			// The path is built from the index, so the scene must have objects named
			// rasta0_wrapper to rasta3_wrapper, each with an animator child.
			rastas [i] = GameObject.Find ("rasta" + i + "_wrapper/animator").GetComponent<RastaStateMachine> ();
			rastasCinematic [i] = rastas [i].GetComponent<EnemyCinematic> ();
			// Removed so the rastas can't be targeted during the intro; phase 7 adds them back.
			linker.RemoveEnemy (rastas[i]);

			// Scale shrinks with height to fake depth: y 0 gives 1.1, y 1.4 gives 0.9, and y 3.5
			// gives 0.6, which is clamped to 0.8. There is no upper clamp, so a negative y gives
			// more than 1.1.
			float newScale = 1.1f - rastas[i].SmallGroundTrigger.transform.position.y/7;
			if (newScale < 0.8f) {
				newScale = 0.8f;
			}
			rastas[i].Wrapper.transform.localScale = new Vector3(newScale,newScale,1);
		}
		rastas[3].Flip();
		
		// Flamen stays hidden until phase 8, vearfer until phase 17.
		boss3flamen.Wrapper.SetActive (false);
		boss3vearfer.Wrapper.SetActive (false);

		SwapToCinematicMode();
		cinematicPlayer1.TargetPosition = new Vector2 (-1.5f, cinematicPlayer1.WrapperPosition.y);
		player1.WeaponCarried = 0;
		if(nbJoueursActifs == 2) {
			player2.WeaponCarried = 0;
			cinematicPlayer2.TargetPosition = new Vector2 (-2, cinematicPlayer2.WrapperPosition.y);
		}

		LimitCameraLeft = 0.1f;

		// The vearfer bar is bound now, long before that boss appears; flamen's bar is bound only
		// in phase 14.
		GameObject.Find ("BossUI_vearfer").GetComponentInChildren<BossLifeBar> ().boss = boss3vearfer;
	}

	public override void Update () 
	{
		base.Update ();
		// base.Update still runs first, but no phase advances while the game is paused.
		if (EnemiesToPlayersLinker.GamePaused) {
			return;
		}

		switch (playPhase) {
	
		case 0 :
			// Waits for the intro walk to the targets set in Start. It then opens a right camera
			// limit for free play and clears the linker's enemy list.
			if(PlayersWalkToPoints (0.8f,0.8f,false)) {
                LimitCameraRight = 0.7f;
				GoImgBlink();
				SwapToPlayMode();
				playPhase = 1;
				linker.ClearAllEnemies ();
			}
			break;

		case 1:
			// Ends free play once the left limit comes within one frame's deltaTime of the right
			// limit: left 0.69 plus deltaTime 0.016 gives 0.706, which is more than 0.7.
			if (LimitCameraLeft + Time.deltaTime > LimitCameraRight)
			{
				SwapToCinematicMode();
				cinematicPlayer1.TargetPosition = new Vector2 (2.8f, -0.5f);
				player1.IsWalking = false;
				player1.DashState = 0;
				if(nbJoueursActifs == 2) {
					cinematicPlayer2.TargetPosition = new Vector2 (2.3f, -1.0f);
					player2.IsWalking = false;
					player2.DashState = 0;
				}

				cameraMainTargetPosition = new Vector2 (4.3f, 0);
				playPhase = 2;
			}
			break;
		case 2 :
			// Scrolls toward the 4.3 target set in phase 1, then queues three lines of dialogue.
			if(CameraMainCinematicScroll (1.5f, 0.8f)) {
				ProgressiveText centerText = new ProgressiveText (avatarsChatbox.sprites [3], langRecords.GetLine (33), 0.06f, 0.5f, false);
				ProgressiveText centerText1 = new ProgressiveText (avatarsChatbox.sprites [3], langRecords.GetLine (34), 0.06f, 0.5f, false);
				ProgressiveText centerText2 = new ProgressiveText (avatarsChatbox.sprites [3], langRecords.GetLine (35), 0.03f, 0.5f, true);
				showProgTxt.StartNewText (new ProgressiveText[] {centerText,centerText1,centerText2}, false);
				playPhase = 3;
			}
			break;
		case 3 :
			if(showProgTxt.CoroutineEnded) {
				foreach(EnemyCinematic r in rastasCinematic) {
					// Root motion is off so the jump animation does not move the rastas'
					// transforms.
					r.CharAnimator.applyRootMotion = false;
					r.CharAnimator.Play("rasta_jumpPray");
				}
				playPhase = 4;
			}
			break;
		case 4:
			// Waits until all four rastas are back to idle, that is, their jump has finished.
			if(rastasCinematic [0].IsIdle && rastasCinematic [1].IsIdle && rastasCinematic [2].IsIdle && rastasCinematic [3].IsIdle) {
				ProgressiveText centerText = new ProgressiveText (avatarsChatbox.sprites [3], langRecords.GetLine (36), 0.06f, 0.5f, false);
				ProgressiveText centerText1 = new ProgressiveText (avatarsChatbox.sprites [3], langRecords.GetLine (37), 0.03f, 0.5f, true);
				showProgTxt.StartNewText (new ProgressiveText[] {centerText,centerText1}, false);
				playPhase = 5;
			}
			break;
		case 5 :
			if(showProgTxt.CoroutineEnded) {
				foreach(EnemyCinematic r in rastasCinematic) {
					r.CharAnimator.Play("rasta_jumpPray");
				}
				playPhase = 51;
			}
			break;
		case 51:
			// Lets the players finish walking to their current targets while the rastas jump
			// again.
			if(PlayersWalkToPoints (0.8f,0.8f,false)) {
				playPhase = 6;
			}
			break;
		case 6:
			if(rastasCinematic [0].IsIdle && rastasCinematic [1].IsIdle && rastasCinematic [2].IsIdle && rastasCinematic [3].IsIdle) {
				// Turns the last rasta around before the exchange. The middle line uses player 1's
				// avatar, at sprite index modelP1 minus one.
				rastasCinematic[3].Flip();

				ProgressiveText centerText = new ProgressiveText (avatarsChatbox.sprites [3], langRecords.GetLine (38), 0.06f, 0.5f, true);
				ProgressiveText centerText1 = new ProgressiveText (avatarsChatbox.sprites [modelP1-1], langRecords.GetLine (39), 0.06f, 0.5f, false, 0f, 24, false);
				ProgressiveText centerText2 = new ProgressiveText (avatarsChatbox.sprites [3], langRecords.GetLine (40), 0.06f, 0.5f, true);
				showProgTxt.StartNewText (new ProgressiveText[] {centerText,centerText1,centerText2}, false);
				playPhase = 7;
			}
			break;
		case 7:
			if(showProgTxt.CoroutineEnded) {
				// Equal left and right limits lock the camera at 4.3 for the rasta fight. Each
				// rasta's state machine is turned on and handed to the linker.
				LimitCameraLeft = 4.3f;
				LimitCameraRight = 4.3f;
				SwapToPlayMode();
				foreach(RastaStateMachine r in rastas) {
					r.enabled = true;
					linker.AddEnemy(r);
				}
				playPhase = 8;
			}
			break;
		case 8:
			if (DoesPlayPhaseEnd()) {
				SwapToCinematicMode();

				// Once the fight is over, flamen walks in to x 6.5 while the players walk to 4 and
				// 3.5.
				cinematicPlayer1.TargetPosition = new Vector2 (4f, cinematicPlayer1.WrapperPosition.y);
				if(nbJoueursActifs == 2) {
					cinematicPlayer2.TargetPosition = new Vector2 (3.5f, cinematicPlayer1.WrapperPosition.y);
				}

				boss3flamen.Wrapper.SetActive (true);
				boss3flamenCinematic.enabled = true;
				boss3flamen.CharAnimator.enabled = true;
				linker.AddEnemy (boss3flamen);
				boss3flamen.RigidBody.simulated = true;
				boss3flamenCinematic.TargetPosition = new Vector2 (6.5f, boss3flamenCinematic.WrapperPosition.y);
				// The starting life is stored in the animator as bossMaxLife, so phase 15 can
				// still compute the half-life threshold after damage.
				boss3flamen.CharAnimator.SetInteger("bossMaxLife", boss3flamen.Life);
				
				soundManager.musiqueAudioSource.Stop ();
				soundManager.PlayDelayedSoundEffect (soundManager.transitionVinyl, 0f, 1f);
				// NextPhase runs when the vinyl effect ends; until then playPhase stays 81, which
				// has no case.
				Invoke ("NextPhase", soundManager.transitionVinyl.length);
				playPhase = 81;
			}
			break;
		case 82 :
			// Runs for one frame only: starts the pre-boss loop and moves on.
			soundManager.musiqueAudioSource.clip = soundManager.bouclePreBoss;
			soundManager.musiqueAudioSource.Play ();
			playPhase = 9;
			break;
		case 9:
			// Both walks are checked again every frame. The dialogue starts only when players and
			// boss both report arrival in the same frame, and the boss walker is disabled once it
			// arrives.
			p1ok = PlayersWalkToPoints (0.8f, 0.6f, false);
			if(p1ok) {
				cinematicPlayer1.PositionRight = true;
				if(nbJoueursActifs == 2) {
					cinematicPlayer2.PositionRight = true;
				}
			}
			p2ok = boss3flamenCinematic.WalkToPoint (boss3flamenCinematic.TargetPosition, 1f, 1f, true, true);
			if(p2ok) {
				boss3flamenCinematic.IsWalking = false;
				boss3flamenCinematic.enabled = false;
			}
			if(p1ok && p2ok) {
				ProgressiveText centerText = new ProgressiveText (avatarsChatbox.sprites [4], langRecords.GetLine (41), 0.06f, 0.5f, true);
				showProgTxt.StartNewText (new ProgressiveText[] {centerText}, false);
				playPhase = 10;
			}
			break;
		case 10:
			if(showProgTxt.CoroutineEnded) {
				// Apparition UI de présentation du boss
				Vector3 p = Camera.main.transform.position;
				p.z = -50;
				instantiateBossUI = Instantiate(bossUI1, p, new Quaternion()) as GameObject;
				UI.SetActive(false);
				playPhase = 11;
				Invoke ("NextPhase", 4);
			}
			break;
		case 12 :
			// Removes the presentation, restores the HUD and waits 0.3 s through phase 13.
			Destroy(instantiateBossUI);
			UI.SetActive(true);
			Invoke ("NextPhase", 0.3f);
			playPhase = 13;
			break;
		case 14:
			GoImgBlink ();
			// Flamen's state machine and animator body are switched on, its glissade cooldown is
			// set to 0 and it starts in MoveForward.
			boss3flamen.enabled = true;
			boss3flamen.AnimatorRigidBody.simulated = true;
			boss3flamen.AddCDtoGlissade(0);
			boss3flamen.currentState = EnemyStateMachine.Etat.MoveForward;
			flamenLifeBar = GameObject.Find ("BossUI_flamen").GetComponentInChildren<BossLifeBar> ();
			flamenLifeBar.boss = boss3flamen;
			SwapToPlayMode ();
			soundManager.musiqueAudioSource.clip = soundManager.bossMusic;
			soundManager.musiqueAudioSource.Play ();
			playPhase = 15;
			break;
		case 15:
			if(nbJoueursActifs == 2) {
				// With two players the threshold is half of bossMaxLife, rounded: 200 gives 100.
				// Alone it is a fixed 75, half of 150. Every active player must be idle or
				// walking, otherwise the check repeats next frame.
				if(boss3flamen.Life <= Mathf.RoundToInt(boss3flamen.CharAnimator.GetInteger("bossMaxLife")*0.50f)) {
					if(player1.IsIdle || player1.IsWalking) {
						if(player2.IsIdle || player2.IsWalking) {
							playPhase = 17;
							SwapToCinematicMode();
							cameraMainTargetPosition = new Vector2 (2.5f, 0);
							LimitCameraLeft = 0;
							// Players and flamen stay paused during vearfer's entrance; phase 25
							// ends the pauses.
							player1.Pause ();
							boss3flamen.Pause ();
							player2.Pause ();
						}
					}
				}
			} else {
				if(boss3flamen.Life <= 75) {
					if(player1.IsIdle || player1.IsWalking) {
						playPhase = 17;
						SwapToCinematicMode();
						cameraMainTargetPosition = new Vector2 (2.5f, 0);
						LimitCameraLeft = 0;
						player1.Pause ();
						boss3flamen.Pause ();
					}
				}
			}
			break;
		case 17:
			if(CameraMainCinematicScroll( 0.8f, 0.8f)) {
				// Vearfer appears fully transparent and fades in during phase 18.
				boss3vearfer.CharRenderer.color = new Color(1,1,1,0);
				boss3vearfer.Wrapper.SetActive (true);
				boss3vearfer.CharAnimator.SetInteger("bossMaxLife", boss3vearfer.Life);
				playPhase = 18;
			}
			break;
		case 18:
			// Alpha rises by 0.05 per frame, so the fade takes about 20 frames whatever the frame
			// time.
			if(boss3vearfer.CharRenderer.color.a < 1) {
				Color c = boss3vearfer.CharRenderer.color;
				c.a += 0.05f;
				boss3vearfer.CharRenderer.color = c;
			} else {
				boss3vearferCinematic.enabled = true;
				boss3vearfer.CharAnimator.enabled = true;
				// The target is one unit below where vearfer appeared.
				boss3vearferCinematic.TargetPosition = boss3vearferCinematic.WrapperPosition2D;
				boss3vearferCinematic.TargetPosition.y -= 1;
				cameraMainTargetPosition = new Vector2 (4.3f, 0);
				playPhase = 19;
			}
			break;
		case 19:
			if(boss3vearferCinematic.WalkToPoint (boss3vearferCinematic.TargetPosition, 0.8f, 0.6f, true, true)) {
				// After coming down, vearfer joins the linker and is sent toward x 2 while the
				// camera scrolls back to 4.3.
				LimitCameraLeft = 4.3f;
				boss3vearferCinematic.IsWalking = false;
				linker.AddEnemy (boss3vearfer);
				boss3vearferCinematic.TargetPosition = new Vector2 (2, boss3vearferCinematic.WrapperPosition.y);
				playPhase = 20;
			}
			break;
		case 20:
			// Same rule as phase 9: the dialogue starts only when vearfer's walk and the camera
			// scroll both report done in the same frame.
			p1ok = boss3vearferCinematic.WalkToPoint (boss3vearferCinematic.TargetPosition, 0.8f, 0.6f, true, true);
			if(p1ok) {
				boss3vearferCinematic.IsWalking = false;
			}
			p2ok = CameraMainCinematicScroll ( 0.6f, 0.8f);
			if(p1ok && p2ok) {
				ProgressiveText centerText = new ProgressiveText (avatarsChatbox.sprites [5], langRecords.GetLine (42), 0.03f, 0.5f, false);
				showProgTxt.StartNewText (new ProgressiveText[] {centerText}, false);
				playPhase = 21;
			}
			break;
		case 21:
			if(showProgTxt.CoroutineEnded) {
				// Flamen's bar is hidden during the second presentation and shown again in phase
				// 23.
				flamenLifeBar.DisableRenderer();
				// Apparition UI de présentation du boss
				Vector3 p = Camera.main.transform.position;
				p.z = -50;
				instantiateBossUI = Instantiate(bossUI2, p, new Quaternion()) as GameObject;
				UI.SetActive(false);
				playPhase = 22;
				Invoke ("NextPhase", 4);
			}
			break;
		case 23 :
			flamenLifeBar.EnableRenderer();
			Destroy(instantiateBossUI);
			UI.SetActive(true);
			Invoke ("NextPhase", 0.3f);
			playPhase = 24;
			break;
		case 25:
			// Control passes from the cinematic walker back to vearfer's state machine, physics is
			// turned on, and the pauses from phase 15 are released.
			boss3vearferCinematic.enabled = false;
			boss3vearfer.enabled = true;
			boss3vearfer.AnimatorRigidBody.simulated = true;
			boss3vearfer.AddCDtoGlissade(0);
			boss3vearfer.RigidBody.simulated = true;
			boss3vearfer.currentState = EnemyStateMachine.Etat.MoveForward;
			SwapToPlayMode ();
			boss3flamen.PauseEnd (false, -1);
			player1.PauseEnd (false, -1);
			if(nbJoueursActifs == 2) {
				player2.PauseEnd(false, -1);
			}
			playPhase = 26;
			break;
		case 26:
			if (DoesPlayPhaseEnd()) {
				SwapToCinematicMode();
				// When the fight ends, the players walk out to the right, to x 8.5 and 7.5.
				cinematicPlayer1.TargetPosition = new Vector2 (8.5f, cinematicPlayer1.WrapperPosition.y);
				if(nbJoueursActifs == 2) {
					cinematicPlayer2.TargetPosition = new Vector2 (7.5f, cinematicPlayer2.WrapperPosition.y);
				}
				playPhase = 27;
			}
			break;
		case 27:
			if(PlayersWalkToPoints (0.8f,0.8f,false)) {

				Debug.Log("P1_max_combo(camerastage): "+player1.ComboMax);
				// Starts the fade-in. Phase 28 has no case, so Update does nothing more after
				// this.
				StartCoroutine (GameObject.Find ("UI_fade/FadeBG").GetComponent<FadeBG> ().StartFadeIn ());
				playPhase = 28;
			}
			break;
		}
	}
}
