/*
 * Records one player's current punch and kick sequence and mirrors it each frame into the animator
 * integers hitNum0 to hitNum4. The player is looked up through the player1 or player2 wrapper in
 * Start and on ResetComboBuffer. The sequence is cleared whenever the player cannot attack.
 */
using System.Collections.Generic;
using UnityEngine;

public class ComboBuffer : MonoBehaviour {
    public enum ComboType{
        punch, kick
    }

    [HideInInspector]
    public List<ComboType> currentCombo;
    public bool comboBufferForP1 = true;
    [HideInInspector]
    public PlayableChar player;

    private GlobalDataManager globalDataManager;

	private void Start () {
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        ResetComboBuffer();
	}

    public void ResetComboBuffer(){
        GameObject playerObj = comboBufferForP1 ? GameObject.Find("player1_wrapper") : GameObject.Find("player2_wrapper");
        if (playerObj != null)
        {
            player = playerObj.GetComponentInChildren<PlayableChar>();
        }
        currentCombo = new List<ComboType>();
    }

    private void Update () {
        // Any of these states, including a missing or disabled player, cancels a combo in
        // progress.
        if (player == null || player.enabled == false || player.IsPaused || player.IsControllable == false || player.JumpPhase != 0 || player.DashState != 0 || player.ChargeOn){
            if(currentCombo.Count > 0){
                reinitCombo();
            }
            return;
        }

        // A kick press wins over a punch pressed in the same frame.
        if (globalDataManager.keyKickWasPressed(player.playerActionSet)){
            TryToAddKickToCombo();
        } else if (globalDataManager.keyPunchWasPressed(player.playerActionSet)){
            TryToAddPunchToCombo();
        }

        // Each slot takes the enum value, 0 for punch and 1 for kick, or -1 when empty. For
        // example, punch, punch, kick gives 0, 0, 1, -1, -1.
        for (int i = 0; i < 5; i++)
        {
            if (currentCombo.Count - 1 >= i)
            {
                player.CharAnimator.SetInteger("hitNum" + i, (int)(currentCombo[i]));
            }
            else{
                player.CharAnimator.SetInteger("hitNum" + i, -1);
            }
        }
    }

    public void reinitCombo(){
        currentCombo.Clear();
    }

    /// <summary>
    /// A combo holds at most five hits and must start with a punch. It ends at its first kick,
    /// since neither hit may follow a kick.
    /// </summary>
    private void TryToAddPunchToCombo(){
        if(currentCombo.Count < 1){
            currentCombo.Add(ComboType.punch);
        } else {
            if (currentCombo.Count < 5 && currentCombo[currentCombo.Count - 1] != ComboType.kick)
            {
                currentCombo.Add(ComboType.punch);
            }
        }
    }

    private  void TryToAddKickToCombo(){
        if (currentCombo.Count < 1){
            return;
        }
        if (currentCombo.Count < 5 && currentCombo[currentCombo.Count - 1] != ComboType.kick)
        {
            currentCombo.Add(ComboType.kick);
        }
    }

}
