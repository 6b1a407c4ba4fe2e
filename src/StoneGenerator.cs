/*
 * Periodically shakes the main_bg object, then spawns a stone prefab as its child just past the
 * right edge of the camera view. A repeating InvokeStone timer starts a one-second shake and
 * schedules LaunchStone one second later. Update cancels the timer while the game is paused or a
 * fury runs, and cancels or restarts it as CameraMoves.player1 is disabled or enabled.
 */
using UnityEngine;


//script permettant de lancer des cailloux pour un effet de tremblement de terre
public class StoneGenerator : MonoBehaviour {
	
	
	public GameObject stone;
	public float periode = 20f;
	private float shakeAmt = 0.0f; // the amount to shake this frame
	private float defaultY;
	[HideInInspector]public bool shaking = false; // is the screen shaking
	private bool started = false;

	private GameObject mainBG;

	void Start(){
		this.mainBG = GameObject.Find ("main_bg");
		this.InvokeRepeating ("InvokeStone", this.periode, this.periode);
		this.started = true;
	}

	void Update(){
		if (EnemiesToPlayersLinker.GamePaused || PlayableChar.FuryLaunched != null) {
			this.started = false;
			this.CancelInvoke("InvokeStone");
		}


		if (this.started && !Camera.main.GetComponent<CameraMoves>().player1.enabled){
			this.started = false;
			this.CancelInvoke("InvokeStone");
		}else if(!this.started && Camera.main.GetComponent<CameraMoves>().player1.enabled){
			this.InvokeRepeating("InvokeStone", this.periode, this.periode);
			this.started = true;
		}

	}

	private void InvokeStone(){
		Shake (.01f, 1.0f);
		this.Invoke ("LaunchStone", 1.0f);
	}

	private void LaunchStone(){
		// Viewport x 1.2 lies 20% past the right edge; y is random between 10% and 50% of the view
		// height.
		float x = Camera.main.ViewportToWorldPoint (new Vector3 (1.2f, 0)).x;
		float y = Camera.main.ViewportToWorldPoint (new Vector3 (0, Random.Range(0.1f,0.5f))).y;
		float z = y;
		var stone = Instantiate (this.stone, new Vector3 (x, y, z), default(Quaternion), this.mainBG.transform);
		// Local z copies local y, so depth follows height within mainBG.
		stone.transform.localPosition = new Vector3 (stone.transform.localPosition.x, stone.transform.localPosition.y, stone.transform.localPosition.y);
		Debug.Log (new Vector3 (x, y,z));
	}

	//lancement d'un tremblement de terre

	public void Shake(float shakeMagnitude = .01f, float shakeDuration = .8f ){
		// Ignored while a shake is running; defaultY records the position that StopShaking
		// restores.
		if (!shaking) {
			shaking = true; // start the update loop
			shakeAmt = shakeMagnitude;
			InvokeRepeating ("ShakeUpdate", 0, .01f); // call shake update coroutine every .01s
			Invoke ("StopShaking", shakeDuration);
			this.defaultY = this.mainBG.transform.position.y;
		}
	}

	private void ShakeUpdate(){
		if(EnemiesToPlayersLinker.GamePaused){
			return;
		}
		if (shakeAmt > 0) {
			float rnd = Random.value*shakeAmt*2 - shakeAmt; 
			// The offset is added to the current y, so jitter builds up until StopShaking puts y
			// back to defaultY.
			this.mainBG.transform.position = new Vector3 (this.mainBG.transform.position.x, rnd + this.mainBG.transform.position.y, this.mainBG.transform.position.z);
		}
	}
	public void StopShaking(){
		shaking = false;
		CancelInvoke ("ShakeUpdate");
		this.mainBG.transform.position = new Vector3 (this.mainBG.transform.position.x, this.defaultY, this.mainBG.transform.position.z);
	}
}
