/*
 * A key dropped by the boss. Start finds the boss's EnemyStateMachine under 'boss_wrapper', takes
 * its local y as hauteur and enables the collider. Each frame with no pause and no fury, the key
 * moves by force while gravity 25 pulls force down, until hauteur is no longer positive. A player
 * standing in the trigger who presses their pickup key takes it. This plays a random clip, sets
 * Serrure_1_4's PlayerGotTheKey and flags that player as picking up.
 */
using UnityEngine;

public class BossPowerUp : MonoBehaviour {

    private EnemyStateMachine enemy;
    private CameraMoves cameraMoves;
    private float hauteur;
    [HideInInspector]
    public bool itemDrop;
    public AudioClip[] sound;
    private float force;
    public float forceInitiale = 5;
    private float gravite;
    private GlobalDataManager globalDataManager;
    private SoundManager soundManager;

    // Use this for initialization
    void Start()
    {
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        cameraMoves = Camera.main.GetComponent<CameraMoves>();
        enemy = GameObject.Find("boss_wrapper").GetComponentInChildren<EnemyStateMachine>();

        force = forceInitiale;
        gravite = 25;

        // E.g. hauteur 0.5 with force 5: the key rises 0.5 in 0.2 s, then falls, and stops about
        // 0.48 s in, 0.5 below where it started.
        hauteur = enemy.transform.localPosition.y;
        Debug.Log(hauteur);

        GetComponent<BoxCollider2D>().enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!EnemiesToPlayersLinker.GamePaused && !(PlayableChar.FuryLaunched != null))
        {
            if (hauteur > 0)
            {
                transform.Translate(new Vector3(0, force * Time.deltaTime, 0));
                hauteur += force * Time.deltaTime;
                force -= gravite * Time.deltaTime;
            }
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
			bool button_up = false;
		
			// The collider's object name picks the player; player2 counts only when the save data
			// has two players.
			if(other.name == "player1_wrapper")
			{
				button_up = globalDataManager.player1KeyPickUpWasPressed();
			}
			else if(other.name == "player2_wrapper")
			{
				if (globalDataManager.currentSaveData.Nb_players == 2)
				{
					button_up = globalDataManager.player2KeyPickUpWasPressed();
				}
			}
			
			if(button_up)
		{
            // Destroy takes effect at the end of the frame, so the sound, lock and pickup steps
            // below still run.
            Destroy(gameObject);
            if (sound != null && sound.Length > 0)
            {
                int randomSound = Random.Range(0, sound.Length);
                soundManager.PlayDelayedSoundEffect(sound[randomSound], 0f, 1f);
            }

            GameObject.Find("serrure_1_4").GetComponent<Serrure_1_4>().PlayerGotTheKey = true;

            // With one active player, the pickup always goes to player1, whatever the collider's
            // name.
            if (other.name == "player1_wrapper" || cameraMoves.nbJoueursActifs == 1)
            {
                cameraMoves.player1.IsPickingUpPowerUp = true;
            }
            else
            {
                cameraMoves.player2.IsPickingUpPowerUp = true;
            }

            Debug.Log("gotTheKey");
        }
    }
}
