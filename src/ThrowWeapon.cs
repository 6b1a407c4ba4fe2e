using UnityEngine;

/// <summary>
/// Entered on weaponThrow: the carried weapon leaves the hand as a pickup thrown toward the facing
/// side, hurting the enemies it reaches until it lands.
/// </summary>
public class ThrowWeapon : StateMachineBehaviour
{
	// Horizontal speed of the thrown weapon; its sign follows the facing.
	public float throwSpeed = 4f;
	private PlayableChar player;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		player = animator.GetComponent<PlayableChar>();
		// The flight starts at the height the weapon is held at, from the ground under the hero.
		float weaponALt = player.transform.localPosition.y + player.GetComponentInChildren<Weapon>().transform.localPosition.y;
		GameObject weaponPrefab = GameObject.Find("weaponsModels").transform.GetChild(player.WeaponCarried - 1).gameObject;
		GameObject tmp = (GameObject)Object.Instantiate(weaponPrefab, player.WrapperPosition, new Quaternion(), GameObject.Find("weaponsGround").transform);
		if (player.Wrapper.transform.parent != null)
		{
			tmp.transform.parent = player.Wrapper.transform.parent;
		}
		tmp.SetActive(true);
		if (!player.PositionRight)
			tmp.transform.localScale = new Vector3(-1 * tmp.transform.localScale.x, tmp.transform.localScale.y, tmp.transform.localScale.z);
		var weaponOnTheGround = tmp.GetComponent<WeaponOnTheGround>();
		weaponOnTheGround.Thrown(weaponALt, (player.PositionRight ? 1 : -1) * throwSpeed);
		weaponOnTheGround.WeaponLife = player.WeaponLife - 1;

		player.WeaponCarried = 0;
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		player.IsThrowingWeapon = false;
	}
}
