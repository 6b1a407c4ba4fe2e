/*
 * Drives a knocked-down enemy's fall. On entry it plays the fall sound, freezes position, sets a
 * jump direction opposite to the facing, and reassigns the attacker's front and back slots. It
 * then marks the enemy Busy and uncontrollable, plays the death sound if Life is zero or below,
 * and picks a slide speed. Each update keeps Busy and slides horizontally while the animator is
 * above ground height. Exit unfreezes the enemy, zeroes velocities and re-enables the wrapper
 * collider.
 */
using UnityEngine;

public class EnemyFall : StateMachineBehaviour {

    EnemyStateMachine stateMachine;
    Character character;
    int sign;

    private float fallSpeed;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        character = animator.GetComponent<Character>();
		GameObject audioFall = GameObject.Find (character.Wrapper.name + "/audio/fall");
		if (audioFall != null) {
			audioFall.GetComponent<AudioSource> ().Play ();
		}
        //les enemie peuvent être à l'envers ...
        stateMachine = animator.GetComponent<EnemyStateMachine>();
        stateMachine.PositionFrozen = true;
        // Facing right gives -1, so the enemy slides left, away from where it faced.
        sign = stateMachine.PositionRight ? -1 : 1;
        character.JumpDirection = sign;
        if (stateMachine.AttachedPlayer != null) {
            Camera.main.GetComponent<EnemiesToPlayersLinker>().ReassignAttackFrontAndBack(stateMachine.AttachedPlayer);
        }
        animator.GetComponent<EnemyStateMachine>().currentState = EnemyStateMachine.Etat.Busy;
        character.IsControllable = false;

        if (character.Life <= 0) {
            SoundFXManager soundFXManager = stateMachine.GetComponentInChildren<AbstractAudio>().soundFxManager;
            if (soundFXManager != null) {
                soundFXManager.PlayAudioDie(0);
            }
        }
        // A dead boss slides at 0.2 instead of 3, a fifteenth of the speed.
        if (character.Life <= 0 && character.Wrapper.name.StartsWith("boss")) {
            fallSpeed = 0.2f;
        } else {
            fallSpeed = 3f;
        }
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (character.IsPaused) {
            return;
        }
        // Busy is reasserted every frame in case other code changed the state mid-fall.
        stateMachine.currentState = EnemyStateMachine.Etat.Busy;
        if (character.GetComponent<EnemyStateMachine>().currentState != EnemyStateMachine.Etat.Busy) {
            character.GetComponent<EnemyStateMachine>().currentState = EnemyStateMachine.Etat.Busy;
        }
        // A positive local y means the enemy is still airborne; Hauteur follows it so height-based
        // checks see the fall.
        if (animator.transform.localPosition.y > 0) { //on peut monter dans la hauteur à la limite
            animator.SetFloat("vitesseX", sign * Lib.Config.speed * fallSpeed);
            stateMachine.Hauteur = animator.transform.localPosition.y;
        } else {
            animator.SetFloat("vitesseX", 0f);
        }

    }

    // OnStateExit is called before OnStateExit is called on any state inside this state machine
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        stateMachine.PositionFrozen = false;
        stateMachine.RigidBody.velocity = Vector2.zero;
        stateMachine.WrapperCollider.enabled = true;
        animator.SetFloat("vitesseX", 0f);
        animator.SetFloat("vitesseY", 0f);
    }
}
