using UnityEngine;

public class JumpRecover : StateMachineBehaviour
{
	private Character character;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		character = animator.transform.parent.gameObject.GetComponentInChildren<Character>();
		// Control is taken away for the whole recover animation and returned only on exit.
		character.IsControllable = false;
		character.IsKicking = false;

		if (character.IsPlayer())
		{
			(character as PlayableChar).ChargeOn = false;
		}
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Remise par défault des variables qui servent à l'attaque, pour corriger à la landing d'un combo
		character.JumpPhase = (int)Character.JumpPhases.GROUND;
		character.DescentDuLvl10 = false;
		character.IsControllable = true;
	}
}
