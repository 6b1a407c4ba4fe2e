using UnityEngine;

/// <summary>
/// A tree of stage 5-1 that the players fell. Each hit of a player's punch, kick or weapon
/// trigger from the same ground lane (the player's ground trigger touching the tree's, on its
/// first child), as PowerUp tells hits, takes one from Life; at 0 the tree falls (animator bool
/// "fall"). Later hits go on counting below 0: CameraStage_5_1 drops power-ups at -3 and -6.
/// </summary>
public class AnimatedTree : MonoBehaviour
{
    public int Life = 3;

    BoxCollider2D groundTrigger;
    Animator animator;

    void Start()
    {
        groundTrigger = transform.GetChild(0).GetComponent<BoxCollider2D>();
        animator = GetComponent<Animator>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (IsHitBy("player1_wrapper/animator", other) || IsHitBy("player2_wrapper/animator", other))
        {
            Life--;
            if (Life == 0 && animator != null)
            {
                animator.SetBool("fall", true);
            }
        }
    }

    bool IsHitBy(string playerPath, Collider2D other)
    {
        // GameObject.Find skips inactive objects, so an absent player 2 never hits.
        GameObject playerGO = GameObject.Find(playerPath);
        if (playerGO == null)
        {
            return false;
        }
        PlayableChar player = playerGO.GetComponent<PlayableChar>();
        if (other != player.KickTrigger && other != player.PunchTrigger && other != player.WeaponTrigger)
        {
            return false;
        }
        return player.GroundTrigger.IsTouching(groundTrigger);
    }
}
