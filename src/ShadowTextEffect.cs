using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Both callbacks are empty, so attaching this component has no runtime effect.
/// </summary>
public class ShadowTextEffect : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
