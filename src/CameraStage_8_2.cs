/*
 * Runs stage 8-2 as a state machine on playPhase, stepped each Update unless the game is paused.
 * Start sets cinematic mode and walk targets for each active player and the camera. Phase 0 walks
 * the players in and turns on player 1's ChargeOn, then relies on invoked NextPhase calls to leave
 * phases 100 and 1, which have no cases. Phase 2 then scrolls the camera and switches to play
 * mode. The fight is a series of camera stops, each raising LimitCameraRight, spawning a wave once
 * LimitCameraLeft reaches it, and waiting for the wave to be cleared; afterwards the players walk
 * to about x 19 and the fade starts.
 */
using UnityEngine;

public class CameraStage_8_2 : CameraMoves {
	//Apparition des ennemies par vague
	#region
	public override void Start(){
		base.Start ();
		SwapToCinematicMode();
		LimitCameraLeft = 0.01f;
		cinematicPlayer1.TargetPosition = new Vector2(-0.7f, -0.8f);
		if(nbJoueursActifs == 2){
			cinematicPlayer2.TargetPosition = new Vector2(-1.2f, -1.2f);
		}
		cameraMainTargetPosition = new Vector2(4f, 0f);
		p1ok = false;
		p2ok = false;
	}
	public override void Update(){
		base.Update ();

		// Every phase is frozen while paused; nothing in this script lifts the pause.
		if( EnemiesToPlayersLinker.GamePaused )
			return;

		switch(playPhase){
		case 0:
			if( PlayersWalkToPoints(0.8f, 0.8f)){
				player1.ChargeOn = true;
				// No case handles 100, so case 101 is the next one that acts, after the 2.5-second
				// NextPhase. The targets set here are the ones walked to in phase 2.
				playPhase = 100;
				linker.ClearAllEnemies();
				Invoke("NextPhase",2.5f);
				cinematicPlayer1.TargetPosition = new Vector2(1f, -0.8f);
				if(nbJoueursActifs == 2){
					cinematicPlayer2.TargetPosition = new Vector2(0.5f, -1.2f);
				}
				cameraMainTargetPosition = new Vector2(4f, 0f);
			}
			break;

		case 101: //cinématique de start

			// ChargeOn stays on from phase 0 until here. Phase 1 likewise has no case and waits on
			// the NextPhase invoked one second later.
			player1.ChargeOn = false;
			playPhase = 1;
			Invoke("NextPhase",1f);
			break;
		case 2:	
			// The camera scrolls while the players walk; play mode starts only once
			// PlayersWalkToPoints reports true.
			CameraMainCinematicScroll(0.4f, 0.8f);
			if(PlayersWalkToPoints(0.8f, 0.8f)){
				GoImgBlink();
				SwapToPlayMode();
				LimitCameraRight = 4f;
				playPhase = 3;
			}
			break;
		case 3:
			// Compared with LimitCameraRight itself, so a stop triggers when the left limit plus
			// one frame's deltaTime reaches it. Example: 3.99 + 0.016 ≥ 4 spawns the first wave.
			if(LimitCameraLeft + Time.deltaTime >= LimitCameraRight){
				// Heights here are absolute, not offsets from the camera as in stage 8-1.
				InstantiateEnemy(enemiesModel.brigand5star[0],-0.5f);
				InstantiateEnemy(enemiesModel.brigand5star[1],-1.5f,false);
				InstantiateEnemy(enemiesModel.brigand4star[0],-1f,false);
				if(nbJoueursActifs == 2){
					InstantiateEnemy(enemiesModel.brigand4star[1],-0.8f);
				}				
				playPhase = 4;
			}
			break;
		case 4:
			if(linker.RemainingEnemies() == 0 ){
				GoImgBlink();
				LimitCameraRight = 6f;
				playPhase = 5;
			}
			break;


		case 5:
			if(LimitCameraLeft + Time.deltaTime >= LimitCameraRight){
				InstantiateEnemy(enemiesModel.brigand5star[0],-0.5f,false);
				InstantiateEnemy(enemiesModel.guardians5star[0],-1.5f,false);
				InstantiateEnemy(enemiesModel.guardians5star[1],-1f);
				InstantiateEnemy(enemiesModel.guardians5star[2],-0.75f,false);
				if(nbJoueursActifs == 2){
					InstantiateEnemy(enemiesModel.guardians5star[6],-1.2f);
					InstantiateEnemy(enemiesModel.guardians5star[5],-0.8f);
				}
				playPhase = 6;
			}
			break;
		case 6:
			if(linker.RemainingEnemies() == 0 ){
				GoImgBlink();
				LimitCameraRight = 9.5f;
				playPhase = 7;
			}
			break;
		case 7:
			if(LimitCameraLeft + Time.deltaTime >= LimitCameraRight){
				InstantiateEnemy(enemiesModel.rasta5star[0],-0.5f);
				InstantiateEnemy(enemiesModel.rasta5star[1],-1.5f,false);
				InstantiateEnemy(enemiesModel.guardians5star[4],-1f);
				InstantiateEnemy(enemiesModel.prisonniers5star[2],-0.8f,false);
				if(nbJoueursActifs == 2){
					InstantiateEnemy(enemiesModel.prisonniers5star[6],-0.7f);
					InstantiateEnemy(enemiesModel.guardians5star[5],-1.1f);
				}
				playPhase = 8;
			}
			break;
		case 8:
			if(linker.RemainingEnemies() == 0 ){
				GoImgBlink();
				LimitCameraRight = 12.5f;
				playPhase = 9;
			}
			break;
		case 9:
			if(LimitCameraLeft + Time.deltaTime >= LimitCameraRight){
				InstantiateEnemy(enemiesModel.rasta5star[0],-0.5f,false);
				InstantiateEnemy(enemiesModel.rasta5star[1],-1f,false);
				InstantiateEnemy(enemiesModel.guardians5star[4],-0.85f);
				InstantiateEnemy(enemiesModel.brigand5star[1],-1.1f);
				if(nbJoueursActifs == 2){
					InstantiateEnemy(enemiesModel.prisonniers5star[6],-0.55f);
					InstantiateEnemy(enemiesModel.guardians5star[5],-0.9f);
				}
				playPhase = 10;
			}
			break;
		case 10:
			if(linker.RemainingEnemies() == 0 ){
				GoImgBlink();
				LimitCameraRight = 15.7f;
				playPhase = 11;
			}
			break;

		case 11:
			if(LimitCameraLeft + Time.deltaTime >= LimitCameraRight){
				InstantiateEnemy(enemiesModel.prisonniers5star[0],-0.5f);
				InstantiateEnemy(enemiesModel.prisonniers5star[1],-1f,false);
				InstantiateEnemy(enemiesModel.prisonniers5star[4],-0.8f);
				InstantiateEnemy(enemiesModel.prisonniers5star[6],-0.8f,false);
				if(nbJoueursActifs == 2){
					InstantiateEnemy(enemiesModel.prisonniers5star[5],-1.1f);
					InstantiateEnemy(enemiesModel.prisonniers5star[1],-0.55f);
				}
				playPhase = 111;
			}
			break;
		case 111:
			// Reinforcements come before the wave is cleared. With two players, six enemies spawn,
			// and once four are beaten, leaving two, three more join.
			if(linker.RemainingEnemies() <= 2 ){
				InstantiateEnemy(enemiesModel.brigand5star[0],-0.5f);
				InstantiateEnemy(enemiesModel.rasta5star[1],-1.5f,false);
				if(nbJoueursActifs == 2){
					InstantiateEnemy(enemiesModel.prisonniers5star[5],-1.5f);		
				}
				playPhase = 12;
			}
			break;
		case 12:
			// A third batch at the same stop, spawned once everything is cleared, with no
			// GoImgBlink or new camera limit.
			if(linker.RemainingEnemies() == 0 ){
				InstantiateEnemy(enemiesModel.guardians5star[0],-0.5f);
				InstantiateEnemy(enemiesModel.guardians5star[7],-1.5f,false);
				InstantiateEnemy(enemiesModel.guardians5star[4],-1f,false);
				if(nbJoueursActifs == 2){
					InstantiateEnemy(enemiesModel.guardians5star[5],-1.5f);
				}			
				playPhase = 13;
			}
			break;
		case 13:
			if(DoesPlayPhaseEnd()){
				SwapToCinematicMode();
				// Exit targets at x 19 and 19.5, keeping the current heights.
				cinematicPlayer1.TargetPosition = new Vector2(19, cinematicPlayer1.WrapperPosition.y);
				if(nbJoueursActifs == 2){
					cinematicPlayer2.TargetPosition = new Vector2(19.5f, cinematicPlayer2.WrapperPosition.y);
				}
				playPhase = 14;
			}
			break;
		case 14:
			if( PlayersWalkToPoints(0.8f, 0.8f,false) ){
				// Phase 15 has no case, so the script idles after starting the fade.
				StartCoroutine(GameObject.Find("UI_fade/FadeBG").GetComponent<FadeBG>().StartFadeIn());
				playPhase = 15;
			}
			break;
		}
	}
	#endregion
}
