/*
 * Runs an elevator stage as a state machine on playPhase, which Update advances once per frame.
 * Each round the elevator climbs (background scroll, sound, floor counter) and enemies are spawned
 * inert beside a door. The door opens, ActivateEnemies walks the enemies in and turns on their AI,
 * and the next climb waits until the linker reports the room cleared. Several phase values have no
 * case and are left only through the NextPhase calls that the door-opening methods and elevator
 * coroutines schedule, so each open or climb call must stay paired with its playPhase change. Game
 * pause freezes the outside scroll and the coroutine timers, and a launched fury pauses every
 * tagged enemy until it ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraStage_9_2 : CameraMoves {
	/// <summary>
	/// Background whose ScrollVertical3 performs the climb; a nonzero nextLevelLength on it is what
	/// marks the elevator as moving.
	/// </summary>
	public GameObject BG1;
	public GameObject boss2;
	public GameObject boss3flamen;
	public GameObject boss3vearfer;
	public GameObject boss4;
	public GameObject boss5;
	/// <summary>
	/// Floor display; the number is stored only in its Animator integer "number" (see FloorNum).
	/// </summary>
	public GameObject floorNum;
	/// <summary>
	/// Both door objects are expected to hold two children whose Animators take an "open" bool.
	/// </summary>
	public GameObject doorsLeft;
	public GameObject doorsRight;
	public GameObject elevatorOutside;
	public AudioClip sonette;
	public AudioClip ascenseurUp;
	/// <summary>
	/// Boss instances are kept so their Life can be set again after ActivateEnemies succeeds.
	/// </summary>
	GameObject boss2GO;
	GameObject boss3flamenGO;
	GameObject boss3vearferGO;
	GameObject boss4GO;
	GameObject boss5GO;
	/// <summary>
	/// True while a fury has paused every enemy, so the pause and resume loops run once per
	/// transition rather than every frame.
	/// </summary>
	bool pauseSpawningEnemies;
	AutoScrollY scrollElevatorOutside;
	/// <summary>
	/// Set when pause stopped a moving elevator, so the climb sound is replayed on resume.
	/// </summary>
	bool wasMovingUpDuringPause;


	/// <summary>
	/// Reads and writes the animator parameter directly, so FloorNum++ goes through get and then
	/// set on the Animator.
	/// </summary>
	public int FloorNum {
		get { return floorNum.GetComponent<Animator>().GetInteger("number"); }
		set { floorNum.GetComponent<Animator>().SetInteger("number", value); }
	}


	/// <summary>
	/// Starts in cinematic mode with player 1 held at depth 0.84 near the left door, and places
	/// player 2 only when two players are active; case 2 releases the forced depth before the walk.
	/// </summary>
	public override void Start () {
		base.Start();
		scrollElevatorOutside = elevatorOutside.GetComponent<AutoScrollY>();
		SwapToCinematicMode();

		LimitCameraLeft = 0.01f;

		cinematicPlayer1.ForcedProfondeur = 0.84f;
		cinematicPlayer1.TargetPosition = new Vector2(-0.6f, -0.5f);
		if (nbJoueursActifs == 2) {
			cinematicPlayer2.ForcedProfondeur = 0.84f;
			cinematicPlayer2.TargetPosition = new Vector2(-1.1f, -0.7f);
		}

		Lib.Config.allowGoingBack = true;
		p1ok = false;
		p2ok = false;
	}


	public override void Update() {
		base.Update();

		// Elevator
		if (EnemiesToPlayersLinker.GamePaused) {
			if (scrollElevatorOutside.speed != 0f) {
				scrollElevatorOutside.speed = 0f;
				wasMovingUpDuringPause = true;
				CancelInvoke("NextPhase");
			}
			return;
		}
		// The first unpaused frame after such a pause replays the climb sound; the scroll speed
		// itself is restored just below from nextLevelLength.
		if (wasMovingUpDuringPause) {
			wasMovingUpDuringPause = false;
			soundManager.PlayDelayedSoundEffect(ascenseurUp, 0f, 1f);
		}
		// The outside scroll runs at 0.162 only while the background still has distance left to
		// its next level, so it stops together with the climb.
		if (BG1.GetComponent<ScrollVertical3>().nextLevelLength != 0f)
			scrollElevatorOutside.speed = 0.162f;
		else
			scrollElevatorOutside.speed = 0f;

		// Work happens only on the listed values; for example, case 6 opens the right door and
		// sets 7, and the NextPhase invoked a second later by openRightDoor brings the machine to
		// 8, where enemies are walked in.
		switch (playPhase) {
			// Opening the left door schedules NextPhase after 1 s, which leaves phase 1 for case
			// 2; ClearAllEnemies empties the linker before the first wave.
			case  0: openLeftDoor();
					 playPhase = 1;
					 linker.ClearAllEnemies();
					break;
			case  2: cinematicPlayer1.ForcedProfondeur = 0f;
					 if (nbJoueursActifs == 2)
						cinematicPlayer2.ForcedProfondeur = 0f;

					 // The door closes and phase 3 starts its one-second wait only after
					 // PlayersWalkToPoints reports both players at their targets.
					 if (PlayersWalkToPoints(0.8f, 0.8f, false)) {
						closeLeftDoor();
						playPhase = 3;
						Invoke("NextPhase", 1f);
					 }
					break;
			// Spawns the first wave while the elevator climbs; horizontal offsets of 0, 0.1 and
			// 0.2 keep the enemies from overlapping, and the third enemy is added only for two
			// players.
			case  4: GoImgBlink();
					 SwapToPlayMode();
					 elevatorGoUp();
			
					 InstantiateEnemy_9_2(enemiesModel.guardians5star[0], -0.7f, true, 0f);
					 InstantiateEnemy_9_2(enemiesModel.guardians5star[1], -0.8f, true, 0.1f);
					 if (nbJoueursActifs == 2)
						InstantiateEnemy_9_2(enemiesModel.guardians5star[2], -0.9f, true, 0.2f);

					 // Phase 5 lasts until the CoroutineNextPhase started by elevatorGoUp fires,
					 // about 3.5 s of unpaused time later.
					 playPhase = 5;
					break;
			case  6: soundManager.PlayDelayedSoundEffect(sonette, 0f, 1f);
					 openRightDoor();
					 playPhase = 7;
					break;
			// ActivateEnemies returns true only on a pass where no enemy was still inactive, so
			// the door stays open while they walk in.
			case  8: if (ActivateEnemies()) {
						closeRightDoor();
						playPhase = 9;
					 }
					break;

			// Each wave is spawned in the same frame this check passes, so it is already waiting
			// behind the door when the climb ends.
			case  9: if (linker.RemainingEnemies() == 0) {
						GoImgBlink();
						SwapToPlayMode();
						elevatorGoUp();

						InstantiateEnemy_9_2(enemiesModel.guardians5star[2], -0.7f, true, 0.2f);
						InstantiateEnemy_9_2(enemiesModel.guardians5star[3], -0.8f, true, 0f);
						if (nbJoueursActifs == 2)
							InstantiateEnemy_9_2(enemiesModel.guardians5star[4], -0.9f, true, 0.1f);

						playPhase++;
					 }
					break;
			case 11: soundManager.PlayDelayedSoundEffect(sonette, 0f, 1f);
					 openRightDoor();
					 playPhase++;
					break;
			case 13: if (ActivateEnemies()) {
						closeRightDoor();
						playPhase++;
					 }
					break;
			// The boss wave enters through the left door with no climb in between; boss Life is
			// 150 with two players and 100 with one, and bossMaxLife on its animator is given the
			// same value.
			case 14: if (linker.RemainingEnemies() == 0) {
						InstantiateEnemy_9_2(enemiesModel.guardians5star[5], -0.7f, false);
						boss2GO = InstantiateEnemy_9_2(boss2, -0.9f, false, -1f);
						boss2GO.GetComponentInChildren<EnemyStateMachine>().Life = (nbJoueursActifs == 2) ? 150 : 100;
						boss2GO.GetComponentInChildren<EnemyStateMachine>().CharAnimator.SetInteger("bossMaxLife", boss2GO.GetComponentInChildren<EnemyStateMachine>().Life);
						boss2GO.GetComponentInChildren<EnemyStateMachine>().IsDependant = false;
						boss2GO.GetComponentInChildren<EnemyStateMachine>().FuryGiven = 100;
						boss2GO.GetComponentInChildren<EnemyStateMachine>()._scaleModifier = 1f;
						playPhase++;

						openLeftDoor();
					 }
					break;
			case 16: if (ActivateEnemies()) {
						// Life is reset to the same starting value once the boss is active,
						// without rewriting bossMaxLife here.
						boss2GO.GetComponentInChildren<EnemyStateMachine>().Life = (nbJoueursActifs == 2) ? 150 : 100;
						closeLeftDoor();
						playPhase++;
					 }
					break;
			case 17: if (linker.RemainingEnemies() == 0) {
						elevatorGoUp();

						InstantiateEnemy_9_2(enemiesModel.guardians5star[6], -0.7f, true, 0.1f);
						InstantiateEnemy_9_2(enemiesModel.guardians5star[7], -0.8f, true, 0f);
						if (nbJoueursActifs == 2)
							InstantiateEnemy_9_2(enemiesModel.guardians5star[8], -0.9f, true, 0.2f);

						playPhase++;
					 }
					break;
			case 19:
					 soundManager.PlayDelayedSoundEffect(sonette, 0f, 1f);
					 openRightDoor();
					 playPhase++;
					break;
			case 21: if (ActivateEnemies()) {
						closeRightDoor();
						playPhase++;
					 }
					break;
			// This wave spawns with popRight false and negative offsets, so the enemies line up
			// further left, on the side of the door that opens next.
			case 22: if (linker.RemainingEnemies() == 0) {
						InstantiateEnemy_9_2(enemiesModel.guardians5star[8], -0.7f, false, -0.1f);
						InstantiateEnemy_9_2(enemiesModel.guardians5star[0], -0.8f, false, -0.3f);
						if (nbJoueursActifs == 2)
							InstantiateEnemy_9_2(enemiesModel.guardians5star[1], -0.9f, false, -0.2f);

						playPhase++;

						openLeftDoor();
					 }
					break;
			case 24: if (ActivateEnemies()) {
						closeLeftDoor();
						playPhase++;
					 }
					break;
			case 25: if (linker.RemainingEnemies() == 0) {
						elevatorGoUp();

						// The flamen boss spawns with a regular enemy on the right, offset one
						// unit further right.
						InstantiateEnemy_9_2(enemiesModel.guardians5star[1], -0.6f, true);
						boss3flamenGO = InstantiateEnemy_9_2(boss3flamen, -0.7f, true, 1f);
						boss3flamenGO.GetComponentInChildren<EnemyStateMachine>().Life = (nbJoueursActifs == 2) ? 150 : 100;
						boss3flamenGO.GetComponentInChildren<EnemyStateMachine>().CharAnimator.SetInteger("bossMaxLife", boss3flamenGO.GetComponentInChildren<EnemyStateMachine>().Life);
						boss3flamenGO.GetComponentInChildren<EnemyStateMachine>().IsDependant = false;
						boss3flamenGO.GetComponentInChildren<EnemyStateMachine>().FuryGiven = 100;
						boss3flamenGO.GetComponentInChildren<EnemyStateMachine>()._scaleModifier = 1f;
						if (nbJoueursActifs == 2)
							InstantiateEnemy_9_2(enemiesModel.guardians5star[2], -0.7f, true, 0.2f);

						playPhase++;
					 }
					break;
			case 27:
					 soundManager.PlayDelayedSoundEffect(sonette, 0f, 1f);
					 openRightDoor();
					 playPhase++;
					break;
			case 29: if (ActivateEnemies()) {
						boss3flamenGO.GetComponentInChildren<EnemyStateMachine>().Life = (nbJoueursActifs == 2) ? 150 : 100;
						boss3flamenGO.GetComponentInChildren<EnemyStateMachine>().CharAnimator.SetInteger("bossMaxLife", boss3flamenGO.GetComponentInChildren<EnemyStateMachine>().Life);
						closeRightDoor();
						playPhase++;
					 }
					break;
			// Fires while at most one enemy is still counted, so the second boss enters through
			// the left door before the room is cleared; its Life is 100 with two players and 70
			// with one.
			case 30: if (linker.RemainingEnemies() <= 1) {
						boss3vearferGO = InstantiateEnemy_9_2(boss3vearfer, -0.7f, false, -0.5f);
						boss3vearferGO.GetComponentInChildren<EnemyStateMachine>().Life = (nbJoueursActifs == 2) ? 100 : 70;
						boss3vearferGO.GetComponentInChildren<EnemyStateMachine>().CharAnimator.SetInteger("bossMaxLife", boss3vearferGO.GetComponentInChildren<EnemyStateMachine>().Life);
						boss3vearferGO.GetComponentInChildren<EnemyStateMachine>().IsDependant = false;
						boss3vearferGO.GetComponentInChildren<EnemyStateMachine>().FuryGiven = 100;
						boss3vearferGO.GetComponentInChildren<EnemyStateMachine>()._scaleModifier = 1f;
						playPhase++;
			
						openLeftDoor();
					 }
					break;
			case 32: if (ActivateEnemies()) {
						boss3vearferGO.GetComponentInChildren<EnemyStateMachine>().Life = (nbJoueursActifs == 2) ? 100 : 70;
						closeLeftDoor();
						playPhase++;
					 }
					break;
			case 33: if (linker.RemainingEnemies() == 0) {
						elevatorGoUp();

						InstantiateEnemy_9_2(enemiesModel.guardians5star[3], -0.7f, true, 0.1f);
						InstantiateEnemy_9_2(enemiesModel.guardians5star[4], -0.8f, true, 0f);
						InstantiateEnemy_9_2(enemiesModel.guardians5star[5], -0.75f, true, 0.5f);
						if (nbJoueursActifs == 2) {
							InstantiateEnemy_9_2(enemiesModel.guardians5star[6], -0.85f, true, 0.6f);
							InstantiateEnemy_9_2(enemiesModel.guardians5star[7], -0.9f, true, 0.3f);
						}

						playPhase++;
					 }
					break;
			case 35:
					 soundManager.PlayDelayedSoundEffect(sonette, 0f, 1f);
					 openRightDoor();
					 playPhase++;
					break;
			case 37: if (ActivateEnemies()) {
						closeRightDoor();
						playPhase++;
					 }
					break;
			case 38: if (linker.RemainingEnemies() == 0) {
						elevatorGoUp();

						InstantiateEnemy_9_2(enemiesModel.guardians5star[8], -0.8f, false);
						InstantiateEnemy_9_2(enemiesModel.guardians5star[1], -0.75f, false, -0.2f);
						boss4GO = InstantiateEnemy_9_2(boss4, -0.7f, false, -1f);
						boss4GO.GetComponentInChildren<EnemyStateMachine>().Life = (nbJoueursActifs == 2) ? 150 : 100;
						boss4GO.GetComponentInChildren<EnemyStateMachine>().CharAnimator.SetInteger("bossMaxLife", boss4GO.GetComponentInChildren<EnemyStateMachine>().Life);
						boss4GO.GetComponentInChildren<EnemyStateMachine>().IsDependant = false;
						boss4GO.GetComponentInChildren<EnemyStateMachine>().FuryGiven = 100;
						boss4GO.GetComponentInChildren<EnemyStateMachine>()._scaleModifier = 1f;
						if (nbJoueursActifs == 2)
							InstantiateEnemy_9_2(enemiesModel.guardians5star[2], -0.85f, false, -0.3f);

						playPhase++;
					 }
					break;
			case 40:
					 soundManager.PlayDelayedSoundEffect(sonette, 0f, 1f);
					 openLeftDoor();
					 playPhase++;
					break;
			case 42: if (ActivateEnemies()) {
						boss4GO.GetComponentInChildren<EnemyStateMachine>().Life = (nbJoueursActifs == 2) ? 150 : 100;
						closeLeftDoor();
						playPhase++;
					 }
					break;
			// Same rule of at most one remaining enemy: reinforcements come through the right door
			// while the previous group is still finishing.
			case 43: if (linker.RemainingEnemies() <= 1) {
						InstantiateEnemy_9_2(enemiesModel.guardians5star[1], -0.7f, true);
						if (nbJoueursActifs == 2)
							InstantiateEnemy_9_2(enemiesModel.guardians5star[2], -0.75f, true, -0.2f);

						openRightDoor();
						playPhase++;
					 }
					break;
			case 45: if (ActivateEnemies()) {
						closeRightDoor();
						playPhase++;
					 }
					break;
			// Largest wave: four enemies, or six with two players, spread over posY values from
			// -0.7 to -0.9 and offsets from 0 to -0.7.
			case 46: if (linker.RemainingEnemies() == 0) {
						elevatorGoUp();

						InstantiateEnemy_9_2(enemiesModel.guardians5star[1], -0.7f, false);
						InstantiateEnemy_9_2(enemiesModel.guardians5star[2], -0.75f, false, -0.5f);
						InstantiateEnemy_9_2(enemiesModel.guardians5star[3], -0.8f, false, -0.2f);
						InstantiateEnemy_9_2(enemiesModel.guardians5star[4], -0.85f, false, -0.4f);
						if (nbJoueursActifs == 2) {
							InstantiateEnemy_9_2(enemiesModel.guardians5star[5], -0.77f, false, -0.3f);
							InstantiateEnemy_9_2(enemiesModel.guardians5star[0], -0.9f, false, -0.7f);
						}

						playPhase++;
					 }
					break;
			case 48:
					 soundManager.PlayDelayedSoundEffect(sonette, 0f, 1f);
					 openLeftDoor();
					 playPhase++;
					break;
			case 50: if (ActivateEnemies()) {
						closeLeftDoor();
						playPhase++;
					 }
					break;
			case 51: if (linker.RemainingEnemies() == 0) {
						InstantiateEnemy_9_2(enemiesModel.guardians5star[6], -0.7f, true, 0.1f);
						InstantiateEnemy_9_2(enemiesModel.guardians5star[7], -0.75f, true, 0.2f);
						InstantiateEnemy_9_2(enemiesModel.guardians5star[8], -0.8f, true, 0.3f);
						if (nbJoueursActifs == 2) {
							InstantiateEnemy_9_2(enemiesModel.guardians5star[0], -0.85f, true, 0.4f);
							InstantiateEnemy_9_2(enemiesModel.guardians5star[1], -0.9f, true, 0.5f);
						}

						openRightDoor();
						playPhase++;
					 }
					break;
			case 53: if (ActivateEnemies()) {
						closeRightDoor();
						playPhase++;
					 }
					break;
			// The last climb brings boss5 alone from the right, offset one unit outward.
			case 54: if (linker.RemainingEnemies() == 0) {
						elevatorGoUp();

						boss5GO = InstantiateEnemy_9_2(boss5, -0.7f, true, 1f);
						boss5GO.GetComponentInChildren<EnemyStateMachine>().Life = (nbJoueursActifs == 2) ? 150 : 100;
						boss5GO.GetComponentInChildren<EnemyStateMachine>().CharAnimator.SetInteger("bossMaxLife", boss5GO.GetComponentInChildren<EnemyStateMachine>().Life);
						boss5GO.GetComponentInChildren<EnemyStateMachine>().IsDependant = false;
						boss5GO.GetComponentInChildren<EnemyStateMachine>().FuryGiven = 100;
						boss5GO.GetComponentInChildren<EnemyStateMachine>()._scaleModifier = 1f;
						playPhase++;
					 }
					break;
			case 56:
					 soundManager.PlayDelayedSoundEffect(sonette, 0f, 1f);
					 openRightDoor();
					 playPhase++;
					break;
			case 58: if (ActivateEnemies()) {
						boss5GO.GetComponentInChildren<EnemyStateMachine>().Life = (nbJoueursActifs == 2) ? 150 : 100;
						closeRightDoor();
						playPhase++;
					 }
					break;

			// After the last boss, DoesPlayPhaseEnd decides when play is over; the elevator climbs
			// once more, and both players are switched to cinematic control, stopped, and given
			// targets toward the right door.
			case 59: if (DoesPlayPhaseEnd()) {
						elevatorGoUp();

						SwapToCinematicMode();
						cinematicPlayer1.TargetPosition = new Vector2(2f, -0.6f);
						cinematicPlayer1.IsWalking = false;
						if (nbJoueursActifs == 2) {
							cinematicPlayer2.TargetPosition = new Vector2(1.7f, -0.8f);
							cinematicPlayer2.IsWalking = false;
						}
						// Phase 610 has no case, so nothing runs until the NextPhase from
						// elevatorGoUp's coroutine; phase 611 then rings the bell and jumps back
						// to 61.
						playPhase = 610;
					 }
					break;
			case 611: soundManager.PlayDelayedSoundEffect(sonette, 0f, 1f);
					playPhase = 61;
					break;
			case 61:
					 // After the players reach the first targets, the right door opens and the
					 // targets move to x = 3 so the players walk out; phase 62 waits for the
					 // door's NextPhase.
					 if (PlayersWalkToPoints(0.8f, 0.8f, false)) {
						openRightDoor();
						cinematicPlayer1.TargetPosition = new Vector2(3f, -0.6f);
						if (nbJoueursActifs == 2)
							cinematicPlayer2.TargetPosition = new Vector2(3f, -0.8f);

						playPhase++;
					 }
					break;
			// After the exit walk, the door closes and NextPhase a second later reaches 65, which
			// starts the screen fade once and then moves past every case.
			case 63: if (PlayersWalkToPoints(0.8f, 0.8f, false)) {
						closeRightDoor();
						playPhase++;
						Invoke("NextPhase", 1f);
					 }
					break;
			case 65: StartCoroutine(GameObject.Find("UI_fade/FadeBG").GetComponent<FadeBG>().StartFadeIn());
					playPhase++;
					break;
		}

		// Pause
		if (PlayableChar.FuryLaunched != null && !pauseSpawningEnemies) {
			pauseSpawningEnemies = true;
			foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("enemy")) {
				Debug.Log(enemy.GetComponentInChildren<EnemyStateMachine>().IsPaused);
				enemy.GetComponentInChildren<EnemyCinematic>().Pause();
				enemy.GetComponentInChildren<EnemyStateMachine>().Pause();
			}
		} else if (pauseSpawningEnemies && PlayableChar.FuryLaunched == null) {
			pauseSpawningEnemies = false;
			foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("enemy")) {
				enemy.GetComponentInChildren<EnemyCinematic>().PauseEnd(true, 1f);
				enemy.GetComponentInChildren<EnemyStateMachine>().PauseEnd(true, 1f);
			}
		}
	}


	/// <summary>
	/// Starts one climb: plays the sound, asks the background to scroll to the next level at 0.31,
	/// and schedules NextPhase after 3.5 s and the floor increment after 1.5 s of unpaused time.
	/// Every caller relies on that scheduled NextPhase to leave the phase that follows.
	/// </summary>
	void elevatorGoUp() {
		soundManager.PlayDelayedSoundEffect(ascenseurUp, 0f, 1f);
		BG1.GetComponent<ScrollVertical3>().ScrollToNextLevel(0.31f);
		StartCoroutine(CoroutineNextPhase(3.5f));
		StartCoroutine(CoroutineFloorNumPlusPlus(1.5f));
	}

	/// <summary>
	/// Pause-aware delay: waits 0.1 s, then counts the timer down by 0.1 per 0.1 s wait, while a
	/// paused frame yields without counting. A timer of 3.5 therefore takes roughly 35 steps plus
	/// the first wait of unpaused time before NextPhase runs.
	/// </summary>
	IEnumerator CoroutineNextPhase(float timer) {
		yield return new WaitForSeconds(0.1f);
		while (timer > 0f) {
			if (EnemiesToPlayersLinker.GamePaused) {
				yield return null;
				continue;
			}
			timer -= 0.1f;
			yield return new WaitForSeconds(0.1f);
		}
		NextPhase();
	}

	/// <summary>
	/// Same countdown as CoroutineNextPhase, ending in FloorNumPlusPlus so the floor counter
	/// changes partway through the climb.
	/// </summary>
	IEnumerator CoroutineFloorNumPlusPlus(float timer) {
		yield return new WaitForSeconds(0.1f);
		while (timer > 0f) {
			if (EnemiesToPlayersLinker.GamePaused) {
				yield return null;
				continue;
			}
			timer -= 0.1f;
			yield return new WaitForSeconds(0.1f);
		}
		FloorNumPlusPlus();
	}

	/// <summary>
	/// Pending Invoke calls of this method are dropped before the increment, so only this call
	/// changes the number stored in the animator.
	/// </summary>
	void FloorNumPlusPlus() {
		CancelInvoke("FloorNumPlusPlus");
		FloorNum++;
	}

	/// <summary>
	/// Opens both halves and schedules NextPhase one second later; the scheduled call is what moves
	/// the machine off the waiting value that the caller sets.
	/// </summary>
	void openLeftDoor() {
		doorsLeft.transform.GetChild(0).GetComponent<Animator>().SetBool("open", true);
		doorsLeft.transform.GetChild(1).GetComponent<Animator>().SetBool("open", true);
		Invoke("NextPhase", 1f);
	}

	void openRightDoor() {
		doorsRight.transform.GetChild(0).GetComponent<Animator>().SetBool("open", true);
		doorsRight.transform.GetChild(1).GetComponent<Animator>().SetBool("open", true);
		Invoke("NextPhase", 1f);
	}

	/// <summary>
	/// Closing schedules no NextPhase; callers advance playPhase themselves.
	/// </summary>
	void closeLeftDoor() {
		doorsLeft.transform.GetChild(0).GetComponent<Animator>().SetBool("open", false);
		doorsLeft.transform.GetChild(1).GetComponent<Animator>().SetBool("open", false);
	}

	void closeRightDoor() {
		doorsRight.transform.GetChild(0).GetComponent<Animator>().SetBool("open", false);
		doorsRight.transform.GetChild(1).GetComponent<Animator>().SetBool("open", false);
	}

	/// <summary>
	/// Spawns through InstantiateEnemy, shifts the enemy by decalage along its local x, and nudges
	/// the wrapper 0.15 toward the side given by popRight. It then leaves the enemy inert: AI and
	/// physics off, triggers and colliders off, cinematic controller on, and removed from the
	/// linker. ActivateEnemies undoes each of these steps.
	/// </summary>
	public GameObject InstantiateEnemy_9_2(GameObject enemyGO, float posY, bool popRight = true, float decalage = 0f) {
		GameObject newEnemy = InstantiateEnemy(enemyGO, posY, popRight, 0, false, true);
		newEnemy.transform.Translate(decalage, 0f, 0f);

		EnemyStateMachine enemySM = newEnemy.GetComponentInChildren<EnemyStateMachine>();
		EnemyCinematic enemySMCinematic = enemySM.GetComponent<EnemyCinematic>();
		if (popRight == true)
			enemySM.WrapperTranslate(0.15f, 0f, 0f);
		else
			enemySM.WrapperTranslate(-0.15f, 0f, 0f);

		enemySM.enabled = false;
		enemySM.dontStopMusic = true;
		enemySMCinematic.enabled = true;
		enemySMCinematic.GetComponent<Rigidbody2D>().simulated = false;
		enemySM.HurtBoxTrigger.enabled = false;
		enemySM.WrapperCollider.enabled = false;
		enemySM.FullGroundTrigger.enabled = false;
		linker.RemoveEnemy(enemySM);
		enemySM.AnimatorRigidBody.simulated = false;

		return newEnemy;
	}

	/// <summary>
	/// Called every frame of an activation phase; only tagged objects that carry EnemyStateMachine
	/// themselves count. Any paused cinematic makes it return false at once. Each disabled enemy
	/// past x -1.7 or 2 is sent toward a point 1 unit inward, recomputed each call, and otherwise
	/// it is switched on. Example: an enemy at x = -2.2 walks right, the first call that sees its x
	/// above -1.7 enables it but still returns false, and the following call returns true.
	/// </summary>
	bool ActivateEnemies() {
		bool ready = true;

		GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
		foreach (GameObject e in enemies) {
			EnemyStateMachine enemySM = e.GetComponent<EnemyStateMachine>();
			if (enemySM == null)
				continue;

			EnemyCinematic enemySMCinematic = enemySM.GetComponent<EnemyCinematic>();
			if (enemySMCinematic.IsPaused)
				return false;

			if (enemySM.enabled == false) {
				ready = false;
				if (enemySM.WrapperPosition.x <= -1.7f)
					enemySMCinematic.WalkToPoint(new Vector2(enemySM.WrapperPosition.x + 1f, enemySM.WrapperPosition.y), 0.8f, 0.8f, false, true);
				else if (enemySM.WrapperPosition.x >= 2f)
					enemySMCinematic.WalkToPoint(new Vector2(enemySM.WrapperPosition.x - 1f, enemySM.WrapperPosition.y), 0.8f, 0.8f, false, true);
				else {
					// Boss types copy their current Life into bossMaxLife just before their AI
					// starts.
					if (enemySM.GetType() == typeof(Boss2StateMachine) || enemySM.GetType() == typeof(Boss3StateMachine) || enemySM.GetType() == typeof(Boss4StateMachine) || enemySM.GetType() == typeof(Boss5StateMachine))
						enemySM.CharAnimator.SetInteger("bossMaxLife", enemySM.Life);

					enemySM.enabled = true;
					enemySMCinematic.enabled = false;
					// Reverses the RemoveEnemy done at spawn, so the linker tracks this enemy
					// again from here on.
					linker.AddEnemy(enemySM);
					enemySM.WrapperCollider.enabled = true;
					enemySM.FullGroundTrigger.enabled = true;
					enemySMCinematic.GetComponent<Rigidbody2D>().simulated = true;
					enemySM.HurtBoxTrigger.enabled = true;
					enemySM.AnimatorRigidBody.simulated = true;
				}
			}
		}

		return ready;
	}
}
