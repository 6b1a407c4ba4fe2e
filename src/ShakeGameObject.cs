using UnityEngine;

public class ShakeGameObject : MonoBehaviour {

	public float shakeMagnitude=.01f; //the larger the number, the larger the shake
	/// <summary>
	/// With the default Infinity, timer never reaches it and the object shakes until shake is
	/// cleared.
	/// </summary>
	public float shakeDuration = Mathf.Infinity; //time in seconds to shake (Mathf.Infinity shakes forever)
	public bool shake = false;

	//the position to which the object should return to after it's done shaking
	private Vector3 defaultPosition;
	float timer;

	public void Start(){
		shake = true;
		timer = 0;
		// The rest position is taken at Start, so moving the object afterwards gets undone when
		// shaking stops.
		defaultPosition = this.transform.position;
	}

	public void Update(){
		if (shake) {
			if(timer < shakeDuration){
				timer+= Time.deltaTime;
				// X and Y get the same offset, which lies in [-magnitude, +magnitude], so the
				// motion is diagonal.
				float rnd = Random.value*shakeMagnitude*2 - shakeMagnitude; 
				this.transform.position = new Vector3(rnd+ defaultPosition.x, rnd+ defaultPosition.y, this.transform.position.z);
			}
			else
			{
				StopShaking();
			}
		}
    
	}

	void StopShaking(){
		shake = false;
		this.transform.position = defaultPosition;
	}
}
