/*
 * Runs the game over screen: plays its music, starts loading "modeRelax" in the background with
 * activation held back, and after 2.5 seconds accepts an action key to leave. Player 1's keys
 * always count; player 2's count only when the current save has two players. Leaving goes through
 * LoadHome, which may delete the current save's PlayerPrefs entry and clear it before quitting the
 * application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour {

    public AudioClip music;
    
    private SoundManager soundManager;
    private GlobalDataManager globalDataManager;

    private bool allowedBackToMainMenu = false;
    private AsyncOperation operationLoadlevel;

    void Start () {
        this.soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        this.soundManager.musiqueAudioSource.clip = music;
        this.soundManager.musiqueAudioSource.Play();

        this.operationLoadlevel = SceneManager.LoadSceneAsync("modeRelax");
        // With activation off, the loaded scene does not replace this one when loading finishes;
        // the operation waits for allowSceneActivation to become true.
        this.operationLoadlevel.allowSceneActivation = false;

        this.allowedBackToMainMenu = false;
        // Keys are ignored until AllowBackToMainMenu runs 2.5 seconds later and sets the flag.
        Invoke("AllowBackToMainMenu", 2.5f);

        this.globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        this.globalDataManager.LoadUserData();
    }

    void Update () {
        // A null reference anywhere in this frame, such as a cleared currentSaveData, is caught
        // and logged instead of ending Update.
        try
        {
            if (this.allowedBackToMainMenu)
            {
                if (this.globalDataManager.player1KeyEnterWasPressed() ||
                this.globalDataManager.player1KeyPunchWasPressed() ||
                this.globalDataManager.player1KeyKickWasPressed() ||
                this.globalDataManager.player1KeyJumpWasPressed() ||
                this.globalDataManager.player1KeyPickUpWasPressed() ||
                this.globalDataManager.player1KeyEnterWasPressed())
                {
                    this.globalDataManager.lockKeyPress(0.25f);
                    this.LoadHome();
                }
            }   

            // Nb_players decides whether player 2 can also leave the screen; with one player only
            // the block above applies.
            if (this.allowedBackToMainMenu && this.globalDataManager.currentSaveData.Nb_players == 2)
            {
                if (this.globalDataManager.player2KeyEnterWasPressed() ||
                    this.globalDataManager.player2KeyPunchWasPressed() ||
                    this.globalDataManager.player2KeyKickWasPressed() ||
                    this.globalDataManager.player2KeyJumpWasPressed() ||
                    this.globalDataManager.player2KeyPickUpWasPressed() ||
                    this.globalDataManager.player2KeyEnterWasPressed())
                {
                    this.globalDataManager.lockKeyPress(0.25f);
                    this.LoadHome();
                }
            }   

        }

        catch (System.NullReferenceException e)
        {
            Debug.Log(e.Message);
        }     
    }

    private void LoadHome()
    {
        // Only when shouldSaveData is set: the entry keyed by the save's Name is removed,
        // PlayerPrefs is written to disk, and the in-memory save is cleared.
        if (this.globalDataManager.shouldSaveData)
        {
            PlayerPrefs.DeleteKey(this.globalDataManager.currentSaveData.Name);
            PlayerPrefs.Save();

            this.globalDataManager.shouldSaveData = false;
            this.globalDataManager.currentSaveData = null;
        }

        // Application.Quit ends the built player; in the editor it has no effect.
        Application.Quit();
    }

    private void AllowBackToMainMenu()
    {
        this.allowedBackToMainMenu = true;
        // Removes any call to this method that is still queued by Invoke.
        CancelInvoke("AllowBackToMainMenu");
    }
}
