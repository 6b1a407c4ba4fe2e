/*
 * Focuses the name field on start and keeps its text uppercase; the comparison avoids rewriting
 * the text on GUI events when nothing changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputFieldEnterName : MonoBehaviour {

	InputField inputField;

    // Start is called before the first frame update
    void Start()
    {
		inputField = this.GetComponent<InputField>();
        inputField.Select();
		inputField.ActivateInputField();
	}

    void OnGUI()
    {
		if (inputField.text != inputField.text.ToUpper())
		{
			inputField.text = inputField.text.ToUpper();
		}
    }
}
