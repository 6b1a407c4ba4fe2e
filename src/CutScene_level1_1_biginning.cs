using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CutScene_level1_1_biginning : MonoBehaviour
{
    // Recup : position joueurs 1
    // Recup : position vikings 1
    // Joueurs : alignés horizontalement
    // Joueurs : chemise blanche en prison
    // Joueurs : dans prison
    // Joueurs : animation de prisonniers qui doivent manger
    // Joueurs : dialogue fait référence diner / repas
    // Joueurs : se structurent et attaquent les vikings

    [SerializeField]
    public Transform playersParent;

    [SerializeField]
    public GameObject sauvageonneObj;
    [SerializeField]
    public GameObject vikingObj;
    [SerializeField]
    public GameObject perso3Obj;

    [SerializeField]
    public Vector2 player1pos;
    [SerializeField]
    public Vector2 player2pos;
    [SerializeField]
    public Vector2 player3pos;

    // Global datas
    private GlobalDataManager globalDataManager;
    private LangRecords langRecords;

    // Sound manager
    private SoundManager soundManager;

    private GroupePersos groupe1;

    private int phase;


    // Enemies
    private EnemyStateMachine gardien1;
    private EnemyStateMachine gardien2;

    // Players
    private CinematicChar perso1;
    private CinematicChar perso2;
    private CinematicChar perso3;

    // GameObjects
    private GameObject table;
    private GameObject UI;

    private CinematicChar cuisinier;

    ShowProgressiveText showProgTxt;
    AvatarSpritesChatbox avatarsChatbox;

    // Compteur utile
    private float timer;

    // Caméra
    private float vitesseCameraX;
    private float vitesseCameraY;
    private Vector2 cameraTargetPosition;

    bool p1ok;
    bool p2ok;

    public AudioClip musique1;
    public AudioClip musique2;
    public AudioClip transition;
    public AudioClip splashFood;

    private AsyncOperation operationLoadlevel;

    public virtual void Awake()
    {
        // Recup des donnees sur la personne
        GameObject globalDataObject = GameObject.Find("GlobalDataManager");
        
        // S'il n'y a pas de donnee a charger alors on fait pas de scene intro
        if (globalDataObject == null)
        {
            return; // On laisse l'objet inactif afin de charger le level automatiquement
        }
        
        globalDataManager = globalDataObject.GetComponent<GlobalDataManager>();
        langRecords = globalDataManager.GetComponent<LangRecords>(); // Recup des phrases
    }
    
    // Start is called before the first frame update
    void Start()
    {
        // Music
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        AudioSource mainMusic = GameObject.Find("SoundManager/Musique").GetComponent<AudioSource>();
        if(mainMusic.clip != musique1) 
        {
            mainMusic.clip = musique1;
            mainMusic.Play();
        }

        globalDataManager.LoadUserData(); // Charge les donnee du joueur

        // Despite the name, this is a plain sum of model ids (1, 2 or 3), not a bit mask, and the
        // player 3 lookup below depends on that.
        int bitValue = 0; // Bitvalue = 1 -> sauvageonne  /// Bitvalue = 3 -> viking (2) + sauvageonne (1)  ///  Bitvalue = 6 -> viking (2) + sauvageonne (1) + perso3 (3)
        // If P1_model is outside 1..3 this empty GameObject stays as the prefab, and the later
        // Find on "player1_wrapper/animator" returns null.
        GameObject prefabPlayer1 = new GameObject();
        switch (globalDataManager.currentSaveData.P1_model)
        {
            case 1 : //sauvageonne
                prefabPlayer1 = sauvageonneObj;
                bitValue += 1;
                break;
            case 2: //viking
                prefabPlayer1 = vikingObj; 
                bitValue += 2;
                break;
            case 3: //perso3
                prefabPlayer1 = perso3Obj; 
                bitValue += 3;
                break;
        }
        // Si 2 joueurs
        GameObject prefabPlayer2 = new GameObject();
        if(globalDataManager.currentSaveData.Nb_players == 2) {
            switch (globalDataManager.currentSaveData.P2_model)
            {
                case 1 : //sauvageonne
                    prefabPlayer2 = sauvageonneObj;
                    bitValue += 1;
                    break;
                case 2: //viking
                    prefabPlayer2 = vikingObj; 
                    bitValue += 2;
                    break;
                case 3: //perso3
                    prefabPlayer2 = perso3Obj; 
                    bitValue += 3;
                    break;
            }
        } else {
            // On défini l'autre personnage pour pas avoir deux fois le même
            if(prefabPlayer1 == sauvageonneObj) {
                prefabPlayer2 = vikingObj;
                bitValue += 2;
            }
            else {
                prefabPlayer2 = sauvageonneObj;
                bitValue += 1;
            }
        }
        // Création du player3
        int bitValue3 = 6 - bitValue;
        GameObject prefabPlayer3 = new GameObject();
        switch (bitValue3)
        {
            case 1 : //sauvageonne
                prefabPlayer3 = sauvageonneObj;
                break;
            case 2 : //viking
                prefabPlayer3 = vikingObj;
                break;
            case 3 : //perso3
                prefabPlayer3 = perso3Obj;
                break;
        }
        if(playersParent == null) {
            // Spawned 6 units left of the configured spot so the group walks in. Y is raised by
            // one cell (0.57) and the same value is written into z, so depth follows height.
            GameObject player1 = Instantiate(prefabPlayer1, new Vector3(player1pos.x - 6, player1pos.y + 0.57f, player1pos.y + 0.57f), new Quaternion());
            // Later steps look these objects up by name ("player1_wrapper/animator"), so the names
            // must stay exactly as written.
            player1.name = "player1_wrapper";
            GameObject player2 = Instantiate(prefabPlayer2, new Vector3(player2pos.x - 6, player2pos.y + 0.57f, player2pos.y + 0.57f), new Quaternion());
            player2.name = "player2_wrapper";
            GameObject player3 = Instantiate(prefabPlayer3, new Vector3(player3pos.x - 6, player3pos.y + 0.57f, player3pos.y + 0.57f), new Quaternion());
            player3.name = "player3_wrapper";
        }
        else {
            GameObject player1 = Instantiate(prefabPlayer1, new Vector3(player1pos.x - 6, player1pos.y + 0.57f, player1pos.y + 0.57f), new Quaternion(), playersParent);
            player1.name = "player1_wrapper";
            GameObject player2 = Instantiate(prefabPlayer2, new Vector3(player2pos.x - 6, player2pos.y + 0.57f, player2pos.y + 0.57f), new Quaternion(), playersParent);
            player2.name = "player2_wrapper";
            GameObject player3 = Instantiate(prefabPlayer3, new Vector3(player3pos.x - 6, player3pos.y + 0.57f, player3pos.y + 0.57f), new Quaternion(), playersParent);
            player3.name = "player3_wrapper";
        }
        
        // On charge les datas du joueur dans le jeu (avant la scene -> pour éviter currentSaveData null
        globalDataManager.currentSaveData.LoadDataToGame(GameObject.Find("player1_wrapper"), GameObject.Find("player2_wrapper"));

        
        // The level loads in the background while the cutscene plays, but it is held back from
        // activating until loadLevel1_1 sets allowSceneActivation.
        operationLoadlevel = SceneManager.LoadSceneAsync("level1_1");
        // Empêche le chargement de la scène suivante
        operationLoadlevel.allowSceneActivation = false;

        // Initialisation
        gardien1 = GameObject.Find("enemy_wrapper/animator").GetComponent<EnemyStateMachine>();
        gardien2 = GameObject.Find("enemy2_wrapper/animator").GetComponent<EnemyStateMachine>();
        // The guards' AI is switched off and their cinematic driver switched on, so the cutscene
        // alone moves them.
        gardien1.enabled = false;
        gardien1.GetComponent<CinematicChar>().enabled = true;
        gardien1.GetComponent<EnemyCinematic>().forcedScale = 1.186f;
        gardien2.enabled = false;
        gardien2.GetComponent<CinematicChar>().enabled = true;
        gardien2.GetComponent<EnemyCinematic>().forcedScale = 1.186f;

        cuisinier = GameObject.Find("cuisinier_wrapper/animator").GetComponent<CinematicChar>();

        perso1 = GameObject.Find("player1_wrapper/animator").GetComponent<CinematicChar>();
        perso2 = GameObject.Find("player2_wrapper/animator").GetComponent<CinematicChar>();
        perso3 = GameObject.Find("player3_wrapper/animator").GetComponent<CinematicChar>();

        // Player control is switched off so input cannot move the heroes during the scripted
        // sequence.
        perso1.GetComponent<PlayableChar>().enabled = false;
        perso2.GetComponent<PlayableChar>().enabled = false;
        perso3.GetComponent<PlayableChar>().enabled = false;

        perso1.enabled = true;
        perso2.enabled = true;
        perso3.enabled = true;

        perso1.CharAnimator.SetBool("prisonniere", true);
        perso2.CharAnimator.SetBool("prisonniere", true);
        perso3.CharAnimator.SetBool("prisonniere", true);
        perso1.Life = 200;
        perso2.Life = 200;
        perso3.Life = 200;

        groupe1 = GameObject.Find("groupe_persos_1").GetComponent<GroupePersos>();

        showProgTxt = GameObject.Find("ChatText").GetComponent<ShowProgressiveText>();
        avatarsChatbox = GameObject.Find("AvatarsChatbox").GetComponent<AvatarSpritesChatbox>();

        table = GameObject.Find("table");
        // The table props and the alarm are frozen at speed 0 and resumed one by one later: the
        // prisoners as each bowl finishes, the alarm at the power cut.
        foreach (var animator in table.GetComponentsInChildren<Animator>()) { animator.speed = 0f; }
        GameObject.Find("alarme1").GetComponent<Animator>().speed = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        // for debug porpose, skip cinematic
        // left Alt + f
        if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.F)) { loadLevel1_1(); return; }

        // Stop game while menu opened
        if(EnemiesToPlayersLinker.GamePaused) { return; }

        // 0 - Départ
        if(phase == 0) {
            // open door with 2 guard
            // sauvageonne et viking arrivent en prison
            // ils sont mis ensemble dans la cellule 

            // Camera vers la gauche (afin de mettre la porte en arrière plan)
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, -200); // puis on replace vers sa vraie coordonnée
            // Depth offset so the cook draws in the right layer relative to the table and
            // prisoners.
            cuisinier.ForcedProfondeur = -0.2f;

            // Face à bras croisé
            perso1.CharAnimator.SetBool("prisonniere", true);
            perso2.CharAnimator.SetBool("prisonniere", true);
            perso3.CharAnimator.SetBool("prisonniere", true);
            // Ils sont spawn dans la prison 
            perso1.IsWalking = true;
            perso2.IsWalking = true;
            perso3.IsWalking = true;

            phase = 0;

            // Les mettre en groupe
            
            // deplacement horizontal (dans les coulisses)
            groupe1.IsWalking = true;
            groupe1.PositionRight = true;
            groupe1.moveXSpeed = 0.8f;

            // Once this move finishes, groupe1.IsBusy() turns false, which moves phase 1 on to
            // phase 2.
            groupe1.MoveXTo(0f);

            // execution fait le déplacement
            groupe1.WalkAnimationSpeed = 1f;

            phase = 1;
        }

        // 1 - Groupe de prisonier arrivent dans la cellule
        if(phase == 1) {
            // dès le début on laisse le field process individuellement chaque prisonier 
            if(!groupe1.IsBusy()) {
                groupe1.IsWalking = false;
                gardien1.IsWaiting = true;
                gardien1.PositionRight = false;
                gardien2.IsWaiting = true;

                // On les fait spawn dans la cell
                // 0.6f à droite (x), et - 0.52f en bas (y)
                perso1.TargetPosition = new Vector2(perso1.Wrapper.transform.localPosition.x + 0.6f, perso1.Wrapper.transform.localPosition.y - 0.52f);
                perso2.TargetPosition = new Vector2(perso2.Wrapper.transform.localPosition.x + 0.6f, perso2.Wrapper.transform.localPosition.y - 0.52f);
                perso3.TargetPosition = new Vector2(perso3.Wrapper.transform.localPosition.x + 0.6f, perso3.Wrapper.transform.localPosition.y - 0.52f);

                phase = 2;
            }
        }
 
        // 2 - Les trois persos arrivent dans la cellule (mouvement sur tout le plateau en parallèle)
        if(phase == 2) {
            // All three calls run every frame, with no short-circuit, so the heroes walk at the
            // same time. The phase advances only when all three report they have arrived.
            bool test1 = perso1.WalkToPoint(perso1.TargetPosition, 0.4f, 0.4f);
            bool test2 = perso2.WalkToPoint(perso2.TargetPosition, 0.4f, 0.4f);
            bool test3 = perso3.WalkToPoint(perso3.TargetPosition, 0.4f, 0.4f);

            if(test1 && test2 && test3) { // Une fois tous arrivé 
                // The three seat steps below each wait on this timer, so the heroes sit down one
                // after another, about 0.1 s then 0.15 s apart.
                timer = 0.1f; 
                perso1.CharAnimator.speed = 0f;
                perso2.CharAnimator.speed = 0f;
                perso3.CharAnimator.speed = 0f;

                phase = 3;
            }
        }

        // 3 - Les prisonnier s'assoient devant table (perso 1)
        if(phase == 3) {
            if(timer > 0) { timer -= Time.deltaTime; }
            else { 
                timer = 0.15f;
                perso1.CharAnimator.SetBool("attablee", true);
                perso1.CharAnimator.speed = 1f;
                perso1.ForcedProfondeur = -1.2f;
                phase = 4; 
            }
        }

        // 4 - Les prisonnier s'assoient devant table (perso 2)
        if(phase == 4) {
            if(timer > 0) { timer -= Time.deltaTime; }
            else { 
                timer = 0.15f;
                perso2.CharAnimator.SetBool("attablee", true);
                perso2.CharAnimator.speed = 1f;
                perso2.ForcedProfondeur = -1.2f;
                phase = 5; 
            }
        }

        // 5 - Les prisonnier s'assoient devant table (perso 3)
        if(phase == 5) {
            if(timer > 0) { timer -= Time.deltaTime; }
            else { 
                perso3.CharAnimator.SetBool("attablee", true);
                perso3.ForcedProfondeur = -1.2f;
                Debug.Log(perso3.ForcedProfondeur);
                perso3.CharAnimator.speed = 1f;

                // On commence le mouvement en déplaçant de 1 case (0.57f) le cuisiner en x
                cuisinier.TargetPosition = new Vector2(cuisinier.Wrapper.transform.localPosition.x - 0.57f, cuisinier.Wrapper.transform.localPosition.y);
                phase = 6; 
            }
        }

        // 6 - Vers le premier joueur
        if(phase == 6 && cuisinier.WalkToPoint(cuisinier.TargetPosition, 0.8f, 0.4f)) {
            Animator gameani1 = GameObject.Find("patee3").GetComponent<Animator>();
            gameani1.Play("patee");
            soundManager.PlayDelayedSoundEffect(splashFood, 0f, 1f);

            phase = 7;
        }
        // Phase numbers like 91 and 181 are inserted steps. Order comes only from each block
        // setting the next phase value, not from the numbers themselves.
        if(phase == 7 && GameObject.Find("patee3").GetComponent<Animator>().GetBool("animationEnded")) { // A la fin de la patée -> le cuisinier avance
            GameObject.Find("prisonnierAnime1").GetComponent<Animator>().speed = 1f;
            cuisinier.TargetPosition = new Vector2(cuisinier.Wrapper.transform.localPosition.x - 0.57f, cuisinier.Wrapper.transform.localPosition.y);
            phase = 8;
        }

        // 8 - Vers le deuxième joueur
        if(phase == 8 && cuisinier.WalkToPoint(cuisinier.TargetPosition, 0.8f, 0.4f)) {
            Animator gameani1 = GameObject.Find("patee4").GetComponent<Animator>();
            gameani1.Play("patee");
            soundManager.PlayDelayedSoundEffect(splashFood, 0f, 1f);
            phase = 9;
        }
        if(phase == 9 && GameObject.Find("patee4").GetComponent<Animator>().GetBool("animationEnded")) { // A la fin de la patée -> rire du gardien et dialogue
            GameObject.Find("prisonnierAnime2").GetComponent<Animator>().speed = 1f;
            
            // Animation - rire du gardien 2
            gardien2.CharAnimator.SetBool("laugh", true);

            // get some lang lines
            ProgressiveText text1 = new ProgressiveText(avatarsChatbox.sprites[6], langRecords.GetLine(0), 0.06f, 0.5f, true, 0, 24);
            ProgressiveText text2 = new ProgressiveText(avatarsChatbox.sprites[7], langRecords.GetLine(1), 0.06f, 1f, true, 0, 24);

            showProgTxt.StartNewText(new ProgressiveText[] { text1, text2}, false);
            phase = 91;
        }

        if(phase == 91 && showProgTxt.CoroutineEnded) { // quand fin du rire
            cuisinier.TargetPosition = new Vector2(cuisinier.Wrapper.transform.localPosition.x - 2.3f, cuisinier.Wrapper.transform.localPosition.y);
            phase = 10;
        }

        // 10 - Vers le troisièeme joueur
        if(phase == 10 && cuisinier.WalkToPoint(cuisinier.TargetPosition, 0.8f, 0.4f)) { // le cuisinier se déplace de - 2.3f (en units)

            // Arrêt du rire
            gardien2.CharAnimator.SetBool("laugh", false);
            
            Animator gameani1 = GameObject.Find("patee5").GetComponent<Animator>();
            gameani1.Play("patee");
            soundManager.PlayDelayedSoundEffect(splashFood, 0f, 1f);
            phase = 11;
        }
        if(phase == 11 && GameObject.Find("patee5").GetComponent<Animator>().GetBool("animationEnded")) { // A la fin de la patée -> le cuisinier avance
            GameObject.Find("prisonnierAnime3").GetComponent<Animator>().speed = 1f;
            // Vers la place suivante
            cuisinier.TargetPosition = new Vector2(cuisinier.Wrapper.transform.localPosition.x - 0.57f, cuisinier.Wrapper.transform.localPosition.y);
            phase = 12;
        }
        
        // 12 - Augmentation du nombre de porrette
        if(phase == 12 && cuisinier.WalkToPoint(cuisinier.TargetPosition, 0.8f, 0.4f)) {
            Animator gameani1 = GameObject.Find("patee6").GetComponent<Animator>();
            gameani1.Play("patee");
            soundManager.PlayDelayedSoundEffect(splashFood, 0f, 1f);
            phase = 13;
        }
        if(phase == 13 && GameObject.Find("patee6").GetComponent<Animator>().GetBool("animationEnded")) { // A la fin de la patée -> le cuisinier avance
            GameObject.Find("prisonnierAnime4").GetComponent<Animator>().speed = 1f;
            // Vers la place suivante
            cuisinier.TargetPosition = new Vector2(cuisinier.Wrapper.transform.localPosition.x - 0.57f, cuisinier.Wrapper.transform.localPosition.y);
            phase = 14;
        }

        // 14 - Continuation plat
        if(phase == 14 && cuisinier.WalkToPoint(cuisinier.TargetPosition, 0.8f, 0.4f)) {
            Animator gameani1 = GameObject.Find("patee7").GetComponent<Animator>();
            gameani1.Play("patee");
            soundManager.PlayDelayedSoundEffect(splashFood, 0f, 1f);
            phase = 15;
        }
        if(phase == 15 && GameObject.Find("patee7").GetComponent<Animator>().GetBool("animationEnded")) { // A la fin de la patée -> le cuisinier avance
            GameObject.Find("prisonnierAnime5").GetComponent<Animator>().speed = 1f;
            // Vers la place suivante
            cuisinier.TargetPosition = new Vector2(cuisinier.Wrapper.transform.localPosition.x - 0.57f, cuisinier.Wrapper.transform.localPosition.y);
            phase = 16;
        }

        // 16 - Continuation plat
        if(phase == 16 && cuisinier.WalkToPoint(cuisinier.TargetPosition, 0.8f, 0.4f)) {
            Animator gameani1 = GameObject.Find("patee8").GetComponent<Animator>();
            gameani1.Play("patee");
            soundManager.PlayDelayedSoundEffect(splashFood, 0f, 1f);
            phase = 17;
        }
        if(phase == 17 && GameObject.Find("patee8").GetComponent<Animator>().GetBool("animationEnded")) { // A la fin de la patée -> le cuisinier s'en va
            GameObject.Find("prisonnierAnime6").GetComponent<Animator>().speed = 1f;
            cuisinier.TargetPosition = new Vector2(cuisinier.Wrapper.transform.localPosition.x - 2f, cuisinier.Wrapper.transform.localPosition.y);
            phase = 18;
        }

        // 18 - Retour du cuisinier
        if(phase == 18 && cuisinier.WalkToPoint(cuisinier.TargetPosition, 0.8f, 0.4f)) {
            ProgressiveText text1 = new ProgressiveText(avatarsChatbox.sprites[6], langRecords.GetLine(2), 0.06f, 1f, true, 0, 24);
            showProgTxt.StartNewText(new ProgressiveText[] { text1 }, true);

            phase = 181;
        }

        if(phase == 181 && showProgTxt.CoroutineEnded) {
            gardien1.CharAnimator.SetBool("laugh", true);
            gardien2.CharAnimator.SetBool("laugh", true);
            ProgressiveText text2 = new ProgressiveText(avatarsChatbox.sprites[7], langRecords.GetLine(3), 0.15f, 1f, true, 0, 36);
            showProgTxt.StartNewText(new ProgressiveText[] { text2 }, false);

            phase = 19;
        }

        // timer is 0 when this step is reached, so the pause branch never runs and the block acts
        // on the first frame after the dialogue ends.
        if(phase == 19 && showProgTxt.CoroutineEnded) // quand fin du rire
        {
            if(timer > 0) { timer -= Time.deltaTime; } // timer pour faire une petite pause
            else {

            timer = 0;
            // On le fait partir
            gardien1.CharAnimator.SetBool("laugh", false);
            gardien2.CharAnimator.SetBool("laugh", false);

            // COUPURE D'ELEC #1
            GameObject.Find("alarme1").GetComponent<Animator>().speed = 1f;

            // On les défini d'abord comme prisonnier
            gardien1.PositionRight = true;
            gardien2.PositionRight = false;

            gardien1.IsWaiting = false;
            gardien2.IsWaiting = false;

            phase = 191;

            // On remet debout les prisonniers pour l'action (avec forcedProf = 0)
            {
                perso1.CharAnimator.SetBool("attablee", false);
                perso1.ForcedProfondeur = 0f;
                perso1.CharAnimator.SetBool("furyPrepare", true);

                // In solo, perso2 stays seated and takes no part in the fury or jump steps below.
                if(globalDataManager.currentSaveData.Nb_players == 2)
                {
                    perso2.CharAnimator.SetBool("attablee", false);
                    perso2.ForcedProfondeur = 0f;

                    perso2.CharAnimator.SetBool("furyPrepare", true);
                }
            }

            }
        }

        // 191 ++ Ensuite on zoom sur les deux perso
        if(phase == 191) {

            // Couper l'electricite
            AudioSource mainMusic = GameObject.Find("SoundManager/Musique").GetComponent<AudioSource>();
            mainMusic.Stop();

            // Sons électrique
            AudioSource soundEffect = GameObject.Find("SoundManager/SoundEffect").GetComponent<AudioSource>();
            soundEffect.clip = transition;
            soundEffect.Play();
            
            
            // TEXTS
            
            int avatarIndex = globalDataManager.currentSaveData.P1_model;
            // Each hero model has two avatar sprites, at index (model - 1) * 2 and the one after
            // it. Example: model 2 uses sprites 2 and 3.
            ProgressiveText text3 = new ProgressiveText(avatarsChatbox.sprites[(avatarIndex-1) * 2], langRecords.GetLine(4), 0.02f, 1f, false, 1f, 24);
            ProgressiveText text4 = new ProgressiveText(avatarsChatbox.sprites[1 + (avatarIndex-1) * 2], langRecords.GetLine(5), 0.01f, 2f, false, 6f, 48);
            
            showProgTxt.StartNewText(new ProgressiveText[] { text3, text4}, false);

            timer = 0.5f;
            // The camera centres between the two heroes in duo, or on the right-hand hero in solo.
            cameraTargetPosition = globalDataManager.currentSaveData.Nb_players == 2 ? new Vector2(0.66f, 0.66f) : new Vector2(1.25f, 0.66f);
            
            // Set camera
            groupe1.GetComponentInChildren<CinematicCamera>().enabled = false;
            // A Lerp with t = 1 returns the target, so the speed is 4 times the absolute target
            // coordinate, not 4 times the distance still to travel.
            vitesseCameraX = 4 * Mathf.Abs(Mathf.Lerp(Camera.main.transform.position.x, cameraTargetPosition.x, 1));
            vitesseCameraY = 4 * Mathf.Abs(Mathf.Lerp(Camera.main.transform.position.y, cameraTargetPosition.y, 1));

            phase = 192;
        }

        // Phase Camera move
        if(phase == 192) {

            // On attaque les mechant !
            gardien1.CharAnimator.SetBool("hit", true);
            gardien2.CharAnimator.SetBool("hit", true);

            // Exact float equality is required here, so the move only ends if
            // CameraMoves.GoToPoint lands exactly on the target.
            if(showProgTxt.CoroutineEnded && Camera.main.orthographicSize <= 1f && Camera.main.transform.position.x == cameraTargetPosition.x && Camera.main.transform.position.y == cameraTargetPosition.y)
            {
                // Fin du déplacement de la caméra
                AudioSource mainMusic = GameObject.Find("SoundManager/Musique").GetComponent<AudioSource>();
                mainMusic.clip = musique2;
                mainMusic.Play();

                // On arrete la réorganisation
                perso1.CharAnimator.SetBool("furyPrepare", false);
                if(globalDataManager.currentSaveData.Nb_players == 2)
                {
                    perso2.CharAnimator.SetBool("furyPrepare", false);
                }

                // On passe en phase 20 (sauts vikings)
                phase = 20;
            }
            else
            {
                if(Camera.main.orthographicSize > 1f) {
                    // Zooms in by 2 orthographic units per second until the size reaches 1.
                    Camera.main.orthographicSize -= Time.deltaTime * 2;
                }

                Vector2 coords = CameraMoves.GoToPoint(Camera.main.transform, cameraTargetPosition, vitesseCameraX, vitesseCameraY);
                Camera.main.transform.position = new Vector3(coords.x, coords.y, Camera.main.transform.position.z);
            }
        }

        //
        //  PHASE 2
        //
       
        // =============================================== PHASE 20

        if(phase == 20) { // attente que les deux parviennent aux sauts, et déclenchement de la deuxième cascade de sauts
            
            // On attaque les mechant !
            gardien1.CharAnimator.SetBool("hit", true);
            gardien2.CharAnimator.SetBool("hit", true);

            p1ok = (perso1.IsIdle || perso1.IsWalking);
            // In solo player 2 counts as ready straight away, so only perso1 is checked.
            p2ok = globalDataManager.currentSaveData.Nb_players == 1;
            if(p2ok == false) {
                p2ok = (perso2.IsIdle || perso2.IsWalking);
                if(p2ok == true) {
                    perso2.CharAnimator.SetBool("prisonniere", false);
                }
            }

            if(p1ok && p2ok) {
                // Les gardiens arretent d'attaquer
                gardien1.CharAnimator.SetBool("hit", false);
                gardien2.CharAnimator.SetBool("hit", false);
                // On démarre les sauts sur les deux joueurs
                if(globalDataManager.currentSaveData.Nb_players == 2) {
                    perso2.JumpPhase = 1;
                }
                perso1.CharAnimator.SetBool("prisonniere", false);
                perso1.JumpPhase = 1;

                p1ok = false;
                // Both flags are reset so phase 21 can wait for each hero to reach jump phase 2.
                p2ok = globalDataManager.currentSaveData.Nb_players == 1;
                
                
                phase = 21;
            }
        }
        
       // =============================================== PHASE 21

        if(phase == 21) {// on attend que les deux parviennent a la position haute

            // On attaque les mechant !
            gardien1.CharAnimator.SetBool("hit", true);
            gardien2.CharAnimator.SetBool("hit", true);

            //l'ensemble des gardiens se rapprochent
            gardien1.Wrapper.transform.localPosition = new Vector3(-1.3f, 0f, gardien1.Wrapper.transform.localPosition.z);
            gardien2.Wrapper.transform.localPosition = new Vector3(1.3f, 0f, gardien2.Wrapper.transform.localPosition.z);

            if(perso1.JumpPhase == 2) { // on enlève la caméra verouillée sur le perso 
                Camera.main.transform.position = new Vector3(0f, 0.57f, Camera.main.transform.position.z);
                Camera.main.orthographicSize = 1.57f;
                p1ok = true;
                // timer is reused here to hold the last jump height, so phase 22 can apply each
                // frame's change in height.
                timer = perso1.Hauteur;
                groupe1.GetComponentInChildren<CinematicCamera>().enabled = false;
                perso1.ForcedProfondeur = -5f;
                
            }
            if(p2ok == false && perso2.JumpPhase == 2) { // on enlève la caméra verouillée sur le perso 
                perso2.ForcedProfondeur = -5f;
                p2ok = true;
            }
            if(p1ok && p2ok) {
                phase = 22;
            }
        } else if(phase == 22) {

            if(perso1.Hauteur > 0.4f) {
                // marge d'erreur contre le lag (timer = auto recup the first highest hauteur)
                float value = timer - perso1.Hauteur;
                // The camera follows 70% of the fall. Example: height going from 1.0 to 0.9 gives
                // value 0.1, so the camera moves down 0.07.
                Camera.main.transform.Translate(new Vector2(0f, -value * 0.7f));
                timer = perso1.Hauteur;
            } else { // si le perso1 est retombé au sol (on suppose que le perso2 est aussi retombé au sol)

                // On rétablie les deux personnages au sol a leur place
                perso1.Wrapper.transform.localPosition = new Vector3(perso1.Wrapper.transform.localPosition.x, -0.55f, perso1.Wrapper.transform.localPosition.z);
                if(globalDataManager.currentSaveData.Nb_players == 2) {
                    perso2.Wrapper.transform.localPosition = new Vector3(perso2.Wrapper.transform.localPosition.x, -0.55f, perso2.Wrapper.transform.localPosition.z);
                }

                Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, 0.15f, Camera.main.transform.position.z);
                // The phase++ below moves to phase 23, which no block handles, so this Invoke is
                // scheduled only once.
                Invoke("loadLevel1_1", 0.5f);
                phase++;
            }
        }
    }

    void loadLevel1_1() {
        // Cancels the pending Invoke so the skip shortcut and the timed load cannot both run.
        CancelInvoke("loadLevel1_1");
        operationLoadlevel.allowSceneActivation = true;
    }
}
