using UnityEngine;




public class Test : MonoBehaviour {


    PlayableChar player1;
	// Use this for initialization

	public void Awake(){


	}


	public void Start () {
        // Needs an object named player1_wrapper/animator that has a PlayableChar.
        player1 = GameObject.Find("player1_wrapper/animator").GetComponent<PlayableChar>();
        // The second argument to DrawRay is a direction, not an end point, and the ray shows for
        // one frame only.
        Debug.DrawRay(player1.WrapperPosition, new Vector2(player1.WrapperPosition.x + 1, player1.WrapperPosition.y), Color.red);

    }
	
	// Update is called once per frame
	public void Update () {
		
	}
}
