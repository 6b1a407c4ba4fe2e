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
