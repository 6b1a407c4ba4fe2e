/*
 * Plays the parent's AudioSource once, on the first frame after an animation sets textIsMid.
 * soundPlayed prevents repeats while textIsMid stays true.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndStartAnim : MonoBehaviour
{
   
    // To be set from Animations.

    public bool textIsMid = false;
    public bool animEnded = false;

    private bool soundPlayed = false;



    public void Update()
    {
        if(textIsMid && !soundPlayed)
        {
            transform.parent.GetComponent<AudioSource>().Play();
            soundPlayed = true;
        }
    }

}
