/*
 * Plays the hidden ending. The camera scrolls to two targets while the directional light dims, and
 * a delayed ColorChange then starts blending the light toward scaringColor while raising its
 * intensity again. Red eyes and a sound effect follow, then a full-black text screen, and the next
 * scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CameraHiddenEnding : CameraMoves
{
    #region attributes
    public GameObject redEyesGO;
    public AudioClip dramaClip;
    [HideInInspector]
    public AudioSource audioSource;
    public GameObject epilogue;

    private Light directionalLight;
    private Color scaringColor;
    private float timer;
    private bool colorChangeOn;
    #endregion

    //#############################################################################
    public override void Start()
    {
        this.nextLevelName = GetNextLevelName();
        base.Start();
        audioSource = GetComponent<AudioSource>();
        audioSource.volume = soundManager.soundEffectAudioSource.volume;
        audioSource.mute = soundManager.soundEffectAudioSource.mute;

        SwapToCinematicMode();
        UI.SetActive(false);
        // scaringColor is the color the light blends toward once ColorChange has run.
        ColorUtility.TryParseHtmlString("#A909097D", out scaringColor);
        cameraMainTargetPosition = new Vector2(0f, -11.7f);
        directionalLight = GameObject.Find("Directional light").GetComponent<Light>();
        // timer starts above 1. Color.Lerp clamps t, so for about 3.3 s (from 2 down to 1 at 0.3
        // per second) the light color does not change, then it blends over about 3.3 s more.
        timer = 2f;
        colorChangeOn = false;
    }

    public string GetNextLevelName()
    {
        // There is no model-based inversion here. Either player reaching a hi score leads to
        // endGameHiScore, and otherwise the game goes to theEnd.
        bool P1Plays = !globalDataManager.currentSaveData.P1GameOverBeforeP2;
        if (globalDataManager.checkIfHiScoreIsReached(P1Plays))
            return "endGameHiScore";
        else if (globalDataManager.checkIfHiScoreIsReached(!P1Plays))
            return "endGameHiScore";
        else
            return "theEnd";
    }

    //#############################################################################
    public override void Update()
    {
        base.Update();
        if (EnemiesToPlayersLinker.GamePaused) return;

        switch (playPhase)
        {
            case 0:
                playPhase = -5; // -5 is the welcome screen, -4 is just after it
                Invoke("NextPhase", 4f);
                break;
            case -4:
                epilogue.GetComponentInChildren<UnityEngine.UI.Text>().enabled = false;
                epilogue.GetComponent<FadeBG>().enabled = true;
                playPhase = -3; // goes back to the "end phases"
                Invoke("NextPhase", 2f);
                break;
            case -2:
                playPhase = 1; // back to the "real phases"
                // ColorChange fires 4 s after the sequence starts, during the first scroll phase.
                Invoke("ColorChange", 4f);
                break;
            case 1:
                // Dimming goes down 0.003 per frame to no lower than about 0.18, and only until
                // ColorChange sets colorChangeOn.
                if (directionalLight.intensity > 0.18f && !colorChangeOn)
                {
                    directionalLight.intensity -= 0.003f;
                }
                // The first target is set in Start. Once this scroll returns true, the target
                // moves to x 5.47, and phase 2 waits 1 s before the slower scroll.
                if (CameraMainCinematicScroll(0.8f, 0.8f))
                {
                    cameraMainTargetPosition = new Vector2(5.47f, -11.7f);
                    playPhase++;
                    Invoke("NextPhase", 1f);
                }
                break;
            case 3:
                if (CameraMainCinematicScroll(0.2f, 0.4f))
                {
                    playPhase++;
                }
                break;
            case 4:
                soundManager.musiqueAudioSource.Stop();
                redEyesGO.GetComponent<SpriteRenderer>().enabled = true;
                soundManager.PlayDelayedSoundEffect(dramaClip, 0f, 1f);
                playPhase++;
                Invoke("NextPhase", 0.8f);
                break;
            case 6:
                epilogue.GetComponentInChildren<UnityEngine.UI.Text>().enabled = true;
                epilogue.GetComponentInChildren<UnityEngine.UI.Text>().text = langRecords.GetLine(121).ToUpper();
                epilogue.GetComponent<FadeBG>().enabled = false;
                epilogue.GetComponent<Image>().color = Color.black;
                playPhase++;
                Invoke("NextPhase", 3f);
                break;
            case 8:
                // playPhase moves past 8 right away, so LoadNextLevel is called only once.
                LoadNextLevel();
                playPhase++;
                break;
        }
        
        if (colorChangeOn)
        {
            if (directionalLight.color != scaringColor || directionalLight.intensity < 0.6f)
            {
                // The current color is the target end and timer is the weight, so each frame moves
                // part of the way toward scaringColor. When timer is 0 or less, the result is
                // exactly scaringColor.
                Color c = Color.Lerp(scaringColor, directionalLight.color, timer);
                directionalLight.color = c;
                timer -= Time.deltaTime * 0.3f;
                if (directionalLight.intensity < 0.6f)
                {
                    // The intensity goes up 0.005 per frame until it reaches 0.6. The block stops
                    // once the color matches and the intensity is at least 0.6.
                    directionalLight.intensity += 0.005f;
                }
            }
        }
    }
    private void ColorChange()
    {
        // Cancelling the pending ColorChange invokes makes sure the flag is set by a single call.
        CancelInvoke("ColorChange");
        colorChangeOn = true;
    }
}
