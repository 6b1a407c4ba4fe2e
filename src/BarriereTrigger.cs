/*
 * Breaks a barrier when player1's kick trigger enters its collider: it sets the Animator's
 * 'destruct' bool and disables this component.
 */
using UnityEngine;

public class BarriereTrigger : MonoBehaviour {

    //Variables Perso
    private PlayableChar player1;
    private Animator anim;


    // Use this for initialization
    void Start () {
        player1 = Camera.main.GetComponent<CameraMoves>().player1;

        anim = this.GetComponent<Animator>();

	}
   
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other == player1.KickTrigger)
        {
            anim.SetBool("destruct", true);
            this.enabled = false;
        }
    }
}
