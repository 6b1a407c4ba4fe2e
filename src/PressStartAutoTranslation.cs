using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets the title prompt text from translation line 110 once, at Start, so a later language change
/// is not shown.
/// </summary>
public class PressStartAutoTranslation : MonoBehaviour
{
    private Text text;
    private GlobalDataManager globalDataManager;

    // Use this for initialization
    void Start()
    {
        text = GetComponent<Text>();
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        text.text = globalDataManager.GetComponent<LangRecords>().GetLine(110);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
