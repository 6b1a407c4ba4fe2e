/*
 * Drives one scrolling stage as a phase machine on the inherited playPhase counter, which Update
 * advances frame by frame. Start plays the ambient clip, opens with a cinematic walk-in and hides
 * the right wall, and phase 0 then hands control to the players. From there the code alternates
 * between two kinds of step. One widens LimitCameraRight and waits for LimitCameraLeft to catch
 * up, then spawns a wave. The other waits for linker.RemainingEnemies() to drop before the next
 * step. After the last wave a second cinematic walks the players out past the restored right wall
 * and starts a screen fade.
 */
using UnityEngine;
using UnityEngine.UI;																//pour pouvoir accéder aux types Unity Image, Text 

using Lib;

public class CameraStage_7_3 : CameraMoves {
	/// <summary>
	/// Clip assigned to this object's AudioSource in Start and played as the stage ambience.
	/// </summary>
	public AudioClip ambiant;
		[HideInInspector]
		public AudioSource audioSource;

    private EndStartAnim                endStartAnim;

	/// <summary>
	/// Cached in Start before being deactivated, because GameObject.Find only returns active
	/// objects; phase 26 needs this reference to switch the wall back on.
	/// </summary>
	private GameObject rightWall;

	public override void Start() {
		// base.Start runs before anything below reads inherited state such as soundManager or
		// cinematicPlayer1.
		base.Start();

		audioSource = GetComponent<AudioSource>();
		// Volume and mute are copied from the sound-effect source once, here at start, so the
		// ambience follows that source's settings as they were at this moment.
		audioSource.volume = soundManager.soundEffectAudioSource.volume;
		audioSource.mute = soundManager.soundEffectAudioSource.mute;
		audioSource.clip = ambiant;
		audioSource.Play();

		// The stage opens in cinematic mode: player 1 is sent to (-0.5, -0.4) and, only with two
		// active players, player 2 to (-1, -0.7); phase 0 waits for these walks to finish.
		SwapToCinematicMode();
		LimitCameraLeft = 0.01f;
		cinematicPlayer1.TargetPosition = new Vector2(-0.5f, -0.4f);
		if (nbJoueursActifs == 2) {
			cinematicPlayer2.TargetPosition = new Vector2(-1f, -0.7f);
		}

		rightWall = GameObject.Find("rightWall");
		// Kept hidden for the whole fight and reactivated in phase 26.
		rightWall.SetActive(false);
	}

	public override void Update () {
		base.Update();

		// While paused only base.Update runs; the phase machine stays on its current step and
		// resumes there.
		if (EnemiesToPlayersLinker.GamePaused) {
			return ;
		}
		switch(playPhase) {
			case 0:
				// Phase 0 waits until PlayersWalkToPoints reports the opening walk done. It then
				// removes the left wall, lets the camera reach x 2.5, switches to play mode and
				// jumps straight to phase 3, so values 1 and 2 are never used. ClearAllEnemies
				// empties the linker before the first wave spawns.
				if(PlayersWalkToPoints(0.8f, 0.8f, false)) {
					// Looked up at this moment, while leftWall is still active, since
					// GameObject.Find would return null for it once hidden.
					GameObject.Find("leftWall").SetActive(false);
					LimitCameraRight = 2.5f;
					SwapToPlayMode();
					GoImgBlink();
					
					playPhase = 3;
					linker.ClearAllEnemies();
				}
				break;

			case 3:
				// Each arrival phase waits until LimitCameraLeft plus this frame's Time.deltaTime
				// reaches the right limit set just before. For example, with deltaTime 0.02 the
				// first wave appears once LimitCameraLeft is at least 2.48. The wave spawns once
				// because playPhase moves on in the same frame.
				if (LimitCameraLeft + Time.deltaTime >= 2.5f) {
                    InstantiateEnemy(enemiesModel.prisonniers4star[0], -0.8f).GetComponentInChildren<EnemyStateMachine>();
                    InstantiateEnemy(enemiesModel.prisonniers4star[3], -0.5f).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.prisonniers4star[2], -1f).GetComponentInChildren<EnemyStateMachine>();

					// With two active players every wave gets one or two extra enemies on top of
					// the shared ones.
					if (nbJoueursActifs == 2) {
						InstantiateEnemy(enemiesModel.prisonniers4star[6], -0.55f).GetComponentInChildren<EnemyStateMachine>();
					}

					playPhase = 4;
				}
				break;

			case 4:
				// Cleanup phases: when RemainingEnemies() returns 0, GoImgBlink is called and
				// LimitCameraRight moves to the next section edge. The following arrival phase
				// then waits for the camera to get there.
				if (linker.RemainingEnemies() == 0) {
					GoImgBlink();
					LimitCameraRight = 5f;
					playPhase = 5;
				}
				break;

			case 5:
				if (LimitCameraLeft + Time.deltaTime > 5f) {
                    InstantiateEnemy(enemiesModel.guardians4star[0], -0.8f).GetComponentInChildren<EnemyStateMachine>();
                    InstantiateEnemy(enemiesModel.guardians4star[3], -0.5f, false).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.prisonniers4star[2], -1f).GetComponentInChildren<EnemyStateMachine>();

					if (nbJoueursActifs == 2) {
						InstantiateEnemy(enemiesModel.guardians4star[6], -0.55f).GetComponentInChildren<EnemyStateMachine>();
					}

					playPhase = 6;
				}
				break;

			case 6:
				if (linker.RemainingEnemies() == 0) {
					GoImgBlink();
					LimitCameraRight = 7f;
					playPhase = 7;
				}
				break;

			case 7:
				if (LimitCameraLeft + Time.deltaTime > 7f) {
					InstantiateEnemy(enemiesModel.rasta1star[0], -0.8f).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.guardians4star[3], -0.5f, false).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.brigand4star[1], -1f).GetComponentInChildren<EnemyStateMachine>();

					if (nbJoueursActifs == 2) {
						InstantiateEnemy(enemiesModel.guardians4star[6], -0.95f).GetComponentInChildren<EnemyStateMachine>();
					}

					playPhase = 8;
				}
				break;

			case 8:
				// Here the next wave spawns as soon as the previous one is cleared, without moving
				// the camera limit, so two waves are fought in the same section before phase 9
				// opens the next one.
				if (linker.RemainingEnemies() == 0) {
					InstantiateEnemy(enemiesModel.brigand4star[1], -0.8f).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.guardians4star[3], -0.5f, false).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.guardians4star[5], -0.8f).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.brigand4star[0], -1f).GetComponentInChildren<EnemyStateMachine>();

					if (nbJoueursActifs == 2) {
						InstantiateEnemy(enemiesModel.guardians4star[6], -0.55f).GetComponentInChildren<EnemyStateMachine>();
					}

					playPhase = 9;
				}
				break;

			case 9:
				if (linker.RemainingEnemies() == 0) {
					GoImgBlink();
					LimitCameraRight = 11.5f;
					playPhase = 10;
				}
				break;

			case 10:
				if (LimitCameraLeft + Time.deltaTime > 11.5f) {
					InstantiateEnemy(enemiesModel.rasta4star[1], -0.8f).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.guardians4star[3], -0.5f, false).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.guardians4star[5], -0.5f).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.brigand4star[0], -1f).GetComponentInChildren<EnemyStateMachine>();

					if (nbJoueursActifs == 2) {
						InstantiateEnemy(enemiesModel.guardians4star[6], -0.85f).GetComponentInChildren<EnemyStateMachine>();
					}

					playPhase = 11;
				}
				break;

			case 11:
				if (linker.RemainingEnemies() == 0) {
					GoImgBlink();
					LimitCameraRight = 16.6f;
					playPhase = 12;
				}
				break;

			case 12:
				if (LimitCameraLeft + Time.deltaTime > 16.6f) {
					InstantiateEnemy(enemiesModel.rasta4star[1], -0.8f).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.guardians4star[3], -0.5f, false).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.guardians4star[5], -0.5f).GetComponentInChildren<EnemyStateMachine>();

					if (nbJoueursActifs == 2) {
						InstantiateEnemy(enemiesModel.cuisiniers4star[0], -1f).GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.rasta4star[0], -0.85f).GetComponentInChildren<EnemyStateMachine>();
					}

					playPhase = 13;
				}
				break;

			case 13:
				// Phases 13, 131 and 132 chain reinforcements: each spawns its group when at most
				// one enemy is left, so the last foe of one group fights alongside the next. The
				// values 131 and 132 are only labels; the assignments alone decide that 13, 131,
				// 132 and then 14 run in that order.
				if (linker.RemainingEnemies() <= 1) {
					InstantiateEnemy(enemiesModel.rastaWithWeapon4star, -0.8f).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.guardians4star[3], -0.5f, false).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.rasta4star[1], -0.5f, false).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.brigand4star[0], -1f).GetComponentInChildren<EnemyStateMachine>();

					if (nbJoueursActifs == 2) {
						InstantiateEnemy(enemiesModel.rasta4star[0], -0.55f).GetComponentInChildren<EnemyStateMachine>();
					}

					playPhase = 131;
				}
				break;

			case 131:
				if (linker.RemainingEnemies() <= 1) {
					InstantiateEnemy(enemiesModel.rastaWithWeapon4star, -0.8f).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.guardians4star[5], -0.5f, false).GetComponentInChildren<EnemyStateMachine>();
					
					if (nbJoueursActifs == 2) {
						InstantiateEnemy(enemiesModel.rasta4star[0], -0.55f).GetComponentInChildren<EnemyStateMachine>();
					}

					playPhase = 132;
				}
				break;

			case 132:
				if (linker.RemainingEnemies() <= 1) {
					InstantiateEnemy(enemiesModel.rastaWithWeapon4star, -0.8f).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.guardians4star[7], -0.5f, false).GetComponentInChildren<EnemyStateMachine>();
					
					if (nbJoueursActifs == 2) {
						InstantiateEnemy(enemiesModel.rasta4star[0], -0.55f).GetComponentInChildren<EnemyStateMachine>();
					}

					playPhase = 14;
				}
				break;

			case 14:
				// Phase 14 waits for a full clear, unlike the three chained phases before it.
				if (linker.RemainingEnemies() == 0) {
					GoImgBlink();
					
					LimitCameraRight = 20.7f;
					playPhase = 15;
				}
				break;

			case 15:
				// Cook enemies make up this wave, with one rasta and one brigand added for two
				// players.
				if (LimitCameraLeft + Time.deltaTime > 20.7f) {
					InstantiateEnemy(enemiesModel.cuisiniers4star[0], -0.8f).GetComponentInChildren<EnemyStateMachine>();					
					InstantiateEnemy(enemiesModel.cuisiniers4star[1], -0.5f, false).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.cuisiniers3star[1], -1f).GetComponentInChildren<EnemyStateMachine>();

					if (nbJoueursActifs == 2) {
						InstantiateEnemy(enemiesModel.rasta4star[0], -0.55f).GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.brigand4star[0], -0.55f, false).GetComponentInChildren<EnemyStateMachine>();
					}

					playPhase = 16;
				}
				break;

			case 16:
				if (linker.RemainingEnemies() == 0) {
					GoImgBlink();
					LimitCameraRight = 25.5f;
					playPhase = 17;
				}
				break;

			case 17:
				if (LimitCameraLeft + Time.deltaTime > 25.5f) {
					// Largest wave of the stage: five enemies, or seven with two players.
					InstantiateEnemy(enemiesModel.prisonniers4star[9], -0.8f).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.prisonniers4star[8], -0.5f, false).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.prisonniers4star[7], -1f).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.prisonniers4star[3], -1.2f, false).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.prisonniers4star[4], -1.5f, false).GetComponentInChildren<EnemyStateMachine>();
					
					if (nbJoueursActifs == 2) {
						InstantiateEnemy(enemiesModel.prisonniers4star[6], -0.55f).GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.prisonniers4star[5], -0.55f, false).GetComponentInChildren<EnemyStateMachine>();
					}

					playPhase = 18;
				}
				break;

			case 18:
				if (linker.RemainingEnemies() == 0) {
					GoImgBlink();
					LimitCameraRight = 29.5f;
					playPhase = 19;
				}
				break;

			case 19:
				if (LimitCameraLeft + Time.deltaTime > 29.5f) {
					InstantiateEnemy(enemiesModel.prisonniers4star[9], -0.8f).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.prisonniers4star[8], -0.5f, false).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.guardians4star[7], -1f).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.guardians4star[3], -1f, false).GetComponentInChildren<EnemyStateMachine>();

					if (nbJoueursActifs == 2) {
						InstantiateEnemy(enemiesModel.prisonniers4star[6], -0.55f).GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.guardians4star[5], -0.55f, false).GetComponentInChildren<EnemyStateMachine>();
					}

					playPhase = 20;
				}
				break;

			case 20:
				if (linker.RemainingEnemies() == 0) {
					GoImgBlink();
					LimitCameraRight = 34.5f;
					playPhase = 21;
				}
				break;

			case 21:
				if (LimitCameraLeft + Time.deltaTime > 34.5f) {
					InstantiateEnemy(enemiesModel.guardians4star[7], -0.8f).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.prisonniers4star[8], -0.5f, false).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.guardians4star[7], -1f, false).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.brigand4star[1], -1f).GetComponentInChildren<EnemyStateMachine>();

					if (nbJoueursActifs == 2) {
						InstantiateEnemy(enemiesModel.cuisinierWithWeapon2star, -0.55f).GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.guardians4star[5], -0.55f, false).GetComponentInChildren<EnemyStateMachine>();
					}

					playPhase = 22;
				}
				break;

			case 22:
				if (linker.RemainingEnemies() == 0) {
					GoImgBlink();
					LimitCameraRight = 39.2f;
					playPhase = 23;
				}
				break;

			case 23:
				if (LimitCameraLeft + Time.deltaTime > 39.2f) {
					InstantiateEnemy(enemiesModel.cuisinierWithWeapon4star, -0.8f, false).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.rastaWithWeapon4star, -0.5f, false).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.guardians4star[7], -1.5f, false).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.brigand4star[1], -1f, false).GetComponentInChildren<EnemyStateMachine>();

					if (nbJoueursActifs == 2) {
						InstantiateEnemy(enemiesModel.cuisinierWithWeapon2star, -1.2f, false).GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.guardians4star[5], -0.7f, false).GetComponentInChildren<EnemyStateMachine>();
					}

					playPhase = 24;
				}
				break;

			case 24:
				// The final group again arrives when one enemy is left. Phase 25 then waits on
				// DoesPlayPhaseEnd instead of an enemy count.
				if (linker.RemainingEnemies() <= 1) {
					InstantiateEnemy(enemiesModel.cuisinierWithWeapon3star, -0.8f, false).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.cuisinierWithWeapon3star, -0.9f, false).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.rastaWithWeapon4star, -1.2f, false).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.guardians4star[7], -1.1f, false).GetComponentInChildren<EnemyStateMachine>();
					InstantiateEnemy(enemiesModel.brigand4star[1], -1.5f, false).GetComponentInChildren<EnemyStateMachine>();

					if (nbJoueursActifs == 2) {
						InstantiateEnemy(enemiesModel.cuisinierWithWeapon2star, -0.7f, false).GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.guardians4star[5], -0.5f, false).GetComponentInChildren<EnemyStateMachine>();
					}

					playPhase = 25;
				}
				break;

			case 25:
				// Once DoesPlayPhaseEnd is true the outro starts: cinematic mode again, with walk
				// targets near x 40.
				if (DoesPlayPhaseEnd()) {
					SwapToCinematicMode();
					cinematicPlayer1.TargetPosition = new Vector2(40.2f, -0.6f);
					if (nbJoueursActifs == 2) {
						cinematicPlayer2.TargetPosition = new Vector2(39.7f, -0.6f);
					}

					playPhase = 26;
				}
				break;

			case 26:
				// When the first outro walk ends, the targets move three units further right (43.2
				// and 42.2). rightWall is reactivated through the reference cached in Start.
				if (PlayersWalkToPoints(0.8f, 0.6f, false)) {
					cinematicPlayer1.TargetPosition = new Vector2(43.2f, -0.6f);
					if (nbJoueursActifs == 2) {
						cinematicPlayer2.TargetPosition = new Vector2(42.2f, -0.6f);
					}
					rightWall.SetActive(true);

					playPhase = 27;
				}
				break;

			case 27:
				if (PlayersWalkToPoints(0.8f, 0.6f, false)) {
					// The fade runs as a coroutine on this component. Phase 28 has no case, so
					// from here on Update only runs base.Update.
					StartCoroutine(GameObject.Find("UI_fade/FadeBG").GetComponent<FadeBG>().StartFadeIn());
					playPhase = 28;
				}
				break;
		}
	}
}
