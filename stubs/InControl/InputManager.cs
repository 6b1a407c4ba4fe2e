// Small replacement of the InControl package, written for this project from the game's calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl
{
    /// <summary>
    /// The connected pads, read from the engine's input snapshot. The keyboard is not a device.
    /// Ticks once per frame from EngineHost.BeforeUpdate (right after the snapshot): keeps the
    /// device list, the most recently used pad, and the actions listening for a binding.
    /// An engine reset (EngineHost.Reset clears the BeforeUpdate subscribers) is noticed at the
    /// next use by EngineHost.ResetCount, and everything is then built anew.
    /// </summary>
    public static class InputManager
    {
        private static readonly Action tick = Tick;
        private static bool started;
        private static int resetCount;
        // slot -> device, detached ones included so that a pad plugged back in the same slot
        // under the same name gets its old object back.
        private static readonly Dictionary<int, InputDevice> bySlot = new Dictionary<int, InputDevice>();
        private static readonly List<InputDevice> attached = new List<InputDevice>();
        private static ReadOnlyCollection<InputDevice> devices = new List<InputDevice>().AsReadOnly();
        private static InputDevice lastUsed;
        private static readonly List<PlayerAction> listeners = new List<PlayerAction>();

        /// <summary>Connected pads in connect order; one object per pad while it stays connected.</summary>
        public static ReadOnlyCollection<InputDevice> Devices
        {
            get
            {
                Sync();
                return devices;
            }
        }

        // The pad a control last went down on; the first connected pad until one was used.
        internal static InputDevice ActiveDevice
        {
            get
            {
                Sync();
                if (lastUsed != null && attached.Contains(lastUsed))
                {
                    return lastUsed;
                }
                return attached.Count > 0 ? attached[0] : null;
            }
        }

        internal static bool IsAttached(InputDevice device)
        {
            Sync();
            return attached.Contains(device);
        }

        internal static bool IsAttachedAt(InputDevice device, int slot)
        {
            return device.Slot == slot && IsAttached(device);
        }

        internal static void AddListener(PlayerAction action)
        {
            Sync();
            if (!listeners.Contains(action))
            {
                listeners.Add(action);
            }
        }

        internal static void RemoveListener(PlayerAction action)
        {
            listeners.Remove(action);
        }

        // Starts afresh on first use and after an engine reset.
        private static void Sync()
        {
            if (started && resetCount == EngineHost.ResetCount)
            {
                return;
            }
            started = true;
            resetCount = EngineHost.ResetCount;
            bySlot.Clear();
            attached.Clear();
            devices = new List<InputDevice>().AsReadOnly();
            lastUsed = null;
            listeners.Clear();
            EngineHost.BeforeUpdate -= tick;
            EngineHost.BeforeUpdate += tick;
            Refresh();
        }

        private static void Tick()
        {
            if (!started)
            {
                return;
            }
            Refresh();
            foreach (PlayerAction action in listeners.ToArray())
            {
                action.TickListener();
            }
        }

        // Reads the snapshot: the connected pads, and the pad a control went down on.
        private static void Refresh()
        {
            List<InputDevice> now = new List<InputDevice>();
            foreach (int slot in EngineHost.Pads)
            {
                string name = EngineHost.PadName(slot) ?? string.Empty;
                InputDevice device;
                if (!bySlot.TryGetValue(slot, out device) || device.Name != name)
                {
                    device = new InputDevice(slot, name);
                    bySlot[slot] = device;
                }
                now.Add(device);
            }
            if (!SameList(now, attached))
            {
                attached.Clear();
                attached.AddRange(now);
                devices = new List<InputDevice>(now).AsReadOnly();
            }
            foreach (InputDevice device in attached)
            {
                if (WentDown(device.Slot) && (lastUsed == null || lastUsed == device || !attached.Contains(lastUsed) || !WentDown(lastUsed.Slot)))
                {
                    lastUsed = device;
                }
            }
        }

        private static bool WentDown(int slot)
        {
            foreach (string control in EngineHost.PadControlsDownNow(slot))
            {
                if (EngineHost.PadBefore(slot, control) <= OneAxisInputControl.PressThreshold)
                {
                    return true;
                }
            }
            return false;
        }

        private static bool SameList(List<InputDevice> a, List<InputDevice> b)
        {
            if (a.Count != b.Count)
            {
                return false;
            }
            for (int i = 0; i < a.Count; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
