using UnityEngine;
using UnityEngine.SceneManagement;

//Gestion de la caméra / de l'environnement dans la démo
public class CameraDemo : MonoBehaviour
{
    public GameObject ground2;
    public string nextLevelName;
    public AudioClip homeMusic;
    public AudioClip spotOff;
    public AudioClip charaSelectMusic;
    public GameObject[] scrollingGameObjects;
    AsyncOperation operationLoadlevel;
    [HideInInspector]
    public SoundManager soundManager;
    [HideInInspector]
    public AudioSource musiqueAudioSource;
    [HideInInspector]
    public AudioSource soundEffectAudioSource;
    // Use this for initialization
    void Start()
    {        
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        musiqueAudioSource = soundManager.transform.GetChild(0).GetComponent<AudioSource>();
        soundEffectAudioSource = soundManager.transform.GetChild(1).GetComponent<AudioSource>();

        if (musiqueAudioSource.clip != homeMusic)
        {
            musiqueAudioSource.clip = homeMusic;
            musiqueAudioSource.Play();
        }
        EnemiesToPlayersLinker.GamePaused = false;

        // The fight scene is loaded in the background but held back until LoadNewGame, so the
        // switch happens with no load pause.
        if (nextLevelName != string.Empty)
        {
            operationLoadlevel = SceneManager.LoadSceneAsync(nextLevelName);
            operationLoadlevel.allowSceneActivation = false;
        }

        GlobalDataManager gdm = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        gdm.currentSaveData = new SaveData("demo", 1);
        // The demo always replaces the save data with a fresh "demo" entry so it never plays on
        // the player's own progress.
        gdm.currentSaveData.SetLifesAndContinues(5, 3);
        PlayNewGame();
    }

    // Update is called once per frame
    void Update()
    {
        // The scene switch is triggered by the scrolled ground reaching y = 2. This is checked
        // every frame, so activation is asked for more than once, and that is harmless.
        if (ground2.transform.localPosition.y >= 2f)
            LoadNewGame();
    }


    //Méthode qui charge la scène du combat
    void LoadNewGame()
    {
        if (nextLevelName != string.Empty)
            operationLoadlevel.allowSceneActivation = true;
    }

    //Affichage du "New game" + Spot qui s'éteint et musique de modèle
    public void PlayNewGame()
    {
        soundEffectAudioSource.clip = spotOff;
        soundEffectAudioSource.Play();
        // The selection music starts only after the spot-off sound has finished. If that clip is
        // missing, the music is assigned but never played.
        musiqueAudioSource.clip = charaSelectMusic;
        if(spotOff != null)
            musiqueAudioSource.PlayDelayed(spotOff.length);
        Invoke("ScrollObjects", 1.5f);
    }

    //Méthode appelée dans Invoke pour laisser le temps aux sons de s'exécuter
    private void ScrollObjects()
    {
        // The name is cancelled on every call, so a second PlayNewGame call made within 1.5
        // seconds drops the pending scroll and does not add one more.
        CancelInvoke("ScrollObjects");
        foreach (GameObject go in scrollingGameObjects)
        {
            go.GetComponent<ScrollVerticalMainMenu>().scrollOn = true;
        }
    }
}
