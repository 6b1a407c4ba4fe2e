/*
 * Enums for button press state and the four player slots.
 */
namespace XInputDotNetPure
{
	public enum ButtonState
	{
		Pressed, Released
	}


	public enum PlayerIndex
	{
		One, Two, Three, Four
	}
}
