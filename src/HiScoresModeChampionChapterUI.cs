using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the 15 hi score rows for Champion mode's current chapter. Start fills them once, and
/// Update polls globalDataManager.modeChampionCurrentChapter each frame, refilling the rows only
/// when the chapter has changed. Each row is found by this object's name plus "top (n)" and shows
/// an avatar sprite, a name and a score.
/// </summary>
public class HiScoresModeChampionChapterUI : MonoBehaviour {
    public Sprite avatarModel1;
    public Sprite avatarModel2;
    public Sprite avatarModel3;

    /// <summary>
    /// The chapter shown last; it is compared each frame to detect a change.
    /// </summary>
    private int currentChapter;
    private GlobalDataManager globalDataManager;

    void Start()
    {
        this.globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        this.currentChapter = this.globalDataManager.modeChampionCurrentChapter;       
        LoadData();
    }

    void Update()
    {
        // Rows are rebuilt only on a change, so an unchanged chapter costs one comparison per
        // frame.
        if (this.currentChapter != this.globalDataManager.modeChampionCurrentChapter)
        {
            LoadData();            
            this.currentChapter = this.globalDataManager.modeChampionCurrentChapter;
        }
    }

    private void LoadData()
    {
        // Mathf.Max sends chapter 0 or lower to chapter 1. So chapter 0 reads index 0, the same as
        // chapter 1, and chapter 3 reads index 2.
        HiScores scores = this.globalDataManager.chaptersHiScores[Mathf.Max(1,this.globalDataManager.modeChampionCurrentChapter) - 1];

        for (int i = 0; i < 15; i++)
        {
            GameObject cadreHiScore = GameObject.Find(name + "top (" + (i+1) + ")");
            Image avatarImg = cadreHiScore.transform.GetChild(0).GetComponent<Image>();
            Text playerName = cadreHiScore.transform.GetChild(1).GetComponent<Text>();
            Text playerScore= cadreHiScore.transform.GetChild(2).GetComponent<Text>();
            
            // Avatar values other than 1, 2 or 3 keep the row's existing sprite.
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
