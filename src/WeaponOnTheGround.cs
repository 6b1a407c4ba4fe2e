/*
 * A weapon lying on the ground that can arc through the air when dropped via Tombe or thrown via
 * Thrown, then settle, and that blinks out once WeaponLife runs out. Update runs a two-step phase
 * machine: phase 0 sets the upward force, phase 1 moves child 0 under gravity until its local y
 * reaches 0, then resets everything and re-enables the collider on child 2. The main collider is
 * off in flight, and while it is on, each frame checks for overlap with acid and destroys the
 * weapon there.
 */
using UnityEngine;

public class WeaponOnTheGround : MonoBehaviour
{
    public int WeaponType;
    [HideInInspector]
    public int Attack;
    public int WeaponLife = 10;
    [HideInInspector]
    public bool isFalling;
    [HideInInspector]
    public bool isThrown;
    private bool isDying;
    [HideInInspector]
    public float hauteur;
    /// <summary>
    /// Upward speed in units per second at the start of a fall; a throw uses 40% of it, 2.8.
    /// </summary>
    private float forceInitiale = 7;
    private float force;
    /// <summary>
    /// Taken from force each second, so with force 7 the peak comes after 0.28 s, about 0.98 units
    /// up.
    /// </summary>
    private float gravite = 25;
    [HideInInspector]
    public float tombeX;
    /// <summary>
    /// 0 means the next Update sets up the flight, 1 means in flight; landing sets it back to 0.
    /// </summary>
    private int phase;
    private BoxCollider2D _collider;
    private SpriteRenderer spriteRenderer;
    /// <summary>
    /// At 0.1 s per toggle, 1.5 s gives about 15 toggles before the object is destroyed.
    /// </summary>
    private float blinkDuration = 1.5f;
    private float blinkTimer;
    private Transform weaponTransform;

    // Start is called before the first frame update
    void Start()
    {
        _collider = GetComponent<BoxCollider2D>();
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        spriteRenderer.enabled = true;
        blinkTimer = 0f;
        // Child 0 is the part that moves and spins; the root only shifts on landing or during a
        // throw.
        weaponTransform = transform.GetChild(0);
    }

    // Update is called once per frame
    void Update()
    {
        if (isFalling)
        {
            // With the collider off, the acid check at the end of Update is skipped for the whole
            // flight.
            if (_collider.enabled)
                _collider.enabled = false;
            switch (phase)
            {
                case 0:
                    // initialisation
                    force = forceInitiale;
                    phase = 1;
                    break;

                case 1:
                    // Flight ends on the first frame child 0 is at or below local y 0; a fall
                    // started at height 0 ends at once.
                    if (weaponTransform.localPosition.y > 0)
                    {
                        Vector3 pos = weaponTransform.localPosition;
                        pos.y += force * Time.deltaTime;
                        pos.x += tombeX * Time.deltaTime;
                        weaponTransform.localPosition = pos;
                        hauteur += force * Time.deltaTime;
                        force -= gravite * Time.deltaTime;
                        // Spins 10 degrees each frame, not each second, so the spin speed follows
                        // the frame rate.
                        weaponTransform.Rotate(new Vector3(0, 0, 10));
                    }
                    else
                    {
                        // Moves the root by the child's sideways drift, scaled by the root's x
                        // scale, before zeroing the child so the weapon stays where it landed.
                        transform.Translate(transform.GetChild(0).localPosition.x * transform.localScale.x, 0, 0);
                        isFalling = false;
                        transform.GetChild(0).localPosition = Vector3.zero;
                        tombeX = 0;
                        hauteur = 0;
                        phase = 0;
                        weaponTransform.rotation = Quaternion.Euler(Vector3.zero);
                        weaponTransform.gameObject.tag = "Untagged";
                        // Landing enables the collider on child 2, so the object needs at least
                        // three children.
                        transform.GetChild(2).GetComponent<Collider2D>().enabled = true;
                    }
                    break;
            }
        }
        else if (isThrown)
        {
            if (_collider.enabled)
                _collider.enabled = false;
            switch (phase)
            {
                case 0:
                    // initialisation
                    force = forceInitiale * 0.4f;
                    phase = 1;
                    weaponTransform.gameObject.tag = "playerWeaponThrown";
                    break;

                case 1:
                    if (weaponTransform.localPosition.y > 0)
                    {
                        Vector3 pos = weaponTransform.localPosition;
                        pos.y += force * Time.deltaTime;
                        weaponTransform.localPosition = pos;
                        // Unlike a fall, a throw moves the root sideways and leaves child 0's x at
                        // 0, so the Translate on landing moves it by zero.
                        transform.localPosition = new Vector3(transform.localPosition.x + tombeX * Time.deltaTime, transform.localPosition.y, transform.localPosition.z);
                        hauteur += force * Time.deltaTime;
                        force -= gravite * Time.deltaTime;
                        weaponTransform.Rotate(new Vector3(0, 0, 10));
                    }

                    else
                    {
                        transform.Translate(transform.GetChild(0).localPosition.x * transform.localScale.x, 0, 0);
                        transform.GetChild(0).localPosition = Vector3.zero;

                        isThrown = false;
                        tombeX = 0;
                        hauteur = 0;
                        phase = 0;
                        weaponTransform.rotation = Quaternion.Euler(Vector3.zero);
                        weaponTransform.gameObject.tag = "Untagged";
                        transform.GetChild(2).GetComponent<Collider2D>().enabled = true;
                    }
                    break;
            }
        }

        else if (WeaponLife <= 0 && isDying == false)
        {
            if (_collider.enabled)
                _collider.enabled = false;
            // Setting isDying first means WeaponDie and its repeating Blink start only once.
            isDying = true;
            WeaponDie();
        }
        else if (!_collider.enabled)
            _collider.enabled = true;

        // collision with acid
        if (_collider.enabled)
        {
            checkAcidCollision();
        }
    }

    /// <summary>
    /// Checks acid1, acid3, acid4 and acid5 in turn, with acid2 skipped by the i == 2 step, and
    /// destroys the weapon if it overlaps an acid area without overlapping the hatch with the same
    /// number.
    /// </summary>
    void checkAcidCollision()
    {

        GameObject acid = GameObject.Find("acid1");
        if (acid != null)
        {
            int i = 1;

            while (i <= 5)
            {
                Collider2D acidCollider = acid.GetComponent<Collider2D>();
                Bounds acidColliderBounds = acidCollider.bounds;
                // Setting z to 0 on both bounds makes the overlap test use x and y only.
                acidColliderBounds.center = new Vector3(acidColliderBounds.center.x, acidColliderBounds.center.y, 0f);

                Bounds trapBounds = _collider.bounds;
                trapBounds.center = new Vector3(trapBounds.center.x, trapBounds.center.y, 0f);

                if (trapBounds.Intersects(acidColliderBounds))
                {
                    // Overlapping the matching hatch means the weapon rests on it, so it is kept.
                    Bounds hatchBounds = GameObject.Find("hatch" + i + "_8_3").GetComponent<Collider2D>().bounds;
                    hatchBounds.center = new Vector3(hatchBounds.center.x, hatchBounds.center.y, 0f);

                    if (!trapBounds.Intersects(hatchBounds))
                    {
                        Destroy(this.gameObject);

                        // The return stops the scan once the weapon has been destroyed.
                        Destroy(this);
                        return;
                    }
                }

                i += 1;
                if (i == 2)
                    i += 1;
                acid = GameObject.Find("acid" + i);
            }
        }

    }




    // Called by the other script to initiate a blinking effect
    public void WeaponDie()
    {
        // First Blink runs at once, then every 0.1 s until Blink cancels it.
        InvokeRepeating("Blink", 0, 0.1f);
    }

    // Called repeatedly to toggle object's sprite renderer (blink effect)
    void Blink()
    {
        spriteRenderer.enabled = !spriteRenderer.enabled; // Toggle the visibility

        // Increase the blink timer
        blinkTimer += 0.1f;

        // Check if the total blink duration has been reached
        if (blinkTimer >= blinkDuration)
        {
            // Stop the repeating blink
            CancelInvoke("Blink");

            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Raises child 0 to _tombeY and sets the sideways speed; the fall starts on the next Update,
    /// and isFalling is checked before isThrown.
    /// </summary>
    public void Tombe(float _tombeY, float _tombeX = 0)
    {
        hauteur = _tombeY;
        transform.GetChild(0).localPosition = new Vector3(0, _tombeY, 0);
        Debug.Log("_tombeX " + _tombeX);
        tombeX = _tombeX;
        isFalling = true;
    }


    /// <summary>
    /// Same setup as Tombe, but the flight uses the thrown branch with a weaker upward force.
    /// </summary>
    public void Thrown(float _tombeY, float _tombeX = 0)
    {
        hauteur = _tombeY;
        transform.GetChild(0).localPosition = new Vector3(0, _tombeY, 0);
        tombeX = _tombeX;
        isThrown = true;
    }
}
