/*
 * Scales this bar to the player's life and swaps the avatar sprite beside it. Start picks one of
 * three sprite sets from the save's model number, using P1_model for player1 and P2_model for any
 * other name. It also finds the avatar Image under the bar's parent by name. Update then reads the
 * player's life every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeBar : MonoBehaviour {
	public Sprite avatarSauvageonneFury;
	public Sprite avatarSauvageonne1;
	public Sprite avatarSauvageonne2;
	public Sprite avatarSauvageonne3;
	public Sprite avatarSauvageonne4;

	public Sprite avatarVikingFury;
	public Sprite avatarViking1;
	public Sprite avatarViking2;
	public Sprite avatarViking3;
	public Sprite avatarViking4;

	public Sprite avatarPerso3_Fury;
	public Sprite avatarPerso3_1;
	public Sprite avatarPerso3_2;
	public Sprite avatarPerso3_3;
	public Sprite avatarPerso3_4;

	Sprite avatarFury;
	Sprite avatar1;
	Sprite avatar2;
	Sprite avatar3;
	Sprite avatar4;

	GlobalDataManager globalDataManager;

	public string playerName;
	public float defaultScaleX = 1;

	PlayableChar player;
	Text lifeTxt;
	Image avatar;
	
	// Use this for initialization
	void Start () {
		globalDataManager = GameObject.Find("GlobalDataManager").GetComponent<GlobalDataManager>();


		string playerRoot = playerName + "_wrapper/animator";
		player = GameObject.Find(playerRoot).GetComponent<PlayableChar>();

		// A model outside 1 to 3 leaves all five sprites unset.
		int playerModel = playerName == "player1" ? globalDataManager.currentSaveData.P1_model : globalDataManager.currentSaveData.P2_model;

		switch (playerModel)
		{
			case 1:
				avatarFury = avatarSauvageonneFury;
				avatar1 = avatarSauvageonne1;
				avatar2 = avatarSauvageonne2;
				avatar3 = avatarSauvageonne3;
				avatar4 = avatarSauvageonne4;
				break;
			case 2:
				avatarFury = avatarVikingFury;
				avatar1 = avatarViking1;
				avatar2 = avatarViking2;
				avatar3 = avatarViking3;
				avatar4 = avatarViking4;
				break;
			case 3:
				avatarFury = avatarPerso3_Fury;
				avatar1 = avatarPerso3_1;
				avatar2 = avatarPerso3_2;
				avatar3 = avatarPerso3_3;
				avatar4 = avatarPerso3_4;
				break;
		}

		GameObject lifeBar = transform.parent.gameObject;
		avatar = GameObject.Find(lifeBar.name + "/avatar").GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
		float life = player.Life;
		// A life of 200 gives the full defaultScaleX, and 100 gives half. The clamp below runs
		// after scaling, so it applies from the next frame.
		transform.localScale = new Vector3(defaultScaleX * life / 200, transform.localScale.y, transform.localScale.z);
		if (player.Life < 0)
		{
			player.Life = 0;
		}

		// Fury overrides the health faces. The bands are: above 150 avatar1, above 50 up to 150
		// avatar2, above 0 up to 50 avatar3, and 0 or less avatar4. The inequality checks skip
		// reassigning a sprite that is already shown.
		if (player.FuryActivated)
		{
			avatar.sprite = avatarFury;
		}
		else if (life > 150 && avatar.sprite != avatar1)
		{
			avatar.sprite = avatar1;
		}
		else if (life <= 150 && life > 50 && avatar.sprite != avatar2)
		{
			avatar.sprite = avatar2;
		}
		else if (life <= 50 && life > 0 && avatar.sprite != avatar3)
		{
			avatar.sprite = avatar3;
		}
		else if (life <= 0 && avatar.sprite != avatar4)
		{
			avatar.sprite = avatar4;
		}
	}
}
