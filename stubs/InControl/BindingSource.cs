// Small replacement of the InControl package, written for this project from the game's calls.
using System;
using System.Linq;
using UnityEngine;

namespace InControl
{
    /// <summary>
    /// One key or pad control bound to an action. Two sources are equal when they have the same
    /// kind and the same key or control; Name is the key's or the control's name, so it is stable
    /// for a control and different between controls.
    /// </summary>
    public abstract class BindingSource : InputControlSource
    {
        internal BindingSource()
        {
        }

        public abstract string Name { get; }

        public abstract BindingSourceType BindingSourceType { get; }

        // The key's or control's name, as written by PlayerActionSet.Save.
        internal abstract string Id { get; }

        // device: the pad a device binding reads (null reads 0); keys ignore it.
        internal abstract float Read(InputDevice device, bool now);

        public float GetValue(InputDevice inputDevice)
        {
            return Read(inputDevice, true);
        }

        public bool GetState(InputDevice inputDevice)
        {
            return Read(inputDevice, true) > OneAxisInputControl.PressThreshold;
        }

        public override bool Equals(object obj)
        {
            BindingSource other = obj as BindingSource;
            return other != null && other.BindingSourceType == BindingSourceType && other.Id == Id;
        }

        public override int GetHashCode()
        {
            return ((int)BindingSourceType * 397) ^ Id.GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }

        // Text form used by Save: "KeyBindingSource:Return", "DeviceBindingSource:Action1".
        internal string Serialize()
        {
            return BindingSourceType + ":" + Id;
        }

        // Returns null when the text is not a binding this package can read.
        internal static BindingSource Parse(string text)
        {
            int colon = text.IndexOf(':');
            if (colon < 0)
            {
                return null;
            }
            string kind = text.Substring(0, colon);
            string id = text.Substring(colon + 1);
            if (kind == BindingSourceType.KeyBindingSource.ToString())
            {
                KeyCode key;
                if (Enum.TryParse(id, false, out key) && Enum.IsDefined(typeof(KeyCode), key) && key.ToString() == id)
                {
                    return new KeyBindingSource(key);
                }
                return null;
            }
            if (kind == BindingSourceType.DeviceBindingSource.ToString() && DeviceBindingSource.IsControlName(id))
            {
                return new DeviceBindingSource(id);
            }
            return null;
        }
    }

    /// <summary>A keyboard key. Name is the KeyCode's name, e.g. "A", "Return".</summary>
    public class KeyBindingSource : BindingSource
    {
        public KeyBindingSource(KeyCode key)
        {
            Key = key;
        }

        public KeyCode Key { get; private set; }

        public override string Name
        {
            get { return Key.ToString(); }
        }

        public override BindingSourceType BindingSourceType
        {
            get { return BindingSourceType.KeyBindingSource; }
        }

        internal override string Id
        {
            get { return Key.ToString(); }
        }

        internal override float Read(InputDevice device, bool now)
        {
            bool down = now ? EngineHost.KeyNow(Key) : EngineHost.KeyBefore(Key);
            return down ? 1f : 0f;
        }
    }

    /// <summary>
    /// A pad control, named as the engine host names it: "Action1".."Action4", "Command",
    /// "DPadUp", "DPadLeft", "LeftStickLeft", "LeftBumper", ... Name is that control name.
    /// </summary>
    public class DeviceBindingSource : BindingSource
    {
        public DeviceBindingSource(string control)
        {
            if (!IsControlName(control))
            {
                throw new ArgumentException("Unknown pad control: " + control, "control");
            }
            Control = control;
        }

        public string Control { get; private set; }

        public override string Name
        {
            get { return Control; }
        }

        public override BindingSourceType BindingSourceType
        {
            get { return BindingSourceType.DeviceBindingSource; }
        }

        internal override string Id
        {
            get { return Control; }
        }

        internal override float Read(InputDevice device, bool now)
        {
            return device == null ? 0f : device.Read(Control, now);
        }

        internal static bool IsControlName(string control)
        {
            return control != null && EngineHost.PadControlNames.Contains(control);
        }
    }
}
