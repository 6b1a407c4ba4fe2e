using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SceneParts;

// A fight scene for the enemy and boss tests: the globals, a one-player campaign save, the stage
// objects the camera finds, the main camera (CameraMoves + EnemiesToPlayersLinker) that brings in
// a minimal hero from its prefab, and enemies laid out as their prefabs.
public static class EnemyScene
{
    // Globals, save, "UI" (with the kill-streak message that scores kills), "goImg",
    // "GuardianSoundFXManager", then the camera, which instantiates
    // the hero at heroPosition. The hero faces right, idle and controllable, driven by pad 0.
    public static PlayableChar LayOutStage(Vector2 heroPosition, int punchDamages = 3) => LayOutStage<CameraMoves>(heroPosition, punchDamages);

    // The same with the stage script T on the camera; stage (before the camera wakes) sets its
    // inspector fields and lays out the stage's objects.
    public static PlayableChar LayOutStage<T>(Vector2 heroPosition, int punchDamages = 3, Action<T> stage = null) where T : CameraMoves
    {
        GlobalDataManager global = Globals();
        global.currentSaveData = new SaveData("Campagne1Player", 1);
        global.currentSaveData.SetModels(1);
        global.currentSaveData.SetLifesAndContinues(3, 3);
        global.currentSaveData.P1_HP = 100;

        GameObject ui = new GameObject("UI");
        GameObject killStreak = Child(Child(ui, "P1"), "awesomeMessage");
        killStreak.AddComponent<Text>();
        killStreak.AddComponent<Animator>();
        killStreak.AddComponent<AwesomeMessage2>();
        Child(ui, "P2");
        new GameObject("goImg").AddComponent<Image>();
        SoundFXManager swishes = new GameObject("GuardianSoundFXManager").AddComponent<SoundFXManager>();
        swishes.audioSwishes = new[] { new AudioClip { name = "swish" } };
        swishes.audioNormalHurts = swishes.audioSwishes;

        GameObject prefabs = New("prefabs", null, false);
        GameObject hero = Body("hero", 12, "playerHit", 1f, out GameObject heroAnimator);
        hero.transform.parent = prefabs.transform;
        BoxCollider2D fist = Part(hero, "punchTrigger"); // a longer reach than the enemies
        fist.offset = new Vector2(0.45f, 0.9f);
        fist.size = new Vector2(0.8f, 0.1f);
        hero.SetActive(true);
        PlayableChar heroChar = heroAnimator.AddComponent<PlayableChar>();
        heroChar.punchDamages = punchDamages;
        heroChar.impactHit = heroChar.impactFall = Prefab("impact");
        heroChar.impactHit.AddComponent<SpriteRenderer>();
        heroAnimator.AddComponent<CinematicChar>().enabled = false;
        Animator heroParameters = heroAnimator.GetComponent<Animator>();
        heroParameters.SetBool("PositionRight", true);
        heroParameters.SetBool("controllable", true);

        GameObject camera = MainCamera(false);
        camera.transform.position = new Vector3(0f, 0f, -10f);
        T moves = camera.AddComponent<T>();
        moves.sauvageonneObj = hero;
        moves.player1pos = heroPosition;
        moves.nextLevelName = "";
        moves.constitutionBonusForLevel = 10;
        camera.AddComponent<EnemiesToPlayersLinker>();
        stage?.Invoke(moves);
        EngineHost.ConnectPad(0, "Pad");
        camera.SetActive(true);

        PlayableChar player = moves.player1;
        new Transitions(player.CharAnimator, "idle")
            .State("idle", new Idle())
            .State("punch", new PunchStart(), new Punch())
            .State("hit", new Hit())
            .State("fall", new Fall())
            .State("fallFromAir", new FallFromAir())
            .State("standUp", new Stand())
            .State("walk", new Walk())
            .State("jump", new JumpStartup(), new Jump())
            .State("jump_recover", new JumpRecover())
            .On(null, "fall", a => a.GetBool("fall"))
            .On(null, "fallFromAir", a => a.GetBool("fallFromAir"))
            .On(null, "hit", a => a.GetBool("hit"))
            .On("idle", "punch", a => a.GetBool("punch"))
            .On("idle", "jump", a => a.GetInteger("jumpPhase") == 1)
            .On("idle", "walk", a => a.GetBool("walk"))
            .On("walk", "idle", a => !a.GetBool("walk"))
            .On("punch", "punch", a => a.GetBool("punch") && Transitions.Time(a) > 0.3f)
            .On("punch", "idle", a => Transitions.Time(a) > 0.3f)
            .On("jump_recover", "idle", a => Transitions.Time(a) > 0.2f)
            .On("hit", "idle", a => Transitions.Time(a) > 0.3f)
            .On("standUp", "idle", a => Transitions.Time(a) > 0.3f)
            .On(null, "standUp", a => a.GetBool("standUp"));
        return player;
    }

    // One punch of the hero once he can act (idle, past his punch recovery), as a pad press, then
    // the punch plays out. With a target, he first walks to it (D-pad) if it is out of reach, off
    // his lane or behind him, and stops in front of it.
    public static void Punch(PlayableChar hero, Character target = null)
    {
        WaitIdle(hero);
        if (target && (Mathf.Abs(target.WrapperPosition.x - hero.WrapperPosition.x) > 0.9f
            || Mathf.Abs(target.WrapperPosition.y - hero.WrapperPosition.y) > 0.04f
            || (target.WrapperPosition.x > hero.WrapperPosition.x) != hero.PositionRight))
        {
            string side = target.WrapperPosition.x > hero.WrapperPosition.x ? "DPadRight" : "DPadLeft";
            string lane = target.WrapperPosition.y > hero.WrapperPosition.y ? "DPadUp" : "DPadDown";
            EngineHost.SetPadControl(0, side, 1f);
            for (int i = 0; i < 60 && target; i++)
            {
                bool far = Mathf.Abs(target.WrapperPosition.x - hero.WrapperPosition.x) > 0.6f;
                bool offLane = Mathf.Abs(target.WrapperPosition.y - hero.WrapperPosition.y) > 0.02f;
                if (!far && !offLane) break;
                EngineHost.SetPadControl(0, side, far ? 1f : 0f);
                EngineHost.SetPadControl(0, lane, offLane ? 1f : 0f);
                EngineHost.Frame();
            }
            PressPad(side, 0);
            EngineHost.SetPadControl(0, lane, 0f);
            WaitIdle(hero);
        }
        PressPad("Action3", 24);
    }

    static void WaitIdle(PlayableChar hero) =>
        RunUntil(() => Transitions.In(hero.CharAnimator, "idle") && hero.IsControllable && !hero.IsHit && hero.CharAnimator.GetFloat("punchRecover") <= 0f, 5f);

    // The hero punches until the enemy is gone (or maxPunches). Returns how many punches it took.
    public static int PunchUntilGone(PlayableChar hero, Character enemy, int maxPunches = 60)
    {
        int n = 0;
        for (; n < maxPunches && enemy; n++) Punch(hero, enemy);
        RunUntil(() => !enemy, 3f);
        return n;
    }

    // The enemy comes to the hero and hurts him; the hero punches it until it dies, which gives
    // him its fury (and his hits score), and takes it out of the wave.
    // ownMove, when given, tells that the enemy's own move is what hurt him; a boss's life bar
    // follows its life. An enemy that keeps its distance (approaches false) is not asked to close in.
    public static void FightToTheEnd(PlayableChar hero, EnemyStateMachine enemy, Func<bool> ownMove = null, Image lifeBar = null, bool approaches = true)
    {
        float gap = Mathf.Abs(enemy.WrapperPosition.x - hero.WrapperPosition.x), nearest = approaches ? gap : 0f;
        bool moveHurt = ownMove == null;
        for (int i = 0; i < 1800 && !(hero.Life < 100 && moveHurt && nearest < gap - 0.5f); i++)
        {
            EngineHost.Frame();
            nearest = Mathf.Min(nearest, Mathf.Abs(enemy.WrapperPosition.x - hero.WrapperPosition.x));
            if (!moveHurt) moveHurt = hero.Life < 100 && ownMove();
        }
        Assert.True(nearest < gap - 0.5f);
        Assert.True(hero.Life < 100 && moveHurt);

        int full = enemy.Life;
        for (int i = 0; i < 60 && enemy && enemy.Life == full; i++) Punch(hero, enemy);
        Assert.True(enemy.Life < full);
        if (lifeBar != null)
            Assert.Equal(enemy.Life / (float)enemy.CharAnimator.GetInteger("bossMaxLife"), lifeBar.rectTransform.localScale.x, 3);
        PunchUntilGone(hero, enemy);
        Assert.False(enemy);
        if (lifeBar != null) Assert.False(lifeBar);
        Assert.Equal(enemy._furyGiven, hero.FuryPoints);
        Assert.Equal(1, hero.KillingSerie);
        Assert.True(hero.Score >= 250);
        Assert.Equal(0, Linker.RemainingEnemies());
        Assert.Empty(EngineHost.Exceptions);
    }

    // An enemy as its prefab: wrapper (body, feet collider, EnemyWrapper, tag "enemyWrapper",
    // layer 11) with the triggers Character and the state machine find ("detectionTrigger" with
    // the detection handler D), "audio" children, and the "animator" child (tag "enemy") with the
    // state machine T, the trigger handler H and its sounds. Its art faces left (facing -1) or right.
    // Under an inactive prefabs holder it is a prefab the code instantiates.
    public static T LayOutEnemy<T, H, D>(string name, Vector2 position, Action<T> inspector = null, float facing = -1f, Transform prefabs = null)
        where T : EnemyStateMachine where H : MonoBehaviour where D : MonoBehaviour
    {
        GameObject wrapper = Body(name, 11, "enemyHit", facing, out GameObject animatorGO);
        wrapper.tag = "enemyWrapper";
        Box(wrapper, "detectionTrigger", new Vector2(0f, 0.7f), new Vector2(1f, 1f)).gameObject.AddComponent<D>();
        GameObject audio = Child(wrapper, "audio");
        foreach (string sound in new[] { "fall", "hurt2", "dieScream", "groundHit" })
            Child(audio, sound).AddComponent<AudioSource>();
        wrapper.AddComponent<EnemyWrapper>();

        animatorGO.tag = "enemy";
        SoundFXManager sounds = animatorGO.AddComponent<SoundFXManager>();
        sounds.audioSwishes = new[] { new AudioClip { name = "swish" } };
        animatorGO.AddComponent<AbstractAudio>().soundFxManager = sounds;
        animatorGO.GetComponent<Animator>().SetBool("controllable", true);
        T machine = animatorGO.AddComponent<T>();
        animatorGO.AddComponent<H>();
        inspector?.Invoke(machine);
        wrapper.transform.position = position;
        wrapper.transform.parent = prefabs;
        wrapper.SetActive(true);
        return machine;
    }

    // The transitions every enemy's controller has: idle, punch combo, hit, falls, stand-up, death.
    public static Transitions Fighter(EnemyStateMachine enemy) =>
        new Transitions(enemy.CharAnimator, "idle")
            .On("die", "gone", a => Transitions.Time(a) > 0.5f)
            .On(null, "die", a => a.GetBool("die") && !Transitions.In(a, "gone"))
            .On("hit", "fall", a => a.GetInteger("life") <= 0)
            .On(null, "fall", a => a.GetBool("fall") && !a.GetBool("die"))
            .On(null, "fallFromAir", a => a.GetBool("fallFromAir") && !a.GetBool("die"))
            .On("fall", "standUp", a => a.GetBool("standUp"))
            .On("fallFromAir", "standUp", a => a.GetBool("standUp"))
            .On("standUp", "idle", a => Transitions.Time(a) > 0.3f)
            .On(null, "hit", a => a.GetBool("hit"))
            .On("hit", "idle", a => Transitions.Time(a) > 0.3f)
            .On("idle", "punch", a => a.GetBool("punch"))
            .On("punch", "punch", a => a.GetBool("punch") && Transitions.Time(a) > 0.3f)
            .On("punch", "idle", a => Transitions.Time(a) > 0.3f);

    // The regular enemies' controller: Fighter with the shared enemy behaviours.
    public static Transitions Regular(EnemyStateMachine enemy) =>
        Fighter(enemy)
            .State("idle", new EnemyIdle())
            .State("punch", new EnemyPunch())
            .State("hit", new EnemyHit())
            .State("fall", new Fall(), new EnemyFall())
            .State("fallFromAir", new FallFromAir(), new EnemyFall())
            .State("standUp", new Stand(), new EnemyStand())
            .State("die", new EnemyDie());

    // A body of this scene: thin, short attacks, a wide lane.
    static GameObject Body(string name, int layer, string hitTag, float facing, out GameObject animator) =>
        SceneParts.Body(name, layer, hitTag, facing, out animator, 0.1f, new Vector2(0.3f, 0.1f), 6f, 0.2f);
}
