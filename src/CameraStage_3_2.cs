/*
 * Scripts a water stage as a playPhase machine run from Update. Players start raised in cinematic
 * mode and jump after the radeau_sans_eau_3_2 animator is enabled. They then land onto
 * movingGround, which carries them. In play, the choper object's animator gets its spawn flag
 * whenever fewer than four enemies remain, and the ending starts once choper is gone and
 * DoesPlayPhaseEnd passes. Several phases only set a value and schedule NextPhase with Invoke, so
 * those delays set the pacing. From phase 7 on, every player and tagged enemy is checked each
 * frame against two water trigger zones.
 */
using UnityEngine;

public class CameraStage_3_2 : CameraMoves
{
	public AudioClip copter;
	[HideInInspector]
	public GameObject AnimatedStart;
	[HideInInspector]
	public GameObject BossUI;
	[HideInInspector]
	public AudioSource audioSource;
	GameObject radeauSansEau;

	private SpriteRenderer cutSceneSprite1;
	private SpriteRenderer cutSceneSprite2;
	[HideInInspector]
	public GameObject movingGround;
	private BoxCollider2D waterZoneLeftTrigger;
	private BoxCollider2D waterZoneRightTrigger;
	private GameObject choper;
	[HideInInspector]
	public int nbEnemiesPop;

	public override void Start()
	{
		base.Start();
		// Plays the copter clip on this object's own AudioSource, copying volume and mute from the
		// sound effect source so both stay matched.
		audioSource = GetComponent<AudioSource>();
		audioSource.volume = soundManager.soundEffectAudioSource.volume;
		audioSource.mute = soundManager.soundEffectAudioSource.mute;
		audioSource.clip = copter;
		audioSource.Play();
		nbEnemiesPop = 0;

		waterZoneLeftTrigger = GameObject.Find("waterZoneLeft").GetComponent<BoxCollider2D>();
		waterZoneRightTrigger = GameObject.Find("waterZoneRight").GetComponent<BoxCollider2D>();
		BossUI = GameObject.Find("BossUI");
		// BossUI is found before it is deactivated, because GameObject.Find does not return
		// inactive objects.
		BossUI.SetActive(false);
		choper = GameObject.Find("choper");
		cutSceneSprite1 = GameObject.Find("cutsceneEnd_01").GetComponent<SpriteRenderer>();
		cutSceneSprite2 = GameObject.Find("cutsceneEnd_02").GetComponent<SpriteRenderer>();
		SwapToCinematicMode();
		UI.SetActive(false);
		// Players begin raised, with wrappers moved up 12.8 and 13.3 and Hauteur set to 15.8 and
		// 16.3. Phase 5 brings them down.
		cinematicPlayer1.WrapperTranslate(0f, 12.8f, 0f);
		player1.Hauteur = 15.8f;
		if (nbJoueursActifs == 2) {
			cinematicPlayer2.WrapperTranslate(0f, 13.3f, 0f);
			player2.Hauteur = 16.3f;
		}

		radeauSansEau = GameObject.Find("radeau_sans_eau_3_2");
		movingGround = GameObject.Find("movingGround");
	}

	public override void Update() {
		base.Update();

		if (EnemiesToPlayersLinker.GamePaused) {
			return;
		}

		switch (playPhase)
		{
		case 0:
			// Update has no case 1 or 3, so nothing runs in those phases while the Invoke delay is
			// pending.
			playPhase = 1;
			Invoke("NextPhase", 1f);
			break;
		case 2:
			radeauSansEau.GetComponent<Animator>().enabled = true;
			playPhase = 3;
			Invoke("NextPhase", 1f);
			break;
		case 4:
			// Starts each active player's jump with a forced depth and scale per player, and plays
			// a splash sound.
			player1.JumpPhase = 1;
			cinematicPlayer1.ForcedProfondeur = -0.5f;
			cinematicPlayer1.forcedScale = 1.14f;
			if (nbJoueursActifs == 2) {
				player2.JumpPhase = 1;
				cinematicPlayer2.ForcedProfondeur = -0.7f;
				cinematicPlayer2.forcedScale = 1.18f;
			}
			soundManager.PlayDelayedSoundEffect(soundManager.splashes[0], 0f, 1f);
			playPhase = 5;
			break;
		case 5:
			// Only player 1's height triggers the landing, and player 2 is landed in the same
			// frame. The camera follows player 1 until its y reaches 0, then is snapped to exactly
			// 0.
			if (player1.transform.localPosition.y <= -3.15f) {
				CameraStartFollowGameObject(player1.transform);
				if (Camera.main.transform.position.y <= 0f) {
					Camera.main.transform.position = new Vector3(0f, 0f, Camera.main.transform.position.z);
					CameraStopFollowGameObject();
					player1.JumpPhase = 3;
					player1.Hauteur = 0f;
					player1.transform.localPosition = Vector3.zero;
					player1.WrapperPosition = new Vector3(0,-0.7f,-0.7f);
					if (player1.WeaponCarried == 0) {
						player1.CharAnimator.Play("jump_recover");
					} else {
					player1.CharAnimator.Play("weapon_jump_recover");
					}
					player1.ForcedProfondeur = 0f;
					player1.RemoveForceSprite();
					cinematicPlayer1.forcedScale = 0f;
					// Parenting the wrappers to movingGround makes the players ride it once its
					// MovingGroundOnWater script is enabled.
					player1.Wrapper.transform.parent = movingGround.transform;
					movingGround.GetComponent<MovingGroundOnWater>().enabled = true;
					GameObject.Find("waterMeshRenderer").GetComponent<AnimatedMesh>().enabled = true;
					GameObject.Find("murFond_3_2Mesh").GetComponent<AutoScrollX>().enabled = true;
					if (nbJoueursActifs == 2) {
						player2.RemoveForceSprite();
						cinematicPlayer2.forcedScale = 0f;
						player2.JumpPhase = 3;
						player2.Hauteur = 0f;
						player2.transform.localPosition = Vector3.zero;
						player2.WrapperPosition = new Vector3(-1,-0.4f,-0.4f);
						if (player2.WeaponCarried == 0) {
							player2.CharAnimator.Play("jump_recover");
						} else {
							player2.CharAnimator.Play("weapon_jump_recover");
						}
						player2.ForcedProfondeur = 0f;
						player2.Wrapper.transform.parent = movingGround.transform;
					} 
					playPhase = 6;
				}
			}
			break;
		case 6: 
			// Play resumes only when every active player is idle after the recover animation.
			// Player 2 is not checked in one-player games.
			if (player1.IsIdle) {
				if (nbJoueursActifs == 1 || player2.IsIdle) {
					SwapToPlayMode();
					UI.SetActive(true);
					BossUI.SetActive(true);
					player1.enabled = true;
					player1.authorizeToGoOutOfScreen = true;
					cinematicPlayer1.enabled = false;
					GoImgBlink();
					choper.GetComponent<SpriteRenderer>().enabled = true;
					choper.GetComponent<Animator>().enabled = true;
					if (nbJoueursActifs == 2) {
						player2.enabled = true;
						player2.authorizeToGoOutOfScreen = true;
						cinematicPlayer2.enabled = false;
					}
					playPhase = 7;
				}
			}
			break;
		case 7:
			// The spawn flag follows the enemy count: three remaining sets it true, and four sets
			// it false. Once choper compares equal to null, as Unity reports destroyed objects,
			// phase 71 takes over.
			if (choper != null) {
				if (linker.RemainingEnemies() < 4) {
					choper.GetComponent<Animator>().SetBool("spawn", true);
				} else {
					choper.GetComponent<Animator>().SetBool("spawn", false);
				}
			} else {
				playPhase = 71;
			}
			break;
		case 71:
			if (DoesPlayPhaseEnd()) {
				// Swaps movingGround from its on-water script to its end-game script, and
				// schedules the next phase three seconds later.
				movingGround.GetComponent<MovingGroundEndGame>().enabled = true;
				movingGround.GetComponent<MovingGroundOnWater>().enabled = false;
				SwapToCinematicMode();
				playPhase = 119;
				Invoke("NextPhase", 3f);
			}
			break;
		case 8:
			// Cases 8 to 11 form the end cutscene, each step waiting 1.5 seconds via Invoke.
			// Sprite 1 shows, the camera zooms to size 0.75 at x -0.95, pulls back to 1.54 with
			// sprite 2, then zooms in again at x 0.8.
			UI.SetActive(false);
			BossUI.SetActive(false);
			cutSceneSprite1.enabled = true;
			Invoke("NextPhase", 1.5f);
			break;
		case 9:
			Camera.main.orthographicSize = 0.75f;
			Camera.main.transform.position = new Vector3(-0.95f,0f,-200f);
			Invoke("NextPhase", 1.5f);
			break;
		case 10:
			Camera.main.orthographicSize = 1.54f;
			Camera.main.transform.position = new Vector3(0f,0f,-200f);
			cutSceneSprite1.enabled = false;
			cutSceneSprite2.enabled = true;
			Invoke("NextPhase", 1.5f);
			break;
		case 11:
			Camera.main.orthographicSize = 0.75f;
			Camera.main.transform.position = new Vector3(0.8f,0f,-200f);
			Invoke("NextPhase", 1.5f);
			break;
		case 120: 
			StartCoroutine(GameObject.Find("UI_fade/FadeBG").GetComponent<FadeBG>().StartFadeIn());
			playPhase += 1;
			break;
		}

		// Gestion entrée / sortie dans l'eau
		if (playPhase >= 7) {
			// These checks run in every phase numbered 7 or higher, including 71, 119, 120 and the
			// cutscene phases 8 to 11.
			CheckAndUpdateCharacterFallInWater(player1);
			if (nbJoueursActifs == 2) {
				CheckAndUpdateCharacterFallInWater(player2);
			}
			foreach (GameObject e in GameObject.FindGameObjectsWithTag("enemy")) {
				// GetComponent returns null for a tagged object without an EnemyStateMachine, and
				// the null guard at the start of CheckAndUpdateCharacterFallInWater skips it.
				CheckAndUpdateCharacterFallInWater(e.GetComponent<EnemyStateMachine>());
			}
		}
	}

	/// <summary>
	/// Advances FallingIntoWaterPhase by at most one step per call. It goes from 0 to 1 on touching
	/// either water trigger, from 1 to 2 once FallForce turns negative, and to 3 once Hauteur is at
	/// or below 0. No branch matches phase 3, so a character on the water is left unchanged
	/// afterwards.
	/// </summary>
	private void CheckAndUpdateCharacterFallInWater(Character character) {
		if (character == null) return;
		bool inWaterZone = character.FallingIntoWaterPhase == 0 && (character.SmallGroundTrigger.IsTouching(waterZoneLeftTrigger) || character.SmallGroundTrigger.IsTouching(waterZoneRightTrigger));
		if (inWaterZone) {
			// enter water, falling into
			character.FallingIntoWaterPhase = 1;
			character.ShadowRenderer.enabled = false;
			// A character on the ground gets the jumpIntoWater animation, with its sprite set 0.4
			// up while its wrapper drops 0.4. Characters already airborne keep their current
			// motion.
			if (!character.IsFalling && !character.IsFallingFromAir && character.JumpPhase == 0) {
				character.CharAnimator.Play("jumpIntoWater");
				character.transform.localPosition = new Vector3(0,0.4f,0);
				character.WrapperTranslate(0,-0.4f,0);
			}
		} else if (character.FallingIntoWaterPhase == 1 && character.FallForce < 0) {
			// fall into water
			character.Hauteur += 0.4f;
			character.FallingIntoWaterPhase = 2;
		} else if (character.FallingIntoWaterPhase != 0 && character.Hauteur <= 0f && character.FallingIntoWaterPhase != 3) {
			// on water
			character.FallingIntoWaterPhase = 3;
			character.RemoveForceSprite();
			character.ForcedProfondeur = -0.001f;
			// On the water the character loses control and physics simulation, and its speeds are
			// zeroed. Its wrapper moves to layer 12 for players or layer 11 for enemies.
			character.IsControllable = false;
			character.RigidBody.simulated = false;
			character.VitesseX = 0;
			character.VitesseY = 0;
			character.Wrapper.layer = character.IsPlayer() ? 12 : 11;
			character.CharAnimator.Play("WaterSplash");
		}
	}

}
