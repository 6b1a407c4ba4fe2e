/*
 * Credits screen. On start, it swaps the shared SoundManager music source to the assigned clip and
 * plays it. Any Enter, Punch, Kick, Jump or PickUp press from player 1 locks input for 0.25 s and
 * loads the home scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Credits : MonoBehaviour
{

    // Attributes set in Inspector
	public AudioClip musique;

    // Other
	private GlobalDataManager globalDataManager;
    private SoundManager soundManager;

    // Use this for initialization
    void Start()
    {
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        soundManager.musiqueAudioSource.clip = musique;
        soundManager.musiqueAudioSource.Play();
    }

    // Update is called once per frame
    void Update()
    {
        if(globalDataManager.player1KeyEnterWasPressed() || globalDataManager.player1KeyPunchWasPressed() || globalDataManager.player1KeyKickWasPressed() || globalDataManager.player1KeyJumpWasPressed() || globalDataManager.player1KeyPickUpWasPressed())
        {
            globalDataManager.lockKeyPress(0.25f);
            SceneManager.LoadScene("home");
        }
    }
}
