using UnityEngine;

public class WeaponActive : StateMachineBehaviour {
    /// <summary>
    /// Slots are matched against WeaponCarried minus one, so their order has to follow the
    /// carried-weapon numbering.
    /// </summary>
    public enum WeaponTypes // your custom enumeration
    {
        naginata,
        matraque,
        ladle
    };
    PlayableChar player;
    BoxCollider2D weaponCollider;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        
        player = animator.GetComponent<PlayableChar>();
        // Throws if the character has no child Weapon with a BoxCollider2D.
        weaponCollider = player.GetComponentInChildren<Weapon>().GetComponent<BoxCollider2D>();

        player.IsAttackingKnockDown = true;

        weaponCollider.enabled = true;
        switch (player.WeaponCarried-1) //CAREFUL :This var uses PlayableChar enum and not naginata/matraque/ladle enums because of controllers
        {


            case (int)WeaponTypes.naginata:
                weaponCollider.offset = new Vector2( 0, 0);
                weaponCollider.size = new Vector2(0.85f, 0.11f);
                player.Attack = 7;
                break;
            case (int)WeaponTypes.matraque:
                weaponCollider.offset = new Vector2(0, 0);
                weaponCollider.size = new Vector2(0.6f, 0.11f);


                player.Attack = 6;
                break;
            case (int)WeaponTypes.ladle:
                weaponCollider.offset = new Vector2(0.05f, 0.03f);
                weaponCollider.size = new Vector2(0.76f, 0.15f);
                player.Attack = 6;
                break;
            


            // An unmatched value, such as no weapon, still enables the collider but leaves its
            // shape and Attack unchanged.
            default:
                break;
        }


    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The punch trigger goes back to its defaults even though only the weapon collider was
        // reshaped on entry.
        player.PunchTrigger.offset = player.defaultPunchTriggerOffset;
        player.PunchTrigger.size = player.defaultPunchTriggerSize;
        player.IsAttackingKnockDown = false;
        weaponCollider.enabled = false;
    }
}
