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

        EnemyScene.FightToTheEnd(hero, guard);
    }

    [Fact]
    public void PrisonerWalksToTheHeroPunchesHimAndDiesUnderHisPunches()
    {
        PlayableChar hero = EnemyScene.LayOutStage(new Vector2(-2f, 0f));
        EnemyScene.FightToTheEnd(hero, Prisoner(new Vector2(1.5f, 0f)));
    }

    [Fact]
    public void PrisonerUppercutsAHeroJumpingAtHimAndKnocksHimDown()
    {
        PlayableChar hero = EnemyScene.LayOutStage(new Vector2(-2f, 0f));
        PrisonnierStateMachine prisoner = Prisoner(new Vector2(-0.5f, 0f));
        EngineHost.Frame();
        EngineHost.SetPadControl(0, "DPadRight", 1f);
        EngineHost.SetPadControl(0, "Action1", 1f);
        for (int i = 0; i < 60 && !hero.IsFalling; i++) EngineHost.Frame();
        Assert.True(hero.IsFalling);
        Assert.Equal(100 - prisoner._uppercutDamages, hero.Life);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void CookChargesTheHeroDownWithHisLariatAndDiesUnderHisPunches()
    {
        PlayableChar hero = EnemyScene.LayOutStage(new Vector2(-2f, 0f));
        CuisinierStateMachine cook = EnemyScene.LayOutEnemy<CuisinierStateMachine, CuisinierTriggerHandler, EnemyDetectionHandler>(
            "cuisinier_wrapper", new Vector2(1.5f, 0f), c => c._vitessePos = 1f);
        EnemyScene.Regular(cook)
            .State("lariat", new CuisinierLariatTriggerAdjustement())
            .On(null, "lariat", a => a.GetBool("lariat"))
            .On("lariat", "idle", a => !a.GetBool("lariat"));
        EnemyScene.FightToTheEnd(hero, cook, () => cook.IsPerformingLariat && hero.IsFalling);
    }

    [Fact]
    public void BrigandDiveKicksTheHeroDownAndDiesUnderHisPunches()
    {
        PlayableChar hero = EnemyScene.LayOutStage(new Vector2(-2f, 0f));
        BrigandStateMachine brigand = EnemyScene.LayOutEnemy<BrigandStateMachine, EnemyTriggerHandler, EnemyDetectionHandler>("brigand_wrapper", new Vector2(1f, 0f));
        EnemyScene.Regular(brigand)
            .State("diveKick", new BrigandDiveKick())
            .State("jump_recover", new BrigandJumpRecover(), new EnemyStartJump(), new EnemyEndJump())
            .On(null, "diveKick", a => a.GetBool("diveKick") && !a.GetCurrentAnimatorStateInfo(0).IsName("jump_recover"))
            .On("jump_recover", "idle", a => Transitions.Time(a) > 0.2f);
        EnemyScene.FightToTheEnd(hero, brigand, () => brigand.diveKickCD > 0 && hero.IsFallingFromAir);
    }

    [Fact]
    public void RastaSlidesTheHeroDownAndDiesUnderHisPunches()
    {
        PlayableChar hero = EnemyScene.LayOutStage(new Vector2(-2f, 0f));
        RastaStateMachine rasta = EnemyScene.LayOutEnemy<RastaStateMachine, RastaTriggerHandler, EnemyDetectionHandler>("rasta_wrapper", new Vector2(1.5f, 0f));
        EnemyScene.Regular(rasta)
            .State("glissade", new RastaGlissadeTriggerAdjustement())
            .On(null, "glissade", a => a.GetBool("glissade"));
        EnemyScene.FightToTheEnd(hero, rasta, () => rasta.IsPerformingGlissade && hero.IsFalling);
    }

    static PrisonnierStateMachine Prisoner(Vector2 position)
    {
        PrisonnierStateMachine prisoner = EnemyScene.LayOutEnemy<PrisonnierStateMachine, EnemyTriggerHandler, EnemyDetectionHandler>("prisonnier_wrapper", position);
        EnemyScene.Regular(prisoner)
            .State("punch", new PrisonnierPunch2TriggerAdjustement())
            .State("uppercut", new PrisonnierUppercut())
            .On(null, "uppercut", a => a.GetBool("uppercut"))
            .On("uppercut", "idle", a => Transitions.Time(a) > 0.4f);
        return prisoner;
    }
}
