/*
 * Cycles the sprite's color through the colors array, blending from each entry to the next and
 * wrapping back to the first.
 */
using UnityEngine;

public class SpriteColorChange : MonoBehaviour
{
	public Color[] colors;

	public float duration;

	private Color currentColor;
	private Color targetColor;

	private int indexTarget;

	private float timer;

	void Start()
	{
		if (colors.Length <= 1) return;
		timer = duration;
		currentColor = colors[0];
		indexTarget = 1;
		targetColor = colors[indexTarget];
	}

	void Update()
	{
		if (timer > 0)
		{
			// Lerp clamps timer to 0..1, so with a duration of 3 the color holds for two seconds
			// and then blends during the last one.
			Color color = Color.Lerp(targetColor, currentColor, timer);
			GetComponent<SpriteRenderer>().color = color;
			timer -= Time.deltaTime;
		}
		else
		{
			if (colors.Length == 0) return;
			currentColor = targetColor;
			indexTarget++;
			if (indexTarget == colors.Length) indexTarget = 0;
			targetColor = colors[indexTarget];
			timer = duration;
		}
	}
}
