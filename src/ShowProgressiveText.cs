/*
 * Drives a dialog box that types an array of ProgressiveText lines into a Text one character at a
 * time, taking avatar, font size and shake from each line. StartNewText shows the panel and starts
 * the AnimateText coroutine. Update polls the players' Punch, Kick, Jump, PickUp and Enter actions
 * into pressBtn each frame, and the coroutine reads it to finish a line at once or to wait before
 * the next one. Start must have run first, since it finds the panel, avatars and managers by name
 * and builds the action list. CoroutineEnded turns true after the last line is confirmed.
 */
using System.Collections;
using System.Collections.Generic;


using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

using InControl;


/// <summary>
///   <para>ShowProgressiveText.cs handles progressive showing of text (similiar to txt AVG).
/// It allows user to press any key to skip.</para>
/// </summary>
public class ShowProgressiveText : MonoBehaviour {
	public bool CoroutineEnded
	{ 
		get { return coroutineEnded; }
	}

	private Text txt;

	private Image textPanel;
	private Image textPanelShadow;

	private Image avatarLeft;
	private Image avatarRight;

	private Coroutine coroutine;
	private bool coroutineEnded;

	private bool doNotCloseChatBoxAtTheEnd;

	private bool shakeText;
	private float shakeAmplitude;

	private bool pressBtn;

	PlayerAction[] actions;

	private GlobalDataManager globalDataManager;
	private SoundManager soundManager;


	private void Awake()
	{
	}

	// Use this for initialization
	void Start () {
		globalDataManager = GameObject.Find ("GlobalDataManager").GetComponent<GlobalDataManager>();
		soundManager = GameObject.Find ("SoundManager").GetComponent<SoundManager> ();
		txt = GetComponent<Text>();
		textPanel = GameObject.Find("TextPanel").GetComponent<Image>();
		textPanelShadow = GameObject.Find("TextPanelShadow").GetComponent<Image>();
		avatarLeft = GameObject.Find("ChatAvatarLeft").GetComponent<Image>();
		avatarRight = GameObject.Find("ChatAvatarRight").GetComponent<Image>();


		shakeText = false;

		BeatemUpActionSet p1 = GameObject.Find ("GlobalDataManager").GetComponent<GlobalDataManager> ().player1Actions;
		BeatemUpActionSet p1k = GameObject.Find ("GlobalDataManager").GetComponent<GlobalDataManager> ().player1ActionsKeyboard;

		GameObject dj2 = null;
		// Player 2's actions are added only when the save has a player count other than one and
		// the player2 object is found in the scene.
		if (globalDataManager.currentSaveData.Nb_players != 1) {
			dj2 = GameObject.Find("player2_wrapper/animator");
		}
		if (dj2 == null) {
			actions = new PlayerAction[]{
				p1.PA_Punch, p1.PA_Kick, p1.PA_Jump, p1.PA_PickUp, p1.PA_Enter,
				p1k.PA_Punch, p1k.PA_Kick, p1k.PA_Jump, p1k.PA_PickUp, p1k.PA_Enter};
		} else {
			BeatemUpActionSet p2 = GameObject.Find ("GlobalDataManager").GetComponent<GlobalDataManager> ().player2Actions;
			BeatemUpActionSet p2k = GameObject.Find ("GlobalDataManager").GetComponent<GlobalDataManager> ().player2ActionsKeyboard;

			actions = new PlayerAction[]{
			p1.PA_Punch, p1.PA_Kick, p1.PA_Jump, p1.PA_PickUp, p1.PA_Enter, 
			p2.PA_Punch, p2.PA_Jump, p2.PA_PickUp, p2.PA_Enter, p2.PA_Kick,
			p1k.PA_Punch, p1k.PA_Kick, p1k.PA_Jump, p1k.PA_PickUp, p1k.PA_Enter, 
			p2k.PA_Punch, p2k.PA_Jump, p2k.PA_PickUp, p2k.PA_Enter, p2k.PA_Kick
			};
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (shakeText) {
			txt.GetComponent<TextShake> ().Shake(0.01f, Mathf.Infinity, shakeAmplitude);
		} else {
			// StopShaking returns at once when no shake is active, so calling it every frame does
			// nothing until a shake has begun.
			txt.GetComponent<TextShake> ().StopShaking ();
		}

		// Sampled once per frame, so every check the coroutine makes during that frame sees the
		// same press.
		pressBtn = this.isPressingBtn ();
	}

	bool isPressingBtn()
	{
		foreach (var action in actions) {
			if (action.WasPressed) {
				return true;
			}
		}
		return false;
	}

	public void StartNewText(ProgressiveText[] tProgTxt, bool _doNotCloseChatBoxAtTheEnd = false)
	{
		// A new call replaces any dialog in progress; the old coroutine stops mid-line and its
		// closing steps never run.
		if(coroutine != null)
			StopCoroutine(coroutine);

		doNotCloseChatBoxAtTheEnd = _doNotCloseChatBoxAtTheEnd;
		coroutineEnded = false;
		txt.enabled = true;
		textPanel.enabled = true;
		textPanelShadow.enabled = true;

		coroutine = StartCoroutine(this.AnimateText(tProgTxt));
	}

	IEnumerator WaitToPressBtn()
	{
		while (pressBtn == false) {
			yield return null;
		}
	}

	IEnumerator AnimateText(ProgressiveText[] tProgTxt)
	{
		foreach (var progTxt in tProgTxt)
		{
				if(progTxt.AlignRight) {
					avatarRight.enabled = true;
					avatarLeft.enabled = false;

					avatarRight.sprite = progTxt.SpriteAvatar;
					int flipAvatarR = 1;
					// The final sign depends only on FlipImage, whatever sign earlier lines left.
					// On the right, true ends with a positive x scale and false with a negative
					// one; e.g. a scale of -1 with FlipImage true gets multiplier -1 and becomes
					// 1.
					if (avatarRight.rectTransform.localScale.x >= 0) {
						flipAvatarR = progTxt.FlipImage ? 1 : -1;
					} else {
						flipAvatarR = progTxt.FlipImage ? -1 : 1;
					}
					avatarRight.rectTransform.localScale = new Vector3 (avatarRight.rectTransform.localScale.x * flipAvatarR, avatarRight.rectTransform.localScale.y, avatarRight.rectTransform.localScale.z);
				} else {
					avatarLeft.enabled = true;
					avatarRight.enabled = false;
					avatarLeft.sprite = progTxt.SpriteAvatar;
					int flipAvatarL = 1;
					// The left avatar uses the opposite rule: FlipImage true ends with a negative
					// x scale, false with a positive one.
					if (avatarLeft.rectTransform.localScale.x >= 0) {
						flipAvatarL = progTxt.FlipImage ? -1 : 1;
					} else {
						flipAvatarL = progTxt.FlipImage ? 1 : -1;
					}
					avatarLeft.rectTransform.localScale = new Vector3 (avatarLeft.rectTransform.localScale.x * flipAvatarL, avatarLeft.rectTransform.localScale.y, avatarLeft.rectTransform.localScale.z);
				}

			txt.rectTransform.anchoredPosition = new Vector3(130, -300, -1);
			shakeText = (progTxt.Shake == 0.0f) ? false : true;
			shakeAmplitude = progTxt.Shake;

			// One frame passes so Update refreshes pressBtn before typing; a press read on the
			// frame the line began is not taken as a skip.
			yield return null;

			int j = 0;
			txt.text = string.Empty;
			txt.fontSize = progTxt.FontSize;
			// An empty Str skips the typing loop, so the line shows blank and only waits for a
			// press.
			while (j < progTxt.Str.Length)
			{
				yield return new CustomYieldWaitOrPressBtn(progTxt.WriteSpeed, actions);

				txt.text += progTxt.Str [j++];

				soundManager.PlayDelayedSoundEffect (soundManager.dialog);

				// A press prints the rest of the line and ends the loop; e.g. pressing after 3 of
				// 20 characters shows all 20, with the dialog sound played 3 times.
				if (pressBtn){
					txt.text = progTxt.Str;
					j = progTxt.Str.Length;
				}
			}

			// Skips a frame so the press that completed the line is not also its confirmation,
			// then waits for a fresh press.
			yield return null;
			while (pressBtn == false)
				yield return null;
		}

		// With doNotCloseChatBoxAtTheEnd set, the panel, text and avatar stay visible after the
		// last line.
		if (doNotCloseChatBoxAtTheEnd == false) {
			txt.enabled = false;
			textPanel.enabled = false;
			textPanelShadow.enabled = false;
			avatarLeft.enabled = false;
			avatarRight.enabled = false;
		}

		shakeText = false;
		coroutineEnded = true;

	
	}
}
