/*
 * Animator state behaviour for a player's fury attack. On entry it stores camera limits, lights
 * and view bounds, pauses the scene around the player, dims lighting, drops any carried weapon and
 * disables the player's hurtbox. Each unpaused frame it slows the music, zooms the camera onto the
 * player, then zooms back out and spawns the character's fury effect, while keeping tagged enemies
 * paused. On exit it restores what was stored, grants invincibility outside cinematics and applies
 * fury damage to enabled enemies.
 */
using UnityEngine;

public class Fury : StateMachineBehaviour
{
    public GameObject[] furyEffects;
    public AudioClip furyAudio;

    private CameraEffects cameraEffect;
    private PlayableChar player;
    private Vector3 defaultCameraPosition; //position de la caméra pour le fury
    private Vector2 targetPosition; //position de la cible de la caméra pour le fury
    private float vitesseDeplacementCameraY;
    private float vitesseDeplacementCameraX;
    private EnemiesToPlayersLinker linker;
    /// <summary>
    /// timer counts unpaused time while the player component is enabled. timerZoom counts the time
    /// spent zooming in and brings the zoom-out forward by that amount.
    /// </summary>
    private float timer;
    private float timerZoom;

    private float defaultDirectionalLightIntensity;
    private Color defaultDirectionalLightColor;
    private float defaultPersoLightIntensity;

    /// <summary>
    /// These are the world-space view corners at entry. Camera moves during the fury are pushed
    /// back inside them, so the zoomed view does not show beyond the frame visible at entry.
    /// </summary>
    private float defaultXMax;
    private float defaultXMin;
    private float defaultYMax;
    private float defaultYMin;

    private SoundManager soundManager;

    private float defaultLimitCameraLeft;
    private bool defaultAllowGoingBack;
    private CameraMoves cameraMoves;

    private bool effectInstantiated;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        cameraMoves = Camera.main.GetComponent<CameraMoves>();
        effectInstantiated = false;
        // The go-back setting and the left camera limit are saved before being overridden, and
        // OnStateExit puts them back. The left limit is pinned to the camera's current x.
        defaultAllowGoingBack = Lib.Config.allowGoingBack;
        if (cameraMoves != null)
        {
            defaultLimitCameraLeft = cameraMoves.LimitCameraLeft;
            cameraMoves.LimitCameraLeft = Camera.main.transform.position.x;
        }
        Lib.Config.allowGoingBack = false;

        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        soundManager.PlayDelayedSoundEffect(furyAudio, 0, 1);

        Vector3 cameraMinBound = Camera.main.ViewportToWorldPoint(Vector3.zero);
        defaultXMin = cameraMinBound.x;
        defaultYMin = cameraMinBound.y;
        Vector3 cameraMaxBound = Camera.main.ViewportToWorldPoint(Vector3.one);
        defaultXMax = cameraMaxBound.x;
        defaultYMax = cameraMaxBound.y;

        player = animator.GetComponent<PlayableChar>();

        timer = 0;
        timerZoom = 0;

        // The fury request flag is consumed and control is taken away until OnStateExit.
        player.Fury = false;
        player.IsIdle = false;
        player.IsWalking = false;
        player.FuryActivated = true;
        player.IsControllable = false;

        cameraEffect = Camera.main.GetComponent<CameraEffects>();
        // Shaking has no end time and is stopped in OnStateExit.
        cameraEffect.CameraShake(0.01f, Mathf.Infinity);
        
        //GESTION DE LA VISIBILITÉ POUR LE FURY
        linker = Camera.main.GetComponent<EnemiesToPlayersLinker>();
        // Pausing, light changes and their later restore happen only when the camera has an
        // EnemiesToPlayersLinker. Without one, OnStateUpdate returns at once.
        if (linker != null){
            linker.PauseAllExceptPlayer(player);

            Light directionalLight = GameObject.Find("Directional light").GetComponent<Light>();
            defaultDirectionalLightIntensity = directionalLight.intensity;
            defaultDirectionalLightColor = directionalLight.color;
            // The scene light drops by 0.5 and PersoLight by 2, with their prior values kept for
            // restoring.
            directionalLight.intensity -= 0.5f;

            player.Wrapper.GetComponentInChildren<Light>().enabled = true;
            GameObject persoLight = GameObject.Find("PersoLight");
            if(persoLight != null){
                defaultPersoLightIntensity = persoLight.GetComponent<Light>().intensity;
                persoLight.GetComponent<Light>().intensity -= 2;
            }
        }

        //GESTION DE LA CAMERA POUR LE FURY
        defaultCameraPosition = Camera.main.transform.position;
        // The camera aims at the player raised by two thirds of the hurtbox height. For example, a
        // hurtbox 1.2 high raises the target by 0.792.
        targetPosition = player.WrapperPosition2D;
        targetPosition.y += player.HurtBoxTrigger.size.y * 0.66f; //pour viser le milieu du buste

        // Lerp with t = 1 returns its second argument, so each speed is four times the absolute
        // target coordinate. A target x of 2.5 gives a speed of 10.
        vitesseDeplacementCameraX = 4f * Mathf.Abs(Mathf.Lerp(Camera.main.transform.position.x, targetPosition.x, 1));
        vitesseDeplacementCameraY = 4f * Mathf.Abs(Mathf.Lerp(Camera.main.transform.position.y, targetPosition.y, 1));

        //GESTION DE L'ARME POUR LE FURY
        if (player.WeaponCarried != 0)
        {
            float depotWeaponDir = -3;
            //la valeur ci-dessous correspond à la bonne hauteur, en récupérant les coordonnées de l'arme
            float depotHauteur = player.transform.localPosition.y + player.GetComponentInChildren<Weapon>().transform.localPosition.y;
            GameObject weaponTOCarry = GameObject.Find("weaponsModels").transform.GetChild(player.WeaponCarried - 1).gameObject;
            var newWeapon = (GameObject)Instantiate(weaponTOCarry, new Vector3(player.WrapperPosition.x, player.WrapperPosition.y + depotHauteur - 0.6f, player.WrapperPosition.z), new Quaternion(), GameObject.Find("weaponsGround").transform);
            newWeapon.SetActive(true);
            if (!player.PositionRight){
                newWeapon.transform.localScale = new Vector3(-1 * newWeapon.transform.localScale.x, newWeapon.transform.localScale.y, newWeapon.transform.localScale.z);
            }
            Debug.Log(depotHauteur);
            newWeapon.GetComponent<WeaponOnTheGround>().Tombe(depotHauteur, depotWeaponDir);
            player.WeaponCarried = 0;
        }


        //DESACTIVATION BB
        player.HurtBoxTrigger.enabled = false;
        player.AnimatorRigidBody.simulated = false;
    }
    
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The condition groups as (player not null and paused) or no linker. A missing linker
        // therefore stops every per-frame step, including enemy pausing.
        if (player != null && player.IsPaused || linker == null)
        {
            return;
        }
        // Music pitch falls by 0.1 per second until it passes 0.5. Exit sets it to 1.05.
        if(soundManager.musiqueAudioSource.pitch > 0.5f){
            soundManager.musiqueAudioSource.pitch -= Time.deltaTime * 0.1f;
        }
        if (cameraMoves != null)
        {
            // The left limit and go-back setting are reapplied each frame, so the limit follows
            // the camera's current x as it moves.
            cameraMoves.LimitCameraLeft = Camera.main.transform.position.x;
        }
        Lib.Config.allowGoingBack = false;
        if (player.enabled)
        {
            timer += Time.deltaTime;
            // The first branch runs once the threshold has passed while the size is not exactly
            // 1.57. The second runs once, at 1.57 after the threshold. Every other frame falls to
            // the else branch. If the zoom starts at 1.57, shrinking to 1 at 2 units per second
            // takes about 0.285 s, which moves the threshold to about 2.365 s.
            if (timer >= (2.65f - timerZoom) && Camera.main.orthographicSize != 1.57f)
            {
                // Growth can overshoot 1.57, so the size is set to exactly 1.57 on the following
                // frame, which the equality test in the next branch needs.
                if(Camera.main.orthographicSize <= 1.57f){
                    Camera.main.orthographicSize += Time.deltaTime * 2;
                } else {
                    Camera.main.orthographicSize = 1.57f;
                }
                
                // The camera heads back toward its entry position at the speeds computed on entry.
                Vector2 newCameraPos = CameraMoves.GoToPoint(Camera.main.transform, defaultCameraPosition, vitesseDeplacementCameraX, vitesseDeplacementCameraY);
                Camera.main.transform.position = new Vector3(newCameraPos.x, newCameraPos.y, Camera.main.transform.position.z);

                Vector3 cameraMinBound = Camera.main.ViewportToWorldPoint(Vector3.zero);
                float x = cameraMinBound.x;
                float y = cameraMinBound.y;
                Vector3 cameraMaxBound = Camera.main.ViewportToWorldPoint(Vector3.one);
                float width = cameraMaxBound.x;
                float height = cameraMaxBound.y;

                //limites caméra par rapport au background
                if (x < defaultXMin)
                {
                    newCameraPos.x += (defaultXMin - x);
                }
                if (y < defaultYMin)
                {
                    newCameraPos.y += (defaultYMin - y);
                }
                if (width > defaultXMax)
                {
                    newCameraPos.x += (defaultXMax - width);
                }
                if (height > defaultYMax)
                {
                    newCameraPos.y += (defaultYMax - height);
                }

                Camera.main.transform.position = new Vector3(newCameraPos.x, newCameraPos.y, Camera.main.transform.position.z);
            } else if (timer >= (2.65f - timerZoom) && Camera.main.orthographicSize == 1.57f && !effectInstantiated)
            {
                effectInstantiated = true;

                // The effect prefab is picked by this player's saved model id, with model 1 at
                // index 0, and its sprites take the player's sorting order.
                bool isP1 = player.Wrapper.name == "player1_wrapper";
                int persoId = isP1 ? player.globalDataManager.currentSaveData.P1_model : player.globalDataManager.currentSaveData.P2_model;
                Vector3 furyPos = Camera.main.transform.position;
                furyPos.z = 0;
                var furyEffect = Instantiate(furyEffects[persoId - 1], furyPos, new Quaternion());
                
                foreach(SpriteRenderer child in furyEffect.GetComponentsInChildren<SpriteRenderer>()){
                    child.sortingOrder = player.CharRenderer.sortingOrder;
                }
            }
            else
            {
                // Zoom-in stops once the size reaches 1 or less, and only time spent zooming adds
                // to timerZoom.
                if (Camera.main.orthographicSize > 1)
                {
                    Camera.main.orthographicSize -= Time.deltaTime * 2;
                    timerZoom += Time.deltaTime;
                }

                Vector2 newCameraPos = CameraMoves.GoToPoint(Camera.main.transform, targetPosition, vitesseDeplacementCameraX, vitesseDeplacementCameraY);

                //shivering the camera
                if (Camera.main.transform.position.x == newCameraPos.x && Camera.main.transform.position.y == newCameraPos.y)
                {
                    float r = Random.value * 0.04f - 0.02f;
                    Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, r + Camera.main.transform.position.y, Camera.main.transform.position.z);
                }
                else
                {
                    Camera.main.transform.position = new Vector3(newCameraPos.x, newCameraPos.y, Camera.main.transform.position.z);

                    Vector3 cameraMinBound = Camera.main.ViewportToWorldPoint(Vector3.zero);
                    float x = cameraMinBound.x;
                    float y = cameraMinBound.y;
                    Vector3 cameraMaxBound = Camera.main.ViewportToWorldPoint(Vector3.one);
                    float width = cameraMaxBound.x;
                    float height = cameraMaxBound.y;

                    //limites caméra par rapport au background
                    if (x < defaultXMin)
                    {
                        newCameraPos.x += (defaultXMin - x);
                    }
                    if (y < defaultYMin)
                    {
                        newCameraPos.y += (defaultYMin - y);
                    }
                    if (width > defaultXMax)
                    {
                        newCameraPos.x += (defaultXMax - width);
                    }
                    if (height > defaultYMax)
                    {
                        newCameraPos.y += (defaultYMax - height);
                    }

                    Camera.main.transform.position = new Vector3(newCameraPos.x, newCameraPos.y, Camera.main.transform.position.z);
                }
            }
        }

        //faire entrer tous les tennemis en "pause"
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
        // Enemies are searched and paused every frame, so ones that appear during the fury are
        // paused too. This runs even while the player component is disabled.
        foreach (GameObject enemy in enemies)
        {
            
            EnemyStateMachine enemyScript = enemy.GetComponent<EnemyStateMachine>();
            if (!enemyScript.IsPaused)
            {
                enemyScript.Pause();
            }
        }
    }
    
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The saved camera limit, go-back setting and lights are restored, while music pitch is
        // set to the fixed 1.05.
        if(cameraMoves != null){
            cameraMoves.LimitCameraLeft = defaultLimitCameraLeft;
        }
        Lib.Config.allowGoingBack = defaultAllowGoingBack;
        soundManager.musiqueAudioSource.pitch = 1.05f;
        player.IsControllable = true;
        cameraEffect.StopShaking();

        PlayableChar.FuryLaunched = null;

        player.Wrapper.GetComponentInChildren<Light>().enabled = false;

        if(linker != null){
            //GESTION DE LA VISIBILITÉ SUITE AU FURY
            linker.EndPauseAll();
            GameObject.Find("Directional light").GetComponent<Light>().color = defaultDirectionalLightColor;
            GameObject.Find("Directional light").GetComponent<Light>().intensity = defaultDirectionalLightIntensity;

            //GESTION DE LA CAMERA SUITE AU FURY
            GameObject persoLight = GameObject.Find("PersoLight");
            if(persoLight != null){
                defaultDirectionalLightColor = persoLight.GetComponent<Light>().color;
                persoLight.GetComponent<Light>().intensity = defaultPersoLightIntensity;
            }
            // The camera snaps back to size 1.57 and to the position saved on entry.
            Camera.main.orthographicSize = 1.57f;
            Camera.main.transform.position = defaultCameraPosition;

            foreach(ParticleSystem particle in player.GetComponentsInChildren<ParticleSystem>()){
                particle.Play();
            }

            // The blood screen is activated only if it exists and is not already active.
            GameObject bloodObject = GameObject.Find("BloodScreen");
            if(bloodObject != null){
                BloodScreen bloodScreen = GameObject.Find("BloodScreen").GetComponent<BloodScreen>();
                if(!bloodScreen.Activated){
                    bloodScreen.ActivateBloodScreen();
                }
            }
        }

        //REACTIVATION DES BOITES COLLIDER
        player.HurtBoxTrigger.enabled = true;
        player.AnimatorRigidBody.simulated = true;

        // Invincibility for invincibleDuration is granted only when the CinematicChar component is
        // disabled.
        if(!player.GetComponent<CinematicChar>().enabled)
        {
            player.Invincible = true;
            player.invincibleTimer = player.invincibleDuration;
        }

        // Damage enemies after Fury
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
        foreach (GameObject enemy in enemies) {
            // Only enemies with an enabled EnemyStateMachine at exit time receive the fury damage.
            EnemyStateMachine e = enemy.GetComponent<EnemyStateMachine>();
            if (e != null && e.enabled) {
                e.DamageWithFury(player);
            }
        }
    }
}
