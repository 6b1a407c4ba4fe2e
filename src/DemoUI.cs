/*
 * Runs a two-choice menu, one player or two, while level1_2 loads in the background. Left or right
 * on any controller or either keyboard binding swaps which label is red and slides the arrow 500
 * units. Confirming builds a SaveData for the chosen player count and lets the preloaded scene
 * activate. The red colour of p1txt is the only record of the current choice.
 */
using UnityEngine;
using InControl;
using UnityEngine.SceneManagement;
using UnityEngine.UI;	

public class DemoUI : MonoBehaviour
{
	private GlobalDataManager globalDataManager;

	public GameObject p1txtGO;

	public GameObject p2txtGO;

	public GameObject arrowGO;

	private Text p1txt;

	private Text p2txt;

	private Text arrow;

	private AsyncOperation operationLoadlevel;

	private void Start()
	{
		this.globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
		this.p1txt = this.p1txtGO.GetComponent<Text>();
		this.p2txt = this.p2txtGO.GetComponent<Text>();
		this.arrow = this.arrowGO.GetComponent<Text>();
		// Loading starts immediately, but activation is held back until a choice is confirmed, so
		// the scene can switch without a load wait.
		this.operationLoadlevel = SceneManager.LoadSceneAsync("level1_2");
		this.operationLoadlevel.allowSceneActivation = false;
		this.globalDataManager.modeChampionCurrentDifficulty = 1;
	}

	private void Update()
	{
		// Controllers are checked first. The first device with a press handles it and the frame
		// ends, so keyboard input is ignored on that frame.
		foreach (InputDevice inputDevice in InputManager.Devices)
		{
			if (inputDevice.DPadRight.WasPressed || inputDevice.DPadLeft.WasPressed)
			{
				this.globalDataManager.lockKeyPress(0.25f);
				Vector3 localPosition = this.arrow.GetComponent<RectTransform>().localPosition;
				// If p1 is red, the first option is selected, so the arrow moves +500 to the
				// second option and the colours swap. Otherwise it moves -500 back.
				if (this.p1txt.color == Color.red)
				{
					this.arrow.GetComponent<RectTransform>().localPosition = new Vector3(localPosition.x + 500f, localPosition.y, localPosition.z);
					this.p1txt.color = Color.white;
					this.p2txt.color = Color.red;
				}
				else
				{
					this.arrow.GetComponent<RectTransform>().localPosition = new Vector3(localPosition.x - 500f, localPosition.y, localPosition.z);
					this.p1txt.color = Color.red;
					this.p2txt.color = Color.white;
				}
				return;
			}
			if (inputDevice.CommandWasPressed)
			{
				this.globalDataManager.lockKeyPress(0.25f);
				if (this.p1txt.color == Color.red)
				{
					// A controller confirm uses the mode string modeChampion with a player count
					// of 1 or 2, zero lives and continues, and models (1, 0) or (1, 2).
					this.globalDataManager.currentSaveData = new SaveData("modeChampion", 1);
					this.globalDataManager.currentSaveData.SetLifesAndContinues(0, 0);
					this.globalDataManager.currentSaveData.SetModels(1, 0);
				}
				else
				{
					this.globalDataManager.currentSaveData = new SaveData("modeChampion", 2);
					this.globalDataManager.currentSaveData.SetLifesAndContinues(0, 0);
					this.globalDataManager.currentSaveData.SetModels(1, 2);
				}
				// Allowing activation lets the pending async load switch scenes.
				this.operationLoadlevel.allowSceneActivation = true;
				return;
			}
		}
		// Keyboard input repeats the controller toggle for both players' bindings.
		if (this.globalDataManager != null && (this.globalDataManager.player1ActionsKeyboard.PA_Left.WasPressed || this.globalDataManager.player1ActionsKeyboard.PA_Right.WasPressed || this.globalDataManager.player2ActionsKeyboard.PA_Left.WasPressed || this.globalDataManager.player2ActionsKeyboard.PA_Right.WasPressed))
		{
			this.globalDataManager.lockKeyPress(0.25f);
			Vector3 localPosition2 = this.arrow.GetComponent<RectTransform>().localPosition;
			if (this.p1txt.color == Color.red)
			{
				this.arrow.GetComponent<RectTransform>().localPosition = new Vector3(localPosition2.x + 500f, localPosition2.y, localPosition2.z);
				this.p1txt.color = Color.white;
				this.p2txt.color = Color.red;
			}
			else
			{
				this.arrow.GetComponent<RectTransform>().localPosition = new Vector3(localPosition2.x - 500f, localPosition2.y, localPosition2.z);
				this.p1txt.color = Color.red;
				this.p2txt.color = Color.white;
			}
			return;
		}
		if (this.globalDataManager != null && (this.globalDataManager.player1ActionsKeyboard.PA_Enter.WasPressed || this.globalDataManager.player2ActionsKeyboard.PA_Enter.WasPressed))
		{
			this.globalDataManager.lockKeyPress(0.25f);
			// A keyboard confirm builds the same save data as a controller confirm, but with the
			// mode string demo instead of modeChampion.
			if (this.p1txt.color == Color.red)
			{
				this.globalDataManager.currentSaveData = new SaveData("demo", 1);
				this.globalDataManager.currentSaveData.SetLifesAndContinues(0, 0);
				this.globalDataManager.currentSaveData.SetModels(1, 0);
			}
			else
			{
				this.globalDataManager.currentSaveData = new SaveData("demo", 2);
				this.globalDataManager.currentSaveData.SetLifesAndContinues(0, 0);
				this.globalDataManager.currentSaveData.SetModels(1, 2);
			}
			this.operationLoadlevel.allowSceneActivation = true;
		}
	}
}
