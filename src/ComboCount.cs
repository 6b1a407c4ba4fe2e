/*
 * Shows one player's running combo as "Combo xN", pays score bonuses at set counts, and fades the
 * label once the count stops changing. Start resolves the PlayableChar under playerName's wrapper
 * and the sibling AwesomeMessage text. Update then compares the player's Combo with the value seen
 * the previous frame, so each branch fires once per change rather than every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboCount : MonoBehaviour {
	public string playerName = "player1";
	
	private PlayableChar player;
	private Text comboTxt;
	private Text awesomeTxt;
	private int oldCombo;
	private Animator animator;
	private float timer;

	private void Start() {
		player = GameObject.Find(playerName+"_wrapper" + "/" + "animator").GetComponent<PlayableChar>();
		animator = GetComponent<Animator> ();
		comboTxt = GetComponent<Text> ();
		awesomeTxt = this.transform.parent.GetComponentInChildren<AwesomeMessage>().GetComponent<Text> ();
		oldCombo = player.Combo;
		timer = 0;
	}
	
	private void Update() {
		// Any name other than player1 mirrors the label horizontally and selects the flipped
		// animation.
		bool isPlayer1 = (playerName == "player1");
		if (!isPlayer1) {
			GetComponent<RectTransform>().localScale = new Vector3(-1f, 1f, 1f);
		}

		int currentCombo = player.Combo;
		if (currentCombo > player.ComboMax) {
			player.ComboMax = currentCombo;
		}
		if (currentCombo == 0) {
			comboTxt.text = string.Empty;
			// ComboMax has been raised to every combo seen, so oldCombo equals it when the combo
			// that just broke reached or tied the record.
			if (oldCombo == player.ComboMax && oldCombo != 0) {
				awesomeTxt.text = "New Max Combo !!";
			}
		}else if (oldCombo != currentCombo) {
			timer = 0;
			if(comboTxt.color.a != 1){
				Color col = comboTxt.color;
				col.a = 1f;
				comboTxt.color = col;
			}
			comboTxt.text = "Combo x" + currentCombo;
			string anim = isPlayer1 ? "comboCount" : "comboCountFlip";
			animator.Play(anim, 0, 0.0f);
			if (currentCombo == 5) {
				awesomeTxt.text = "Nice +50";
				player.Score += 50;
			} else if (currentCombo == 10) {
				awesomeTxt.text = "Cool +100";
				player.Score += 100;
			} else if (currentCombo == 15) {
				awesomeTxt.text = "Groovy +200";
				player.Score += 200;
			} else if (currentCombo == 20) {
				awesomeTxt.text = "Fantastic +300";
				player.Score += 300;
			} else if (currentCombo == 30) {
				awesomeTxt.text = "Awesome +500";
				player.Score += 500;
			} else if (currentCombo == 40) {
				awesomeTxt.text = "Heroic +1000";
				player.Score += 1000;
			} else if (currentCombo % 10 == 0){
				awesomeTxt.text = "Legendary +5000";
				player.Score += 5000;
			}
		}

		if (oldCombo == currentCombo) {
			timer += Time.deltaTime;
			// After two seconds without change, alpha drops by 0.03 each frame, so the fade speed
			// follows the frame rate; a new combo restores alpha to 1.
			if (timer > 2f) {
				Color col = comboTxt.color;
				col.a -= 0.03f;
				comboTxt.color = col;
			}
		}
		oldCombo = currentCombo;
	}
}
