/*
 * Holds a snapshot of one or two players' progress, which is copied from and back into
 * PlayableChar components and stored as JSON in PlayerPrefs under the key in Name. An instance is
 * built with a name and player count and set up with SetLifesAndContinues, SetModels and
 * InitiatDefaultData. SaveDataFromGame fills it from the scene and LoadDataToGame pushes it back.
 * Except for the model swap in SaveDataFromGame, the P2 fields are touched only when Nb_players is
 * 2.
 */
using UnityEngine;

public class SaveData {

	[HideInInspector]
	public string Name;
	[HideInInspector]
	public string CurrentSceneName;

	[HideInInspector]
	public int P1_HP = 200;
	[HideInInspector]
	public float P1_fury;
	/// <summary>
	/// Holds the P1 score from before the latest SaveDataFromGame call, which copies P1_score here
	/// before overwriting it.
	/// </summary>
	[HideInInspector]
	public int P1_old_score;
	[HideInInspector]
	public int P1_score;
	[HideInInspector]
	public int P1_score_max;
	[HideInInspector]
	public WeaponActive.WeaponTypes P1_weaponType;
	[HideInInspector]
	public int P1_weaponLife;
	[HideInInspector]
	public int P1_lifes;
	[HideInInspector]
	public int P1_lifesPerContinue;
	[HideInInspector]
	public int P1_continues;
	[HideInInspector]
	public int P1_combo;
	[HideInInspector]
	public int P1_max_combo;
	[HideInInspector]
	public int P1_model = 1;
	[HideInInspector]
	public bool P1_NODEATH = true;
	[HideInInspector]
	public bool P1_NOCONTINUE = true;

	[HideInInspector]
	public int P2_HP = 200;
	[HideInInspector]
	public float P2_fury;
	[HideInInspector]
	public int P2_old_score;
	[HideInInspector]
	public int P2_score;
	[HideInInspector]
	public int P2_score_max;
	[HideInInspector]
	public WeaponActive.WeaponTypes P2_weaponType;
	[HideInInspector]
	public int P2_weaponLife;
	[HideInInspector]
	public int P2_lifes;
	[HideInInspector]
	public int P2_lifesPerContinue;
	[HideInInspector]
	public int P2_continues;
	[HideInInspector]
	public int P2_combo;
	[HideInInspector]
	public int P2_max_combo;
	[HideInInspector]
	public int P2_model = 2;
	[HideInInspector]
	public bool P2_NODEATH = true;
	[HideInInspector]
	public bool P2_NOCONTINUE = true;

	[HideInInspector]
	public int Nb_players;
	/// <summary>
	/// SaveDataFromGame sets this when player 1 is game over while player 2 exists. Nothing here
	/// clears it, so later calls on the same object keep reading the P2 fields from player1GO.
	/// </summary>
	[HideInInspector]
	public bool P1GameOverBeforeP2;


	/// <summary>
	/// Only the name and player count are set; all other fields keep their initial values, such as
	/// 200 HP and models 1 and 2.
	/// </summary>
	public SaveData(string Name, int nbPlayers) {
		this.Name = Name;
		this.Nb_players = nbPlayers;
	}

	/// <summary>
	/// The starting life count is stored both as current lives and as lives per continue. P2 gets
	/// the same values only in a two-player save.
	/// </summary>
	public void SetLifesAndContinues(int lifes, int continues) {
		this.P1_lifes = lifes;
		this.P1_lifesPerContinue = lifes;
		this.P1_continues = continues;

		if (this.Nb_players == 2) {
			this.P2_lifes = lifes;
			this.P2_lifesPerContinue = lifes;
			this.P2_continues = continues;
		}
	}

	/// <summary>
	/// modelP2 defaults to 0 but is ignored unless there are two players, so a one-player save
	/// keeps P2_model at 2.
	/// </summary>
	public void SetModels(int modelP1, int modelP2 = 0) {
		this.P1_model = modelP1;

		if (this.Nb_players == 2) {
			this.P2_model = modelP2;
		}
	}

	/// <summary>
	/// Resets HP to 200, fury and scores to 0 and the weapon to naginata. Lives, continues, combos,
	/// old score and models are left unchanged.
	/// </summary>
	public void InitiatDefaultData() {
		this.P1_HP = 200;
		this.P1_fury = 0;
		this.P1_score = 0;
		this.P1_score_max = 0;
		this.P1_weaponType = WeaponActive.WeaponTypes.naginata;

		// If there are 2 players
		if (this.Nb_players == 2) {
			this.P2_HP = 200;
			this.P2_fury = 0;
			this.P2_score = 0;
			this.P2_score_max = 0;
			this.P2_weaponType = WeaponActive.WeaponTypes.naginata;
		}
	}

	/// <summary>
	/// With saveInPlayerPrefs false nothing happens, and the scene name is not updated either.
	/// Otherwise the whole object, including the new scene name, is written under Name and flushed.
	/// </summary>
	public void SaveLevel(string currentSceneName, bool saveInPlayerPrefs = true) {

		if (saveInPlayerPrefs) {
			this.CurrentSceneName = currentSceneName;
			PlayerPrefs.SetString (this.Name, JsonUtility.ToJson (this));
			PlayerPrefs.Save ();
			Debug.Log ("Level saved");
		}
	}

	/// <summary>
	/// Performs the same write as SaveLevel but leaves CurrentSceneName unchanged.
	/// </summary>
	public void SaveCurrentState(bool saveInPlayerPrefs = true) {

		if (saveInPlayerPrefs) {
			PlayerPrefs.SetString (this.Name, JsonUtility.ToJson (this));
			PlayerPrefs.Save ();
			Debug.Log ("State saved");
		}
	}

	/// <summary>
	/// Copies the characters' state into this object and, if saveInPlayerPrefs is true, writes it
	/// under Name. When player 1 is game over and player2GO is given, the roles swap: P1 fields are
	/// read from player 2, P2 fields from player 1, the models are exchanged and the controls
	/// reversed. The player still in the game therefore ends up in the P1 slot.
	/// </summary>
	public void SaveDataFromGame(GameObject player1GO, GameObject player2GO, bool saveInPlayerPrefs= true) {

		if (player1GO != null) {
			PlayableChar pc1 = player1GO.GetComponentInChildren<PlayableChar> ();

			//If the first player's GameOver, we want to save player2 first.
			if ((player2GO != null) && pc1.GameOver) {
				pc1 = player2GO.GetComponentInChildren<PlayableChar> ();
				this.P1GameOverBeforeP2 = true;

				//Exchange player models
				int tmp = this.P1_model;
				this.P1_model = this.P2_model;
				this.P2_model = tmp;

				// Reverse controls if it's 2P
				GlobalDataManager globalDataManager = GameObject.Find ("GlobalDataManager").GetComponent<GlobalDataManager>(); 
				globalDataManager.ReversePlayersControls ();
			}

			// Life, score, score max and combos are clamped at 0, and fury is rounded to a whole
			// number, so 12.6 becomes 13. Weapon life, lives and continues are copied unchanged.
			this.P1_HP = Mathf.Max (0, pc1.Life);
			this.P1_fury = Mathf.Round(Mathf.Max (0, pc1.FuryPoints));	//On garde les entiers
			this.P1_old_score = Mathf.Max (0, this.P1_score);
			this.P1_score = Mathf.Max (0, pc1.Score);
			this.P1_score_max = Mathf.Max (0, pc1.ScoreMax);
			// The character's int weapon is stored as the WeaponTypes enum, and LoadDataToGame
			// casts it back to int.
			this.P1_weaponType = (WeaponActive.WeaponTypes)pc1.WeaponCarried;
			this.P1_weaponLife = pc1.WeaponLife;
			this.P1_lifes = pc1.Lifes;
			this.P1_lifesPerContinue = pc1.LifesPerContinue;
			this.P1_continues = pc1.Continues;
			this.P1_combo = Mathf.Max (0, pc1.Combo);
			this.P1_max_combo = Mathf.Max (0, pc1.ComboMax);

			Debug.Log ("P1_max_combo(savedata): " + this.P1_max_combo);
		}

		// If there are 2 players
		if (this.Nb_players == 2 && player2GO != null) {

			// This block runs only when the save is for two players and a player 2 object exists.
			PlayableChar pc2;

			//If the first player's GameOver, we want to save player2 first.
			if (!this.P1GameOverBeforeP2) {
				pc2 = player2GO.GetComponentInChildren<PlayableChar> ();
			} else {
				pc2 = player1GO.GetComponentInChildren<PlayableChar> ();
			}

			this.P2_HP = Mathf.Max (0, pc2.Life);
			this.P2_fury = Mathf.Round(Mathf.Max (0, pc2.FuryPoints));	//On garde les entiers
			this.P2_old_score = Mathf.Max (0, this.P2_score);
			this.P2_score = Mathf.Max (0, pc2.Score);
			this.P2_score_max = Mathf.Max (0, pc2.ScoreMax);
			this.P2_weaponType = (WeaponActive.WeaponTypes)pc2.WeaponCarried;
			this.P2_weaponLife = pc2.WeaponLife;
			this.P2_lifes = pc2.Lifes;
			this.P2_lifesPerContinue = pc2.LifesPerContinue;
			this.P2_continues = pc2.Continues;
			this.P2_combo = Mathf.Max (0, pc2.Combo);
			this.P2_max_combo = Mathf.Max (0, pc2.ComboMax);
		}

		// JsonUtility serialises the public fields, so everything above goes into the single
		// string under Name.
		if (saveInPlayerPrefs) {
			PlayerPrefs.SetString (this.Name, JsonUtility.ToJson (this));
			PlayerPrefs.Save ();
		}
	}

	/// <summary>
	/// Pushes the stored values back onto each character's PlayableChar. Old score, max combo and
	/// models are not restored here, and player2GO is used only in a two-player save.
	/// </summary>
	public void LoadDataToGame(GameObject player1GO, GameObject player2GO = null) {

		if (player1GO != null) {

			PlayableChar pc1 = player1GO.GetComponentInChildren<PlayableChar> ();
			pc1.Life = this.P1_HP;
			pc1.FuryPoints = this.P1_fury;
			pc1.Score = this.P1_score;
			pc1.ScoreMax = this.P1_score_max;
			pc1.WeaponCarried = (int)this.P1_weaponType;
			pc1.WeaponLife = this.P1_weaponLife;
			// WeaponCarried must be set before this check, because only a nonzero value switches
			// the animator to weapon_idle.
			if (pc1.WeaponCarried != 0) {
				pc1.CharAnimator.Play ("weapon_idle");
			}
			pc1.Lifes = this.P1_lifes;
			pc1.LifesPerContinue = this.P1_lifesPerContinue;
			pc1.Continues = this.P1_continues;
			pc1.Combo = this.P1_combo;
		}

		// If there are 2 players
		if (this.Nb_players == 2 && player2GO != null) {

			PlayableChar pc2 = player2GO.GetComponentInChildren<PlayableChar>();
			pc2.Life = this.P2_HP;
			pc2.FuryPoints = this.P2_fury;
			pc2.Score = this.P2_score;
			pc2.ScoreMax = this.P2_score_max;
			pc2.WeaponCarried = (int)this.P2_weaponType;
			pc2.WeaponLife = this.P2_weaponLife;
			if (pc2.WeaponCarried != 0) {
				pc2.CharAnimator.Play ("weapon_idle");
			}
			pc2.Lifes = this.P2_lifes;
			pc2.LifesPerContinue = this.P2_lifesPerContinue;
			pc2.Continues = this.P2_continues;
			pc2.Combo = this.P2_combo;
		}
	}
}
