/*
 * Scripts one stage as a numbered phase machine in Update, driven by the inherited playPhase
 * field. An opening cinematic walks the players in through the left doors and plays a two-line
 * dialogue. Two waiters jump down and are handed over to gameplay behind a pause-and-animation
 * intro. A chain of enemy waves follows, each section unlocked by raising LimitCameraRight. An
 * exit cinematic then walks the players through the right doors into a fade. Phases with no case
 * (1, 3, 10, 30, 32, 34) do nothing here; the first four are left only through the delayed
 * NextPhase calls set up just before them.
 */
using UnityEngine;

public class CameraStage_9_1 : CameraMoves
{
		/// <summary>
		/// Prefab instantiated in phase 9; the EndStartAnim found in its children is polled while
		/// the game is paused, to know when to end that pause.
		/// </summary>
		public GameObject AnimatedStart;

		/// <summary>
		/// The EnemyStateMachine is looked up anywhere under each of these objects, and its
		/// EnemyCinematic is taken from that same object, so both components must share one object.
		/// </summary>
		public GameObject waiter1GO;
		public GameObject waiter2GO;

		/// <summary>
		/// Each door object is expected to have at least two children, each carrying an Animator
		/// with an "open" bool; the left pair is used on entry and the right pair on exit.
		/// </summary>
		public GameObject doorsLeft;
		public GameObject doorsRight;

		private EnemyStateMachine waiter1;
		private EnemyStateMachine waiter2;
		private EnemyCinematic waiter1cinematic;
		private EnemyCinematic waiter2cinematic;

		/// <summary>
		/// Stays null until phase 9 sets it, so the pause check in Update does nothing before then.
		/// </summary>
		private EndStartAnim endStartAnim;
		
		public override void Start ()
		{
				base.Start ();

				// Cinematic mode is entered first so the target positions set below are walked to,
				// through PlayersWalkToPoints in phase 2.
				SwapToCinematicMode ();
				LimitCameraLeft = 0.01f;
				cinematicPlayer1.ForcedProfondeur = 0.757f;
				cinematicPlayer1.TargetPosition = new Vector2 (-0.6f, -0.8f);
				// The second player's values are only set when two players are active; the same
				// guard recurs on every player-2 access and extra spawn below.
				if (nbJoueursActifs == 2) {
						cinematicPlayer2.ForcedProfondeur = 0.756f;
						cinematicPlayer2.TargetPosition = new Vector2 (-1.1f, -1f);
				}

				// Start must have run before Update, since every cinematic phase dereferences
				// these four references.
				waiter1 = waiter1GO.GetComponentInChildren<EnemyStateMachine> ();
				waiter1cinematic = waiter1.GetComponent<EnemyCinematic> ();
				waiter2 = waiter2GO.GetComponentInChildren<EnemyStateMachine> ();
				waiter2cinematic = waiter2.GetComponent<EnemyCinematic> ();
				waiter1cinematic.ForcedProfondeur = 0.692f;
				waiter2cinematic.ForcedProfondeur = 0.692f;
				waiter1cinematic.CharAnimator.Play ("gard_crossedArms");
				waiter2cinematic.CharAnimator.Play ("gard_crossedArms");
				// The waiters are taken out of the linker so they are not among its enemies during
				// the cinematic; phase 9 adds them back once they become playable.
				linker.RemoveEnemy (waiter1);
				linker.RemoveEnemy (waiter2);

				// Cleared so the per-frame WalkToPoint results stored in phases 7 and 81 start
				// from false.
				p1ok = false;
				p2ok = false;
		}
		
		public override void Update ()
		{
				base.Update ();

				// While paused, no phase logic runs. Once the intro animation reports it has
				// ended, its whole parent object is destroyed and the pause is lifted. After the
				// destroy, Unity's null comparison makes endStartAnim compare equal to null, so
				// this branch cannot fire twice.
				if (EnemiesToPlayersLinker.GamePaused) {
						if (endStartAnim != null && endStartAnim.animEnded) {
								Destroy (endStartAnim.transform.parent.gameObject);
								linker.EndPauseAll ();
						}
						return;
				}

				switch (playPhase) {
				// Runs for a single frame: playPhase moves to 1 at once, so the doors and
				// ClearAllEnemies are not repeated, and after one second NextPhase leads on to
				// phase 2.
				case 0: 
						doorsLeft.transform.GetChild (0).GetComponent<Animator> ().SetBool ("open", true);
						doorsLeft.transform.GetChild (1).GetComponent<Animator> ().SetBool ("open", true);
						playPhase = 1;
						linker.ClearAllEnemies ();
						Invoke ("NextPhase", 1);
						break;
				case 2: 
						// Reset to 0 so the players are no longer held at the values set in Start
						// while they walk; the doors only close once PlayersWalkToPoints reports
						// arrival.
						cinematicPlayer1.ForcedProfondeur = 0f;
						if (nbJoueursActifs == 2) cinematicPlayer2.ForcedProfondeur = 0f;
						if (PlayersWalkToPoints (0.8f, 0.8f)) {
								doorsLeft.transform.GetChild (0).GetComponent<Animator> ().SetBool ("open", false);
								doorsLeft.transform.GetChild (1).GetComponent<Animator> ().SetBool ("open", false);
								playPhase = 3;
								Invoke ("NextPhase", 1);
						}
						break;
				case 4: 
						// Player 1's avatar is indexed with modelP1 - 1; for example modelP1 = 2
						// picks sprite 1. The reply uses fixed sprite 3. Both lines come from
						// langRecords entries 57 and 58.
						ProgressiveText pt1 = new ProgressiveText (avatarsChatbox.sprites [modelP1 - 1], langRecords.GetLine (57), 0.06f, 0.5f, false, 0f, 24, false);
						ProgressiveText pt2 = new ProgressiveText (avatarsChatbox.sprites [3], langRecords.GetLine (58), 0.06f, 0.5f, true, 0.5f, 34, false);
						// Phase 5 is set in the same frame, so the text is started only once and
						// is then polled through CoroutineEnded.
						showProgTxt.StartNewText (new ProgressiveText[] {pt1, pt2}, false);
						playPhase = 5;
						break;
				case 5: 
						if (showProgTxt.CoroutineEnded) {
								waiter1cinematic.CharAnimator.Play ("idle");
								// Setting JumpPhase to 1 starts each waiter's jump; phase 6 waits
								// until it has moved on.
								waiter1cinematic.JumpPhase = 1;
								waiter2cinematic.CharAnimator.Play ("idle");
								waiter2cinematic.JumpPhase = 1;
								playPhase = 6;
						}
						break;
				case 6: 
						// Only waiter1's JumpPhase is checked, so both waiters are treated as
						// jumping in step.
						if (waiter1cinematic.JumpPhase != 1) {
								waiter1cinematic.ForcedProfondeur = 0f;
								waiter2cinematic.ForcedProfondeur = 0f;
								// Hauteur is lowered by 0.4 now and raised by 0.5 in phase 8, a
								// net change of +0.1 from the starting value. Each target keeps
								// the waiter's current x and changes only y.
								waiter1cinematic.Hauteur -= 0.4f;
								waiter2cinematic.Hauteur -= 0.4f;
								waiter1cinematic.TargetPosition = new Vector2 (waiter1cinematic.WrapperPosition.x, 0.26f);
								waiter2cinematic.TargetPosition = new Vector2 (waiter2cinematic.WrapperPosition.x, 0.26f);
								playPhase = 7;
						}
						break;
				case 7: 
						// Walking is only attempted once waiter1's jump has fully finished
						// (JumpPhase back to 0).
						if (waiter1cinematic.JumpPhase == 0) {
								// WalkToPoint is called on both waiters every frame. Both must
								// report arrival in the same frame before the second jump starts.
								p1ok = waiter1cinematic.WalkToPoint (waiter1cinematic.TargetPosition, 0.8f, 0.6f);
								p2ok = waiter2cinematic.WalkToPoint (waiter2cinematic.TargetPosition, 0.8f, 0.6f);
								if (p1ok && p2ok) {
										waiter1cinematic.JumpPhase = 1;
										waiter2cinematic.JumpPhase = 1;
										playPhase = 8;
								}
						}
						break;
				case 8: 
						if (waiter1cinematic.JumpPhase != 1) {
								waiter1cinematic.Hauteur += 0.5f;
								waiter2cinematic.Hauteur += 0.5f;
								waiter1cinematic.TargetPosition = new Vector2 (waiter1cinematic.WrapperPosition.x, -0.6f);
								waiter2cinematic.TargetPosition = new Vector2 (waiter2cinematic.WrapperPosition.x, -0.6f);
								// Phase 81 is an extra step between 8 and 9, where the waiters
								// walk to y -0.6 before being handed over.
								playPhase = 81;
						}
						break;
				case 81: 
						if (waiter1cinematic.JumpPhase == 0) {
								p1ok = waiter1cinematic.WalkToPoint (waiter1cinematic.TargetPosition, 0.8f, 0.6f);
								p2ok = waiter2cinematic.WalkToPoint (waiter2cinematic.TargetPosition, 0.8f, 0.6f);
								if (p1ok && p2ok) {
										playPhase = 9;
								}
						}
						break;
				case 9: 
						if (waiter1cinematic.JumpPhase == 0) {
								// Hands the waiters to gameplay. Their cinematic components are
								// disabled, while their state machines, colliders and ground
								// triggers are enabled. They are registered with the linker again,
								// then the intro animation is spawned and everything is paused;
								// the pause is ended by the check at the top of Update. NextPhase
								// after 2.5 seconds then leads on to phase 11.
								SwapToPlayMode ();
								waiter1cinematic.enabled = false;
								waiter2cinematic.enabled = false;
								waiter1.enabled = true;
								waiter2.enabled = true;
								waiter1.WrapperCollider.enabled = true;
								waiter2.WrapperCollider.enabled = true;
								waiter1.FullGroundTrigger.enabled = true;
								waiter2.FullGroundTrigger.enabled = true;
								linker.AddEnemy (waiter1);
								linker.AddEnemy (waiter2);
								endStartAnim = Instantiate (AnimatedStart).GetComponentInChildren<EndStartAnim> ();
								linker.PauseAll ();
								playPhase = 10;
								Invoke ("NextPhase", 2.5f);
						}
						break;
				case 11:
						// Waits for every tracked enemy, the two waiters included, to be gone. It
						// then signals the player to move on and opens the camera up to x 3.
						if (linker.RemainingEnemies () == 0) {
								GoImgBlink ();
								LimitCameraRight = 3f;
								playPhase = 12;
						}
						break;
				case 12: 
						// Fires once the left camera limit is within one frame's deltaTime of the
						// right one. For example, with the left limit at 2.99 and deltaTime at
						// 0.016, 3.006 >= 3 triggers the wave. Every later section repeats this
						// wait-for-clear, extend-limit, wait-for-camera, spawn pattern, with
						// limits 5.1, 9.5, 12.2, 14.5 and 19.95.
						if (LimitCameraLeft + Time.deltaTime >= LimitCameraRight) {
								// Each group of spawn calls runs in a single frame, because the
								// phase is advanced right after it.
								InstantiateEnemy (enemiesModel.prisonniers5star [0], -0.8f, true, 0, true, true);
								InstantiateEnemy (enemiesModel.brigand5star [0], -1f, true, 0, true, true);
								InstantiateEnemy (enemiesModel.brigand5star [1], -0.8f, false, 0, true, true);
								InstantiateEnemy (enemiesModel.prisonniers5star [9], -1f, false, 0, true, true);
								InstantiateEnemy (enemiesModel.brigand5star [1], -1.5f, false, 0, true, true);
								if (nbJoueursActifs == 2) {
										InstantiateEnemy (enemiesModel.prisonniers5star [3], -0.85f, true, 0, true, true);
										InstantiateEnemy (enemiesModel.brigand5star [0], -0.85f, false, 0, true, true);
										InstantiateEnemy (enemiesModel.brigand5star [0], -1.5f, true, 0, true, true);
								}
								playPhase = 13;
						}
						break;
				case 13: 
						// The follow-up wave spawns in place, without moving the camera, once the
						// first wave is cleared.
						if (linker.RemainingEnemies () == 0) {
								InstantiateEnemy (enemiesModel.guardians5star [0], -0.8f, true, 0, true, true);
								InstantiateEnemy (enemiesModel.guardians5star [1], -1f, true, 0, true, true);
								InstantiateEnemy (enemiesModel.guardians5star [2], -0.8f, false, 0, true, true);
								InstantiateEnemy (enemiesModel.guardians5star [3], -1f, false, 0, true, true);
								InstantiateEnemy (enemiesModel.cuisinierWithWeapon5star, -1.5f, false, 0, true, true);
								if (nbJoueursActifs == 2) {
										InstantiateEnemy (enemiesModel.guardians5star [5], -1.1f, true, 0, true, true);
										InstantiateEnemy (enemiesModel.guardians5star [6], -0.85f, false, 0, true, true);
								}
								playPhase = 14;
						}
						break;
				case 14: 
						if (linker.RemainingEnemies () == 0) {
								GoImgBlink ();
								LimitCameraRight = 5.1f;
								playPhase = 15;
						}
						break;
				case 15: 
						if (LimitCameraLeft + Time.deltaTime >= LimitCameraRight) {
								InstantiateEnemy (enemiesModel.brigand5star [0], -0.8f, true, 0, true, true);
								InstantiateEnemy (enemiesModel.brigand5star [1], -1f, true, 0, true, true);
								InstantiateEnemy (enemiesModel.rasta5star [0], -0.8f, false, 0, true, true);
								InstantiateEnemy (enemiesModel.cuisiniers5star [1], -1f, false, 0, true, true);
								InstantiateEnemy (enemiesModel.rasta5star [1], -1.5f, false, 0, true, true);
								if (nbJoueursActifs == 2) {
										InstantiateEnemy (enemiesModel.brigand5star [1], -1.1f, true, 0, true, true);
										InstantiateEnemy (enemiesModel.cuisiniers5star [0], -0.85f, false, 0, true, true);
								}
								playPhase = 16;
						}
						break;
				case 16:
						if (linker.RemainingEnemies () == 0) {
								InstantiateEnemy (enemiesModel.prisonniers5star [0], -0.8f, true, 0, true, true);
								InstantiateEnemy (enemiesModel.prisonniers5star [1], -1f, true, 0, true, true);
								InstantiateEnemy (enemiesModel.prisonniers5star [2], -0.8f, false, 0, true, true);
								InstantiateEnemy (enemiesModel.prisonniers5star [3], -1f, false, 0, true, true);
								InstantiateEnemy (enemiesModel.cuisinierWithWeapon5star, -1.5f, false, 0, true, true);
								if (nbJoueursActifs == 2) {
										InstantiateEnemy (enemiesModel.prisonniers5star [5], -1.1f, true, 0, true, true);
										InstantiateEnemy (enemiesModel.prisonniers5star [6], -0.85f, false, 0, true, true);
								}
								playPhase = 17;
						}
						break;
				case 17:
						if (linker.RemainingEnemies () == 0) {
								GoImgBlink ();
								LimitCameraRight = 9.5f;
								playPhase = 18;
						}
						break;
				case 18: 
						if (LimitCameraLeft + Time.deltaTime >= LimitCameraRight) {
								InstantiateEnemy (enemiesModel.brigand5star [0], -0.8f, true, 0, true, true);
								InstantiateEnemy (enemiesModel.rasta5star [1], -1f, true, 0, true, true);
								InstantiateEnemy (enemiesModel.rasta5star [0], -0.8f, false, 0, true, true);
								InstantiateEnemy (enemiesModel.cuisiniers5star [1], -1f, false, 0, true, true);
								InstantiateEnemy (enemiesModel.brigand5star [1], -1.5f, false, 0, true, true);
								if (nbJoueursActifs == 2) {
										InstantiateEnemy (enemiesModel.brigand5star [1], -1.1f, true, 0, true, true);
										InstantiateEnemy (enemiesModel.cuisiniers5star [0], -0.85f, false, 0, true, true);
								}
								playPhase = 19;
						}
						break;
				case 19: 
						// Reinforcements arrive while up to three enemies are still alive, so the
						// two groups overlap instead of waiting for a clear.
						if (linker.RemainingEnemies () <= 3) {
								InstantiateEnemy (enemiesModel.rasta5star [0], -0.8f, true, 0, true, true);
								InstantiateEnemy (enemiesModel.rasta5star [1], -1f, true, 0, true, true);
								InstantiateEnemy (enemiesModel.brigand5star [0], -0.8f, false, 0, true, true);
								InstantiateEnemy (enemiesModel.brigand5star [1], -1.2f, true, 0, true, true);
								if (nbJoueursActifs == 2) {
										InstantiateEnemy (enemiesModel.rasta5star [0], -0.85f, false, 0, true, true);
										InstantiateEnemy (enemiesModel.brigand5star [0], -1.5f, true, 0, true, true);
								}
								playPhase = 20;
						}
						break;
				case 20: 
						if (linker.RemainingEnemies () == 0) {
								GoImgBlink ();
								LimitCameraRight = 12.2f;
								playPhase = 21;
						}
						break;
				case 21: 
						if (LimitCameraLeft + Time.deltaTime >= LimitCameraRight) {
								InstantiateEnemy (enemiesModel.prisonniers5star [8], -0.8f, true, 0, true, true);
								InstantiateEnemy (enemiesModel.guardians5star [0], -1f, true, 0, true, true);
								InstantiateEnemy (enemiesModel.brigand5star [0], -0.8f, false, 0, true, true);
								InstantiateEnemy (enemiesModel.cuisiniers5star [0], -1.2f, false, 0, true, true);
								InstantiateEnemy (enemiesModel.rastaWithWeapon5star, -1.5f, false, 0, true, true);
								if (nbJoueursActifs == 2) {
										InstantiateEnemy (enemiesModel.cuisinierWithWeapon5star, -0.9f, true, 0, true, true); 
										InstantiateEnemy (enemiesModel.guardians5star [2], -0.95f, false, 0, true, true); 
										InstantiateEnemy (enemiesModel.brigand5star [1], -1.5f, true, 0, true, true); 
								}
								playPhase = 22;
						}
						break;
				case 22: 
						// Same overlap rule as phase 19: this small group spawns once at most
						// three enemies remain.
						if (linker.RemainingEnemies () <= 3) {
								InstantiateEnemy (enemiesModel.rasta5star [1], -0.8f, true, 0, true, true);
								InstantiateEnemy (enemiesModel.brigand5star [1], -1f, true, 0, true, true);
								if (nbJoueursActifs == 2) {
										InstantiateEnemy (enemiesModel.rasta5star [1], -0.8f, false, 0, true, true);
										InstantiateEnemy (enemiesModel.brigand5star [1], -1f, false, 0, true, true);
								}
								playPhase = 23;
						}
						break;
				case 23:
						if (linker.RemainingEnemies () == 0) {
								GoImgBlink ();
								LimitCameraRight = 14.5f;
								playPhase = 24;
						}
						break;
				case 24: 
						if (LimitCameraLeft + Time.deltaTime >= LimitCameraRight) {
								InstantiateEnemy (enemiesModel.guardians5star [8], -0.8f, true, 0, true, true);
								InstantiateEnemy (enemiesModel.guardians5star [7], -1.2f, false, 0, true, true);
								InstantiateEnemy (enemiesModel.cuisinierWithWeapon5star, -0.95f, false, 0, true, true);
								InstantiateEnemy (enemiesModel.rastaWithWeapon5star, -0.9f, true, 0, true, true);
								InstantiateEnemy (enemiesModel.cuisiniers5star [1], -1.5f, true, 0, true, true);
								if (nbJoueursActifs == 2) {
										InstantiateEnemy (enemiesModel.guardians5star [8], -1.5f, false, 0, true, true); 
										InstantiateEnemy (enemiesModel.guardians5star [7], -1f, true, 0, true, true); 
								}
								playPhase = 25;
						}
						break;
				case 25: 
						// Here the threshold is one remaining enemy, so at most one survivor from
						// the previous group is still fighting when this group arrives.
						if (linker.RemainingEnemies () <= 1) {
								InstantiateEnemy (enemiesModel.cuisinierWithWeapon5star, -0.95f, false, 0, true, true);
								InstantiateEnemy (enemiesModel.rastaWithWeapon5star, -0.9f, true, 0, true, true);
								InstantiateEnemy (enemiesModel.cuisiniers5star [1], -1.5f, true, 0, true, true);
								if (nbJoueursActifs == 2) {
										InstantiateEnemy (enemiesModel.guardians5star [8], -1.5f, false, 0, true, true); 
										InstantiateEnemy (enemiesModel.guardians5star [7], -1f, true, 0, true, true); 
								}
								playPhase = 26;
						}
						break;
				case 26:
						if (linker.RemainingEnemies () == 0) {
								GoImgBlink ();
								LimitCameraRight = 19.95f;
								playPhase = 27;
						}
						break;
				case 27: 
						if (LimitCameraLeft + Time.deltaTime >= LimitCameraRight) {
								InstantiateEnemy (enemiesModel.cuisiniers5star [1], -1.5f, false, 0, true, true);
								InstantiateEnemy (enemiesModel.cuisiniers5star [0], -0.9f, false, 0, true, true);
								InstantiateEnemy (enemiesModel.rasta5star [0], -0.8f, false, 0, true, true);
								InstantiateEnemy (enemiesModel.rasta5star [1], -1.2f, false, 0, true, true);
								InstantiateEnemy (enemiesModel.brigand5star [0], -1.4f, false, 0, true, true);
								if (nbJoueursActifs == 2) {
										InstantiateEnemy (enemiesModel.brigand5star [1], -0.85f, false, 0, true, true);
										InstantiateEnemy (enemiesModel.cuisinierWithWeapon5star, -0.7f, false, 0, true, true);
										InstantiateEnemy (enemiesModel.rastaWithWeapon5star, -1.45f, false, 0, true, true);
								}
								playPhase = 28;
						}
						break;
				case 28: 
						// The inherited DoesPlayPhaseEnd decides when combat is over. Players are
						// then switched back to cinematic control and sent toward the right doors.
						if (DoesPlayPhaseEnd ()) {
								SwapToCinematicMode ();
								cinematicPlayer1.TargetPosition = new Vector2 (20.5f, -0.9f);
								if (nbJoueursActifs == 2) {
										cinematicPlayer2.TargetPosition = new Vector2 (21f, -1.2f);
								}
								playPhase = 29;
						}
						break;
				case 29:
						if (PlayersWalkToPoints (0.8f, 0.8f)) {
								// The doors open once both players arrive. The targets then move
								// 1.3 further right, past the doors, and NextPhase after one
								// second leads to phase 31.
								doorsRight.transform.GetChild (0).GetComponent<Animator> ().SetBool ("open", true);
								doorsRight.transform.GetChild (1).GetComponent<Animator> ().SetBool ("open", true);
								cinematicPlayer1.TargetPosition = new Vector2 (21.8f, -0.9f);
								if (nbJoueursActifs == 2) {
										cinematicPlayer2.TargetPosition = new Vector2 (22.3f, -1.2f);
								}
								playPhase = 30;
								Invoke ("NextPhase", 1);
						}
						break;
				case 31: 
						if (PlayersWalkToPoints (0.8f, 0.8f)) {
								// Depends on a scene object named "ground_9_1". It and the right
								// doors are shifted by -10 on z before the doors close behind the
								// players.
								GameObject.Find ("ground_9_1").transform.Translate (0, 0, -10);
								doorsRight.transform.Translate (0, 0, -10);
								doorsRight.transform.GetChild (0).GetComponent<Animator> ().SetBool ("open", false);
								doorsRight.transform.GetChild (1).GetComponent<Animator> ().SetBool ("open", false);
								playPhase = 32;
								Invoke ("NextPhase", 1);
						}
						break;
				case 33: 
						if (PlayersWalkToPoints (0.8f, 0.8f)) {
								// Depends on a "UI_fade/FadeBG" object carrying FadeBG. Phase 34
								// has no case, so after the fade is started this class drives
								// nothing further.
								StartCoroutine (GameObject.Find ("UI_fade/FadeBG").GetComponent<FadeBG> ().StartFadeIn ());
								playPhase = 34;
						}
						break;
				}
		}
}
