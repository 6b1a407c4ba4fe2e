/*
 * Fills 15 hi score rows once, at Start, for the chapter set in currentChapter. Rows are found by
 * this object's name plus "top (n)", and each one shows the entry's avatar sprite, player name and
 * score.
 */
using UnityEngine;
using UnityEngine.UI;

public class HiScoresChapter : MonoBehaviour {

    /// <summary>
    /// Chapter numbers start at 1; chapter 1 reads chaptersHiScores[0] and chapter 4 reads index 3.
    /// </summary>
    public int currentChapter = 1;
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
        HiScores scores = this.globalDataManager.chaptersHiScores[this.currentChapter - 1];

        for (int i = 0; i < 15; i++)
        {
            GameObject cadreHiScore = GameObject.Find(name + "top (" + (i+1) + ")");
            Image avatarImg = cadreHiScore.transform.GetChild(0).GetComponent<Image>();
            Text playerName = cadreHiScore.transform.GetChild(1).GetComponent<Text>();
            Text playerScore= cadreHiScore.transform.GetChild(2).GetComponent<Text>();
            
            // Only avatar values 1, 2 and 3 set a sprite; other values keep the current one.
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
