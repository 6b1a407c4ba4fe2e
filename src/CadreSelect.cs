/*
 * Fills a character-select card with localized text from LangRecords. The description line depends
 * on which character the card stands for.
 */
using UnityEngine;
using UnityEngine.UI;

public class CadreSelect : MonoBehaviour
{
	public int persoNum;
	public GameObject persoDescription;
	public GameObject selectGO;
	public GameObject statsGO;
	public GameObject speedGO;
	public GameObject strengthGO;
	public GameObject jumpGO;
	
    // Start is called before the first frame update
    void Start()
    {
		GlobalDataManager globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
		LangRecords langRecords = globalDataManager.GetComponent<LangRecords>();
		if(persoNum == 1) {
			persoDescription.GetComponent<Text>().text = langRecords.GetLine(159);
		} else if(persoNum == 2) {
			persoDescription.GetComponent<Text>().text = langRecords.GetLine(160);
		} else if(persoNum == 3) {
			persoDescription.GetComponent<Text>().text = langRecords.GetLine(161);
		}
		selectGO.GetComponent<Text>().text = langRecords.GetLine(162);
		statsGO.GetComponent<Text>().text = langRecords.GetLine(163);
		speedGO.GetComponent<Text>().text = langRecords.GetLine(164);
		strengthGO.GetComponent<Text>().text = langRecords.GetLine(165);
		jumpGO.GetComponent<Text>().text = langRecords.GetLine(166);
    }
}
