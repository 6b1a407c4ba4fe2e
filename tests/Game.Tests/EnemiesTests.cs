/*
 * Tests that each enemy type's controller, laid out by EnemyScene, fights the hero to the end, and
 * that the stage 3_2 choper boss fight plays out. Each test builds a stage with the hero at pad 0,
 * adds one or more enemies, and wires each enemy's animator with `Transitions`: the shared Regular
 * states plus that enemy's own move states. The test then advances the engine frame by frame,
 * either by pad input or through EnemyScene's Punch and FightToTheEnd, and asserts on life, state
 * and phase. Strike, Raft and Prisoner are the helpers these tests share.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SceneParts;

public class EnemiesTests : EngineTest
{
    [Fact]
    public void GuardWalksToTheHeroPunchesHimAndDiesUnderHisPunches()
    {
        PlayableChar hero = EnemyScene.LayOutStage(new Vector2(-2f, 0f));
        // The guard starts 3.5 units right of the hero, so FightToTheEnd can see it close the gap
        // by more than the 0.5 it requires.
        EnemyStateMachine guard = EnemyScene.LayOutEnemy<EnemyStateMachine, EnemyTriggerHandler, EnemyDetectionHandler>("guard_wrapper", new Vector2(1.5f, 0f));
        EnemyScene.Regular(guard);
        Assert.Same(hero, guard.AttachedPlayer);
        // The linker counts this one enemy now, and FightToTheEnd expects it to count zero once
        // the guard is gone.
        Assert.Equal(1, Linker.RemainingEnemies());

        // No ownMove is given, so any damage to the hero counts as the guard's attack.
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
        // Only 1.5 units from the hero, close enough for his jump to reach the prisoner.
        PrisonnierStateMachine prisoner = Prisoner(new Vector2(-0.5f, 0f));
        // One frame first, so the scene's components have started before any input arrives.
        EngineHost.Frame();
        // Both controls stay held to the end of the test and are never released.
        EngineHost.SetPadControl(0, "DPadRight", 1f);
        EngineHost.SetPadControl(0, "Action1", 1f);
        // RunUntil gives up after 1 s, so the condition is asserted again afterwards.
        RunUntil(() => hero.IsFalling, 1f);
        Assert.True(hero.IsFalling);
        // The save starts the hero at 100 HP, so this checks that exactly one uppercut landed:
        // with 20 uppercut damage, Life would be 80.
        Assert.Equal(100 - prisoner._uppercutDamages, hero.Life);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void CookChargesTheHeroDownWithHisLariatAndDiesUnderHisPunches()
    {
        PlayableChar hero = EnemyScene.LayOutStage(new Vector2(-2f, 0f));
        // LayOutEnemy runs the callback before it activates the wrapper, so the speed is in place
        // before the cook's first frame.
        CuisinierStateMachine cook = EnemyScene.LayOutEnemy<CuisinierStateMachine, CuisinierTriggerHandler, EnemyDetectionHandler>(
            "cuisinier_wrapper", new Vector2(1.5f, 0f), c => c._vitessePos = 1f);
        // The lariat state can be entered from any state while the "lariat" bool is set, and it
        // returns to idle once that bool clears.
        EnemyScene.Regular(cook)
            .State("lariat", new CuisinierLariatTriggerAdjustement())
            .On(null, "lariat", a => a.GetBool("lariat"))
            .On("lariat", "idle", a => !a.GetBool("lariat"));
        // FightToTheEnd reads this condition only on frames where the hero is already below 100
        // HP.
        EnemyScene.FightToTheEnd(hero, cook, () => cook.IsPerformingLariat && hero.IsFalling);
    }

    [Fact]
    public void APunchedCookTradesPlacesWithTheGuardWaitingInPosition4()
    {
        PlayableChar hero = EnemyScene.LayOutStage(new Vector2(-2f, 0f));
        // The cook is 0.7 units from the hero, inside the 0.9 reach at which Punch strikes without
        // walking first.
        CuisinierStateMachine cook = EnemyScene.LayOutEnemy<CuisinierStateMachine, CuisinierTriggerHandler, EnemyDetectionHandler>("cuisinier_wrapper", new Vector2(-1.3f, 0f));
        EnemyScene.Regular(cook);
        EnemyStateMachine[] guards = new[] { 2.5f, 3f }.Select(x => EnemyScene.LayOutEnemy<EnemyStateMachine, EnemyTriggerHandler, EnemyDetectionHandler>("guard" + x + "_wrapper", new Vector2(x, 0f))).ToArray();
        foreach (EnemyStateMachine guard in guards) EnemyScene.Regular(guard);
        // Set after layout but before the first frame runs.
        guards[1].TypePosPassif = 4;
        EngineHost.Frame();
        // After one frame, the cook and the nearer guard are active, and the guard given position
        // 4 is not.
        Assert.True(cook.IsActif && guards[0].IsActif && !guards[1].IsActif);

        // At most 10 punches, stopping as soon as the cook is no longer active.
        for (int i = 0; i < 10 && cook.IsActif; i++) EnemyScene.Punch(hero, cook);
        Assert.False(cook.IsActif);
        Assert.True(guards[1].IsActif);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void BrigandDiveKicksTheHeroDownAndDiesUnderHisPunches()
    {
        PlayableChar hero = EnemyScene.LayOutStage(new Vector2(-2f, 0f));
        BrigandStateMachine brigand = EnemyScene.LayOutEnemy<BrigandStateMachine, EnemyTriggerHandler, EnemyDetectionHandler>("brigand_wrapper", new Vector2(1f, 0f));
        // A dive kick cannot start again while the brigand is still in jump_recover, which hands
        // back to idle after 0.2 s.
        EnemyScene.Regular(brigand)
            .State("diveKick", new BrigandDiveKick())
            .State("jump_recover", new BrigandJumpRecover(), new EnemyStartJump(), new EnemyEndJump())
            .On(null, "diveKick", a => a.GetBool("diveKick") && !Transitions.In(a, "jump_recover"))
            .On("jump_recover", "idle", a => Transitions.Time(a) > 0.2f);
        // A running dive-kick cooldown together with the hero falling from the air shows that the
        // kick is what hurt him.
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

    [Fact]
    public void ChoperComesInDropsGuardsOnTheRaftTakesPunchesAndAtLifeZeroFliesOffAndIsCountedOut()
    {
        // Set by the Raft callback, which runs before the camera wakes.
        Transform choper = null;
        // Each of the hero's punches does 20 damage here, instead of the default 3.
        PlayableChar hero = EnemyScene.LayOutStage<CameraStage_3_2>(new Vector2(0f, -0.7f), 20, stage => choper = Raft(stage));
        CameraStage_3_2 stage = Camera.main.GetComponent<CameraStage_3_2>();
        Image lifeBar = GameObject.Find("BossLifeBar").GetComponent<Image>();
        // Allows up to 10 s, then checks that the phase stopped at exactly 7.
        RunUntil(() => stage.playPhase >= 7, 10f);
        Assert.Equal(7, stage.playPhase);
        // Raft leaves the sprite disabled, so it is on only once the stage has shown the choper.
        Assert.True(choper.GetComponent<SpriteRenderer>().enabled);

        RunUntil(() => GameObject.Find("enemy3_wrapper") != null, 10f);
        EnemyStateMachine guard = GameObject.Find("enemy3_wrapper/animator").GetComponent<EnemyStateMachine>();
        RunUntil(() => guard.enabled, 10f);
        // A dropped guard rides on the raft: it is parented to the stage's movingGround.
        Assert.Same(stage.movingGround.transform, guard.Wrapper.transform.parent);
        Assert.Same(hero, guard.AttachedPlayer);

        // The hero hits the choper while it hovers low to drop guards, and fights the guards
        // otherwise, until it comes back (fewer than four are left).
        BoxCollider2D body = choper.GetComponent<BoxCollider2D>();
        // At most 400 rounds, each doing one action; the loop ends early once the boss bar's x
        // scale reaches 0.
        for (int i = 0; i < 400 && lifeBar.rectTransform.localScale.x > 0f; i++)
        {
            // Picks the enabled enemy whose x is closest to the hero's.
            EnemyStateMachine near = GameObject.FindGameObjectsWithTag("enemy").Select(e => e.GetComponent<EnemyStateMachine>())
                .Where(e => e.enabled).OrderBy(e => Mathf.Abs(e.WrapperPosition.x - hero.WrapperPosition.x)).FirstOrDefault();
            // The choper's box collider is enabled only while it can be hit, and striking it takes
            // priority over the guards.
            if (body.enabled) Strike(hero, choper);
            else if (near) EnemyScene.Punch(hero, near);
            else EngineHost.Frame();
        }
        Assert.Equal(0f, lifeBar.rectTransform.localScale.x);

        // At life 0 it flies up off screen, explodes and is gone 5 s later, with its rotor sound
        // and the music; the guards left have no life.
        GameObject explosion = choper.GetChild(0).gameObject;
        RunUntil(() => explosion.activeSelf, 10f);
        // Its y minus 1.5 must be at or above the camera's top edge: with the camera at y 0 and
        // orthographic size 1.57, that means y of at least 3.07.
        Assert.True(choper.position.y - 1.5f >= stage.transform.position.y + Camera.main.orthographicSize);
        Assert.False(stage.audioSource.isPlaying);
        Assert.False(stage.soundManager.musiqueAudioSource.isPlaying);
        Run(5f);
        // The extra frame lets the destroyed choper test false through Unity's object bool
        // conversion.
        EngineHost.Frame();
        Assert.False(choper);
        // Phase 71 follows the choper's exit; then phase 121 follows the last guards' deaths.
        Assert.Equal(71, stage.playPhase);
        EnemyStateMachine[] left = GameObject.FindGameObjectsWithTag("enemy").Select(e => e.GetComponent<EnemyStateMachine>()).ToArray();
        Assert.All(left, g => Assert.Equal(0, g.Life));

        // One blow each ends the last fight; the stage then fades out.
        foreach (EnemyStateMachine g in left) EnemyScene.PunchUntilGone(hero, g);
        RunUntil(() => stage.playPhase >= 121, 10f);
        Assert.Equal(121, stage.playPhase);
        Assert.Empty(EngineHost.Exceptions);
    }

    // The hero walks to the right of the choper, faces it and punches.
    static void Strike(PlayableChar hero, Transform choper)
    {
        // The striking spot is 0.6 units right of the choper: with the choper at x -0.8, that is
        // -0.2.
        float spot = choper.position.x + 0.6f;
        // The direction is chosen once, from where the hero starts.
        string side = hero.WrapperPosition.x > spot ? "DPadLeft" : "DPadRight";
        // At most 120 frames, stopping when the hero is within 0.05 units of the spot.
        for (int i = 0; i < 120 && Mathf.Abs(hero.WrapperPosition.x - spot) > 0.05f; i++)
        {
            EngineHost.SetPadControl(0, side, 1f);
            EngineHost.Frame();
        }
        EngineHost.SetPadControl(0, side, 0f);
        // After walking in, the hero taps left so that he faces the choper.
        PressPad("DPadLeft", 0);
        // With no target, Punch only waits for the hero to be idle and presses Action3.
        EnemyScene.Punch(hero);
    }

    // Stage 3_2 as CameraStage_3_2 finds it (raft, water zones far off, boss bar, scenery, fade),
    // the guard prefab the choper carries (with EnemyCinematic and a weapon sprite), and the choper,
    // hidden until the stage shows it, hittable (box down to the deck) while its spawn state runs.
    static Transform Raft(CameraStage_3_2 stage)
    {
        stage.copter = new AudioClip { name = "copter" };
        stage.gameObject.AddComponent<AudioSource>();
        // This camera size also sets the top edge that the choper's exit is checked against.
        stage.GetComponent<Camera>().orthographicSize = 1.57f;
        GameObject.Find("SoundManager").GetComponent<SoundManager>().splashes = new[] { new AudioClip { name = "splash" } };
        Fade(Color.clear);
        // The water zones sit at x ±9, far from where the fight takes place.
        new GameObject("waterZoneLeft").AddComponent<BoxCollider2D>().transform.position = new Vector3(-9f, 0f, 0f);
        new GameObject("waterZoneRight").AddComponent<BoxCollider2D>().transform.position = new Vector3(9f, 0f, 0f);
        // The test finds this bar by the name "BossLifeBar".
        GameObject bar = Child(new GameObject("BossUI"), "BossLifeBar");
        bar.AddComponent<RectTransform>();
        bar.AddComponent<Image>();
        new GameObject("cutsceneEnd_01").AddComponent<SpriteRenderer>();
        new GameObject("cutsceneEnd_02").AddComponent<SpriteRenderer>();
        // The scenery's moving parts are left disabled, so only the boss logic runs.
        new GameObject("radeau_sans_eau_3_2").AddComponent<Animator>().enabled = false;
        GameObject raft = new GameObject("movingGround");
        MovingGroundOnWater bobbing = raft.AddComponent<MovingGroundOnWater>();
        bobbing.speedX = bobbing.speedY = 0.001f;
        bobbing.enabled = false;
        raft.AddComponent<MovingGroundEndGame>().enabled = false;
        GameObject water = new GameObject("waterMeshRenderer");
        water.AddComponent<Renderer>();
        water.AddComponent<AnimatedMesh>().enabled = false;
        GameObject wall = new GameObject("murFond_3_2Mesh");
        wall.AddComponent<Renderer>();
        wall.AddComponent<AutoScrollX>().enabled = false;

        // The guard is laid out under this holder as the prefab the choper carries, not as a live
        // enemy.
        Transform prefabs = Prefab("guards").transform;
        EnemyStateMachine guard = EnemyScene.LayOutEnemy<EnemyStateMachine, EnemyTriggerHandler, EnemyDetectionHandler>("guard", Vector2.zero, g =>
        {
            g.gameObject.AddComponent<EnemyCinematic>().enabled = false;
            Child(g.gameObject, "weapon").AddComponent<Weapon>().gameObject.AddComponent<SpriteRenderer>();
        }, prefabs: prefabs);
        // Eight entries: seven nulls, then the guard's wrapper at index 7.
        GameObject.Find("GlobalDataManager").GetComponent<EnemiesModel>().guardians1star = new GameObject[7].Append(guard.transform.parent.gameObject).ToArray();

        GameObject choper = new GameObject("choper");
        // The choper starts at the high point of its spawn clip.
        choper.transform.position = new Vector3(-0.8f, 3f, 0f);
        Child(choper, "explosion").SetActive(false);
        choper.AddComponent<SpriteRenderer>().enabled = false;
        choper.AddComponent<Animator>().enabled = false;
        BoxCollider2D body = choper.AddComponent<BoxCollider2D>();
        body.isTrigger = true;
        // The box spans from 1.9 below the choper up to 0.1 above it: at the drop point y 1.5,
        // that covers y -0.4 to 1.6.
        body.offset = new Vector2(0f, -0.9f);
        body.size = new Vector2(1f, 2f);
        // The box stays disabled until the stage's spawn behaviour turns it on.
        body.enabled = false;
        choper.AddComponent<Choper>().explosionSound = new AudioClip { name = "explosion" };
        // The spawn clip: down to the drop point in 0.5 s, hovering there, back up on leaving. Each
        // guard it brings gets its controller: the jump on jumpPhase 1, the landing, then idle.
        Vector3 high = new Vector3(-0.8f, 3f, 0f), drop = new Vector3(-0.8f, 1.5f, 0f);
        // The choper's animator starts in "fly"; it enters "spawn" when the "spawn" bool is set,
        // and returns to "fly" after 2.5 s.
        new Transitions(choper.GetComponent<Animator>(), "fly")
            .State("spawn", new ChoperSpwanEnemies(), new Clip(a =>
            {
                // Each guard found under the choper gets its controller here, with the jump and
                // jump_recover states added.
                foreach (EnemyStateMachine carried in a.GetComponentsInChildren<EnemyStateMachine>())
                    EnemyScene.Regular(carried)
                        .State("jump", new Jump(), new EnemyStartJump())
                        .State("jump_recover", new JumpRecover(), new EnemyEndJump())
                        .OnFirst(null, "jump", g => g.GetInteger("jumpPhase") == 1)
                        .On("jump_recover", "idle", g => Transitions.Time(g) > 0.2f);
            }, a => a.transform.localPosition = high,
            a => a.transform.localPosition = Transitions.Time(a) < 0.5f ? high + (drop - high) * (Transitions.Time(a) / 0.5f) : drop))
            .On("fly", "spawn", a => a.GetBool("spawn"))
            .On("spawn", "fly", a => Transitions.Time(a) > 2.5f);
        return choper.transform;
    }

    /// <summary>
    /// The prisoner uses the Regular controller with its own punch, plus an uppercut that can start
    /// from any state and returns to idle after 0.4 s.
    /// </summary>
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
