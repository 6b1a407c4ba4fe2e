/*
 * Handles pickups and screen clamping for a player's wrapper. Each Update, tagTouching finds a
 * weapon, life or fury item touching the wrapper's collider and records its kind in
 * colliderChoosen. If the game is not paused and no fury is running, the wrapper is nudged back
 * when outside the horizontal view. A pickup press while idle or walking, on the ground and not
 * dashing, consumes the touched item. LateUpdate clears the kind after every frame.
 */
using UnityEngine;
using System;

public class PlayableWrapper : MonoBehaviour {
	private PlayableChar player;

	private GameObject weapon;

    SoundManager soundManager;

    public AudioClip pickUpPowerUpFX;

    /// <summary>
    /// Refreshed at the start of each Update; null when nothing is touched.
    /// </summary>
    [HideInInspector]
    public Collider2D currentCollider;

    /// <summary>
    /// Holds "weapon", "powerUpLife", "powerUpFury" or empty, and is set together with
    /// currentCollider by tagTouching.
    /// </summary>
    private string colliderChoosen;

    void Start () {

        this.soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        // Needs a child named "animator" carrying PlayableChar at this object's name path.
        this.player = GameObject.Find (gameObject.name + "/animator").GetComponent<PlayableChar> ();
        colliderChoosen = String.Empty;
	}

	void Update () {
        // The scan runs before the pause check, so currentCollider is current even while paused.
        this.currentCollider = this.tagTouching();
        if (EnemiesToPlayersLinker.GamePaused || PlayableChar.FuryLaunched)
        {
            return;
        }
        // Viewport x from 0 to 1 is on screen. At -0.05 the wrapper moves right by deltaTime each
        // frame, which is one unit per second; at 1.05 it moves left.
        float camPosition = (Camera.main.WorldToViewportPoint (transform.position)).x;
		if (player.enabled && camPosition < 0f) {
            transform.Translate (Time.deltaTime, 0f, 0f);
        } else if (player.enabled && camPosition > 1f) {
            transform.Translate (-Time.deltaTime, 0f, 0f);
		}

        if (this.currentCollider != null)
        {
            // Each condition must hold: enabled, not already picking up, on the ground (JumpPhase
            // 0), not dashing, pickup pressed this frame and controllable.
            if (player.enabled && !this.player.IsPickingUpWeapon && player.JumpPhase == 0 && player.DashState == 0 && player.globalDataManager.keyPickUpWasPressed(player.playerActionSet) && player.IsControllable)
            {
                if (player.IsIdle || player.IsWalking)
                {
                    switch (colliderChoosen)
                    {
                        case "weapon":
                            WeaponOnTheGround weaponOnTheGround = currentCollider.transform.parent.GetComponent<WeaponOnTheGround>();
                            // A weapon with no life stays on the ground, and the rest of Update is
                            // skipped.
                            if (weaponOnTheGround.WeaponLife <= 0)
                            {
                                return;
                            }
                            // When swapping, a fresh copy of the held weapon model is spawned at
                            // the wrapper position and mirrored when facing left.
                            if (player.WeaponCarried != 0)
                            {
                                GameObject weaponPrefab = GameObject.Find("weaponsModels").transform.GetChild(player.WeaponCarried - 1).gameObject;
                                GameObject tmp = (GameObject)UnityEngine.Object.Instantiate(weaponPrefab, new Vector3(player.WrapperPosition.x, player.WrapperPosition.y, player.WrapperPosition.z), new Quaternion(), GameObject.Find("weaponsGround").transform);
                                tmp.SetActive(true);
                                Debug.Log(tmp.transform.position);
                                if (!player.PositionRight)
                                    tmp.transform.localScale = new Vector3(-1 * tmp.transform.localScale.x, tmp.transform.localScale.y, tmp.transform.localScale.z);
                            }
                            player.IsPickingUpWeapon = true;
                            // Takes the ground weapon's type and remaining life, then destroys its
                            // root object, the parent of the touched collider.
                            player.WeaponCarried = weaponOnTheGround.WeaponType;
                            player.WeaponLife = weaponOnTheGround.WeaponLife;
                            GameObject.Destroy(currentCollider.transform.parent.gameObject);
                        	break;
                       case "powerUpFury":
                            soundManager.PlayDelayedSoundEffect(pickUpPowerUpFX, 0, 1);
                            player.IsPickingUpPowerUp = true;
                            // FuryPoints 180 plus a modifier of 50 gives 230, which is capped to
                            // 200.
                            player.FuryPoints = player.FuryPoints + currentCollider.GetComponent<PowerUpFury>().FuryModifier;
                            if (player.FuryPoints > 200)
                                player.FuryPoints = 200;
                            GameObject.Destroy(currentCollider.gameObject);
                            break;
                        case "powerUpLife":
                            soundManager.PlayDelayedSoundEffect(pickUpPowerUpFX, 0, 1);
                            player.IsPickingUpPowerUp = true;
                            player.Life = player.Life + currentCollider.GetComponent<PowerUpLife>().LifeModifier;
                            if (player.Life > 200)
                                player.Life = 200;
                            GameObject.Destroy(currentCollider.gameObject);
                            break;
                    }
                }
            }
        }
	}

    /// <summary>
    /// Runs after Update every frame, so the kind is empty between frames until tagTouching sets it
    /// again.
    /// </summary>
    public void LateUpdate()
    {
        colliderChoosen = String.Empty;
    }

    /// <summary>
    /// Checks weapons, then life, then fury, and returns the first touching collider, or null. A
    /// weapon's collider is its first child, while a power-up's collider is on the tagged object
    /// itself.
    /// </summary>
    public Collider2D tagTouching()
    {
        Collider2D gameObjectTouching = GetComponent<Collider2D>();
        // Reset first, so a null result always leaves the kind empty.
        colliderChoosen = String.Empty;

        GameObject[] weaponsOnTheGround = GameObject.FindGameObjectsWithTag("weapon"); 
        foreach (GameObject weaponOnTheGround in weaponsOnTheGround)
        {
            Collider2D targetedCollider = weaponOnTheGround.transform.GetChild(0).GetComponent<Collider2D>();
            if (gameObjectTouching.IsTouching(targetedCollider))
            {
                colliderChoosen = "weapon";
                return targetedCollider;
            }
        }
        GameObject[] powerUpsLifeOnTheGround = GameObject.FindGameObjectsWithTag("powerUpLife");
        foreach (GameObject powerUpLifeOnTheGround in powerUpsLifeOnTheGround)
        {
            Collider2D targetedCollider = powerUpLifeOnTheGround.GetComponent<Collider2D>();
            if (gameObjectTouching.IsTouching(targetedCollider.GetComponent<Collider2D>()))
            {
                colliderChoosen = "powerUpLife";
                return targetedCollider;
            }
        }
        GameObject[] powerUpsFuryOnTheGround = GameObject.FindGameObjectsWithTag("powerUpFury");
        foreach (GameObject powerUpFuryOnTheGround in powerUpsFuryOnTheGround)
        {
            Collider2D targetedCollider = powerUpFuryOnTheGround.GetComponent<Collider2D>();
            if (gameObjectTouching.IsTouching(targetedCollider.GetComponent<Collider2D>()))
            {
                colliderChoosen = "powerUpFury";
                return targetedCollider;
            }
        }
        return null;
    }
}
