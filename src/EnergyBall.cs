/*
 * Tunes an energy-ball projectile to the final boss's palier, read once at Start. Every frame it
 * sets the LaunchedProjectile's attack and speed, scales the ball from its original size, and
 * reapplies the ground trigger box. A palier outside 1 to 3 leaves attack, speed and scale
 * untouched.
 */
using UnityEngine;

public class EnergyBall : MonoBehaviour
{
    private BoxCollider2D groundTrigger;
    private FinalBossStateMachine finalBoss;
    private LaunchedProjectile projectile;
    private int palier;
    private Vector3 defaultScale;
    // Start is called before the first frame update
    void Start()
    {
        groundTrigger = transform.GetChild(0).GetComponent<BoxCollider2D>();
        // Read once, so a palier change after launch does not affect this ball.
        palier = GameObject.Find("finalBoss_wrapper").GetComponentInChildren<FinalBossStateMachine>().Palier;
        projectile = GetComponent<LaunchedProjectile>();
        defaultScale = transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        switch (palier)
        {
            case 1:
                projectile.attack = 15;
                projectile.speed = 3;
                // Palier 1 gives attack 15, speed 3 and 80% of the original scale; each step up
                // adds 5 attack, 1 speed and 20% scale.
                transform.localScale = defaultScale * 0.8f;
                break;
            case 2:
                projectile.attack = 20;
                projectile.speed = 4;
                transform.localScale = defaultScale * 1f;
                break;
            case 3:
                projectile.attack = 25;
                projectile.speed = 5;
                transform.localScale = defaultScale * 1.2f;
                break;
        }

        // Rewritten every frame, overriding any other change to this trigger.
        groundTrigger.offset = new Vector2(0.29f, -1.60f);
        groundTrigger.size = new Vector2(2.5f, 0.4f);

    }
}
