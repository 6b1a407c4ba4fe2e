/*
 * Lowers the object by one step on request. ScrollToNextLevel records the current height and the
 * step size. Update then moves the object down at scrollSpeedY per second until it reaches start
 * minus step, and clears the step.
 */
using UnityEngine;

public class ScrollVertical3 : MonoBehaviour
{
	public float scrollSpeedY = 0.1f;

	[HideInInspector]
	public float nextLevelLength;

	private float defaultY;

	private void Start()
	{
		this.nextLevelLength = 0f;
	}

	private void Update()
	{
		if (EnemiesToPlayersLinker.GamePaused)
		{
			return;
		}
		// A zero step means idle. With a 0.31 step at 0.1 per second, the scroll takes about 3.1 s
		// and can overshoot by up to one frame's movement.
		if (this.nextLevelLength != 0f)
		{
			if (base.transform.localPosition.y > this.defaultY - this.nextLevelLength)
			{
				base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y - this.scrollSpeedY * Time.deltaTime, base.transform.localPosition.z);
			}
			else
			{
				this.nextLevelLength = 0f;
			}
		}
	}

	/// <summary>
	/// Calling this mid-scroll restarts the step from the current height.
	/// </summary>
	public void ScrollToNextLevel(float stepSize = 0.31f)
	{
		this.defaultY = base.transform.localPosition.y;
		this.nextLevelLength = stepSize;
	}
}
