/*
 * Spawns one projectile at a time from the owning character, limited by a cooldown that counts
 * down.
 */
using UnityEngine;
public class Projectile : MonoBehaviour
{
    public GameObject projectile;
    public Vector3 projectileLocalPosition = new Vector3();
    public float groundTriggerModifierY = 0f;
    public float projectileCDTime = 2.5f;
    /// <summary>
    /// Set from outside, for example by an enemy's AI, to ask for a launch. A launch happens only
    /// when no earlier projectile is still alive and the cooldown is at 0.
    /// </summary>
    public bool LaunchProjectile;

    [HideInInspector] public GameObject launchedProjectileGO;
    [HideInInspector] public float projectileCD = 0;

    private void Start()
    {
        
    }

    private void Update()
    {
        // Déclenchement projectile
        if (LaunchProjectile && launchedProjectileGO == null && projectileCD == 0)
        {
            // The spawn point is the parent's position plus the local offset. SetPositionRight
            // then mirrors it when the character faces right.
            launchedProjectileGO = Instantiate(projectile, projectileLocalPosition + transform.parent.position, new Quaternion());
            LaunchedProjectile launchedProjectile = launchedProjectileGO.GetComponent<LaunchedProjectile>();
            BoxCollider2D launchedProjectileGroundTrigger = launchedProjectile.transform.GetChild(0).GetComponent<BoxCollider2D>();
            launchedProjectileGO.name = "launchedProjectileGO";
            // The Character component is looked for on this object first and then on its parents,
            // which covers both ways of setting up the prefab.
            Character parentCharacter = GetComponent<Character>();
            if (parentCharacter == null)
            {
                parentCharacter = GetComponentInParent<Character>();
            }
            launchedProjectile.SetPositionRight(parentCharacter.PositionRight, projectileLocalPosition.x);
            // The link lets LaunchedProjectile.OnDestroy set launchedProjectileGO back to null,
            // which opens the launch condition again.
            launchedProjectile.SetAssociatedProjectileScript(this);
            BoxCollider2D projectileCollider = launchedProjectile.GetComponent<BoxCollider2D>();
            // Example: collider size.y 1, offset.y 0.5, spawn y 0.3 and modifier 0 give a trigger
            // offset y of 1.2.
            launchedProjectileGroundTrigger.offset = new Vector2(0, projectileCollider.size.y + projectileCollider.offset.y - projectileLocalPosition.y + groundTriggerModifierY);//Position for the trigger to be at the base of the projectile
            projectileCD = projectileCDTime;
        }
        if (projectileCD > 0)
        {
            projectileCD -= Time.deltaTime;
            if (projectileCD < 0)
            {
                // Clamped to exactly 0 because the launch test checks equality with 0; e.g. 0.01
                // minus a 0.016 s frame would otherwise stay negative.
                projectileCD = 0;
            }
        }
    }
}
