using UnityEngine;

public class CageCharacSelectCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// An enemy weapon hit opens the cage and uses up the boss's charged kick, so one kick does it
    /// once.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other) {
        if(other.tag == "EnemyWeapon") {
            GetComponent<Animator>().SetBool("move",true);
            // Throws if the weapon has no BossGeneralStateMachine above it.
            other.GetComponentInParent<BossGeneralStateMachine>().ChargedKick = false;
        }
    }
}
