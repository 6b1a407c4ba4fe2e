using System.Collections.Generic;
using UnityEngine;
using Lib;

/// <summary>
/// Cette classe sert de FSM pour les entities de notre jeu.
/// Son statemachine fonctionne de pair avec les arcs définies avec l'animator et son controller (my_animator_controller_player.controller).
/// Permet aussi d'implementer des fonctions génériques (comme marcher dans une direction précise ou attaquer) permettant d'implémenter une logique
/// afin de répondre aux besoins spécifiques du jeu.
/// </summary>
public class EnemyStateMachine : Character
{
    public int _constitution = 0;
    public int _weaponCarried = 0;
    public bool _canTakeWeapon = false;
    private bool _attackTurnPlayer = false;

    // niveau 1
    [HideInInspector] public bool p1TouchedMe = false;
    [HideInInspector] public bool p2TouchedMe = false;
    [HideInInspector] public bool p1KilledMe = false;
    [HideInInspector] public bool p2KilledMe = false;
    // niveau 4
    [HideInInspector] public Collider2D shiftCollider = null;
    // niveau 6
    [HideInInspector] public bool dontStopMusic = false;

    // Énumération pour décrire les états de l'ai
    public enum Etat { Wait, MoveForward, MoveBack, Attack, Shift, Dodge, PosInactif, Busy, TurnAroundPlayer, SpecialMove, Idle, NotControllable, Control, Jump };
    /*
     * wait -> n'effectue pas de mouvement pendant un timer
     * moveForward -> se rapproche du joueur (pas trop), se dirige vers l'avant
     * moveBack -> s'éloigne du joueur
     * attack -> attaque
     * shift -> tourne autour du joueur (random sur lequel)
     * dodge -> l'ai s'éloigne selon un pattern afin d'esquiver un coup éventuel + se rapproche ensuite
     * posInactif -> se tient à côté du joueur comme dans beat'em all (ne bouge que si le joueur bouge), si IsActif is true l'ai va ensuite attaquer
     * busy -> ne réalise aucune action
     * turnAroundPlayer -> passe devant le joueur si l'ia est derrière (pour pouvoir attaquer) ou passe derrière ..
     */
    [HideInInspector] public Etat currentState; // l'état (stage) actif pour l'ia

    /// <summary>
    /// Collider représentant la zone qui sert à détecter le joueur pour l'IA (collider généralement placé en avant de l'ia devant son animator)
    /// </summary>
    [HideInInspector] public BoxCollider2D DetectionCollider;

    public bool IsAttackingLeft
    {
        get
        {
            return CharAnimator.GetBool("attackLeft");
        }
        set
        {
            CharAnimator.SetBool("attackLeft", value);
        }
    }

    public bool PositionFrozen
    {
        get
        {
            return CharAnimator.GetBool("PositionFrozen");
        }
        set
        {
            CharAnimator.SetBool("PositionFrozen", value);
        }
    }

    private Etat previousState; // l'état précédent de l'ia
    public static bool unEnemyTraverse = false;
    private KeyValuePair<string, int> enemyNextAttack; // prochain enchaînement d'attaques

    [HideInInspector] public float damagesBuffer = 0;
    private float timerDamagesBuffer = 0;

    protected int phase; // la phase actuelle de l'ia
    private float goingDuration = -10; // la durée que l'ia doit prendre pour se déplacer vers le point d'arrivée
    [HideInInspector] public Vector2 targetPosition;
    protected int signe;
    protected bool timerEnded;
    private int oldEtat;
    private int dodgeType; // choix de l'esquive en cours
    private float dodgeDistance; // longueur de l'esquive en cours

    /// <summary>
    /// Permet de récupérer le combo des attaques de l'ia dans son prochain enchaînement
    /// </summary>

    public int ComboLength
    {
        get { return enemyNextAttack.Value; }
        set
        {
            enemyNextAttack = new KeyValuePair<string, int>(enemyNextAttack.Key, value);
        }
    }

    private PlayableChar _attachedPlayer;
    public PlayableChar AttachedPlayer
    {
        get
        {
            return _attachedPlayer;
        }
        set
        {
            _attachedPlayer = value;
        }
    }

    /// <summary>
    /// Permet de savoir si l'ia est liée à l'ia
    /// </summary>

    public bool IsDependant
    {
        get
        {
            return CharAnimator.GetBool("isDependant");
        }
        set
        {
            CharAnimator.SetBool("isDependant", value);
        }
    }

    /// <summary>
    /// Permet de savoir si l'ia est en attente (wait)
    /// </summary>

    public bool IsWaiting
    {
        get
        {
            return CharAnimator.GetBool("wait");
        }
        set
        {
            CharAnimator.SetBool("wait", value);
        }
    }

    public bool CanTakeWeapon
    {
        get { return _canTakeWeapon; }
        set { _canTakeWeapon = value; }
    }

    public float SpeedMultiplier
    {
        get { return CharAnimator.GetFloat("speedMultiplier"); }
        set { CharAnimator.SetFloat("speedMultiplier", value); }
    }

    public float LongueurSautMultiplier
    {
        get { return CharAnimator.GetFloat("longueurSautMultiplier"); }
        set { CharAnimator.SetFloat("longueurSautMultiplier", value); }
    }

    public int TypeEsquiveActif
    {
        get { return CharAnimator.GetInteger("typeEsquiveActif"); }
        set { CharAnimator.SetInteger("typeEsquiveActif", value); }
    }

    public int TypePosPassif
    {
        get { return CharAnimator.GetInteger("typePosePassif"); }
        set { CharAnimator.SetInteger("typePosePassif", value); }
    }

    public int FuryGiven
    {
        get { return CharAnimator.GetInteger("furyGiven"); }
        set { CharAnimator.SetInteger("furyGiven", value); }
    }

    public int Constitution
    {
        get { return CharAnimator.GetInteger("constitution"); }
        set { CharAnimator.SetInteger("constitution", value); }
    }

    public float MiseAuSolLourde
    {
        get { return CharAnimator.GetFloat("miseAuSolLourde"); }
        set { CharAnimator.SetFloat("miseAuSolLourde", value); }
    }

    public float FrequenceAttack
    {
        get { return CharAnimator.GetFloat("frequenceAttack"); }
        set { CharAnimator.SetFloat("frequenceAttack", value); }
    }

    public float VitessePos
    {
        get { return CharAnimator.GetFloat("vitessePos"); }
        set { CharAnimator.SetFloat("vitessePos", value); }
    }

    public float PreparationAttack
    {
        get { return CharAnimator.GetFloat("preparationAttack"); }
        set { CharAnimator.SetFloat("preparationAttack", value); }
    }

    public Vector2 Portee
    {
        get { return new Vector2(CharAnimator.GetFloat("porteeXAttack"), CharAnimator.GetFloat("porteeYAttack")); }
        set { CharAnimator.SetFloat("porteeXAttack", value.x); CharAnimator.SetFloat("porteeYAttack", value.y); }
    }

    public Vector2 SmallGroundPosition
    {
        get
        {
            return new Vector2(SmallBodyTrigger.offset.x + WrapperPosition.x, SmallBodyTrigger.offset.y + WrapperPosition.y);
        }
    }

    public Vector2 PlayerSmallGroundPosition
    {
        get
        {
            if (AttachedPlayer == null)
                return Vector2.zero;
            return new Vector2(AttachedPlayer.SmallBodyTrigger.offset.x + AttachedPlayer.WrapperPosition.x, AttachedPlayer.SmallBodyTrigger.offset.y + AttachedPlayer.WrapperPosition.y);
        }
    }

    public Rect ThisRect
    {
        get
        {
            return new Rect(new Vector2(WrapperPosition.x + WrapperCollider.offset.x, WrapperPosition.y + WrapperCollider.offset.y), new Vector2(WrapperCollider.size.x, WrapperCollider.size.y));
        }
    }

    public Rect PlayerRect
    {
        get
        {
            if (_attachedPlayer == null)
                return new Rect();
            return new Rect(_attachedPlayer.WrapperPosition.x + _attachedPlayer.WrapperCollider.offset.x, _attachedPlayer.WrapperPosition.y + _attachedPlayer.WrapperCollider.offset.y, _attachedPlayer.WrapperCollider.size.x, _attachedPlayer.WrapperCollider.size.y);
        }
    }

    public bool AttackTurnPlayer
    {
        get { return _attackTurnPlayer; }
        set { _attackTurnPlayer = value; }
    }

    public override void Awake()
    {
        base.Awake();
        p1TouchedMe = false;
        p2TouchedMe = false;
        p1KilledMe = false;
        p2KilledMe = false;

        _forcedDirection = 0;
        _attackTurnPlayer = false;
        IsDependant = _isDependant;
        FuryGiven = _furyGiven;
        timerEnded = false;
        targetPosition = Vector2.zero;

        resetDamagesBufferTimer(damagesBufferDuration);
        damagesBuffer = 0;

        linker = Camera.main.GetComponent<EnemiesToPlayersLinker>();
        if (linker != null)
            linker.AddEnemy(this);
        if (_weaponCarried != 0)
        {
            WeaponCarried = _weaponCarried;
            WeaponLife = _weaponLife;
            CharAnimator.Play("weaponIdle");
        }
    }

    public virtual void Start()
    {
        // Start expects a child named "detectionTrigger" under the wrapper.
        DetectionCollider = Wrapper.transform.Find("detectionTrigger").GetComponent<BoxCollider2D>();
        SetNextAttackRandomly();
        if (_attachedPlayer != null)
            playerLocalPositionX = _attachedPlayer.transform.localPosition.x;
        // Active enemies start by approaching; the others start in the passive positioning state.
        currentState = IsActif ? Etat.MoveForward : Etat.PosInactif;
        previousState = currentState;

        VitessePos = _vitessePos;
        PreparationAttack = _preparationAttack;
        TypeEsquiveActif = _typeEsquiveActif;
        Attack = _attack;
        Life = _life;
        VitesseSaut = _vitesseSaut;
        HauteurSaut = _hauteurSaut;
        LongueurSautMultiplier = _longueurSautMultiplier;
        Constitution = _constitution;

        ReinitPhase();
    }

    protected Vector2 velo;
    private EnemiesToPlayersLinker linker;
    protected float playerLocalPositionX;
    [HideInInspector] public int _forcedDirection = 0;
    public float _scaleModifier = 1f;
    public float _vitessePos = 0.3f;
    public float _preparationAttack = 0.5f;
    public float _waitingTime = 0.4f;
    public int _typeEsquiveActif = 2;
    public int _attack = 4;
    public int _life = 15;
    public int _weaponLife = 3;
    public bool _isDependant = true;
    public int _furyGiven = 15;
    public int[] tabOfChances1 = { 88, 2, 10, 0 };
    public int[] tabOfChances2 = { 80, 5, 15, 0 };
    public float _moveForwardDuration = 0.35f;
    public float _moveBackDistance = 0.5f;
    public float _moveBackDuration = 1f;
    public float _vitesseSaut = 1.5f;
    public float _hauteurSaut = 0.8f;
    public float _longueurSautMultiplier = 1f;
    public string[] combosType = { "punch" };
    public int[] combosSize = { 2, 3 };
    public bool canBeDamagedByFury = true;
    [HideInInspector] public Vector3 lvl10vector = new Vector3(0, 0.42f, 0);

    public float damagesBufferDuration = 3.5f;

    public virtual void UpdatePositionRight()
    {
        if (AttachedPlayer == null)
            return;
        
        float playerTransfoX = AttachedPlayer.Wrapper.transform.position.x;
        if (!PositionFrozen)
        {
            // The 0.01 band keeps the enemy from flipping back and forth when it lines up with the
            // player in X.
            if (playerTransfoX + playerLocalPositionX <= CharAnimator.transform.position.x - 0.01f && PositionRight == true)
                PositionRight = false;
            else if (playerTransfoX + playerLocalPositionX > CharAnimator.transform.position.x + 0.01f && PositionRight == false)
                PositionRight = true;
        }

        // The sign of the wrapper's X scale is what shows the facing, so it is flipped to match
        // PositionRight even when the position is frozen.
        if ((Wrapper.transform.localScale.x < 0) != PositionRight)
            Flip();
    }

    /// <summary>
    /// Calcul de délai, de position, activation des booléens, gestion des attaques en fonctions des stages
    /// </summary>

    public override void Update() // FSM
    {
        base.Update();
        if (IsPaused)
            return;

        if (IsControllable)
        {
            RigidBody.velocity = Vector2.zero;
            UpdatePositionRight();

            // Update targeted player
            if (AttachedPlayer != null)
            {
                // With two active players, if the target dies and the other player is still alive,
                // an enemy that is not dependent switches to that player. A dependent one is
                // removed from the linker and added again so the linker can re-assign it.
                if (AttachedPlayer.IsDead
                    && linker.nbJoueursActifs == 2)
                {
                    if (!linker.player1.IsDead || !linker.player2.IsDead)
                    {
                        if (linker.player1.IsDead)
                        {
                            if (!IsDependant)
                                AttachedPlayer = linker.player2;
                            else
                            {
                                linker.RemoveEnemy(this);
                                linker.AddEnemy(this);
                            }
                        }
                        else
                        {
                            if (!IsDependant)
                                AttachedPlayer = linker.player1;
                            else
                            {
                                linker.RemoveEnemy(this);
                                linker.AddEnemy(this);
                            }
                        }
                    }
                }
            }

            // Attack the right way
            if (!IsDependant && AttachedPlayer != null)
            {
                if (WrapperPosition.x <= AttachedPlayer.WrapperPosition.x)
                    IsAttackingLeft = true;
                else
                    IsAttackingLeft = false;
            }

            // Hack du jump animator
            if (JumpPhase == 0)
            {
                // Once the jump animation is back at ground height, the wrapper becomes solid
                // again and, with root motion on, the child's offset is reset to zero.
                if (CharAnimator.transform.localPosition.y <= 0)
                {
                    WrapperCollider.isTrigger = false;
                    if (CharAnimator.applyRootMotion)
                    {
                        Wrapper.layer = (int)LayerNumber.Character;
                        CharAnimator.transform.localPosition = Vector3.zero;
                    }
                }
            }
        }

        if (Constitution != 0)
        {
            // Only enemies with a non-zero Constitution use the buffer. After timerDamagesBuffer
            // runs out, it falls by 2 units per second.
            if (damagesBuffer > 0)
            {
                if (timerDamagesBuffer <= 0)
                {
                    damagesBuffer -= Time.deltaTime * 2;
                }
                else
                    timerDamagesBuffer -= Time.deltaTime;
            }
        }
        #region otherStates
        // LES ETATS AUTRES QUE ATTACK*, BUSY, WAIT
        if (IsHit || IsFalling) // si touché ou en train de tomber (si ennemi pas mort, il se relève à la fin)
        {
            // Being hit or falling forces Busy before the state-change check below, so the phase
            // is reset on that same frame.
            currentState = Etat.Busy;
        }
        // ReinitPhase also copies currentState into previousState, so this block runs only once
        // for each state change.
        if (currentState != previousState) // premier appel de l'état en question
        {
            // désactivation de la translation de la camera vers la droite pour tous les ennemis
            if (previousState == Etat.TurnAroundPlayer)
                AnEnemyTurningAround = false;
            ReinitPhase();
        }
        if (currentState != Etat.Busy && currentState != Etat.SpecialMove)
        {
            rapprochementRapide();
        }
        else
        {
            SpeedMultiplier = 1;
        }
        #endregion
        // No state logic runs during a punch, while standing up or while the character is not
        // controllable, but the animator still gets the current state number below.
        if (!IsPunching && IsControllable && !IsStandingUp) // Si il n'est pas occupé à attaquer et qu'il est libre de se contrôler
            switch (currentState)
            {
                case Etat.Busy:
                    UpdateBusy();
                    break;
                case Etat.Wait:
                    UpdateWait();
                    break;
                case Etat.MoveForward:
                    UpdateMoveForward();
                    break;
                case Etat.MoveBack:
                    UpdateMoveBack();
                    break;
                case Etat.Shift:
                    UpdateShift(shiftCollider, _forcedDirection);
                    break;
                case Etat.Dodge:
                    UpdateDodge();
                    break;
                case Etat.PosInactif:
                    UpdatePosInactif();
                    break;
                case Etat.Attack:
                    UpdateAttack();
                    break;
                case Etat.TurnAroundPlayer:
                    UpdateTurnAroundPlayer();
                    break;
            }
        // MAJ de l'état de l'animator
        CharAnimator.SetInteger("etat", (int)currentState);
    }

    public virtual void rapprochementRapide()
    {
        if (!IsOnTheScene() && currentState != Etat.SpecialMove) // Si l'ennemi n'est pas visible à l'écran (off camera) on le déplace plus vite
        {
            // Enemies off screen move three times faster; Shift, MoveForward and Attack are kept
            // so that walking around an obstacle or attacking is not cut short.
            SpeedMultiplier = 3;
            if (currentState != Etat.Shift && currentState != Etat.MoveForward && currentState != Etat.Attack)
                currentState = Etat.MoveForward;
        }
        else // Si l'ennemi est visible à l'écran, on ralenti suffisamment lorsqu'il est trop proche du joueur
        {
            if (AttachedPlayer != null)
            {
                float distanceToTarget = AttachedPlayer.WrapperPosition.x - WrapperPosition.x;
                // Beyond 2 units the state is changed every frame, which can override the running
                // state. If the enemy faces the wrong way relative to the player, it goes round
                // the player instead.
                if (Mathf.Abs(distanceToTarget) >= 2)
                {
                    if (distanceToTarget < 0 && IsAttackingLeft || distanceToTarget > 0 && !IsAttackingLeft)
                        currentState = Etat.TurnAroundPlayer;
                    else if (IsActif)
                        currentState = Etat.MoveForward;
                }
                SpeedMultiplier = 1;
            }
        }
    }

    public virtual void freezeCharOutOfScreen()
    {
        // Dont let character before the left line of the screen
        if (RigidBody.velocity.x < 0) // movement vers la gauche
        {
            if ((WrapperPosition.x + WrapperCollider.size.x * 1.5f) <= cameraMoves.CameraXMin)
                RigidBody.velocity = new Vector2(0, RigidBody.velocity.y);
        }
        // Dont let character after the right line of the screen
        else if (RigidBody.velocity.x > 0) // movement vers la droite
        {
            if ((WrapperPosition.x - WrapperCollider.size.x * 1.5f) >= cameraMoves.CameraXMax)
                RigidBody.velocity = new Vector2(0, RigidBody.velocity.y);
        }
    }

    public override void LateUpdate()
    {
        base.LateUpdate();
        if (IsPaused)
            return;
        // Mouvement par translation qui ne passe pas par la physique + application des forces externes du rigidbody
        RigidBody.velocity = Vector2.zero;
        if (VitesseX != 0 || VitesseY != 0)
        {
            // Manual speeds are scaled per axis with different factors, Y being slower than X.
            // Example: VitesseX 10 gives 0.2 and VitesseY 10 gives 0.14.
            float x = VitesseX * 0.02f;
            float y = VitesseY * 0.014f;

            RigidBody.velocity += new Vector2(x, y);
        }
        else // Si le mouvement n'était pas manuel on réapplique l'âncien mouvement de l'ia
            RigidBody.velocity += velo;

        freezeCharOutOfScreen();

        // Le personnage est poussé par les ennemis en face de lui mais pas influencé par la furie des joueurs
        if (PlayableChar.FuryLaunched == null)
            RigidBody.velocity += ExternalForce;

        // Si la velocity amène vers un mur devant le personnage on la met à 0 ainsi que la position
        if (((BlockedLeft && RigidBody.velocity.x < 0) || (BlockedRight && RigidBody.velocity.x > 0)))
        {
            RigidBody.velocity = new Vector2(0, RigidBody.velocity.y);
            // Going back to the previous X is what stops the character sliding into a wall it is
            // already touching.
            WrapperPosition = new Vector3(PreviousPosition.x, WrapperPosition.y, WrapperPosition.z);
        }

        if (IsWalking) // marche (dans l'air ou au sol)
        {
            // The animation speed follows the larger of the two velocity axes and is then scaled
            // by 4. The sign rule below then chooses which direction the walk cycle plays in.
            float walkAnimationSpeed = Mathf.Abs(RigidBody.velocity.x) > Mathf.Abs(RigidBody.velocity.y) ? RigidBody.velocity.x : RigidBody.velocity.y;
            walkAnimationSpeed *= 4; // speedMultiplicateur au début vaut 0.25 pour que le smoothing fonctionne (recule petit à petit jusqu'à une certaine vitesse pour pouvoir attaquer)
            if (PositionRight == RigidBody.velocity.x < 0) // vitesse qui va vers la droite de l'écran
            {
                // The value is kept between 0.8 and 1.6 in magnitude. Example: a velocity of 0.3
                // gives 1.2, which is kept; 0.1 gives 0.4, which is raised to the 0.8 floor.
                if (walkAnimationSpeed < -1.6f) // on met un min suffisamment rapide (pour pas voir qu'on avance lunaire)
                    walkAnimationSpeed = -1.6f;
                else if (walkAnimationSpeed > -0.8f) // pour pas trop dézoomer sur le mouvement à l'écran
                    walkAnimationSpeed = -0.8f;
                else
                    walkAnimationSpeed = -Mathf.Abs(walkAnimationSpeed); // positif dans l'anim c'est à l'envers
            }
            else // vitesse  qui va vers la gauche de l'écran
            {
                if (walkAnimationSpeed > 1.6f) // on met un max suffisamment rapide (pour pas voir qu'on avance lunaire)
                    walkAnimationSpeed = 1.6f;
                else if (walkAnimationSpeed < 0.8f) // pour pas trop dézoomer sur le mouvement à l'écran
                    walkAnimationSpeed = 0.8f;
                else
                    walkAnimationSpeed = Mathf.Abs(walkAnimationSpeed); // le signe positif est le bon pour l'animation qui marche vers la gauche
            }

            CharAnimator.SetFloat("walkAnimationSpeed", walkAnimationSpeed);
        }
        else // arrêt de l'anim
        {
            CharAnimator.SetFloat("walkAnimationSpeed", 1);
        }

        velo = Vector2.zero;
        CharAnimator.speed = 1;
        // Runs every LateUpdate, so any _scaleModifier other than 1 builds up frame after frame,
        // unless something else resets the scale.
        Wrapper.transform.localScale *= _scaleModifier;
    }

    public virtual void OnDestroy()
    {
        if (linker != null)
            linker.RemoveEnemy(this);
    }

    public bool IsOutOfScreen()
    {
        bool ennemyCanMove = false;
        try
        {
            // The enemy counts as gone from the screen only once it is more than 1.5 times its
            // width past either camera edge.
            if ((WrapperPosition.x + WrapperCollider.size.x * 1.5f) <= cameraMoves.CameraXMin) // l'ennemi sort de la camera coté gauche
                ennemyCanMove = true;
            else if ((WrapperPosition.x - WrapperCollider.size.x * 1.5f) >= cameraMoves.CameraXMax)
                ennemyCanMove = true;

            return ennemyCanMove;
        }
        catch (MissingReferenceException)
        {
            return false; // l'ennemi n'est plus dans le jeu et la caméra non plus
        }
    }

    #region updateStageState
    public virtual void UpdateBusy()
    {
        if (IsPickingUpWeapon)
            return;
        // on va vers l'attente ou l'inactivité
        if (IsIdle || IsWalking)
        {
            if (IsControllable)
            {
                if (IsActif)
                    currentState = Etat.MoveForward;
                else
                    currentState = Etat.PosInactif;
            }
        }
    }

    public virtual void UpdateMoveForward() //	se rapproche du joueur (pas trop), se dirige vers l'avant [+commun]
    {
        if (!IsWalking)
            IsWalking = true;

        targetPosition = DefineWhereToMove();

        if (GoToPointDuringX(targetPosition, _moveForwardDuration, VitessePos * SpeedMultiplier, VitessePos * SpeedMultiplier))
        {
            DefineWhatToDoNext();
        }
    }

    public virtual Vector2 DefineWhereToMove()
    {
        // position aléatoire le long de l'axe Y (correspond à une certaine profondeur)
        float portee = Portee.y / 2;
        // Picks a random depth offset within half of the vertical attack reach, on either side of
        // the player.
        float distanceY = Random.Range(-portee, portee);

        // donne la position générale où l'ennemi doit aller pour attaquer le joueur (au début de l'acte/animation d'attaque)
        Vector2 finalPosition = new Vector2();
        float nextPositionX = 0;
        float nextPositionY = 0;
        if (IsActif) // L'IA essaye de trouver la meilleure position au moment où elle passe à l'état Attack
        {
            if (AttachedPlayer != null)
            {
                if (IsAttackingLeft)
                {
                    if (ThisRect.center.x < PlayerRect.center.x) // si il est au dessus, il se place à gauche du joueur
                    {
                        nextPositionX = _attachedPlayer.transform.position.x + AttachedPlayer.SmallBodyTrigger.bounds.size.x - Portee.x;
                        nextPositionY = _attachedPlayer.transform.position.y + distanceY;
                    }
                    else // sinon il est à droite du joueur et attaque vers la gauche
                    {
                        nextPositionX = _attachedPlayer.transform.position.x - Portee.x;
                        int signe = WrapperPosition.y > _attachedPlayer.WrapperPosition.y ? 1 : -1;
                        nextPositionY = _attachedPlayer.transform.position.y + 0.5f * signe;
                    }
                }
                else
                {
                    if (ThisRect.center.x > PlayerRect.center.x)
                    {
                        nextPositionX = _attachedPlayer.transform.position.x + AttachedPlayer.SmallBodyTrigger.bounds.size.x + Portee.x;
                        nextPositionY = _attachedPlayer.transform.position.y + distanceY;
                    }
                    else
                    {
                        nextPositionX = _attachedPlayer.transform.position.x + AttachedPlayer.WrapperCollider.size.x + Portee.x;
                        int signe = WrapperPosition.y > _attachedPlayer.WrapperPosition.y ? 1 : -1;
                        nextPositionY = _attachedPlayer.transform.position.y + 0.5f * signe;
                    }
                }


                finalPosition = new Vector2(nextPositionX, nextPositionY);
            }
        }
        else // l'IA se rapproche du joueur sans forcément le prendre en compte
        {
            // A passive enemy aims at the player's X while keeping its own depth.
            if (AttachedPlayer != null)
                return new Vector2(AttachedPlayer.WrapperPosition.x, WrapperPosition.y);

        }

        // If the enemy is active but has no target player, this returns (0,0).
        return finalPosition;
    }

    private Vector2 findNewDestination(Vector2 destination, float maxDist = -1f) // maxDist : distance à laquelle on vérifie à partir de nous vers la destination
    {
        if (AttachedPlayer == null)
            return Vector2.zero;

        Bounds boundsDestination = new Bounds(destination, AttachedPlayer.WrapperCollider.bounds.size);
        return findNewDestination(boundsDestination, maxDist);
    }

    private Vector2 findNewDestination(Bounds boundsDestination, float maxDist = -1f) // maxDist : distance à laquelle on vérifie à partir de nous vers la destination
    {
        // -1 means "no maxDist given": the rays are then as long as the distance from our centre
        // to the destination centre.
        float distance = maxDist != -1 ? maxDist : Vector2.Distance(WrapperPosition2D, boundsDestination.center);

        Vector2 ourCorner = WrapperCollider.bounds.max;
        Vector2 ourCorner2 = WrapperCollider.bounds.min;
        Vector2 ourCorner3 = new Vector2(WrapperCollider.bounds.max.x, WrapperCollider.bounds.min.y);
        Vector2 ourCorner4 = new Vector2(WrapperCollider.bounds.min.x, WrapperCollider.bounds.max.y);

        Vector2 destinationCorner = boundsDestination.max;
        Vector2 destinationCorner2 = boundsDestination.min;
        Vector2 destinationCorner3 = new Vector2(boundsDestination.max.x, boundsDestination.min.y);
        Vector2 destinationCorner4 = new Vector2(boundsDestination.min.x, boundsDestination.max.y);

        var raycast = Physics2D.RaycastAll(ourCorner, (destinationCorner - ourCorner), distance, (int)RayMask.Default);            // Raycast corner to corner
        var raycast1 = Physics2D.RaycastAll(ourCorner2, (destinationCorner2 - ourCorner2), distance, (int)RayMask.Default);
        var raycast2 = Physics2D.RaycastAll(ourCorner3, (destinationCorner3 - ourCorner3), distance, (int)RayMask.Default);
        var raycast3 = Physics2D.RaycastAll(ourCorner4, (destinationCorner4 - ourCorner4), distance, (int)RayMask.Default);

        float rotateDegree = 0.0f;
        float step = 10f;
        Vector2 destinationCorner_rotated = new Vector2();
        Vector2 destinationCorner2_rotated = new Vector2();
        Vector2 destinationCorner3_rotated = new Vector2();
        Vector2 destinationCorner4_rotated = new Vector2();
        // Tries angles 0, -10, +10, -20, +20 and so on, until all four corner rays are clear of
        // obstacles or the angle goes past 180 in absolute value.
        while (Mathf.Abs(rotateDegree) <= 180 && (
            raycastAllHitObtacle(raycast)
            || raycastAllHitObtacle(raycast1)
            || raycastAllHitObtacle(raycast2)
            || raycastAllHitObtacle(raycast3)
        ))
        {
            // When raycast collides, we rotate the BoundsDestination by rotateDegree, and we try to raycast again from our corners to destination corners
            destinationCorner_rotated = Coordonates.RotatePoint(ourCorner, destinationCorner, rotateDegree);
            destinationCorner2_rotated = Coordonates.RotatePoint(ourCorner2, destinationCorner2, rotateDegree);
            destinationCorner3_rotated = Coordonates.RotatePoint(ourCorner3, destinationCorner3, rotateDegree);
            destinationCorner4_rotated = Coordonates.RotatePoint(ourCorner4, destinationCorner4, rotateDegree);

            raycast = Physics2D.RaycastAll(ourCorner, (destinationCorner_rotated - ourCorner), distance, (int)RayMask.Default);
            raycast1 = Physics2D.RaycastAll(ourCorner2, (destinationCorner2_rotated - ourCorner2), distance, (int)RayMask.Default);
            raycast2 = Physics2D.RaycastAll(ourCorner3, (destinationCorner3_rotated - ourCorner3), distance, (int)RayMask.Default);
            raycast3 = Physics2D.RaycastAll(ourCorner4, (destinationCorner4_rotated - ourCorner4), distance, (int)RayMask.Default);

            // The step is only added on the non-positive side; flipping the sign then switches
            // side. Example: 0 goes to 10, 10 goes to -10, -10 goes to 20.
            if (rotateDegree <= 0)
                rotateDegree -= step;
            rotateDegree *= -1;
        }

        // Because of the flip-and-grow pattern, rotateDegree is a multiple of 10 when the loop
        // exits, and this check only covers the case where it is exactly 180.
        if (rotateDegree == 180)
            return Vector2.zero;

        this.targetPosition = destinationCorner2_rotated;
        Ray2D newRay = new Ray2D(ourCorner2, destinationCorner2_rotated - ourCorner2);
        // The result is taken along the rotated ray of the lower-left corner at the full checked
        // distance, not at the rotated corner itself.
        this.targetPosition = newRay.GetPoint(distance);

        return this.targetPosition;
    }

    public void DefineWhatToDoNext() //  commun à Movefoward|MoveBack|Shift|Wait|Dodge
    {
        int pourcentageMoveForwards = 0;
        int pourcentageMoveBack = 0;
        int pourcentageWait = 0;
        int pourcentageDodge = 0;
        if (IsActif)
        {
            switch (TypeEsquiveActif)
            {
                case 1:
                    pourcentageMoveForwards = tabOfChances1[0];
                    pourcentageMoveBack = tabOfChances1[1];
                    pourcentageWait = tabOfChances1[2];
                    pourcentageDodge = tabOfChances1[3];
                    break;
                case 2:
                    // Dodge type 2 only uses the close-range table when the player is less than 1
                    // unit away in X and faces the enemy; if the player has its back turned, the
                    // enemy always moves forward.
                    if (AttachedPlayer != null && Mathf.Abs(AttachedPlayer.WrapperPosition.x - WrapperPosition.x) < 1)
                    {
                        if (AttachedPlayer.WrapperPosition.x < WrapperPosition.x && AttachedPlayer.PositionRight || AttachedPlayer.WrapperPosition.x > WrapperPosition.x && !AttachedPlayer.PositionRight)
                        {
                            pourcentageMoveBack = tabOfChances2[1];
                            pourcentageMoveForwards = tabOfChances2[0];
                            pourcentageWait = tabOfChances2[2];
                            pourcentageDodge = tabOfChances2[3];
                        }
                        else
                        {
                            pourcentageWait = 0;
                            pourcentageMoveBack = 0;
                            pourcentageMoveForwards = 100;
                            pourcentageDodge = 0;
                        }
                    }
                    else
                    {
                        pourcentageMoveForwards = tabOfChances1[0];
                        pourcentageMoveBack = tabOfChances1[1];
                        pourcentageWait = tabOfChances1[2];
                        pourcentageDodge = tabOfChances1[3];
                    }
                    break;
            }

            // Draws a value from 1 to 100. If the four chances add up to less than 100, a high
            // draw sets no new state and the current state stays.
            int chances = Random.Range(1, 101);
            if (chances <= pourcentageMoveForwards)
                currentState = Etat.MoveForward;
            else if (chances <= pourcentageMoveForwards + pourcentageMoveBack)
                currentState = Etat.MoveBack;
            else if (chances <= pourcentageMoveForwards + pourcentageMoveBack + pourcentageWait)
                currentState = Etat.Wait;
            else if (chances <= pourcentageMoveForwards + pourcentageMoveBack + pourcentageWait + pourcentageDodge)
                currentState = Etat.Dodge;
        }
        else
            currentState = Etat.PosInactif;
    }

    public virtual void UpdateWait() //	n'effectue pas de mouvement pendant un timer [+commun]
    {
        if (IsWalking)
            IsWalking = false;
        if (phase == 0)
        {
            phase++;
            timerEnded = false;
            Invoke("Patienter", _waitingTime);
        }
        else if (phase == 1 && timerEnded)
        {
            if (!IsActif)
            {
                currentState = Etat.PosInactif;
                return;
            }
            DefineWhatToDoNext();
            phase = 0;
        }
    }

    public virtual void UpdateMoveBack() //	s'éloigne du joueur [+commun]
    {
        if (!IsActif)
        {
            currentState = Etat.PosInactif;
            return;
        }
        if (!IsWalking)
            IsWalking = true;
        if (phase == 0)
        {
            phase++;
            float modSigne = PositionRight ? -1 : 1; // l'ia recule suivant le sens vers lequel elle regarde
            float modY = Random.Range(-0.3f, 0.3f);
            targetPosition = new Vector2(WrapperPosition.x + 0.5f * modSigne, WrapperPosition.y + modY);
        }

        if (GoToPointDuringX(targetPosition, 1, VitessePos * SpeedMultiplier, VitessePos * SpeedMultiplier))
        {
            if (Random.Range(0, 100) < 70)
                currentState = Etat.MoveForward;
            else
                currentState = Etat.Wait;
        }
    }

    public virtual void UpdateShift(Collider2D collider = null, int forcedDirection = 0) // on contourne le joueur
                                                                                 //les ternaires pour le signe servent à ce que l'ennemi tourne toujours dans le même sens
    {
        if (!IsWalking)
            IsWalking = true;
        if (phase == 0)
        {
            currentState = Etat.Shift;
            shiftCollider = collider;
            _forcedDirection = forcedDirection;
            if (_forcedDirection == 0)
            {
                Vector2 direction = new Vector2();
                targetPosition = Vector2.zero;
                Vector2 playerPosition = DefineWhereToMove();
                // The dodge axis depends on where the collider is: above or below gives a
                // horizontal side step, beside gives a vertical one. If the two boxes overlap, the
                // offset stays zero and the target becomes the current position.
                if (WrapperCollider.bounds.min.y > collider.bounds.max.y || WrapperCollider.bounds.max.y < collider.bounds.min.y) // ennemi/grille/whatever au dessus/dessous de l'ennemi
                {
                    if (playerPosition.x > WrapperPosition2D.x) // ennemi à gauche par rapport à l'ennemi
                        direction = Vector2.right;
                    else
                        direction = Vector2.left; // ennemi à gauche par rapport à l'ennemi
                    targetPosition = direction * Mathf.Max(collider.bounds.size.x + 0.1f, WrapperCollider.size.x + 0.1f);
                }
                else if (WrapperCollider.bounds.min.x > collider.bounds.max.x || WrapperCollider.bounds.max.x < collider.bounds.min.x) // ennemi/grille/whatever à côté de l'ennemi
                {
                    if (playerPosition.y > WrapperPosition2D.y) // ennemi au dessus par rapport à l'ennemi
                        direction = Vector2.up; // l'ennemi ne peut qu'aller dans deux directions
                    else
                        direction = Vector2.down;
                    targetPosition = direction * Mathf.Max(collider.bounds.size.y + 0.1f, WrapperCollider.size.y + 0.1f);
                }

                // If the chosen side is blocked, it tries the opposite side.
                if (hitObstacleMovingTo(targetPosition + WrapperPosition2D))
                    targetPosition *= -1;

                targetPosition += WrapperPosition2D;
            }
            else
            {
                // Forced directions: 1 up, 2 down, 3 left, 4 right, each 0.5 units. Other values
                // leave the old target in place.
                switch (_forcedDirection)
                {
                    case 1:
                        targetPosition = new Vector2(WrapperPosition.x, WrapperPosition.y + 0.5f);
                        break;
                    case 2:
                        targetPosition = new Vector2(WrapperPosition.x, WrapperPosition.y - 0.5f);
                        break;
                    case 3:
                        targetPosition = new Vector2(WrapperPosition.x - 0.5f, WrapperPosition.y);
                        break;
                    case 4:
                        targetPosition = new Vector2(WrapperPosition.x + 0.5f, WrapperPosition.y);
                        break;
                }
            }
            phase = 1;
        }

        if (GoToPointDuringX(targetPosition, 5, VitessePos * SpeedMultiplier, VitessePos * SpeedMultiplier)) // l'ennemi évite le joueur puis avance vers lui
        {
            if (IsActif)
                currentState = Etat.MoveForward;
            else
                currentState = Etat.PosInactif;
        }
    }

    protected bool hitObstacleMovingTo(Vector2 arrivee)
    {
        Vector2 our1Corner = new Vector2(WrapperCollider.bounds.min.x, WrapperCollider.bounds.max.y);
        Vector2 our2Corner = WrapperCollider.bounds.max;
        Vector2 our3Corner = WrapperCollider.bounds.min;
        Vector2 our4Corner = new Vector2(WrapperCollider.bounds.max.x, WrapperCollider.bounds.min.y);

        Vector2 direction = (arrivee - WrapperPosition2D);

        Vector2 next1Point = direction + our1Corner;
        Vector2 next2Point = direction + our2Corner;
        Vector2 next3Point = direction + our3Corner;
        Vector2 next4Point = direction + our4Corner;

        var raycast1 = Physics2D.LinecastAll(our1Corner, next1Point, (int)RayMask.Default);   // linecast devant les 4 coins
        var raycast2 = Physics2D.LinecastAll(our2Corner, next2Point, (int)RayMask.Default);   // du collider de l'ennemi sur
        var raycast3 = Physics2D.LinecastAll(our3Corner, next3Point, (int)RayMask.Default);   // la direction choisie lorsqu'il
        var raycast4 = Physics2D.LinecastAll(our4Corner, next4Point, (int)RayMask.Default);   // contourne le joueur
        if (raycastAllHitObtacle(raycast1) || raycastAllHitObtacle(raycast2) || raycastAllHitObtacle(raycast3) || raycastAllHitObtacle(raycast4))
            return true;

        Debug.DrawLine(our1Corner, next1Point, Color.cyan, Mathf.Infinity);
        Debug.DrawLine(our2Corner, next2Point, Color.cyan, Mathf.Infinity);
        Debug.DrawLine(our3Corner, next3Point, Color.cyan, Mathf.Infinity);
        Debug.DrawLine(our4Corner, next4Point, Color.cyan, Mathf.Infinity);

        return false;
    }

    private bool raycastAllHitObtacle(RaycastHit2D[] rayHitTab)
    {
        // Check out if any of raycast had collided anything or if the collision has been made against obstacles
        foreach (RaycastHit2D ray in rayHitTab)
        {
            if (ray.collider != null && ray.collider.tag == "obstacle")
                return true;
        }
        return false;
    }

    public virtual void UpdateAttack()
    {
        // Si l'ennemi sort du collider de détection prêt du joueur on reset l'attaque
        if (DetectionCollider != null && AttachedPlayer != null
           && !DetectionCollider.IsTouching(AttachedPlayer.HurtBoxTrigger))
        {
            StopAttacking();
            return;
        }

        // test si l'ennemi touche le joueur
        bool touchPlayer = AttachedPlayer != null && DetectionCollider.IsTouching(AttachedPlayer.HurtBoxTrigger);

        StopWalking(); // stop walking during attack (still sliding if coming from walk state)
        switch (phase)
        {
            case 0: // se place devant le joueur [COMMUN]
                float t = PreparationAttack;
                // Adds random spread to the wind-up: a factor from 0.75 to 1.25, since
                // Random.Range on ints leaves out its upper bound of 126.
                t *= Random.Range(75, 126) / 100f;
                Invoke("Patienter", t);
                phase = 1;
                break;
            case 1: // prépare l'attaque (poing levé) [COMMUN]
                if (timerEnded)
                {
                    timerEnded = false;
                    CharAnimator.SetBool(enemyNextAttack.Key, true);
                    phase = 2;
                }
                break;
            case 2: // attaque en elle-même (mouvement du poing pendant un certain nbr de coups) [COMMUN]
                // Phase 2 waits here while the animator plays the combo; it ends once ComboLength
                // falls to 0 or the player leaves the detection zone.
                if (ComboLength == 0 || !touchPlayer)
                {
                    ComboLength = 0;
                    t = PreparationAttack * 1.5f;
                    // The cast to int cuts the wait down to whole seconds. Example:
                    // PreparationAttack 0.5 gives 0.75, which becomes 0, so Patienter runs on the
                    // next frame.
                    Invoke("Patienter", (int)t);
                    phase = 3;
                    if (!IsActif)
                        linker.SetEnemyActif(this, AttachedPlayer);
                }
                break;

            case 3:
                if (timerEnded)
                {
                    timerEnded = false;
                    SetNextAttackRandomly();
                    phase = 0;
                    // FrequenceAttack is compared with a roll from 0 to 99, so a value of 100 or
                    // more always chains into another attack while the player is touched.
                    if (touchPlayer && Random.Range(0, 100) <= FrequenceAttack)
                        currentState = Etat.Attack;
                    else
                        currentState = Etat.MoveBack;
                }
                break;
        }
    }

    private void StopAttacking()
    {
        if (IsControllable && currentState != Etat.Busy)
        {
            currentState = Etat.Busy;
            IsPunching = false;
            IsKicking = false;
            SetNextAttackRandomly();
        }
    }

    public virtual void UpdateDodge() // on esquive
    {
        if (!IsActif)
        {
            currentState = Etat.PosInactif;
            return;
        }
        SpeedMultiplier = 1.5f;

        // A new length and type are drawn only while no dodge has started, so a dodge keeps them.
        if (phase == 0)
        {
            dodgeDistance = Random.Range(0.3f, 0.8f); // longueur de l'esquive
            dodgeType = Random.Range(0, 4);
        }
        float distance = dodgeDistance;
        // The int overload returns 0 to 3. Cases 0 and 2 do nothing and case 4 is never picked, so
        // on those frames the state stays Dodge and is rolled again next frame.
        switch (dodgeType) // choix de l'esquive
        {
            case 1:
                if (PerformDodgeBackForward(distance))
                    currentState = Etat.MoveForward;
                break;
            case 3:
                if (PerformDodgeUpDown(distance / 2))
                    currentState = Etat.MoveForward;
                break;
            case 4:
                if (PerformDodgeDownUp(distance / 2))
                    currentState = Etat.MoveForward;
                break;
        }
    }

    private bool PerformDodgeBackForward(float longueur) //  esquive en reculant puis en rechargeant
    {
        switch (phase)
        {
            case 0:
                signe = PositionRight ? -1 : 1; // l'ia recule suivant le sens vers lequel elle regarde
                targetPosition = new Vector2(WrapperPosition.x - (longueur * signe), WrapperPosition.y);
                if (raycastAllHitObtacle(Physics2D.LinecastAll(WrapperPosition2D, targetPosition, (int)RayMask.Default)))
                {
                    DefineWhatToDoNext();
                    return false;
                }
                else
                {
                    phase = 1;
                    StartWalking();
                }

                break;
            case 1:
                if (GoToPointDuringX(targetPosition, 2, VitessePos * SpeedMultiplier, VitessePos * SpeedMultiplier))
                {
                    targetPosition = new Vector2(WrapperPosition.x + (longueur * signe), WrapperPosition.y);
                    if (raycastAllHitObtacle(Physics2D.LinecastAll(WrapperPosition2D, targetPosition, (int)RayMask.Default)))
                    {
                        DefineWhatToDoNext();
                        return false;
                    }
                    else
                        phase = 2;
                }
                break;
            case 2:
                if (GoToPointDuringX(targetPosition, 2, VitessePos * SpeedMultiplier, VitessePos * SpeedMultiplier))
                    return true;
                break;
        }
        return false;
    }

    private bool PerformDodgeUpDown(float longueur) // esquive verticale
    {
        switch (phase)
        {
            case 0:
                targetPosition = new Vector2(WrapperPosition.x, WrapperPosition.y + longueur);
                if (raycastAllHitObtacle(Physics2D.LinecastAll(WrapperPosition2D, targetPosition, (int)RayMask.Default)))
                {
                    DefineWhatToDoNext();
                    return false;
                }
                else
                {
                    phase = 1;
                    StartWalking();
                }

                break;
            case 1:
                if (GoToPointDuringX(targetPosition, 1.5f, VitessePos * SpeedMultiplier, VitessePos * SpeedMultiplier))
                {
                    targetPosition = new Vector2(WrapperPosition.x, WrapperPosition.y - longueur);
                    if (raycastAllHitObtacle(Physics2D.LinecastAll(WrapperPosition2D, targetPosition, (int)RayMask.Default)))
                    {
                        DefineWhatToDoNext();
                        return false;
                    }
                    else
                        phase = 2;
                }
                break;
            case 2:
                if (GoToPointDuringX(targetPosition, 1.5f, VitessePos * SpeedMultiplier, VitessePos * SpeedMultiplier))
                {
                    return true;
                }

                break;
        }
        return false;
    }

    private bool PerformDodgeDownUp(float longueur) // esquive verticale
    {
        switch (phase)
        {
            case 0:
                targetPosition = new Vector2(WrapperPosition.x, WrapperPosition.y - longueur);
                if (raycastAllHitObtacle(Physics2D.LinecastAll(WrapperPosition2D, targetPosition, (int)RayMask.Default)))
                {
                    DefineWhatToDoNext();
                    return false;
                }
                else
                {
                    phase = 1;
                    StartWalking();
                }

                break;
            case 1:
                if (GoToPointDuringX(targetPosition, 1.5f, VitessePos * SpeedMultiplier, VitessePos * SpeedMultiplier))
                {
                    targetPosition = new Vector2(WrapperPosition.x, WrapperPosition.y + longueur);
                    if (raycastAllHitObtacle(Physics2D.LinecastAll(WrapperPosition2D, targetPosition, (int)RayMask.Default)))
                    {
                        DefineWhatToDoNext();
                        return false;
                    }
                    else
                        phase = 2;
                }
                break;
            case 2:
                if (GoToPointDuringX(targetPosition, 1.5f, VitessePos * SpeedMultiplier, VitessePos * SpeedMultiplier))
                {
                    return true;
                }

                break;
        }
        return false;
    }

    public virtual void UpdatePosInactif(int startPhase = 0) // TOUT POUR LE NIVEAU 8 : ON AVANCE ET SE POSITIONNEMENT DEPUIS LE JOUEUR
    {
        if (IsActif)
        {
            currentState = Etat.MoveForward;
            return;
        }
        if (!IsDependant)
        {
            currentState = Etat.MoveForward;
            return;
        }
        if (AttachedPlayer == null)
        {
            currentState = Etat.MoveForward;
            return;
        }
        switch (phase)
        {
            case 0: // se déplace près du joueur puis arrêt du mouvement pour un certain temps SOUS CONDITIONS
                if (startPhase != 0)
                {
                    phase = startPhase;
                    break;
                }

                float distance = WrapperPosition.x - AttachedPlayer.WrapperPosition.x;
                // Keeps a random stopping distance from 1 to 2 units from the player; a new one is
                // drawn each time phase 0 runs.
                float distanceLimite = Random.Range(1000, 2000) / 1000f;
                if (Mathf.Abs(distance) > distanceLimite)
                {
                    if (distance > 0)
                        targetPosition = new Vector2(AttachedPlayer.WrapperPosition.x + distanceLimite, WrapperPosition.y);
                    else if (distance < 0)
                        targetPosition = new Vector2(AttachedPlayer.WrapperPosition.x - distanceLimite, WrapperPosition.y);

                    StartWalking();
                    phase = 1;
                }
                else
                {
                    float timeForNextMove = Random.Range(3, 8) / 10f;
                    Invoke("Patienter", timeForNextMove);
                    StopWalking();
                    phase = 2;
                }
                break;

            case 1: // arrêt du mouvement pendant un certain temps
                if (GoToPoint(targetPosition, VitessePos * SpeedMultiplier, VitessePos * SpeedMultiplier))
                {
                    if (!IsOnTheScene())
                    {
                        currentState = Etat.TurnAroundPlayer;
                        break;
                    }

                    float randomTimer = Random.Range(3, 8) / 10f;
                    Invoke("Patienter", randomTimer);
                    StopWalking();
                    phase = 2;
                }
                break;

            case 2: // si le timer est écoulé on fout l'angoisse au cul du joueur
                if (timerEnded)
                {
                    timerEnded = false;
                    phase = 3;
                }
                break;

            case 3: // s'en va vers la direction de là où regarde le joueur
                int signePlayerPos = (WrapperPosition.x - AttachedPlayer.WrapperPosition.x) > 0 ? 1 : -1;
                Vector2 middleVector = Vector2.MoveTowards(WrapperPosition, AttachedPlayer.WrapperPosition, 0.2f);
                // Goes 3 units further along the side the enemy is already on, moving 0.2 units
                // toward the player in depth.
                targetPosition = new Vector2(WrapperPosition.x + (signePlayerPos * 3), middleVector.y);
                phase = 4;
                StartWalking();
                break;

            case 4: // avance vers le point établi avec la fonction si possible (hors camera + angoisse en se rapprochant plus vite)
                // A new duration is drawn every frame, but it is only used on the first frame of
                // the timed move.
                float durationArrivalX = Random.Range(500, 3000) / 1000f; // la durée que le character mettra à arriver à X
                if (GoToPointDuringX(targetPosition, durationArrivalX, VitessePos * 0.5f * SpeedMultiplier, VitessePos * 0.5f * SpeedMultiplier))
                {
                    if (!IsOnTheScene())
                    {
                        ReinitPhase();
                        currentState = Etat.TurnAroundPlayer;
                        break;
                    }
                    else
                    {
                        phase = 5;
                        StopWalking();
                    }
                }
                break;

            case 5: // attend un moment
                float durationBeforeRetourStatique = Random.Range(3, 8) / 10f;
                Invoke("Patienter", durationBeforeRetourStatique);
                phase = 6;
                break;

            case 6: // attend la fin du temps avant de revenir à la pause stationnaire
                if (timerEnded)
                {
                    timerEnded = false;
                    phase = 0;
                }
                break;
        }
    }

    public static bool AnEnemyTurningAround = false;

    public virtual void UpdateTurnAroundPlayer() //  passe devant le joueur si l'ia est derrière (pour pouvoir attaquer) ou passe derrière ..
    {
        AnEnemyTurningAround = true;
        if (AttachedPlayer == null)
            return;

        switch (phase)
        {
            case 0: // initier le mouvement
                StartWalking();
                // A 0.4-unit ray under the enemy picks the side: if it hits an obstacle, the enemy
                // goes 0.4 above the player's line, otherwise 0.4 below.
                RaycastHit2D[] raycastCloseToGround = Physics2D.LinecastAll(WrapperPosition2D, new Vector2(WrapperPosition2D.x, WrapperPosition2D.y - 0.4f), (int)RayMask.Default);
                if (raycastAllHitObtacle(raycastCloseToGround))
                    targetPosition = new Vector2(WrapperPosition.x, AttachedPlayer.WrapperPosition.y - 0.4f);
                else
                    targetPosition = new Vector2(WrapperPosition.x, AttachedPlayer.WrapperPosition.y + 0.4f);
                phase = 1;
                break;

            case 1: // se mettre sur ligne Y du joueur
                if (GoToPointDuringX(targetPosition, 1, 3 * SpeedMultiplier * VitessePos, 3 * VitessePos * SpeedMultiplier))
                {
                    float distance = WrapperPosition.x - AttachedPlayer.WrapperPosition.x;
                    int signe = distance > 0 ? -1 : 1;
                    targetPosition = new Vector2(AttachedPlayer.WrapperPosition.x + signe * 1, WrapperPosition.y);
                    phase = 2;
                }
                break;

            case 2: // se mettre nez à nez avec le joueur uniquement si le velocity ne s'éloigne pas du joueur (stop s'il s'éloigne)
                if (GoToPointDuringX(targetPosition, 5, 5 * SpeedMultiplier * VitessePos, 5 * SpeedMultiplier * VitessePos))
                {
                    targetPosition = new Vector2(WrapperPosition.x, AttachedPlayer.WrapperPosition.y);
                    phase = 3;
                }
                else
                {
                    bool attach = AttachedPlayer.WrapperPosition.x < WrapperPosition.x;
                    bool targ = targetPosition.x < WrapperPosition.x;
                    // If the target ends up on the other side of the enemy from the player, the
                    // enemy has moved past and gives up on getting round the player.
                    if ((attach && !targ) || (!attach && targ)) // on s'éloigne du joueur (changement de sens horizontal des forces)
                        DefineWhatToDoNext();
                }
                break;

            case 3: // se mettre devant le joueur dans l'axe Y
                if (GoToPointDuringX(targetPosition, 1, 3 * SpeedMultiplier * VitessePos, 3 * SpeedMultiplier * VitessePos))
                {
                    if (!IsActif)
                        currentState = Etat.PosInactif;
                    else
                        DefineWhatToDoNext();
                }
                break;
        }
    }

    public Vector2 MinVectorBetweenTwoRect(Rect rect1, Rect rect2)
    {
        Vector2 minVector = Vector2.zero;

        // Rects that overlap return zero. Otherwise the result is the per-axis gap, measured from
        // rect1 toward rect2.
        if (rect1.Overlaps(rect2))
            return minVector;

        // Horizontal computing
        if (rect1.xMin < rect2.xMin)
        {
            if (rect1.xMax < rect2.xMin)
                minVector += new Vector2(rect1.xMax - rect2.xMin, 0);
            else // Overlap
            {
                if (rect1.yMin < rect2.yMin)
                    return new Vector2(0, rect1.yMax - rect2.yMin);
                return new Vector2(0, rect1.yMin - rect2.yMax);
            }
        }
        else
        {
            if (rect2.xMax < rect1.xMin)
                minVector += new Vector2(rect1.xMin - rect2.xMax, 0);
            else // Overlap
            {
                if (rect1.yMin < rect2.yMin)
                    return new Vector2(0, rect1.yMax - rect2.yMin);
                return new Vector2(0, rect1.yMin - rect2.yMax);
            }
        }

        //Vertical computing
        if (rect1.yMin < rect2.yMin)
        {
            if (rect1.yMax < rect2.yMin)
                minVector += new Vector2(0, rect1.yMax - rect2.yMin);
            else // Overlap
            {
                if (rect1.xMin < rect2.xMin)
                    return new Vector2(rect1.xMax - rect2.xMin, 0);
                return new Vector2(rect1.xMin - rect2.xMax, 0);
            }
        }
        else
        {
            if (rect2.yMax < rect1.yMin)
                minVector += new Vector2(0, rect1.yMin - rect2.yMax);
            else // Overlap
            {
                if (rect1.xMin < rect2.xMin)
                    return new Vector2(rect1.xMax - rect2.xMin, 0);
                return new Vector2(rect1.xMin - rect2.xMax, 0);
            }
        }

        return minVector;
    }

    #region DeplacementFunctions
    /// <summary>
    /// Permet de se déplacer autour du joueur (une portion autour de lui)
    /// </summary>
    /// <param name="pointDepuisLeJoueur">Le point depuis lequel on doit aller (ex: milieu du joueur)</param>
    /// <returns>True si la position visée est atteinte false sinon</returns>
    public bool GoToPointAroundPlayer(Vector2 pointDepuisLeJoueur, float speedModifier = 1)
    {
        if (AttachedPlayer == null)
            return true;
        Vector2 playerCurrentPosition = new Vector2(pointDepuisLeJoueur.x + _attachedPlayer.SmallGroundTrigger.transform.position.x + _attachedPlayer.SmallGroundTrigger.offset.x, pointDepuisLeJoueur.y + _attachedPlayer.SmallGroundTrigger.transform.position.y + _attachedPlayer.SmallGroundTrigger.offset.y);
        return GoToPoint(playerCurrentPosition, speedModifier);
    }

    /// <summary>
    /// Permet de se déplacer vers un point d'arrivée avec une certaine vitesse
    /// </summary>
    /// <param name="arrivee">Point d'arrivée</param>
    /// <returns>True si le point d'arrivée est atteint, false sinon</returns>
    public bool GoToPoint(Vector2 arrivee, float speedX = 1, float speedY = 1)
    {
        Vector2 depart = new Vector2(WrapperPosition.x, WrapperPosition.y);

        // Exact float equality, so an axis is usually marked as reached by the overshoot check
        // below, not by this line.
        bool xOk = depart.x == arrivee.x;
        bool yOk = depart.y == arrivee.y;

        // Compute velocity for x mouvement
        float velocityX = 0;
        if (!xOk)
        {
            velocityX = speedX;
            velocityX *= arrivee.x < depart.x ? -1 : 1;
        }

        // Compute velocity for y mouvement
        float velocityY = 0;
        if (!yOk)
        {
            velocityY = speedY;
            velocityY *= arrivee.y < depart.y ? -1 : 1;
        }

        // velo is added to the rigidbody in LateUpdate and cleared there, so it must be set again
        // every frame to keep the character moving.
        velo = new Vector2(velocityX, velocityY);

        // Check if x or y are over the limit of arrivee.x or arrivee.y just after the application of the velocity, so we can finish the movement node without overlapping
        Vector2 nextPosition = depart + velo * Time.deltaTime;
        if (((depart.x < arrivee.x && nextPosition.x > arrivee.x) || (depart.x > arrivee.x && nextPosition.x < arrivee.x)))
        {
            // On the final step the speed is taken from the normalized direction, so the axis that
            // reaches its target is slowed in proportion to the whole path. Example: for a target
            // at (3,4) from the origin with speedX 1, velo.x becomes 0.6.
            Vector2 normalizedDirection = (arrivee - depart).normalized * speedX;
            velo.x = normalizedDirection.x;
            xOk = true;
        }

        if ((depart.y < arrivee.y && nextPosition.y > arrivee.y) || (depart.y > arrivee.y && nextPosition.y < arrivee.y))
        {
            Vector2 normalizedDirection = (arrivee - depart).normalized * speedY;
            velo.y = normalizedDirection.y;
            yOk = true;
        }

        return xOk && yOk;
    }

    /// <summary>
    /// Permet de se déplacer vers un point d'arrivée en une certaine durée pour des ennemi indépendants, le déplacement est assuré
    /// </summary>
    /// <param name="arrivee">Point d'arrivée</param>
    /// <param name="duration">Durée pour se rendre jusqu'au point d'arrivée</param>
    /// <returns>True si le personnage est rendu au point d'arrivée avant la fin de la durée false sinon</returns>
    public bool GoToPointDuringX(Vector2 arrivee, float duration, float speedX = 1, float speedY = 1)
    {
        // goingDuration is -10 only when no timed move is running, so the first call of a move
        // starts the countdown with the given duration. Later calls ignore the duration argument
        // until the countdown runs out.
        if (goingDuration == -10)
            goingDuration = duration;
        if (goingDuration > 0)
        {
            goingDuration -= Time.deltaTime;
            if (GoToPoint(arrivee, speedX, speedY))
            {
                goingDuration = -10;
                return true;
            }
            return false;
        }

        // When time runs out the move counts as finished even if the point was not reached, and
        // the sentinel is restored so the next call starts a new countdown.
        goingDuration = -10;
        return true;
    }

    #endregion
    #endregion

    #region helpers

    /// <summary>
    /// Définit le prochain combo de l'ennemi aléatoirement.
    /// </summary>
    protected virtual void SetNextAttackRandomly()
    {
        // No collider, can't define a combo
        if (DetectionCollider == null)
            return;

        if (combosType.Length == 0)
            return;

        int randomIndexOfCombo = Random.Range(0, combosType.Length);
        enemyNextAttack = new KeyValuePair<string, int>(combosType[randomIndexOfCombo], combosSize[randomIndexOfCombo]);

        // The attack collider must be a child named combo key + "Trigger". combosSize is read at
        // the same index, so it must be at least as long as combosType.
        BoxCollider2D currentAttackCollider = GameObject.Find(Wrapper.name + "/" + enemyNextAttack.Key + "Trigger").GetComponent<BoxCollider2D>();
        // The detection zone is widened to reach the attack box on either side. Example: offset.x
        // 0.3 and size.x 0.4 give a width of 1.0.
        DetectionCollider.size = new Vector2(Mathf.Abs(currentAttackCollider.offset.x) * 2 + (currentAttackCollider.size.x), DetectionCollider.size.y);

        Vector2 newRange;
        newRange = new Vector2();
        // The reach is the part of the detection width that sticks out past the body on each side.
        // Example: width 1.0 and body 0.4 give 0.3.
        newRange.x = (DetectionCollider.size.x - GetComponent<BoxCollider2D>().size.x) / 2;
        newRange.y = currentAttackCollider.size.y;
        Portee = newRange;
    }

    private void Patienter() // permet d'attendre au cas où ça serait nécessaire (entre un affrontement ou plus)
    {
        // Cancels any other pending Patienter calls, so only one timer counts at a time.
        timerEnded = true;
        CancelInvoke("Patienter");
    }

    public void resetDamagesBufferTimer(float duration = 3.5f)
    {
        timerDamagesBuffer = duration;
    }

    public void ReinitPhase()
    {
        phase = 0;
        // Resetting the countdown here is what lets a new state start its own GoToPointDuringX;
        // without it a leftover countdown from the previous state would end the new move early.
        goingDuration = -10;
        timerEnded = false;
        previousState = currentState;
        SpeedMultiplier = 1;
        // A new combo is only picked when the current one is used up, so a state change in the
        // middle of a combo keeps it.
        if (ComboLength <= 0)
            SetNextAttackRandomly();
    }

    public void DamageWithFury(PlayableChar player)
    {
        if (!canBeDamagedByFury)
            return;

        // Sound only
        AbstractAudio audio = GetComponentInChildren<AbstractAudio>();
        if (audio != null && audio.soundFxManager != null)
        {
            audio.soundFxManager.PlayAudioDie();
        }

        // (Un)Flip
        PositionRight = player.WrapperPosition.x > WrapperPosition.x;
        if ((Wrapper.transform.localScale.x < 0) != PositionRight)
            Flip();

        IsFalling = true;
        // The fury takes 10 life straight away and hands control to the falling animation; the
        // enemy gets control back only through code outside this method.
        Life -= 10;
        IsControllable = false;
    }
    #endregion
}
