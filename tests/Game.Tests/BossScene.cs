using System;
using UnityEngine;
using UnityEngine.UI;
using static SceneParts;

// A boss fight: the globals, a one-player campaign save, the stage objects the camera finds, the
// main camera (CameraMoves + EnemiesToPlayersLinker) that brings in a minimal hero from its
// prefab, and a boss laid out as its prefab, with its life bar.
public static class BossScene
{
    // The hero faces right, idle and controllable, driven by pad 0; his punch hits hard.
    public static PlayableChar LayOutStage(Vector2 heroPosition, int punchDamages = 30) =>
        LayOutStage<CameraMoves>(heroPosition, punchDamages);

    // The same with the stage's own camera script.
    public static PlayableChar LayOutStage<TCamera>(Vector2 heroPosition, int punchDamages, Action<TCamera> inspector = null)
        where TCamera : CameraMoves
    {
        GlobalDataManager global = Globals();
        global.currentSaveData = new SaveData("Campagne1Player", 1);
        global.currentSaveData.SetModels(1);
        global.currentSaveData.SetLifesAndContinues(3, 3);
        global.currentSaveData.P1_HP = 200;

        GameObject ui = new GameObject("UI");
        GameObject kills = Child(Child(ui, "P1"), "AwesomeMessage2"); // pays the kill streaks
        kills.AddComponent<Text>();
        kills.AddComponent<Animator>();
        kills.AddComponent<AwesomeMessage2>();
        Child(ui, "P2");
        new GameObject("goImg").AddComponent<Image>();
        SoundFXManager swishes = new GameObject("GuardianSoundFXManager").AddComponent<SoundFXManager>();
        swishes.audioSwishes = new[] { new AudioClip { name = "swish" } };

        GameObject hero = Body("hero", 12, "playerHit", 1f, out GameObject heroAnimator);
        hero.transform.parent = Prefab("heroes").transform;
        BoxCollider2D fist = Part(hero, "punchTrigger");
        fist.offset = new Vector2(0.65f, 0.9f); // a long reach, from his chest to 1.3 ahead
        fist.size = new Vector2(1.3f, 0.2f);
        hero.SetActive(true);
        PlayableChar heroChar = heroAnimator.AddComponent<PlayableChar>();
        heroChar.punchDamages = punchDamages;
        heroChar.impactHit = Prefab("impactHit");
        heroChar.impactHit.AddComponent<SpriteRenderer>();
        heroChar.impactFall = Prefab("impactFall");
        heroChar.impactFall.AddComponent<SpriteRenderer>();
        heroAnimator.AddComponent<CinematicChar>().enabled = false;
        Animator parameters = heroAnimator.GetComponent<Animator>();
        parameters.SetBool("PositionRight", true);
        parameters.SetBool("controllable", true);

        GameObject camera = MainCamera(false);
        camera.transform.position = new Vector3(0f, 0f, -10f);
        TCamera moves = camera.AddComponent<TCamera>();
        inspector?.Invoke(moves);
        moves.sauvageonneObj = hero;
        moves.player1pos = heroPosition;
        moves.nextLevelName = "";
        camera.AddComponent<EnemiesToPlayersLinker>();
        EngineHost.ConnectPad(0, "Pad");
        camera.SetActive(true);

        PlayableChar player = moves.player1;
        new Transitions(player.CharAnimator, "idle")
            .State("idle", new Idle())
            .State("walk", new Walk())
            .State("punch", new PunchStart(), new Punch())
            .State("hit", new Hit())
            .State("fall", new Fall())
            .State("fallFromAir", new FallFromAir())
            .State("standUp", new Stand())
            .On(null, "fall", a => a.GetBool("fall"))
            .On(null, "fallFromAir", a => a.GetBool("fallFromAir"))
            .On(null, "hit", a => a.GetBool("hit"))
            .On("idle", "punch", a => a.GetBool("punch"))
            .On("walk", "punch", a => a.GetBool("punch"))
            .On("idle", "walk", a => a.GetBool("walk"))
            .On("walk", "idle", a => !a.GetBool("walk"))
            .On("punch", "punch", a => a.GetBool("punch") && Transitions.Time(a) > 0.3f)
            .On("punch", "idle", a => Transitions.Time(a) > 0.3f)
            .On("hit", "idle", a => Transitions.Time(a) > 0.3f)
            .On("standUp", "idle", a => Transitions.Time(a) > 0.3f)
            .On(null, "standUp", a => a.GetBool("standUp"));
        return player;
    }

    // A thrown thing (tag "weaponThrown") that hurts the hero it reaches in his lane: its first
    // child is the lane trigger.
    public static GameObject Projectile(string name, int attack)
    {
        GameObject projectile = Prefab(name);
        projectile.tag = "weaponThrown";
        projectile.AddComponent<SpriteRenderer>();
        projectile.AddComponent<BoxCollider2D>().isTrigger = true;
        projectile.GetComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.4f);
        Box(projectile, "ground", Vector2.zero, new Vector2(0.4f, 0.3f));
        projectile.AddComponent<LaunchedProjectile>().attack = attack;
        return projectile;
    }

    // One punch of the hero once he can act (a pad press), then the punch plays out.
    public static void Punch(PlayableChar hero)
    {
        RunUntil(() => hero.IsControllable && Transitions.In(hero.CharAnimator, "idle") && !hero.IsHit && !hero.IsFalling && !hero.IsFallingFromAir
            && hero.CharAnimator.GetFloat("punchRecover") <= 0f, 4f);
        PressPad("Action3", 24);
    }

    // The hero walks (D-pad) up to the target until it is within reach, facing it.
    public static void Approach(PlayableChar hero, Character target, float reach = 0.9f)
    {
        RunUntil(() =>
        {
            float dx = target.WrapperPosition.x - hero.WrapperPosition.x;
            EngineHost.SetPadControl(0, "DPadRight", dx > reach ? 1f : 0f);
            EngineHost.SetPadControl(0, "DPadLeft", dx < -reach ? 1f : 0f);
            return Mathf.Abs(dx) <= reach;
        }, 4f);
        EngineHost.SetPadControl(0, "DPadRight", 0f);
        EngineHost.SetPadControl(0, "DPadLeft", 0f);
        EngineHost.Frame();
    }

    // A boss as its prefab: wrapper (body, feet collider, EnemyWrapper, tag "enemyWrapper", layer 11)
    // with "detectionTrigger" (the detection handler D), one "<move>Trigger" per extra move (off,
    // tagged "enemyHit"), "audio" children, and the "animator" child (tag "enemy") with the state
    // machine T, the trigger handler H and its sounds. prefab sets the inspector before Awake.
    public static T LayOutBoss<T, H, D>(string name, Vector2 position, Action<T> prefab = null, params string[] moveTriggers)
        where T : EnemyStateMachine where H : MonoBehaviour where D : MonoBehaviour
    {
        GameObject wrapper = Body(name, 11, "enemyHit", -1f, out GameObject animatorGO);
        wrapper.tag = "enemyWrapper";
        Box(wrapper, "detectionTrigger", new Vector2(0f, 0.6f), new Vector2(1f, 1.2f)).gameObject.AddComponent<D>();
        foreach (string move in moveTriggers)
            Box(wrapper, move + "Trigger", new Vector2(-0.45f, 0.6f), new Vector2(0.4f, 0.4f), false, "enemyHit");
        GameObject audio = Child(wrapper, "audio");
        foreach (string sound in new[] { "fall", "hurt", "hurt2", "punch", "dieScream", "groundHit" })
            Child(audio, sound).AddComponent<AudioSource>();
        wrapper.AddComponent<EnemyWrapper>();

        animatorGO.tag = "enemy";
        SoundFXManager sounds = animatorGO.AddComponent<SoundFXManager>();
        sounds.audioSwishes = new[] { new AudioClip { name = "swish" } };
        animatorGO.AddComponent<AbstractAudio>().soundFxManager = sounds;
        animatorGO.GetComponent<Animator>().SetBool("controllable", true);
        T boss = animatorGO.AddComponent<T>();
        animatorGO.AddComponent<H>();
        prefab?.Invoke(boss);
        wrapper.transform.position = position;
        wrapper.SetActive(true);
        return boss;
    }

    // The boss HUD as the stage holds it: "BossUI" with the bar image ("BossLifeBar") that the
    // stage script hands the boss.
    public static Image LifeBar(EnemyStateMachine boss, string name = "BossUI")
    {
        GameObject ui = new GameObject(name);
        Child(ui, "BossName").AddComponent<Text>();
        GameObject bar = Child(ui, "BossLifeBar");
        bar.AddComponent<RectTransform>();
        Image image = bar.AddComponent<Image>();
        bar.AddComponent<BossLifeBar>().boss = boss;
        return image;
    }

    // A body of this scene: its triggers stouter than EnemyScene's, a narrow lane.
    static GameObject Body(string name, int layer, string hitTag, float facing, out GameObject animator) =>
        SceneParts.Body(name, layer, hitTag, facing, out animator, 0.3f, new Vector2(0.4f, 0.2f), 1.6f, 0.4f);

    // What an attack clip's curves do: the named hit box of the wrapper is on while the state plays.
    public sealed class HitBox : StateMachineBehaviour
    {
        readonly string trigger;

        public HitBox(string trigger) => this.trigger = trigger;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) => Box(animator).enabled = true;

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) => Box(animator).enabled = false;

        BoxCollider2D Box(Animator animator) => GameObject.Find(animator.transform.parent.name + "/" + trigger).GetComponent<BoxCollider2D>();
    }

    // What a clip's position curve does: the "animator" child goes to the local position within
    // the given share of the state (0: at once, on entering it).
    public sealed class Move : StateMachineBehaviour
    {
        readonly Vector3 to;
        readonly float share;
        Vector3 from;

        public Move(Vector3 to, float share = 0f)
        {
            this.to = to;
            this.share = share;
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            from = animator.transform.localPosition;
            if (share == 0f) animator.transform.localPosition = to;
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (share > 0f) animator.transform.localPosition = from + (to - from) * Mathf.Min(1f, stateInfo.normalizedTime / share);
        }
    }
}
