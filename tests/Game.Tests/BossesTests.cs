using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BossesTests : EngineTest
{
    [Fact]
    public void Boss1DashPunchesTheHeroDownAndDiesUnderHisPunches()
    {
        PlayableChar hero = EnemyScene.LayOutStage(new Vector2(-2f, 0f), 20);
        Boss1StateMachine boss = Boss1(new Vector2(1.5f, 0f), out Image lifeBar);
        EnemyScene.FightToTheEnd(hero, boss, () => hero.IsFallingFromAir, lifeBar);
    }

    [Fact]
    public void YetiThrowsARockAtTheHeroAndDiesUnderHisPunches()
    {
        PlayableChar hero = EnemyScene.LayOutStage(new Vector2(-2f, 0f), 20);
        Boss4StateMachine yeti = EnemyScene.LayOutBoss<Boss4StateMachine, EnemyTriggerHandler, Boss4DetectionHandler>(
            "boss4yeti_wrapper", new Vector2(1.5f, 0f), out Image lifeBar, y => y.GetComponent<Animator>().SetInteger("bossMaxLife", 260));
        int rock = EnemyScene.Thrower(yeti, new Vector3(-0.5f, 0.8f, 0f)).projectile.GetComponent<LaunchedProjectile>().attack;
        EnemyScene.Regular(yeti)
            .State("idle", new YetiIdle())
            .State("punchStartup", new YetiPunchStartup())
            .State("punch", new YetiPunch())
            .State("hit", new YetiHit())
            .State("walkWithRock", new YetiWalkWithRock())
            .State("launchRockActive", new YetiLaunchRockActive(), EnemyScene.Launch())
            .OnFirst("idle", "punchStartup", a => a.GetBool("punch"))
            .On("punchStartup", "punch", a => Transitions.Time(a) > 0.2f)
            .On(null, "walkWithRock", a => a.GetBool("launchRock") && a.GetCurrentAnimatorStateInfo(0).IsName("idle"))
            .On("walkWithRock", "launchRockActive", a => a.GetBool("yetiLaunchRockActive"))
            .On("launchRockActive", "idle", a => Transitions.Time(a) > 0.4f);
        EnemyScene.FightToTheEnd(hero, yeti, () => hero.IsFalling && hero.Life == 100 - rock, lifeBar);
    }

    [Fact]
    public void Boss5SpinsIntoTheHeroAndDiesUnderHisPunches()
    {
        PlayableChar hero = EnemyScene.LayOutStage(new Vector2(-2f, 0f), 20);
        Boss5StateMachine boss = Boss5(1.5f, out Image lifeBar);
        EnemyScene.FightToTheEnd(hero, boss, () => boss.IsPerformingHorizontalSpin, lifeBar);
    }

    [Fact]
    public void Boss5ParriesAPunchOnceHurtAndCountersIt()
    {
        PlayableChar hero = EnemyScene.LayOutStage(new Vector2(-2f, 0f), 20);
        Boss5StateMachine boss = Boss5(-0.8f, out Image lifeBar);
        EngineHost.Frame();
        for (int i = 0; i < 100 && boss.Life == 175; i++) EnemyScene.Punch(hero);
        for (int i = 0; i < 300 && !boss.CharAnimator.GetCurrentAnimatorStateInfo(0).IsName("parry"); i++) EngineHost.Frame();
        Assert.True(boss.IsPerformingParry);

        int life = boss.Life, heroLife = hero.Life;
        EnemyScene.Punch(hero);
        Assert.Equal(life, boss.Life);
        Assert.True(hero.Life < heroLife);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void Boss6StrikesTheHeroWithHisWeaponAndDiesUnderHisPunches()
    {
        PlayableChar hero = EnemyScene.LayOutStage(new Vector2(-2f, 0f), 20);
        GameObject models = new GameObject("boss6WeaponsModels");
        for (int i = 0; i < 3; i++)
        {
            GameObject model = EnemyScene.Child(models, "boss6Weapon" + (i + 1));
            model.AddComponent<BoxCollider2D>().isTrigger = true;
            EnemyScene.Child(model, "sprite").AddComponent<SpriteRenderer>();
            EnemyScene.Box(model, "groundTrigger", Vector2.zero, new Vector2(0.5f, 0.1f));
            EnemyScene.Box(model, "pickUpTrigger", Vector2.zero, new Vector2(0.5f, 0.1f));
            model.AddComponent<WeaponOnTheGround>();
        }
        Boss6StateMachine boss = EnemyScene.LayOutBoss<Boss6StateMachine, Boss6TriggerHandler, Boss6DetectionHandler>("boss6_wrapper", new Vector2(1.5f, 0f), out Image lifeBar, b =>
        {
            b._weaponCarried = 1;
            BoxCollider2D weapon = EnemyScene.Box(b.gameObject, "weapon", Vector2.zero, new Vector2(0.5f, 0.2f), false, "EnemyWeapon");
            weapon.transform.localPosition = new Vector3(0.5f, 0.8f, 0f);
            weapon.gameObject.AddComponent<SpriteRenderer>();
            weapon.gameObject.AddComponent<Weapon>();
        }, 1f);
        // The flying kick's flight and hit box, the slash's blade; the jump goes on through the slash
        // (a sub-state machine) and the landing stops the run.
        Clip flyingKick = new Clip(a => boss.KickTrigger.enabled = true, a => { boss.KickTrigger.enabled = false; boss.VitesseX = 0f; },
            a => boss.VitesseX = boss.PositionRight ? 120f : -120f);
        Boss6Jump jump = new Boss6Jump();
        Clip slash = new Clip(a => boss.WeaponTrigger.enabled = true, a => boss.WeaponTrigger.enabled = false,
            a => jump.OnStateUpdate(a, a.GetCurrentAnimatorStateInfo(0), 0));
        Clip landing = new Clip(a => boss.VitesseX = 0f);
        EnemyScene.Fighter(boss)
            .State("idle", new Boss6Idle())
            .State("punch", new Boss6WeaponPunch())
            .State("hit", new EnemyHit())
            .State("fall", new Boss6Fall())
            .State("fallFromAir", new Boss6FallFromAir())
            .State("standUp", new Stand(), new EnemyStand(), new Boss6Stand())
            .State("die", new Boss6Die())
            .State("fulgurofoot", new Boss6Fulgurofoot(), flyingKick)
            .State("run", new Boss6Run())
            .State("dashKick", new Boss6DashKick())
            .State("jump", jump)
            .State("weapon_jumpSlashStartup", new Boss6JumpSlash(), slash)
            .State("weapon_jump_recover", new JumpRecover(), landing)
            .OnFirst("punch", "idle", a => Transitions.Time(a) > 0.3f)
            .OnFirst("idle", "fulgurofoot", a => a.GetBool("fulgurofoot"))
            .On("fulgurofoot", "idle", a => Transitions.Time(a) > 0.5f)
            .On(null, "run", a => a.GetInteger("dashState") != 0 && !a.GetBool("kick") && a.GetCurrentAnimatorStateInfo(0).IsName("idle"))
            .On("run", "dashKick", a => a.GetBool("kick"))
            .On("idle", "jump", a => a.GetInteger("jumpPhase") == 1)
            .On("weapon_jump_recover", "idle", a => Transitions.Time(a) > 0.2f)
            .On("dashKick", "idle", a => Transitions.Time(a) > 0.6f)
            .On("pickup_weapon", "idle", a => Transitions.Time(a) > 0.5f);
        EnemyScene.FightToTheEnd(hero, boss, () => boss.Fulgurofoot, lifeBar);
    }

    [Fact]
    public void Boss3SlidesTheHeroDownAndDiesUnderHisPunches()
    {
        PlayableChar hero = EnemyScene.LayOutStage(new Vector2(-2f, 0f), 20);
        Boss3StateMachine boss = Boss3(out Image lifeBar);
        EnemyScene.FightToTheEnd(hero, boss, () => boss.IsPerformingGlissade && hero.IsFalling, lifeBar);
    }

    [Fact]
    public void Boss3BurnsTheHeroDownWithHisFlamethrowerAndIsInvincibleMeanwhile()
    {
        PlayableChar hero = EnemyScene.LayOutStage(new Vector2(-2f, 0f), 20);
        Boss3StateMachine boss = Boss3(out Image lifeBar);
        for (int i = 0; i < 1800 && !boss.CharAnimator.GetCurrentAnimatorStateInfo(0).IsName("lanceFlammeStartup"); i++) EngineHost.Frame();
        int heroLife = hero.Life;
        for (int i = 0; i < 60 && !hero.IsFalling; i++) EngineHost.Frame();
        Assert.True(hero.IsFalling && hero.Life < heroLife);
        Assert.True(boss.CharAnimator.GetCurrentAnimatorStateInfo(0).IsName("lanceFlammeActive") && boss.Invincible);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void GeneralSlidesTheHeroDownAndDiesUnderHisPunches()
    {
        PlayableChar hero = EnemyScene.LayOutStage(new Vector2(-2f, 0f), 20);
        BossGeneralStateMachine general = General(out Image lifeBar);
        EnemyScene.FightToTheEnd(hero, general, () => general.Glissade && hero.IsFallingFromAir, lifeBar);
    }

    [Fact]
    public void GeneralGoesIntoFuryAtHalfLifeUntouchableAndComesOutStronger()
    {
        PlayableChar hero = EnemyScene.LayOutStage(new Vector2(-2f, 0f), 20);
        BossGeneralStateMachine general = General(out Image lifeBar);
        EngineHost.Frame();
        int attack = general.Attack;
        for (int i = 0; i < 60 && general.Life > 100; i++) EnemyScene.Punch(hero);
        for (int i = 0; i < 120 && !general.CharAnimator.GetCurrentAnimatorStateInfo(0).IsName("fury"); i++) EngineHost.Frame();
        Assert.True(general.Invincible);
        for (int i = 0; i < 120 && !general.IsFuryOn; i++) EngineHost.Frame();
        Assert.Equal(Mathf.RoundToInt(attack * 1.5f), general.Attack);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void FinalBossStrikesTheHeroDownAndDiesUnderHisPunches()
    {
        PlayableChar hero = EnemyScene.LayOutStage(new Vector2(-2f, 0f), 20);
        EnemyScene.Child(new GameObject("desk"), "seringue").AddComponent<Animator>();
        FinalBossStateMachine boss = EnemyScene.LayOutBoss<FinalBossStateMachine, FinalBossTriggerHandler, EnemyDetectionHandler>("finalBoss_wrapper", new Vector2(1.5f, 0f), out Image lifeBar, b =>
        {
            EnemyScene.Child(b.gameObject, "meteorRain").AddComponent<MeteorRain>();
        });
        EnemyScene.Thrower(boss, new Vector3(-0.5f, 1f, 0f));
        // The shock wave's and the jump kick's hit boxes, keyed by their clips.
        Clip wave = new Clip(a => boss.KickTrigger.enabled = true, a => boss.KickTrigger.enabled = false);
        EnemyScene.Fighter(boss)
            .State("idle", new EnemyIdle(), new FinalBossIdle())
            .State("punch", new EnemyPunch())
            .State("hit", new EnemyHit(), new FinalBossHit())
            .State("fall", new Fall(), new EnemyFall())
            .State("fallFromAir", new FallFromAir(), new EnemyFall(), new FinalBossFallFromAir())
            .State("standUp", new Stand(), new EnemyStand(), new FinalBossStand())
            .State("die", new EnemyDie())
            .State("drug", new FinalBossDrug())
            .State("shockWave", new FinalBossShockWaveBehavior(), wave)
            .State("energyBall", new FinalBossEnergyBallBehavior(), EnemyScene.Launch())
            .State("meteorCall", new FinalBossMeteorCallBehavior())
            .State("jump", new FinalBossJump())
            .State("jumpKick", new FinalBossJumpKick(), wave)
            .State("jumpFastRecover", new FinalBossJumpFastRecover())
            .State("jumpRecover", new FinalBossJumpRecover())
            .On(null, "drug", a => a.GetBool("drug"))
            .On("drug", "idle", a => Transitions.Time(a) > 1f)
            .On("idle", "shockWave", a => a.GetBool("shockWave"))
            .On("shockWave", "idle", a => Transitions.Time(a) > 0.6f)
            .On("idle", "energyBall", a => a.GetBool("energyBall"))
            .On("energyBall", "idle", a => Transitions.Time(a) > 0.6f)
            .On("idle", "meteorCall", a => a.GetBool("meteorCall"))
            .On("meteorCall", "idle", a => Transitions.Time(a) > 0.6f)
            .On("idle", "jump", a => a.GetInteger("jumpPhase") == 1)
            .On("jumpFastRecover", "jump", a => Transitions.Time(a) > 0.2f)
            .On("jumpRecover", "idle", a => Transitions.Time(a) > 0.3f);
        EnemyScene.FightToTheEnd(hero, boss, () => hero.IsFalling || hero.IsFallingFromAir, lifeBar);
    }

    [Fact]
    public void Boss2KeepsAwayThrowsHisMagicAtTheHeroAndDiesUnderHisPunches()
    {
        PlayableChar hero = EnemyScene.LayOutStage(new Vector2(-2f, 0f), 20);
        foreach ((string wall, float y) in new[] { ("wallUp", 1.5f), ("wallDown", -2.5f) })
        {
            BoxCollider2D side = new GameObject(wall).AddComponent<BoxCollider2D>();
            side.offset = new Vector2(0f, y);
            side.size = new Vector2(20f, 0.2f);
        }
        Boss2StateMachine boss = EnemyScene.LayOutBoss<Boss2StateMachine, EnemyTriggerHandler, EnemyDetectionHandler>("boss2_wrapper", new Vector2(1.5f, 0f), out Image lifeBar, b =>
        {
            b.gameObject.AddComponent<CinematicChar>().enabled = false;
            BoxCollider2D weapon = EnemyScene.Box(b.gameObject, "weapon", new Vector2(-0.6f, 0.9f), new Vector2(0.6f, 0.2f), false, "EnemyWeapon");
            weapon.gameObject.AddComponent<SpriteRenderer>();
            weapon.gameObject.AddComponent<Weapon>();
        });
        boss.Wrapper.AddComponent<Boss2Wrapper>();
        EnemyScene.Thrower(boss, new Vector3(-0.5f, 0.8f, 0f));
        Clip staff = new Clip(a => boss.WeaponTrigger.enabled = true, a => boss.WeaponTrigger.enabled = false);
        EnemyScene.Regular(boss)
            .State("idle", new Boss2Idle())
            .State("throw", new Boss2Throw(), EnemyScene.Launch())
            .State("weaponPunchStart", new Boss2WeaponPunchStart())
            .State("weaponPunch", new Boss2WeaponPunch(), staff)
            .State("changeStance", new Boos2ChangeStance())
            .State("fadeOut", new Boss2FadeOut())
            .State("fadeIn", new Boss2FadeIn())
            .OnFirst("idle", "weaponPunchStart", a => a.GetBool("punch") && a.GetInteger("bossPhase") == 1)
            .OnFirst("idle", "throw", a => a.GetBool("punch") && a.GetInteger("bossPhase") == 0)
            .On("throw", "idle", a => Transitions.Time(a) > 0.5f)
            .On("weaponPunchStart", "weaponPunch", a => Transitions.Time(a) > 0.2f)
            .On("weaponPunch", "idle", a => Transitions.Time(a) > 0.4f)
            .On(null, "changeStance", a => a.GetBool("weaponPickUp") && a.GetInteger("bossPhase") == 0)
            .On("changeStance", "idle", a => Transitions.Time(a) > 0.6f)
            .On(null, "fadeOut", a => a.GetInteger("teleportPhase") == 1)
            .On("fadeOut", "fadeIn", a => Transitions.Time(a) > 0.4f)
            .On("fadeIn", "idle", a => Transitions.Time(a) > 0.4f);
        // He runs away from the hero on x (UpdateMoveForward) and throws from afar.
        EnemyScene.FightToTheEnd(hero, boss, () => hero.IsFalling, lifeBar, false);
    }

    static BossGeneralStateMachine General(out Image lifeBar)
    {
        BossGeneralStateMachine general = EnemyScene.LayOutBoss<BossGeneralStateMachine, BossGeneralTriggerHandler, BossGeneralDetectionHandler>("bossGeneral_wrapper", new Vector2(1.5f, 0f), out lifeBar, g =>
        {
            BoxCollider2D weapon = EnemyScene.Box(g.gameObject, "weaponTrigger", new Vector2(-0.8f, 0.9f), new Vector2(0.05f, 0.2f), false, "EnemyWeapon");
            weapon.gameObject.AddComponent<SpriteRenderer>();
            weapon.gameObject.AddComponent<Weapon>();
        });
        // The fists' hit box is live while the punches play.
        Clip fists = new Clip(a => general.WeaponTrigger.enabled = true, a => general.WeaponTrigger.enabled = false);
        EnemyScene.Fighter(general)
            .State("idle", new BossGeneralIdle())
            .State("punch", new EnemyPunch(), new BossGeneralPunchActive(), fists)
            .State("hit", new EnemyHit())
            .State("fall", new Fall(), new EnemyFall(), new BossGeneralFall())
            .State("fallFromAir", new FallFromAir(), new EnemyFall(), new BossGeneralFall())
            .State("standUp", new Stand(), new EnemyStand())
            .State("die", new EnemyDie())
            .State("fury", new BossGeneralFury())
            .State("glissade", new BossGeneralGlissadeTriggerAdjustement())
            .State("glissade_3recover", new BossGeneralGlissadeRecover())
            .State("antiAir", new BossGeneralAntiAir(), fists)
            .State("chargedKick", new BossGeneralChargedKick(), fists)
            .State("dodge", new BossGeneralDodge())
            .State("punchLoopActive", new BossGeneralPunchLoopActive(), fists)
            .State("punchLoopRecover", new BossGeneralPunchLoopRecover())
            .State("punchLoopUppercut", new BossGeneralPunchLoopUppercutActive(), fists)
            .OnFirst(null, "fury", a => a.GetBool("fury") && !a.GetBool("die"))
            .On("fury", "idle", a => Transitions.Time(a) > 1f)
            .On(null, "glissade", a => a.GetBool("glissade"))
            .On("glissade_3recover", "idle", a => Transitions.Time(a) > 0.3f)
            .On(null, "antiAir", a => a.GetBool("antiAir"))
            .On("antiAir", "idle", a => Transitions.Time(a) > 0.4f)
            .On(null, "chargedKick", a => a.GetBool("chargedKick"))
            .On("chargedKick", "idle", a => Transitions.Time(a) > 0.6f)
            .On(null, "dodge", a => a.GetBool("dodge"))
            .On("dodge", "idle", a => Transitions.Time(a) > 0.4f)
            .OnFirst("idle", "punchLoop1_start", a => a.GetInteger("punchLoop") > 0)
            .On("punchLoop1_start", "punchLoopActive", a => Transitions.Time(a) > 0.2f)
            .On("punchLoopActive", "punchLoopRecover", a => Transitions.Time(a) > 0.2f)
            .On("punchLoopRecover", "punchLoopUppercut", a => a.GetInteger("punchLoopState") == 3 && Transitions.Time(a) > 0.1f)
            .On("punchLoopRecover", "idle", a => a.GetInteger("punchLoopState") == 0 && Transitions.Time(a) > 0.1f)
            .On("punchLoopRecover", "punchLoopActive", a => Transitions.Time(a) > 0.1f)
            .On("punchLoopUppercut", "idle", a => Transitions.Time(a) > 0.3f);
        return general;
    }

    static Boss3StateMachine Boss3(out Image lifeBar)
    {
        BoxCollider2D fire = null;
        Boss3StateMachine boss = EnemyScene.LayOutBoss<Boss3StateMachine, Boss3TriggerHandler, EnemyDetectionHandler>("boss3flamen_wrapper", new Vector2(1.5f, 0f), out lifeBar, b =>
        {
            b.GetComponent<Animator>().SetInteger("bossMaxLife", 150);
            fire = EnemyScene.Box(b.gameObject, "flame", new Vector2(-0.9f, 0.8f), new Vector2(0.8f, 0.3f), false, "EnemyWeapon");
            fire.gameObject.AddComponent<Animator>();
            fire.gameObject.AddComponent<Boss3Flame>();
        });
        // The flame's own controller: its clip lights the hit box.
        new Transitions(fire.GetComponent<Animator>(), "boss3flameOff")
            .State("boss3flame", new Clip(a => fire.enabled = true, a => fire.enabled = false))
            .On("boss3flame", "boss3flameOff", a => Transitions.Time(a) > 0.6f);
        EnemyScene.Regular(boss)
            .State("idle", new Boss3Idle())
            .State("lanceFlammeStartup", new Boss3LanceFlammeStartup())
            .State("lanceFlammeActive", new Boss3LanceFlammeActive())
            .State("glissade", new Boss3GlissadeTriggerAdjustement())
            .OnFirst("idle", "lanceFlammeStartup", a => a.GetBool("punch"))
            .On("lanceFlammeStartup", "lanceFlammeActive", a => Transitions.Time(a) > 0.3f)
            .On("lanceFlammeActive", "idle", a => Transitions.Time(a) > 0.7f)
            .On(null, "glissade", a => a.GetBool("glissade"))
            .On("Glissade_3recover", "idle", a => Transitions.Time(a) > 0.3f);
        return boss;
    }

    static Boss5StateMachine Boss5(float x, out Image lifeBar)
    {
        Boss5StateMachine boss = EnemyScene.LayOutBoss<Boss5StateMachine, Boss5TriggerHandler, Boss5DetectionHandler>("boss5_wrapper", new Vector2(x, 0f), out lifeBar, b =>
        {
            b.GetComponent<Animator>().SetInteger("bossMaxLife", 175);
            EnemyScene.Box(b.gameObject, "parryTrigger", new Vector2(-0.3f, 0.6f), new Vector2(0.6f, 1.2f), false).gameObject.AddComponent<Boss5ParryTrigger>();
            BoxCollider2D sword = EnemyScene.Box(b.gameObject, "weapon", new Vector2(-0.8f, 0.8f), new Vector2(0.7f, 0.2f), false, "EnemyWeapon");
            sword.gameObject.AddComponent<SpriteRenderer>();
            sword.gameObject.AddComponent<Weapon>();
        });
        // The sword's hit box is live while the slashes and spins play.
        Clip blade = new Clip(a => boss.WeaponTrigger.enabled = true, a => boss.WeaponTrigger.enabled = false);
        EnemyScene.Regular(boss)
            .State("idle", new Boss5Idle())
            .State("punch", new Boss5Punch(), blade)
            .State("spinStartup", new Boss5SpinStartup())
            .State("spinVertical", new Boss5VerticalSpin(), blade)
            .State("spinHorizontal", new Boss5HorizontalSpin(), blade)
            .State("spinRecover", new Boss5SpinRecover())
            .State("parry", new Boss5Parry())
            .State("counterAttackStartup", new Boss5CounterAttackStartup())
            .State("counterAttack", blade)
            .State("counterAttackRecover", new Boss5CounterAttackRecover())
            .OnFirst("idle", "spinStartup", a => a.GetBool("spinVertical") || a.GetBool("spinHorizontal"))
            .OnFirst(null, "parry", a => a.GetBool("parry"))
            .On("spinStartup", "spinVertical", a => a.GetBool("spinVertical") && Transitions.Time(a) > 0.2f)
            .On("spinStartup", "spinHorizontal", a => Transitions.Time(a) > 0.2f)
            .On("spinVertical", "spinRecover", a => Transitions.Time(a) > 0.6f)
            .On("spinHorizontal", "spinRecover", a => Transitions.Time(a) > 0.6f)
            .On("spinRecover", "idle", a => Transitions.Time(a) > 0.3f)
            .On("parry", "counterAttackStartup", a => a.GetBool("counterAttack"))
            .On("parry", "idle", a => Transitions.Time(a) > 1.5f)
            .On("counterAttackStartup", "counterAttack", a => Transitions.Time(a) > 0.3f)
            .On("counterAttack", "counterAttackRecover", a => Transitions.Time(a) > 0.3f)
            .On("counterAttackRecover", "idle", a => Transitions.Time(a) > 0.3f);
        return boss;
    }

    static Boss1StateMachine Boss1(Vector2 position, out Image lifeBar)
    {
        Boss1StateMachine boss = EnemyScene.LayOutBoss<Boss1StateMachine, Boss1TriggerHandler, Boss1DetectionHandler>("boss1_wrapper", position, out lifeBar);
        boss.KickTrigger.offset = new Vector2(0f, 0.5f);
        boss.KickTrigger.size = new Vector2(1f, 0.4f);
        // The dash's root motion: the body runs ahead of the wrapper, which catches up at its end.
        Clip dash = new Clip(null, null, a => a.transform.localPosition += new Vector3(-3f * UnityEngine.Time.deltaTime, 0f, 0f));
        EnemyScene.Regular(boss)
            .State("idle", new Boss1Idle())
            .State("punch", new Boss1DashPunch(), dash)
            .State("dashPunchEnd", new Boss1DashPunchEnd())
            .State("crushingJump_desc", new Boss1CrushingJumpDESC())
            .OnFirst("punch", "dashPunchEnd", a => Transitions.Time(a) > 0.3f)
            .On("dashPunchEnd", "idle", a => Transitions.Time(a) > 0.1f)
            .On("crushingJump_recover", "idle", a => Transitions.Time(a) > 0.3f);
        return boss;
    }
}
