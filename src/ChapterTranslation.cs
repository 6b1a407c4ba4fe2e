/*
 * Sets this Text to the localized chapter word followed by a space and chapitreNb.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChapterTranslation : MonoBehaviour
{
	public int chapitreNb;
	private GlobalDataManager globalDataManager;

    // Start is called before the first frame update
    void Start()
    {
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
		string txt = globalDataManager.GetComponent<LangRecords>().GetLine(94) + " " + chapitreNb;
		GetComponent<Text>().text = txt;
    }
}
