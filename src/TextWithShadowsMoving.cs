/*
 * Drives a text and two shadow copies as one group. The main Text is child 1 and the shadows are
 * the two children of child 0, each carrying a TextRotate and a TextColorChange. Start copies
 * defaultText to all three and sets their step delay. Update re-applies the direction from
 * sensHoraire every frame, so changing that field reverses all three.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextWithShadowsMoving : MonoBehaviour {
	public string defaultText = "start";
	public bool sensHoraire = true;
	public float turningSpeed = 0.4f;

	Text txt;
	Text shadow1;
	Text shadow2;

	TextRotate txtRotate;
	TextRotate shadow1Rotate;
	TextRotate shadow2Rotate;

	TextColorChange txtColorChange;
	TextColorChange shadow1ColorChange;
	TextColorChange shadow2ColorChange;

	// Use this for initialization
	void Start () {
		txt = transform.GetChild (1).GetComponent <Text>();
		shadow1 = transform.GetChild (0).GetChild (0).GetComponent<Text>();
		shadow2 = transform.GetChild (0).GetChild (1).GetComponent<Text>();

		txtRotate =  txt.GetComponent<TextRotate>();
		shadow1Rotate =  shadow1.GetComponent<TextRotate>();
		shadow2Rotate =  shadow2.GetComponent<TextRotate>();

		txtColorChange = txt.GetComponent<TextColorChange> ();
		shadow1ColorChange = shadow1.GetComponent<TextColorChange> ();
		shadow2ColorChange = shadow2.GetComponent<TextColorChange> ();

		ChangeText (defaultText);
		TurningSpeed (turningSpeed);
	}
	
	// Update is called once per frame
	void Update () {
		
		// The ChangeRotation calls return at once when the direction is unchanged, but nbPixel is
		// set every frame, so a 0 from StopTurning lasts only until the next Update.
		if(!sensHoraire)
			TourneAntihoraire();
		else
			TourneHoraire();
		
	}

	public void ChangeText(string str)
	{
		txt.text = str;
		shadow1.text = str;
		shadow2.text = str;
	}

	public void StopTurning()
	{
		txtRotate.nbPixel = 0;
		shadow1Rotate.nbPixel = 0;
		shadow2Rotate.nbPixel = 0;
	}

	public void TourneHoraire()
	{
		txtRotate.nbPixel = 4;
		txtRotate.ChangeRotationToHoraire ();
		// Shadows move 2 units per leg against 4 for the text, so they trace a smaller square.
		shadow1Rotate.nbPixel = 2;
		shadow1Rotate.ChangeRotationToHoraire ();
		shadow2Rotate.nbPixel = 2;
		shadow2Rotate.ChangeRotationToHoraire ();
	}

	public void TourneAntihoraire()
	{
		txtRotate.nbPixel = 4;
		txtRotate.ChangeRotationToAntihoraire ();
		shadow1Rotate.nbPixel = 2;
		shadow1Rotate.ChangeRotationToAntihoraire ();
		shadow2Rotate.nbPixel = 2;
		shadow2Rotate.ChangeRotationToAntihoraire ();
	}

	public void SwapColorSpeed(float speed)
	{
		txtColorChange.duration = speed;
		shadow1ColorChange.duration = speed;
		shadow2ColorChange.duration = speed;
	}

	public void TurningSpeed(float speed)
	{
		txtRotate.duration = speed;
		// Shadows wait twice as long per tick; with speed 0.4 the text steps every 0.4 s and the
		// shadows every 0.8 s.
		shadow1Rotate.duration = speed * 2;
		shadow2Rotate.duration = speed * 2;
	}
}
