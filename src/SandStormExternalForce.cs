/*
 * Applies an oscillating horizontal push to the players and to each object tagged enemy. The force
 * swings between maxForce and minForce at 0.3 per second and is held at zero during fury. Players
 * get the full force and enemies get a third of it.
 */
using UnityEngine;

public class SandStormExternalForce : MonoBehaviour
{
	public float maxForce;

	public float minForce = -0.5f;

	private PlayableChar player1;

	private PlayableChar player2;

	private float force;

	private bool increase;

	private GlobalDataManager globalDataManager;

	private void Start()
	{
		this.globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();
		this.force = this.maxForce;
		this.increase = false;
		this.player1 = GameObject.Find("player1_wrapper/animator").GetComponent<PlayableChar>();
		if (this.globalDataManager.currentSaveData.Nb_players == 2)
		{
			this.player2 = GameObject.Find("player2_wrapper/animator").GetComponent<PlayableChar>();
		}
	}

	private void Update()
	{
		// Once player 1 is out, the second player takes over the player1 slot, so the push keeps
		// reaching a live player.
		if (this.player1.GameOver && this.player2 != null)
		{
			this.player1 = this.player2;
			this.player2 = null;
		}
		if (PlayableChar.FuryLaunched)
		{
			// Reset to zero during fury; afterwards the swing resumes from zero in whichever
			// direction increase holds.
			this.force = 0f;
		}
		else if (this.increase)
		{
			// With maxForce 0.5 and minForce -0.5, one full swing takes 1 / 0.3, about 3.3 s.
			this.force += 0.3f * Time.deltaTime;
			if (this.force >= this.maxForce)
			{
				this.increase = false;
			}
		}
		else
		{
			this.force -= 0.3f * Time.deltaTime;
			if (this.force <= this.minForce)
			{
				this.increase = true;
			}
		}
		this.player1.ExternalForce = new Vector2(this.force, 0f);
		if (this.globalDataManager.currentSaveData.Nb_players == 2 && this.player2 != null)
		{
			this.player2.ExternalForce = new Vector2(this.force, 0f);
		}
		foreach (GameObject gameObject in GameObject.FindGameObjectsWithTag("enemy"))
		{
			gameObject.GetComponent<EnemyStateMachine>().ExternalForce = new Vector2(this.force / 3f, 0f);
		}
	}
}
