/*
 * Once PlayerGotTheKey is set, a player can open this lock by pressing pick-up while their ground
 * trigger touches the lock's box collider. Opening swaps in the opened sprite, starts the child's
 * open animation and clears the flag, so it only happens once.
 */
using UnityEngine;
using UnityEngine.UI;

public class Serrure_1_4 : MonoBehaviour
{
    public bool PlayerGotTheKey;
    public Sprite spriteOpened;

    private BoxCollider2D groundTrigger;
    private CameraMoves cameraMoves;
    private GlobalDataManager globalDataManager;

    void Start()
    {
        globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
        cameraMoves = Camera.main.GetComponent<CameraMoves>();
        // The first BoxCollider2D on this object or its children is the zone a player must touch.
        groundTrigger = GetComponentInChildren<BoxCollider2D>();
    }

    void Update()
    {
        if (!PlayerGotTheKey)
        {
            return;
        }

        bool serrureIsOpenable = false;
        // Player 1's press is checked first; player 2 counts only in two-player games and only if
        // player 1 did not press on that frame.
        if (globalDataManager.player1KeyPickUpWasPressed())
        {
            serrureIsOpenable = cameraMoves.player1.GroundTrigger.IsTouching(groundTrigger);
        }
        else if (globalDataManager.currentSaveData.Nb_players == 2 && globalDataManager.player2KeyPickUpWasPressed())
        {
            serrureIsOpenable = cameraMoves.player2.GroundTrigger.IsTouching(groundTrigger);
        }

        if (serrureIsOpenable)
        {
            // le joueur ouvre la porte
            PlayerGotTheKey = false;
            GetComponent<SpriteRenderer>().sprite = spriteOpened;
            GetComponentInChildren<AnimEnded>().GetComponent<Animator>().SetBool("open", true);
        }
    }
}
