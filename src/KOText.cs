/*
 * Shows one player's KO message. It stays hidden while the player is alive. After death it shows a
 * blinking prompt while lives remain, otherwise a continue countdown, and Game Over once the
 * player reaches game over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KOText : MonoBehaviour {

	public float continueDuration = 1f;
	public float blinkDuration = 0.5f;

	public string playerName = "player1";

	LangRecords langRecords;

	PlayableChar player;
	Text txt;
	int compteur;

	Coroutine coroutine;

	// Use this for initialization
	void Start () {
		txt = GetComponent<Text>();
		player = GameObject.Find(playerName + "_wrapper/animator").GetComponent<PlayableChar>();
		langRecords = GameObject.Find("GlobalDataManager").GetComponent<LangRecords>();
	}
	
	// Update is called once per frame
	void Update () {
		if (!player.IsDead)
		{
			txt.enabled = false;

			if (coroutine != null)
			{
				StopCoroutine(coroutine);
				coroutine = null;
			}
		}
		else
		{
			if (player.GameOver)
			{
				StopContinueText();
				txt.text = "Game Over";
			}
			else
			{
				// A coroutine starts only once per death, since coroutine stays set until the
				// player is alive again.
				if (coroutine == null)
				{
					txt.enabled = true;

					if (player.Lifes > 0)
					{
						txt.text = langRecords.GetLine(91); //"Insert Coin";
						coroutine = StartCoroutine(BlinkTextUpdate());
					}
					else if (player.Continues > 0)
					{
						StartContinueText();
					}
				}
			}
		}
	}

	IEnumerator BlinkTextUpdate()
	{
		while (true)
		{
			txt.enabled = !txt.enabled;
			yield return new WaitForSeconds(blinkDuration);
		}
	}

	public void StartContinueText()
	{
		StopContinueText();
		coroutine = StartCoroutine(ConitnueTextUpdate());
	}

	public void StopContinueText()
	{
		if (coroutine != null) {
			StopCoroutine(coroutine);
		}
		// Resets the countdown so the next continue prompt starts again from 10.
		compteur = 10;
	}
	
	IEnumerator ConitnueTextUpdate()
	{
		// Counts from 10 down through 0, giving eleven displays of continueDuration seconds each,
		// then forces game over.
		while (compteur >= 0)
		{
			txt.text = langRecords.GetLine(92) //"CONTINUE("
				+ player.Continues
				+ langRecords.GetLine(93) //"/3)?\n"
				+ compteur;

			yield return new WaitForSeconds(continueDuration);
			compteur--;
		}
		player.ActivateGameOver();
		txt.text = "Game Over";
	}
}
