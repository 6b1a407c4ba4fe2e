/*
 * Moves a spawned projectile sideways each frame and destroys it once it is past the camera's x
 * range or touched by a player's kick, punch or weapon trigger. The Projectile spawner calls
 * SetPositionRight and SetAssociatedProjectileScript right after instantiating it, and OnDestroy
 * clears the spawner's reference so it can fire again. Awake caches the renderer and camera
 * bounds, and Start finds the players; Update needs both.
 */
using UnityEngine;

public class LaunchedProjectile : MonoBehaviour
{
    public float speed = 10;
    public int attack = 6;
    public bool indestructible = false;
    /// <summary>
    /// Direction multiplier: +1 or -1 once SetPositionRight has run, and 0 before that, so Update
    /// would not move the object.
    /// </summary>
    private int sign;
    private SpriteRenderer spriteRenderer;
    private CameraMoves cameraMoves;
    protected Projectile associatedProjectileScript;
    protected PlayableChar player1, player2;
    protected GlobalDataManager globalDataManager;



    virtual public void Start()
    {
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        player1 = GameObject.Find("player1_wrapper/animator").GetComponent<PlayableChar>();
        if (globalDataManager.currentSaveData.Nb_players == 2)
        {
            player2 = GameObject.Find("player2_wrapper/animator").GetComponent<PlayableChar>();
        }
    }

    virtual public void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        cameraMoves = Camera.main.GetComponent<CameraMoves>();
    }

    // Update is called once per frame
    virtual public void Update()
    {
        // Once player1 is game over, player2 takes its slot so the hit checks keep using a live
        // player; this happens only once because player2 then becomes null.
        if (player1.GameOver && player2 != null)
        {
            player1 = player2;
            player2 = null;
        }
        if (!EnemiesToPlayersLinker.GamePaused && !PlayableChar.FuryLaunched)
        {
            // Example: speed 10 with a 0.02 s frame moves 0.2 units per frame, to the right for
            // sign 1.
            transform.Translate(sign * speed * Time.deltaTime, 0, 0);
            if (IsOutOfScreen())
            {
                Destroy(gameObject);
            }
        }
    }

    public void SetPositionRight(bool positionRight, float localPosX)
    {
        sign = positionRight ? 1 : -1;
        if (positionRight)
        {
            // Mirrors the spawn offset about the parent: spawned at parent x + localPosX, the
            // object moves to parent x - localPosX, and its x scale is then negated so it faces
            // the other way.
            transform.Translate(-localPosX * 2, 0, 0);
            Vector3 scale = transform.localScale;
            scale.x *= -1;
            transform.localScale = scale;
        }
    }

    public void SetAssociatedProjectileScript(Projectile projectileScript)
    {
        associatedProjectileScript = projectileScript;
    }

    public bool IsOutOfScreen()
    {
        bool outOfScreen = false;
        // Counts as out only with a margin of 1.5 sprite widths past the edge; e.g. width 1 and
        // CameraXMin 0 means out once x <= -1.5.
        if (transform.position.x + spriteRenderer.bounds.size.x * 1.5f <= cameraMoves.CameraXMin)
        {
            outOfScreen = true;
        }
        else if (transform.position.x - spriteRenderer.bounds.size.x * 1.5f >= cameraMoves.CameraXMax)
        {
            outOfScreen = true;
        }
        return outOfScreen;
    }

    virtual public void OnTriggerEnter2D(Collider2D other)
    {
        if (!indestructible)
        {
            if (other == player1.KickTrigger || other == player1.PunchTrigger || other == player1.WeaponTrigger)
            {
                Destroy(gameObject);
            }
            else if (globalDataManager.currentSaveData.Nb_players == 2)
            {
                if (other == player2.KickTrigger || other == player2.PunchTrigger || other == player2.WeaponTrigger)
                {
                    Destroy(gameObject);
                }
            }
        }
    }

    virtual public void OnDestroy()
    {
        if (associatedProjectileScript != null)
        {
            associatedProjectileScript.launchedProjectileGO = null;
        }
    }
}
