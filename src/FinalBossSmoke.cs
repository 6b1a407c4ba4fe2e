using UnityEngine;

//Script servant, donc a gerer la fumée que laisse le boss derrière lui lorsqu'il se déplace

public class FinalBossSmoke : MonoBehaviour
{
	/// <summary>
	/// Set from outside; the smoke object is destroyed on the next frame after that.
	/// </summary>
	[HideInInspector]
	public bool stop;

	void Start()
	{
		stop = false;
	}

	void Update()
	{
		if (stop)
		{
			Destroy(gameObject);
		}
	}
}
