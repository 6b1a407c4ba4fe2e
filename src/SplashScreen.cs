/*
 * Runs a splash sequence stepped by phase. It fades the FadeBG overlay out, holds three seconds,
 * then fades it back in. Once the overlay is opaque, it activates the nbPlayers scene that Start
 * began loading in the background. Start also plays the intro clip on the SoundManager's first
 * child AudioSource.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour {

	public AudioClip musiqueIntro;
	AsyncOperation operationLoadlevel;

	GameObject soundManager;
	Image fadeBG;

	public float fadeSpeed = 0.01f;

	int phase;

	// Use this for initialization
	void Start () {
		
		fadeBG = GameObject.Find("FadeBG").GetComponent<Image>();
		soundManager = GameObject.Find("SoundManager");

		AudioSource music = soundManager.transform.GetChild(0).GetComponent<AudioSource>();
		music.clip = musiqueIntro;
		music.Play();

		operationLoadlevel = SceneManager.LoadSceneAsync("nbPlayers");
		// Loading continues, but the scene is not switched to until LoadNextLevel sets this back
		// to true.
		operationLoadlevel.allowSceneActivation = false;

		phase = 0;

		foreach (var wdt in Screen.resolutions){
			Debug.Log("width: " + wdt.width);
		}
	}
	
	// Update is called once per frame
	void Update () {
		switch (phase)
		{
			case 0:
				if(fadeBG.color.a > 0) {
					Color fadeBGcolor = fadeBG.color;
					// fadeSpeed is alpha per second; at 0.01 a full fade from 1 takes about 100
					// seconds.
					fadeBGcolor.a -= fadeSpeed * Time.deltaTime;
					fadeBG.color = fadeBGcolor;
				}
				else {
					Color fadeBGcolor = fadeBG.color;
					fadeBGcolor.a = 0;
					fadeBG.color = fadeBGcolor;
					phase++;
					// Phase 1 has no case in Update; NextPhase moves on to phase 2 after the
					// delay.
					Invoke("NextPhase", 3.0f);
				}
				break;

			case 2:
				if (fadeBG.color.a < 1) {
					Color fadeBGcolor = fadeBG.color;
					fadeBGcolor.a += fadeSpeed * Time.deltaTime;
					fadeBG.color = fadeBGcolor;
				} else {
					fadeBG.color = Color.black;
					phase ++;
					LoadNextLevel();
				}
				break;

			default:
				break;
		}
	}

	public void NextPhase() {
		phase ++;
		CancelInvoke("NextPhase");
	}

	public void LoadNextLevel()
	{
		operationLoadlevel.allowSceneActivation = true;
	}
}
