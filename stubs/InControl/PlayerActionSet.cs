// Small replacement of the InControl package, written for this project from the game's calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace InControl
{
    /// <summary>
    /// A group of named actions (made by a subclass with CreatePlayerAction). Device ties the set's
    /// pad bindings to one pad; null reads the most recently used pad. A set registers nothing
    /// anywhere, so one that is dropped costs nothing.
    /// </summary>
    public abstract class PlayerActionSet
    {
        private readonly List<PlayerAction> actions = new List<PlayerAction>();

        protected PlayerActionSet()
        {
            Actions = actions.AsReadOnly();
            ListenOptions = new BindingListenOptions();
        }

        public ReadOnlyCollection<PlayerAction> Actions { get; private set; }

        public InputDevice Device { get; set; }

        public BindingListenOptions ListenOptions { get; set; }

        // The action of this set that is listening for a binding, if any.
        internal PlayerAction ListeningAction { get; set; }

        protected PlayerAction CreatePlayerAction(string name)
        {
            if (string.IsNullOrEmpty(name) || name.IndexOfAny(new[] { ';', '=', ',', ':' }) >= 0)
            {
                throw new ArgumentException("Action names are non-empty and hold none of ; = , :", "name");
            }
            foreach (PlayerAction existing in actions)
            {
                if (existing.Name == name)
                {
                    throw new ArgumentException("The set has an action named " + name + " already.", "name");
                }
            }
            PlayerAction action = new PlayerAction(name, this);
            actions.Add(action);
            return action;
        }

        /// <summary>
        /// The bindings of every action, in order, as one line of plain text (no quotes, no
        /// newlines): "Punch=KeyBindingSource:Z,DeviceBindingSource:Action1;Kick=...;Up=".
        /// Device and ListenOptions are not saved.
        /// </summary>
        public string Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (PlayerAction action in actions)
            {
                if (text.Length > 0)
                {
                    text.Append(';');
                }
                text.Append(action.Name).Append('=');
                for (int i = 0; i < action.Bindings.Count; i++)
                {
                    if (i > 0)
                    {
                        text.Append(',');
                    }
                    text.Append(action.Bindings[i].Serialize());
                }
            }
            return text.ToString();
        }

        /// <summary>
        /// Replaces the bindings of the actions named in text made by Save. Actions the text does
        /// not name keep theirs, names the set does not have are skipped, Device and ListenOptions
        /// are kept. Null, empty or malformed text changes nothing.
        /// </summary>
        public void Load(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            List<KeyValuePair<string, List<BindingSource>>> parsed = new List<KeyValuePair<string, List<BindingSource>>>();
            foreach (string entry in data.Split(';'))
            {
                int equals = entry.IndexOf('=');
                if (equals <= 0)
                {
                    return;
                }
                List<BindingSource> list = new List<BindingSource>();
                string rest = entry.Substring(equals + 1);
                if (rest.Length > 0)
                {
                    foreach (string item in rest.Split(','))
                    {
                        BindingSource binding = BindingSource.Parse(item);
                        if (binding == null)
                        {
                            return;
                        }
                        if (!list.Contains(binding))
                        {
                            list.Add(binding);
                        }
                    }
                }
                parsed.Add(new KeyValuePair<string, List<BindingSource>>(entry.Substring(0, equals), list));
            }
            foreach (KeyValuePair<string, List<BindingSource>> entry in parsed)
            {
                foreach (PlayerAction action in actions)
                {
                    if (action.Name == entry.Key)
                    {
                        action.ReplaceBindings(entry.Value);
                    }
                }
            }
        }
    }
}
