/*
 * Collects a player's name after a game and records their high score. Start reads which player
 * this is from p1reachHiScores, clears that flag and localizes the prompts. An Enter press from
 * that player's keys calls EnableHiScoreUI, which builds a HiScore, adds it to the chapter or
 * campaign table and swaps this panel for the HiScoresEndGameUI sibling.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnterYourNameUI : MonoBehaviour
{
    private GlobalDataManager globalDataManager;
    private LangRecords langRecords;
    private HiScoresEndGameUI hiScoreEndGameUI;
    public bool isPlayer1 = true;

    // Start is called before the first frame update
    void Start()
    {
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        langRecords = globalDataManager.GetComponent<LangRecords>();
        // Sibling 2 of the parent is the high-score panel shown after the name is entered.
        hiScoreEndGameUI = this.transform.parent.GetChild(2).GetComponent<HiScoresEndGameUI>();

        this.isPlayer1 = this.globalDataManager.p1reachHiScores;
        this.globalDataManager.p1reachHiScores = false;

        bool isFirstPlayer = this.isPlayer1;
        // When player 1 lost first, controls are swapped and the flag is cleared. The prompts then
        // use the other player's wording, while isPlayer1, which picks the Enter key and the
        // scores, keeps its value.
        if(this.globalDataManager.currentSaveData.P1GameOverBeforeP2)
        {
            this.globalDataManager.ReversePlayersControls();
            this.globalDataManager.currentSaveData.P1GameOverBeforeP2 = false;
            isFirstPlayer = !isFirstPlayer;
        }

        GameObject.Find("EnterYourNameUI/Title").GetComponent<Text>().text = langRecords.GetLine(73);

        GameObject.Find("EnterYourNameUI/plz").GetComponent<Text>().text = isFirstPlayer ? langRecords.GetLine(74) : langRecords.GetLine(75);

        GameObject.Find("InputField/Placeholder").GetComponent<Text>().text = isFirstPlayer ? langRecords.GetLine(76) : langRecords.GetLine(77);
    }

    // Update is called once per frame
    void Update()
    {
        if(isPlayer1 && this.globalDataManager.player1KeyEnterWasPressed())
        {
            globalDataManager.lockKeyPress(0.25f);
            EnableHiScoreUI();
        }
        else if (!isPlayer1 && this.globalDataManager.player2KeyEnterWasPressed())
        {
            globalDataManager.lockKeyPress(0.25f);
            EnableHiScoreUI();
        }
    }


    void EnableHiScoreUI()
    {
        Debug.Log(GameObject.Find("InputField/Text").GetComponent<Text>().text);
        // An empty input falls back to the localized placeholder text as the name.
        if (GameObject.Find("InputField/Text").GetComponent<Text>().text != string.Empty)
        {
            hiScoreEndGameUI.playerName = GameObject.Find("InputField/Text").GetComponent<Text>().text;
        }
        else
        {
            hiScoreEndGameUI.playerName = GameObject.Find("InputField/Placeholder").GetComponent<Text>().text;
        }
        
        hiScoreEndGameUI.playerName = hiScoreEndGameUI.playerName.ToUpper();
        hiScoreEndGameUI.isPlayer1 = isPlayer1;

        HiScore newHiScore = new HiScore();

        if (isPlayer1)
        {
            newHiScore.score = this.globalDataManager.currentSaveData.P1_score_max;
            newHiScore.avatarModel = this.globalDataManager.currentSaveData.P1_model;
        }
        else
        {
            newHiScore.score = this.globalDataManager.currentSaveData.P2_score_max;
            newHiScore.avatarModel = this.globalDataManager.currentSaveData.P2_model;
        }

        hiScoreEndGameUI.maxScore = newHiScore.score;

        newHiScore.playerName = hiScoreEndGameUI.playerName;

        // Chapter modes add the score to chaptersHiScores at chapter minus one, so chapter 3 goes
        // to index 2. Any other save name goes to the campaign table, with chapterNum set to 0.
        if (this.globalDataManager.currentSaveData.Name == "modeChampion")
        {
            Debug.Log("globalDataManager.modeChampionCurrentChapter" + this.globalDataManager.modeChampionCurrentChapter);
            int chapterNum = this.globalDataManager.modeChampionCurrentChapter;
            this.globalDataManager.chaptersHiScores[chapterNum - 1].AddNewHiScore(newHiScore);

            hiScoreEndGameUI.chapterNum = chapterNum;
        }
        else if (this.globalDataManager.currentSaveData.Name == "modeRelax")
        {
            int chapterNum = this.globalDataManager.modeRelaxCurrentChapter;
            this.globalDataManager.chaptersHiScores[chapterNum -1].AddNewHiScore(newHiScore);

            hiScoreEndGameUI.chapterNum = chapterNum;
        }
        else
        {
            this.globalDataManager.campaignHiScores.AddNewHiScore(newHiScore);
            hiScoreEndGameUI.chapterNum = 0;
        }

        this.gameObject.SetActive(false);
        this.hiScoreEndGameUI.gameObject.SetActive(true);
    }
}
