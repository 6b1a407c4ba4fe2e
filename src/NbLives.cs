/*
 * Shows a player's life count as text, using player 1 when the parent is named WrapperLeft and
 * player 2 otherwise. It shows 0 if that player is missing or has no lives left.
 */
using UnityEngine;
using UnityEngine.UI;

public class NbLives : MonoBehaviour
{
    private GameObject playerGO;
    void Start()
    {
        playerGO = (transform.parent.name == "WrapperLeft") ? GameObject.Find("player1_wrapper/animator") : GameObject.Find("player2_wrapper/animator");
    }

    void Update()
    {
        GetComponent<Text>().text = (playerGO != null && playerGO.GetComponent<PlayableChar>().Lifes > 0) ? playerGO.GetComponent<PlayableChar>().Lifes + "" : "0";
    }
}
