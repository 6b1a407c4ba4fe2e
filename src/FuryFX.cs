using UnityEngine;

/// <summary>
/// Shows this image only while the matching player's fury is activated.
/// </summary>
public class FuryFX : MonoBehaviour {
	GameObject playerGO;

	// Use this for initialization
	void Start () {
		// Parent name decides which player is followed: "WrapperLeft" is player 1, anything else
		// player 2.
		playerGO = gameObject.transform.parent.name == "WrapperLeft" ? GameObject.Find("player1_wrapper/animator") : GameObject.Find("player2_wrapper/animator");
	}

	// Update is called once per frame
	void Update () {
		// A missing player object hides the image instead of failing.
		GetComponent<UnityEngine.UI.Image>().enabled = (playerGO != null && playerGO.GetComponent<PlayableChar>().FuryActivated);
	}
}
