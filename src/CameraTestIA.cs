/*
 * Sets up a test stage that plays its own AudioSource at the sound manager's effect volume and
 * mute state. It also places the cinematic players and the left camera limit. Its only phase does
 * nothing.
 */
using UnityEngine;
using Lib;

public class CameraTestIA : CameraMoves {
	AudioSource audioSource;

	public override void Start () {
		base.Start ();
		audioSource = GetComponent<AudioSource> ();
		audioSource.volume = soundManager.soundEffectAudioSource.volume;
		audioSource.mute = soundManager.soundEffectAudioSource.mute;
		audioSource.Play ();
		
		cinematicPlayer1.TargetPosition = new Vector2 (-0.8f, -0.9f);
		if (nbJoueursActifs == 2)
			cinematicPlayer2.TargetPosition = new Vector2 (-1.8f, -0.9f);		
		LimitCameraLeft = 0.1f;
	}
	
	public override void Update () {
		base.Update ();

		if (EnemiesToPlayersLinker.GamePaused)
			return;
		
		switch (playPhase) {
		case 0:
			break;
		}
	}
}
