// Small replacement of the InControl package, written for this project from the game's calls.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl
{
    /// <summary>
    /// A named action of a PlayerActionSet with its bindings, in order. Value is the largest value
    /// of its bindings (keys give 1; pad controls read the set's Device, or the most recently used
    /// pad when Device is null).
    /// </summary>
    public class PlayerAction : OneAxisInputControl
    {
        private readonly PlayerActionSet owner;
        private readonly List<BindingSource> bindings = new List<BindingSource>();

        // Listening: controls that went down in the last tick, looked at in the next one.
        private bool listening;
        private int listenCount;
        private List<Candidate> pending = new List<Candidate>();

        internal PlayerAction(string name, PlayerActionSet owner)
        {
            Name = name;
            this.owner = owner;
            Bindings = bindings.AsReadOnly();
        }

        // The key of the action's bindings in PlayerActionSet.Save/Load.
        internal string Name { get; private set; }

        public ReadOnlyCollection<BindingSource> Bindings { get; private set; }

        internal override float Read(bool now)
        {
            if (bindings.Count == 0)
            {
                return 0f;
            }
            InputDevice device = owner.Device ?? InputManager.ActiveDevice;
            float value = 0f;
            foreach (BindingSource binding in bindings)
            {
                float v = binding.Read(device, now);
                if (v > value)
                {
                    value = v;
                }
            }
            return value;
        }

        // Adds the binding at the end unless the action has it already.
        public void AddDefaultBinding(BindingSource binding)
        {
            if (binding != null && !bindings.Contains(binding))
            {
                bindings.Add(binding);
            }
        }

        public void ClearBindings()
        {
            bindings.Clear();
        }

        internal void ReplaceBindings(List<BindingSource> list)
        {
            bindings.Clear();
            bindings.AddRange(list);
        }

        /// <summary>
        /// Starts listening: a key or pad control allowed by the set's ListenOptions that goes down
        /// after this call becomes a binding. The press is seen by the game's scripts in its own
        /// frame and turned into a binding at the next frame's start (before any Update): then
        /// OnBindingFound is called, the binding is added, listening stops and the OnBindingAdded
        /// callback current at that moment is called. Only one action of a set listens at a time.
        /// </summary>
        public void ListenForBinding()
        {
            if (owner.ListeningAction != null && owner.ListeningAction != this)
            {
                owner.ListeningAction.StopListeningForBinding();
            }
            owner.ListeningAction = this;
            listening = true;
            listenCount++;
            pending.Clear();
            InputManager.AddListener(this);
        }

        // Safe to call when not listening, and twice.
        public void StopListeningForBinding()
        {
            if (owner.ListeningAction == this)
            {
                owner.ListeningAction = null;
            }
            listening = false;
            pending.Clear();
            InputManager.RemoveListener(this);
        }

        // Called by InputManager once per frame, right after the input snapshot.
        internal void TickListener()
        {
            if (!listening)
            {
                return;
            }
            int listen = listenCount;
            List<Candidate> found = pending;
            pending = new List<Candidate>();
            foreach (Candidate candidate in found)
            {
                BindingListenOptions options = owner.ListenOptions ?? new BindingListenOptions();
                if (!Allowed(candidate, options))
                {
                    continue;
                }
                if (options.OnBindingFound != null && !options.OnBindingFound(this, candidate.Source))
                {
                    continue;
                }
                AddDefaultBinding(candidate.Source);
                if (listen == listenCount)
                {
                    StopListeningForBinding();
                }
                options = owner.ListenOptions;
                if (options != null && options.OnBindingAdded != null)
                {
                    options.OnBindingAdded(this, candidate.Source);
                }
                return;
            }
            if (listening && listen == listenCount)
            {
                Capture();
            }
        }

        // Every key and pad control that went down in this frame's snapshot.
        private void Capture()
        {
            foreach (KeyCode key in EngineHost.KeysDownNow)
            {
                if (!EngineHost.KeyBefore(key))
                {
                    pending.Add(new Candidate(new KeyBindingSource(key), -1));
                }
            }
            foreach (int pad in EngineHost.Pads)
            {
                foreach (string control in EngineHost.PadControlsDownNow(pad))
                {
                    if (EngineHost.PadBefore(pad, control) <= PressThreshold && DeviceBindingSource.IsControlName(control))
                    {
                        pending.Add(new Candidate(new DeviceBindingSource(control), pad));
                    }
                }
            }
        }

        private bool Allowed(Candidate candidate, BindingListenOptions options)
        {
            KeyBindingSource keySource = candidate.Source as KeyBindingSource;
            if (keySource != null)
            {
                string key = keySource.Name;
                if (!options.IncludeKeys || key.StartsWith("Joystick"))
                {
                    return false;
                }
                if (key.StartsWith("Mouse") && !options.IncludeMouseButtons)
                {
                    return false;
                }
                if (IsModifier(key) && !options.IncludeModifiersAsFirstClassKeys)
                {
                    return false;
                }
            }
            else
            {
                if (!options.IncludeControllers)
                {
                    return false;
                }
                if (owner.Device != null && !InputManager.IsAttachedAt(owner.Device, candidate.Pad))
                {
                    return false;
                }
            }
            if (!options.AllowDuplicateBindingsPerSet)
            {
                foreach (PlayerAction other in owner.Actions)
                {
                    if (other != this && other.bindings.Contains(candidate.Source))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private static bool IsModifier(string key)
        {
            switch (key)
            {
                case "LeftShift": case "RightShift":
                case "LeftControl": case "RightControl":
                case "LeftAlt": case "RightAlt": case "AltGr":
                case "LeftCommand": case "RightCommand":
                case "LeftApple": case "RightApple":
                case "LeftWindows": case "RightWindows":
                case "LeftMeta": case "RightMeta":
                    return true;
                default:
                    return false;
            }
        }

        private struct Candidate
        {
            public readonly BindingSource Source;
            public readonly int Pad;   // -1 for keys

            public Candidate(BindingSource source, int pad)
            {
                Source = source;
                Pad = pad;
            }
        }
    }
}
