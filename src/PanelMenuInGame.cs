/*
 * Fills the six labels of the in-game menu from LangRecords each time the panel is enabled; Update
 * does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelMenuInGame : MonoBehaviour
{
    public GameObject returnGO;
    public GameObject controlSettingsGO;
    public GameObject audioSettingsGO;
    public GameObject videoSettingsGO;
    public GameObject mainMenuGO;
    public GameObject exitGO;

    private GlobalDataManager globalDataManager;
    private LangRecords langRecords;

    void OnEnable()
    {
        // The lookups repeat on every enabling, so the labels are rewritten from LangRecords each
        // time the panel is shown.
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        langRecords = globalDataManager.GetComponent<LangRecords>();

        // The Return label reuses line 102, the same line as Back on the new-game screen.
        returnGO.GetComponent<Text>().text = langRecords.GetLine(102);
        controlSettingsGO.GetComponent<Text>().text = langRecords.GetLine(105);
        audioSettingsGO.GetComponent<Text>().text = langRecords.GetLine(106);
        videoSettingsGO.GetComponent<Text>().text = langRecords.GetLine(107);
        mainMenuGO.GetComponent<Text>().text = langRecords.GetLine(108);
        exitGO.GetComponent<Text>().text = langRecords.GetLine(109);
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }
}
