/*
 * Keeps a table of 15 high scores sorted by descending score and stores it in PlayerPrefs as one
 * JSON string per rank. A table is filled either by one of the two InitDefault methods, which use
 * random defaults, or by a Load method reading the keys that SaveHiScores writes. AddNewHiScore
 * inserts a result into the table in memory only, so the caller must call SaveHiScores with the
 * matching prefix to keep it. The loaders expect the prefix "CampaignHiScores" or "Chapter" +
 * number + "HiScores".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HiScores
{
	/// <summary>
	/// The size 15 is hard-coded everywhere: the loops, the three default lists and index 14 in
	/// AddNewHiScore all rely on it.
	/// </summary>
	public HiScore[] hiScoresTab = new HiScore[15];

	/// <summary>
	/// Entries start with score 0 and no name, so any non-negative score can enter a table that has
	/// not been filled yet.
	/// </summary>
	public HiScores ()
	{
		for (int i = 0; i < 15; i++) {
			hiScoresTab [i] = new HiScore ();
		}
	}

	/// <summary>
	/// Sorts first so that suffix 1 always holds the best score. For example, tabName
	/// "CampaignHiScores" writes "CampaignHiScores_top1" through "CampaignHiScores_top15", and
	/// PlayerPrefs.Save then flushes them.
	/// </summary>
	public void SaveHiScores(string tabName) {
		
		OrderTab();

		int i = 0;
		foreach (HiScore hs in hiScoresTab) {
			i++;
			PlayerPrefs.SetString (tabName+"_top"+i, JsonUtility.ToJson (hs));
		}

		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Only the rank-1 key is checked. If it is missing, the table is left unchanged; otherwise all
	/// 15 entries are replaced, which relies on SaveHiScores having written the full set together.
	/// The loaded order is the saved order, which is already sorted.
	/// </summary>
	public void LoadCampaignHiScores() {

		if (!PlayerPrefs.HasKey ("CampaignHiScores_top1")) {
			return;
		}

		for (int i = 0; i < 15; i++) {
			hiScoresTab [i] = JsonUtility.FromJson<HiScore>(PlayerPrefs.GetString ("CampaignHiScores_top"+(i+1)));
		}
	}

	/// <summary>
	/// Same as the campaign loader, but the keys are built from the chapter number: chapterNb 3
	/// reads "Chapter3HiScores_top1" through "Chapter3HiScores_top15".
	/// </summary>
	public void LoadChapterHiScores(int chapterNb) {

		if (!PlayerPrefs.HasKey ("Chapter"+chapterNb+"HiScores_top1")) {
			return;
		}

		for (int i = 0; i < 15; i++) {
			hiScoresTab [i] = JsonUtility.FromJson<HiScore>(PlayerPrefs.GetString ("Chapter"+chapterNb+"HiScores_top"+(i+1)));
		}
	}

	public void OrderTab() {
		// Array.Sort is not stable, so entries with equal scores may change places on each call.
		Array.Sort(hiScoresTab, (x, y) => y.score.CompareTo(x.score));	//descending
	}

	/// <summary>
	/// Draws a name, an avatar model and a base score from three separate lists without
	/// replacement. n shrinks by one with every removal, so Random.Range(0, n), whose upper bound
	/// is exclusive, always stays inside the shrinking lists. Names, models and scores are drawn
	/// independently, so the pairings differ on each run.
	/// </summary>
	public void InitDefaultCampaignHiScores() {

		List<string> stringList = new List<string> ();
		stringList.Add ("Ishtytor");
		stringList.Add ("G.Melon");
		stringList.Add ("Duskhorn");
		stringList.Add ("Dwenwyrr");
		stringList.Add ("Elna");
		stringList.Add ("Elfird");
		stringList.Add ("Muzoid");
		stringList.Add ("Ranuma");
		stringList.Add ("Yazhgar");
		stringList.Add ("Bazook");
		stringList.Add ("Lanktran");
		stringList.Add ("Loulie");
		stringList.Add ("Bavollos");
		stringList.Add ("Jonibulb");
		stringList.Add ("Toziof");

		List<int> intList = new List<int> ();
		intList.Add (1);
		intList.Add (3);
		intList.Add (2);
		intList.Add (3);
		intList.Add (1);
		intList.Add (2);
		intList.Add (2);
		intList.Add (3);
		intList.Add (1);
		intList.Add (1);
		intList.Add (2);
		intList.Add (3);
		intList.Add (1);
		intList.Add (2);
		intList.Add (1);

		List<int> scoreList = new List<int> ();
		scoreList.Add (600000);
		scoreList.Add (580000);
		scoreList.Add (500000);
		scoreList.Add (450000);
		scoreList.Add (400000);
		scoreList.Add (300000);
		scoreList.Add (270000);
		scoreList.Add (265000);
		scoreList.Add (235000);
		scoreList.Add (200000);
		scoreList.Add (180000);
		scoreList.Add (170000);
		scoreList.Add (160000);
		scoreList.Add (150000);
		scoreList.Add (140000);

		int n = 15;
		foreach (HiScore hiscore in hiScoresTab) {

			int rdmIndex = UnityEngine.Random.Range(0, n);

			//PlayerName
			hiscore.playerName = stringList [rdmIndex].ToUpper();
			stringList.RemoveAt (rdmIndex);

			//avatarModel
			rdmIndex = UnityEngine.Random.Range(0, n);
			hiscore.avatarModel = intList [rdmIndex];
			intList.RemoveAt (rdmIndex);

			//score
			rdmIndex = UnityEngine.Random.Range(0, n);
			// The offset lies in -100000..99999, so a base of 600000 ends between 500000 and
			// 699999, and the smallest base, 140000, stays positive. Because neighbouring ranges
			// overlap, the OrderTab call below is needed to rank the entries.
			hiscore.score = scoreList [rdmIndex] + UnityEngine.Random.Range(-100000, 100000);
			scoreList.RemoveAt (rdmIndex);

			n--;
		}

		OrderTab ();
	}

	/// <summary>
	/// Same draw as the campaign defaults, with its own name and model lists and scores ten times
	/// smaller.
	/// </summary>
	public void InitDefaultChapterHiScores() {

		List<string> stringList = new List<string> ();
		stringList.Add ("Ogubal");
		stringList.Add ("Ayill");
		stringList.Add ("Cuffron");
		stringList.Add ("Dwenwyrr");
		stringList.Add ("Muzoid");
		stringList.Add ("Elfird");
		stringList.Add ("G.Melon");
		stringList.Add ("Ranuma");
		stringList.Add ("Yazhgar");
		stringList.Add ("Rudhelm");
		stringList.Add ("Lanktran");
		stringList.Add ("Loulie");
		stringList.Add ("Jonibulb");
		stringList.Add ("Bazook");
		stringList.Add ("Laepera");

		List<int> intList = new List<int> ();
		intList.Add (1);
		intList.Add (3);
		intList.Add (2);
		intList.Add (3);
		intList.Add (1);
		intList.Add (2);
		intList.Add (2);
		intList.Add (3);
		intList.Add (1);
		intList.Add (1);
		intList.Add (2);
		intList.Add (3);
		intList.Add (3);
		intList.Add (2);
		intList.Add (1);

		List<int> scoreList = new List<int> ();
		scoreList.Add (60000);
		scoreList.Add (58000);
		scoreList.Add (50000);
		scoreList.Add (45000);
		scoreList.Add (40000);
		scoreList.Add (30000);
		scoreList.Add (27000);
		scoreList.Add (26500);
		scoreList.Add (23500);
		scoreList.Add (20000);
		scoreList.Add (18000);
		scoreList.Add (17000);
		scoreList.Add (16000);
		scoreList.Add (15000);
		scoreList.Add (14000);

		int n = 15;
		foreach (HiScore hiscore in hiScoresTab) {

			int rdmIndex = UnityEngine.Random.Range(0, n);

			//PlayerName
			hiscore.playerName = stringList [rdmIndex].ToUpper();
			stringList.RemoveAt (rdmIndex);

			//avatarModel
			rdmIndex = UnityEngine.Random.Range(0, n);
			hiscore.avatarModel = intList [rdmIndex];
			intList.RemoveAt (rdmIndex);

			//score
			rdmIndex = UnityEngine.Random.Range(0, n);
			// The offset lies in -10000..9999, so the smallest base, 14000, still gives at least
			// 4000.
			hiscore.score = scoreList [rdmIndex] + UnityEngine.Random.Range(-10000, 10000);
			scoreList.RemoveAt (rdmIndex);

			n--;
		}

		OrderTab ();
	}

	// return index of the hiscore (-1 if it isn't in the tab at all)
	public int AddNewHiScore(HiScore hiScore) {

		// On ordonne le tableau
		OrderTab();

		// Si le score n'est pas dans les 15 meilleurs
		if (hiScore.score < hiScoresTab [14].score) {
			return -1;
		}
		else {
			// On remplace le dernier par le nouveau score
			hiScoresTab [14] = hiScore;

			// A score equal to the current lowest passes the check above and replaces it. Sorting
			// again then moves the new entry up to its rank.
			OrderTab ();

			// On check son index
			int i = 0;
			foreach (HiScore hs in hiScoresTab) {
				// The entry is found by score and name rather than by reference. If an earlier
				// entry has the same score and name, for example two "ELNA" entries at 300000, its
				// index is returned instead.
				if (hs.score == hiScore.score && hs.playerName == hiScore.playerName) {
					return i;
				}
				i++;
			}

			return -1;
		}
	}
}
