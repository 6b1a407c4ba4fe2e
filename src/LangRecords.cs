/*
 * Splits four language text assets on ';' into indexed records at Awake. It returns record x for
 * the language set in a GlobalDataManager on the same GameObject and falls back to English; an
 * index past the end of that array throws.
 */
using UnityEngine;

public class LangRecords : MonoBehaviour {

	public TextAsset FR_asset;
	public TextAsset EN_asset;
	public TextAsset TR_asset;
	public TextAsset DE_asset;

	private string[] FR_records;
	private string[] EN_records;
	private string[] TR_records;
	private string[] DE_records;

	private GlobalDataManager globalDataManager;

	// Use this for initialization
	void Awake () {

		globalDataManager = GetComponent<GlobalDataManager> ();

		FR_records = removeUnwantedNewLines(FR_asset.text.Split(';'));
		EN_records = removeUnwantedNewLines(EN_asset.text.Split(';'));
		TR_records = removeUnwantedNewLines(TR_asset.text.Split(';'));
		DE_records = removeUnwantedNewLines(DE_asset.text.Split(';'));
	}

	public string GetLine(int x) {

		switch (globalDataManager.langue) {

		case SystemLanguage.French:
			return FR_records [x];

		case SystemLanguage.English:
			return EN_records [x];


		case SystemLanguage.Turkish:
			return TR_records [x];

		case SystemLanguage.German:
			return DE_records [x];

		default:
			return EN_records [x];
		}
	}

	/// <summary>
	/// Drops the leading CR and LF left after each ';' so records do not start with a line break.
	/// It also turns a literal backslash followed by n into a real line break.
	/// </summary>
	private string[] removeUnwantedNewLines(string[] tString) {

		string[] tStringModified = new string[tString.Length];
		
		int i = 0;

		foreach (string s in tString) {
			tStringModified [i] = s.TrimStart ('\n','\r');
			tStringModified [i] = tStringModified [i].Replace ("\\n", "\n");
			i++;
		}

		return tStringModified;
	}
}
