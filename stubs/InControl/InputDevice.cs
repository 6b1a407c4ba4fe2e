// Small replacement of the InControl package, written for this project from the game's calls.
using UnityEngine;

namespace InControl
{
    /// <summary>
    /// One pad the engine host connected (InputManager.Devices). The object stays the same while
    /// the pad stays connected; after a disconnect it reads 0.
    /// </summary>
    public class InputDevice
    {
        internal InputDevice(int slot, string name)
        {
            Slot = slot;
            Name = name ?? string.Empty;
            Action1 = new InputControl(this, "Action1");
            Action2 = new InputControl(this, "Action2");
            Action3 = new InputControl(this, "Action3");
            Action4 = new InputControl(this, "Action4");
            Command = new InputControl(this, "Command");
            DPadLeft = new InputControl(this, "DPadLeft");
            DPadRight = new InputControl(this, "DPadRight");
            AnyButton = new InputControl(this, null);
        }

        // The engine host's pad id.
        internal int Slot { get; private set; }

        public string Name { get; private set; }

        public InputControl Action1 { get; private set; }
        public InputControl Action2 { get; private set; }
        public InputControl Action3 { get; private set; }
        public InputControl Action4 { get; private set; }
        public InputControl DPadLeft { get; private set; }
        public InputControl DPadRight { get; private set; }

        // Any button held: face buttons, Command, bumpers and triggers (not the D-pad or sticks).
        public InputControl AnyButton { get; private set; }

        private InputControl Command { get; set; }

        // The Start/Menu button went down this frame.
        public bool CommandWasPressed
        {
            get { return Command.WasPressed; }
        }

        internal float Read(string control, bool now)
        {
            if (!InputManager.IsAttached(this))
            {
                return 0f;
            }
            if (control != null)
            {
                return now ? EngineHost.PadNow(Slot, control) : EngineHost.PadBefore(Slot, control);
            }
            float value = 0f;
            foreach (string name in EngineHost.PadControlNames)
            {
                if (name.StartsWith("DPad") || name.Contains("Stick"))
                {
                    continue;
                }
                float v = now ? EngineHost.PadNow(Slot, name) : EngineHost.PadBefore(Slot, name);
                if (v > value)
                {
                    value = v;
                }
            }
            return value;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>A control of one pad; control null stands for "any button".</summary>
    public class InputControl : OneAxisInputControl
    {
        private readonly InputDevice device;
        private readonly string control;

        internal InputControl(InputDevice device, string control)
        {
            this.device = device;
            this.control = control;
        }

        internal override float Read(bool now)
        {
            return device.Read(control, now);
        }
    }
}
