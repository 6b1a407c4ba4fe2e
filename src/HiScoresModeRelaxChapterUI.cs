using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the 15 hi score rows for Relax mode's current chapter. Start fills them once, and Update
/// watches globalDataManager.modeRelaxCurrentChapter, refilling the rows when it differs from the
/// chapter last shown. Rows are looked up by this object's name plus "top (n)", with avatar, name
/// and score as their first three children.
/// </summary>
public class HiScoresModeRelaxChapterUI : MonoBehaviour {
    public Sprite avatarModel1;
    public Sprite avatarModel2;
    public Sprite avatarModel3;

    /// <summary>
    /// Chapter last shown, kept so that Update can spot a change.
    /// </summary>
    private int currentChapter;
    private GlobalDataManager globalDataManager;

    void Start()
    {
        this.globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        this.currentChapter = this.globalDataManager.modeRelaxCurrentChapter;       
        LoadData();
    }

    void Update()
    {
        // Polled every frame; the rows are refilled only on a change of chapter.
        if (this.currentChapter != this.globalDataManager.modeRelaxCurrentChapter)
        {
            LoadData();
            this.currentChapter = this.globalDataManager.modeRelaxCurrentChapter;
        }
    }

    private void LoadData()
    {
        // Chapters of 0 or less are treated as chapter 1. So chapter 0 and chapter 1 both read
        // index 0, and chapter 5 reads index 4.
        HiScores scores = this.globalDataManager.chaptersHiScores[Mathf.Max(1,this.globalDataManager.modeRelaxCurrentChapter)-1];

        for (int i = 0; i < 15; i++)
        {
            GameObject cadreHiScore = GameObject.Find(name + "top (" + (i+1) + ")");
            Image avatarImg = cadreHiScore.transform.GetChild(0).GetComponent<Image>();
            Text playerName = cadreHiScore.transform.GetChild(1).GetComponent<Text>();
            Text playerScore= cadreHiScore.transform.GetChild(2).GetComponent<Text>();
            
            // Values outside 1 to 3 leave the current sprite in place.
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
