/*
 * Runs stage 8-1 as a state machine on playPhase, stepped once per Update. Start switches to
 * cinematic mode and raises each active player's jump force and scale for an intro where player 1
 * jumps in, then player 2 if two are playing. Phase 6 restores the saved jump forces, and phase 7
 * brings players and camera to their marks, spawns the start animation and pauses the game. While
 * paused, Update only waits for that animation to end, then destroys it and unpauses. Play then
 * repeats a cycle: raise LimitCameraRight, spawn a camera-relative wave once LimitCameraLeft
 * catches up, wait for it to be cleared. The last phases walk the players off to the right and
 * start the fade.
 */
using UnityEngine;

public class CameraStage_8_1 : CameraMoves {
	/// <summary>
	/// Prefab created in phase 7; its child EndStartAnim is checked while the game is paused to
	/// know when to lift the pause.
	/// </summary>
	public GameObject AnimatedStart;
	EndStartAnim endStartAnim;
	/// <summary>
	/// Jump forces saved in Start before the intro overwrites them with 14; phase 6 writes them
	/// back.
	/// </summary>
	float tmpForceSautP1, tmpForceSautP2;

	//Apparition des ennemies par vague
	#region
	public override void Start(){
		base.Start ();
		SwapToCinematicMode();
		LimitCameraLeft = 0.01f;
		// Saved here because ForceSaut is overwritten for the intro jump. Player 2's value is only
		// saved and changed when two players are active, matching the restore in phase 6.
		tmpForceSautP1 = player1.ForceSaut;
		player1.ForceSaut = 14f;
		player1.WeaponCarried = 0;
		cinematicPlayer1.forcedScale = 1.2f;
		if(nbJoueursActifs == 2){
			tmpForceSautP2 = player2.ForceSaut;
			player2.ForceSaut = 14f;
			player2.WeaponCarried = 0;
			cinematicPlayer2.forcedScale = 1.2f;
		}
		p1ok = false;
		p2ok = false;
	}
	public override void Update(){
		base.Update ();
		if( EnemiesToPlayersLinker.GamePaused )
		{
			// endStartAnim exists only after phase 7 has created it. Once it reports animEnded,
			// its parent is destroyed and the pause lifted. The return keeps every phase frozen
			// while paused.
			if( endStartAnim != null && endStartAnim.animEnded ){
				Destroy(endStartAnim.transform.parent.gameObject);
				linker.EndPauseAll();	
			}
			return;
		}
		switch(playPhase){

		case 0:
			// Phase 0 runs once: it starts player 1's jump, pins the right camera limit close to
			// the left one and clears leftover enemies.
			cinematicPlayer1.JumpPhase = 1;
			LimitCameraRight = 0.0001f;
			playPhase = 1;
			linker.ClearAllEnemies();
			break;
		case 1:
			//Check if player 1 has ended his jump
			if(cinematicPlayer1.JumpPhase == 2 && cinematicPlayer1.Hauteur <= 3.5f){
				cinematicPlayer1.Hauteur = 0;
				playPhase = 1001;
			}
			break;
		case 1001:
			if(cinematicPlayer1.JumpPhase == 0){
				// One unit right of player 1's position. With a single player, phases 2 to 5 are
				// skipped and phase 6 overwrites this target, so only the walk in phase 2, before
				// player 2 jumps, uses it.
				cinematicPlayer1.TargetPosition = new Vector2(cinematicPlayer1.WrapperPosition.x+1,cinematicPlayer1.WrapperPosition.y);
				if(nbJoueursActifs == 1){
					playPhase = 6;
				}else{
					playPhase = 2;
				}
			}					
			break;
		case 2:
			if(cinematicPlayer1.WalkToPoint(cinematicPlayer1.TargetPosition,1,1,true,true)){
				cinematicPlayer1.IsWalking = false;
				playPhase = 3;
			}
			break;
		case 3:		
			// Player 2's jump repeats the same checks as phases 1 and 1001 for player 1.
			cinematicPlayer2.JumpPhase = 1;
			playPhase = 4;
			break;
		case 4:
			if( cinematicPlayer2.JumpPhase == 2 && cinematicPlayer2.Hauteur <= 3.5f){
				cinematicPlayer2.Hauteur = 0;
				playPhase = 5;
			}
			break;
		case 5:
			if(cinematicPlayer2.JumpPhase == 0){
				playPhase = 6;
			}
			break;
		case 6:
			player1.ForceSaut = tmpForceSautP1;
			// Final intro marks, each keeping its current y: player 1 at x 5.5, player 2 at 4.5,
			// camera at 5.
			cinematicPlayer1.TargetPosition = new Vector2(5.5f, cinematicPlayer1.WrapperPosition.y);
			if(nbJoueursActifs == 2){
				cinematicPlayer2.TargetPosition = new Vector2(4.5f, cinematicPlayer2.WrapperPosition.y);
				player2.ForceSaut = tmpForceSautP2;
			}
			cameraMainTargetPosition = new Vector2(5f,0f);
			playPhase = 7;
			break;
		case 7:
			if( PlayersAndCameraToRespectiveTargetPositions(0.8f, 0.8f, 0.8f, 0.8f) ){
				cinematicPlayer1.forcedScale = 0;
				if(nbJoueursActifs == 2)
					cinematicPlayer2.forcedScale = 0;
				// GameObject.Find returns only active objects, so spawn_8_1 must be active in the
				// scene or this line throws.
				GameObject.Find("spawn_8_1").SetActive(false);
				// Setting endStartAnim here is what lets the paused branch at the top of Update
				// end the pause.
				endStartAnim = (Instantiate(AnimatedStart) as GameObject).GetComponentInChildren<EndStartAnim>();
				linker.PauseAll();
				playPhase = 2;
				// NextPhase runs 2.5 seconds later. The switch has no case 80, so nothing happens
				// until playPhase moves on, and the first wave is in case 81.
				Invoke("NextPhase",2.5f);
				SwapToPlayMode();
				playPhase = 80;
				LimitCameraRight = 5.5f;
			}
			break;

		case 81:
			// Each wave waits until LimitCameraLeft, with one frame's deltaTime as slack, reaches
			// the right limit set just before. Example: limit 5.5, LimitCameraLeft 5.49, deltaTime
			// 0.016 gives 5.506, so the wave spawns.
			if(LimitCameraLeft + Time.deltaTime >= 5.5f)
			{
				// The background scroll is switched on at the first wave only.
				if( ! GameObject.Find("Bgnd01_8_1").GetComponent<ScrollHorizontal>().enabled )
				{
					GameObject.Find("Bgnd01_8_1").GetComponent<ScrollHorizontal>().enabled = true;
				}
				// Enemy heights are offsets from the camera's current y; a second player adds
				// enemies to each wave.
				InstantiateEnemy(enemiesModel.prisonniers5star[9],-0.5f+Camera.main.transform.position.y,true);
				InstantiateEnemy(enemiesModel.prisonniers5star[8],-1.2f+Camera.main.transform.position.y,false);
				if(nbJoueursActifs == 2)
					InstantiateEnemy(enemiesModel.prisonniers5star[7],-0.8f+Camera.main.transform.position.y,true);
				playPhase = 82;
			}
			break;
		case 82:
			// A cleared wave opens the next camera stop and calls GoImgBlink; the later pairs of
			// phases repeat this with larger limits.
			if(linker.RemainingEnemies() == 0 ){
				GoImgBlink();
				LimitCameraRight = 7f;
				playPhase = 83;
			}
			break;
		case 83:
			if(LimitCameraLeft + Time.deltaTime >= 7f){
				InstantiateEnemy(enemiesModel.prisonniers5star[3],-0.5f+Camera.main.transform.position.y,true);
				InstantiateEnemy(enemiesModel.prisonniers5star[2],-1.2f+Camera.main.transform.position.y,false);
				if(nbJoueursActifs == 2)
					InstantiateEnemy(enemiesModel.prisonniers5star[7],-0.8f+Camera.main.transform.position.y,true);
				playPhase = 84;
			}
			break;
		case 84:
			if(linker.RemainingEnemies() == 0 ){
				GoImgBlink();
				LimitCameraRight = 9.5f;
				playPhase = 9;
			}
			break;
		case 9:
			if(LimitCameraLeft + Time.deltaTime >= 9.5f){
				InstantiateEnemy(enemiesModel.prisonniers5star[1],-0.5f+Camera.main.transform.position.y,true);
				InstantiateEnemy(enemiesModel.prisonniers5star[5],-1.2f+Camera.main.transform.position.y,false);
				if(nbJoueursActifs == 2)
					InstantiateEnemy(enemiesModel.prisonniers5star[8],-0.8f+Camera.main.transform.position.y,true);
				playPhase = 91;
			}
			break;

		case 91:
			if(linker.RemainingEnemies() == 0 ){
				GoImgBlink();
				LimitCameraRight = 13f;
				playPhase = 10;
			}
			break;
		case 10:
			if(LimitCameraLeft + Time.deltaTime >= 13f){
				InstantiateEnemy(enemiesModel.prisonniers5star[9],-0.5f+Camera.main.transform.position.y,true);
				InstantiateEnemy(enemiesModel.prisonniers5star[8],-1.5f+Camera.main.transform.position.y,false);
				InstantiateEnemy(enemiesModel.guardians5star[2],-0.8f+Camera.main.transform.position.y,true);
				if(nbJoueursActifs == 2){
					InstantiateEnemy(enemiesModel.prisonniers5star[7],-0.85f+Camera.main.transform.position.y,true);
					InstantiateEnemy(enemiesModel.guardians5star[0],-1.2f+Camera.main.transform.position.y,false);
				}
				playPhase = 11;
			}
			break;
		case 11:
			if(linker.RemainingEnemies() == 0 ){
				GoImgBlink();
				LimitCameraRight = 17.1f;
				playPhase = 12;
			}
			break;
		case 12:
			if(LimitCameraLeft + Time.deltaTime >= 17.1f){
				InstantiateEnemy(enemiesModel.prisonniers5star[1],-0.5f+Camera.main.transform.position.y,false);
				InstantiateEnemy(enemiesModel.prisonniers5star[2],-1.2f+Camera.main.transform.position.y,true);
				InstantiateEnemy(enemiesModel.guardians5star[4],-0.8f+Camera.main.transform.position.y,true);
				if(nbJoueursActifs == 2){
					InstantiateEnemy(enemiesModel.prisonniers5star[7],-0.85f+Camera.main.transform.position.y,false);
					InstantiateEnemy(enemiesModel.guardians5star[3],-1f+Camera.main.transform.position.y,true);
				}
				playPhase = 121;
			}
			break;

		case 121:
			// Here and in 141, a second batch spawns once the first is cleared, with no new camera
			// limit, so these stops hold two waves in a row.
			if(linker.RemainingEnemies() <= 0 ){
				InstantiateEnemy(enemiesModel.prisonniers5star[1],-0.5f+Camera.main.transform.position.y,true);
				InstantiateEnemy(enemiesModel.prisonniers5star[2],-1f+Camera.main.transform.position.y,true);
				if(nbJoueursActifs == 2)
					InstantiateEnemy(enemiesModel.prisonniers5star[7],-0.8f+Camera.main.transform.position.y,true);
				playPhase = 13;
			}
			break;
		case 13:
			if(linker.RemainingEnemies() == 0 ){
				GoImgBlink();
				LimitCameraRight = 19.5f;
				playPhase = 14;
			}
			break;
		case 14:
			if(LimitCameraLeft + Time.deltaTime >= 19.5f){
				InstantiateEnemy(enemiesModel.prisonniers5star[1],-0.5f+Camera.main.transform.position.y,true);
				InstantiateEnemy(enemiesModel.prisonniers5star[2],-0.7f+Camera.main.transform.position.y,true);
				InstantiateEnemy(enemiesModel.guardians5star[2],-0.8f+Camera.main.transform.position.y,false);
				InstantiateEnemy(enemiesModel.cuisiniers4star[0],-1.2f+Camera.main.transform.position.y,false);
				if(nbJoueursActifs == 2){
					InstantiateEnemy(enemiesModel.prisonniers5star[1],-0.5f+Camera.main.transform.position.y,false);
					InstantiateEnemy(enemiesModel.prisonniers5star[2],-1.5f+Camera.main.transform.position.y,true);
					InstantiateEnemy(enemiesModel.guardians5star[2],-1f+Camera.main.transform.position.y,true);
				}
				playPhase = 141;
			}
			break;		
		case 141:
			if(linker.RemainingEnemies() == 0 ){
				InstantiateEnemy(enemiesModel.prisonniers5star[1],-0.5f+Camera.main.transform.position.y,true);
				InstantiateEnemy(enemiesModel.cuisiniers4star[0],-0.8f+Camera.main.transform.position.y,false);
				if(nbJoueursActifs == 2){
					InstantiateEnemy(enemiesModel.guardians5star[2],-1f+Camera.main.transform.position.y,true);
				}
				playPhase = 15;
			}
			break;
		case 15:
			if(linker.RemainingEnemies() == 0 ){
				GoImgBlink();
				LimitCameraRight = 23.8f;
				playPhase = 16;
			}
			break;
		case 16:
			if(LimitCameraLeft + Time.deltaTime >= 23.8f){
				InstantiateEnemy(enemiesModel.rastaWithWeapon4star,-1f+Camera.main.transform.position.y,false);
				InstantiateEnemy(enemiesModel.cuisiniers5star[0],-1.5f+Camera.main.transform.position.y,false);
				if(nbJoueursActifs == 2){
					InstantiateEnemy(enemiesModel.prisonniers5star[1],-0.5f+Camera.main.transform.position.y,false);
					InstantiateEnemy(enemiesModel.guardians5star[2],-0.8f+Camera.main.transform.position.y,false);
				}
				playPhase = 17;
			}
			break;
		case 17:
			// DoesPlayPhaseEnd gates the return to cinematic mode after the last wave.
			if(DoesPlayPhaseEnd()){
				SwapToCinematicMode();
				// Mathf.Max stops the target from pulling a player back left: a player already at
				// x 25 keeps 25 instead of 24.
				cinematicPlayer1.TargetPosition = new Vector2(Mathf.Max(24,cinematicPlayer1.WrapperPosition.x), -0.9f);
				if(nbJoueursActifs == 2){
					cinematicPlayer2.TargetPosition = new Vector2(Mathf.Max(23.5f,cinematicPlayer2.WrapperPosition.x), -1.4f);
				}
				playPhase = 18;
			}
			break;
		case 18:
			if( PlayersWalkToPoints(0.8f, 0.8f) ){
				// Second leg of the exit walk, to x 27 at the current heights.
				cinematicPlayer1.TargetPosition = new Vector2(27f, cinematicPlayer1.WrapperPosition.y);
				if(nbJoueursActifs == 2){
					cinematicPlayer2.TargetPosition = new Vector2(27f, cinematicPlayer2.WrapperPosition.y);
				}
				playPhase = 19;
			}
			break;

		case 19:
			if( PlayersWalkToPoints(0.8f, 0.8f) ){
				// playPhase 24 has no case, so the switch does nothing once the fade has started.
				StartCoroutine(GameObject.Find("UI_fade/FadeBG").GetComponent<FadeBG>().StartFadeIn());
				playPhase = 24;
			}
			break;
		}
	}
	#endregion

}
