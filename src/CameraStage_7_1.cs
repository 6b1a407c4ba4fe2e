/*
 * Runs stage 7_1 as a phase machine: Update reads the integer playPhase each frame and moves it
 * forward. Start plays the ambient clip, switches to cinematic mode and sets walk targets. Phase 0
 * waits for the players to arrive. Phase 1 shows the start animation and pauses the game, and the
 * paused branch resumes play once that animation finishes. Later phases alternate between widening
 * the right camera limit, spawning a wave once the left limit reaches it, and waiting for the
 * linker to report the wave cleared, before walking the players off to x 13 and starting the
 * screen fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraStage_7_1 : CameraMoves
{
	/// <summary>
	/// Prefab spawned in phase 1. Its children must include an EndStartAnim, whose animEnded flag
	/// ends the pause.
	/// </summary>
	public GameObject AnimatedStart;

	public AudioClip ambiant;
	[HideInInspector] public AudioSource audioSource;
	GameObject caisse1, caisse2;
	/// <summary>
	/// Null until phase 1 instantiates AnimatedStart. The paused branch polls it every frame.
	/// </summary>
	EndStartAnim endStartAnim;

	public override void Start()
	{
		base.Start();
		audioSource = GetComponent<AudioSource>();
		// Volume and mute are copied from the sound-effect source only once, here, so the ambient
		// loop starts with the effect settings in force at that moment.
		audioSource.volume = soundManager.soundEffectAudioSource.volume;
		audioSource.mute = soundManager.soundEffectAudioSource.mute;
		audioSource.clip = ambiant;
		audioSource.Play();

		SwapToCinematicMode();
		
		LimitCameraLeft = .01f;

		// Intro walk targets. The second player gets one only when two players are active, as in
		// every two-player branch below.
		cinematicPlayer1.TargetPosition = new Vector2(-1.5f, -.8f);
		if (nbJoueursActifs == 2)
			cinematicPlayer2.TargetPosition = new Vector2(-2f, -1.3f);
	}

	public override void Update()
	{
		base.Update();

		// While paused, no phase advances. The only work here is watching for the end of the start
		// animation.
		if (EnemiesToPlayersLinker.GamePaused)
		{
			if (endStartAnim != null && endStartAnim.animEnded)
			{
				// Destroying the parent removes the whole instantiated animation. Once it is gone,
				// Unity's null check on endStartAnim reports true, so this destroy and resume do
				// not repeat on later paused frames.
				Destroy(endStartAnim.transform.parent.gameObject);
				linker.EndPauseAll();
			}
		}
		else
		{
			switch (playPhase)
			{
				case 0:

					// Phase 0 polls PlayersWalkToPoints every frame until it returns true.
					if (PlayersWalkToPoints(.8f, .8f, false))
					{
						LimitCameraRight = 2.5f;
						LimitCameraLeft = .01f;
						playPhase = 1;
						SwapToPlayMode();

						// Called after switching to play mode and before any wave is spawned, so
						// the linker's enemy count starts from this point.
						linker.ClearAllEnemies();

					}
					break;

				case 1:
					// Runs for a single frame because playPhase moves to 2 right away. Only one
					// animation is created, and the game stays paused until its animEnded flag is
					// set.
					endStartAnim = Instantiate(AnimatedStart).GetComponentInChildren<EndStartAnim>();
					linker.PauseAll();

					playPhase = 2;
					// No case handles phase 2, so the machine idles until NextPhase is called 2.5
					// seconds later. Invoke finds the method by its string name, so renaming the
					// method breaks this call without a compile error.
					Invoke("NextPhase", 2.5f);
					break;

				case 3:
					// Spawns the first wave once the left camera limit plus this frame's deltaTime
					// reaches 2.5, the right limit set in phase 0. A fourth enemy is added with
					// two players.
					if (LimitCameraLeft + Time.deltaTime >= 2.5f)
					{
						InstantiateEnemy(enemiesModel.rasta3star[0], -.9f, true, 0, true, true)
							.GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.guardians3star[8], -.5f, true, 0, true, true)
							.GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.guardians3star[0], -1f, true, 0, true, true)
							.GetComponentInChildren<EnemyStateMachine>();
						if (nbJoueursActifs == 2)
						{
							InstantiateEnemy(enemiesModel.rasta3star[0], -.55f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
						}

						playPhase = 4;
					}
					break;

				case 4:
					// Waits for the wave to be cleared, then blinks the go image and opens the
					// camera to 5 for the next stretch.
					if (linker.RemainingEnemies() == 0)
					{
						GoImgBlink();
						LimitCameraRight = 5f;
						playPhase = 5;
					}
					break;

				case 5:

					// Same pattern as phase 3, at threshold 5, but with a strict greater-than
					// instead of greater-or-equal.
					if (LimitCameraLeft + Time.deltaTime > 5f)
					{
						InstantiateEnemy(enemiesModel.rasta3star[0], -.9f, false, 0, true, true)
							.GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.guardians3star[2], -.5f, true, 0, true, true)
							.GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.rastaWithWeapon3star, -1f, true, 0, true, true)
							.GetComponentInChildren<EnemyStateMachine>();
						if (nbJoueursActifs == 2)
						{
							InstantiateEnemy(enemiesModel.rastaWithWeapon2star, -.55f, true, 0, true, true).GetComponentInChildren<EnemyStateMachine>();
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
						InstantiateEnemy(enemiesModel.brigand3star[0], -.9f, false, 0, true, true)
							.GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.prisonniers3star[2], -.5f, true, 0, true, true)
							.GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.prisonniers3star[5], -1f, false, 0, true, true)
							.GetComponentInChildren<EnemyStateMachine>();
						if (nbJoueursActifs == 2)
						{
							InstantiateEnemy(enemiesModel.prisonniers3star[3], -.55f, true, 0, true, true)
								.GetComponentInChildren<EnemyStateMachine>();
						}

						playPhase = 8;
					}
					break;

				case 8:
					// There is no camera move between these two waves. A new group spawns as soon
					// as the previous one is gone, and phase 9 then waits for it to be cleared.
					if (linker.RemainingEnemies() == 0)
					{
						InstantiateEnemy(enemiesModel.brigand3star[0], -.8f, true, 0, true, true)
							.GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.prisonniers4star[2], -.5f, false, 0, true, true)
							.GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.guardians3star[5], -1f, false, 0, true, true)
							.GetComponentInChildren<EnemyStateMachine>();
						if (nbJoueursActifs == 2)
						{
							InstantiateEnemy(enemiesModel.prisonniers3star[3], -.55f, true, 0, true, true)
								.GetComponentInChildren<EnemyStateMachine>();
						}

						playPhase = 9;
					}
					break;

				case 9:
					if (linker.RemainingEnemies() == 0)
					{
						GoImgBlink();
						LimitCameraRight = 9.5f;
						playPhase = 10;
					}
					break;

				case 10:
					// Largest wave of the stage: four enemies, or six with two players.
					if (LimitCameraLeft + Time.deltaTime > 9.5f)
					{
						InstantiateEnemy(enemiesModel.brigand3star[0], -.8f, true, 0, true, true)
							.GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.prisonniers4star[8], -.5f, true, 0, true, true)
							.GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.guardians4star[7], -1f, false, 0, true, true)
							.GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.guardians4star[3], -1.2f, false, 0, true, true)
							.GetComponentInChildren<EnemyStateMachine>();
						if (nbJoueursActifs == 2)
						{
							InstantiateEnemy(enemiesModel.prisonniers4star[3], -.55f, true, 0, true, true)
								.GetComponentInChildren<EnemyStateMachine>();
							InstantiateEnemy(enemiesModel.guardians4star[2], -1.25f, true, 0, true, true)
								.GetComponentInChildren<EnemyStateMachine>();
						}

						playPhase = 11;
					}
					break;

				case 11:
					// Fires when one or zero enemies remain, so reinforcements arrive before the
					// phase 10 wave is finished. For example, with one player they come after
					// three of its four enemies are beaten.
					if (linker.RemainingEnemies() <= 1)
					{
						InstantiateEnemy(enemiesModel.brigand3star[0], -.8f, true, 0, true, true)
							.GetComponentInChildren<EnemyStateMachine>();
						InstantiateEnemy(enemiesModel.guardians4star[7], -1f, false, 0, true, true)
							.GetComponentInChildren<EnemyStateMachine>();
						if (nbJoueursActifs == 2)
						{
							InstantiateEnemy(enemiesModel.prisonniers4star[3], -.55f, true, 0, true, true)
								.GetComponentInChildren<EnemyStateMachine>();
						}

						playPhase = 12;
					}
					break;

				case 12:
					// When DoesPlayPhaseEnd reports true, control returns to cinematics. The
					// players are sent to x 13 at their current height, so the exit walk is
					// horizontal.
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
						// Needs a UI_fade/FadeBG object with a FadeBG component in the scene,
						// because GameObject.Find returns null when the path is absent. Phase 14
						// has no case, so the machine stops here.
						StartCoroutine(GameObject.Find("UI_fade/FadeBG").GetComponent<FadeBG>().StartFadeIn());

						playPhase = 14;
					}
					break;
			}
		}
	}
}
