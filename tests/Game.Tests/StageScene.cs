using UnityEngine;
using UnityEngine.UI;
using static SceneParts;

// A level scene as the stage scenes hold it: the
// globals, the save, the hero and enemy prefabs (kept under an inactive holder, as assets are
// outside the scene), the stage's UI and the Main Camera with the stage script. Animator
// controllers are assets: the hero's and the guard's state behaviours are attached to the states
// their code plays, with the controllers' default parameters, and tests call Play where the
// controller's transitions would.
public static class StageScene
{
    public const string NextLevel = "level1_3";

    public static GlobalDataManager Global { get; private set; }
    public static Transform Prefabs { get; private set; }
    public static GameObject Guard { get; private set; }
    public static GameObject Impact { get; private set; }

    // The stage: T on the Main Camera with its inspector values; the heroes spawn from the save.
    public static T LayOut<T>(SaveData save, Vector2 player1pos, float limitRight) where T : CameraMoves
    {
        Global = Globals();
        Global.currentSaveData = save;

        new GameObject("GuardianSoundFXManager").AddComponent<SoundFXManager>().audioSwishes = new[] { new AudioClip { name = "swish" } };
        Prefabs = New("prefabs", null, false).transform;
        Impact = Sprite("impact", Prefabs);
        Guard = Enemy<EnemyStateMachine>("guard", 4);
        EnemiesModel model = Global.GetComponent<EnemiesModel>();
        model.guardians1star = model.prisonniers1star = new[] { Guard, Guard, Guard, Guard, Guard, Guard, Guard, Guard, Guard, Guard };
        model.cuisiniers1star = new[] { Guard, Guard };

        GameObject ui = new GameObject("UI");
        Ui<Text>("KOText", New("P1", ui.transform).transform).AddComponent<KOText>().playerName = "player1";
        New("P2", ui.transform);
        Fade(Color.black, true);
        UIObject<Image>("goImg", null).enabled = false;
        foreach (string name in new[] { "TextPanel", "TextPanelShadow", "ChatAvatarLeft", "ChatAvatarRight" })
            UIObject<Image>(name, null).enabled = false;
        Text chat = UIObject<Text>("ChatText", null);
        chat.enabled = false;
        chat.gameObject.AddComponent<TextShake>();
        chat.gameObject.AddComponent<ShowProgressiveText>();
        new GameObject("AvatarsChatbox").AddComponent<AvatarSpritesChatbox>().sprites = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        new GameObject("Directional light").AddComponent<Light>();
        new GameObject("weaponsGround");
        GameObject models = new GameObject("weaponsModels");
        Weapon(models.transform, 1).gameObject.SetActive(false);

        GameObject cam = MainCamera(false);
        cam.transform.position = new Vector3(0f, -0.5f, -10f);
        cam.GetComponent<Camera>().orthographicSize = 1.57f;
        T stage = cam.AddComponent<T>();
        stage.nextLevelName = NextLevel;
        stage.LimitCameraLeft = 0f;
        stage.LimitCameraRight = limitRight;
        stage.sauvageonneObj = Hero("sauvageonne");
        stage.vikingObj = Hero("viking");
        stage.perso3Obj = Hero("perso3");
        stage.player1pos = player1pos;
        stage.player2pos = player1pos + new Vector2(-0.5f, -0.3f);
        stage.musique = new AudioClip { name = "stage" };
        cam.AddComponent<EnemiesToPlayersLinker>();
        cam.AddComponent<CameraEffects>();
        cam.SetActive(true);
        return stage;
    }

    public static SaveData Save(int model, int life, float fury, int score, int lives, int continues)
    {
        var save = new SaveData("Campagne1Player", 1) { P1_HP = life, P1_fury = fury, P1_score = score };
        save.SetLifesAndContinues(lives, continues);
        save.SetModels(model);
        return save;
    }

    public static PlayableChar Player(int n) => GameObject.Find("player" + n + "_wrapper/animator").GetComponent<PlayableChar>();

    // Plays a state (as the controller would) and runs the frame that enters it.
    public static void Play(Character character, string state)
    {
        character.CharAnimator.Play(state);
        EngineHost.Frame();
    }

    // A guard spawned by the stage's own InstantiateEnemy, placed at x, entering its idle state.
    public static EnemyStateMachine SpawnGuard(CameraMoves stage, float x, float y)
    {
        GameObject enemy = stage.InstantiateEnemy(Guard, y);
        enemy.transform.position = new Vector3(x, y, y);
        EnemyStateMachine guard = enemy.GetComponentInChildren<EnemyStateMachine>();
        Play(guard, "idle");
        return guard;
    }

    // A weapon as "weaponsModels" holds them: root tagged "weapon", child 0 the sprite and its
    // pickup box, child 1 the ground box, child 2 the box switched on at landing.
    public static WeaponOnTheGround Weapon(Transform parent, int type)
    {
        GameObject root = Box(New("naginata", parent), Vector2.zero, new Vector2(0.6f, 0.1f), true).gameObject;
        root.tag = "weapon";
        GameObject sprite = New("sprite", root.transform);
        sprite.AddComponent<SpriteRenderer>();
        Box(sprite, Vector2.zero, new Vector2(0.6f, 0.1f), true);
        Box(New("groundTrigger", root.transform), Vector2.zero, new Vector2(0.6f, 0.1f), true);
        Box(New("hitGround", root.transform), Vector2.zero, new Vector2(0.6f, 0.1f), true);
        WeaponOnTheGround weapon = root.AddComponent<WeaponOnTheGround>();
        weapon.WeaponType = type;
        weapon.WeaponLife = 3;
        return weapon;
    }

    // The hero prefab: wrapper (body, feet box, PlayableWrapper) and the children Character finds.
    static GameObject Hero(string name)
    {
        GameObject wrapper = New(name, Prefabs);
        wrapper.layer = 12;
        wrapper.AddComponent<Rigidbody2D>();
        Box(wrapper, Vector2.zero, new Vector2(0.3f, 0.1f), false);
        wrapper.AddComponent<PlayableWrapper>();
        GameObject anim = Body(wrapper, 1f, "Untagged");
        New("light", wrapper.transform).AddComponent<Light>().enabled = false;
        GameObject weapon = New("weapon", anim.transform);
        weapon.transform.localPosition = new Vector3(0.3f, 0.4f, 0f);
        weapon.AddComponent<Weapon>();
        weapon.AddComponent<SpriteRenderer>();
        Box(weapon, Vector2.zero, new Vector2(0.85f, 0.11f), true).enabled = false;

        Animator animator = anim.GetComponent<Animator>();
        animator.SetInteger("attack", 5);   // the controller's defaults: attack 5, facing right
        animator.SetBool("PositionRight", true);
        anim.GetComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        PlayableChar hero = anim.AddComponent<PlayableChar>();
        hero.eclairFX = Sprite("eclair", Prefabs);
        anim.AddComponent<CinematicChar>().enabled = false;
        SpriteColorChange blink = anim.AddComponent<SpriteColorChange>();
        blink.colors = new[] { Color.white, Color.red };
        blink.duration = 0.2f;
        blink.enabled = false;

        State(animator, "idle", new Idle(), new PlayableStand());
        State(animator, "weapon_idle", new Idle());
        State(animator, "walk", new Walk());
        State(animator, "run", new Run());
        State(animator, "punchStart", new PunchStart());
        State(animator, "punch", new Punch());
        State(animator, "punchRecover", new PunchRecover(), new PlayableAttackRecover { hitNum = 0 });
        State(animator, "kickStart", new KickStart());
        State(animator, "kickActive", new KickActive());
        State(animator, "kickRecover", new KickRecover(), new PlayableAttackRecover { hitNum = 1 });
        State(animator, "chargeOn", new PlayableChargeOn());
        State(animator, "chargedKick", new PlayableChargedKick());
        State(animator, "jumpStartup", new JumpStartup());
        State(animator, "jump", new Jump());
        State(animator, "jump_recover", new JumpRecover());
        State(animator, "hit", new Hit());
        State(animator, "fallFromAir", new FallFromAir());
        State(animator, "die", new PlayableDie());
        State(animator, "dead", new PlayableDead());
        State(animator, "respawn", new PlayableRespawn());
        State(animator, "fury", new Fury { furyEffects = new[] { Impact, Impact, Impact } });
        State(animator, "pickUpWeapon", new PickUpWeapon());
        State(animator, "pickUpPowerUp", new PickUpPowerUp());
        State(animator, "weaponActive", new WeaponActive());
        State(animator, "weaponThrow", new ThrowWeapon());
        return wrapper;
    }

    // An enemy prefab (T on "animator", with its trigger and detection handlers): it attacks with
    // its punch combo, and its life is given (the guard's is one punch and a kick).
    public static GameObject Enemy<T>(string name, int life) where T : EnemyStateMachine
    {
        GameObject wrapper = New(name, Prefabs);
        wrapper.tag = "enemyWrapper";
        wrapper.layer = 11;
        wrapper.AddComponent<Rigidbody2D>();
        Box(wrapper, Vector2.zero, new Vector2(0.3f, 0.1f), false);
        wrapper.AddComponent<EnemyWrapper>();
        GameObject anim = Body(wrapper, -1f, "enemyHit");
        anim.tag = "enemy";
        GameObject detection = New("detectionTrigger", wrapper.transform);
        Box(detection, new Vector2(0f, 0.4f), new Vector2(1f, 0.8f), true);
        detection.AddComponent<EnemyDetectionHandler>();
        T guard = anim.AddComponent<T>();
        guard._life = life;
        guard._furyGiven = 20;
        anim.AddComponent<EnemyTriggerHandler>().impactFall = Impact;
        anim.AddComponent<AbstractAudio>().soundFxManager = GameObject.Find("GuardianSoundFXManager").GetComponent<SoundFXManager>();

        // The controller's defaults, which InstantiateEnemy scales before Start copies the fields.
        Animator animator = anim.GetComponent<Animator>();
        animator.SetInteger("life", guard._life);
        animator.SetInteger("attack", guard._attack);
        animator.SetFloat("vitessePos", guard._vitessePos);
        animator.SetBool("controllable", true);
        State(animator, "idle", new EnemyIdle());
        State(animator, "hit", new EnemyHit());
        State(animator, "punch", new EnemyPunch());
        State(animator, "fall", new Fall(), new EnemyFall());
        State(animator, "stand", new EnemyStand());
        State(animator, "die", new EnemyDie());
        return wrapper;
    }

    // The "animator" child (Animator, sprite, body, hurt box) and the wrapper's trigger children;
    // the punch and kick boxes sit in front (front = +x for a hero, -x for an enemy unflipped),
    // off until an attack state turns them on.
    static GameObject Body(GameObject wrapper, float front, string attackTag)
    {
        GameObject anim = New("animator", wrapper.transform);
        anim.AddComponent<Animator>();
        anim.AddComponent<SpriteRenderer>();
        anim.AddComponent<Rigidbody2D>();
        Box(anim, new Vector2(0f, 0.4f), new Vector2(0.3f, 0.8f), true);
        New("shadow", wrapper.transform).AddComponent<SpriteRenderer>();
        foreach (string name in new[] { "smallGroundTrigger", "fullGroundTrigger", "smallBodyTrigger" })
            Box(New(name, wrapper.transform), Vector2.zero, new Vector2(0.3f, 0.1f), true);
        foreach (string name in new[] { "kickTrigger", "punchTrigger" })
        {
            GameObject attack = New(name, wrapper.transform);
            attack.tag = attackTag;
            Box(attack, new Vector2(0.35f * front, 0.45f), new Vector2(0.35f, 0.2f), true).enabled = false;
        }
        Box(New("groundTrigger", wrapper.transform), Vector2.zero, new Vector2(0.8f, 0.12f), true);
        return anim;
    }

    static GameObject Sprite(string name, Transform parent)
    {
        GameObject go = New(name, parent);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    static T UIObject<T>(string name, Transform parent) where T : Component => Ui<T>(name, parent).GetComponent<T>();
}
