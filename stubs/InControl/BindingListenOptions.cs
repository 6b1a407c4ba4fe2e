// Small replacement of the InControl package, written for this project from the game's calls.
using System;

namespace InControl
{
    /// <summary>
    /// What PlayerAction.ListenForBinding may turn into a binding, and the callbacks it calls.
    /// Pads here are all known, standard controllers without a mouse, so IncludeUnknownControllers,
    /// IncludeNonStandardControls and IncludeMouseScrollWheel are kept but change nothing.
    /// </summary>
    public class BindingListenOptions
    {
        public bool IncludeKeys = true;
        public bool IncludeControllers = true;
        public bool IncludeUnknownControllers = false;
        public bool IncludeNonStandardControls = true;
        public bool IncludeMouseButtons = false;
        public bool IncludeMouseScrollWheel = false;
        // When false, a modifier key (Shift, Control, Alt, Command...) alone is not bound.
        public bool IncludeModifiersAsFirstClassKeys = false;
        // When false, a control that another action of the same set has is not bound.
        public bool AllowDuplicateBindingsPerSet = false;

        // Called first with the control found; returning false skips it and listening goes on.
        public Func<PlayerAction, BindingSource, bool> OnBindingFound;
        // Called after the binding was added to the action.
        public Action<PlayerAction, BindingSource> OnBindingAdded;
    }
}
