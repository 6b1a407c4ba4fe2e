/*
 * Cycles an Image's color through colors in a loop, fading from each color toward the next in
 * 0.1-second steps until stopped; fewer than two colors does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageColorChange : MonoBehaviour {
	public Color[] colors;
	public float duration;

	Image image;
	Color currentColor;
	Color targetColor;
	int indexTarget;

	Coroutine coroutine;
	float timer;

	// Use this for initialization
	void Start () {
		image = this.gameObject.GetComponent<Image>();
	}

	public void startImageColorChange()
	{
		if (colors.Length <= 1)
			return;

		timer = duration;

		currentColor = colors[0];
		indexTarget = 1;
		targetColor = colors[indexTarget];
		
		if (coroutine != null)
		{
			StopCoroutine(coroutine);
		}
		coroutine = StartCoroutine(updateImageColorCHange());
	}

	IEnumerator updateImageColorCHange()
	{
		while (true)
		{
			while (timer > 0)
			{
				// timer is the Lerp weight, clamped to 0..1, so the fade moves only once timer
				// falls below 1. With duration 1 a fade takes about ten steps, roughly one second.
				Color newColor = Color.Lerp(targetColor, currentColor, timer);
				image.color = newColor;
				timer -= 0.1f;
				yield return new WaitForSeconds(0.1f);
			}
			currentColor = targetColor;
			indexTarget++;
			if (indexTarget == colors.Length)
			{
				indexTarget = 0;
			}
			targetColor = colors[indexTarget];

			timer = duration;
		}
	}

	public void stopImageColorChange()
	{
		if (coroutine != null)
		{
			StopCoroutine(coroutine);
		}
	}
}
