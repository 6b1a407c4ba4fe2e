using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Each time this object is enabled, it saves and then shows the chapter or campaign hi scores.
/// Entries matching this player's name and maxScore are shown in red. After two seconds, an action
/// key from the player set by isPlayer1 clears that player's max score. The screen then moves on:
/// to "endGameHiScore" when player 1 still has a hi score pending, otherwise to the scene chosen by
/// the save's Name.
/// </summary>
public class HiScoresEndGameUI : MonoBehaviour {
    public int maxScore;
    public string playerName;
    public bool isPlayer1 = true;
    /// <summary>
    /// 0 selects the campaign table; any other value is a chapter number starting at 1.
    /// </summary>
    public int chapterNum;
    public Sprite avatarModel1;
    public Sprite avatarModel2;
    public Sprite avatarModel3;
    private GlobalDataManager globalDataManager;

    private bool allowLoadNextScreen = false;

    void OnEnable()
    {
        this.globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        LoadData();
    }

    private void LoadData()
    {
        HiScores scores = new HiScores();

        if (chapterNum != 0)
        {
            scores = this.globalDataManager.chaptersHiScores[chapterNum-1];
            // The storage key is built from the chapter number; chapter 2 saves under
            // "Chapter2HiScores".
            scores.SaveHiScores("Chapter" + chapterNum + "HiScores");
        }

        else
        {
            scores = this.globalDataManager.campaignHiScores;
            scores.SaveHiScores("CampaignHiScores");
        }

        for (int i = 0; i < 15; i++)
        {
            GameObject cadreHiScore = GameObject.Find(name + "top (" + (i+1) + ")");
            
            Image avatarImg = cadreHiScore.transform.GetChild(0).GetComponent<Image>();
            Text playerName = cadreHiScore.transform.GetChild(1).GetComponent<Text>();
            Text playerScore= cadreHiScore.transform.GetChild(2).GetComponent<Text>();
            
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

            // Every row whose name and score both match is highlighted, so identical entries all
            // turn red.
            if (scores.hiScoresTab[i].score == maxScore && scores.hiScoresTab[i].playerName == this.playerName)
            {
                playerName.color = Color.red;
                playerScore.color = Color.red;
            }
        }

        // Input is ignored until AllowLoad runs once, two seconds later.
        Invoke("AllowLoad",2.0f);
    }

    private void AllowLoad(){
        this.allowLoadNextScreen = true;
    }

    void Update()
    {
        if (allowLoadNextScreen)
        {
            LoadNextScreen();
        }
    }

    private void LoadNextScreen()
    {
        // Only the keys of the player this screen belongs to count; the other player's presses are
        // ignored.
        bool isEnterPressed = this.isPlayer1 && (globalDataManager.player1KeyEnterWasPressed() ||
            globalDataManager.player1KeyPunchWasPressed() ||
            globalDataManager.player1KeyKickWasPressed() ||
            globalDataManager.player1KeyJumpWasPressed() ||
            globalDataManager.player1KeyPickUpWasPressed());

        isEnterPressed = isEnterPressed || (!this.isPlayer1 && (globalDataManager.player2KeyEnterWasPressed() ||
            globalDataManager.player2KeyPunchWasPressed() ||
            globalDataManager.player2KeyKickWasPressed() ||
            globalDataManager.player2KeyJumpWasPressed() ||
            globalDataManager.player2KeyPickUpWasPressed()));

        if(isEnterPressed)
        {
            this.globalDataManager.lockKeyPress(0.25f);
            // The player's stored max score is zeroed before the next hi score check and the scene
            // change.
            if (this.isPlayer1)
            {
                this.globalDataManager.currentSaveData.P1_score_max = 0;
            }
            else
            {
                this.globalDataManager.currentSaveData.P2_score_max = 0;
            }
            
                
            // Only player 1 is sent on to another hi score screen. Otherwise the save's Name picks
            // "modeChampion" or "modeRelax", and any other name leads to "gameOver".
            if(isPlayer1 && this.globalDataManager.checkIfHiScoreIsReached(false)){
                SceneManager.LoadScene("endGameHiScore");
            }
            else
            {
                if(this.globalDataManager.currentSaveData.Name == "modeChampion")
                {
                    SceneManager.LoadScene("modeChampion");
                }
                else if(this.globalDataManager.currentSaveData.Name == "modeRelax")
                {
                    SceneManager.LoadScene("modeRelax");
                }
                else
                {
                    SceneManager.LoadScene("gameOver");
                }
            }
        }
        
    }
}
