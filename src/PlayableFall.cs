/*
 * Handles a knock-down fall. On entry it clears the charge and block stun and may flip the
 * character. If a weapon is carried, it spawns a copy from weaponsModels that drops to the ground
 * with one less life, and it clears the carried weapon. Each unpaused frame that the animator sits
 * above its resting height, it pushes vitesseX away from the facing side and copies that height
 * into Hauteur.
 */
using UnityEngine;

public class PlayableFall : StateMachineBehaviour {
	PlayableChar player;
    int sign;

    // OnStateEnter is called before OnStateEnter is called on any state inside this state machine
    override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		player = animator.GetComponent<PlayableChar> ();
        player.ResetCharge();
        player.BlockStun = false;

        // TurnFallingPlayer is used once: it is cleared right after the flip.
        if (player.TurnFallingPlayer)
        {
            player.PositionRight = !player.PositionRight;
            player.Flip();
            player.TurnFallingPlayer = false;
        }

        // The sign is opposite to facing: facing right gives -1, so the fall drifts away from the
        // way the character faces.
        sign = player.PositionRight ? -1 : 1;

        if (player.WeaponCarried != 0)
        {
			
            float weaponForceX = sign * 1;
            float weaponALt = player.transform.localPosition.y + player.GetComponentInChildren<Weapon>().transform.localPosition.y;
            // WeaponCarried is a 1-based index into weaponsModels' children, with 0 meaning none;
            // type 2 uses child 1.
            GameObject weaponPrefab = GameObject.Find("weaponsModels").transform.GetChild(player.WeaponCarried - 1).gameObject;
            // Spawned at the wrapper position, raised by the weapon's height plus 0.2, under
            // weaponsGround; it is then moved under the wrapper's parent if there is one.
            GameObject tmp = (GameObject)Object.Instantiate(weaponPrefab, new Vector3(player.WrapperPosition.x, player.WrapperPosition.y + weaponALt + 0.2f, player.WrapperPosition.z), new Quaternion(), GameObject.Find("weaponsGround").transform);
			if (player.Wrapper.transform.parent != null)
            {
				tmp.transform.parent = player.Wrapper.transform.parent;
			}
            tmp.SetActive(true);
            if(!player.PositionRight)
                tmp.transform.localScale = new Vector3(-1 * tmp.transform.localScale.x, tmp.transform.localScale.y, tmp.transform.localScale.z);
            var weaponOnTheGround = tmp.GetComponent<WeaponOnTheGround>();
            weaponOnTheGround.Tombe(weaponALt, weaponForceX);
            // Each drop costs the weapon one life; PlayableWrapper refuses to pick up a weapon
            // whose life is 0 or less.
            weaponOnTheGround.WeaponLife = player.WeaponLife - 1;

            player.WeaponCarried = 0;
        }
	}

	// OnStateUpdate is called before OnStateUpdate is called on any state inside this state machine
	override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (player.IsPaused)
        {
            return;
        }
			// The sign here is only -1 or 1, so the zero branch is not reached, and both other
			// branches give sign × speed × 3.
			if (animator.transform.localPosition.y > 0) {
				if (sign > 0) {
					animator.SetFloat ("vitesseX", sign * Lib.Config.speed * 3);
				} else if (sign < 0) {
					animator.SetFloat ("vitesseX", sign * Lib.Config.speed * 3);
				} else {
					animator.SetFloat ("vitesseX", 0);
				}
				player.Hauteur = animator.transform.localPosition.y;
			} else {
				animator.SetFloat ("vitesseX", 0);
            }
		}
	}
