using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
 * This abstract class represents all characters in the game
 * Attributes and getters are common to all characters (playable or enemies)
 * Player character and enemy character subclasses will implement specific methods (initialization for each character, IA...)
 */
public abstract class Character : MonoBehaviour
{
    // PRIVATES ATTRIBUTES

    // Useful when we must known if the character is a player (for ex if we must end a cinematic)
    private GameObject _wrapper;
    private Animator _charAnimator;

    // rigidbody is on the parent (wrapper) but we never move the wrapper
    // animation is in the child (animator) so we must have another rigidbody on the child (same situation for spriteRenderer)
    private Rigidbody2D _rigidBody;
    private Rigidbody2D _animatorRigidBody;
    private SpriteRenderer _shadowRenderer;
    private SpriteRenderer _charRenderer;

    // Character's colliders to detect groundtrigger and his size. Small or Full
    // Hurboxes are for players and are placed in other characters to punch them
    private BoxCollider2D _wrapperCollider;
    private BoxCollider2D _fullGroundCollider;
    private BoxCollider2D _smallGroundCollider;
    private BoxCollider2D _kickCollider;
    private BoxCollider2D _punchCollider;
    private BoxCollider2D _groundCollider;
    private BoxCollider2D _smallBodyCollider;
    private BoxCollider2D _hurtBoxCollider;
    private BoxCollider2D _weaponCollider;

    // Indicates if the release of the jump occurs during level 10 after the fall in the hole
    private bool _descentDuLvl10;

    // Indicates the Y value when wrapper's Yvalue must be different from animator's Y value (saut cassette during intro)
    private float _forcedProfondeur;

    // Indicates the jump force. can be changed by MovingAnimator script
    private float _forceSaut;

    // jump with control in the air is possible but we lost at each frame the external force
    private Vector2 _externalForce;

    // FALLING
    // indicates 3 phases of fallingintowater
    private int _fallingIntoWaterPhase;

    // indicates 2 phases of fallingintoacid
    private int _fallingIntoAcidPhase;

    // force pushing character back
    private float _fallForce;

    // Blocked (especially by enemies)
    private bool _blockedLeft;
    private bool _blockedRight;

    // player position in the previous frame to limit movement
    private Vector3 _previousPosition;

    // when jump in water or acid, the camera won't change
    private bool _jumpInWaterOrAcid;

    [HideInInspector]
    public CameraMoves cameraMoves;

    // ENABLE OR DISABLE ALL FUNCTIONALITIES
    private bool pause; // character is in pause
    private Coroutine pendingPause; // pause requested but not yet applied
    //player sprites
    public Sprite airFall;
    public Sprite groundFall;
    public Sprite jumpDesc;
    public Sprite verticalJumpKick;
    public Sprite hit;
    //player sprites
    [HideInInspector]
    public Sprite updatedSprite;
    //pause 
    float oldStateSpeed;
    Vector2 oldStateVelocity;
    bool oldStateControllable;

  
    

    /**************** BUILDER ********************/

    /**
    * Simple builder - won't be called
    */
    protected Character() { }


    //Invoke EndOfFall method
    public void InvokeEndOfFall(float time) {
        // The name string must match the method name exactly; a rename of EndOfFall silently stops
        // this call from firing.
        Invoke("EndOfFall", time);
    }

    /**
     * end of fall during fight after the last kick -- put the player in front
     */
    protected virtual void EndOfFall()
    {

        if (IsPlayer())
        {
            GetComponent<PlayableChar>().KO = 0;
        }
        FallForce = 0f;
        // Cancels any other pending EndOfFall invoke so a second scheduled call cannot rerun the
        // stand-up or die logic.
        CancelInvoke("EndOfFall");
        IsFallingFromAir = false;
        // Life at zero or below sends the character to the die state instead of standing up;
        // IsDying is set only once.
        if (Life > 0)
        {
            IsStandingUp = true;
        }
        else if (!IsDying)
        {
            IsDying = true;
        }
        // Puts the animated child back on the wrapper's baseline, since falls move the child's
        // local Y away from zero.
        CharAnimator.transform.localPosition = new Vector3(CharAnimator.transform.localPosition.x, 0.0f, CharAnimator.transform.localPosition.z);
        // Clearing the forced sprite lets the animator drive the sprite again from the next
        // LateUpdate.
        RemoveForceSprite();
        return;
    }

    /**************** INITIALIZE GAME OBJECT ********************/

    /*
     * Find the different GameObject according to names inside the prefab
     * Get some components to have the good reference
     */
    public virtual void Awake()
    {
        _externalForce = Vector2.zero;
        // Default jump force; other scripts may overwrite it through ForceSaut.
        _forceSaut = 7.5f;
        _forcedProfondeur = 0.0f;
        updatedSprite = null;
        _descentDuLvl10 = false;

        // the game object containing all components (animator, rigidbody, renderer) which is initialized in the scene
        _wrapper = transform.parent.gameObject;

        // Game objects inside the prefab. In C#, we ne cannot call public attributes in the prefab
        _charAnimator = GetComponent<Animator>();
        _charRenderer = GetComponent<SpriteRenderer>();

        // Fetching the character's components
        _rigidBody = _wrapper.GetComponent<Rigidbody2D>();
        _animatorRigidBody = GetComponent<Rigidbody2D>();
        // GameObject.Find by path depends on the wrapper name being unique in the scene; two
        // wrappers with the same name resolve to the first one found.
        _shadowRenderer = GameObject.Find(_wrapper.name + "/shadow").GetComponent<SpriteRenderer>();

        _wrapperCollider = _wrapper.GetComponent<BoxCollider2D>();

        _smallGroundCollider = GameObject.Find(this.Wrapper.name + "/smallGroundTrigger").GetComponent<BoxCollider2D>();
        _fullGroundCollider = GameObject.Find(this.Wrapper.name + "/fullGroundTrigger").GetComponent<BoxCollider2D>();

        _smallBodyCollider = GameObject.Find(this.Wrapper.name + "/smallBodyTrigger").GetComponent<BoxCollider2D>();
        _hurtBoxCollider = GetComponent<BoxCollider2D>();

        _kickCollider = GameObject.Find(this.Wrapper.name + "/kickTrigger").GetComponent<BoxCollider2D>();
        _punchCollider = GameObject.Find(this.Wrapper.name + "/punchTrigger").GetComponent<BoxCollider2D>();
        _groundCollider = GameObject.Find(this.Wrapper.name + "/groundTrigger").GetComponent<BoxCollider2D>();

        //FallingIntoWater
        _jumpInWaterOrAcid = false;
        _fallingIntoWaterPhase = 0;
        _fallingIntoAcidPhase = 0;
        _fallForce = 0.0f;

        // Blocked
        _blockedLeft = false;
        _blockedRight = false;

        // player position in the previous frame to limit movement
        _previousPosition = _wrapper.transform.position;

        //Weapon trigger
        Weapon weapon = GetComponentInChildren<Weapon>();
        if (weapon != null)
        {
            // WeaponTrigger stays null for characters without a Weapon child, so callers must
            // check it.
            _weaponCollider = weapon.GetComponent<BoxCollider2D>();
        }

        // Requires a main camera; cameraMoves is null when that camera has no CameraMoves, which
        // LateUpdate tolerates.
        cameraMoves = Camera.main.GetComponent<CameraMoves>();

        //The Beginning of each frame's position is saved (to fix wall colliders)
        StartCoroutine(UpdatePreviousPosition());

    }

    IEnumerator UpdatePreviousPosition()
    {
        while (true)
        {
            // The position is read before yielding and stored after, so during the next frame
            // PreviousPosition holds where the wrapper was at the start of the previous frame.
            var tmpPosition = WrapperPosition;
            yield return null;
            PreviousPosition = tmpPosition;
        }
    }


    public virtual void Update()
    {
        //if pause : actions doesn't occur, no updates
        if (pause)
        {
            return;
        }
    }

    /**
     * Apply the forced sprite to the character and its shadow, then update depth and scale
     */

    public virtual void LateUpdate()
    {
        // The forced sprite is applied even while paused, so a character can be frozen on a forced
        // pose.
        if (updatedSprite != null)
        {
            CharRenderer.sprite = updatedSprite;
            ShadowRenderer.sprite = updatedSprite;
        }

        //if pause : actions doesn't occur, no updates
        if (pause)
        {
            return;
        }

        // modify deph
        float wrapperDepth = 0.0f;

        // if ForcedProfondeur is set to true
        if (ForcedProfondeur != 0.0f)
        {
            wrapperDepth = ForcedProfondeur;
        }
        else
        {
            // set depth possible for Wrapper with wrapper's Y position
            wrapperDepth = this.Wrapper.transform.localPosition.y;
            if (cameraMoves != null && cameraMoves.cameraEnPente)
            {
                // On a sloped camera the depth is taken relative to the camera height, so depth
                // ordering follows the slope.
                wrapperDepth -= Camera.main.transform.position.y;
            }
        }

        // set depth possible for animator with Fps Z 
        if (IsPlayer()) wrapperDepth -= 0.05f;

        // Screen is 900px WIDTH (horizontal) | 540px HEIGHT (vertical)
        // To set path, do wrapperDepth / 7
        // 7 is obtained with 840/120 because floor is 900 pixels wide and 120 pixels high
        WrapperPosition = new Vector3(WrapperPosition.x, WrapperPosition.y, wrapperDepth);

        // Lower on screen means bigger: y = 0 gives 1.1, y = 1.4 gives 0.9, and y = 2.1 or more is
        // clamped to 0.8.
        float scale = 1.1f - SmallGroundTrigger.transform.position.y / 7.0f;
        if (cameraMoves != null && cameraMoves.cameraEnPente)
        {
            scale = 1.1f - (SmallGroundTrigger.transform.position.y - Camera.main.transform.position.y) / 7.0f;
        }
        if (scale < 0.8f)
            scale = 0.8f;
        // Keeps the sign of X so a flipped character stays flipped while its size changes.
        float xscale = this.Wrapper.transform.localScale.x < 0.0f ? -scale : scale;
        this.Wrapper.transform.localScale = new Vector3(xscale, scale, 1.0f);

    }


    /**************** CHARACTERS ATTRIBUTIONS ********************/

    /**
   * Getter and Setter to get the parent object
   */

    public GameObject Wrapper
    {
        get
        {
            // if parent is not there : destroy this Character component and return null
            if (_wrapper == null)
            {
                // Removes only this component, not the GameObject; every caller of Wrapper must
                // handle null.
                Destroy(this);
                return null;
            }
            return _wrapper;
        }
    }


    public Animator CharAnimator
    {
        get { return _charAnimator; }
        set { _charAnimator = value; }
    }

    // GETTER AND SETTER

    /**
     * Getter and Setter to get the rigid body (inside the parent object)
     */
    public Rigidbody2D RigidBody
    {
        get { return _rigidBody; }
        set { _rigidBody = value; }
    }

    public Rigidbody2D AnimatorRigidBody
    {
        get { return _animatorRigidBody; }
        set { _animatorRigidBody = value; }
    }

    public SpriteRenderer ShadowRenderer
    {
        get { return _shadowRenderer; }
    }

    public SpriteRenderer CharRenderer
    {
        get { return _charRenderer; }
        set { _charRenderer = value; }
    }

    public BoxCollider2D SmallGroundTrigger
    {
        get { return _smallGroundCollider; }
        set { _smallGroundCollider = value; }
    }

    public BoxCollider2D FullGroundTrigger
    {
        get { return _fullGroundCollider; }
        set { _fullGroundCollider = value; }
    }

    public BoxCollider2D SmallBodyTrigger
    {
        get { return _smallBodyCollider; }
        set { _smallBodyCollider = value; }
    }

    public BoxCollider2D HurtBoxTrigger
    {
        get { return _hurtBoxCollider; }
        set { _hurtBoxCollider = value; }
    }

    public BoxCollider2D KickTrigger
    {
        get { return _kickCollider; }
        set { _kickCollider = value; }
    }

    public BoxCollider2D PunchTrigger
    {
        get { return _punchCollider; }
        set { _punchCollider = value; }
    }

    public BoxCollider2D GroundTrigger
    {
        get { return _groundCollider; }
        set { _groundCollider = value; }
    }

    public BoxCollider2D WeaponTrigger
    {
        get { return _weaponCollider; }
        set { _weaponCollider = value; }
    }

    public bool DescentDuLvl10
    {
        get { return _descentDuLvl10; }
        set { _descentDuLvl10 = value; }
    }

    public bool JumpInWaterOrAcid
    {
        get { return _jumpInWaterOrAcid; }
        set { _jumpInWaterOrAcid = value; }
    }

    public int FallingIntoWaterPhase
    {
        get { return _fallingIntoWaterPhase; }
        set { _fallingIntoWaterPhase = value; }
    }

    public int FallingIntoAcidPhase
    {
        get { return _fallingIntoAcidPhase; }
        set { _fallingIntoAcidPhase = value; }
    }

    public float FallForce
    {
        get { return _fallForce; }
        set { _fallForce = value; }
    }

    public bool BlockedLeft
    {
        get { return _blockedLeft; }
        set { _blockedLeft = value; }
    }

    public bool BlockedRight
    {
        get { return _blockedRight; }
        set { _blockedRight = value; }
    }

    public Vector3 PreviousPosition
    {
        get { return _previousPosition; }
        set { _previousPosition = value; }
    }


    /**************** EVENT DECLARATION ********************/

    /**
     * Test if the character is a player or an enemy
     */
    public bool IsPlayer()
    {
        // Exact type comparison: a subclass of PlayableChar or CinematicChar counts as neither
        // player nor enemy.
        return GetType() == typeof(CinematicChar) || GetType() == typeof(PlayableChar);
    }

    public bool IsEnemy()
    {
        return GetType() == typeof(EnemyStateMachine) || GetType() == typeof(EnemyCinematic);
    }

    public bool IsControllable
    {
        // Each of these properties reads and writes an Animator parameter, so the parameter must
        // exist in the controller with that exact name and type.
        get { return CharAnimator.GetBool("controllable"); }
        set { CharAnimator.SetBool("controllable", value); }
    }

    public bool IsWalking
    {
        get { return CharAnimator.GetBool("walk"); }
        set { CharAnimator.SetBool("walk", value); }
    }

    public bool IsKicking
    {
        get { return CharAnimator.GetBool("kick"); }
        set { CharAnimator.SetBool("kick", value); }
    }

    public bool IsFalling
    {
        get { return CharAnimator.GetBool("fall"); }
        set { CharAnimator.SetBool("fall", value); }
    }

    public bool IsStandingUp
    {
        get { return CharAnimator.GetBool("standUp"); }
        set { CharAnimator.SetBool("standUp", value); }
    }

    public bool IsDying
    {
        get { return CharAnimator.GetBool("die"); }
        set { CharAnimator.SetBool("die", value); }
    }

    public bool IsHit
    {
        get { return CharAnimator.GetBool("hit"); }
        set { CharAnimator.SetBool("hit", value); }
    }

    public bool IsPunching
    {
        get { return CharAnimator.GetBool("punch"); }
        set { CharAnimator.SetBool("punch", value); }
    }

    public bool IsActif
    {
        get { return CharAnimator.GetBool("actif"); }
        set { CharAnimator.SetBool("actif", value); }
    }

    // Idle during level 6
    public bool IsIdle
    {
        get { return CharAnimator.GetBool("idle"); }
        set { CharAnimator.SetBool("idle", value); }
    }

    // Charing of the boss
    public bool IsAttackingKnockDown
    {
        get { return CharAnimator.GetBool("attackKnockDown"); }
        set { CharAnimator.SetBool("attackKnockDown", value); }
    }

    // Tossing the player 
    public bool IsAttackingToss
    {
        get { return CharAnimator.GetBool("attackToss"); }
        set { CharAnimator.SetBool("attackToss", value); }
    }

    public bool IsFallingFromAir
    {
        get { return CharAnimator.GetBool("fallFromAir"); }
        set { CharAnimator.SetBool("fallFromAir", value); }
    }

    // Values of WeaponCarried; 0 means no weapon.
    public enum Weapons { NONE = 0 }

    public int WeaponCarried
    {
        get { return CharAnimator.GetInteger("weaponCarried"); }
        set { CharAnimator.SetInteger("weaponCarried", value); }
    }

    public bool IsPickingUpWeapon
    {
        get { return CharAnimator.GetBool("weaponPickUp"); }
        set { CharAnimator.SetBool("weaponPickUp", value); }
    }


    // Jump and Fall phases

    // Values of JumpPhase; 1 is the rise.
    public enum JumpPhases { GROUND = 0, DESCENTE = 2, RECOVER = 3 }

    public int JumpPhase
    {
        get { return CharAnimator.GetInteger("jumpPhase"); }
        set { CharAnimator.SetInteger("jumpPhase", value); }
    }

    public int FallPhase
    {
        get { return CharAnimator.GetInteger("fallPhase"); }
        set { CharAnimator.SetInteger("fallPhase", value); }
    }

    /**
     * Getter and Setter to retrieve the life of the character
     */
    public int Life
    {
        // Life lives in the animator, so transitions can react to it directly, as EndOfFall does
        // with Life > 0.
        get { return CharAnimator.GetInteger("life"); }
        set { CharAnimator.SetInteger("life", value); }
    }

    /**
     * Getter and Setter to handle with attack animation
     */
    public int Attack
    {
        get { return CharAnimator.GetInteger("attack"); }
        set { CharAnimator.SetInteger("attack", value); }
    }

    /**
     * Getter and Setter to check the direction of the jump
     */
    public int JumpDirection
    {
        get { return CharAnimator.GetInteger("jumpDirection"); }
        set { CharAnimator.SetInteger("jumpDirection", value); }
    }

    /**
     * Getter and Setter to get the life of the weapon
     */
    public int WeaponLife
    {
        get { return CharAnimator.GetInteger("weaponLife"); }
        set { CharAnimator.SetInteger("weaponLife", value); }
    }

    /**
     * Getter and Setter to know the position of the character
     */
    public float Hauteur
    {
        get { return CharAnimator.GetFloat("hauteur"); }
        set { CharAnimator.SetFloat("hauteur", value); }
    }

    public float ProfondeurEtage
    {
        get { return CharAnimator.GetFloat("profondeurEtage"); }
        set { CharAnimator.SetFloat("profondeurEtage", value); }
    }

    public float VitesseSaut
    {
        get { return CharAnimator.GetFloat("vitesseSaut"); }
        set { CharAnimator.SetFloat("vitesseSaut", value); }
    }

    public float HauteurSaut
    {
        get { return CharAnimator.GetFloat("hauteurSaut"); }
        set { CharAnimator.SetFloat("hauteurSaut", value); }
    }

    public float VitesseX
    {
        get { return CharAnimator.GetFloat("vitesseX"); }
        set { CharAnimator.SetFloat("vitesseX", value); }
    }

    public float VitesseY
    {
        get { return CharAnimator.GetFloat("vitesseY"); }
        set { CharAnimator.SetFloat("vitesseY", value); }
    }

    /**
    * Getter and Setter for the profondeur usefull for the jump
    */
    public float ForcedProfondeur
    {
        get { return _forcedProfondeur; }
        set { _forcedProfondeur = value; }
    }

    public float ForceSaut
    {
        get { return _forceSaut; }
        set { _forceSaut = value; }
    }

    /**
    * Getter and Setter for wrapper position
    */
    public Vector3 WrapperPosition
    {
        get
        {
            // Falls back to the origin when the wrapper is gone, whereas the setter and
            // WrapperPosition2D would throw.
            if (Wrapper != null)
            {
                return Wrapper.transform.position;
            }
            else
            {
                return new Vector3(0, 0, 0);
            }
        }

        set
        {
            Wrapper.transform.position = value;
        }
    }

    public Vector2 WrapperPosition2D
    {
        get { return new Vector2(Wrapper.transform.position.x, Wrapper.transform.position.y); }
    }
    /**
    * Getter and Setter for external force on the character
    */
    public Vector2 ExternalForce
    {
        get { return _externalForce; }
        set { _externalForce = value; }
    }

    public Vector3 ShadowPosition
    {
        get { return ShadowRenderer.transform.position; }
        set { ShadowRenderer.transform.position = value; }
    }

    public BoxCollider2D WrapperCollider
    {
        get { return _wrapperCollider; }
        set { _wrapperCollider = value; }
    }

    public Vector3 CharPosision
    {
        
        get
        {
            Vector3 charPos = WrapperPosition;
            // The child's local offset is added without the wrapper's scale or flip, so this is
            // exact only at scale 1.
            charPos += CharAnimator.transform.localPosition;
            return charPos;
        }
    }


    public bool PositionRight
    {
        get { return CharAnimator.GetBool("PositionRight"); }
        set { CharAnimator.SetBool("PositionRight", value); }
    }

    /**
     * Flip the character (and all components inside the character)
     */
    public void Flip()
    {
        // Multiply local scale by -1 allow to flip precisely without changing pos of nested game objects
        this.Wrapper.transform.localScale = new Vector3(-this.Wrapper.transform.localScale.x, this.Wrapper.transform.localScale.y, this.Wrapper.transform.localScale.z);
    }

    /*******************   SPRITE UPDATE FOR BOSS    **************************/

    

    public void ForceHitSprite()
    {
        updatedSprite = hit;
    }

    public void ForceAirFallSprite()
    {
        updatedSprite = airFall;
    }

    public void ForceGroundFallSprite()
    {
        updatedSprite = groundFall;
    }

    public void ForceJumpDescSprite()
    {
        updatedSprite = jumpDesc;
    }

    public void ForceVerticalJumpKickSprite()
    {
        updatedSprite = verticalJumpKick;
    }

    public void RemoveForceSprite()
    {
        updatedSprite = null;
    }

    /**
     * This methods test if the enemy is in the viewport 
     * Set to false if they're not so because we haven't to kill them if they are not in the scene 
     */
    public bool IsOnTheScene()
    {
        // Only X is tested, so a character above or below the visible area still counts as on the
        // scene.
        Vector3 screenPos = UnityEngine.Camera.main.WorldToScreenPoint(WrapperPosition);
        //OutOfView
        if (screenPos.x < 0.0 || screenPos.x > UnityEngine.Camera.main.pixelWidth)
        {
            return false;
        }

        return true;
    }


    /**
     * Translate all character on x,y,z vector
     */
    public void WrapperTranslate(float x, float y, float z)
    {
        this.Wrapper.transform.Translate(x, y, z);
    }

    public void WrapperTranslate(float x, float y, float z, Transform transform)
    {
        this.Wrapper.transform.Translate(x, y, z, transform);

    }

    public void CharTranslate(float x, float y, float z)
    {
        this.CharAnimator.transform.Translate(x, y, z);
    }

    public void CharTranslate(float x, float y, float z, Transform transform)
    {
        this.CharAnimator.transform.Translate(x, y, z, transform);
    }

    /**
     * Methods to trigger the walking animation
     */
    public void StartWalking()
    {
        if (!IsWalking)
        {
            IsWalking = true;
        }

    }

    public void StopWalking()
    {
        if (IsWalking)
        {
            IsWalking = false;
        }
    }

    public void Pause()
    {
        // The flag changes only one frame later, so a pause already requested this frame is not
        // started a second time.
        if (!pause && pendingPause == null)
        {
            pendingPause = StartCoroutine(StartPause());
        }
    }



    IEnumerator StartPause()
    {
        // The wait of one frame lets this frame's animator and physics updates finish before
        // everything is frozen.
        yield return null;
        pendingPause = null;
        Debug.Log(transform.parent.name + " is paused");
        pause = true;
        //Animator
        oldStateSpeed = CharAnimator.speed;
        CharAnimator.speed = 0f;
        VitesseX = 0f;
        VitesseY = 0f;
        //RigidBody
        oldStateVelocity = RigidBody.velocity;
        RigidBody.velocity = Vector2.zero;
        oldStateControllable = IsControllable;
        IsControllable = false;
        // Turning off simulation stops gravity and collisions; zeroing the velocity alone would
        // not hold the wrapper still.
        RigidBody.simulated = false;

    }

    /// <summary>
    /// forceAnimSpeed of -1 means restore the saved speed; forceControllable can only grant
    /// control, never take it away.
    /// </summary>
    public void PauseEnd(bool forceControllable=false, float forceAnimSpeed = -1f)
    {
        if (pendingPause != null)
        {
            StopCoroutine(pendingPause);
            pendingPause = null;
        }
        else if (pause)
        {
            StartCoroutine(StopPause( forceControllable, forceAnimSpeed));
        }
    }

    IEnumerator StopPause(bool forceControllable, float forceAnimSpeed = -1f)
    {
        yield return null;
        Debug.Log(transform.parent.name + " end paused");
        pause = false;
        //Animator
        if (forceAnimSpeed != -1f)
        {
            CharAnimator.speed = forceAnimSpeed;
        }
        else
        {
            CharAnimator.speed = oldStateSpeed;
        }
        //RigidBody
        RigidBody.velocity = oldStateVelocity;
        IsControllable = oldStateControllable || forceControllable;
        RigidBody.simulated = true;

        // The cast is only valid for PlayableChar; a CinematicChar also passes IsPlayer and would
        // throw here.
        if (IsPlayer() && ((PlayableChar)this).ChargeOn){
            ((PlayableChar)this).ChargeOn = false;
        }

    }


    public bool IsPaused
    {
        get { return pause; }
    }

    /**
     * Start launch all fx when character fall into acid or water and stop to launch the same after that
     */
    public void LaunchImpactGround(GameObject impactGround)
    {
        StartCoroutine(InstantiateImpactGround(impactGround));
    }

    IEnumerator InstantiateImpactGround(GameObject impactGround)
    {
        // Waits one frame so the water or acid flags set in the same frame are seen before
        // deciding to spawn the effect.
        yield return null;
        Debug.Log("FallingIntoAcidPhase " + FallingIntoAcidPhase);
        Debug.Log("JumpInWaterOrAcid " + JumpInWaterOrAcid);
        // The ground impact is skipped while falling into acid or jumping into water or acid, so
        // it never stacks with those effects.
        if (FallingIntoAcidPhase == 0 && !JumpInWaterOrAcid) FallFromAir.InstantiateImpactGround(this, impactGround); 
    }

 }
