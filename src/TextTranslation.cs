/*
 * Sets the attached Text once at Start to the upper-cased string for GlobalDataManager.langue.
 * English is used for any language other than French, Turkish or German.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextTranslation : MonoBehaviour {
	public string txtFr;
	public string txtTr;
	public string txtEn;
	public string txtDe;

	private GlobalDataManager globalDataManager;

	// Use this for initialization
	void Start () {
		globalDataManager = GameObject.Find ("GlobalDataManager").GetComponent<GlobalDataManager>();

		Text txtComp = GetComponent<Text> ();

		switch(globalDataManager.langue) {
		case SystemLanguage.French: 
			txtComp.text = txtFr.ToUpper ();
			break;

		case SystemLanguage.Turkish:
			txtComp.text = txtTr.ToUpper ();
			break;

		case SystemLanguage.German:
			txtComp.text = txtDe.ToUpper ();
			break;

		default:
			txtComp.text = txtEn.ToUpper ();
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
