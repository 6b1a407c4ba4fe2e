/*
 * Press-start screen: the first confirm from any InControl device or from the keyboard action set
 * hides this object and shows the sibling at child 0. A device press also binds that device to
 * player 1's action set. When GlobalDataManager already holds a save, Start skips the screen at
 * once.
 */
using UnityEngine;
using InControl;

public class HomePressStart : MonoBehaviour
{
	GlobalDataManager globalDataManager;

	private void Awake()
	{
		globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
	}

	void Start()
	{
		if (globalDataManager.currentSaveData != null)
		{
			//	If continue game saved => skip press start
			this.gameObject.SetActive(false);
			transform.parent.GetChild(0).gameObject.SetActive(true);
		}
	}

	void Update()
    {
        Debug.Log(InputManager.Devices.Count);
        foreach (var inputDeviceIterator in InputManager.Devices)
        {
            Debug.Log(inputDeviceIterator);
            if (inputDeviceIterator.CommandWasPressed
				|| inputDeviceIterator.Action1.WasPressed
				|| inputDeviceIterator.Action2.WasPressed
				|| inputDeviceIterator.Action3.WasPressed
				|| inputDeviceIterator.Action4.WasPressed)
            {
                globalDataManager.lockKeyPress(0.25f);
                // Binds the pressing device to player 1. The return stops the keyboard check from
                // running on an object that was just deactivated.
                globalDataManager.player1Actions.Device = inputDeviceIterator;

                this.gameObject.SetActive(false);
                transform.parent.GetChild(0).gameObject.SetActive(true);
				return;
            }
        }

		if (globalDataManager != null) {

			if (globalDataManager.player1ActionsKeyboard.PA_Enter.WasPressed || globalDataManager.player1ActionsKeyboard.PA_Punch.WasPressed || globalDataManager.player1ActionsKeyboard.PA_Kick.WasPressed || globalDataManager.player1ActionsKeyboard.PA_Jump.WasPressed || globalDataManager.player1ActionsKeyboard.PA_PickUp.WasPressed) {

				globalDataManager.lockKeyPress(0.25f);

				this.gameObject.SetActive(false);
				transform.parent.GetChild(0).gameObject.SetActive(true);
				return;
			}
		}
	}

}
