/*
 * Slides this object at a constant speed toward x and y targets and passes facing, walking and
 * walk-animation-speed settings on to each CinematicChar child. MoveXTo and MoveYTo store a
 * destination and raise a flag; Update then steps each flagged axis every frame until it sits
 * exactly on the target, then clears the flag. IsBusy lets a caller wait until both axes have
 * arrived.
 */
using UnityEngine;

public class GroupePersos : MonoBehaviour
{
    CinematicChar[] persos;  
     
    private bool moveX;
    private bool moveY;
    public float moveXSpeed; 
    public float moveYSpeed; 
    private float xDestination; 
    private float yDestination;
      
    public void Start()
    {
        // Children are collected only once, here, so the setters below need Start to have run
        // first and will not reach characters added later.
        persos = GetComponentsInChildren<CinematicChar>(); 
        moveX = false; 
        moveY = false; 
        xDestination = 0.0f; 
        yDestination = 0.0f; 
        // This overwrites any speed set in the Inspector, so a caller must set moveXSpeed after
        // Start, just before calling MoveXTo.
        moveXSpeed = 1.0f; 
        moveYSpeed = 1.0f;  
    } 

    public void Update()  
    {
        if(moveX)
        {
            UpdateMoveX(); 
        }
        
        if(moveY)
        {
            UpdateMoveY(); 
        } 
    } 

    public bool PositionRight
    {
        set
        {
            foreach(CinematicChar character in persos)
            {
                character.PositionRight = value; 
            }
        }
    } 

    public bool IsWalking
    {
        set
        {
            foreach (CinematicChar character in persos)
            {
                character.IsWalking = value;
            }
        }
    }

    public float WalkAnimationSpeed
    { 
        set
        {
            foreach (CinematicChar character in persos)
            {
                character.CharAnimator.SetFloat("walkAnimationSpeed", value); 
            }
        }
    }

    public void MoveXTo(float _x)
    {
        xDestination = _x; 
        moveX = true; 
    }

    public void MoveYTo(float _y)
    {
        yDestination = _y;
        moveY = true;
    }

    /// <summary>
    /// When the gap is smaller than one frame's step, the position snaps to the target. For
    /// example, at speed 0.8 and deltaTime 0.02 the step is 0.016, so a gap of 0.01 snaps. The flag
    /// is only cleared on the next frame.
    /// </summary>
    public void UpdateMoveX()
    {
        // si pas à destination
        if(transform.position.x != xDestination)
        {
            // si proche de la destination
            if(Mathf.Abs(transform.position.x - xDestination) < moveXSpeed*Time.deltaTime)
            {
                // va à la position exacte
                transform.position = new Vector3(xDestination, transform.position.y, transform.position.z);
            }
            else 
            {
                int directionX = xDestination > transform.position.x ? 1 : -1; 
                transform.Translate(new Vector3(directionX * moveXSpeed * Time.deltaTime, 0.0f, 0.0f)); 
            }
        } 
        else 
        {
            moveX = false;
        }
    }

    public void UpdateMoveY()
    {
        // si pas à destination
        if (transform.position.y != yDestination)
        {
            // si proche de la destination
            if (Mathf.Abs(transform.position.y - yDestination) < moveYSpeed * Time.deltaTime)
            {
                // va à la position exacte
                transform.position = new Vector3(transform.position.x, yDestination, transform.position.z);
            }
            else
            {
                int directionY = yDestination > transform.position.y ? 1 : -1;
                transform.Translate(new Vector3(0.0f, directionY * moveYSpeed * Time.deltaTime, 0.0f));
            }
        }
        else
        {
            moveY = false;
        }
    }

    /// <summary>
    /// This stays true for one frame after the final snap, because the flag is cleared only on the
    /// next call to UpdateMoveX or UpdateMoveY.
    /// </summary>
    public bool IsBusy()
    {
        return moveX || moveY; 
    }
}
