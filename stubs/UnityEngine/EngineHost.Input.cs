// Stand-in for the Unity engine: the host's input side (keyboard and pads), read once per frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        static readonly string[] padControlNames =
        {
            "Action1", "Action2", "Action3", "Action4", "Command",
            "DPadUp", "DPadDown", "DPadLeft", "DPadRight",
            "LeftStickUp", "LeftStickDown", "LeftStickLeft", "LeftStickRight",
            "LeftBumper", "RightBumper", "LeftTrigger", "RightTrigger",
        };

        // What the "hardware" does now (host side).
        static readonly HashSet<KeyCode> hwKeys = new HashSet<KeyCode>();
        static readonly List<int> hwPads = new List<int>();
        static readonly Dictionary<int, string> hwPadNames = new Dictionary<int, string>();
        static readonly Dictionary<int, Dictionary<string, float>> hwPadValues = new Dictionary<int, Dictionary<string, float>>();

        // Snapshots: this frame's and the previous frame's.
        static HashSet<KeyCode> keysNow = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysBefore = new HashSet<KeyCode>();
        static List<int> padsNow = new List<int>();
        static Dictionary<int, string> padNamesNow = new Dictionary<int, string>();
        static Dictionary<int, Dictionary<string, float>> padValuesNow = new Dictionary<int, Dictionary<string, float>>();
        static Dictionary<int, Dictionary<string, float>> padValuesBefore = new Dictionary<int, Dictionary<string, float>>();

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) hwKeys.Add(key); else hwKeys.Remove(key);
        }

        public static void ConnectPad(int pad, string name)
        {
            if (!hwPads.Contains(pad))
            {
                hwPads.Add(pad);
                hwPadValues[pad] = new Dictionary<string, float>();
            }
            hwPadNames[pad] = name;
        }

        public static void DisconnectPad(int pad)
        {
            hwPads.Remove(pad);
            hwPadNames.Remove(pad);
            hwPadValues.Remove(pad);
        }

        public static void SetPadControl(int pad, string control, float value)
        {
            if (Array.IndexOf(padControlNames, control) < 0)
                throw new ArgumentException("unknown pad control: " + control, nameof(control));
            if (!hwPadValues.TryGetValue(pad, out var values))
                throw new InvalidOperationException("pad " + pad + " is not connected");
            values[control] = Math.Clamp(value, 0f, 1f);
        }

        public static bool KeyNow(KeyCode key) => keysNow.Contains(key);
        public static bool KeyBefore(KeyCode key) => keysBefore.Contains(key);

        public static IReadOnlyList<int> Pads => padsNow.AsReadOnly();

        public static string PadName(int pad) => padNamesNow.TryGetValue(pad, out var name) ? name : null;

        public static float PadNow(int pad, string control) => Read(padValuesNow, pad, control);
        public static float PadBefore(int pad, string control) => Read(padValuesBefore, pad, control);

        public static IEnumerable<KeyCode> KeysDownNow => keysNow.OrderBy(k => (int)k).ToArray();

        public static IEnumerable<string> PadControlsDownNow(int pad) =>
            padControlNames.Where(c => PadNow(pad, c) > 0.5f).ToArray();

        public static IReadOnlyList<string> PadControlNames => padControlNames;

        static float Read(Dictionary<int, Dictionary<string, float>> snapshot, int pad, string control) =>
            snapshot.TryGetValue(pad, out var values) && values.TryGetValue(control, out var v) ? v : 0f;

        internal static void SnapshotInput()
        {
            keysBefore = keysNow;
            keysNow = new HashSet<KeyCode>(hwKeys);
            padValuesBefore = padValuesNow;
            padValuesNow = hwPadValues.ToDictionary(p => p.Key, p => new Dictionary<string, float>(p.Value));
            padsNow = new List<int>(hwPads);
            padNamesNow = new Dictionary<int, string>(hwPadNames);
        }

        internal static void ResetLeaves()
        {
            hwKeys.Clear();
            hwPads.Clear();
            hwPadNames.Clear();
            hwPadValues.Clear();
            keysNow = new HashSet<KeyCode>();
            keysBefore = new HashSet<KeyCode>();
            padsNow = new List<int>();
            padNamesNow = new Dictionary<int, string>();
            padValuesNow = new Dictionary<int, Dictionary<string, float>>();
            padValuesBefore = new Dictionary<int, Dictionary<string, float>>();
            Screen.ResetToDefault();
            Random.InitState(0);
            PlayerPrefs.Reload();
        }
    }
}
