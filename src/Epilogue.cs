using UnityEngine;

public class Epilogue : Chapter 
{
    GlobalDataManager globalDataManager;

	public override void Start()
	{
        // débloque le mode chapitre 10
        PlayerPrefs.SetInt("Chapter10_Unlocked", 1);
        PlayerPrefs.Save();

        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();

        // Player 1's hero picks the ending. Models 2 and 3 have their own, and any other value
        // gets the Allevik ending.
        switch (globalDataManager.currentSaveData.P1_model)
        {
            default:
                nextLevelName = "cutSceneEndGameAllevik";
                break;
            case 2:
                nextLevelName = "cutSceneEndGameStaekar";
                break;
            case 3:
                nextLevelName = "cutSceneEndGameTalteria";
                break;
        }
        // base.Start runs after nextLevelName is set, so it preloads the chosen cutscene.
        base.Start();
    }
}
