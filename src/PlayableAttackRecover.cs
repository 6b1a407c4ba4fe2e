/*
 * When a combo hit's recovery state ends, this decides whether the combo has finished. If it has,
 * it resets the ComboBuffer components that belong to this player and turns CanCombo off. Which
 * player this is comes from the wrapper name, read on entry.
 */
using UnityEngine;

public class PlayableAttackRecover : StateMachineBehaviour {

    /// <summary>
    /// Position of this state's hit in the combo, set per state; hit 4 ends the combo.
    /// </summary>
    public int hitNum;
    private PlayableChar player;
    private bool playerIsP1;
    private ComboBuffer[] comboBuffers;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        player = animator.gameObject.GetComponent<PlayableChar>();
        playerIsP1 = player.Wrapper.name == "player1_wrapper";
        comboBuffers = GameObject.Find("GlobalDataManager").GetComponents<ComboBuffer>();
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

        // The combo ends if combos are off, this is hit 4, or the next hit's integer is -1. For
        // example, hitNum 2 reads "hitNum3".
        if (!player.CanCombo || hitNum == 4 || animator.GetInteger("hitNum" + (hitNum + 1)) == -1) {
            foreach (ComboBuffer comboBuffer in comboBuffers) {
                if (playerIsP1) {
                    if (comboBuffer.comboBufferForP1) {
                        comboBuffer.reinitCombo();
                        player.CanCombo = false;
                    }
                }
                else {
                    if (!comboBuffer.comboBufferForP1) {
                        comboBuffer.reinitCombo();
                        player.CanCombo = false;
                    }
                }
            }
        }
    }
}
