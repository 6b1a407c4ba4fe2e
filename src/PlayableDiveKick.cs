/*
 * Runs a diving kick by hand. On entry it sizes the kick trigger, mirrors it to the facing side
 * and enables it, shrinks the ground trigger and sets knock-down damage. It also reads the
 * vertical launch speed from the animator's "jumpForceY". Each unpaused frame it steps that speed
 * against a fixed gravity of 35 to move the character and track Hauteur, and it sets horizontal
 * speed from JumpDirection. On reaching the ground it plays a recover state, moves the animator's
 * height into the wrapper position and turns the trigger off.
 */
using UnityEngine;

public class PlayableDiveKick : StateMachineBehaviour {
    private PlayableChar player;
    /// <summary>
    /// Vertical speed in units per second; it starts from the animator value and drops by gravite
    /// times deltaTime each airborne frame.
    /// </summary>
    private float force;
    private float gravite;
    private float forceInitiale;
    // OnStateEnter is called before OnStateEnter is called on any state inside this state machine
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        this.player = animator.transform.parent.GetComponentInChildren<PlayableChar>();
        player.KickTrigger.size = player.diveKickSize;
        this.force = animator.GetFloat("jumpForceY");
        gravite = 35f;

        player.KickTrigger.size = player.diveKickSize;
        // A negative x scale means the character faces left, so only the offset's x is negated;
        // the size is not mirrored.
        if (this.player.transform.localScale.x > 0f)
            this.player.KickTrigger.offset = player.diveKickOffset;
        else
            this.player.KickTrigger.offset = new Vector2(-player.diveKickOffset.x, player.diveKickOffset.y);

        // JumpPhase is 2 while the kick is in the air, and the landing branch below sets it to 3.
        this.player.JumpPhase = 2;
        this.player.KickTrigger.enabled = true;
        this.player.KickTrigger.transform.localPosition = this.player.CharRenderer.transform.localPosition;
        this.player.GroundTrigger.size = new Vector2(player.GroundTrigger.size.x, 0.06f);
        this.player.Attack = player.diveKickDamages;
        this.player.IsAttackingKnockDown = true;
    }

        // OnStateUpdate is called before OnStateUpdate is called on any state inside this state machine
        override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
    if (player.IsPaused)
    {
        return;
    }
            // Writes the decaying speed back so that animator transitions reading jumpForceY see
            // the current value.
            animator.SetFloat("jumpForceY", force);

            if (player.IsControllable) {
                // Speed is VitesseDeplacement × 1.7 × 2.5, or × 2 under fury. For example,
                // VitesseDeplacement 2 gives 8.5, or 6.8 with fury. A JumpDirection other than -1
                // or 1 leaves the speed at 0.
                float speed = 0;
                if (player.JumpDirection == -1) {
                    if (player.FuryActivated)
                    {
                        speed = -1 * player.VitesseDeplacement * 1.7f * 2f;
                    }
                    else
                    {
                        speed = -1 * player.VitesseDeplacement * 1.7f * 2.5f;

                    }
                    player.PositionRight = false;
                } else if (player.JumpDirection == 1) {
                    if (player.FuryActivated)
                    {
                        speed = 1 * player.VitesseDeplacement * 1.7f * 2f;
                    }
                    else
                    {
                        speed = 1 * player.VitesseDeplacement * 1.7f * 2.5f;

                    }
                    player.PositionRight = true;
                }
                player.VitesseX = speed;
            } else {
                // When not controllable, only the animator's vitesseX is written, at 1.5× the base
                // speed and against the facing direction; VitesseX is left as it was.
                if (player.PositionRight == true ) {
                    animator.SetFloat("vitesseX", -player.VitesseDeplacement * 1.5f);
                } else {
                    animator.SetFloat("vitesseX", player.VitesseDeplacement * 1.5f);
                }
            }
            // Hauteur reaches 0 one frame after the clamp below, so landing happens on the frame
            // that follows touchdown.
            if(player.Hauteur <= 0)
            {
                player.IsKicking = false;
                player.RigidBody.velocity = Vector2.zero;
                player.JumpPhase = 3;
                if(player.WeaponCarried != 0)
                {
                    animator.Play("weapon_jump_recover");
                }
                else
                {
                    animator.Play("jump_recover");
                }
                // Adds the animator's local height to the wrapper's y, and the next line zeroes
                // the animator, so that height now sits on the wrapper.
                player.WrapperPosition = new Vector3(player.WrapperPosition.x,
                                                    player.WrapperPosition.y + animator.transform.localPosition.y,
                                                    player.WrapperPosition.z);
                animator.transform.localPosition = Vector3.zero;
                player.VitesseX = 0;
                player.KickTrigger.enabled = false;
            }
            else
            {
                // A simple Euler step. With force 10 and deltaTime 0.02, the character rises 0.2
                // and force drops by 0.7 to 9.3.
                float movement = force * Time.deltaTime;
                // If the step would go below ground, the character moves down only by Hauteur, so
                // it lands exactly at 0.
                if (player.Hauteur + movement < 0)
                {
                    player.transform.Translate(new Vector3(0,-player.Hauteur,0));
                                        player.Hauteur = 0;
                }
                else
                {
                    player.transform.Translate(new Vector3(0, movement, 0)
                    );
                    player.Hauteur += movement;
                    force -= gravite * Time.deltaTime;
                }
            }
        }

    // OnStateExit is called before OnStateExit is called on any state inside this state machine
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
          // Only the knock-down flag and the trigger's enabled state are reset here; the trigger's
          // size and offset and the ground trigger keep their dive values.
          this.player.IsAttackingKnockDown = false;
          this.player.KickTrigger.enabled = false;
    }
}
