/*
 * Makes the object bob back and forth on X and Y independently around its starting position, and
 * freezes it while the game is paused. Each axis moves a fixed step per frame, not scaled by time.
 * It rises until it passes start + delta, then falls until it drops below start, and repeats.
 */
using UnityEngine;

public class MovingGroundOnWater : MonoBehaviour
{
    Vector2 defaultPosition;
    bool increaseX;
    bool increaseY;
    public float deltaX = 0.5f;
    public float deltaY = 0.5f;
    public float speedX = 0.05f;
    public float speedY = 0.05f;

	// Use this for initialization
	void Start ()
    {
        defaultPosition = transform.position;
        increaseX = true;
        increaseY = true;
	}

    // Update is called once per frame
    void Update ()
    {
        if(EnemiesToPlayersLinker.GamePaused)
        {
            return;
        }

        if (increaseX)
        {
            // The direction flips after the bound is crossed, but the step in the old direction
            // still applies that frame; with the defaults, x can peak near start + 0.6.
            if(transform.position.x > defaultPosition.x + deltaX)
            {
                increaseX = false;
            }
            transform.Translate(speedX, 0, 0);
        }
        else
        {
            if (transform.position.x < defaultPosition.x)
            {
                increaseX = true;
            }
            transform.Translate(-speedX, 0, 0);
        }

        if (increaseY)
        {
            if (transform.position.y > defaultPosition.y + deltaY)
            {
                increaseY = false;
            }
            transform.Translate(0, speedY, 0);
        }
        else
        {
            if (transform.position.y < defaultPosition.y)
            {
                increaseY = true;
            }
            transform.Translate(0, -speedY, 0);
        }
    }
}
