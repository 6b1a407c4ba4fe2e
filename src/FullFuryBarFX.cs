using UnityEngine;
using UnityEngine.UI;

public class FullFuryBarFX : MonoBehaviour
{

    private GameObject playerGO;

    // Start is called before the first frame update
    void Start()
    {
        // The bar under WrapperLeft follows player 1, and any other bar follows player 2.
        playerGO = this.transform.parent.name == "WrapperLeft" ? GameObject.Find("player1_wrapper/animator") : GameObject.Find("player2_wrapper/animator");
    }

    // Update is called once per frame
    void Update()
    {
        // The glow shows only when the meter is full (200 points or more) and fury is not active.
        // It stays hidden if the player object is gone.
        this.GetComponent<Image>().enabled = playerGO != null ? !playerGO.GetComponent<PlayableChar>().FuryActivated && playerGO.GetComponent<PlayableChar>().FuryPoints >= 200 : false;
    }
}
