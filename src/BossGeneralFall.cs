using UnityEngine;

/// <summary>
/// On entering a fall, it stops any punch loop and slide, in both the boss fields and the
/// animator's punchLoopState parameter, and leaves the boss busy and uncontrollable.
/// </summary>
public class BossGeneralFall : StateMachineBehaviour {
	private BossGeneralStateMachine boss;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		boss = animator.GetComponent<BossGeneralStateMachine>();
		boss.PunchLoop = 0;
		boss.Glissade = false;
		boss.IsControllable = false;
		boss.currentState = EnemyStateMachine.Etat.Busy;
		animator.SetInteger("punchLoopState",0);
	}
}
