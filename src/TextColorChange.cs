/*
 * Cycles a Text's colour through colors, blending from each entry to the next and wrapping to the
 * first. With fewer than two colours Start leaves text null, and Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextColorChange : MonoBehaviour {
	public Color[] colors;
	public float duration;

	Text text;

	Color currentColor;
	Color targetColor;

	int indexTarget;

	float timer;

	// Use this for initialization
	void Start () {

		if (colors.Length <= 1)
			return;

		text = this.gameObject.GetComponent<Text>();

		timer = duration;
		currentColor = colors[0];

		indexTarget = 1;
		targetColor = colors[indexTarget];
	}
	
	// Update is called once per frame
	void Update () {
		if (text == null)
			return;

		if (timer > 0) {
			// Lerp clamps timer to 0..1, so the colour holds currentColor while over a second
			// remains, then blends to targetColor over the last second; with duration 0.5 it
			// starts halfway.
			Color lerpedColor = Color.Lerp(targetColor, currentColor, timer);
			text.color = lerpedColor;
			timer -= Time.deltaTime;
		} else {
			currentColor = targetColor;
			indexTarget ++;
			if(indexTarget == colors.Length)
				indexTarget = 0;
			targetColor = colors[indexTarget];
			timer = duration;
		}
	}
}
