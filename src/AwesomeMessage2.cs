/*
 * Watches one player's kill streak and announces each new streak level with a message, a score
 * bonus and a red text animation. The bonus table depends on a difficulty chosen once in Start.
 * Each frame, Update sends control to one of four handlers that share the same detection logic and
 * differ only in their point values.
 */
using UnityEngine;
using UnityEngine.UI;

public class AwesomeMessage2 : MonoBehaviour
{
	public string playerName = "player1";
    private PlayableChar player;
	private Text awesomeTxt;
    private Animator animator;
    private int killingSerie, oldKillingSerie;
    private GlobalDataManager globalDataManager;
    private int difficulty;

    // Start is called before the first frame update
    void Start()
    {
		// The player is located by the path "<playerName>_wrapper/animator".
		player = GameObject.Find(playerName + "_wrapper/animator").GetComponent<PlayableChar>();
        awesomeTxt = GetComponent<Text>();
        animator = GetComponent<Animator>();
        oldKillingSerie = killingSerie;
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        // Only the champion-mode save uses a difficulty above 0, equal to
        // modeChampionCurrentDifficulty plus one. Every other save uses the normal table.
        if(globalDataManager.currentSaveData.Name == "modeChampion") {
			difficulty = globalDataManager.modeChampionCurrentDifficulty + 1;
		} else {
			difficulty = 0;
		}
    }

    // Update is called once per frame
    void Update()
    {
		switch(difficulty) {
			// Difficulty 0, or any value outside 1 to 3, falls back to the normal table.
			default:
				UpdateKillNormalMode();
			break;
			case 1:
				UpdateKillHardMode();
			break;
			case 2:
				UpdateKillXtrmMode();
			break;
			case 3:
				UpdateKillChampionMode();
			break;
		}
    }
    
    private void UpdateKillNormalMode() {
		killingSerie = player.KillingSerie;

		// A bonus is paid once per change of KillingSerie to a positive value. A drop to 0 only
		// updates the stored value. If the streak jumps from 2 to 4 within one frame, only the
		// level-4 bonus is paid.
		if(killingSerie != oldKillingSerie && killingSerie > 0)
		{
			switch(killingSerie)
			{
				case 1:
					awesomeTxt.text = "Kill ! +250";
                    // Each table uses base × multiplier from the message. With a normal base of
                    // 250: 500, 1000, 1500, 2500 and 5000 for streaks 2 to 6. A streak of 7 or
                    // more pays a flat 10000.
                    player.Score += 250;
					break;
				case 2:
					awesomeTxt.text = "Double-Kill ! Points x2";
                    player.Score += 500;
					break;
				case 3:
					awesomeTxt.text = "Triple-Kill ! Points x4";
                    player.Score += 1000;
					break;
				case 4:
					awesomeTxt.text = "Quadra-Kill ! Points x6";
                    player.Score += 1500;
					break;
				case 5:
					awesomeTxt.text = "Penta-Kill ! Points x10";
                    player.Score += 2500;
					break;
				case 6:
					awesomeTxt.text = "Massive-Kill ! Points x20";
                    player.Score += 5000;
					break;
				default:
					awesomeTxt.text = "Eradication ! +10000";
                    player.Score += 10000;
					break;				
			}
            animator.Play("awesomeTextRed", 0, 0);
		}
		oldKillingSerie = killingSerie;
	}
    
    private void UpdateKillHardMode() {
		killingSerie = player.KillingSerie;

		if(killingSerie != oldKillingSerie && killingSerie > 0)
		{
			switch(killingSerie)
			{
				case 1:
					awesomeTxt.text = "Kill ! +400";
                    // Hard base is 400: 800, 1600, 2400, 4000 and 8000 for streaks 2 to 6, and a
                    // flat 15000 beyond that.
                    player.Score += 400;
					break;
				case 2:
					awesomeTxt.text = "Double-Kill ! Points x2";
                    player.Score += 800;
					break;
				case 3:
					awesomeTxt.text = "Triple-Kill ! Points x4";
                    player.Score += 1600;
					break;
				case 4:
					awesomeTxt.text = "Quadra-Kill ! Points x6";
                    player.Score += 2400;
					break;
				case 5:
					awesomeTxt.text = "Penta-Kill ! Points x10";
                    player.Score += 4000;
					break;
				case 6:
					awesomeTxt.text = "Massive-Kill ! Points x20";
                    player.Score += 8000;
					break;
				default:
					awesomeTxt.text = "Eradication ! +15000";
                    player.Score += 15000;
					break;				
			}
            animator.Play("awesomeTextRed", 0, 0);
		}
		oldKillingSerie = killingSerie;
	}
    
    private void UpdateKillXtrmMode() {
		killingSerie = player.KillingSerie;

		if(killingSerie != oldKillingSerie && killingSerie > 0)
		{
			switch(killingSerie)
			{
				case 1:
					awesomeTxt.text = "Kill ! +600";
                    // Base is 600, doubling to 1200 and reaching 12000 at a streak of 6, with a
                    // flat 20000 beyond that.
                    player.Score += 600;
					break;
				case 2:
					awesomeTxt.text = "Double-Kill ! Points x2";
                    player.Score += 1200;
					break;
				case 3:
					awesomeTxt.text = "Triple-Kill ! Points x4";
                    player.Score += 2400;
					break;
				case 4:
					awesomeTxt.text = "Quadra-Kill ! Points x6";
                    player.Score += 3600;
					break;
				case 5:
					awesomeTxt.text = "Penta-Kill ! Points x10";
                    player.Score += 6000;
					break;
				case 6:
					awesomeTxt.text = "Massive-Kill ! Points x20";
                    player.Score += 12000;
					break;
				default:
					awesomeTxt.text = "Eradication ! +20000";
                    player.Score += 20000;
					break;
			}
            animator.Play("awesomeTextRed", 0, 0);
		}
		oldKillingSerie = killingSerie;
	}
    
    private void UpdateKillChampionMode() {
		killingSerie = player.KillingSerie;

		if(killingSerie != oldKillingSerie && killingSerie > 0)
		{
			switch(killingSerie)
			{
				case 1:
					awesomeTxt.text = "Kill ! +800";
                    // Base is 800, reaching 16000 at a streak of 6, with a flat 25000 beyond that.
                    player.Score += 800;
					break;
				case 2:
					awesomeTxt.text = "Double-Kill ! Points x2";
                    player.Score += 1600;
					break;
				case 3:
					awesomeTxt.text = "Triple-Kill ! Points x4";
                    player.Score += 3200;
					break;
				case 4:
					awesomeTxt.text = "Quadra-Kill ! Points x6";
                    player.Score += 4800;
					break;
				case 5:
					awesomeTxt.text = "Penta-Kill ! Points x10";
                    player.Score += 8000;
					break;
				case 6:
					awesomeTxt.text = "Massive-Kill ! Points x20";
                    player.Score += 16000;
					break;
				default:
					awesomeTxt.text = "Eradication ! +25000";
                    player.Score += 25000;
					break;
			}
            animator.Play("awesomeTextRed", 0, 0);
		}
		oldKillingSerie = killingSerie;
	}
}
