/*
 * Handles the dash-punch animator state, in which the boss's own local transform moves while its
 * physics body is off. On enter, it disables the Rigidbody2D and root motion, freezes and zeroes
 * the velocity, gathers the wall objects, and saves the shadow position and wrapper collider
 * offset. On each unpaused frame, the punch trigger, shadow and wrapper collider follow the boss's
 * local position. On exit, physics and the saved shadow position and collider offset are restored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Boss1DashPunch : StateMachineBehaviourWithSound
{
	private Boss1StateMachine boss;

	private UnityEngine.Vector3 defaultShadowPosition;

	private UnityEngine.GameObject[] walls;

	private UnityEngine.Vector2 defaultWrapperColliderOffset;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateEnter(animator, stateInfo, layerIndex);
		this.boss = animator.GetComponent<Boss1StateMachine>();
		this.boss.GetComponent<Rigidbody2D>().simulated = false;
		animator.applyRootMotion = false;
		this.boss.PositionFrozen = true;
		this.boss.VitesseX = 0f;
		this.boss.VitesseY = 0f;
		this.defaultShadowPosition = this.boss.ShadowRenderer.transform.localPosition;
		// Left- and right-tagged walls go into one array: left walls fill the start, and right
		// walls follow from index array.Length.
		GameObject[] array = GameObject.FindGameObjectsWithTag("wallLeft");
		GameObject[] array2 = GameObject.FindGameObjectsWithTag("wallRight");
		this.walls = new GameObject[array.Length + array2.Length];
		array.CopyTo(this.walls, 0);
		array2.CopyTo(this.walls, array.Length);
		this.defaultWrapperColliderOffset = this.boss.WrapperCollider.offset;
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (this.boss.IsPaused)
		{
			return;
		}
		this.boss.PunchTrigger.transform.localPosition = this.boss.transform.localPosition;
		this.boss.ShadowRenderer.transform.localPosition = new Vector3(this.boss.transform.localPosition.x, this.boss.transform.localPosition.y, this.boss.ShadowRenderer.transform.localPosition.z);
		this.boss.ShadowRenderer.transform.localPosition = new Vector3(this.boss.transform.localPosition.x, this.boss.transform.localPosition.y, this.boss.ShadowRenderer.transform.localPosition.z);
		// The offset is the saved default plus the boss's local displacement. For example, a
		// default of (0, 0.5) and a local position of (1.2, 0) give (1.2, 0.5), so the collider
		// stays over the boss without the wrapper moving.
		this.boss.WrapperCollider.offset = new Vector2(this.defaultWrapperColliderOffset.x + this.boss.transform.localPosition.x, this.defaultWrapperColliderOffset.y + this.boss.transform.localPosition.y);
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		this.boss.GetComponent<Rigidbody2D>().simulated = true;
		// Restoring the saved values undoes the per-frame tracking. Boss1DashPunchEnd separately
		// moves the wrapper by the boss's local offset.
		this.boss.ShadowRenderer.transform.localPosition = this.defaultShadowPosition;
		this.boss.WrapperCollider.offset = this.defaultWrapperColliderOffset;
	}
}
