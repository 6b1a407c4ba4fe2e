/*
 * Runs stage 7_2 with the same playPhase machine as CameraStage_7_1, and no phase advances while
 * the game is paused. Start plays the ambient clip at the sound-effect settings, enters cinematic
 * mode and sets intro walk targets. Phase 0 jumps straight to phase 3 with a go blink and no start
 * animation. The remaining phases alternate between opening the right camera limit, spawning a
 * wave once the left limit reaches it, and waiting for the linker to report the wave cleared.
 * Phases 12 and 13 walk the players to x 13 and start the screen fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraStage_7_2 : CameraMoves
{
	public AudioClip ambiant;
	[HideInInspector] public AudioSource audioSource;
	EndStartAnim endStartAnim;

	public override void Start()
	{
		base.Start();
		// Taken from the AudioSource on this GameObject, which must exist or the following lines
		// throw.
		audioSource = GetComponent<AudioSource>();
		// Mute and volume follow the sound-effect source only at start.
		audioSource.volume = soundManager.soundEffectAudioSource.volume;
		audioSource.mute = soundManager.soundEffectAudioSource.mute;
		audioSource.clip = ambiant;
		audioSource.Play();

		SwapToCinematicMode();
		
		LimitCameraLeft = .01f;

		// Intro walk targets. Player two is touched only when two players are active.
		cinematicPlayer1.TargetPosition = new Vector2(-1.5f, -.8f);
		if (nbJoueursActifs == 2)
			cinematicPlayer2.TargetPosition = new Vector2(-2f, -1.3f);
	}

	public override void Update()
	{
		base.Update();

		if (EnemiesToPlayersLinker.GamePaused)
		{
		}
		else
		{
			switch (playPhase)
			{
				case 0:
					// Polled every frame until both players reach their intro targets.
					if (PlayersWalkToPoints(.8f, .8f, false))
					{
						LimitCameraRight = 2.5f;
						SwapToPlayMode();
						GoImgBlink();
						// Phases 1 and 2 are skipped, so there is no paused start animation. The
						// first wave spawns as soon as the left limit reaches 2.5.
						playPhase = 3;

						linker.ClearAllEnemies();
					}
					break;

				case 3:
					// The left limit plus this frame's deltaTime is compared with the right limit
					// set just before.
					if (LimitCameraLeft + Time.deltaTime >= 2.5f)
					{
						InstantiateEnemy(enemiesModel.rasta4star[0], -.8f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.guardians4star[3], -.5f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.guardians4star[0], -1f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
						if (nbJoueursActifs == 2)
						{
							InstantiateEnemy(enemiesModel.guardians4star[6], -.55f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
						}

						playPhase = 4;
					}
					break;

				case 4:
					// Waits for the wave to be cleared, then blinks and opens the camera to 5.
					if (linker.RemainingEnemies() == 0)
					{
						GoImgBlink();
						LimitCameraRight = 5f;
						playPhase = 5;
					}
					break;

				case 5:

					// Uses a strict greater-than, unlike the greater-or-equal in phase 3. With two
					// players, this wave grows from three to five enemies.
					if (LimitCameraLeft + Time.deltaTime > 5f)
					{
						InstantiateEnemy(enemiesModel.rasta4star[0], -.8f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.guardians4star[3], -.5f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.prisonniers4star[0], -1f, false, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
						if (nbJoueursActifs == 2)
						{
							InstantiateEnemy(enemiesModel.guardians4star[6], -.7f, false, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
							InstantiateEnemy(enemiesModel.prisonniers4star[0], -1.2f, false, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
						}

						playPhase = 6;
					}
					break;

				case 6:
					if (linker.RemainingEnemies() == 0)
					{
						GoImgBlink();
						LimitCameraRight = 7f;
						playPhase = 7;
					}
					break;

				case 7:

					if (LimitCameraLeft + Time.deltaTime > 7f)
					{
						InstantiateEnemy(enemiesModel.rasta4star[0], -.8f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.guardians4star[3], -.5f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.brigand4star[0], -1f, false, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
						if (nbJoueursActifs == 2)
						{
							InstantiateEnemy(enemiesModel.guardians4star[6], -.7f, false, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
							InstantiateEnemy(enemiesModel.prisonniers4star[3], -.55f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
						}

						playPhase = 8;
					}
					break;

				case 8:
					// Spawns the next wave as soon as the previous one is cleared, with no camera
					// move or blink in between.
					if (linker.RemainingEnemies() == 0)
					{
						InstantiateEnemy(enemiesModel.rasta4star[0], -.8f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.guardians4star[3], -.5f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.brigand3star[0], -1f, false, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.cuisiniers4star[0], -1.2f, false, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
						if (nbJoueursActifs == 2)
						{
							InstantiateEnemy(enemiesModel.prisonniers3star[3], -.55f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
							InstantiateEnemy(enemiesModel.guardians4star[6], -.7f, false, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
						}

						playPhase = 9;
					}
					break;

				case 9:
					
					if (linker.RemainingEnemies() == 0)
					{
						GoImgBlink();
						// Opens the camera to 9.9 for the final stretch. Phase 10 waits on this
						// same value.
						LimitCameraRight = 9.9f;
						playPhase = 10;
					}
					break;

				case 10:
					// Final camera wave: four enemies, or six with two players.
					if (LimitCameraLeft + Time.deltaTime > 9.9f)
					{
						InstantiateEnemy(enemiesModel.rasta4star[0], -.8f, false, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.guardians4star[3], -1.5f, false, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.brigand4star[0], -1f, false, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.prisonniers3star[3], -.9f, false, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
						if (nbJoueursActifs == 2)
						{
							InstantiateEnemy(enemiesModel.guardians4star[6], -.7f, false, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
							InstantiateEnemy(enemiesModel.cuisiniers4star[1], -1.2f, false, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
						}

						playPhase = 11;
					}
					break;

				case 11:

					// Fires when one or zero enemies remain. With one player, the phase 10 wave
					// has four enemies, so reinforcements come after three are beaten.
					if (linker.RemainingEnemies() <= 1)
					{
						InstantiateEnemy(enemiesModel.rasta4star[0], -1.5f, false, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.rasta4star[1], -.9f, false, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.brigand4star[0], -1f, false, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
						if (nbJoueursActifs == 2)
						{
							InstantiateEnemy(enemiesModel.brigand4star[1], -.55f, false, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
						}

						playPhase = 12;
					}
					break;

				case 12:

					// Once DoesPlayPhaseEnd is true, cinematics resume and the players head to x
					// 13 while keeping their current height.
					if (DoesPlayPhaseEnd())
					{
						SwapToCinematicMode();
						cinematicPlayer1.TargetPosition = new Vector2(13f, cinematicPlayer1.WrapperPosition.y);
						if (nbJoueursActifs == 2)
							cinematicPlayer2.TargetPosition = new Vector2(13f, cinematicPlayer2.WrapperPosition.y);

						playPhase = 13;
					}
					break;

				case 13:
					if (PlayersWalkToPoints(.8f, .8f, false))
					{
						// Needs UI_fade/FadeBG with a FadeBG component in the scene. Phase 14 has
						// no case, so nothing more runs after the fade starts.
						StartCoroutine(GameObject.Find("UI_fade/FadeBG").GetComponent<FadeBG>().StartFadeIn());

						playPhase = 14;
					}
					break;
			}
		}
	}
}
