/*
 * A coroutine yield instruction that stops waiting as soon as any given action was pressed, or
 * once the given seconds have run out.
 */
using UnityEngine;
using InControl;

public class CustomYieldWaitOrPressBtn : CustomYieldInstruction
{
	float sec;
	PlayerAction[] keys;

	public CustomYieldWaitOrPressBtn(float sec, params PlayerAction[] keys)
	{
		this.keys = keys;
		this.sec = sec;
	}

	public override bool keepWaiting
	{
		get
		{
			foreach (PlayerAction key in keys)
			{
				if (key.WasPressed)
				{
					return false;
				}
			}
			// The countdown only advances on polls where no key was pressed, and a sec of zero or
			// less ends the wait on the first such poll.
			sec -= Time.deltaTime;
			return sec > 0;
		}
	}
}
