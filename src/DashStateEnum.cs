/// <summary>
/// Values of the animator int "dashState": a double tap to the left or to the right starts a dash
/// that way.
/// </summary>
public enum DashStateEnum
{
    NoDash = 0,
    clickingLeft = 1,
    clickingRight = 2
}
