/*
 * Scripts a stage as a phase machine driven by the inherited playPhase counter. Start puts the
 * players into cinematic mode, parks both bosses under their cinematic controllers and takes them
 * out of the enemy linker. Update, skipped while paused, then runs the descent, four enemy waves,
 * a dialogue, the first boss fight, a second dialogue and the final boss fight, ending with a
 * fade. A phase moves on either by changing playPhase inside its own case or through a delayed
 * Invoke("NextPhase"). Values with no case (52, 8, 12, 14, 18, 21, 23, 25, 27) are waits, and the
 * next handled case is always one above each of them.
 */
using UnityEngine;
using Lib;

public class CameraStage_9_3 : CameraMoves
{
	/// <summary>
	/// Splash prefab for the first boss; phase 11 places it at the camera and phase 13 destroys it.
	/// </summary>
	public GameObject boss7_UI;
	public GameObject finalBoss_UI;
	public GameObject wall;
	/// <summary>
	/// Its Animator gets the "break" bool in phase 7, after the first dialogue ends.
	/// </summary>
	public GameObject breakingWall;
	public AudioClip finalBossMusic;

	private GameObject boss7_UI_instantiated;
	private BossGeneralStateMachine bossGeneral;
	private EnemyCinematic bossGeneralCinematic;
	private GameObject finalBoss_UI_instantiated;
	private FinalBossStateMachine finalBoss;
	private FinalBossCinematic finalBossCinematic;
	private float tmpForceSautP1;
	private float tmpForceSautP2;

	public override void Start () {
		/* intro */
		base.Start ();
		SwapToCinematicMode ();
		// Starting left camera limit; phases 1 and 4 wait until this limit has caught up with
		// LimitCameraRight.
		LimitCameraLeft = 0.01f;
		cinematicPlayer1.TargetPosition = new Vector2 (-1.5f, -0.80f);
		// Raises player 1's character, weapon and particle renderers to sorting order 2. This
		// matches the default layer used by InstantiateEnemy_9_3 and the order the final boss gets
		// in phase 26.
		cinematicPlayer1.CharRenderer.sortingOrder = 2;
		player1.GetComponentInChildren<Weapon> ().GetComponent<SpriteRenderer> ().sortingOrder = 2;
		foreach (ParticleSystem ps in player1.GetComponentsInChildren<ParticleSystem>()) ps.GetComponent<Renderer> ().sortingOrder = 2;
		if (nbJoueursActifs == 2) {
			cinematicPlayer2.TargetPosition = new Vector2 (-2f, -1.3f);
			cinematicPlayer2.CharRenderer.sortingOrder = 2;
			player2.GetComponentInChildren<Weapon> ().GetComponent<SpriteRenderer> ().sortingOrder = 2;
			foreach (ParticleSystem ps in player2.GetComponentsInChildren<ParticleSystem>()) ps.GetComponent<Renderer> ().sortingOrder = 2;
		}

		// Found by hierarchy path, so renaming either wrapper or its animator child breaks Start
		// with a null reference.
		bossGeneral = GameObject.Find ("bossGeneral_wrapper/animator").GetComponent<BossGeneralStateMachine>();
		bossGeneralCinematic = bossGeneral.GetComponent<EnemyCinematic>();
		finalBoss = GameObject.Find ("finalBoss_wrapper/animator").GetComponent<FinalBossStateMachine>();
		finalBossCinematic = finalBoss.GetComponent<FinalBossCinematic>();

		// Holds the final boss inert: its collider, state machine and ground trigger stay off and
		// the cinematic controller drives it until phase 28 reverses each of these.
		finalBoss.WrapperCollider.enabled = false;
		finalBossCinematic.ForcedProfondeur = 0.691f;
		finalBoss.enabled = false;
		finalBossCinematic.enabled = true;
		finalBoss.FullGroundTrigger.enabled = false;

		bossGeneralCinematic.CharAnimator.Play ("idleIntro");
		bossGeneralCinematic.ForcedProfondeur = 0.701f;
		bossGeneralCinematic.CharAnimator.applyRootMotion = false;
		// Kept off until phase 10, once the boss has finished its slide and is idle.
		bossGeneral.Wrapper.GetComponentInChildren<BossGeneralTriggerHandler> ().enabled = false;

		// Both bosses leave the linker so the linker does not track them during the waves; each is
		// added back when its own fight starts (phases 15 and 28).
		linker.RemoveEnemy (bossGeneral);
		linker.RemoveEnemy (finalBoss);

		p1ok = false;
		p2ok = false;
	}

	public override void Update () {
		base.Update ();

		// The pause check comes after base.Update, so the base still updates every frame while
		// paused.
		if (EnemiesToPlayersLinker.GamePaused)
			return;
		
		switch (playPhase) {
		case 0:
			/* Descente des joueurs le long de la montagne */
			if (PlayersWalkToPoints (0.8f, 0.8f)) {
				SwapToPlayMode ();
				GoImgBlink ();
				LimitCameraRight = 0.5f;
				this.playPhase++;
				linker.ClearAllEnemies ();
			}
			break;
		case 1:
			/* Attente arrivée en bas de la montagne */
			if (LimitCameraLeft + Time.deltaTime >= LimitCameraRight) {
				// The second argument is the spawn height; with two players each wave gets one or
				// two extra enemies.
				InstantiateEnemy_9_3 (enemiesModel.guardians5star [8], -1.5f);
				InstantiateEnemy_9_3 (enemiesModel.rastaWithWeapon5star, -1f);
				if (nbJoueursActifs == 2) {
					InstantiateEnemy_9_3 (enemiesModel.guardians5star [7], -0.8f);
				}
				this.playPhase++;
			}
			break;
		case 2:
			/* Combattre les guardians */
			if (linker.RemainingEnemies () == 0) {
				InstantiateEnemy_9_3 (enemiesModel.guardians5star [7], -1.5f);
				InstantiateEnemy_9_3 (enemiesModel.cuisinierWithWeapon5star, -1f);
				if (nbJoueursActifs == 2) {
					InstantiateEnemy_9_3 (enemiesModel.rastaWithWeapon5star, -0.8f);
				}
				this.playPhase++;
			}
			break;
		case 3:
			/* Combat les assaillants */
			if (linker.RemainingEnemies () == 0) {
				GoImgBlink ();
				LimitCameraRight = 1.9f;
				this.playPhase++;
			}
			break;
		case 4:
			/* Attente de la fin du mouvement de scroll */
			if (LimitCameraLeft + Time.deltaTime >= LimitCameraRight) {
				InstantiateEnemy_9_3 (enemiesModel.brigand5star [0], -1.5f);
				InstantiateEnemy_9_3 (enemiesModel.brigand5star [1], -1f);
				InstantiateEnemy_9_3 (enemiesModel.rasta5star [1], -1.1f);
				if (nbJoueursActifs == 2) {
					InstantiateEnemy_9_3 (enemiesModel.rasta5star [0], -0.8f);
				}
				this.playPhase++;
			}
			break;
		case 5:
			if (linker.RemainingEnemies () == 0) {
				/* Combat les assaillants */
				InstantiateEnemy_9_3 (enemiesModel.cuisiniers5star [0], -1.5f);
				InstantiateEnemy_9_3 (enemiesModel.cuisiniers5star [1], -1.4f);
				// Passing false for popRight flips the pop side for this enemy only.
				InstantiateEnemy_9_3 (enemiesModel.cuisinierWithWeapon5star, -1.5f, false);
				if (nbJoueursActifs == 2) {
					InstantiateEnemy_9_3 (enemiesModel.brigand5star [0], -0.9f);
					InstantiateEnemy_9_3 (enemiesModel.rasta5star [1], -0.9f, false);
				}
				// Jumps to 51 because the next handled cases are numbered 51 and 53.
				this.playPhase = 51;
			}
			break;
		case 51:
			if (DoesPlayPhaseEnd ()) {
				SwapToCinematicMode ();
				cinematicPlayer1.TargetPosition = new Vector2 (1f, -0.8f);
				if (nbJoueursActifs == 2) {
					cinematicPlayer2.TargetPosition = new Vector2 (0.4f, -1.3f);
				}
				this.playPhase = 52;
				soundManager.musiqueAudioSource.Stop ();
				soundManager.PlayDelayedSoundEffect (soundManager.transitionVinyl, 0f, 1f);
				// Phase 52 waits out the vinyl transition clip, then phase 53 starts the pre-boss
				// loop.
				Invoke ("NextPhase", soundManager.transitionVinyl.length);
			}
			break;
		case 53:
			soundManager.musiqueAudioSource.clip = soundManager.bouclePreBoss;
			soundManager.musiqueAudioSource.Play ();
			playPhase = 6;
			break;
		case 6:
			if (PlayersWalkToPoints (0.8f, 0.8f)) {
				cinematicPlayer1.PositionRight = true;			
				if (nbJoueursActifs == 2) {
					cinematicPlayer2.PositionRight = true;
				}
				// modelP1 is used 1-based to index the avatar sprites; both lines use player 1's
				// avatar even in two-player games.
				ProgressiveText pt1 = new ProgressiveText (avatarsChatbox.sprites [modelP1 - 1], langRecords.GetLine (59), 0.06f, 0.5f, false, 0.1f, 38);
				ProgressiveText pt2 = new ProgressiveText (avatarsChatbox.sprites [modelP1 - 1], langRecords.GetLine (60), 0.13f, 0.5f, false, 1f, 45);
				showProgTxt.StartNewText (new ProgressiveText[]{pt1,pt2});	
				playPhase++;
			}
			break;
		case 7:
			if (!showProgTxt.CoroutineEnded) {
				
			} else {
				// Breaks the wall and enables the right wall collider and trigger. Phase 8 then
				// waits 1.5 s before phase 9 starts the boss's slide.
				breakingWall.GetComponent<Animator>().SetBool("break", true);
				GameObject.Find ("wallRight").GetComponent<Collider2D> ().enabled = true;
				GameObject.Find ("wallRightTrigger").GetComponent<Collider2D> ().enabled = true;
				playPhase++;
				Invoke ("NextPhase", 1.5f);
			}
			break;
		case 9:
			bossGeneral.Glissade = true;
			playPhase++;
			break;
		case 10:
			// Phase 10 polls until the slide has ended and IsIdle is true, then re-enables the
			// trigger handler disabled in Start.
			if (!bossGeneral.IsIdle) {
				/* Attente mouvement brutal du boss */
			} else {
				bossGeneral.Wrapper.GetComponentInChildren<BossGeneralTriggerHandler> ().enabled = true;
				ProgressiveText pt1 = new ProgressiveText (avatarsChatbox.sprites [3], langRecords.GetLine (61), 0.03f, 0.5f, true, 0f);
				ProgressiveText pt2 = new ProgressiveText (avatarsChatbox.sprites [3], langRecords.GetLine (62), 0.13f, 0.5f, true, 0f);
				showProgTxt.StartNewText (new ProgressiveText[]{pt1,pt2});
				playPhase++;
			}
			break;
		case 11:
			if (!showProgTxt.CoroutineEnded) {
				/* Attente chatbox (dialogue) */
			} else {
				// The splash sits at the camera's x and y with z forced to -50; the regular UI
				// stays hidden for the 4 s wait of phase 12.
				Vector3 v3UIPos = Camera.main.transform.position;
				v3UIPos.z = -50f;
				boss7_UI_instantiated = (GameObject)Instantiate(boss7_UI, v3UIPos, new Quaternion());

				UI.SetActive (false);
				playPhase++;
				Invoke ("NextPhase", 4f);
			}
			break;
		case 13:
			Destroy (boss7_UI_instantiated);
			UI.SetActive (true);
			// Phase 14 waits 0.3 s, then phase 15 hands the boss from its cinematic controller to
			// its state machine.
			Invoke ("NextPhase", 0.3f);
			playPhase++;
			break;
		case 15:
			soundManager.musiqueAudioSource.clip = soundManager.bossMusic;
			soundManager.musiqueAudioSource.Play ();
			SwapToPlayMode ();
			bossGeneral.enabled = true;
			bossGeneralCinematic.enabled = false;
			linker.AddEnemy (bossGeneral);
			playPhase++;		
			break;
		case 16:
			if ((GameObject.Find ("BossUI_general") != null) && (GameObject.Find ("BossUI_general").GetComponentInChildren<BossLifeBar> ().boss == null)) {
				/* bug avec la barre de vie du boss arrivé à certains check point, qui se retrouve avec son boss à null -> il faut lui reforcer */
				GameObject.Find ("BossUI_general").GetComponentInChildren<BossLifeBar> ().boss = bossGeneral;
			}
			if (DoesPlayPhaseEnd ()) {
				SwapToCinematicMode ();
				ProgressiveText pt1 = new ProgressiveText (avatarsChatbox.sprites [modelP1 - 1], langRecords.GetLine (63), 0.06f, 0.5f);
				showProgTxt.StartNewText (new ProgressiveText[]{pt1});
				cinematicPlayer1.TargetPosition = new Vector2 (-1.5f, cinematicPlayer1.WrapperPosition.y);
				if (nbJoueursActifs == 2) {
					cinematicPlayer2.TargetPosition = new Vector2 (-1.8f, cinematicPlayer2.WrapperPosition.y);
				}
				// Recentres the camera and raises the left limit to 0.3; allowGoingBack is set
				// from this point on.
				cameraMainTargetPosition = new Vector2 (0.3f, 0f);
				LimitCameraLeft = 0.3f;
				Config.allowGoingBack = true;
				playPhase++;
			}
			break;
		case 17:
			// Both the dialogue and the walk to the targets must have finished, so a fast dialogue
			// still waits for the walk.
			if (showProgTxt.CoroutineEnded && PlayersAndCameraToRespectiveTargetPositions (0.8f, 0.8f, 0.8f, 0.8f)) {
				cinematicPlayer1.PositionRight = true;	
				if (nbJoueursActifs == 2) {
					cinematicPlayer2.PositionRight = true;
				}
				// Phase 18 waits 8 s while the ground's moveUp animation runs, before the final
				// boss dialogue.
				GameObject.Find ("ground2_9_3").GetComponent<Animator>().SetBool("moveUp", true);
				playPhase++;
				Invoke ("NextPhase", 8f);
			}
			break;
		case 19:
			SwapToCinematicMode ();
			ProgressiveText pt19 = new ProgressiveText (avatarsChatbox.sprites [4], langRecords.GetLine (64), 0.06f, 0.5f, true, 0f);
			ProgressiveText pt20 = new ProgressiveText (avatarsChatbox.sprites [4], langRecords.GetLine (65), 0.06f, 0.5f, true, 0f);
			ProgressiveText pt21 = new ProgressiveText (avatarsChatbox.sprites [4], langRecords.GetLine (66), 0.06f, 0.5f, true, 0f);
			ProgressiveText pt22 = new ProgressiveText (avatarsChatbox.sprites [4], langRecords.GetLine (67), 0.06f, 0.5f, true, 0f);
			ProgressiveText pt23 = new ProgressiveText (avatarsChatbox.sprites [4], langRecords.GetLine (68), 0.06f, 0.5f, true, 0f);
			// The last line uses a slower per-character delay than the five before it.
			ProgressiveText pt24 = new ProgressiveText (avatarsChatbox.sprites [4], langRecords.GetLine (69), 0.1f, 0.5f, true, 0.2f, 45);
			showProgTxt.StartNewText (new ProgressiveText[]{pt19,pt20,pt21,pt22,pt23,pt24});
			playPhase++;
			break;
		case 20:
			if (showProgTxt.CoroutineEnded) {
				// Phase 21 then waits 1.5 s before the final boss splash.
				finalBossCinematic.CostardExplosion = true;
				playPhase++;
				Invoke ("NextPhase", 1.5f);
			}
			break;
		case 22:
			Vector3 v3UIPos2 = Camera.main.transform.position;
			v3UIPos2.z = -50f;
			// The splash and the final boss music start on the same frame; phase 23 waits 4 s.
			finalBoss_UI_instantiated = (GameObject)Instantiate (finalBoss_UI, v3UIPos2, new Quaternion ());
			
			UI.SetActive (false);
			playPhase++;
			soundManager.musiqueAudioSource.clip = finalBossMusic;
			soundManager.musiqueAudioSource.Play ();
			Invoke ("NextPhase", 4f);
			break;
		case 24:
			Destroy (finalBoss_UI_instantiated);
			UI.SetActive (true);
			Invoke ("NextPhase", 0.3f);
			finalBossCinematic.TargetPosition = new Vector2 (0f, -1f);
			finalBossCinematic.PositionRight = true;
			playPhase++;
			break;
		case 26:
			// Polled every frame until the walk reports arrival; the boss then drops to sorting
			// order 2 along with all of its child sprites.
			if (finalBossCinematic.WalkToPoint(finalBossCinematic.TargetPosition, 0.8f, 0.6f, true, true)) {
				finalBossCinematic.ForcedProfondeur = 0f;
				finalBossCinematic.PositionRight = false;
				finalBossCinematic.CharRenderer.sortingOrder = 2;
				foreach (SpriteRenderer renderer in finalBossCinematic.GetComponentsInChildren<SpriteRenderer>()) renderer.sortingOrder = 2;
				playPhase++;
				Invoke ("NextPhase", 0.5f);
			}
			break;
		case 28:
			GoImgBlink ();
			// The life bar is pointed at the final boss explicitly rather than relying on it
			// finding its boss.
			GameObject.Find ("BossUI_finalBoss").GetComponentInChildren<BossLifeBar> ().boss = finalBoss;
			SwapToPlayMode ();
			finalBossCinematic.enabled = false;
			finalBoss.enabled = true;
			finalBoss.WrapperCollider.enabled = true;
			finalBoss.FullGroundTrigger.enabled = true;
			linker.AddEnemy (finalBoss);
			playPhase++;
			break;
		case 29:
			if (DoesPlayPhaseEnd ()) {
				// The fade runs as a coroutine; phase 30 has no case, so Update does nothing more
				// after this.
				StartCoroutine(GameObject.Find ("UI_fade/FadeBG").GetComponent<FadeBG> ().StartFadeIn ());
				playPhase++;
			}
			break;
		}
	}

	/// <summary>
	/// Spawns on layer 2 by default and always passes true for both trailing flags of
	/// InstantiateEnemy.
	/// </summary>
	private void InstantiateEnemy_9_3(GameObject enemyGO, float posY, bool popRight=true, int layerNb=2)
	{
		InstantiateEnemy (enemyGO, posY, popRight, layerNb, true, true);
	}
}
