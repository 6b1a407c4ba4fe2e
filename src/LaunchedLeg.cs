using UnityEngine;

/// <summary>
/// Projectile that plays an "explosion" animation when struck instead of being destroyed at once,
/// and stops moving while it plays.
/// </summary>
public class LaunchedLeg : LaunchedProjectile
{
    
    private Animator animator;
    private BoxCollider2D groundTrigger;

    public override void Start()
    {
        base.Start();
        animator = GetComponent<Animator>();
        //J'applique le scale à la position puisque l'enfant ne respecte pas son scale parent.
        //De plus le pivot de l'enfant n'est pas au bon endroit par défaut.
        transform.position = new Vector3(0.5f * transform.localScale.x + transform.position.x, 0.70f * transform.localScale.y + transform.position.y, transform.position.z);
        groundTrigger = transform.GetChild(0).GetComponent<BoxCollider2D>();
        //Je dois définir l'offset avant de modifier la taille du trigger pour le faire grandir dans la bonne direction
        groundTrigger.offset = new Vector2(0f, -0.66f);
        groundTrigger.size = new Vector2(1f, 0.1f);

    }

    override public void OnTriggerEnter2D(Collider2D other)
    {
        if (!indestructible)
        {
            // Only hits from player 2 are checked when the save data says two players are in the
            // game.
            if (other == player1.KickTrigger || other == player1.PunchTrigger || other == player1.WeaponTrigger)
            {
                animator.SetBool("explosion", true);
                speed = 0;
            }
            else if(globalDataManager.currentSaveData.Nb_players == 2)
            {
                if(other == player2.KickTrigger || other == player2.PunchTrigger || other == player2.WeaponTrigger)
                {
                    animator.SetBool("explosion", true);
                    speed = 0;
                }
            }
        }
    }

    public override void  Update()
    {
        // Once exploding, the base movement and off-screen check are skipped, so the leg stays in
        // place.
        if (animator.GetBool("explosion"))
        {
            return;
        }
        base.Update();
    }
}
