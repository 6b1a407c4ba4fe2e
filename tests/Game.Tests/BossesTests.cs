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
