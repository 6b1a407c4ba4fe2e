/*
 * Shows a character name for player 1 when UILeft is set, or for player 2 otherwise. The model
 * number comes from the save data read at Start. Update rewrites the Text every frame, and numbers
 * other than 1 to 3 leave it unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerText : MonoBehaviour {
	public bool UILeft = true;

	GlobalDataManager globalDataManager;
	int modelNb;

	Text textName;

	// Use this for initialization
	void Start () {
		globalDataManager = GameObject.Find ("GlobalDataManager").GetComponent<GlobalDataManager>();

		modelNb = (UILeft) ? globalDataManager.currentSaveData.P1_model : globalDataManager.currentSaveData.P2_model;
		textName = this.GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		switch (modelNb) {
			case 1:
				textName.text = "ALLEVIK";
				break;
			case 2:
				textName.text = "STAEKAR-94";
				break;
			case 3:
				textName.text = "TALTERIA";
				break;
		}
	}
}
