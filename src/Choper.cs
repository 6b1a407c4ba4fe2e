/*
 * Runs a flying boss whose health depends on the number of active players and drops by four for
 * each player hit, shown on a UI bar scaled to the fraction left. It freezes while the game is
 * paused or a fury is running. At zero health it stops the music, rises off the top of the screen,
 * plays one explosion, kills child and tagged enemies, and schedules its own removal. Hits flash
 * the sprite red, and a delayed call restores it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Choper : MonoBehaviour {
    public AudioClip explosionSound;

    private SoundManager soundManager;
    int life;
    Image BossLifeBar;
    CameraMoves cameraMoves;
    Animator animator;
    int lifeMax;

    SpriteRenderer spriteRenderer;
    bool dying;

    // Use this for initialization
    void Start () {
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        cameraMoves = Camera.main.GetComponent<CameraMoves>();
        animator = GetComponent<Animator>();
        BossLifeBar = GameObject.Find("BossLifeBar").GetComponent<Image>();
        spriteRenderer = GetComponent<SpriteRenderer>();

        // One player gives 100 health, so 25 hits kill it; two or more give 150, which takes 38
        // hits because 150/4 is 37.5.
        if (cameraMoves.nbJoueursActifs == 1) {
            lifeMax = 100;
        } else {
            lifeMax = 150;
        }

        life = lifeMax;
    }
	
	// Update is called once per frame
	void Update () {

        // Returning here also skips the life bar update at the end, so the bar stays frozen during
        // pauses.
        if(EnemiesToPlayersLinker.GamePaused || PlayableChar.FuryLaunched) {
            animator.enabled = false;            
            return;
        }else {
            animator.enabled = true;
        }


        if(life <= 0 && !EnemiesToPlayersLinker.GamePaused && !PlayableChar.FuryLaunched) {
            life = 0;
            soundManager.musiqueAudioSource.Stop();
            animator.enabled = false;
            // With the animator off, the dead boss drifts upward at one unit per second until it
            // clears the screen.
            transform.Translate(0, 1 * Time.deltaTime,0);

            if(IsOutOfScreen()) {
                transform.GetChild(0).gameObject.SetActive(true);

                Invoke("destroyThis", 5);
                // This block runs on every frame after the boss leaves the screen, so the dying
                // flag makes the stage audio stop and the explosion sound play only once.
                if(!dying) {
                    dying = true;

                    Camera.main.GetComponent<CameraStage_3_2>().audioSource.Stop();
                    soundManager.PlayDelayedSoundEffect(explosionSound, 0, 1);
                }
               
            }

           EnemyStateMachine[] ESMs= GetComponentsInChildren<EnemyStateMachine>();
            foreach (var item in ESMs)
            {
                Destroy(item.Wrapper.gameObject);
            }
            foreach (var item in GameObject.FindGameObjectsWithTag("enemy"))
            {
                item.GetComponent<EnemyStateMachine>().Life = 0;
            }
        }
        // Horizontal scale is the remaining fraction: 60 of 100 gives 0.6. The clamp to zero above
        // keeps it from going negative after death.
        BossLifeBar.rectTransform.localScale = new Vector3((float)life / (float)lifeMax, 1, 1);
    }

    void OnTriggerEnter2D(Collider2D other) {

        if(other.tag == "playerHit") {
            life = life - 4;

            Clignote();
        }
    }

    /// <summary>
    /// The boss counts as gone once its position is 1.5 units above the camera's top edge; with
    /// camera y at 0 and orthographic size 5, that means y of at least 6.5.
    /// </summary>
    public bool IsOutOfScreen() {
        bool isOut = false;

        // The Y position is compared with the top edge of the camera view.
        if (transform.position.y - 1.5f >= cameraMoves.transform.position.y + Camera.main.orthographicSize) {

           
            isOut = true;
        }


        return isOut;
    }

    void destroyThis() {

        // Child enemies are removed from the linker before the whole object, children included, is
        // destroyed.
        EnemyStateMachine[] ESMs = GetComponentsInChildren<EnemyStateMachine>();
        foreach (var item in ESMs) {
            cameraMoves.linker.RemoveEnemy(item);
        }
        Destroy(gameObject);
    }

    void Clignote()
    {
        spriteRenderer.color = new Color(1, 0, 0, 0.85f);

        Invoke("TurnWhite", 0.1f);
        SoundFXManager manager = GameObject.Find("GuardianSoundFXManager").GetComponent<SoundFXManager>();
        soundManager.PlayDelayedSoundEffect(manager.audioNormalHurts[Random.Range(0, manager.audioNormalHurts.Length)], 0, 1);
    }
    void TurnWhite()
    {
        spriteRenderer.color = Color.white;
        // Cancelling also drops any TurnWhite calls queued by rapid repeat hits, so the first
        // restore ends all pending ones.
        CancelInvoke("TurnWhite");
    }
}
