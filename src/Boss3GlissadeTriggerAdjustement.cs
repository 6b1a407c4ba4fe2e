/*
 * Runs boss 3's slide state. On entry it shrinks the ground trigger, enables the kick trigger,
 * freezes the boss and makes it invincible. Each unpaused frame it checks every object tagged
 * obstacle, wallLeft or wallRight, and ends the slide early on contact. OnStateExit restores
 * everything again, including invincibility.
 */
using UnityEngine;

public class Boss3GlissadeTriggerAdjustement : StateMachineBehaviour
{
    Boss3StateMachine boss3;
    Vector2 defaultGroundTriggerSize;

    public AudioClip sound;
    SoundManager soundManager;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss3 = animator.GetComponent<Boss3StateMachine>();
        boss3.IsAttackingKnockDown = true;
        boss3.AttackTurnPlayer = true;
        // The size is saved before shrinking its height to 0.4, so both endGlissade and
        // OnStateExit can restore it.
        defaultGroundTriggerSize = boss3.GroundTrigger.size;
        boss3.KickTrigger.enabled = true;
        boss3.PositionFrozen = true;
        boss3.GroundTrigger.size = new Vector2(boss3.GroundTrigger.size.x, 0.4f);
        boss3.Invincible = true;

        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        if (sound != null)
        {
            soundManager.PlayDelayedSoundEffect(sound, 0, 1);
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        if (boss3.IsPaused) {
            return;
        }

        // Re-enabled every frame while the slide lasts.
        boss3.KickTrigger.enabled = true;
        // Tags are searched fresh each frame, so walls or obstacles added later are still checked.
        GameObject[] obstacles = GameObject.FindGameObjectsWithTag("obstacle");
        foreach (GameObject col in obstacles) {
            endGlissade(col);
        }
        GameObject[] wallLefts = GameObject.FindGameObjectsWithTag("wallLeft");
        foreach (GameObject col in wallLefts) {
           endGlissade(col);
        }
        GameObject[] wallRights = GameObject.FindGameObjectsWithTag("wallRight");
        foreach (GameObject col in wallRights) {
            endGlissade(col);
        }
    }

    /// <summary>
    /// On contact with the given object, it plays "standUp" and restores the trigger size and
    /// flags. Invincible is left set here; only OnStateExit clears it.
    /// </summary>
    void endGlissade(GameObject colliderGO)
    {
        BoxCollider2D col = colliderGO.GetComponent<BoxCollider2D>();
        if (boss3.WrapperCollider.IsTouching(col))
        {
            boss3.CharAnimator.Play("standUp");
            boss3.GroundTrigger.size = defaultGroundTriggerSize;
            boss3.KickTrigger.enabled = false;          
            boss3.IsAttackingKnockDown = false;
            boss3.AttackTurnPlayer = false;
            boss3.PositionFrozen = false;
            boss3.IsPerformingGlissade = false;
            boss3.AddCDtoGlissade(0);
        }
    }

    /// <summary>
    /// Restores the same state for a slide that ends without touching anything.
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        boss3.GroundTrigger.size = defaultGroundTriggerSize;
        boss3.KickTrigger.enabled = false;
        boss3.IsAttackingKnockDown = false;
        boss3.AttackTurnPlayer = false;
        boss3.PositionFrozen = false;
        boss3.Invincible = false;
        boss3.IsPerformingGlissade = false;
        boss3.AddCDtoGlissade(0);
    }

}
