using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Converts the Text to upper case every frame. It only writes when the text differs, to avoid
/// rebuilding it every frame.
/// </summary>
public class ForceUppercase : MonoBehaviour
{
    private Text txt;

    // Start is called before the first frame update
    void Start()
    {
        txt = this.GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if (txt.text != txt.text.ToUpper())
        {
            txt.text = txt.text.ToUpper();
        }
    }
}
