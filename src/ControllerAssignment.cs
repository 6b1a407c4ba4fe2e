/*
 * Drives the menu panel that assigns the device behind currentActionSet to player one, to player
 * two, or to neither. OnEnable reads which player holds that device and lays out the panel to
 * match; Update then routes input to the focused row, moves focus and redraws the highlight. Focus
 * is kept in arrowPos (0 device row, 1 assign button, 2 return button) and the slot in
 * controllerPos (0 unassigned, 1 player one, 2 player two). Moving the device writes straight into
 * GlobalDataManager's player action sets, and both buttons leave by swapping this panel for a
 * sibling panel.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class ControllerAssignment : MonoBehaviour {
	public GameObject titleGO;
	public GameObject assignGO;
	public GameObject returnGO;
	public GameObject controllerGO;
	public GameObject controllerNameGO;
	public GameObject controllerBG_GO;
	public GameObject cadreBtnGO;
	public GameObject leftArrowGO;
	public GameObject rightArrowGO;
	public GameObject keyboardP1GO;
	public GameObject keyboardP2GO;
	public GameObject controllerKeyboardGO;
	public GameObject controllerGamepadGO;
	/// <summary>
	/// Must be set before the panel is enabled, since OnEnable reads its Device at once; it is
	/// replaced when the device moves to a player with no saved bindings.
	/// </summary>
	public BeatemUpActionSet currentActionSet;

	private Image keyboardP1_img;
	private Image keyboardP2_img;
	private Image controllerBG_img;
	private Image cadreBtn_img;
	private Text titleTxt;
	private Text controllerTxt;
	private Text leftArrowTxt;
	private Text rightArrowTxt;
	private Text assignTxt;
	private Text returnTxt;

	private GlobalDataManager globalDataManager;
	private LangRecords langRecords;
	private SoundManager soundManager;
	private int arrowPos;
	private int controllerPos;
	private CameraMoves cameraMoves;
	private InputDevice currentDevice;

	/// <summary>
	/// Everything is looked up again on each enable, so the panel reflects assignments changed
	/// while it was hidden.
	/// </summary>
	private void OnEnable() {
		cameraMoves = Camera.main.GetComponent<CameraMoves> ();
		globalDataManager = GameObject.Find ("GlobalDataManager").GetComponent<GlobalDataManager> ();
		langRecords = globalDataManager.GetComponent<LangRecords> ();
		controllerPos = -1;
		soundManager = GameObject.Find ("SoundManager").GetComponent<SoundManager> ();

		titleTxt = titleGO.GetComponent<Text> ();
		keyboardP1_img = keyboardP1GO.GetComponent<Image> ();
		keyboardP2_img = keyboardP2GO.GetComponent<Image> ();
		controllerBG_img = controllerBG_GO.GetComponent<Image> ();
		cadreBtn_img = cadreBtnGO.GetComponent<Image> ();
		leftArrowTxt = leftArrowGO.GetComponent<Text> ();
		rightArrowTxt = rightArrowGO.GetComponent<Text> ();
		assignTxt = assignGO.GetComponent<Text> ();
		returnTxt = returnGO.GetComponent<Text> ();
		controllerTxt = controllerNameGO.GetComponent<Text> ();

		assignTxt.text = langRecords.GetLine (70);
		returnTxt.text = langRecords.GetLine (71);
		titleTxt.text = langRecords.GetLine (72);

		arrowPos = 0;
		controllerBG_img.enabled = true;
		cadreBtn_img.enabled = false;
		// Device equality decides the starting slot; player one is checked first, so if both
		// players hold this device the panel opens on the left slot.
		if (globalDataManager.player1Actions.Device == currentActionSet.Device) {
			keyboardP1_img.color = new Color (1f, 1f, 1f, 0.5f);
			keyboardP2_img.color = Color.white;
			controllerPos = 1;
			// The x positions -645, -400 and -155 are the left, middle and right slots, and the
			// move methods below reuse them.
			controllerGO.transform.localPosition = new Vector3 (-645, controllerGO.transform.localPosition.y, controllerGO.transform.localPosition.z);
			leftArrowTxt.enabled = false;
			rightArrowTxt.enabled = true;
			assignTxt.color = Color.white;
		} else if (globalDataManager.player2Actions.Device == currentActionSet.Device) {
			keyboardP2_img.color = new Color (1f, 1f, 1f, 0.5f);
			keyboardP1_img.color = Color.white;
			controllerPos = 2;
			controllerGO.transform.localPosition = new Vector3 (-155f, controllerGO.transform.localPosition.y, controllerGO.transform.localPosition.z);
			leftArrowTxt.enabled = true;
			rightArrowTxt.enabled = false;
			assignTxt.color = Color.white;
		} else {
			keyboardP1_img.color = Color.white;
			keyboardP2_img.color = Color.white;
			controllerPos = 0;
			controllerGO.transform.localPosition = new Vector3 (-400f, controllerGO.transform.localPosition.y, controllerGO.transform.localPosition.z);
			leftArrowTxt.enabled = true;
			rightArrowTxt.enabled = true;
			// Half alpha greys out the assign label while the device belongs to nobody, matching
			// UpdateAssignBtn ignoring presses in that case.
			assignTxt.color = new Color (1f, 1f, 1f, 0.5f);
		}
		// A player slot shows the gamepad icon when that player holds some other device, and the
		// keyboard icon when it holds none or holds this one.
		if (controllerPos != 1 && globalDataManager.player1Actions.Device != null) {
			keyboardP1_img.sprite = Resources.Load<Sprite> ("gamepad");
			keyboardP1_img.GetComponent<RectTransform> ().localScale = new Vector3 (1.17f, 0.92f, 1f);
		} else {
			keyboardP1_img.sprite = Resources.Load<Sprite> ("keyboard");
			keyboardP1_img.GetComponent<RectTransform> ().localScale = new Vector3 (2f, 0.5f, 1f);
		}
		if (controllerPos != 2 && globalDataManager.player2Actions.Device != null) {
			keyboardP2_img.sprite = Resources.Load<Sprite> ("gamepad");
			keyboardP2_img.GetComponent<RectTransform> ().localScale = new Vector3 (1.17f, 0.92f, 1f);
		} else {
			keyboardP2_img.sprite = Resources.Load<Sprite> ("keyboard");
			keyboardP2_img.GetComponent<RectTransform> ().localScale = new Vector3 (2f, 0.5f, 1f);
		}
		currentDevice = currentActionSet.Device;
		// currentDevice keeps the original device so it can be reattached when currentActionSet is
		// swapped for a default set.
		controllerTxt.text = currentDevice.Name.ToUpper ();
	}

	private void Update() {
		// The focused row handles its input before navigation runs, so a row that gains focus this
		// frame first reads input on the next frame.
		switch (arrowPos) {
		case 0:
			UpdateControllerPos ();
			break;
		case 1:
			UpdateAssignBtn ();
			break;
		case 2:
			UpdateBackBtn ();
			break;
		}

		// Values of at least 0.4 count as pressed; each accepted move calls lockKeyPress(0.25f),
		// and the next move needs canPressKey again.
		if (currentActionSet.PA_Down.Value >= 0.4f && globalDataManager.canPressKey) {
			globalDataManager.lockKeyPress (0.25f);
			soundManager.PlayMenuSelect ();
			// Down and Up both step from the device row to the assign button, and from either
			// button back to the device row.
			if (arrowPos == 0) {
				arrowPos++;
			} else
				arrowPos = 0;
		} else if (currentActionSet.PA_Up.Value >= 0.4f && globalDataManager.canPressKey) {
			globalDataManager.lockKeyPress (0.25f);
			soundManager.PlayMenuSelect ();
			if (arrowPos == 0) {
				arrowPos = 1;
			} else
				arrowPos = 0;
		} else if (currentActionSet.PA_Left.Value >= 0.4f || currentActionSet.PA_Right.Value >= 0.4f) {
			if (globalDataManager.canPressKey) {
				globalDataManager.lockKeyPress (0.25f);
				if (arrowPos == 1) {
					soundManager.PlayMenuSelect ();
					arrowPos = 2;
				} else if (arrowPos == 2) {
					soundManager.PlayMenuSelect ();
					arrowPos = 1;
				}
			}
		}
		UpdateFocus (arrowPos);
	}

	/// <summary>
	/// Row 0 is marked by the device background and the buttons by a frame moved over the focused
	/// one, so one highlight shows at a time.
	/// </summary>
	private void UpdateFocus(int arrowPos){
		if (arrowPos == 0) {
			controllerBG_img.enabled = true;
			cadreBtn_img.enabled = false;
		} else {
			controllerBG_img.enabled = false;
			cadreBtn_img.enabled = true;
			float posX = 0;
			if (arrowPos == 1)
				posX = 0f;
			else if (arrowPos == 2)
				posX = 280f;
			cadreBtnGO.transform.localPosition = new Vector3 (posX, cadreBtnGO.transform.localPosition.y, cadreBtnGO.transform.localPosition.z);
		}
	}

	private void UpdateControllerPos(){
		if (currentActionSet.PA_Left.Value >= 0.4f && globalDataManager.canPressKey) {
			globalDataManager.lockKeyPress (0.25f);
			// Left moves from the middle to player one and from player two back to the middle, and
			// does nothing on the left slot; Right mirrors this.
			if (controllerPos < 1) {
				ControllerMovingToLeftPos ();
			} else if (controllerPos == 2) {
				ControllerMovingToMidPos ();
			}
		} else if (currentActionSet.PA_Right.Value >= 0.4f && globalDataManager.canPressKey) {
			globalDataManager.lockKeyPress (0.25f);
			if (controllerPos < 1) {
				ControllerMovingToRightPos ();
			} else if (controllerPos == 1) {
				ControllerMovingToMidPos ();
			}
		}
	}

	private void ControllerMovingToLeftPos(){
		// The slot now holding this device shows the keyboard icon at half alpha, and the assign
		// label is lit.
		keyboardP1_img.sprite = Resources.Load<Sprite> ("keyboard");
		keyboardP1_img.GetComponent<RectTransform> ().localScale = new Vector3 (2f, 0.5f, 1f);

		keyboardP1_img.color = new Color (1f, 1f, 1f, 0.5f);
		keyboardP2_img.color = Color.white;
		assignTxt.color = Color.white;
		controllerGO.transform.localPosition = new Vector3 (-645, controllerGO.transform.localPosition.y, controllerGO.transform.localPosition.z);
		leftArrowTxt.enabled = false;
		rightArrowTxt.enabled = true;
		controllerPos = 1;
		// The device is bound to player one before its saved bindings are loaded. With no saved
		// bindings, currentActionSet is replaced with new defaults on the same device, so later
		// input is read from that new object.
		globalDataManager.player1Actions.Device = currentActionSet.Device;
		if (PlayerPrefs.HasKey ("player1Actions")) {
			currentActionSet.Load (PlayerPrefs.GetString ("player1Actions"));
		} else {
			currentActionSet = GlobalDataManager.InitiateDefaultGamepadActionSet ();
			currentActionSet.Device = currentDevice;
		}
	}

	private void ControllerMovingToRightPos(){
		keyboardP1_img.color = Color.white;
		keyboardP2_img.sprite = Resources.Load<Sprite> ("keyboard");
		keyboardP2_img.GetComponent<RectTransform> ().localScale = new Vector3 (2f, 0.5f, 1f);
		keyboardP2_img.color = new Color (1f, 1f, 1f, 0.5f);
		assignTxt.color = Color.white;
		controllerGO.transform.localPosition = new Vector3 (-155f, controllerGO.transform.localPosition.y, controllerGO.transform.localPosition.z);
		leftArrowTxt.enabled = true;
		rightArrowTxt.enabled = false;
		controllerPos = 2;
		// Mirrors ControllerMovingToLeftPos for player two and the player2Actions key.
		globalDataManager.player2Actions.Device = currentActionSet.Device;
		if (PlayerPrefs.HasKey ("player2Actions")) {
			currentActionSet.Load (PlayerPrefs.GetString ("player2Actions"));
		} else {
			currentActionSet = GlobalDataManager.InitiateDefaultGamepadActionSet ();
			currentActionSet.Device = currentDevice;
		}
	}

	private void ControllerMovingToMidPos(){
		keyboardP1_img.color = Color.white;
		keyboardP2_img.color = Color.white;
		assignTxt.color = new Color (1f, 1f, 1f, 0.5f);
		controllerGO.transform.localPosition = new Vector3 (-400f, controllerGO.transform.localPosition.y, controllerGO.transform.localPosition.z);
		leftArrowTxt.enabled = true;
		rightArrowTxt.enabled = true;
		controllerPos = 0;
		// Clears the device from whichever player held it, both in the stored action set and in
		// the live character's set; player two's character may be absent, so only it is checked
		// for null.
		if (globalDataManager.player1Actions.Device == currentActionSet.Device) {
			globalDataManager.player1Actions.Device = null;
			cameraMoves.player1.playerActionSet.Device = null;
		} else if (globalDataManager.player2Actions.Device == currentActionSet.Device) {
			globalDataManager.player2Actions.Device = null;
			if (cameraMoves.player2 != null) {
				cameraMoves.player2.playerActionSet.Device = null;
			}
		}
	}

	private void UpdateAssignBtn(){
		// Assigning needs an owner, so presses are ignored while the device sits in the middle
		// slot.
		if (controllerPos > 0) {
			if (currentActionSet.PA_Enter.WasPressed || currentActionSet.PA_Punch.WasPressed ||
				currentActionSet.PA_Kick.WasPressed || currentActionSet.PA_Jump.WasPressed ||
				currentActionSet.PA_PickUp.WasPressed) {
				globalDataManager.lockKeyPress (0.25f);
				gameObject.SetActive (false);
				// Sibling index 1 is the panel shown next, while UpdateBackBtn returns to sibling
				// 0 instead.
				transform.parent.GetChild (1).gameObject.SetActive (true);
			}
		}
	}

	private void UpdateBackBtn(){
		if (currentActionSet.PA_Enter.WasPressed || currentActionSet.PA_Punch.WasPressed ||
			currentActionSet.PA_Kick.WasPressed || currentActionSet.PA_Jump.WasPressed ||
			currentActionSet.PA_PickUp.WasPressed) {
			globalDataManager.lockKeyPress (0.25f);
			gameObject.SetActive (false);
			transform.parent.GetChild (0).gameObject.SetActive (true);
		}
	}
}
