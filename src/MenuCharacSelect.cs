/*
 * Runs a character selection screen where up to two players each pick one of three slots with left
 * and right input and confirm with any of several action buttons. Update sends control to cursor
 * movement while charSelected is 0, and to a staged door-opening and walk-out sequence once it
 * holds a choice. In phase 1 the code reads player 1's action sets and stores P1_model. With more
 * than one player it then switches to player 2's action sets and phase 2, whose navigation steps
 * over player 1's slot, and stores P2_model. The GameObject disables itself after the last choice
 * is stored.
 */
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class MenuCharacSelect : MonoBehaviour
{
    public GameObject chooseCharGO;
    public GameObject arrowGO;
    public GameObject cadreAllevikGO;
    public GameObject cadreFenraroGO;
    public GameObject cadrePerso3GO;
    public GameObject CellLightGO;
    public GameObject door1GO;
    public GameObject door2GO;
    public GameObject door3GO;
    public GameObject directionalLightGO;

    /// <summary>
    /// Slot under the cursor, from 0 to 2; UpdateFocus maps each value to the arrow, light, frame
    /// and door visuals.
    /// </summary>
    private int arrowPos;
    /// <summary>
    /// 1 while player 1 chooses, 2 while player 2 chooses; it selects the navigation routine and
    /// the save field that receives the choice.
    /// </summary>
    private int phase;
    private CameraCharSelectScreen cameraCharSelect;
    private GlobalDataManager globalDataManager;
    private LangRecords langRecords;
    /// <summary>
    /// Gamepad and keyboard sets are polled together; both are replaced by player 2's sets when
    /// phase 2 begins.
    /// </summary>
    private BeatemUpActionSet actionSet, actionSetKeyboard;
    /// <summary>
    /// 0 while choosing, otherwise arrowPos + 1 (1 to 3), matching the P1_model/P2_model values and
    /// the cases in UpdateCharSelected.
    /// </summary>
    private int charSelected;
    /// <summary>
    /// Step of the post-selection sequence: 0 sets up and opens the door, 1 waits for the delayed
    /// NextPhase, 2 walks the character out.
    /// </summary>
    private int updateCharPhase;
    private GameObject selectedDoor;
    private CinematicChar selectedPlayer;
    private SoundManager soundManager;

    private void Start()
    {
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        charSelected = 0;
        updateCharPhase = 0;
        cameraCharSelect = Camera.main.GetComponent<CameraCharSelectScreen>();
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        langRecords = globalDataManager.GetComponent<LangRecords>();
        chooseCharGO.GetComponent<Text>().text = langRecords.GetLine(98);
        actionSet = globalDataManager.player1Actions;
        actionSetKeyboard = globalDataManager.player1ActionsKeyboard;
        arrowPos = 0;
        // Draws the arrow and highlight for slot 0 before the first frame, so the screen opens
        // with the first slot shown as selected.
        UpdateArrowPosPhase1();
        UpdateFocus();
        // Phase must be 1 before the first Update, because any other value sends Update to the
        // phase 2 navigation, which skips slot P1_model - 1.
        phase = 1;
    }

    /// <summary>
    /// Navigation and confirm input are ignored while charSelected is nonzero, so the cursor stays
    /// still during the door sequence until phase 2 resets it.
    /// </summary>
    private void Update()
    {
        if (charSelected == 0)
        {
            if (phase == 1)
            {
                UpdateArrowPosPhase1();
            }
            else
            {
                UpdateArrowPosPhase2();
            }
            UpdateSelection();
        }
        else
        {
            UpdateCharSelected();
        }

    }

    /// <summary>
    /// An axis value of at least 0.4 on either set moves the cursor. canPressKey plus
    /// lockKeyPress(0.25f) make a held stick step once per lock instead of every frame. Right is
    /// checked first and wins when both pass. Wrapping goes 2→0 and 0→2.
    /// </summary>
    private void UpdateArrowPosPhase1()
    {
        if (actionSet.PA_Right.Value >= 0.4f || actionSetKeyboard.PA_Right.Value >= 0.4f)
        {
            if (globalDataManager.canPressKey)
            {
                globalDataManager.lockKeyPress(0.25f);
                soundManager.PlayMenuSelect();
                arrowPos++;
                if (arrowPos > 2)
                {
                    arrowPos = 0;
                }
                UpdateFocus();
            }
        }
        else if (actionSet.PA_Left.Value >= 0.4f || actionSetKeyboard.PA_Left.Value >= 0.4f)
        {
            if (globalDataManager.canPressKey)
            {
                globalDataManager.lockKeyPress(0.25f);
                soundManager.PlayMenuSelect();
                arrowPos--;
                if (arrowPos < 0)
                {
                    arrowPos = 2;
                }
                UpdateFocus();
            }
        }
    }

    /// <summary>
    /// Same input handling as phase 1, but the slot player 1 took (P1_model - 1) is stepped over in
    /// both directions and at the wrap.
    /// </summary>
    private void UpdateArrowPosPhase2()
    {
        if (actionSet.PA_Right.Value >= 0.4f || actionSetKeyboard.PA_Right.Value >= 0.4f)
        {
            if (globalDataManager.canPressKey)
            {
                globalDataManager.lockKeyPress(0.25f);
                soundManager.PlayMenuSelect();
                arrowPos++;
                // Right example with P1_model 2 (taken slot 1): arrowPos 0 → 1 is taken → 2. From
                // 2 → 3, which wraps to 0, or to 1 when slot 0 is the taken one.
                if (globalDataManager.currentSaveData.P1_model - 1 == arrowPos)
                {
                    arrowPos++;
                }
                if (arrowPos > 2)
                {
                    if (globalDataManager.currentSaveData.P1_model - 1 == 0)
                    {
                        arrowPos = 1;
                    }
                    else
                    {
                        arrowPos = 0;
                    }
                }
                UpdateFocus();
            }
        }
        else if (actionSet.PA_Left.Value >= 0.4f || actionSetKeyboard.PA_Left.Value >= 0.4f)
        {
            if (globalDataManager.canPressKey)
            {
                globalDataManager.lockKeyPress(0.25f);
                soundManager.PlayMenuSelect();
                arrowPos--;
                // Left example with P1_model 1 (taken slot 0): arrowPos 1 → 0 is taken → -1, which
                // wraps to 2. With P1_model 3, the wrap lands on 1 because slot 2 is taken.
                if (globalDataManager.currentSaveData.P1_model - 1 == arrowPos)
                {
                    arrowPos--;
                }
                if (arrowPos < 0)
                {
                    if (globalDataManager.currentSaveData.P1_model - 1 == 2)
                    {
                        arrowPos = 1;
                    }
                    else
                    {
                        arrowPos = 2;
                    }
                }
                UpdateFocus();
            }
        }
    }

    /// <summary>
    /// Moves the arrow and cell light to the slot's x position and shows only that slot's cadre
    /// frame. It halves the alpha of the matching door. Any arrowPos outside 0–2 leaves everything
    /// unchanged.
    /// </summary>
    private void UpdateFocus()
    {
        switch (arrowPos)
        {
            case 0:
                Vector3 pos0 = arrowGO.GetComponent<RectTransform>().localPosition;
                pos0.x = -137f;
                arrowGO.GetComponent<RectTransform>().localPosition = pos0;

                Vector3 posCellLight0 = CellLightGO.transform.localPosition;
                posCellLight0.x = -1.1f;
                CellLightGO.transform.localPosition = posCellLight0;

                cadreAllevikGO.SetActive(true);
                cadreFenraroGO.SetActive(false);
                cadrePerso3GO.SetActive(false);

                // The selected door keeps its tint and only its alpha changes; the other two doors
                // are set to opaque white, which clears an earlier highlight.
                Color color0 = door1GO.GetComponent<SpriteRenderer>().color;
                color0.a = 0.5f;
                door1GO.GetComponent<SpriteRenderer>().color = color0;
                door2GO.GetComponent<SpriteRenderer>().color = Color.white;
                door3GO.GetComponent<SpriteRenderer>().color = Color.white;
                break;
            case 1:
                Vector3 pos1 = arrowGO.GetComponent<RectTransform>().localPosition;
                pos1.x = 20f;
                arrowGO.GetComponent<RectTransform>().localPosition = pos1;

                Vector3 posCellLight1 = CellLightGO.transform.localPosition;
                posCellLight1.x = -0.05f;
                CellLightGO.transform.localPosition = posCellLight1;

                cadreAllevikGO.SetActive(false);
                cadreFenraroGO.SetActive(true);
                cadrePerso3GO.SetActive(false);

                Color color1 = door2GO.GetComponent<SpriteRenderer>().color;
                color1.a = 0.5f;
                door2GO.GetComponent<SpriteRenderer>().color = color1;
                door1GO.GetComponent<SpriteRenderer>().color = Color.white;
                door3GO.GetComponent<SpriteRenderer>().color = Color.white;
                break;
            case 2:
                Vector3 pos2 = arrowGO.GetComponent<RectTransform>().localPosition;
                pos2.x = 169f;
                arrowGO.GetComponent<RectTransform>().localPosition = pos2;

                Vector3 posCellLight2 = CellLightGO.transform.localPosition;
                posCellLight2.x = 0.9f;
                CellLightGO.transform.localPosition = posCellLight2;

                cadreAllevikGO.SetActive(false);
                cadreFenraroGO.SetActive(false);
                cadrePerso3GO.SetActive(true);

                Color color2 = door3GO.GetComponent<SpriteRenderer>().color;
                color2.a = 0.5f;
                door3GO.GetComponent<SpriteRenderer>().color = color2;
                door2GO.GetComponent<SpriteRenderer>().color = Color.white;
                door1GO.GetComponent<SpriteRenderer>().color = Color.white;
                break;
        }
    }

    private void UpdateSelection()
    {
        // WasPressed is true only on the frame a button goes down, so holding a button confirms
        // once. All five buttons on both sets count.
        if (actionSet.PA_Enter.WasPressed || actionSet.PA_Punch.WasPressed || actionSet.PA_Kick.WasPressed || actionSet.PA_Jump.WasPressed || actionSet.PA_PickUp.WasPressed || actionSetKeyboard.PA_Enter.WasPressed || actionSetKeyboard.PA_Punch.WasPressed || actionSetKeyboard.PA_Kick.WasPressed || actionSetKeyboard.PA_Jump.WasPressed || actionSetKeyboard.PA_PickUp.WasPressed)
        {
            // The key lock also briefly blocks cursor movement on the following frames.
            globalDataManager.lockKeyPress(0.25f);
            soundManager.PlayMenuApply();
            // Turns the 0-based slot into the 1-based model number that is later written to the
            // save data.
            charSelected = arrowPos + 1;
        }
    }

    private void UpdateCharSelected()
    {
        // Step 1 has no case: frames fall through doing nothing until NextPhase raises the step
        // from 1 to 2.
        switch (updateCharPhase)
        {
            case 0:
                cadreAllevikGO.SetActive(false);
                cadreFenraroGO.SetActive(false);
                cadrePerso3GO.SetActive(false);
                door1GO.GetComponent<SpriteRenderer>().color = Color.white;
                door2GO.GetComponent<SpriteRenderer>().color = Color.white;
                door3GO.GetComponent<SpriteRenderer>().color = Color.white;
                // The scene switches from the cell light to the directional light while the door
                // opens.
                directionalLightGO.GetComponent<Light>().enabled = true;
                CellLightGO.GetComponent<Light>().enabled = false;
                switch (charSelected)
                {
                    case 1:
                        selectedDoor = door1GO;
                        selectedPlayer = cameraCharSelect.cinematicPlayer1;
                        break;
                    case 2:
                        selectedDoor = door2GO;
                        selectedPlayer = cameraCharSelect.cinematicPlayer2;
                        break;
                    case 3:
                        selectedDoor = door3GO;
                        selectedPlayer = cameraCharSelect.cinematicPlayer3;
                        break;
                }
                // The step is incremented before scheduling, so later frames no longer repeat this
                // setup.
                updateCharPhase++;

                // After 1 second, NextPhase moves the step to 2 and the walk begins.
                Invoke("NextPhase", 1f);
                selectedDoor.GetComponent<Animator>().SetBool("open", true);
                break;
            case 2:
                // Called every frame; once WalkToPoint reports arrival at TargetPosition, the
                // character stops facing right and the choice is stored.
                if (selectedPlayer.WalkToPoint(selectedPlayer.TargetPosition, 0.2f, 0.6f))
                {
                    selectedPlayer.IsWalking = false;
                    selectedPlayer.PositionRight = true;

                    if (phase == 1)
                    {
                        globalDataManager.currentSaveData.P1_model = charSelected;
                        // With a single player the screen closes right after player 1's choice.
                        if (globalDataManager.currentSaveData.Nb_players == 1)
                        {
                            gameObject.SetActive(false);
                            CellLightGO.GetComponent<Light>().enabled = false;
                        }
                        else
                        {
                            // Player 2's cursor starts on the first free slot: slot 1 if player 1
                            // took slot 0 (charSelected 1), otherwise slot 0.
                            if (charSelected == 1)
                            {
                                arrowPos = 1;
                            }
                            else
                            {
                                arrowPos = 0;
                            }
                            chooseCharGO.GetComponent<Text>().text = langRecords.GetLine(99);
                            phase = 2;
                            // Resetting updateCharPhase and charSelected sends Update back to
                            // navigation, now for player 2.
                            updateCharPhase = 0;
                            charSelected = 0;
                            actionSet = globalDataManager.player2Actions;
                            actionSetKeyboard = globalDataManager.player2ActionsKeyboard;
                            directionalLightGO.GetComponent<Light>().enabled = false;
                            CellLightGO.GetComponent<Light>().enabled = true;
                            // arrowPos was set directly, so the visuals are redrawn here; the cell
                            // light is already back on.
                            UpdateFocus();
                        }
                    }
                    else
                    {
                        globalDataManager.currentSaveData.P2_model = charSelected;
                        // Deactivating the GameObject stops Update, so the sequence ends here.
                        gameObject.SetActive(false);
                        CellLightGO.GetComponent<Light>().enabled = false;
                    }
                }
                break;
        }
    }

    private void NextPhase()
    {
        // Cancels any pending NextPhase calls, so only this call advances the step.
        CancelInvoke("NextPhase");
        updateCharPhase++;
    }
}
