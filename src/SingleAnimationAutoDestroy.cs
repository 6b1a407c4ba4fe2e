using UnityEngine;

//script permettant de détruire automatiquement l'objet qui le porte
//le temps que son animateur fasse son cycle d'animation unique

public class SingleAnimationAutoDestroy : MonoBehaviour {

	public float delta;

	// Use this for initialization
	void Start () {
		// The object is destroyed after the current state's length on layer 0 plus delta. It needs
		// an Animator on the same object.
		Object.Destroy (this.gameObject, this.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length + this.delta);
	}

}
