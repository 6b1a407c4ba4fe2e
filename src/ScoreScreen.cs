/*
 * End-of-chapter score screen for one or two players. Start records the chapter unlock, loads the
 * saved run from GlobalDataManager, finds the UI texts and bars, and starts loading the next scene
 * in the background without showing it. Update then runs a phase machine. Phase 0 starts timers
 * that drain the HP, fury and max-combo bonuses into score. Phase 1 waits until every bonus is
 * zero, then starts timers that move score into score_max while the fury bar grows. Phase 2 waits
 * for score to reach zero, picks the winner by score_max and schedules LoadNewLevel. All callbacks
 * share the same currentSaveData fields, so each stage depends on the one before it having emptied
 * its source fields.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;





//script permettant de calculer les bonus pour ensuite charger la scène suivante


public class ScoreScreen : MonoBehaviour {

	/// <summary>
	/// Shared save state: every bonus and transfer callback reads and writes currentSaveData
	/// through this reference.
	/// </summary>
	private GlobalDataManager globalDataManager;
	/// <summary>
	/// Its last character is parsed as the chapter number, so a name ending in 4 gives chapter 4;
	/// some modes replace it in Start, and an empty value skips the background load.
	/// </summary>
	public string nextLevelName;

	private Text P1_bonusLifeInput;
	private Text P1_bonusFuryInput;
	private Text P1_bonusMaxCombo;
	private Text P1_scoreInput;
	private Text P1_scoreMaxInput;

	private Text P2_bonusLifeInput;
	private Text P2_bonusFuryInput;
	private Text P2_bonusMaxCombo;
	private Text P2_scoreInput;
	private Text P2_scoreMaxInput;

	private GameObject animPlayer1UI;
	private GameObject animPlayer2UI;

	private Image P1_FuryBar;
	private Image P2_FuryBar;

	/// <summary>
	/// Assigned only when nextLevelName is non-empty; LoadNewLevel touches it under the same
	/// condition.
	/// </summary>
	[HideInInspector]
	public AsyncOperation operationLoadlevel;

	/// <summary>
	/// Stage of the Update state machine, from 0 to 3; at 3 only the score texts keep refreshing.
	/// </summary>
	private int phase;

	/// <summary>
	/// Points transferred since the last fury bar step; once it reaches 1000 and the bar is not
	/// full, it resets to 0 and the bar grows by 0.01.
	/// </summary>
	private int aFuryBarPercentP1 = 0;
	private int aFuryBarPercentP2 = 0;

	/// <summary>
	/// Number of fury bar steps taken; phase 2 turns it into the new fury value at twice the count.
	/// </summary>
	private int totalFuryPercentP1 = 0;
	private int totalFuryPercentP2 = 0;



	private WinnerEffect P1_winnerEffect;
	private WinnerEffect P2_winnerEffect;

	private AvatarEndOfChapter avatarP1;
	private AvatarEndOfChapter avatarP2;

	private SoundManager soundManager;



	// Use this for initialization
	void Start () {
		// int.Parse throws a FormatException if the last character is not a digit.
		int curChapNumber = int.Parse(nextLevelName.Substring(nextLevelName.Length-1));
		if(curChapNumber < 0){
			curChapNumber = 9;
		}
		PlayerPrefs.SetInt("Chapter"+curChapNumber+"_Unlocked", 1);
		PlayerPrefs.Save();
		this.phase = 0;
		this.soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		soundManager.musiqueAudioSource.clip = soundManager.musicEndChapter;
		soundManager.musiqueAudioSource.Play();

		globalDataManager = GameObject.Find ("GlobalDataManager").GetComponent<GlobalDataManager> ();
		globalDataManager.LoadUserData ();
		// Rounds fury to a whole value so the drain moves in whole steps; for example 57.6 becomes
		// 58, then one step of 10 leaves 48, then 48 steps of 1.
		globalDataManager.currentSaveData.P1_fury = Mathf.Round (globalDataManager.currentSaveData.P1_fury);

		if (globalDataManager.currentSaveData.Nb_players == 2) {
			globalDataManager.currentSaveData.P2_fury = Mathf.Round (globalDataManager.currentSaveData.P2_fury);
		}

		// In these modes the menu scene replaces the next level, and the stored chapter is one
		// lower than the parsed number, so chapter 4 stores 3.
		if(globalDataManager.currentSaveData.Name == "modeRelax"){
			this.nextLevelName = "modeRelax";
			globalDataManager.modeRelaxCurrentChapter = curChapNumber-1;
		}
		if(globalDataManager.currentSaveData.Name == "modeChampion"){
			this.nextLevelName = "modeChampion";
			globalDataManager.modeChampionCurrentChapter = curChapNumber-1;
		}
		if(globalDataManager.currentSaveData.Name == "demo"){
			nextLevelName = "credits";
		}


		// Starts the load early so the next scene is ready when LoadNewLevel releases it.
		if (nextLevelName != string.Empty) {
			//charge la scène mais l'active pas dès le départ 
			operationLoadlevel = SceneManager.LoadSceneAsync(nextLevelName );
			// Holds the loaded scene back until LoadNewLevel sets this to true.
			operationLoadlevel.allowSceneActivation = false;
		}


		// The winner's avatar gets its indexSprite raised by one in phase 2.
		this.avatarP1 = GameObject.Find ("Score_P1").GetComponentInChildren<AvatarEndOfChapter> ();
		this.avatarP2 = GameObject.Find ("Score_P2").GetComponentInChildren<AvatarEndOfChapter> ();


		P1_bonusLifeInput = GameObject.Find ("Score_P1/bonusLifeInput").GetComponent<Text>();
		P1_bonusFuryInput = GameObject.Find ("Score_P1/bonusFuryInput").GetComponent<Text>();
		P1_bonusMaxCombo = GameObject.Find ("Score_P1/bonusMaxComboInput").GetComponent<Text>();
		P1_scoreInput = GameObject.Find ("Score_P1/scoreTextInput").GetComponent<Text>();
		P1_scoreMaxInput = GameObject.Find ("Score_P1/scoreMaxInput").GetComponent<Text>();
		P1_FuryBar = GameObject.Find ("Score_P1/FuryBar").GetComponent <Image> ();
		this.P1_winnerEffect = GameObject.Find ("P1WinnerEffect").GetComponent<WinnerEffect> ();
		// Only models 1 to 3 assign animPlayer1UI, which the next line and phase 2 both use.
		switch (globalDataManager.currentSaveData.P1_model) {
		case 1:
			animPlayer1UI = GameObject.Find ("Score_P1/sauvageonneAnimUI");
			break;

		case 2:
			animPlayer1UI = GameObject.Find ("Score_P1/staekarAnimUI");
			break;

		case 3:
			animPlayer1UI = GameObject.Find ("Score_P1/talteriaAnimUI");
			break;

		default:
			break;

		}
		animPlayer1UI.GetComponent<Image> ().enabled = true;


		if (globalDataManager.currentSaveData.Nb_players == 2) {
			P2_bonusLifeInput = GameObject.Find ("Score_P2/bonusLifeInput").GetComponent<Text>();
			P2_bonusFuryInput = GameObject.Find ("Score_P2/bonusFuryInput").GetComponent<Text>();
			P2_bonusMaxCombo = GameObject.Find ("Score_P2/bonusMaxComboInput").GetComponent<Text>();
			P2_scoreInput = GameObject.Find ("Score_P2/scoreTextInput").GetComponent<Text>();
			P2_scoreMaxInput = GameObject.Find ("Score_P2/scoreMaxInput").GetComponent<Text>();
			P2_FuryBar = GameObject.Find ("Score_P2/FuryBar").GetComponent <Image> ();
			this.P2_winnerEffect = GameObject.Find ("P2WinnerEffect").GetComponent<WinnerEffect> ();

			// P2's bonus texts are filled here; P1's are filled in Update's phase 1.
			P2_bonusLifeInput.text = "" + globalDataManager.currentSaveData.P2_HP;
			P2_bonusFuryInput.text = "" + globalDataManager.currentSaveData.P2_fury;
			P2_bonusMaxCombo.text = "" + globalDataManager.currentSaveData.P2_max_combo;
			P2_scoreInput.text = "" + globalDataManager.currentSaveData.P2_score;
			P2_scoreMaxInput.text = "" + globalDataManager.currentSaveData.P2_score_max;
			switch (globalDataManager.currentSaveData.P2_model) {
			case 1:
				animPlayer2UI = GameObject.Find ("Score_P2/sauvageonneAnimUI");
				break;

			case 2:
				animPlayer2UI = GameObject.Find ("Score_P2/staekarAnimUI");
				break;

			case 3:
				animPlayer2UI = GameObject.Find ("Score_P2/talteriaAnimUI");
				break;

			default:
				break;

			}
			animPlayer2UI.GetComponent<Image> ().enabled = true;
		} else {
			// One-player layout: hide P2's panel and effect, move P1's panel to x 375, and move
			// P1's winner effect to x 0.9.
			GameObject.Find("P2WinnerEffect").SetActive(false);
			GameObject.Find("Score_P2").SetActive(false);
			RectTransform rt = GameObject.Find ("Score_P1").GetComponent<RectTransform>();
			rt.anchoredPosition = new Vector2(375, rt.anchoredPosition.y);
			this.P1_winnerEffect.transform.parent.position = new Vector3(0.9f, this.P1_winnerEffect.transform.parent.position.y, this.P1_winnerEffect.transform.parent.position.z);
		}

		// Scales combo by 100 before draining; combo 7 becomes 700, drained in 26 ticks of 25 down
		// to 50 (4550 points), 4 ticks of 10 down to 10 (200), then 10 ticks of 1 (50), for 4800
		// in total.
		globalDataManager.currentSaveData.P1_max_combo = globalDataManager.currentSaveData.P1_max_combo * 100;
		if(globalDataManager.currentSaveData.Nb_players == 2){
			globalDataManager.currentSaveData.P2_max_combo = globalDataManager.currentSaveData.P2_max_combo * 100;
		}

		this.checkUnlockAchievementModeComplete (curChapNumber);

	}
	
	// Update is called once per frame
	void Update () {
		// Refreshed every frame so the counting is visible while the timers change the values.
		P1_scoreInput.text = "" + globalDataManager.currentSaveData.P1_score;
		P1_scoreMaxInput.text = "" + globalDataManager.currentSaveData.P1_score_max;

		if (globalDataManager.currentSaveData.Nb_players == 2) {
			P2_scoreInput.text = "" + globalDataManager.currentSaveData.P2_score;
			P2_scoreMaxInput.text = "" + globalDataManager.currentSaveData.P2_score_max;
		}

		// Phase 0 moves to phase 1 in the same frame, so the repeating timers are started only
		// once.
		switch (phase) {
		case 0:
			InvokeRepeating ("P1_AddBonusHPToScore", 0.0f, 0.02f);
			InvokeRepeating ("P1_AddBonusFuryToScore", 0.0f, 0.02f);
			InvokeRepeating ("P1_AddBonusMaxComboToScore", 0.0f, 0.02f);

			if (globalDataManager.currentSaveData.Nb_players == 2) {
				InvokeRepeating ("P2_AddBonusHPToScore", 0.0f, 0.02f);
				InvokeRepeating ("P2_AddBonusFuryToScore", 0.0f, 0.02f);
				InvokeRepeating ("P2_AddBonusMaxComboToScore", 0.0f, 0.02f);

			}
			phase = 1;
			break;


		case 1:
			// Shows the bonuses shrinking as the 0.02 s drain timers run.
			P1_bonusLifeInput.text = "" + globalDataManager.currentSaveData.P1_HP;
			P1_bonusFuryInput.text = "" + globalDataManager.currentSaveData.P1_fury;
			P1_bonusMaxCombo.text = "" + globalDataManager.currentSaveData.P1_max_combo;

			if ( globalDataManager.currentSaveData.Nb_players == 2) {
				P2_bonusLifeInput.text = "" + globalDataManager.currentSaveData.P2_HP;
				P2_bonusFuryInput.text = "" + globalDataManager.currentSaveData.P2_fury;
				P2_bonusMaxCombo.text = "" + globalDataManager.currentSaveData.P2_max_combo;
			}

			bool colorP1 = false;
			// A bonus counts as done only at exactly zero; each drain's final branch forces the
			// field to 0 before cancelling, which makes this test reachable.
			if (globalDataManager.currentSaveData.P1_HP == 0 &&
			    globalDataManager.currentSaveData.P1_fury == 0 && 
			    globalDataManager.currentSaveData.P1_max_combo == 0) {
				colorP1 = true;
			}

			// In one-player mode P2 counts as already drained.
			bool colorP2 = globalDataManager.currentSaveData.Nb_players != 2;

			if (globalDataManager.currentSaveData.Nb_players == 2) {
				if (globalDataManager.currentSaveData.P2_HP == 0 &&
				    globalDataManager.currentSaveData.P2_fury == 0 &&
				    globalDataManager.currentSaveData.P2_max_combo == 0) {
					colorP2 = true;
				}
			}

			if (colorP1 && colorP2) {
				// After a 0.5 s pause, moves score into score_max every 0.005 s.
				InvokeRepeating ("P1_AddScoreToScoreMax", 0.5f, 0.005f);
				if (globalDataManager.currentSaveData.Nb_players == 2) {
					InvokeRepeating ("P2_AddScoreToScoreMax", 0.5f, 0.005f);
				}
				phase = 2;
			}
			break;


		case 2:
			bool showP1Winner = false;
			bool showP2Winner = false;

			// In one-player mode P2 is treated as finished, so P2's fury is left untouched.
			if (globalDataManager.currentSaveData.Nb_players == 1) {
				showP2Winner = true;
			}

			// Once P1's score has been fully transferred, fury becomes twice the bar steps; 30
			// steps give fury 60. This repeats each frame until both players are done.
			if (globalDataManager.currentSaveData.P1_score == 0 && !showP1Winner) {
				showP1Winner = true;
				globalDataManager.currentSaveData.P1_fury = totalFuryPercentP1 * 2;
			}

			if (globalDataManager.currentSaveData.P2_score == 0 && !showP2Winner) {
				showP2Winner = true;
				globalDataManager.currentSaveData.P2_fury = totalFuryPercentP2 * 2;
			}

			if (showP1Winner && showP2Winner) {

				// One player always wins as P1; with two players the higher score_max wins, and a
				// tie lights both effects and enables the draw text.
				if(globalDataManager.currentSaveData.Nb_players == 1 || globalDataManager.currentSaveData.P1_score_max > globalDataManager.currentSaveData.P2_score_max){
					Invoke ("ActivateWinnerEffectP1", 0.5f);
					animPlayer1UI.GetComponent<Animator> ().SetBool ("fury", true);
					avatarP1.indexSprite += 1;
				}else if(globalDataManager.currentSaveData.P1_score_max < globalDataManager.currentSaveData.P2_score_max)
				{
					Invoke ("ActivateWinnerEffectP2", 0.5f);
					animPlayer2UI.GetComponent<Animator> ().SetBool ("fury", true);
					avatarP2.indexSprite += 1;
				}
				else{									
					Invoke ("ActivateWinnerEffectP1", 0.5f);
					animPlayer1UI.GetComponent<Animator> ().SetBool ("fury", true);
					Invoke ("ActivateWinnerEffectP2", 0.5f);
					animPlayer2UI.GetComponent<Animator> ().SetBool ("fury", true);
					GameObject.Find ("draw").GetComponent<BlinkText> ().enabled = true;
					avatarP1.indexSprite += 1;
					avatarP2.indexSprite += 1;
				}

				// Restores full HP for the next chapter.
				globalDataManager.currentSaveData.P1_HP = 200;
				if (globalDataManager.currentSaveData.Nb_players == 2) {
					globalDataManager.currentSaveData.P2_HP = 200;
				}

				// Leaves 4 s for the winner effects; phase 3 stops the state machine.
				Invoke ("LoadNewLevel", 4.0f);

				phase = 3;
			}
			break;

		default:
			break;

		}

	}

	/// <summary>
	/// Called by name through Invoke with a 0.5 s delay.
	/// </summary>
	private void ActivateWinnerEffectP1(){
		this.P1_winnerEffect.Activate ();
	}

	private void ActivateWinnerEffectP2(){
		this.P2_winnerEffect.Activate ();
	}


	//charge la nouvelle scène (ou l'écran de hi-score) et sauvegarde l'état courant
	void LoadNewLevel(){
		// In these modes checkIfHiScoreIsReached is asked with both values of P1GameOverBeforeP2;
		// if either returns true, the hi-score scene loads at once and the save below is skipped.
		if (globalDataManager.currentSaveData.Name == "modeRelax" || globalDataManager.currentSaveData.Name == "modeChampion") {
			if (this.globalDataManager.checkIfHiScoreIsReached (!globalDataManager.currentSaveData.P1GameOverBeforeP2)) {
				SceneManager.LoadScene("endGameHiScore");
				return;
			}else if(this.globalDataManager.checkIfHiScoreIsReached (globalDataManager.currentSaveData.P1GameOverBeforeP2)){
				SceneManager.LoadScene("endGameHiScore");
				return;
			}
		}

		// Otherwise releases the preloaded scene, resets both HP values and saves, passing the
		// shouldSaveData flag.
		if (nextLevelName != string.Empty) {
			operationLoadlevel.allowSceneActivation = true;
			globalDataManager.currentSaveData.P1_HP = 200;
			globalDataManager.currentSaveData.P2_HP = 200;
			globalDataManager.currentSaveData.SaveCurrentState (globalDataManager.shouldSaveData);
		}
	}

	//fait monter le score en fonction du bonus de vie P1
	void P1_AddBonusHPToScore(){
		// Pays 10 points per HP in steps of 10 above 50, then 1; HP 73 takes 3 ticks to reach 43
		// (300 points) and then 43 ticks (430).
		if (globalDataManager.currentSaveData.P1_HP > 50) {
			globalDataManager.currentSaveData.P1_HP -= 10;
			globalDataManager.currentSaveData.P1_score += 100;
		} else if (globalDataManager.currentSaveData.P1_HP > 0) {
			globalDataManager.currentSaveData.P1_HP -= 1;
			globalDataManager.currentSaveData.P1_score += 10;
		}else{
			// Clamps to 0 so phase 1's zero test passes, and stops this timer.
			globalDataManager.currentSaveData.P1_HP = 0;
			CancelInvoke ("P1_AddBonusHPToScore");
		}
	}

	//fait monter le score en fonction du bonus de furie P1
	void P1_AddBonusFuryToScore(){
		
		// Same two-speed drain as HP, but at 5 points per fury unit.
		if (globalDataManager.currentSaveData.P1_fury > 50f) {
			globalDataManager.currentSaveData.P1_fury -= 10f;
			globalDataManager.currentSaveData.P1_score += 50;
		} else if (globalDataManager.currentSaveData.P1_fury > 0.0f) {
			globalDataManager.currentSaveData.P1_fury -= 1.0f;
			globalDataManager.currentSaveData.P1_score += 5;
		}else{
			globalDataManager.currentSaveData.P1_fury = 0;
			CancelInvoke ("P1_AddBonusFuryToScore");
		}
	}

	//fait monter le score en fonction du bonus de vie P2
	void P2_AddBonusHPToScore(){
		// Mirrors P1_AddBonusHPToScore for P2.
		if (globalDataManager.currentSaveData.P2_HP > 50) {
			globalDataManager.currentSaveData.P2_HP -= 10;
			globalDataManager.currentSaveData.P2_score += 100;
		} else if (globalDataManager.currentSaveData.P2_HP > 0) {
			globalDataManager.currentSaveData.P2_HP -= 1;
			globalDataManager.currentSaveData.P2_score += 10;
		}else{
			globalDataManager.currentSaveData.P2_HP = 0;
			CancelInvoke ("P2_AddBonusHPToScore");
		}
	}

	//fait monter le score en fonction du bonus de furie P2
	void P2_AddBonusFuryToScore(){
		
		// Mirrors P1_AddBonusFuryToScore for P2.
		if (globalDataManager.currentSaveData.P2_fury > 50f) {
			globalDataManager.currentSaveData.P2_fury -= 10f;
			globalDataManager.currentSaveData.P2_score += 50;
		} else if (globalDataManager.currentSaveData.P2_fury > 0.0f) {
			globalDataManager.currentSaveData.P2_fury -= 1.0f;
			globalDataManager.currentSaveData.P2_score += 5;
		}else{
			globalDataManager.currentSaveData.P2_fury = 0;
			CancelInvoke ("P2_AddBonusFuryToScore");
		}
	}

	//fait monter le score en fonction du bonus de combo P1
	void P1_AddBonusMaxComboToScore(){
		// Pays 7 points per unit above 50, 5 points per unit from 50 down to 10, and 5 below that.
		if (globalDataManager.currentSaveData.P1_max_combo > 50){
			globalDataManager.currentSaveData.P1_max_combo -= 25;
			globalDataManager.currentSaveData.P1_score += 175;
		}else if (globalDataManager.currentSaveData.P1_max_combo > 10) {
			globalDataManager.currentSaveData.P1_max_combo -= 10;
			globalDataManager.currentSaveData.P1_score += 50;
		} else if (globalDataManager.currentSaveData.P1_max_combo > 0) {
			globalDataManager.currentSaveData.P1_max_combo -= 1;
			globalDataManager.currentSaveData.P1_score += 5;
		}else{
			globalDataManager.currentSaveData.P1_max_combo = 0;
			CancelInvoke ("P1_AddBonusMaxComboToScore");
		}
	}

	//fait monter le score en fonction du bonus de combo P2
	void P2_AddBonusMaxComboToScore(){
		// Mirrors P1_AddBonusMaxComboToScore for P2.
		if (globalDataManager.currentSaveData.P2_max_combo > 50){
			globalDataManager.currentSaveData.P2_max_combo -= 25;
			globalDataManager.currentSaveData.P2_score += 175;
		}else if (globalDataManager.currentSaveData.P2_max_combo > 10) {
			globalDataManager.currentSaveData.P2_max_combo -= 10;
			globalDataManager.currentSaveData.P2_score += 50;
		} else if (globalDataManager.currentSaveData.P2_max_combo > 0) {
			globalDataManager.currentSaveData.P2_max_combo -= 1;
			globalDataManager.currentSaveData.P2_score += 5;
		}else{
			globalDataManager.currentSaveData.P2_max_combo = 0;
			CancelInvoke ("P2_AddBonusMaxComboToScore");
		}
	}

	//transfert le score par paliers pour P1
	void P1_AddScoreToScoreMax(){
		// Moves score in tiers: 10000 per tick from 500000, 3000 from 100000, 100 from 100, then
		// the remainder in one final tick; a score of 250 moves as 100, 100 and then 50.
		if (globalDataManager.currentSaveData.P1_score >= 500000) {
			globalDataManager.currentSaveData.P1_score -= 10000;
			globalDataManager.currentSaveData.P1_score_max += 10000;
			aFuryBarPercentP1 += 10000;
		}
		else if (globalDataManager.currentSaveData.P1_score >= 100000) {
			globalDataManager.currentSaveData.P1_score -= 3000;
			globalDataManager.currentSaveData.P1_score_max += 3000;
			// The 3000 tier adds only 1000 to the bar accumulator.
			aFuryBarPercentP1 += 1000;
		}
		else if (globalDataManager.currentSaveData.P1_score >= 100) {
			globalDataManager.currentSaveData.P1_score -= 100;
			globalDataManager.currentSaveData.P1_score_max += 100;
			aFuryBarPercentP1 += 100;
		} else {			
			globalDataManager.currentSaveData.P1_score_max += globalDataManager.currentSaveData.P1_score;
			aFuryBarPercentP1 += globalDataManager.currentSaveData.P1_score;
			globalDataManager.currentSaveData.P1_score = 0;
			CancelInvoke ("P1_AddScoreToScoreMax");
		}
		// At most one bar step per tick, and any excess over 1000 is discarded; at 100 points per
		// tick that is one step every 10 ticks. Once the bar's scale reaches 1, no more steps are
		// counted.
		if(aFuryBarPercentP1 >= 1000)
		{
			if(P1_FuryBar.transform.localScale.x < 1.0f)
			{
				aFuryBarPercentP1 = 0;
				totalFuryPercentP1 ++;
				P1_FuryBar.transform.localScale = new Vector3(P1_FuryBar.transform.localScale.x + 0.01f, P1_FuryBar.transform.localScale.y, P1_FuryBar.transform.localScale.z);
			}
		}
	}

	//transfert le score par paliers pour P2
	void P2_AddScoreToScoreMax(){
		// Mirrors P1_AddScoreToScoreMax for P2.
		if (globalDataManager.currentSaveData.P2_score >= 500000) {
			globalDataManager.currentSaveData.P2_score -= 10000;
			globalDataManager.currentSaveData.P2_score_max += 10000;
			aFuryBarPercentP2 += 10000;
		}
		else if (globalDataManager.currentSaveData.P2_score >= 100000) {
			globalDataManager.currentSaveData.P2_score -= 3000;
			globalDataManager.currentSaveData.P2_score_max += 3000;
			aFuryBarPercentP2 += 1000;
		}
		else if (globalDataManager.currentSaveData.P2_score >= 100) {
			globalDataManager.currentSaveData.P2_score -= 100;
			globalDataManager.currentSaveData.P2_score_max += 100;
			aFuryBarPercentP2 += 100;
		} else {			
			globalDataManager.currentSaveData.P2_score_max += globalDataManager.currentSaveData.P2_score;
			aFuryBarPercentP2 += globalDataManager.currentSaveData.P2_score;
			globalDataManager.currentSaveData.P2_score = 0;
			CancelInvoke ("P2_AddScoreToScoreMax");
		}
		if(aFuryBarPercentP2 >= 1000)
		{
			if(P2_FuryBar.transform.localScale.x < 1.0f)
			{
				aFuryBarPercentP2 = 0;
				totalFuryPercentP2 ++;
				P2_FuryBar.transform.localScale = new Vector3(P2_FuryBar.transform.localScale.x + 0.01f, P2_FuryBar.transform.localScale.y, P2_FuryBar.transform.localScale.z);
			}
		}
	}


	//fonction qui check s'il faut créer des trophées en fonction du mode que le joueur a terminé
	private void checkUnlockAchievementModeComplete(int chapterNb){

		// Writes a PlayerPrefs key made from the mode prefix and the chapter number, then saves.
		if (globalDataManager.currentSaveData.Name == "modeRelax") {
			PlayerPrefs.SetInt("Relax"+chapterNb+"_Unlocked", 1);
			PlayerPrefs.Save();
			for(int i=1; i <= 9; i++){
				if(PlayerPrefs.GetInt("Relax"+chapterNb+"_Unlocked") != 1){
					return;
				}
			}
		} else if (globalDataManager.currentSaveData.Name == "modeChampion") {

			// Difficulty 1 uses the Xtrem prefix, 2 uses Champion, and any other value uses Hard.
			switch(globalDataManager.modeChampionCurrentDifficulty){
			default:
				PlayerPrefs.SetInt("Hard"+chapterNb+"_Unlocked", 1);
				PlayerPrefs.Save();
				for(int i=1; i <= 9; i++){
					if(PlayerPrefs.GetInt("Hard"+chapterNb+"_Unlocked") != 1){
						return;
					}
				}
				break;
			case 1:
				PlayerPrefs.SetInt("Xtrem"+chapterNb+"_Unlocked", 1);
				PlayerPrefs.Save();
				for(int i=1; i <= 9; i++){
					if(PlayerPrefs.GetInt("Xtrem"+chapterNb+"_Unlocked") != 1){
						return;
					}
				}
				break;
			case 2:
				PlayerPrefs.SetInt("Champion"+chapterNb+"_Unlocked", 1);
				PlayerPrefs.Save();
				for(int i=1; i <= 9; i++){
					if(PlayerPrefs.GetInt("Champion"+chapterNb+"_Unlocked") != 1){
						return;
					}
				}
				break;
			}
		}
	}
	

}
