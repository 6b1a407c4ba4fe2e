/*
 * Fills the 15 campaign hi score rows once, at Start, from globalDataManager.campaignHiScores.
 * Each row is found by name, and its first three children are taken as avatar image, name text and
 * score text.
 */
using UnityEngine;
using UnityEngine.UI;

public class HiScoresCampaign : MonoBehaviour {
    public Sprite avatarModel1;
    public Sprite avatarModel2;
    public Sprite avatarModel3;
    private GlobalDataManager globalDataManager;

	// Use this for initialization
	void Start () {
        this.globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();   
        LoadData();       
	}
	
    private void LoadData()
    {
        HiScores scores = this.globalDataManager.campaignHiScores;

        for (int i = 0; i < 15; i++)
        {
            // Rows are named after this object: for an object named "X", row 3 is "Xtop (3)". If
            // no object has that name, Find returns null.
            GameObject cadreHiScore = GameObject.Find(name + "top (" + (i+1) + ")");
            Image avatarImg = cadreHiScore.transform.GetChild(0).GetComponent<Image>();
            Text playerName = cadreHiScore.transform.GetChild(1).GetComponent<Text>();
            Text playerScore= cadreHiScore.transform.GetChild(2).GetComponent<Text>();
            
            // Avatar values outside 1 to 3 leave the row's sprite unchanged.
            switch (scores.hiScoresTab[i].avatarModel)
            {
                case 1:
                    avatarImg.sprite = this.avatarModel1;
                    break;
                case 2:
                    avatarImg.sprite = this.avatarModel2;
                    break;
                case 3:
                    avatarImg.sprite = this.avatarModel3;
                    break;
            }

            playerName.text = scores.hiScoresTab[i].playerName;
            playerScore.text = scores.hiScoresTab[i].score + "";
        }

        
    }
}
