/*
 * Runs the continue countdown for one player. StartContinueText resets the counter and starts a
 * coroutine that rewrites the text each step with the player's Continues and the remaining count,
 * then calls ActivateGameOver when the count runs out. Each step yields a
 * CustomYieldWaitOrPressBtn built from continueDuration, the player's own action set and the
 * keyboard set for player1 or player2. Start must run before StartContinueText, because it
 * resolves the text, the language records and the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class ContinueText : MonoBehaviour {
	public float continueDuration = 1f;
	public string playerName = "player1";

	private PlayableChar player;
	private Text txt;
	private int compteur;
	private LangRecords langRecords;
	private Coroutine continueTextCoroutine = null;

	private void Start() {
		langRecords = GameObject.Find ("GlobalDataManager").GetComponent<LangRecords> ();
		txt = GetComponent<Text> ();
		player = GameObject.Find (playerName+"_wrapper" + "/" + "animator").GetComponent<PlayableChar> ();
	}

	public void StartContinueText(){
		// Stopping first leaves only the newly started coroutine tracked, and it resets compteur
		// to 10, which the loop counts down from.
		StopContinueText ();
		this.continueTextCoroutine = StartCoroutine(ConitnueTextUpdate());
	}

	public void StopContinueText(){
		if (this.continueTextCoroutine != null){
			StopCoroutine(this.continueTextCoroutine);
		}
		compteur = 10;
	}

	private IEnumerator ConitnueTextUpdate(){
		// With compteur starting at 10, the loop shows 10 down to 0, eleven steps in all, before
		// game over.
		while (compteur >= 0) {
			txt.text = langRecords.GetLine (92) + player.Continues + langRecords.GetLine (93) + compteur;
			if (playerName == "player1") {
				yield return new CustomYieldWaitOrPressBtn (
					continueDuration,
					player.playerActionSet.PA_Punch,
					player.playerActionSet.PA_Kick,
					player.playerActionSet.PA_Jump,
					player.playerActionSet.PA_PickUp,
					player.playerActionSet.PA_Enter,
					player.globalDataManager.player1ActionsKeyboard.PA_Punch,
					player.globalDataManager.player1ActionsKeyboard.PA_Kick,
					player.globalDataManager.player1ActionsKeyboard.PA_Jump,
					player.globalDataManager.player1ActionsKeyboard.PA_PickUp,
					player.globalDataManager.player1ActionsKeyboard.PA_Enter
				);
			} else {
				yield return new CustomYieldWaitOrPressBtn (
					continueDuration,
					player.playerActionSet.PA_Punch,
					player.playerActionSet.PA_Kick,
					player.playerActionSet.PA_Jump,
					player.playerActionSet.PA_PickUp,
					player.playerActionSet.PA_Enter,
					player.globalDataManager.player2ActionsKeyboard.PA_Punch,
					player.globalDataManager.player2ActionsKeyboard.PA_Kick,
					player.globalDataManager.player2ActionsKeyboard.PA_Jump,
					player.globalDataManager.player2ActionsKeyboard.PA_PickUp,
					player.globalDataManager.player2ActionsKeyboard.PA_Enter
				);
			}
			compteur--;
		}
		player.ActivateGameOver ();
		txt.text = "Game Over";
	}
}
