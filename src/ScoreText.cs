using UnityEngine;
using UnityEngine.UI;

public class ScoreText : MonoBehaviour {
	PlayableChar player;
	
	public string playerName = "player1";
	Text text;

	// Use this for initialization
	void Start () {
		// The object must exist under this path when Start runs, e.g. "player1_wrapper/animator",
		// or GetComponent is called on null.
		string objName = playerName + "_wrapper/animator";
		player = GameObject.Find (objName).GetComponent<PlayableChar> ();
		text = GetComponent<Text> ();
	}
	
	// Update is called once per frame
	void Update () {
		// Rewritten every frame, e.g. a score of 150 shows "150PTS".
		text.text = player.Score + "PTS";
	}
}
