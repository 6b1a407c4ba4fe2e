// Small replacement of the InControl package, written for this project from the game's calls.
namespace InControl
{
    /// <summary>
    /// A control read from the engine's input snapshot: this frame's value and the previous
    /// frame's. Nothing is stored between frames, so every read in a frame gives the same answer
    /// and a control made in the middle of a game is right from its first frame.
    /// </summary>
    public abstract class OneAxisInputControl
    {
        // A control counts as pressed above this value (keys give 1, analog controls 0..1).
        internal const float PressThreshold = 0.5f;

        internal OneAxisInputControl()
        {
        }

        // now = this frame's snapshot, otherwise the previous frame's.
        internal abstract float Read(bool now);

        public float Value
        {
            get { return Read(true); }
        }

        public bool IsPressed
        {
            get { return Read(true) > PressThreshold; }
        }

        // True only in the frame the control went down.
        public bool WasPressed
        {
            get { return IsPressed && !(Read(false) > PressThreshold); }
        }

        // True only in the frame the control went up.
        public bool WasReleased
        {
            get { return !IsPressed && Read(false) > PressThreshold; }
        }
    }
}
