/*
 * Runs a side-scrolling level: it spawns the players, moves the main camera with them and hands
 * level scripts helpers for spawning enemies, cinematics and the scene change. Awake reads the
 * save data, instantiates one or two player prefabs by model number and links their PlayableChar
 * and CinematicChar components. Start then sets the music, starts loading the next scene without
 * activating it and picks a difficulty. Each Update checks pause input from every device, turns
 * the players' screen positions and speeds into a cameraSpeed decision and schedules removal of
 * enemies stuck off screen. LateUpdate turns that decision, a followed transform or a player near
 * the edge into a move through CameraMainTranslate, which clamps the move to the limits.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//This script is placed on the main camera
public class CameraMoves : MonoBehaviour
{
    /// <summary>
    /// Scene started in Start and activated by LoadNextLevel; an empty string skips both steps.
    /// </summary>
    public string nextLevelName;

    //0 for normal, 1 for hard, 2 for xtrem, 3 for champion mode
    private int difficulty;

    /// <summary>
    /// World x bounds for the camera position, enforced by CameraMainTranslate. The left bound
    /// moves right with each forward step while going back is disallowed, and
    /// CameraMainCinematicScroll may raise the right bound.
    /// </summary>
    public float LimitCameraLeft;
    public float LimitCameraRight;
    /// <summary>
    /// Added in Awake to both Constitution and ChargeAbsorbtion of each spawned player.
    /// </summary>
    public int constitutionBonusForLevel;

    /// <summary>
    /// Optional parent for the spawned player wrappers; when null, they are created at the scene
    /// root.
    /// </summary>
    public Transform playersParent;
    /// <summary>
    /// Prefabs chosen by the save's model numbers 1, 2 and 3 in that order.
    /// </summary>
    public GameObject sauvageonneObj;
    public GameObject vikingObj;
    public GameObject perso3Obj;
    /// <summary>
    /// Spawn positions; y is also copied into z, so a player placed lower in the scene gets a
    /// smaller z.
    /// </summary>
    public Vector2 player1pos;
    public Vector2 player2pos;
    public bool cameraEnPente;

    [HideInInspector]
    public PlayableChar player1;
    [HideInInspector]
    public PlayableChar player2;
    [HideInInspector]
    public PlayableChar playerPause;
    [HideInInspector]
    public CinematicChar cinematicPlayer1;
    [HideInInspector]
    public CinematicChar cinematicPlayer2;
    /// <summary>
    /// Running counter that gives each spawned enemy a distinct name, "enemy1" first.
    /// </summary>
    [HideInInspector]
    public int enemyNumber;
    /// <summary>
    /// Horizontal distance the camera moved this frame after clamping; reset to 0 at the start of
    /// each unpaused LateUpdate.
    /// </summary>
    [HideInInspector]
    public float deltaCameraMove;
    [HideInInspector]
    public EnemiesToPlayersLinker linker;
    [HideInInspector]
    public Vector2 cameraMainTargetPosition;

    /// <summary>
    /// Players' screen x in pixels, refreshed each unpaused Update; with one player, player 2's
    /// value mirrors player 1's.
    /// </summary>
    float player1PositionX, player2PositionX;
    /// <summary>
    /// Horizontal speeds computed in Update and read in LateUpdate, so the camera scrolls at the
    /// pace of the leading player.
    /// </summary>
    float tmpDeterminedP1Speed, tmpDeterminedP2Speed;

    //-1 for going back, 0 for not going, 1 for going front
    int cameraSpeed;

    float ratioPos1, ratioPos2; //gets only plus and not the sign, compared with limitCharScreenRatio

    /// <summary>
    /// Refreshed in LateUpdate after any camera move.
    /// </summary>
    float cameraXMin, cameraXMax; //boundaries for spawning an enemy

    public int nbJoueursActifs;
    public int modelP1;
    public AudioClip musique;

    /// <summary>
    /// Phase index driven by level scripts; it stays at -1 until NextPhase is first called.
    /// </summary>
    public int playPhase;

    protected ShowProgressiveText showProgTxt;
    protected AvatarSpritesChatbox avatarsChatbox;
    /// <summary>
    /// Arrival flags from PlayersWalkToPoints; p2ok is forced to true with one player.
    /// </summary>
    protected bool p1ok, p2ok;

    /// <summary>
    /// Remaining toggles of the GO image; 6 toggles give three visible flashes.
    /// </summary>
    int nbBlinkGoImg;
    private Image goIMG;
    [HideInInspector]
    public AsyncOperation operationLoadlevel;
    private GameObject pauseText;

    [HideInInspector]
    public GameObject UI;

    [HideInInspector]
    public GlobalDataManager globalDataManager;
    [HideInInspector]
    public LangRecords langRecords;
    [HideInInspector]
    public EnemiesModel enemiesModel;
    [HideInInspector]
    public SoundManager soundManager;
    [HideInInspector]
    public AudioSource musiqueAudioSource;

    /// <summary>
    /// Off-screen enemies that are counting down to removal, each mapped to its coroutine. The key
    /// check in Update stops a second countdown for the same enemy, and the countdown uses the
    /// entry to stop itself.
    /// </summary>
    private Dictionary<EnemyStateMachine, Coroutine> autoKillBlockedEnemies;
    private float enemyBonus;

    /// <summary>
    /// While set, LateUpdate moves the camera onto this transform each frame instead of following
    /// the players.
    /// </summary>
    private Transform cameraTargetTransform;

    /// <summary>
    /// Awake runs before Start, which relies on globalDataManager being set here. If no
    /// GlobalDataManager object exists, it returns before spawning anything, and the player and
    /// data fields stay null.
    /// </summary>
    public virtual void Awake()
    {
        cameraMainTargetPosition = Vector2.zero;

        playPhase = -1;
        deltaCameraMove = 0;
        nbBlinkGoImg = 6;
        enemyNumber = 0;

        GameObject globalDataManagerGameObject = GameObject.Find("GlobalDataManager");
        GameObject playerGameObject = new GameObject();

        GameObject avatarsChatboxGO = GameObject.Find("AvatarsChatbox");
        if(avatarsChatboxGO != null)
        {
            avatarsChatbox = avatarsChatboxGO.GetComponent<AvatarSpritesChatbox>();
        }

        GameObject showProTxtGO = GameObject.Find("ChatText");
        if(showProTxtGO != null)
        {
            showProgTxt = showProTxtGO.GetComponent<ShowProgressiveText>();
        }

        if(globalDataManagerGameObject == null)
        {
            return;
        }

        globalDataManager = globalDataManagerGameObject.GetComponent<GlobalDataManager>();
        langRecords = globalDataManager.GetComponent<LangRecords>();
        enemiesModel = globalDataManager.GetComponent<EnemiesModel>();
        // The save must be loaded before the player count and models are read from it.
        globalDataManager.LoadUserData();
        nbJoueursActifs = globalDataManager.currentSaveData.Nb_players;

        switch(globalDataManager.currentSaveData.P1_model)
        {
            case 1:
                {
                    playerGameObject = sauvageonneObj;
                    break;
                }
            case 2:
                {
                    playerGameObject = vikingObj;
                    break;
                }
            case 3:
                {
                    playerGameObject = perso3Obj;
                    break;
                }
        }

        if(playersParent == null)
        {
            // The player's y is repeated as z, following the spawn-position convention above.
            GameObject p1 = Instantiate(playerGameObject, new Vector3(player1pos.x, player1pos.y, player1pos.y), new Quaternion());
            p1.name = "player1_wrapper";
        }
        else
        {
            GameObject p1 = Instantiate(playerGameObject, new Vector3(player1pos.x, player1pos.y, player1pos.y), new Quaternion(), playersParent);
            p1.name = "player1_wrapper";
        }

        if(nbJoueursActifs == 2)
        {
            GameObject playerGameObject2 = new GameObject();
            switch(globalDataManager.currentSaveData.P2_model)
            {
                case 1:
                    {
                        playerGameObject2 = sauvageonneObj;
                        break;
                    }
                case 2:
                    {
                        playerGameObject2 = vikingObj;
                        break;
                    }
                case 3:
                    {
                        playerGameObject2 = perso3Obj;
                        break;
                    }
            }
            if(playersParent == null)
            {
                GameObject p2 = Instantiate(playerGameObject2, new Vector3(player2pos.x, player2pos.y, player2pos.y), new Quaternion());
                p2.name = "player2_wrapper";
            }
            else
            {
                GameObject p2 = Instantiate(playerGameObject2, new Vector3(player2pos.x, player2pos.y, player2pos.y), new Quaternion(), playersParent);
                p2.name = "player2_wrapper";
            }

        }

        linker = Camera.main.GetComponent<EnemiesToPlayersLinker>();

        // Finds the child named "animator" under the wrapper name set just above; that child
        // carries PlayableChar.
        GameObject p1GO = GameObject.Find("player1_wrapper/animator");
        player1 = p1GO.GetComponent<PlayableChar>();
        cinematicPlayer1 = player1.GetComponent<CinematicChar>();
        player1.Constitution += constitutionBonusForLevel;
        player1.ChargeAbsorbtion += constitutionBonusForLevel;

        UI = GameObject.Find("UI");

        // With one player, the UI's second child is hidden instead of a second player being
        // linked.
        if(nbJoueursActifs == 2)
        {
            GameObject p2GO = GameObject.Find("player2_wrapper/animator");
            player2 = p2GO.GetComponent<PlayableChar>();
            cinematicPlayer2 = player2.GetComponent<CinematicChar>();
            player2.Constitution += constitutionBonusForLevel;
            player2.ChargeAbsorbtion += constitutionBonusForLevel;

            ratioPos2 = 0;
        }
        else
            UI.transform.GetChild(1).gameObject.SetActive(false);

        // Applies saved state to the wrappers that were just created.
        globalDataManager.currentSaveData.LoadDataToGame(GameObject.Find("player1_wrapper"), GameObject.Find("player2_wrapper"));
    }

    public virtual void Start()
    {
        // Restarts the music only when the clip differs, so a track shared by consecutive scenes
        // keeps playing.
        AudioSource audioSource = GameObject.Find("SoundManager/Musique").GetComponent<AudioSource>();
        if(audioSource.clip != musique)
        {
            audioSource.clip = musique;
            audioSource.Play();
        }

        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        audioSource = soundManager.transform.GetChild(0).GetComponent<AudioSource>();

        modelP1 = globalDataManager.currentSaveData.P1_model;

        // Reset for each level. LateUpdate and CameraMainTranslate read this shared flag to decide
        // whether the camera may scroll back and whether the left limit moves forward.
        Lib.Config.allowGoingBack = false;

        // Loading starts at once, so the scene is ready, or nearly so, when LoadNextLevel allows
        // activation.
        if(nextLevelName != string.Empty)
        {
            operationLoadlevel = SceneManager.LoadSceneAsync(nextLevelName);
            operationLoadlevel.allowSceneActivation = false;
        }

        pauseText = GameObject.Find("PauseText");

        if(pauseText != null)
            pauseText.SetActive(false);

        ratioPos1 = 0;
        cameraSpeed = 0;
        // Initial visible x range: viewport x 0 and 1 converted to world space.
        cameraXMin = Camera.main.ViewportToWorldPoint(Vector3.zero).x;
        cameraXMax = Camera.main.ViewportToWorldPoint(Vector3.right).x;

        goIMG = GameObject.Find("goImg").GetComponent<Image>();

        // Items tagged for the second player are hidden in a one-player game.
        if(nbJoueursActifs == 1)
        {
            GameObject[] tmpTab = GameObject.FindGameObjectsWithTag("itemP2");
            foreach(GameObject go in tmpTab)
            {
                go.SetActive(false);
            }
        }

        globalDataManager.currentSaveData.LoadDataToGame(GameObject.Find("Player1_wrapper"), GameObject.Find("Player2_wrapper"));

        // The combo buffers live on the persistent GlobalDataManager object, so they are cleared
        // for each level.
        ComboBuffer[] comboBuffersTmp = globalDataManager.GetComponents<ComboBuffer>();
        foreach(ComboBuffer comboBuffer in comboBuffersTmp)
            comboBuffer.ResetComboBuffer();

        // Example: a champion difficulty of 0 gives difficulty 1, which selects the hard-mode
        // spawner.
        if(globalDataManager.currentSaveData.Name == "modeChampion")
            difficulty = globalDataManager.modeChampionCurrentDifficulty + 1;
        else
            difficulty = 0;

        // Created in Start; Update uses it, and Unity calls Start before the first Update.
        autoKillBlockedEnemies = new Dictionary<EnemyStateMachine, Coroutine>();
    }

    public float CameraXMin
    {
        get
        {
            return cameraXMin;
        }
    }

    public float CameraXMax
    {
        get
        {
            return cameraXMax;
        }
    }

    /// <summary>
    /// Pause is offered only while player 1 is under player control, the game is not paused and no
    /// cinematic is running. pauseEnabled is cleared once a menu opens, so one frame opens it at
    /// most once even if several devices press at the same time.
    /// </summary>
    public virtual void Update()
    {
        bool pauseEnabled = player1.enabled && !EnemiesToPlayersLinker.GamePaused && !cinematicPlayer1.enabled;
        foreach(var device in InControl.InputManager.Devices)
        {
            if(pauseEnabled && device.CommandWasPressed)
            {
                pauseEnabled = false;
                // The pressing device's own bindings are copied, so the menu uses that player's
                // layout. A gamepad bound to neither player gets the default gamepad set.
                BeatemUpActionSet actionSet = new BeatemUpActionSet();

                if(globalDataManager.player1Actions != null && globalDataManager.player1Actions.Device != null && device == globalDataManager.player1Actions.Device)
                {
                    actionSet.Load(globalDataManager.player1Actions.Save());
                }
                else if(globalDataManager.player2Actions != null && globalDataManager.player2Actions.Device != null && device == globalDataManager.player2Actions.Device)
                {
                    actionSet.Load(globalDataManager.player2Actions.Save());
                }
                else
                {
                    actionSet = GlobalDataManager.InitiateDefaultGamepadActionSet();
                }

                actionSet.Device = device;
                OpenPauseMenu(actionSet);
            }
        }

        // Keyboard sets are checked after the gamepads; player 1's keyboard wins if both keyboards
        // press Enter in the same frame.
        if(pauseEnabled && globalDataManager.player1ActionsKeyboard.PA_Enter.WasPressed)
        {
            pauseEnabled = false;
            BeatemUpActionSet actionSet = new BeatemUpActionSet();
            actionSet.Load(globalDataManager.player1ActionsKeyboard.Save());
            actionSet.Name = "keyboardP1";
            OpenPauseMenu(actionSet);
        }
        else if(pauseEnabled && globalDataManager.player2ActionsKeyboard.PA_Enter.WasPressed)
        {
            pauseEnabled = false;
            BeatemUpActionSet actionSet = new BeatemUpActionSet();
            actionSet.Load(globalDataManager.player2ActionsKeyboard.Save());
            actionSet.Name = "keyboardP2";
            OpenPauseMenu(actionSet);
        }

        // Nothing below runs while paused, so cameraSpeed and the speeds keep their last values.
        if(EnemiesToPlayersLinker.GamePaused)
            return;

        player1PositionX = Camera.main.WorldToScreenPoint(player1.WrapperPosition).x;
        // Position as a share of the screen width; for example, 960 px on a 1920 px screen gives
        // 0.5.
        ratioPos1 = player1PositionX / Screen.width;

        if(nbJoueursActifs == 2)
        {
            player2PositionX = Camera.main.WorldToScreenPoint(player2.WrapperPosition).x;
            ratioPos2 = player2PositionX / Screen.width;
        }
        else
        {
            // With one player, both values mirror player 1, so the min and max tests below depend
            // on player 1 alone.
            player2PositionX = player1PositionX;
            ratioPos2 = ratioPos1;
        }

        tmpDeterminedP1Speed = player1.DeterminePlayerSpeed().x;
        tmpDeterminedP2Speed = 0;

        if(nbJoueursActifs == 2)
            tmpDeterminedP2Speed = player2.DeterminePlayerSpeed().x;

        cameraSpeed = 0;

        //limit is right
        //and no floating point issues
        if(Camera.main.transform.position.x + Time.deltaTime < LimitCameraRight)
        {
            // A forward scroll is blocked while any player is at or past the left screen edge.
            // Otherwise it starts once the rightmost player passes limitCharScreenRatio of the
            // width.
            if(Mathf.Min(player1PositionX, player2PositionX) <= 0)
            {
                cameraSpeed = 0;
            }
            else if(Mathf.Max(ratioPos1, ratioPos2) > Lib.Config.limitCharScreenRatio)
            {
                cameraSpeed = 1;
            }
        }

        //limit is left
        //and no floating point issues
        if(Camera.main.transform.position.x - Time.deltaTime > LimitCameraLeft)
        {
            // The mirror test on the left blocks while any player is at or past the right edge.
            // Otherwise it decrements when the leftmost player is under 1 - limitCharScreenRatio;
            // with a ratio of 0.7, a player at 0.2 passes the 0.3 test.
            if(Mathf.Max(player1PositionX, player2PositionX) >= Screen.width)
            {
                cameraSpeed = 0;
            }
            else if(Mathf.Min(ratioPos1, ratioPos2) < 1 - Lib.Config.limitCharScreenRatio)
            {
                cameraSpeed--;
            }
        }

        // The camera never scrolls while neither player is moving horizontally.
        if(tmpDeterminedP1Speed == 0 && tmpDeterminedP2Speed == 0)
            cameraSpeed = 0;


        // Each frame, an enabled enemy found off screen starts a 5-second countdown to its
        // removal.
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
        foreach(GameObject enemy in enemies)
        {
            EnemyStateMachine esm = enemy.GetComponent<EnemyStateMachine>();
            if(esm != null && esm.enabled && esm.IsOutOfScreen() && !autoKillBlockedEnemies.ContainsKey(esm))
            {
                autoKillBlockedEnemies.Add(esm, StartCoroutine(AutoKillBlockedEnemy(esm.Wrapper, 5f)));
            }
        }
    }

    /// <summary>
    /// Returns without pausing when the scene has no PauseText. Otherwise it pauses every enemy and
    /// player through the linker and sets the global flag that Update and LateUpdate check.
    /// </summary>
    private void OpenPauseMenu(BeatemUpActionSet actionSet)
    {
        if(pauseText == null)
            return;
        Camera.main.GetComponent<EnemiesToPlayersLinker>().PauseAll();
        EnemiesToPlayersLinker.GamePaused = true;

        // Shown first: GetComponentInChildren finds nothing under an inactive object.
        pauseText.SetActive(true);
        // Every submenu gets the same action set, so the menu answers the device that opened it.
        // Children 1, 2 and 8 must keep those positions in the PauseText hierarchy.
        pauseText.GetComponentInChildren<MenuInGame>().currentActionSet = actionSet;
        pauseText.transform.GetChild(1).GetComponent<ControlSettingsGamepad>().currentActionSet = actionSet;
        pauseText.transform.GetChild(2).GetComponent<ControlSettingsKeyboard>().currentActionSet = actionSet;
        pauseText.transform.GetChild(8).GetComponent<ControllerAssignment>().currentActionSet = actionSet;

        // Dims the scene with a half-transparent black fade behind the menu.
        GameObject.Find("UI_fade/FadeBG").GetComponent<Image>().color = new Color(0, 0, 0, 0.5f);
    }

    /// <summary>
    /// Runs after every Update call, so it uses the cameraSpeed and the speeds computed this frame.
    /// The modes are exclusive and checked in this order: scrolling with the players, following a
    /// target transform, then a slow push when a player nears the viewport edge.
    /// </summary>
    public virtual void LateUpdate()
    {
        if(EnemiesToPlayersLinker.GamePaused)
            return;

        deltaCameraMove = 0;

        //let player walk
        if(cameraSpeed != 0 && cameraTargetTransform == null)
        {
            // The camera moves by the speed of the player who leads in the scroll direction, so
            // that player keeps the same screen spot. For example, 3 units/s at a deltaTime of
            // 0.02 gives a move of 0.06.
            if(cameraSpeed > 0 && Mathf.Max(tmpDeterminedP1Speed, tmpDeterminedP2Speed) > 0)
            {
                if(nbJoueursActifs != 2)
                {
                    CameraMainTranslate = new Point(tmpDeterminedP1Speed * Time.deltaTime, 0);
                }
                else if(player1.WrapperPosition.x > player2.WrapperPosition.x)
                {
                    CameraMainTranslate = new Point(tmpDeterminedP1Speed * Time.deltaTime, 0);
                }
                else
                {
                    CameraMainTranslate = new Point(tmpDeterminedP2Speed * Time.deltaTime, 0);
                }
            }
            else if(cameraSpeed < 0 && Mathf.Min(tmpDeterminedP1Speed, tmpDeterminedP2Speed) < 0)
            {
                if(nbJoueursActifs != 2)
                {
                    CameraMainTranslate = new Point(tmpDeterminedP1Speed * Time.deltaTime, 0);
                }
                else if(player1.WrapperPosition.x < player2.WrapperPosition.x)
                {
                    CameraMainTranslate = new Point(tmpDeterminedP1Speed * Time.deltaTime, 0);
                }
                else
                {
                    CameraMainTranslate = new Point(tmpDeterminedP2Speed * Time.deltaTime, 0);
                }
            }
        }
        else if(cameraTargetTransform != null)
        {
            // The whole offset is applied in one frame, so the camera jumps straight to the
            // target's x and y, with x still clamped to the limits.
            Vector3 targetPos = cameraTargetTransform.position - Camera.main.transform.position;
            CameraMainTranslate = new Point(targetPos.x, targetPos.y);
        }

        //else, go
        else if(player1.enabled && LimitCameraLeft + Time.deltaTime < LimitCameraRight)
        {
            Vector3 viewport1 = Camera.main.WorldToViewportPoint(player1.WrapperPosition);
            Vector3 viewport2 = new Vector3();
            bool playerGoesFront = false;
            bool playerGoesBack = false;

            if(nbJoueursActifs == 2)
            {
                viewport2 = Camera.main.WorldToViewportPoint(player2.WrapperPosition);

                // With two players, a forward push needs one player past 80% of the viewport width
                // and the other past 40%.
                playerGoesFront = ((viewport1.x > 0.8f && viewport2.x > 0.4f)
                                || (viewport2.x > 0.8f && viewport1.x > 0.4f));

                playerGoesBack = (Lib.Config.allowGoingBack && viewport1.x < 0.2f && viewport2.x < 0.6f)
                               || (viewport2.x < 0.2f && viewport1.x < 0.6f);
            }
            else
            {
                playerGoesFront = viewport1.x > 0.8f;
                playerGoesBack = Lib.Config.allowGoingBack && viewport1.x < 0.2f;
            }

            if(playerGoesFront)
            {
                // Pushes at a fixed 0.8 units per second in either direction.
                CameraMainTranslate = new Point(0.8f * Time.deltaTime, 0);
            }
            else if(playerGoesBack && Lib.Config.allowGoingBack)
            {
                CameraMainTranslate = new Point(-0.8f * Time.deltaTime, 0);
            }
        }

        // Refreshed after the move, so CameraXMin and CameraXMax match the current view.
        cameraXMin = Camera.main.ViewportToWorldPoint(Vector3.zero).x;
        cameraXMax = Camera.main.ViewportToWorldPoint(Vector3.right).x;

        // Published to the shared config each frame, including any forward move of the left limit.
        Lib.Config.limitCameraLeft = LimitCameraLeft;
        Lib.Config.limitCameraRight = LimitCameraRight;
    }

    public Point CameraMainTranslate
    {
        set
        {
            // Clamps x so the camera stops exactly at a limit. For example, with the camera at
            // 9.9, a right limit of 10 and a request of +0.3, the camera moves 0.1. Only x is
            // clamped; y is applied as given.
            Point vector = value;
            float futureCameraMainPx = Camera.main.transform.position.x + vector.x;

            //x is out of right limit positive-going
            if(futureCameraMainPx > LimitCameraRight && value.x > 0)
            {
                vector.x = LimitCameraRight - (Camera.main.transform.position.x);
            }
            //x is out of left limit
            else if(futureCameraMainPx < LimitCameraLeft && value.x < 0)
            {
                vector.x = LimitCameraLeft - (Camera.main.transform.position.x);
            }

            Camera.main.transform.Translate(new Vector3(vector.x, vector.y));

            deltaCameraMove = vector.x;

            // While going back is disallowed, each forward move raises the left limit by the same
            // amount, so the camera never scrolls back over ground already passed.
            if(!Lib.Config.allowGoingBack && vector.x > 0)
            {
                LimitCameraLeft += vector.x;
            }
        }
    }

    public struct Point
    {
        public float x, y;
        public Point(float px, float py)
        {
            x = px;
            y = py;
        }
    }

    /// <summary>
    /// A value written here lasts only until the next unpaused Update recomputes it.
    /// </summary>
    public int CameraSpeed
    {
        get
        {
            return cameraSpeed;
        }
        set
        {
            cameraSpeed = value;
        }
    }

    //Changes all char's models to Cinematic mode.
    public void SwapToCinematicMode()
    {
        // Disabling PlayableChar also stops pause input in Update, which needs player1.enabled.
        // The arrival flags are reset for the next PlayersWalkToPoints sequence.
        player1.enabled = false;
        cinematicPlayer1.enabled = true;
        cinematicPlayer1.DisableColliders();
        p1ok = false;
        p2ok = false;

        if(nbJoueursActifs == 2)
        {
            player2.enabled = false;
            cinematicPlayer2.enabled = true;
            cinematicPlayer2.DisableColliders();
        }
    }

    //Switches chars back to playable mode.
    public void SwapToPlayMode()
    {
        // Reverses SwapToCinematicMode, giving control and colliders back to the players.
        player1.enabled = true;
        cinematicPlayer1.enabled = false;
        cinematicPlayer1.EnableColliders();

        if(nbJoueursActifs == 2)
        {
            player2.enabled = true;
            cinematicPlayer2.enabled = false;
            cinematicPlayer2.EnableColliders();
        }
    }

    public void GoImgBlink()
    {
        // Starts the toggling at once and repeats every 0.3 s until UpdateGoImgBlink cancels it.
        InvokeRepeating("UpdateGoImgBlink", 0f, 0.3f);
    }

    private void UpdateGoImgBlink()
    {
        // Each call flips the image and plays the GO sound when the image becomes visible. After
        // six calls, at 0 to 1.5 s, the image is hidden and the counter is reset for the next use.
        goIMG.enabled = !goIMG.enabled;
        if(goIMG.enabled)
        {
            soundManager.PlayDelayedSoundEffect(soundManager.GOsoundEffect, 0f, 1);
        }
        nbBlinkGoImg--;
        if(nbBlinkGoImg == 0)
        {
            CancelInvoke("UpdateGoImgBlink");
            goIMG.enabled = false;
            nbBlinkGoImg = 6;
        }
    }

    /// <summary>
    /// Polls every 0.1 s. If the object is gone, the enemy is back on screen or it is disabled, the
    /// countdown removes its own entry and stops its own coroutine. Otherwise, after the delay, it
    /// removes the entry and destroys the whole wrapper object.
    /// </summary>
    protected IEnumerator AutoKillBlockedEnemy(GameObject enemyGO, float delay)
    {
        float timerToDeath = 0;

        EnemyStateMachine enemy = enemyGO.GetComponentInChildren<EnemyStateMachine>();


        while(timerToDeath < delay)
        {
            Debug.Log(enemy);
            Debug.Log(timerToDeath + " : " + delay);
            Debug.Log("------------------");
            if(enemyGO == null || !enemy.IsOutOfScreen() || !enemy.enabled)
            {
                Debug.Log("stop killing");
                Debug.Log("------------------");
                Coroutine coroutine = autoKillBlockedEnemies[enemy];
                autoKillBlockedEnemies.Remove(enemy);
                StopCoroutine(coroutine);
            }

            yield return new WaitForSeconds(0.1f);
            timerToDeath += 0.1f;
        }

        autoKillBlockedEnemies.Remove(enemy);

        Destroy(enemyGO);
    }

    public float EnemyXPopLeft
    {
        // Spawn x lies 10% of the view width past the left edge, so enemies walk in from off
        // screen; EnemyXPopRight mirrors this at 110%.
        get { return Camera.main.ViewportToWorldPoint(new Vector2(-0.1f, 0)).x; }
    }

    public float EnemyXPopRight
    {
        get { return Camera.main.ViewportToWorldPoint(new Vector2(1.1f, 0)).x; }
    }

    public bool DoesPlayPhaseEnd()
    {
        // Returns true only when every active player is alive, no fury is running and each player
        // is on layer 12, not jumping, controllable, not dashing, idle or walking and not
        // charging, and the linker reports no remaining enemies.
        if(player1.IsDead || player1.IsDying)
            return false;
        if(PlayableChar.FuryLaunched != null)
            return false;

        if(nbJoueursActifs == 2)
        {
            if(player2.IsDead || player2.IsDying)
                return false;
        }

        bool allAbleToGoToNextLevel = (player1.Wrapper.layer == 12
                                    && player1.JumpPhase == 0
                                    && player1.IsControllable
                                    && player1.DashState == 0
                                    && (player1.IsIdle || player1.IsWalking)
                                    && !player1.ChargeOn);

        if(nbJoueursActifs == 2)
        {
            allAbleToGoToNextLevel = allAbleToGoToNextLevel && (player2.Wrapper.layer == 12
                                                && player2.JumpPhase == 0
                                                && player2.IsControllable
                                                && player2.DashState == 0
                                                && (player2.IsIdle || player2.IsWalking)
                                                && !player2.ChargeOn);
        }

        return allAbleToGoToNextLevel && linker.RemainingEnemies() <= 0;
    }

    public virtual GameObject InstantiateEnemy(GameObject enemyGO, float posY, bool popRight = true, int layerNb = 0, bool bonusEnemyAllowed = true, bool activateEnemyBonus = true)
    {
        // The hard and champion paths both delegate to the xtrem stat changes.
        switch(difficulty)
        {
            case 0:
                return InstantiateEnemyNormalMode(enemyGO, posY, popRight, layerNb);
            case 1:
                return InstantiateEnemyHardMode(enemyGO, posY, popRight, layerNb, bonusEnemyAllowed, activateEnemyBonus);
            case 2:
                return InstantiateEnemyXtremMode(enemyGO, posY, popRight, layerNb, bonusEnemyAllowed, activateEnemyBonus);
            default:
                return InstantiateEnemyChampionMode(enemyGO, posY, popRight, layerNb, bonusEnemyAllowed, activateEnemyBonus);
        }
    }

    public virtual GameObject InstantiateEnemyNormalMode(GameObject enemyGO, float posY, bool popRight = true, int layerNb = 0)
    {
        // Places the enemy just beyond the chosen edge at height posY and z 0.
        float popX = (popRight) ? EnemyXPopRight : EnemyXPopLeft;

        GameObject newEnemy = Instantiate(enemyGO, new Vector3(popX, posY, 0), new Quaternion());
        newEnemy.name = "enemy" + (enemyNumber += 1);

        // Every sprite and particle renderer gets the same sorting order, so the whole enemy draws
        // on one layer.
        foreach(SpriteRenderer sr in newEnemy.GetComponentsInChildren<SpriteRenderer>())
            sr.sortingOrder = layerNb;

        foreach(ParticleSystem ps in newEnemy.GetComponentsInChildren<ParticleSystem>())
            ps.GetComponent<Renderer>().sortingOrder = layerNb;

        HeadSpriteManager hsm = newEnemy.GetComponentInChildren<HeadSpriteManager>();

        // Moves the head sprite object to layer 14.
        if(hsm != null)
            hsm.gameObject.layer = 14;

        EnemyStateMachine esm = newEnemy.GetComponentInChildren<EnemyStateMachine>();
        // Random size factor between 0.93 and 1.1.
        esm._scaleModifier = Random.Range(0.93f, 1.1f);

        return newEnemy;
    }

    public virtual GameObject InstantiateEnemyHardMode(GameObject enemyGO, float posY, bool popRight = true, int layerNb = 0, bool bonusEnemyAllowed = true, bool activateEnemyBonus = true)
    {
        return InstantiateEnemyXtremMode(enemyGO, posY, popRight, layerNb, bonusEnemyAllowed, activateEnemyBonus);
    }

    public virtual GameObject InstantiateEnemyXtremMode(GameObject enemyGO, float posY, bool popRight = true, int layerNb = 0, bool bonusEnemyAllowed = true, bool activateEnemyBonus = true)
    {
        GameObject newEnemy = InstantiateEnemyNormalMode(enemyGO, posY, popRight, layerNb);

        EnemyStateMachine enemySM = newEnemy.GetComponentInChildren<EnemyStateMachine>();

        // Example: life 20 becomes 22, and attack 5 becomes 15; positional speed is multiplied by
        // 1.5.
        enemySM._life = Mathf.RoundToInt(enemySM.Life * 1.1f);
        enemySM._attack = Mathf.RoundToInt(enemySM.Attack * 3f);
        enemySM._vitessePos = enemySM.VitessePos * 1.5f;

        return newEnemy;
    }

    public virtual GameObject InstantiateEnemyChampionMode(GameObject enemyGO, float posY, bool popRight = true, int layerNb = 0, bool bonusEnemyAllowed = true, bool activateEnemyBonus = true)
    {
        return InstantiateEnemyXtremMode(enemyGO, posY, popRight, layerNb, bonusEnemyAllowed, activateEnemyBonus);
    }

    public void InstantiateEnemyBonus(GameObject enemyGO, bool activateEnemyBonus)
    {
        // Spawns one copy for each whole unit of enemyBonus and consumes that unit; a fraction
        // under 1 stays for the next call. Each copy sits 0.01 below and 0.01 in front of the
        // template's position.
        while(enemyBonus >= 1)
        {
            enemyBonus--;
            GameObject newEnemy = Instantiate(enemyGO, new Vector3(enemyGO.transform.position.x, enemyGO.transform.position.y - 0.01f, enemyGO.transform.position.z - 0.01f), new Quaternion());
            newEnemy.name = "enemy" + (enemyNumber += 1);

            EnemyStateMachine enemySM = newEnemy.GetComponentInChildren<EnemyStateMachine>();
            enemySM._scaleModifier = Random.Range(0.93f, 1.1f);

            // The copy starts disabled. It is then enabled after 0.5 s, or its EnemyCinematic
            // component is turned on instead.
            enemySM.enabled = false;

            if(activateEnemyBonus)
                StartCoroutine(EnableEnemyBonus(enemySM));
            else
                enemySM.GetComponent<EnemyCinematic>().enabled = true;
        }
    }

    private IEnumerator EnableEnemyBonus(EnemyStateMachine enemy)
    {
        yield return new WaitForSeconds(0.5f); //Tant qu'on est accéléré, on attend ça

        enemy.enabled = true;
    }

    //only chars
    public bool PlayersWalkToPoints(float xSpeed = 0.8f, float ySpeed = 0.8f, bool dontStopWalking = false)
    {
        // Meant to be called each frame until it returns true. Each player walks toward its
        // CinematicChar TargetPosition; DashState is reset first so a dash does not carry into the
        // walk.
        player1.DashState = 0;
        p1ok = cinematicPlayer1.WalkToPoint(cinematicPlayer1.TargetPosition, xSpeed, ySpeed, true, true);
        if(p1ok && !dontStopWalking)
        {
            cinematicPlayer1.IsWalking = false;
        }
        p2ok = true;
        if(nbJoueursActifs == 2)
        {
            player2.DashState = 0;
            p2ok = cinematicPlayer2.WalkToPoint(cinematicPlayer2.TargetPosition, xSpeed, ySpeed, true, true);
            if(p2ok && !dontStopWalking)
            {
                cinematicPlayer2.IsWalking = false;
            }
        }

        return p1ok && p2ok;
    }

    public bool CameraMainCinematicScroll(float cameraSpeedX = 0.8f, float cameraSpeedY = 0.8f)
    {
        // Moves the camera one frame step toward cameraMainTargetPosition through GoToPoint, and
        // applies the step through CameraMainTranslate so the limits still hold. The right limit
        // is raised first, so a target to its right stays reachable.
        Point previousPosition = new Point(Camera.main.transform.position.x, Camera.main.transform.position.y);

        if(LimitCameraRight < cameraMainTargetPosition.x)
            LimitCameraRight = cameraMainTargetPosition.x;

        Vector2 intermediatePos = GoToPoint(Camera.main.transform, this.cameraMainTargetPosition, cameraSpeedX, cameraSpeedY);
        this.CameraMainTranslate = new Point(intermediatePos.x - previousPosition.x, intermediatePos.y - previousPosition.y);

        // x counts as reached at the target, or at the limit in the direction of travel when
        // clamping stopped it short. y has no such fallback and must match exactly.
        bool reachedX = Camera.main.transform.position.x == cameraMainTargetPosition.x;

        if(!reachedX)
        {
            if(cameraMainTargetPosition.x > Camera.main.transform.position.x)
                reachedX = Camera.main.transform.position.x == LimitCameraRight;
        }

        if(!reachedX)
        {
            if(cameraMainTargetPosition.x < Camera.main.transform.position.x)
                reachedX = Camera.main.transform.position.x == LimitCameraLeft;
        }

        return reachedX
            && Camera.main.transform.position.y == cameraMainTargetPosition.y;
    }

    public bool PlayersAndCameraToRespectiveTargetPositions(float playersSpeedX = 0.8f, float playersSpeedY = 0.8f, float mainCameraSpeedX = 0.8f, float mainCameraSpeedY = 0.8f)
    {
        // Both steps run on every call with no short-circuit, so the camera keeps moving while the
        // players finish, and the reverse.
        bool playerReachedTargetPositions = this.PlayersWalkToPoints(playersSpeedX, playersSpeedY);
        bool cameraReachedTargetPosition = this.CameraMainCinematicScroll(mainCameraSpeedX, mainCameraSpeedY);

        return playerReachedTargetPositions && cameraReachedTargetPosition;
    }

    /// <summary>
    /// Returns a new position and does not move the transform. Each axis moves at its own constant
    /// speed and snaps to the target instead of overshooting. For example, from x 0 toward 1 at
    /// speed 0.8 and a deltaTime of 0.02, x becomes 0.016; the final step lands exactly on the
    /// target, which the callers' equality checks rely on.
    /// </summary>
    public static Vector2 GoToPoint(Transform transform, Vector2 arrivee, float speedX = 1f, float speedY = 1f)
    {
        Vector2 deltaPos = new Vector2();

        Vector2 depart = new Vector2(transform.position.x, transform.position.y);

        bool reachedX = depart.x == arrivee.x;
        bool reachedY = depart.y == arrivee.y;

        float xSpeed = 0;
        if(!reachedX)
        {
            xSpeed = speedX;
            xSpeed *= arrivee.x < depart.x ? -1 : 1;
        }

        float ySpeed = 0;
        if(!reachedY)
        {
            ySpeed = speedY;
            ySpeed *= arrivee.y < depart.y ? -1 : 1;
        }

        deltaPos = new Vector2(xSpeed, ySpeed);

        Vector2 returnedVector = depart + deltaPos * Time.deltaTime;

        if(((depart.x < arrivee.x && returnedVector.x > arrivee.x)
         || (depart.x > arrivee.x && returnedVector.x < arrivee.x)))
            returnedVector.x = arrivee.x;

        if(((depart.y < arrivee.y && returnedVector.y > arrivee.y)
         || (depart.y > arrivee.y && returnedVector.y < arrivee.y)))
            returnedVector.y = arrivee.y;

        return returnedVector;
    }

    /// <summary>
    /// Call CameraStopFollowGameObject to return to player-driven scrolling.
    /// </summary>
    public void CameraStartFollowGameObject(Transform targetTransform)
    {
        this.cameraTargetTransform = targetTransform;
    }

    public void CameraStopFollowGameObject()
    {
        this.cameraTargetTransform = null;
    }


    public void NextPhase()
    {
        playPhase++;
        // Cancels any pending Invoke of NextPhase, so a delayed call scheduled earlier does not
        // advance the phase again.
        CancelInvoke("NextPhase");
    }

    public void LoadNextLevel()
    {
        if(nextLevelName != string.Empty)
        {
            // Negative fury points are raised to 0 before the scene is activated and the data
            // saved.
            player1.FuryPoints = Mathf.Max(0, player1.FuryPoints);

            if(globalDataManager.currentSaveData.Nb_players == 2)
                player2.FuryPoints = Mathf.Max(0, player2.FuryPoints);

            operationLoadlevel.allowSceneActivation = true;
            globalDataManager.SaveUserData();
        }
    }
}
