/*
 * Runs a boss stage as a phase machine on playPhase, stepped each frame in Update. Players and
 * camera are walked toward x 4 and a dialog plays. The boss is then spawned in cinematic mode with
 * a music transition, followed by a second dialog and a boss intro panel, before the fight runs in
 * play mode. Several steps park playPhase on a value with no case and rely on a delayed Invoke of
 * NextPhase to resume. After DoesPlayPhaseEnd, a scripted jump sequence for one or both players
 * leads to a screen fade.
 */
using UnityEngine;
using UnityEngine.UI;																//pour pouvoir accéder aux types Unity Image, Text 

using Lib;

public class CameraStage_7_4 : CameraMoves {
    public GameObject boss5GO;
    public GameObject boss5_UI;

	public AudioClip ambiant;
		[HideInInspector]
		public AudioSource audioSource;

    /// <summary>
    /// Intro panel created in phase 5 from boss5_UI and destroyed in phase 7.
    /// </summary>
    GameObject boss5_UI_instantiated;
    /// <summary>
    /// Set in phase 3 from the spawned boss, enabled in phase 9 and handed to the life bar in phase
    /// 101.
    /// </summary>
    Boss5StateMachine boss5;
    EnemyCinematic boss5Cinematic;

    private EndStartAnim endStartAnim;

	public override void Start() {
		base.Start();

		audioSource = GetComponent<AudioSource>();
		audioSource.volume = soundManager.soundEffectAudioSource.volume;
		audioSource.mute = soundManager.soundEffectAudioSource.mute;
		audioSource.clip = ambiant;
		audioSource.Play();

		SwapToCinematicMode();
		LimitCameraLeft = 0.01f;
		cinematicPlayer1.TargetPosition = new Vector2(3f, -0.5f);
		if (nbJoueursActifs == 2) {
			cinematicPlayer2.TargetPosition = new Vector2(2.5f, -0.7f);
		}
		cameraMainTargetPosition = new Vector2(4f, 0f);
        // Phase 0 uses these two flags to wait for both the players and the camera.
        p1ok = false;
        p2ok = false;
	}

	public override void Update () {
		base.Update();

        if (EnemiesToPlayersLinker.GamePaused) {
			return ;
		}

		switch(playPhase) {
			case 0:
				// p1ok turns true once player 1 is past x 3 or the walk finishes. Because ||
				// short-circuits, PlayersWalkToPoints is not called in frames where player 1 is
				// already past 3. Nothing here resets p1ok, so it stays true.
				if((player1.WrapperPosition.x >= 3f) || PlayersWalkToPoints(0.8f, 0.8f, false)) {
					p1ok = true;
                    player1.IsWalking = false;
                    if (nbJoueursActifs == 2) {
                        player2.IsWalking = false;
                    }
				}
                // p2ok is recomputed every frame while player 1 is at x -1 or more, so it only
                // reflects whether CameraMainCinematicScroll reports arrival in this frame.
                if (player1.WrapperPosition.x >= -1f) {
                    if (CameraMainCinematicScroll(0.8f, 0.8f)) {
                        p2ok = true;
                    } else {
                        p2ok = false;
                    }
				}

                if (p1ok && p2ok) {
					playPhase = 2;
					linker.ClearAllEnemies();
				}
				break;

			case 2:
				// The avatar index is modelP1-1, so a modelP1 of 1 picks sprite 0.
				ProgressiveText pt = new ProgressiveText(avatarsChatbox.sprites[modelP1-1], langRecords.GetLine(51), 0.06f, 0.5f, false, 0f, 24);
      			showProgTxt.StartNewText(new ProgressiveText[] {pt});
                playPhase = 3;
				break;

			case 3:
                if (showProgTxt.CoroutineEnded) {
                    // The boss starts with its EnemyCinematic enabled. Its max life goes through
                    // the animator integer bossMaxLife: 175 for one player, 250 for two.
                    boss5 = Instantiate(boss5GO, new Vector3(5.7f, -1f, -1f), new Quaternion()).GetComponentInChildren<Boss5StateMachine>();
                    boss5Cinematic = boss5.GetComponent<EnemyCinematic>();
                    boss5Cinematic.enabled = true;

                    if (nbJoueursActifs == 1) {
                        boss5.CharAnimator.SetInteger("bossMaxLife", 175);
                    } else {
                        boss5.CharAnimator.SetInteger("bossMaxLife", 250);
                    }

				    // Value 310 has no case, so the switch idles while the transition clip plays.
				    // NextPhase is invoked after the clip's length, and the next handled value is
				    // 311.
				    playPhase = 310;

                    soundManager.musiqueAudioSource.Stop();
                    soundManager.PlayDelayedSoundEffect(soundManager.transitionVinyl, 0, 1);
                    Invoke("NextPhase", soundManager.transitionVinyl.length);
                }
				break;

            case 311:
                //  boss phase 1 music
                soundManager.musiqueAudioSource.clip = soundManager.bouclePreBoss;
                soundManager.musiqueAudioSource.Play();

                playPhase = 31;
                break;

            case 31:
                // Waits for the boss cinematic to report idle before the boss's line of dialog.
                if (boss5Cinematic.IsIdle) {
                    playPhase = 4;
                }
                break;

            case 4:
                pt = new ProgressiveText(avatarsChatbox.sprites[3], langRecords.GetLine(52), 0.06f, 0.5f, true, 0f, 24, true);
                showProgTxt.StartNewText(new ProgressiveText[] {pt});
                playPhase = 5;
				break;

			case 5:
                if (showProgTxt.CoroutineEnded) {
                    //spawn boss5UI to the camera.main
                    Vector3 posi = Camera.main.transform.position;
                    // The panel is placed at the camera's x and y with z -50. The regular UI is
                    // hidden while it shows, and NextPhase is invoked 4 seconds later; value 6 has
                    // no case in the meantime.
                    posi.z = -50f;
                    boss5_UI_instantiated = Instantiate(boss5_UI, posi, new Quaternion());
                    UI.SetActive(false);
                    playPhase = 6;

					Invoke("NextPhase", 4f);
                }
				break;

            case 7:
                Destroy(boss5_UI_instantiated);
                UI.SetActive(true);

                // Same pattern with a 0.3 second delay and the idle value 8, before the fight
                // starts at 9.
                Invoke("NextPhase", 0.3f);
                playPhase = 8;
                break;

            case 9:
				//	phase boss
				GoImgBlink();
				SwapToPlayMode();

                soundManager.musiqueAudioSource.clip = soundManager.bossMusic;
                soundManager.musiqueAudioSource.Play();

				// Control of the boss moves from EnemyCinematic to Boss5StateMachine. The camera
				// is held between 0.3 and 7.3, and Config.allowGoingBack is set.
				boss5Cinematic.enabled = false;
                boss5.enabled = true;

                LimitCameraLeft = 0.3f;
                LimitCameraRight = 7.3f;
                Config.allowGoingBack = true;

				playPhase = 101;
				break;

			case 101:
                // Done one frame after phase 9; BossUI_7_4 must be active at that point for
                // GameObject.Find to return it.
                BossLifeBar lifeBar = GameObject.Find("BossUI_7_4").GetComponentInChildren<BossLifeBar>();
                lifeBar.boss = boss5;

                playPhase = 10;
				break;

			case 10:
				if (DoesPlayPhaseEnd()) {
					SwapToCinematicMode();
					cameraMainTargetPosition = new Vector2(4f, 0f);
					cinematicPlayer1.TargetPosition = new Vector2(4f, -0.4f);
                    if (nbJoueursActifs == 2) {
						cinematicPlayer2.TargetPosition = new Vector2(4f, -0.6f);
					}
					playPhase = 13;
				}
				break;
				
			case 13:
				// After the fight all targets share x 4. Once everyone arrives, player 1 jumps and
				// player 2 moves to player 1's old spot at (4, -0.4).
				if (PlayersAndCameraToRespectiveTargetPositions(0.8f, 0.8f, 0.8f, 0.8f)) {			//wait they get into each other's pos
                    cinematicPlayer1.JumpPhase = 1;
                    if (nbJoueursActifs == 2) {
						cinematicPlayer2.TargetPosition = new Vector2(4f, -0.4f);
					}
					playPhase = 14;
				}
				break;

			case 14:
				if (nbJoueursActifs == 2) {
					if (cinematicPlayer2.WalkToPoint(cinematicPlayer2.TargetPosition, 0.8f, 0.6f, false, true)) {
						cinematicPlayer2.IsWalking = false;
					}	
				}
                if (cinematicPlayer1.JumpPhase == 2) {
                    // Hauteur drops by 0.7 when JumpPhase reaches 2. The next jump, from (4, 0.4),
                    // uses HauteurSaut 2 and ForceSaut 10, set on both the cinematic and the play
                    // instance of player 1, and ends by lowering Hauteur by 2.
                    cinematicPlayer1.Hauteur -= 0.7f;
                    playPhase = 15;
                }
				break;

			case 15:
                if (cinematicPlayer1.JumpPhase == 0) {
                    cinematicPlayer1.TargetPosition = new Vector2(4f, 0.4f);
                    playPhase = 16;
				}
				break;

			case 16:
                if (cinematicPlayer1.WalkToPoint(cinematicPlayer1.TargetPosition, 0.8f, 0.6f, true, true)) {
                    cinematicPlayer1.HauteurSaut = 2f;
                    cinematicPlayer1.ForceSaut = player1.ForceSaut = 10f;
                    cinematicPlayer1.JumpPhase = 1;
                    playPhase = 17;
                }
				break;

			case 17:
                if (cinematicPlayer1.JumpPhase == 2) {
                    cinematicPlayer1.Hauteur -= 2f;
                    // With one player, phases 18 to 22 are skipped; otherwise they repeat the same
                    // jump sequence for player 2.
                    if (nbJoueursActifs == 1) {
                        playPhase = 23;
                    } else {
                        playPhase = 18;
                    }
				}
				break;

			case 18:
				//	on laisse le temps au 1 de bien saisir, mais on fait sortir le local dans la foulée
                cinematicPlayer2.JumpPhase = 1;
                playPhase = 19;
				break;

			case 19:
                if (cinematicPlayer2.JumpPhase == 2) {
                    cinematicPlayer2.Hauteur -= 0.7f;
                    playPhase = 20;
				}
				break;

			case 20:
                if (cinematicPlayer2.JumpPhase == 0) {
                    cinematicPlayer2.TargetPosition = new Vector2(4f, 0.4f);
                    playPhase = 21;
				}
				break;

			case 21:
                if (cinematicPlayer2.WalkToPoint(cinematicPlayer2.TargetPosition, 0.8f, 0.6f, true, true)) {
                    cinematicPlayer2.HauteurSaut = 2f;
                    cinematicPlayer2.ForceSaut = player2.ForceSaut = 10f;
                    cinematicPlayer2.JumpPhase = 1;
                    playPhase = 22;
				}
				break;

			case 22:
                if (cinematicPlayer2.JumpPhase == 2) {
                    cinematicPlayer2.Hauteur -= 2f;
                    playPhase = 23;
				}
				break;

			case 23:
				// Phase 24 has no case, so only base.Update runs afterwards.
				StartCoroutine(GameObject.Find("UI_fade/FadeBG").GetComponent<FadeBG>().StartFadeIn());
                playPhase = 24;
				break;				
		}		
	}
}
