/*
 * Moves its object around a square in its own axes, one unit per tick with duration seconds
 * between ticks. The Horaire coroutine moves right, up, left, down, and the Antihoraire one moves
 * left, up, right, down, the same loop in reverse. Each coroutine sets the next leg in x and y
 * when translatePixel reports the previous one finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TextRotate : MonoBehaviour {
	public int nbPixel = 1;
	public float duration = 0.01f;

	public bool sensHoraire = true;

	Coroutine coroutine;

	/// <summary>
	/// 0 means not started; otherwise it selects which leg is set once the current one ends, shared
	/// by both coroutines.
	/// </summary>
	int phase;

	int x;
	int y;

	void Awake()
	{
		init();
	}

	void OnEnable()
	{
		init ();
	}

	/// <summary>
	/// Runs from Awake and OnEnable; any running coroutine is stopped first so only one moves the
	/// object.
	/// </summary>
	void init()
	{
		if(coroutine != null)
			StopCoroutine (coroutine);
		
		if(sensHoraire)
			coroutine = StartCoroutine (UpdateTextHoraire ());
		else
			coroutine = StartCoroutine (UpdateTextAntihoraire ());
	}

	/// <summary>
	/// Swaps coroutines without resetting phase, x or y, so the unfinished leg completes before the
	/// new order takes over.
	/// </summary>
	public void ChangeRotationToHoraire()
	{
		if (sensHoraire)
			return;

		sensHoraire = true;

		StopCoroutine (coroutine);
		coroutine = StartCoroutine (UpdateTextHoraire ());
	}

	public void ChangeRotationToAntihoraire()
	{
		if (!sensHoraire)
			return;
		
		sensHoraire = false;

		StopCoroutine (coroutine);
		coroutine = StartCoroutine (UpdateTextAntihoraire ());
	}	

	IEnumerator UpdateTextAntihoraire()
	{
		while (true) {
			switch (phase) {
			case 0:
				y = 0;
				x = -nbPixel;
				phase = 3;
				break;

			case 1:
				if (translatePixel ()) {
					x = 0;
					y = -nbPixel;
					phase = 2;
				}
				break;

			case 2:
				if (translatePixel ()) {
					y = 0;
					x = -nbPixel;
					phase = 3;
				}
				break;

			case 3:
				if (translatePixel ()) {
					x = 0;
					y = nbPixel;
					phase = 4;
				}
				break;

			case 4:
				if (translatePixel ()) {
					x = nbPixel;
					y = 0;
					phase = 1;
				}
				break;
			}

			yield return new WaitForSeconds (duration);
		}
	}

	IEnumerator UpdateTextHoraire()
	{
		while (true) {
			switch (phase) {
			case 0:
				x = nbPixel;
				y = 0;
				phase = 1;
				break;

			case 4:
				if (translatePixel ()) {
					x = 0;
					y = -nbPixel;
					phase = 1;
				}
				break;

			case 3:
				if (translatePixel ()) {
					y = 0;
					x = -nbPixel;
					phase = 4;
				}
				break;

			case 2:
				if (translatePixel ()) {
					x = 0;
					y = nbPixel;
					phase = 3;
				}
				break;

			case 1:
				if (translatePixel ()) {
					x = nbPixel;
					y = 0;
					phase = 2;
				}
				break;
			}

			yield return new WaitForSeconds (duration);
		}
	}

	/// <summary>
	/// Moves one unit per call, x before y, returning true only when both are zero. E.g. x=2 takes
	/// three calls: two moves, then true. With nbPixel 0 nothing moves.
	/// </summary>
	bool translatePixel()
	{
		if (x != 0) {
			if (x < 0) {
				transform.Translate (-1, 0, 0);
				x++;
			} else {
				transform.Translate (1, 0, 0);
				x--;
			}

			return false;
		}

		if (y != 0) {
			if (y < 0) {
				transform.Translate (0, -1, 0);
				y++;
			} else {
				transform.Translate (0, 1, 0);
				y--;
			}

			return false;
		}

		return true;
	}

}
