/*
 * Start finds a spot light, a light-curtain sprite and a child particle system using this object's
 * name. Activate shows all three and plays the particles; Desactivate hides them and stops the
 * particles.
 */
using UnityEngine;

public class WinnerEffect : MonoBehaviour {

	private SpriteRenderer rideauDeLumiere;
	private Light spot;
	private ParticleSystem particleSytem;

	// Use this for initialization
	void Start () {
		this.spot = GameObject.Find (this.name + "/spot").GetComponent<Light> ();
		this.rideauDeLumiere = GameObject.Find (this.name + "/rideau_lumiere").GetComponent<SpriteRenderer>();
		this.particleSytem = this.GetComponentInChildren<ParticleSystem> ();

	}

	public void Activate(){
		rideauDeLumiere.enabled = true;
		spot.enabled = true;
		particleSytem.Play ();
	}

	public void Desactivate(){
		rideauDeLumiere.enabled = false;
		spot.enabled = false;
		particleSytem.Stop ();
	}
}
