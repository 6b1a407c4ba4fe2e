/*
 * Drives boss 3's anti-air state. On entry it freezes the boss, makes it invincible, plays
 * "boss3flameAntiAir" on the first child's Animator and plays flameSound if one is assigned. On
 * exit it undoes these flags and clears the attack flags.
 */
using UnityEngine;

public class Boss3AntiAirActive : StateMachineBehaviour
{
    Boss3StateMachine boss3;

    public AudioClip flameSound;
    SoundManager soundManager;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss3 = animator.GetComponent<Boss3StateMachine>();
        boss3.PositionFrozen = true;
        boss3.transform.GetChild(0).GetComponent<Animator>().Play("boss3flameAntiAir");
        boss3.Invincible = true;


        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        if (flameSound != null)
        {
            soundManager.PlayDelayedSoundEffect(flameSound, 0, 1);
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss3.Invincible = false;
        boss3.PositionFrozen = false;
        boss3.IsPunching = false;
        boss3.IsPerformingUppercut = false;
        boss3.currentState = EnemyStateMachine.Etat.MoveForward;
        // The exit returns the boss to MoveForward and calls AddCDtoGlissade with 0.2.
        boss3.AddCDtoGlissade(0.2f);
    }
    
}
