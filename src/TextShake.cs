/*
 * Jitters a Text vertically. Shake starts ShakeUpdate every 0.01 s and schedules StopShaking after
 * shakeDuration. StopShaking cancels the jitter and restores the anchored y recorded by Shake.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Simple shake effect for Text objects.
/// </summary>
public class TextShake : MonoBehaviour {

	public bool ShakeOnStart;

	float defaultY;
	float defaultLocalY;

	Text text;
	float amplitude;

	public void Start()
	{
		text = GetComponent<Text> ();
		// -1000 marks that no shake is active; StopShaking returns early on it and sets it again
		// after restoring.
		defaultY = -1000;
		if (ShakeOnStart) {
			this.Shake (0.5f, Mathf.Infinity, 1.5f);
		}
	}

    public void Shake (float shakeMagnitude = 0.01f, float shakeDuration = 0.8f, float _amplitude = 0.05f) 
	{
		InvokeRepeating("ShakeUpdate", 0, 0.01f);
		Invoke("StopShaking", shakeDuration);

		defaultY = text.rectTransform.anchoredPosition.y;
		defaultLocalY = text.transform.localPosition.y;

		amplitude = _amplitude;
	}

	void ShakeUpdate(){
		if (amplitude > 0) {
			float randomAmplitude = Random.value * amplitude * 2 - amplitude;
			text.transform.localPosition = new Vector3 (text.transform.localPosition.x, randomAmplitude + text.transform.localPosition.y, text.transform.localPosition.z);
		}

		// Each tick adds a random offset in -amplitude..amplitude; once the drift from the
		// starting local y exceeds amplitude it snaps back, keeping the text in that band.
		if (Mathf.Abs (text.transform.localPosition.y - defaultLocalY) > amplitude) {
			text.transform.localPosition = new Vector3 (text.transform.localPosition.x, defaultLocalY, text.transform.localPosition.z);
		}
	}

    public void StopShaking()
    {
		if (defaultY == -1000)
			return;
		
		CancelInvoke ("ShakeUpdate");

		text.rectTransform.anchoredPosition = new Vector2(text.rectTransform.anchoredPosition.x, defaultY);

		defaultY = -1000;
    }
}
