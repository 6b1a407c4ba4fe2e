/*
 * Runs whole boss fights in the engine: each layout method builds one boss with
 * BossScene.LayOutBoss, tunes it in the lambda, then wires its animator's states and transitions
 * with Transitions, and each test lays out the hero's stage before the boss. Common holds the hit,
 * fall, stand-up, death and walk rules that seven of the eight bosses share; Boss6 writes its own
 * copy of them. Fight is the script of the plain fights: wait for the boss to hurt the hero, punch
 * until its life drops, punch until it dies, then check the rewards and the emptied wave. The
 * other tests step frames with EngineHost.Frame or RunUntil to check one phase change of a boss.
 * Every test ends with EngineHost.Exceptions empty, so a script error in any frame fails it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SceneParts;

public class BossFightTests : EngineTest
{
    /// <summary>
    /// Shorthand for Transitions.Time on the boss's animator. Every time-based rule below compares
    /// it with a limit: T(a) &gt; 0.5f takes "die" to "gone", and T(a) &gt; 0.3f ends "standUp" and
    /// "hit".
    /// </summary>
    static float T(Animator a) => Transitions.Time(a);

    // What every boss controller shares: hit, falls, stand-up, death, and the walk.
    static Transitions Common(EnemyStateMachine boss, string entry, StateMachineBehaviour idle, StateMachineBehaviour dieSound = null) =>
        new Transitions(boss.CharAnimator, entry)
            .State("idle", idle)
            .State("hit", new EnemyHit())
            .State("fall", new Fall(), new EnemyFall(), dieSound ?? new BossFallToDieSound())
            .State("fallFromAir", new FallFromAir(), new EnemyFall(), dieSound ?? new BossFallToDieSound())
            .State("standUp", new Stand(), new EnemyStand())
            .State("die", new EnemyDie())
            .On("die", "gone", a => T(a) > 0.5f)
            .On(null, "die", a => a.GetBool("die") && !Transitions.In(a, "gone"))
            .On(null, "fall", a => a.GetBool("fall") && !a.GetBool("die"))
            .On(null, "fallFromAir", a => a.GetBool("fallFromAir") && !a.GetBool("die"))
            .On("fall", "standUp", a => a.GetBool("standUp"))
            .On("fallFromAir", "standUp", a => a.GetBool("standUp"))
            .On("standUp", "idle", a => T(a) > 0.3f)
            .On(null, "hit", a => a.GetBool("hit"))
            .On("hit", "fall", a => a.GetInteger("life") <= 0)
            .On("hit", "idle", a => T(a) > 0.3f)
            .On("idle", "walk", a => a.GetBool("walk"))
            .On("walk", "idle", a => !a.GetBool("walk"));

    /// <summary>
    /// Boss 1 has a single combo of one dash punch, and a crushing jump that lands through the
    /// wrapper's reshaped kickTrigger.
    /// </summary>
    static Boss1StateMachine Boss1(Vector2 position)
    {
        // b is the boss's state machine. The parent of its object is the wrapper that holds the
        // named trigger boxes, which is why Part is called on b.transform.parent.gameObject.
        Boss1StateMachine boss = BossScene.LayOutBoss<Boss1StateMachine, Boss1TriggerHandler, Boss1DetectionHandler>("boss1_wrapper", position, b =>
        {
            b._attack = 20;
            b._furyGiven = 100;
            b.combosType = new[] { "dashPunch" };
            b.combosSize = new[] { 1 };
            // The wrapper's kickTrigger becomes a wide, low box, 1.2 by 0.6 with its centre 0.3
            // up. This is the area the crushing-jump test expects the landing to hit.
            BoxCollider2D landing = Part(b.transform.parent.gameObject, "kickTrigger");
            landing.offset = new Vector2(0f, 0.3f);
            landing.size = new Vector2(1.2f, 0.6f);
        }, "dashPunch");
        // idle is named again here with Boss1Idle, after Common's EnemyIdle. The dash punch
        // carries the punchTrigger hit box and a Move of -2.5 on x with 0.8. The chain is: idle or
        // walk goes to dashPunch while its flag is on, then to dashPunchEnd after 0.5, then back
        // to idle after 0.3.
        Common(boss, "idle", new EnemyIdle())
            .State("idle", new Boss1Idle())
            .State("dashPunch", new Boss1DashPunch(), new BossScene.HitBox("punchTrigger"), new BossScene.Move(new Vector3(-2.5f, 0f, 0f), 0.8f))
            .State("dashPunchEnd", new Boss1DashPunchEnd(), new BossScene.Move(Vector3.zero))
            .State("crushingJump_desc", new Boss1CrushingJumpDESC())
            .On("idle", "dashPunch", a => a.GetBool("dashPunch"))
            .On("walk", "dashPunch", a => a.GetBool("dashPunch"))
            .On("dashPunch", "dashPunchEnd", a => T(a) > 0.5f)
            .On("dashPunchEnd", "idle", a => T(a) > 0.3f)
            .On("crushingJump_recover", "idle", a => T(a) > 2f);
        return boss;
    }

    /// <summary>
    /// Boss 2 fights in a lane between two walls and throws magic in phase 0. In phase 1 it strikes
    /// with a weapon it fetches. It can also teleport.
    /// </summary>
    static Boss2StateMachine Boss2(Vector2 position)
    {
        // The two walls are 40 wide and 0.5 thick, on objects at the origin, with offsets at y
        // -0.3 and -2.7. The tests put the hero at y -1.5 and the boss at y -1.2, so both stand
        // between them.
        foreach ((string name, float y) in new[] { ("wallUp", -0.3f), ("wallDown", -2.7f) })
        {
            BoxCollider2D wall = new GameObject(name).AddComponent<BoxCollider2D>();
            wall.offset = new Vector2(0f, y);
            wall.size = new Vector2(40f, 0.5f);
        }
        // The magic is made before the boss so the lambda can hand it to the launcher as its
        // projectile.
        GameObject magic = BossScene.Projectile("magic", 15);
        Boss2StateMachine boss = BossScene.LayOutBoss<Boss2StateMachine, EnemyTriggerHandler, EnemyDetectionHandler>("boss2_wrapper", position, b =>
        {
            b._attack = 20;
            b._furyGiven = 100;
            b.combosSize = new[] { 1 };
            // CinematicChar is present but disabled, so it does not run during the fight.
            b.gameObject.AddComponent<CinematicChar>().enabled = false;
            // The launcher sits on b.gameObject, the object that also holds the boss's Animator.
            // That is why the throw's Clip below can reach it with a.GetComponent on the animator.
            Projectile launcher = b.gameObject.AddComponent<Projectile>();
            launcher.projectile = magic;
            launcher.projectileLocalPosition = new Vector3(-0.5f, 0.8f, 0f);
            launcher.groundTriggerModifierY = -0.4f;
            // Boss2Wrapper goes on the wrapper, the parent of the state machine's object, and not
            // on the boss itself.
            b.transform.parent.gameObject.AddComponent<Boss2Wrapper>();
        });
        // What a punch order starts depends on bossPhase: 0 throws magic and 1 opens the weapon
        // punch. pickUpWeapon is taken from any state unless in changeStance. fadeOut starts on
        // teleportPhase 1 unless in fadeIn, so that rule never pulls the boss back out of fadeIn
        // while the phase is still 1.
        Common(boss, "idle", new EnemyIdle())
            .State("idle", new Boss2Idle())
            .State("throw", new Boss2Throw(), new Clip(a => a.GetComponent<Projectile>().LaunchProjectile = true, a => a.GetComponent<Projectile>().LaunchProjectile = false))
            .State("weaponPunchStart", new Boss2WeaponPunchStart())
            .State("weaponPunch", new Boss2WeaponPunch(), new BossScene.HitBox("punchTrigger"))
            .State("pickUpWeapon", new PickUpWeapon())
            .State("changeStance", new Boos2ChangeStance())
            .State("fadeOut", new Boss2FadeOut())
            .State("fadeIn", new Boss2FadeIn())
            .On("idle", "throw", a => a.GetBool("punch") && a.GetInteger("bossPhase") == 0)
            .On("walk", "throw", a => a.GetBool("punch") && a.GetInteger("bossPhase") == 0)
            .On("throw", "idle", a => T(a) > 0.6f)
            .On("idle", "weaponPunchStart", a => a.GetBool("punch") && a.GetInteger("bossPhase") == 1)
            .On("walk", "weaponPunchStart", a => a.GetBool("punch") && a.GetInteger("bossPhase") == 1)
            .On("weaponPunchStart", "weaponPunch", a => T(a) > 0.3f)
            .On("weaponPunch", "idle", a => T(a) > 0.4f)
            .On(null, "pickUpWeapon", a => a.GetBool("weaponPickUp") && !Transitions.In(a, "changeStance"))
            .On("pickUpWeapon", "changeStance", a => T(a) > 0.5f)
            .On("changeStance", "idle", a => T(a) > 0.5f)
            .On(null, "fadeOut", a => a.GetInteger("teleportPhase") == 1 && !Transitions.In(a, "fadeIn"))
            .On("fadeOut", "fadeIn", a => T(a) > 0.5f)
            .On("fadeIn", "idle", a => T(a) > 0.5f);
        return boss;
    }

    /// <summary>
    /// Builds either boss 3. The name chooses the flamen or vearfer wrapper, and cinematic adds a
    /// disabled EnemyCinematic, which the stage 4_4 test uses for both.
    /// </summary>
    static Boss3StateMachine Boss3(Vector2 position, string name = "boss3flamen_wrapper", bool cinematic = false)
    {
        Boss3StateMachine boss = BossScene.LayOutBoss<Boss3StateMachine, Boss3TriggerHandler, EnemyDetectionHandler>(name, position, b =>
        {
            if (cinematic) b.gameObject.AddComponent<EnemyCinematic>().enabled = false;
            b._attack = 20;
            b._furyGiven = 100;
            b.combosSize = new[] { 1 };
            // A bossMaxLife of 150 matches the life the vearfer test expects flamen to hold when
            // its fight starts. Vearfer's bossMaxLife is later expected at half of it, 75.
            b.GetComponent<Animator>().SetInteger("bossMaxLife", 150);
            // The flame is a child of the boss's object with its own Animator and Boss3Flame.
            GameObject flame = Child(b.gameObject, "flame");
            flame.AddComponent<Animator>();
            flame.AddComponent<Boss3Flame>();
        });
        // A single Boss3FallToDieSound is passed in, so fall and fallFromAir share that one
        // instance. When the argument is null, Common builds a separate BossFallToDieSound for
        // each of the two states. The flame thrust runs from lanceFlammeStartup to
        // lanceFlammeActive after 0.3, with the punchTrigger hit box, and returns to idle after
        // 0.5.
        Common(boss, "idle", new EnemyIdle(), new Boss3FallToDieSound())
            .State("idle", new Boss3Idle())
            .State("walk", new Boss3Walk())
            .State("lanceFlammeStartup", new Boss3LanceFlammeStartup())
            .State("lanceFlammeActive", new Boss3LanceFlammeActive(), new BossScene.HitBox("punchTrigger"))
            .State("glissade", new Boss3GlissadeTriggerAdjustement())
            .State("uppercut", new Boss3AntiAirActive())
            .On("idle", "lanceFlammeStartup", a => a.GetBool("punch"))
            .On("walk", "lanceFlammeStartup", a => a.GetBool("punch"))
            .On("lanceFlammeStartup", "lanceFlammeActive", a => T(a) > 0.3f)
            .On("lanceFlammeActive", "idle", a => T(a) > 0.5f)
            .On("idle", "glissade", a => a.GetBool("glissade"))
            .On("walk", "glissade", a => a.GetBool("glissade"))
            .On("Glissade_3recover", "idle", a => T(a) > 0.3f)
            .On("idle", "uppercut", a => a.GetBool("uppercut"))
            .On("walk", "uppercut", a => a.GetBool("uppercut"))
            .On("uppercut", "idle", a => T(a) > 0.5f);
        return boss;
    }

    /// <summary>
    /// The yeti punches up close and, at range, picks up and throws a rock.
    /// </summary>
    static Boss4StateMachine Yeti(Vector2 position)
    {
        // The 25 matches the loss the rock test expects in the hero's life, from 200 to 175.
        GameObject rock = BossScene.Projectile("rock", 25);
        Boss4StateMachine boss = BossScene.LayOutBoss<Boss4StateMachine, EnemyTriggerHandler, Boss4DetectionHandler>("boss4yeti_wrapper", position, b =>
        {
            b._attack = 20;
            b._furyGiven = 100;
            b.combosSize = new[] { 1 };
            b.GetComponent<Animator>().SetInteger("bossMaxLife", 260);
            // The wrapper's punchTrigger becomes the fist: 0.6 by 0.4, centred 0.6 toward negative
            // x and 0.9 up.
            BoxCollider2D fist = Part(b.transform.parent.gameObject, "punchTrigger");
            fist.offset = new Vector2(-0.6f, 0.9f);
            fist.size = new Vector2(0.6f, 0.4f);
            Projectile launcher = b.gameObject.AddComponent<Projectile>();
            launcher.projectile = rock;
            launcher.projectileLocalPosition = new Vector3(-0.5f, 1.2f, 0f);
            launcher.groundTriggerModifierY = -0.4f;
        });
        // hit is named again with YetiHit, after Common's EnemyHit. The throw goes from launchRock
        // to walkWithRock after 0.3, then to launchRockActive when yetiLaunchRockActive is set,
        // then back to idle after 0.5. The Clip on launchRockActive sets LaunchProjectile on the
        // launcher that b.gameObject holds.
        Common(boss, "idle", new EnemyIdle())
            .State("idle", new YetiIdle())
            .State("hit", new YetiHit())
            .State("punchStartup", new YetiPunchStartup())
            .State("punch", new YetiPunch())
            .State("walkWithRock", new YetiWalkWithRock())
            .State("launchRockActive", new YetiLaunchRockActive(), new Clip(a => a.GetComponent<Projectile>().LaunchProjectile = true, a => a.GetComponent<Projectile>().LaunchProjectile = false))
            .On("idle", "punchStartup", a => a.GetBool("punch"))
            .On("walk", "punchStartup", a => a.GetBool("punch"))
            .On("punchStartup", "punch", a => T(a) > 0.3f)
            .On("punch", "idle", a => T(a) > 0.3f)
            .On("idle", "launchRock", a => a.GetBool("launchRock"))
            .On("walk", "launchRock", a => a.GetBool("launchRock"))
            .On("launchRock", "walkWithRock", a => T(a) > 0.3f)
            .On("walkWithRock", "launchRockActive", a => a.GetBool("yetiLaunchRockActive"))
            .On("launchRockActive", "idle", a => T(a) > 0.5f);
        return boss;
    }

    /// <summary>
    /// firstSlashAfter becomes the animator's slashCD float: 0 for the plain fight and 3 for the
    /// parry test.
    /// </summary>
    static Boss5StateMachine Boss5(Vector2 position, float firstSlashAfter = 0f)
    {
        Boss5StateMachine boss = BossScene.LayOutBoss<Boss5StateMachine, Boss5TriggerHandler, Boss5DetectionHandler>("boss5_wrapper", position, b =>
        {
            b._attack = 20;
            b._furyGiven = 100;
            b.combosSize = new[] { 1 };
            b.GetComponent<Animator>().SetInteger("bossMaxLife", 175);
            b.GetComponent<Animator>().SetFloat("slashCD", firstSlashAfter);
            // The parry box is a child of the boss, 0.6 by 1, centred at (-0.3, 0.7), and carries
            // Boss5ParryTrigger. The parry test expects it enabled while the boss parries and
            // disabled once the counter is over.
            BoxCollider2D parry = Box(b.gameObject, "parryTrigger", new Vector2(-0.3f, 0.7f), new Vector2(0.6f, 1f), false);
            parry.gameObject.AddComponent<Boss5ParryTrigger>();
        });
        // Boss5Idle goes straight to Common as the idle behaviour. A parry leaves for
        // counterAttackStartup when counterAttack is set, or returns to idle after 1.5.
        // counterAttack holds only a hit box. spinStartup branches after 0.3 to the vertical or
        // horizontal spin by flag, and each spin ends in spinRecover after 0.6.
        Common(boss, "idle", new Boss5Idle())
            .State("walk", new Boss5Walk())
            .State("punch", new Boss5Punch(), new BossScene.HitBox("punchTrigger"))
            .State("parry", new Boss5Parry())
            .State("counterAttackStartup", new Boss5CounterAttackStartup())
            .State("counterAttack", new BossScene.HitBox("punchTrigger"))
            .State("counterAttackRecover", new Boss5CounterAttackRecover())
            .State("spinStartup", new Boss5SpinStartup())
            .State("verticalSpin", new Boss5VerticalSpin(), new BossScene.HitBox("kickTrigger"))
            .State("horizontalSpin", new Boss5HorizontalSpin(), new BossScene.HitBox("kickTrigger"))
            .State("spinRecover", new Boss5SpinRecover())
            .On("idle", "punch", a => a.GetBool("punch"))
            .On("walk", "punch", a => a.GetBool("punch"))
            .On("punch", "idle", a => T(a) > 0.4f)
            .On("idle", "parry", a => a.GetBool("parry"))
            .On("walk", "parry", a => a.GetBool("parry"))
            .On("parry", "counterAttackStartup", a => a.GetBool("counterAttack"))
            .On("parry", "idle", a => T(a) > 1.5f)
            .On("counterAttackStartup", "counterAttack", a => T(a) > 0.2f)
            .On("counterAttack", "counterAttackRecover", a => T(a) > 0.3f)
            .On("counterAttackRecover", "idle", a => T(a) > 0.3f)
            .On("idle", "spinStartup", a => a.GetBool("spinVertical") || a.GetBool("spinHorizontal"))
            .On("walk", "spinStartup", a => a.GetBool("spinVertical") || a.GetBool("spinHorizontal"))
            .On("spinStartup", "verticalSpin", a => T(a) > 0.3f && a.GetBool("spinVertical"))
            .On("spinStartup", "horizontalSpin", a => T(a) > 0.3f && a.GetBool("spinHorizontal"))
            .On("verticalSpin", "spinRecover", a => T(a) > 0.6f)
            .On("horizontalSpin", "spinRecover", a => T(a) > 0.6f)
            .On("spinRecover", "idle", a => T(a) > 0.3f);
        return boss;
    }

    // Boss 6's art faces right (its body is mirrored from the others), it carries weapon 1 in
    // hand ("weapon" under "animator") and finds the bigger ones it fetches in "boss6WeaponsModels".
    static Boss6StateMachine Boss6(Vector2 position)
    {
        // The models hold weapon1 to weapon3. Each has a disabled collider, a sprite child, a
        // ground box, a pickUp box and a WeaponOnTheGround of type 1, 2 or 3. The drop test
        // expects the boss to come back carrying type 2.
        GameObject models = new GameObject("boss6WeaponsModels");
        for (int i = 1; i <= 3; i++)
        {
            GameObject model = Child(models, "weapon" + i);
            model.AddComponent<BoxCollider2D>().enabled = false;
            Child(model, "sprite").AddComponent<SpriteRenderer>();
            Box(model, "ground", Vector2.zero, new Vector2(0.6f, 0.1f));
            Box(model, "pickUp", Vector2.zero, new Vector2(0.6f, 0.2f), false);
            model.AddComponent<WeaponOnTheGround>().WeaponType = i;
        }
        Boss6StateMachine boss = BossScene.LayOutBoss<Boss6StateMachine, Boss6TriggerHandler, Boss6DetectionHandler>("boss6_wrapper", position, b =>
        {
            b._furyGiven = 100;
            // Weapon type 1 is the one in hand at the start, matching the "weapon" child built
            // below.
            b._weaponCarried = 1;
            b.fulguroFootCD = b.jumpSlashCD = 60f; // its flying kick and jump slash kept for later
            b.combosSize = new[] { 1 };
            // Mirrors the wrapper's kick and punch boxes for the right-facing art: x becomes -x
            // and y is kept. For example, an offset of (-0.6, 0.9) becomes (0.6, 0.9).
            foreach (string part in new[] { "kickTrigger", "punchTrigger" })
            {
                BoxCollider2D box = Part(b.transform.parent.gameObject, part);
                box.offset = new Vector2(-box.offset.x, box.offset.y);
            }
            // The hand weapon is a child of the boss's object, labelled "EnemyWeapon" and placed
            // 0.5 toward positive x, matching the mirrored art. It carries a SpriteRenderer and a
            // Weapon.
            BoxCollider2D weapon = Box(b.gameObject, "weapon", Vector2.zero, new Vector2(0.5f, 0.2f), false, "EnemyWeapon");
            weapon.transform.localPosition = new Vector3(0.5f, 0.8f, 0f);
            weapon.gameObject.AddComponent<SpriteRenderer>();
            weapon.gameObject.AddComponent<Weapon>();
        });
        // Without Common, Boss6 repeats the shared hit, fall, stand-up and death rules, but with
        // Boss6Fall, Boss6FallFromAir, Boss6Die and an extra Boss6Stand. Any dashState other than
        // 0 sends idle or walk into run, and a kick order there starts dashKick. The Clip on
        // weapon_jump_recover sets vitesseX to 0.
        new Transitions(boss.CharAnimator, "idle")
            .State("idle", new Boss6Idle())
            .State("hit", new EnemyHit())
            .State("fall", new Boss6Fall(), new EnemyFall(), new BossFallToDieSound())
            .State("fallFromAir", new Boss6FallFromAir(), new EnemyFall(), new BossFallToDieSound())
            .State("standUp", new Stand(), new EnemyStand(), new Boss6Stand())
            .State("die", new Boss6Die())
            .State("weaponPunch", new Boss6WeaponPunch())
            .State("run", new Boss6Run())
            .State("dashKick", new Boss6DashKick())
            .State("fulgurofoot", new Boss6Fulgurofoot(), new BossScene.HitBox("kickTrigger"))
            .State("jump", new Boss6Jump())
            .State("weapon_jumpSlashStartup", new Boss6Jump(), new Boss6JumpSlash(), new BossScene.HitBox("kickTrigger"))
            .State("weapon_jump_recover", new JumpRecover(), new Clip(a => a.SetFloat("vitesseX", 0f)))
            .On("die", "gone", a => T(a) > 0.5f)
            .On(null, "die", a => a.GetBool("die") && !Transitions.In(a, "gone"))
            .On(null, "fall", a => a.GetBool("fall") && !a.GetBool("die"))
            .On(null, "fallFromAir", a => a.GetBool("fallFromAir") && !a.GetBool("die"))
            .On("fall", "standUp", a => a.GetBool("standUp"))
            .On("fallFromAir", "standUp", a => a.GetBool("standUp"))
            .On("standUp", "idle", a => T(a) > 0.3f)
            .On(null, "hit", a => a.GetBool("hit"))
            .On("hit", "fall", a => a.GetInteger("life") <= 0)
            .On("hit", "idle", a => T(a) > 0.3f)
            .On("idle", "run", a => a.GetInteger("dashState") != 0)
            .On("walk", "run", a => a.GetInteger("dashState") != 0)
            .On("run", "dashKick", a => a.GetBool("kick"))
            .On("dashKick", "idle", a => T(a) > 0.6f)
            .On("idle", "fulgurofoot", a => a.GetBool("fulgurofoot"))
            .On("walk", "fulgurofoot", a => a.GetBool("fulgurofoot"))
            .On("fulgurofoot", "idle", a => T(a) > 0.6f)
            .On("idle", "jump", a => a.GetInteger("jumpPhase") == 1)
            .On("walk", "jump", a => a.GetInteger("jumpPhase") == 1)
            .On("weapon_jump_recover", "idle", a => T(a) > 0.3f)
            .On("pickup_weapon", "idle", a => T(a) > 0.5f)
            .On("idle", "weaponPunch", a => a.GetBool("punch"))
            .On("walk", "weaponPunch", a => a.GetBool("punch"))
            .On("weaponPunch", "idle", a => T(a) > 0.4f)
            .On("idle", "walk", a => a.GetBool("walk"))
            .On("walk", "idle", a => !a.GetBool("walk"));
        return boss;
    }

    // The General's fists are the "weaponTrigger" under its "animator", its first child.
    static BossGeneralStateMachine General(Vector2 position)
    {
        BossGeneralStateMachine boss = BossScene.LayOutBoss<BossGeneralStateMachine, BossGeneralTriggerHandler, BossGeneralDetectionHandler>("bossGeneral_wrapper", position, b =>
        {
            b._attack = 20;
            b._furyGiven = 100;
            b.combosSize = new[] { 1 };
            // The fists are a child "weaponTrigger" of the boss's object, labelled "EnemyWeapon",
            // with a SpriteRenderer and a Weapon. The HitBox below reaches them through the path
            // "animator/weaponTrigger".
            BoxCollider2D fists = Box(b.gameObject, "weaponTrigger", new Vector2(-0.45f, 0.8f), new Vector2(0.4f, 0.3f), false, "EnemyWeapon");
            fists.gameObject.AddComponent<SpriteRenderer>();
            fists.gameObject.AddComponent<Weapon>();
        });
        // One HitBox instance serves punch, punchLoop_active, punchLoop_uppercut and antiAir.
        BossScene.HitBox fists = new BossScene.HitBox("animator/weaponTrigger");
        // fury is entered from any state on the fury flag, but not while fall, fallFromAir or
        // standUp is set; it returns to idle after 2. A punch with punchLoop above 0 satisfies
        // both the punchLoop1_start rule and the plain punch rule. Out of punchLoop_recover, state
        // 3 leads to the uppercut and 0 to idle; the third rule checks only the time, so it is the
        // one that can fire for any other punchLoopState.
        Common(boss, "idle", new BossGeneralIdle())
            .State("fall", new BossGeneralFall())
            .State("fallFromAir", new BossGeneralFall())
            .State("fury", new BossGeneralFury())
            .State("glissade", new BossGeneralGlissadeTriggerAdjustement())
            .State("glissade_3recover", new BossGeneralGlissadeRecover())
            .State("punch", new BossGeneralPunchActive(), new EnemyEndPunch(), fists)
            .State("punchLoop1_start", new BossGeneralPunchActive())
            .State("punchLoop_active", new BossGeneralPunchLoopActive(), fists)
            .State("punchLoop_recover", new BossGeneralPunchLoopRecover())
            .State("punchLoop_uppercut", new BossGeneralPunchLoopUppercutActive(), fists)
            .State("dodge", new BossGeneralDodge())
            .State("chargedKick", new BossGeneralChargedKick(), new BossScene.HitBox("kickTrigger"))
            .State("antiAir", new BossGeneralAntiAir(), fists)
            .On(null, "fury", a => a.GetBool("fury") && !a.GetBool("fall") && !a.GetBool("fallFromAir") && !a.GetBool("standUp"))
            .On("fury", "idle", a => T(a) > 2f)
            .On("idle", "glissade", a => a.GetBool("glissade"))
            .On("walk", "glissade", a => a.GetBool("glissade"))
            .On("glissade_3recover", "idle", a => T(a) > 0.3f)
            .On("idle", "punchLoop1_start", a => a.GetBool("punch") && a.GetInteger("punchLoop") > 0)
            .On("walk", "punchLoop1_start", a => a.GetBool("punch") && a.GetInteger("punchLoop") > 0)
            .On("punchLoop1_start", "punchLoop_active", a => T(a) > 0.2f)
            .On("punchLoop_active", "punchLoop_recover", a => T(a) > 0.2f)
            .On("punchLoop_recover", "punchLoop_uppercut", a => T(a) > 0.1f && a.GetInteger("punchLoopState") == 3)
            .On("punchLoop_recover", "idle", a => T(a) > 0.1f && a.GetInteger("punchLoopState") == 0)
            .On("punchLoop_recover", "punchLoop_active", a => T(a) > 0.1f)
            .On("punchLoop_uppercut", "idle", a => T(a) > 0.3f)
            .On("idle", "punch", a => a.GetBool("punch"))
            .On("walk", "punch", a => a.GetBool("punch"))
            .On("punch", "idle", a => T(a) > 0.4f)
            .On("idle", "dodge", a => a.GetBool("dodge"))
            .On("walk", "dodge", a => a.GetBool("dodge"))
            .On("dodge", "idle", a => T(a) > 0.5f)
            .On("idle", "chargedKick", a => a.GetBool("chargedKick"))
            .On("walk", "chargedKick", a => a.GetBool("chargedKick"))
            .On("chargedKick", "idle", a => T(a) > 0.6f)
            .On("idle", "antiAir", a => a.GetBool("antiAir"))
            .On("walk", "antiAir", a => a.GetBool("antiAir"))
            .On("antiAir", "idle", a => T(a) > 0.5f);
        return boss;
    }

    // The final boss as the last stage hands it over: in its first phase ("palier" 1), with its
    // energy-ball launcher under its "animator" and the syringe of the scene.
    static FinalBossStateMachine FinalBoss(Vector2 position)
    {
        // An object named "seringue" with an Animator is made before the boss, as the last stage's
        // scene holds it.
        new GameObject("seringue").AddComponent<Animator>();
        GameObject ball = BossScene.Projectile("energyBall", 25);
        FinalBossStateMachine boss = BossScene.LayOutBoss<FinalBossStateMachine, FinalBossTriggerHandler, EnemyDetectionHandler>("finalBoss_wrapper", position, b =>
        {
            b._attack = 20;
            b._furyGiven = 100;
            b.combosSize = new[] { 1 };
            b.shockWaveCD = 60f; // its shock wave kept for later
            // An energyBallCD of 1 lets the ball come early in the fight, while the shock wave
            // waits 60.
            b.energyBallCD = 1f;
            // palier 1 is the first phase. The drug test expects 2 after the drug.
            b.GetComponent<Animator>().SetInteger("palier", 1);
            // The launcher is on a child "energyBallLauncher", not on the object that holds the
            // boss's Animator.
            Projectile launcher = Child(b.gameObject, "energyBallLauncher").AddComponent<Projectile>();
            launcher.projectile = ball;
            launcher.projectileLocalPosition = new Vector3(-0.5f, 0.8f, 0f);
            launcher.groundTriggerModifierY = -0.4f;
        });
        // GetComponentInChildren searches the boss's object first, then its children depth-first,
        // and skips inactive objects, so it finds the launcher child. The energyBall Clip captures
        // this reference because a.GetComponent on the animator's own object would not reach the
        // child.
        Projectile energyBall = boss.GetComponentInChildren<Projectile>();
        Common(boss, "idle", new FinalBossIdle())
            .State("hit", new FinalBossHit())
            .State("fallFromAir", new FinalBossFallFromAir())
            .State("standUp", new FinalBossStand())
            .State("drug", new FinalBossDrug())
            .State("energyBall", new FinalBossEnergyBallBehavior(), new Clip(a => energyBall.LaunchProjectile = true, a => energyBall.LaunchProjectile = false))
            .State("shockWave", new FinalBossShockWaveBehavior())
            .State("punch", new EnemyPunch())
            .On("idle", "drug", a => a.GetBool("drug"))
            .On("walk", "drug", a => a.GetBool("drug"))
            .On("drug", "idle", a => T(a) > 1.5f)
            .On("idle", "energyBall", a => a.GetBool("energyBall"))
            .On("walk", "energyBall", a => a.GetBool("energyBall"))
            .On("energyBall", "idle", a => T(a) > 0.6f)
            .On("idle", "shockWave", a => a.GetBool("shockWave"))
            .On("walk", "shockWave", a => a.GetBool("shockWave"))
            .On("shockWave", "idle", a => T(a) > 0.6f)
            .On("idle", "punch", a => a.GetBool("punch"))
            .On("walk", "punch", a => a.GetBool("punch"))
            .On("punch", "idle", a => T(a) > 0.3f);
        return boss;
    }

    // The common fight: the linker hands the boss the hero, it comes at him and lands its own
    // attack; his punches lower its life and its bar; at 0 it dies, pays fury and score, and
    // leaves the wave.
    static void Fight(PlayableChar hero, EnemyStateMachine boss, Image bar, int maxPunches = 40)
    {
        // The layout is expected to have given the boss the hero as its player and made it the
        // wave's only remaining enemy.
        Assert.Same(hero, boss.AttachedPlayer);
        Assert.Equal(1, Linker.RemainingEnemies());
        // This is the gap along x at the start. It must have shrunk by the time the boss first
        // hurts the hero, showing the boss came at him rather than hitting from where it stood.
        float start = Mathf.Abs(boss.WrapperPosition.x - hero.WrapperPosition.x);
        int heroLife = hero.Life;
        Assert.True(RunUntil(() => hero.Life < heroLife), "the boss never hurt the hero");
        Assert.True(Mathf.Abs(boss.WrapperPosition.x - hero.WrapperPosition.x) < start);

        int bossLife = boss.Life;
        // Punches until the first drop in life. maxPunches bounds the loop, so an unhurt boss
        // fails the assert below instead of looping forever.
        for (int i = 0; i < maxPunches && boss.Life == bossLife; i++) BossScene.Punch(hero);
        Assert.True(boss.Life < bossLife, "the hero's punches never hurt the boss");
        // An x scale below 1 shows the life bar shrank with the damage, and the bar must still be
        // enabled.
        Assert.True(bar.rectTransform.localScale.x < 1f);
        Assert.True(bar.enabled);

        // The second loop punches until life reaches 0 or below, again at most maxPunches times.
        for (int i = 0; i < maxPunches && boss.Life > 0; i++) BossScene.Punch(hero);
        // !boss and !bar use the engine Object's conversion to false once destroyed. The bar has
        // 0.1 as the limit passed to RunUntil.
        Assert.True(RunUntil(() => !boss), "the boss did not die");
        Assert.True(RunUntil(() => !bar, 0.1f), "its life bar stayed");
        // The hero's fury must equal FuryGiven capped at 200: a FuryGiven of 100 expects 100
        // points, and one of 250 would expect 200.
        Assert.Equal(Mathf.Min(200, boss.FuryGiven), hero.FuryPoints);
        // The kill must count as the first of a series, add at least 250 score and leave the wave
        // empty.
        Assert.Equal(1, hero.KillingSerie);
        Assert.True(hero.Score >= 250);
        Assert.Equal(0, Linker.RemainingEnemies());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void Boss1DashPunchesTheHeroAndDiesUnderHisPunches()
    {
        // The hero starts at -1.5 and boss 1 at 0.8, so they begin 2.3 apart.
        PlayableChar hero = BossScene.LayOutStage(new Vector2(-1.5f, 0f));
        Boss1StateMachine boss = Boss1(new Vector2(0.8f, 0f));
        Fight(hero, boss, BossScene.LifeBar(boss));
    }

    [Fact]
    public void Boss1CannotBeHurtFromItsCrushingJumpUntilItStandsAgain()
    {
        PlayableChar hero = BossScene.LayOutStage(new Vector2(-2f, 0f));
        Boss1StateMachine boss = Boss1(new Vector2(2f, 0f));
        // The crushing jump is waited for and must make the boss invincible.
        Assert.True(RunUntil(() => boss.IsPerformingCrushingJump));
        Assert.True(boss.Invincible);

        // The landing must take the hero below 200 and knock him down, either falling or falling
        // from the air.
        Assert.True(RunUntil(() => hero.Life < 200), "the landing missed the hero");
        Assert.True(hero.IsFallingFromAir || hero.IsFalling);
        // A punch while the boss is in crushingJump_recover leaves its life at 220. Only after
        // Invincible clears does the next punch take life.
        BossScene.Punch(hero);
        Assert.True(Transitions.In(boss.CharAnimator, "crushingJump_recover"));
        Assert.Equal(220, boss.Life);

        Assert.True(RunUntil(() => !boss.Invincible));
        BossScene.Punch(hero);
        Assert.True(boss.Life < 220);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void Boss2ThrowsMagicAtTheHeroAndDiesUnderHisPunches()
    {
        // Both characters are placed inside Boss2's walled lane.
        PlayableChar hero = BossScene.LayOutStage(new Vector2(5.5f, -1.5f), 95);
        Boss2StateMachine boss = Boss2(new Vector2(7.5f, -1.2f));
        Fight(hero, boss, BossScene.LifeBar(boss));
    }

    [Fact]
    public void Boss2BelowHalfLifeFetchesItsWeaponUntouchableThenTeleportsEvery20LifeLost()
    {
        PlayableChar hero = BossScene.LayOutStage(new Vector2(5.5f, -1.5f));
        Boss2StateMachine boss = Boss2(new Vector2(7.5f, -1.2f));
        EngineHost.Frame();
        // Punches while life is 90 or more, at most 40 times. The assert then pins where it stops:
        // exactly 60.
        for (int i = 0; i < 40 && boss.Life >= 90; i++) BossScene.Punch(hero);
        Assert.Equal(60, boss.Life);
        // Below that line the boss turns untouchable while fetching its weapon: its hurt box and
        // its EnemyTriggerHandler both go off.
        Assert.True(RunUntil(() => !boss.HurtBoxTrigger.enabled));
        Assert.False(boss.GetComponent<EnemyTriggerHandler>().enabled);

        // Phase 1 starts with the wrapper at (7, -1.5), attack at 20 and the hurt box back on.
        Assert.True(RunUntil(() => boss.BossPhase == 1));
        Assert.Equal(new Vector2(7f, -1.5f), boss.WrapperPosition2D);
        Assert.Equal(20, boss.Attack);
        Assert.True(boss.HurtBoxTrigger.enabled);

        // Waits for one teleport to start and finish. The boss must end at negative x, with
        // nextPalier at 40, 20 below the 60 it held.
        Assert.True(RunUntil(() => boss.TeleportPhase != 0));
        Assert.True(RunUntil(() => boss.TeleportPhase == 0));
        Assert.True(boss.WrapperPosition.x < 0f);
        Assert.Equal(40, boss.nextPalier);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void Boss3SlidesIntoTheHeroAndDiesUnderHisPunches()
    {
        PlayableChar hero = BossScene.LayOutStage(new Vector2(-1.5f, 0f));
        Boss3StateMachine boss = Boss3(new Vector2(1f, 0f));
        Fight(hero, boss, BossScene.LifeBar(boss));
    }

    // Stage 4_4: flamen fights alone until half its life; then the stage pauses the fight, scrolls
    // and brings vearfer in beside it. The fight starts as the stage's earlier phases leave it: the
    // hero playing since the walk-in (phase 0), flamen brought in (phase 8), dialogue and card done.
    [Fact]
    public void Boss3VearferEntersWhenFlamenIsAtHalfLife()
    {
        // Both boss cards are set by one chained assignment to the same "bossCard" prefab.
        PlayableChar hero = BossScene.LayOutStage<CameraStage_4_4>(new Vector2(3.5f, 0f), 30, stage => stage.bossUI1 = stage.bossUI2 = Prefab("bossCard"));
        CameraStage_4_4 stage = (CameraStage_4_4)hero.cameraMoves;
        Boss3StateMachine flamen = Boss3(new Vector2(5.5f, 0f), "boss3flamen_wrapper", true);
        Boss3StateMachine vearfer = Boss3(new Vector2(6f, 1f), "boss3vearfer_wrapper", true);
        // Four rastas are laid out at x -3, -2, -1 and 0 (that is, -3 + i) and y 2, with their
        // state machines and EnemyCinematic disabled.
        for (int i = 0; i < 4; i++)
            BossScene.LayOutBoss<RastaStateMachine, RastaTriggerHandler, EnemyDetectionHandler>("rasta" + i + "_wrapper", new Vector2(-3f + i, 2f), r =>
            {
                r.enabled = false;
                r.gameObject.AddComponent<EnemyCinematic>().enabled = false;
            });
        // Builds the flamen and vearfer life bars by name, with no boss passed.
        BossScene.LifeBar(null, "BossUI_flamen");
        BossScene.LifeBar(null, "BossUI_vearfer");
        EngineHost.Frame();
        Assert.False(vearfer.Wrapper.activeSelf);

        // These steps put flamen where the earlier phases leave it: play mode on, flamen shown
        // with its animator and body running, its max life set to its own life, and linked as an
        // enemy. Phase 14 must then move on to 15 in one frame.
        stage.SwapToPlayMode();
        flamen.Wrapper.SetActive(true);
        flamen.CharAnimator.enabled = true;
        flamen.RigidBody.simulated = true;
        flamen.CharAnimator.SetInteger("bossMaxLife", flamen.Life);
        Linker.AddEnemy(flamen);
        stage.playPhase = 14;
        EngineHost.Frame();
        Assert.Equal(15, stage.playPhase);
        Assert.Equal(150, flamen.Life);

        // Punches flamen down to half of its 150, that is 75 or below.
        for (int i = 0; i < 40 && flamen.Life > 75; i++) BossScene.Punch(hero);
        // Phase 17 must come within 2 while vearfer is still hidden. Vearfer then appears with
        // bossMaxLife 75, and phase 20 leaves two enemies linked.
        Assert.True(RunUntil(() => stage.playPhase == 17, 2f));
        Assert.False(vearfer.Wrapper.activeSelf);
        Assert.True(RunUntil(() => vearfer.Wrapper.activeSelf));
        Assert.Equal(75, vearfer.CharAnimator.GetInteger("bossMaxLife"));
        Assert.True(RunUntil(() => stage.playPhase == 20));
        Assert.Equal(2, Linker.RemainingEnemies());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void YetiPunchesTheHeroAndDiesUnderHisPunches()
    {
        PlayableChar hero = BossScene.LayOutStage(new Vector2(-1.5f, 0f));
        Boss4StateMachine boss = Yeti(new Vector2(0.5f, 0f));
        Fight(hero, boss, BossScene.LifeBar(boss));
    }

    [Fact]
    public void YetiInTheHerosLaneThrowsARockThatKnocksHimDown()
    {
        // The hero starts at -2 and the yeti at 1, 3 apart. The rock must come while they are more
        // than 1.2 apart, so the damage cannot be a punch.
        PlayableChar hero = BossScene.LayOutStage(new Vector2(-2f, 0f));
        Boss4StateMachine boss = Yeti(new Vector2(1f, 0f));
        Assert.True(RunUntil(() => boss.IsLaunchingRock));
        Assert.True(Mathf.Abs(boss.WrapperPosition.x - hero.WrapperPosition.x) > 1.2f);
        Assert.Equal(200, hero.Life);
        Assert.True(RunUntil(() => hero.Life < 200));
        Assert.Equal(175, hero.Life);
        Assert.True(hero.IsFalling);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void YetiThrowsNoRockWithin1Point5SecondsOfItsLastPunch()
    {
        PlayableChar hero = BossScene.LayOutStage(new Vector2(-1.5f, 0f));
        Boss4StateMachine boss = Yeti(new Vector2(0.5f, 0f));
        // -1 marks "no punch seen". Time.time is recorded on every frame the yeti is in the Attack
        // state, up to the frame the rock throw starts.
        float lastPunch = -1f;
        Assert.True(RunUntil(() =>
        {
            if (boss.currentState == EnemyStateMachine.Etat.Attack) lastPunch = Time.time;
            return boss.IsLaunchingRock;
        }));
        Assert.True(lastPunch > 0f, "the yeti never punched");
        // The check uses 1.45 s, a little under 1.5, so that frame-sized steps in Time.time do not
        // fail it.
        Assert.True(Time.time - lastPunch > 1.45f, "the rock came " + (Time.time - lastPunch) + " s after a punch");
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void Boss5SlashesTheHeroAndDiesUnderHisPunches()
    {
        PlayableChar hero = BossScene.LayOutStage(new Vector2(-1.5f, 0f));
        Boss5StateMachine boss = Boss5(new Vector2(0.5f, 0f));
        Fight(hero, boss, BossScene.LifeBar(boss));
    }

    [Fact]
    public void Boss5ParriesTheNextPunchOnce10LifeIsLostAndCountersIt()
    {
        PlayableChar hero = BossScene.LayOutStage(new Vector2(-1.5f, 0f));
        // Boss 5 starts 0.9 from the hero with a slashCD of 3.
        Boss5StateMachine boss = Boss5(new Vector2(-0.6f, 0f), 3f);
        EngineHost.Frame();
        // The first punch takes life to 145, and the boss must start parrying within 1, with its
        // parry box on.
        BossScene.Punch(hero);
        Assert.Equal(145, boss.Life);
        Assert.True(RunUntil(() => boss.IsPerformingParry, 1f));
        Assert.True(boss.ParryTrigger.enabled);

        int heroLife = hero.Life;
        // The second punch is parried: life stays at 145, the counter starts at once, and it must
        // hurt the hero within 2. Afterwards the parry box goes off.
        BossScene.Punch(hero);
        Assert.Equal(145, boss.Life);
        Assert.True(boss.IsPerformingCounterAttack);
        Assert.True(RunUntil(() => hero.Life < heroLife, 2f), "no counter-attack");
        Assert.True(RunUntil(() => !boss.IsPerformingCounterAttack));
        Assert.False(boss.ParryTrigger.enabled);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void Boss6StrikesTheHeroWithItsWeaponAndDiesUnderHisPunches()
    {
        PlayableChar hero = BossScene.LayOutStage(new Vector2(-1.5f, 0f), 100);
        Boss6StateMachine boss = Boss6(new Vector2(0.5f, 0f));
        Fight(hero, boss, BossScene.LifeBar(boss));
    }

    [Fact]
    public void Boss6KnockedDownDropsItsWeaponThenDashesToTheEdgeForABiggerOne()
    {
        PlayableChar hero = BossScene.LayOutStage(new Vector2(1f, 0f), 100);
        Boss6StateMachine boss = Boss6(new Vector2(3f, 0f));
        EngineHost.Frame();
        // Punches while life is 200 or more, at most 20 times. The fall must leave the boss
        // empty-handed, with weapon 1 dropped in the scene as a clone.
        for (int i = 0; i < 20 && boss.Life >= 200; i++) BossScene.Punch(hero);
        Assert.True(boss.IsFallingFromAir || boss.IsFalling);
        Assert.Equal(0, boss.WeaponCarried);
        Assert.NotNull(GameObject.Find("weapon1(Clone)"));

        // The boss must dash (dashState 1), come back holding type 2 at x 4.5 or beyond, and then
        // hit the hero from 200 down to 180.
        Assert.True(RunUntil(() => boss.DashState == 1));
        Assert.True(RunUntil(() => boss.WeaponCarried != 0));
        Assert.Equal(2, boss.WeaponCarried);
        Assert.True(boss.WrapperPosition.x >= 4.5f);
        Assert.True(RunUntil(() => hero.Life < 200));
        Assert.Equal(180, hero.Life);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void GeneralSlidesIntoTheHeroAndDiesUnderHisPunches()
    {
        PlayableChar hero = BossScene.LayOutStage(new Vector2(-1.5f, 0f));
        BossGeneralStateMachine boss = General(new Vector2(1f, 0f));
        Fight(hero, boss, BossScene.LifeBar(boss));
    }

    [Fact]
    public void GeneralAtHalfLifeGoesIntoAnUntouchableFuryThenHitsHarder()
    {
        PlayableChar hero = BossScene.LayOutStage(new Vector2(-1.5f, 0f), 100);
        // The General starts 0.9 from the hero, so one punch reaches it.
        BossGeneralStateMachine boss = General(new Vector2(-0.6f, 0f));
        EngineHost.Frame();
        // One punch takes life to 100, which must set off the fury and make the boss invincible.
        BossScene.Punch(hero);
        Assert.Equal(100, boss.Life);
        Assert.True(RunUntil(() => Transitions.In(boss.CharAnimator, "fury")));
        Assert.True(boss.Invincible);
        // After the hero closes in, a punch lands while the boss is in fury: it must stay in fury
        // at 100 life.
        BossScene.Approach(hero, boss);
        BossScene.Punch(hero);
        Assert.True(Transitions.In(boss.CharAnimator, "fury"));
        Assert.Equal(100, boss.Life);

        // Once IsFuryOn holds, the fury flag must be cleared. The next hit on the hero must take
        // exactly 30, more than the _attack of 20 set in the layout.
        Assert.True(RunUntil(() => boss.IsFuryOn));
        Assert.False(boss.Fury);
        int heroLife = hero.Life;
        Assert.True(RunUntil(() => hero.Life < heroLife));
        Assert.Equal(heroLife - 30, hero.Life);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void FinalBossThrowsAnEnergyBallAtTheHeroAndDiesUnderHisPunches()
    {
        PlayableChar hero = BossScene.LayOutStage(new Vector2(-1.5f, 0f), 60);
        FinalBossStateMachine boss = FinalBoss(new Vector2(1f, 0f));
        Fight(hero, boss, BossScene.LifeBar(boss));
    }

    [Fact]
    public void FinalBossKnockedDownTakesItsDrugUntouchableAndComesBackAPhaseStronger()
    {
        PlayableChar hero = BossScene.LayOutStage(new Vector2(-1.5f, 0f), 60);
        FinalBossStateMachine boss = FinalBoss(new Vector2(-0.6f, 0f));
        EngineHost.Frame();
        // Punches until the boss falls from the air, at most 10 times, which must leave it at 180.
        for (int i = 0; i < 10 && !boss.IsFallingFromAir; i++) BossScene.Punch(hero);
        Assert.Equal(180, boss.Life);
        // One extra frame is run after the drug state starts before Invincible is checked, and a
        // punch then must leave life at 180.
        Assert.True(RunUntil(() => Transitions.In(boss.CharAnimator, "drug")));
        EngineHost.Frame();
        Assert.True(boss.Invincible);
        BossScene.Approach(hero, boss);
        BossScene.Punch(hero);
        Assert.True(Transitions.In(boss.CharAnimator, "drug"));
        Assert.Equal(180, boss.Life);

        // Once the drug state ends, the boss must be at palier 2 with Attack up from 20 to 24. One
        // more frame must clear Invincible.
        Assert.True(RunUntil(() => !Transitions.In(boss.CharAnimator, "drug")));
        Assert.Equal(2, boss.Palier);
        Assert.Equal(24, boss.Attack);
        EngineHost.Frame();
        Assert.False(boss.Invincible);
        Assert.Empty(EngineHost.Exceptions);
    }
}
