using UnityEngine;
using UnityEngine.UI;

public class TextShakeAwsomeMessage : MonoBehaviour {
	public bool ShakeOn;

	ShakeGameObject shakeGameObject;

	// Use this for initialization
	void Start () {
		// The parent must carry a ShakeGameObject, whose shake flag follows ShakeOn every frame.
		shakeGameObject = transform.parent.GetComponent<ShakeGameObject> ();
	}
	
	// Update is called once per frame
	public void Update () {
		shakeGameObject.shake = ShakeOn;
	}
}
