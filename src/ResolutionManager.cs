using UnityEngine;

public class ResolutionManager : MonoBehaviour {

	float ratio;

	// Use this for initialization
	void Start () {

		// 1.6 is a 16:10 width-to-height ratio, e.g. 1680 by 1050.
		ratio = 1.6f;
	}

	// Update is called once per frame
	void Update () {

		// Si on modifie la ratio de la fenêtre
		if (((float)Screen.width) / Screen.height != ratio) {
			// On met la résolution max
			Resolution maxRes = Screen.resolutions [Screen.resolutions.Length -1];
			Screen.SetResolution (maxRes.width, maxRes.height, true);
			ratio = ((float)maxRes.width) / maxRes.height;

		}
	}
}
