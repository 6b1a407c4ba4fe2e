using UnityEngine;
using Xunit;

public class EnemiesTests : EngineTest
{
    [Fact]
    public void GuardWalksToTheHeroPunchesHimAndDiesUnderHisPunches()
    {
        PlayableChar hero = EnemyScene.LayOutStage(new Vector2(-2f, 0f));
        EnemyStateMachine guard = EnemyScene.LayOutEnemy<EnemyStateMachine, EnemyTriggerHandler, EnemyDetectionHandler>("guard_wrapper", new Vector2(1.5f, 0f));
        EnemyScene.Regular(guard);
        Assert.Same(hero, guard.AttachedPlayer);
        Assert.Equal(1, EnemyScene.Linker.RemainingEnemies());

        float start = guard.WrapperPosition.x;
        for (int i = 0; i < 1200 && hero.Life == 100; i++) EngineHost.Frame();
        Assert.True(guard.WrapperPosition.x < start - 2f);
        Assert.True(hero.Life < 100);

        EnemyScene.Punch(hero);
        Assert.True(guard.Life < 15);
        EnemyScene.PunchUntilGone(hero, guard);
        Assert.False(guard);
        Assert.Equal(15f, hero.FuryPoints);
        Assert.True(hero.Score > 0);
        Assert.Equal(0, EnemyScene.Linker.RemainingEnemies());
        Assert.Empty(EngineHost.Exceptions);
    }
}
