// Stand-in for the Unity engine: the UI components (nothing is drawn; values are held).
using System;
using System.Text;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string value = "";

        public string text { get => value; set => this.value = value ?? ""; }
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }

        // No font metrics: each character is half the font size wide.
        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in value.Split('\n')) longest = Math.Max(longest, line.Length);
                return longest * fontSize * 0.5f;
            }
        }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public void Select() { }
    }

    // A single-line field. While focused (ActivateInputField) it takes the keys pressed this frame:
    // letters (upper case with a shift held), digits, space, '-', '.'; Backspace deletes;
    // Return, KeypadEnter or Escape end the editing. The text is shown in textComponent.
    public class InputField : Selectable
    {
        string value = "";

        public Text textComponent;

        public bool isFocused { get; private set; }

        public string text
        {
            get => value;
            set
            {
                this.value = value ?? "";
                if (textComponent != null) textComponent.text = this.value;
            }
        }

        public void ActivateInputField() => isFocused = true;
        public void DeactivateInputField() => isFocused = false;

        void Update()
        {
            if (!isFocused) return;
            var typed = new StringBuilder(value);
            bool shift = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
            foreach (KeyCode key in EngineHost.KeysDownNow)
            {
                if (!Input.GetKeyDown(key)) continue;
                if (key >= KeyCode.A && key <= KeyCode.Z) typed.Append((char)((shift ? 'A' : 'a') + (key - KeyCode.A)));
                else if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9) typed.Append((char)('0' + (key - KeyCode.Alpha0)));
                else if (key >= KeyCode.Keypad0 && key <= KeyCode.Keypad9) typed.Append((char)('0' + (key - KeyCode.Keypad0)));
                else if (key == KeyCode.Space) typed.Append(' ');
                else if (key == KeyCode.Minus || key == KeyCode.KeypadMinus) typed.Append('-');
                else if (key == KeyCode.Period || key == KeyCode.KeypadPeriod) typed.Append('.');
                else if (key == KeyCode.Backspace && typed.Length > 0) typed.Length--;
                else if (key == KeyCode.Return || key == KeyCode.KeypadEnter || key == KeyCode.Escape) { isFocused = false; break; }
            }
            if (typed.ToString() != value) text = typed.ToString();
        }
    }
}
