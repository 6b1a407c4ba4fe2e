/*
 * Runs the home screen. Start resumes play, starts the home music unless it is already playing,
 * and loads nextLevelName in the background without activating it. PlayNewGame plays a sound,
 * queues the character-select music and starts the menu scroll 1.5 s later. Once ground2 has
 * scrolled up to y 2, Update lets the loaded scene activate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraHome : MonoBehaviour
{
    #region attributes
    public GameObject ground2;
    public string nextLevelName;
    public AudioClip homeMusic;
    public AudioClip spotOff;
    public AudioClip charaSelectMusic;
    public GameObject[] scrollingGameObjects;

    private AsyncOperation operationLoadlevel;

    [HideInInspector]
    public SoundManager soundManager;
    [HideInInspector]
    public AudioSource musiqueAudioSource;
    [HideInInspector]
    public AudioSource soundEffectAudioSource;
    #endregion

    private void Start()
    {
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        // Child 0 of the SoundManager must hold the music source and child 1 the effect source.
        musiqueAudioSource = soundManager.transform.GetChild(0).GetComponent<AudioSource>();
        soundEffectAudioSource = soundManager.transform.GetChild(1).GetComponent<AudioSource>();

        // The music restarts only when a different clip is loaded, so coming back from a scene
        // that plays homeMusic does not restart it.
        if (musiqueAudioSource.clip != homeMusic)
        {
            musiqueAudioSource.clip = homeMusic;
            musiqueAudioSource.Play();
        }

        EnemiesToPlayersLinker.GamePaused = false;

        if (nextLevelName != string.Empty)
        {
            operationLoadlevel = SceneManager.LoadSceneAsync(nextLevelName);
            // With activation held back, the next scene loads in the background and only opens
            // when LoadNewGame allows it.
            operationLoadlevel.allowSceneActivation = false;
        }
    }

    private void Update()
    {
        if (ground2.transform.localPosition.y >= 2f)
        {
            // This runs every frame while ground2 stays at or above y 2, but it only sets the same
            // flag each time.
            LoadNewGame();
        }
    }
    private void LoadNewGame()
    {
        if (nextLevelName != string.Empty)
        {
            operationLoadlevel.allowSceneActivation = true;
        }
    }
    public void PlayNewGame()
    {
        soundEffectAudioSource.clip = spotOff;
        soundEffectAudioSource.Play();

        musiqueAudioSource.clip = charaSelectMusic;
        // The music waits for the spot-off sound to end. If spotOff is null, the new clip is set
        // but not started here.
        if(spotOff != null)
            musiqueAudioSource.PlayDelayed(spotOff.length);

        Invoke("ScrollObjects", 1.5f);
    }
    private void ScrollObjects()
    {
        CancelInvoke("ScrollObjects");
        foreach (GameObject go in scrollingGameObjects)
        {
            // Every object in scrollingGameObjects needs a ScrollVerticalMainMenu, or this line
            // throws.
            go.GetComponent<ScrollVerticalMainMenu>().scrollOn = true;
        }
    }
}
