/*
 * Breakable container that drops an item. A player's kick, punch or weapon trigger counts only
 * while that player's GroundTrigger touches the container's ground collider. A counted hit records
 * hauteur and sets the Animator's 'open' bool. When itemDrop is set true from outside, Update
 * spawns item at SetNewItemPosition and moves it with force 5 against gravity 25. Once it is
 * hauteur below its spawn point, it enables the item's collider. BidonPowerUp and CaissePowerUp
 * override hit handling and spawn position.
 */
using UnityEngine;

using PixelCrushers.DialogueSystem.Examples;

public class PowerUp : MonoBehaviour {

    public GameObject item;
    [HideInInspector]
    public bool itemDrop;
    public AudioClip audioFXTrigger;

    protected PlayableChar player1;
    protected PlayableChar player2;
    protected BoxCollider2D thisTrigger;
    protected BoxCollider2D groundTrigger;
    protected Animator animator;
    /// <summary>
    /// Collider height at hit time, then the item's remaining fall distance; the fall ends once it
    /// is no longer positive.
    /// </summary>
    protected float hauteur;
    protected Vector3 newItemPosition;

    private GameObject newItem;
    private bool itemFall;
    private float force;
    public float forceInitiale = 5;
    private float gravite;

    protected GlobalDataManager globalDataManager;
    [HideInInspector]
    public SoundManager soundManager;

    // Use this for initialization
    void Start () {
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        force = forceInitiale;
        gravite = 25;

        itemDrop = false;
        itemFall = false;

        thisTrigger = GetComponent<BoxCollider2D>();
        // The ground collider must be on the first child.
        groundTrigger = transform.GetChild(0).GetComponent<BoxCollider2D>();
        animator = GetComponent<Animator>();

        player1 = GameObject.Find("player1_wrapper/animator").GetComponent<PlayableChar>();
        // player2 is looked up only when two players are active at Start; otherwise it stays null.
        if (Camera.main.GetComponent<CameraMoves>().nbJoueursActifs == 2)
        {
            player2 = GameObject.Find("player2_wrapper/animator").GetComponent<PlayableChar>();
        }
    }
    
    public virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (other == player1.KickTrigger || other == player1.PunchTrigger || other == player1.WeaponTrigger)
        {
            if (player1.GroundTrigger.IsTouching(groundTrigger))
            {
                // E.g. a collider height of 0.5 gives hauteur 0.5, the distance the item falls.
                hauteur = thisTrigger.size.y;
                Hit();
                return;
            }
        }
        if (Camera.main.GetComponent<CameraMoves>().nbJoueursActifs == 2)
        {
            if (other == player2.KickTrigger || other == player2.PunchTrigger || other == player2.WeaponTrigger)
            {
                if (player2.GroundTrigger.IsTouching(groundTrigger))
                {
                    hauteur = thisTrigger.size.y;
                    Hit();
                }
            }
        }

    }
    

    // Update is called once per frame
    void Update () {

        // When player1 is out, player2 takes player1's slot, so hit checks and spawn position use
        // a live player.
        if (player1.GameOver && player2 != null)
        {
            player1 = player2;
            player2 = null;
        }

        // An item spawns only when none exists, and itemDrop is cleared at once, so one request
        // gives one item.
        if (newItem == null && itemDrop)
        {
            SetNewItemPosition();

            newItem = (GameObject)Instantiate(item, newItemPosition, new Quaternion());
            newItem.GetComponent<SpriteRenderer>().enabled = true;
            itemFall = true;
            itemDrop = false;
        }
        
        if (itemFall)
        {
            // E.g. hauteur 0.5: the item rises 0.5 over 0.2 s while force reaches 0, then falls,
            // ending about 0.48 s in, 0.5 below its spawn point.
            if (hauteur > 0)
            {
                float newY = newItem.transform.position.y + force * Time.deltaTime;
                newItem.transform.position = new Vector3(newItem.transform.position.x, newY, newItem.transform.position.z);

                hauteur += force * Time.deltaTime;
                force -= gravite * Time.deltaTime;
            }
            else
            {
                newItem.GetComponent<BoxCollider2D>().enabled = true;
                // Once landed, z becomes y minus 0.08, so depth follows height on screen.
                newItem.transform.position = new Vector3(newItem.transform.position.x, newItem.transform.position.y, newItem.transform.position.y - 0.08f);
                itemFall = false;
            }
        }
	}

    void LateUpdate()
    {
        // Keeps z equal to y every frame, so the container's depth follows its vertical position.
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);
    }

    virtual protected void SetNewItemPosition()
    {
        // E.g. y 1, hauteur 0.5: spawn at y 1.33 and land at 0.83; z is player1's wrapper z plus
        // 0.4.
        newItemPosition = new Vector3(transform.position.x, transform.position.y + hauteur-0.17f, player1.WrapperPosition.z + 0.4f);
    }

    void Hit(PlayableChar player = null)
    {
        // The sound plays only on the first hit; later hits find 'open' already true.
        if (animator.GetBool("open") == false)
        {
            soundManager.PlayDelayedSoundEffect(audioFXTrigger, 0f, 1f);
        }
        animator.SetBool("open", true);
    }
}
