/*
 * Fills the attached Text once at Start with line lineNum from the LangRecords component on
 * GlobalDataManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class TranslatedTextUI : MonoBehaviour {
	public int lineNum;

	LangRecords langRecords;
	Text txt;

	void Start () {
		langRecords = GameObject.Find ("GlobalDataManager").GetComponent<LangRecords>();
		txt = GetComponent<Text>();
		txt.text = langRecords.GetLine(lineNum);
		
	}
}
