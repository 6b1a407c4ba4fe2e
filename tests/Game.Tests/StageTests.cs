/*
 * Each test lays out a stage with StageScene.LayOut and runs a second of frames so the heroes
 * spawn from the save. It then drives them with key and pad presses through EngineHost. The
 * controllers have no transitions here, so after each press the test calls StageScene.Play to
 * enter the state the controller would reach, and asserts on the characters, the stage and the UI.
 * KnockedOutByAGuard serves both cases of the KO test. Fight and Hold act as a scripted player
 * through a stage's waves. Every test ends by asserting that EngineHost.Exceptions is empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static SceneParts;

// A hero playing a CameraMoves stage, and a whole stage's progression.
public class StageTests : EngineTest
{
    /// <summary>
    /// The four arrows that move the hero; Hold sets all four on every frame it runs.
    /// </summary>
    const KeyCode Left = KeyCode.LeftArrow, Right = KeyCode.RightArrow, Up = KeyCode.UpArrow, Down = KeyCode.DownArrow;

    /// <summary>
    /// Sign of a displacement with a dead zone of 0.1, so small drift on the axis not walked counts
    /// as none: 0.05 gives 0, 0.4 gives 1 and -0.3 gives -1.
    /// </summary>
    static int Sign(float v) => v > 0.1f ? 1 : v < -0.1f ? -1 : 0;

    [Fact]
    public void HeroesFromTheSaveSpawnAndOneWalksEightWaysJumpsAndDashes()
    {
        // Two-player save whose values are read back from both spawned heroes below.
        var save = new SaveData("Campagne2Player", 2) { P1_HP = 150, P1_fury = 80f, P1_score = 1200, P2_HP = 120, P2_score = 300 };
        save.SetLifesAndContinues(4, 2);
        // The assertion below expects model 2 to spawn the "viking" prefab for player 1 and model
        // 3 the "perso3" one for player 2, since each hero's sprite carries its prefab's name.
        save.SetModels(2, 3);
        CameraMoves stage = StageScene.LayOut<CameraMoves>(save, new Vector2(-1f, -0.7f), 6f);
        // Player looks heroes up as "playerN_wrapper/animator", which exists only once the stage
        // has spawned them during these frames.
        Run(1f);
        PlayableChar hero = StageScene.Player(1), second = StageScene.Player(2);
        Assert.Equal(("viking", "perso3"), (hero.CharRenderer.sprite.name, second.CharRenderer.sprite.name));
        Assert.Equal((150, 80f, 1200, 4, 2), (hero.Life, hero.FuryPoints, hero.Score, hero.Lifes, hero.Continues));
        Assert.Equal((120, 300, 4, 2), (second.Life, second.Score, second.Lifes, second.Continues));
        // Entering idle runs its state behaviours (Idle, PlayableStand), which the hero's input
        // handling is tested through from here on.
        StageScene.Play(hero, "idle");

        // The eight directions, each with the expected signs of x and y movement and the arrows
        // held for it.
        foreach ((int dx, int dy, KeyCode[] keys) in new[] { (1, 0, new[] { Right }), (-1, 0, new[] { Left }), (0, 1, new[] { Up }),
            (0, -1, new[] { Down }), (1, 1, new[] { Right, Up }), (-1, 1, new[] { Left, Up }), (1, -1, new[] { Right, Down }), (-1, -1, new[] { Left, Down }) })
        {
            Vector3 start = hero.WrapperPosition;
            foreach (KeyCode key in keys) EngineHost.SetKey(key, true);
            // The frame with the keys down only makes the hero report IsWalking; walk is then
            // played as the controller would on that flag.
            EngineHost.Frame();
            Assert.True(hero.IsWalking);
            StageScene.Play(hero, "walk");
            Run(0.25f);
            // Release and return to idle so the next direction starts from rest and its
            // displacement is measured alone.
            foreach (KeyCode key in keys) EngineHost.SetKey(key, false);
            EngineHost.Frame();
            StageScene.Play(hero, "idle");
            Vector3 moved = hero.WrapperPosition - start;
            Assert.Equal((dx, dy), (Sign(moved.x), Sign(moved.y)));
        }

        // Jump: up and back down through the jump states, landing on the ground phase again.
        Press(KeyCode.D);
        // The D press sets the jump phase to 1, the value the controller starts the jump on.
        Assert.Equal(1, hero.JumpPhase);
        StageScene.Play(hero, "jumpStartup");
        StageScene.Play(hero, "jump");
        float top = 0f;
        // At most 120 frames, keeping the highest Hauteur seen until the hero reaches phase 3, the
        // landing.
        for (int i = 0; i < 120 && hero.JumpPhase != 3; i++)
        {
            EngineHost.Frame();
            top = Mathf.Max(top, hero.Hauteur);
        }
        Assert.InRange(top, 1f, 1.2f);
        // The test does not play jump_recover, so the hero's own code is expected to have entered
        // it on landing.
        EngineHost.Frame();
        Assert.True(hero.CharAnimator.GetCurrentAnimatorStateInfo(0).IsName("jump_recover"));
        StageScene.Play(hero, "idle");
        Assert.Equal(0, hero.JumpPhase);

        // Dash: a double tap of right within 0.3 s, then right held: three times the walk speed.
        Press(Right);
        // The first tap alone leaves DashState at 0; the second press comes two frames later, well
        // inside the double-tap window.
        Assert.Equal(0, hero.DashState);
        EngineHost.SetKey(Right, true);
        EngineHost.Frame();
        Assert.Equal((int)DashStateEnum.clickingRight, hero.DashState);
        StageScene.Play(hero, "run");
        float x = hero.WrapperPosition.x;
        Run(1f);
        // One second of running is expected to cover 3.4 to 3.7 units, a range that leaves room
        // for frame rounding.
        Assert.InRange(hero.WrapperPosition.x - x, 3.4f, 3.7f);
        // The camera follows the leading player forward, its left limit with it (no going back).
        Assert.InRange(Camera.main.transform.position.x, 1f, 2f);
        // The left limit is expected to equal the camera's x exactly, so it is dragged along
        // rather than kept at its laid-out 0.
        Assert.Equal(Camera.main.transform.position.x, stage.LimitCameraLeft);
        EngineHost.SetKey(Right, false);
        EngineHost.Frame();
        // Releasing the held arrow ends the dash.
        Assert.Equal(0, hero.DashState);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void PunchThenKickOnAGuardLowerItsLifeAddScoreAndComboAndTheKillGivesFury()
    {
        // Model 1, life 200, no fury, score 100, three lives and one continue.
        CameraMoves stage = StageScene.LayOut<CameraMoves>(StageScene.Save(1, 200, 0f, 100, 3, 1), new Vector2(-1f, -0.7f), 6f);
        Run(1f);
        PlayableChar hero = StageScene.Player(1);
        StageScene.Play(hero, "idle");
        // The hero stands at x -1, so its punch box (offset 0.35, width 0.35) spans x -0.825 to
        // -0.475. The guard's hurt box spans -0.65 to -0.35, the lane is the same (y -0.7), and
        // the hit lands without moving.
        EnemyStateMachine guard = StageScene.SpawnGuard(stage, -0.5f, -0.7f);
        // Life 4 and attack 4 come from the guard prefab's fields, and the linker counts this one
        // enemy.
        Assert.Equal((4, 4, 1), (guard.Life, guard.Attack, stage.linker.RemainingEnemies()));

        Press(KeyCode.A);
        Assert.True(hero.IsPunching);
        StageScene.Play(hero, "punchStart");
        StageScene.Play(hero, "punch");
        EngineHost.Frame();
        // The punch takes 3 life (4 to 1) and adds 5 to the score (100 to 105), starting a combo
        // of 1.
        Assert.Equal((1, 105, 1), (guard.Life, hero.Score, hero.Combo));
        Assert.True(guard.IsHit);

        // A kick pressed during the punch chains the combo: recover, then the kick.
        Press(KeyCode.S);
        // Pressing S during the punch only raises the animator's kick flag and hit counters; the
        // test then plays the chain the controller would take.
        Assert.True(hero.CharAnimator.GetBool("kick"));
        Assert.Equal((0, 1), (hero.CharAnimator.GetInteger("hitNum0"), hero.CharAnimator.GetInteger("hitNum1")));
        StageScene.Play(hero, "punchRecover");
        StageScene.Play(hero, "kickStart");
        StageScene.Play(hero, "kickActive");
        EngineHost.Frame();
        // The kick takes 4 (1 to -3, life is allowed below zero), adds another 5 and raises the
        // combo to 2.
        Assert.Equal((-3, 110, 2), (guard.Life, hero.Score, hero.Combo));
        Run(0.2f);
        Assert.True(guard.IsFalling);
        StageScene.Play(hero, "kickRecover");
        StageScene.Play(hero, "idle");

        // Knocked down with no life left, the guard dies: the kill gives fury and leaves the wave.
        StageScene.Play(guard, "fall");
        // The guard is at life -3, so the fall is expected to end with IsDying within 1.5 s.
        Run(1.5f);
        Assert.True(guard.IsDying);
        StageScene.Play(guard, "die");
        // The 20 fury points match the _furyGiven set on the guard prefab.
        Assert.Equal((20f, 1, 0), (hero.FuryPoints, hero.KillingSerie, stage.linker.RemainingEnemies()));
        StageScene.Play(guard, "idle");
        // Playing idle after die ends with the guard destroyed; the engine's overloaded == makes a
        // destroyed object compare equal to null.
        Assert.True(guard == null);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void HeldKickChargesAndFuryNeedsItsPointsThenHitsEveryEnemy()
    {
        // Fury starts at 190, ten short of the 200 a launch needs.
        CameraMoves stage = StageScene.LayOut<CameraMoves>(StageScene.Save(3, 200, 190f, 0, 3, 1), new Vector2(-1f, -0.7f), 6f);
        Run(1f);
        PlayableChar hero = StageScene.Player(1);
        StageScene.Play(hero, "idle");
        EnemyStateMachine guard = StageScene.SpawnGuard(stage, -0.5f, -0.7f);

        // Fury with fewer than 200 points: the press is ignored.
        Press(KeyCode.F);
        Assert.False(hero.Fury);
        Assert.Null(PlayableChar.FuryLaunched);
        Assert.Equal(190f, hero.FuryPoints);

        // A held kick charges two levels (0.7 s each, a spark at each); the release kicks at 3.4x.
        EngineHost.SetKey(KeyCode.S, true);
        EngineHost.Frame();
        Assert.True(hero.ChargeOn);
        StageScene.Play(hero, "chargeOn");
        Run(0.8f);
        // Starting from the hero's attack parameter 5, level 1 doubles it to 10 and level 2 gives
        // 17, that is 5 × 3.4.
        Assert.Equal((1, 10), (hero.ChargeLevel, hero.Attack));
        Run(0.8f);
        Assert.Equal((2, 17), (hero.ChargeLevel, hero.Attack));
        // The spark is a copy of the hero's eclairFX prefab "eclair".
        Assert.NotNull(GameObject.Find("eclair(Clone)"));
        EngineHost.SetKey(KeyCode.S, false);
        EngineHost.Frame();
        Assert.False(hero.ChargeOn);
        StageScene.Play(hero, "chargedKick");
        EngineHost.Frame();
        // The charged kick takes the full 17 off the guard's 4, leaving -13.
        Assert.Equal(4 - 17, guard.Life);
        StageScene.Play(hero, "idle");
        Assert.Equal(0, hero.ChargeLevel);
        Run(0.2f);
        StageScene.Play(guard, "fall");
        Run(1.5f);
        StageScene.Play(guard, "die");
        // The kill's 20 points bring 190 to exactly 200, the launch threshold.
        Assert.Equal(200f, hero.FuryPoints);

        // With 200 points fury launches (costs 60), and at its end every enemy takes 10.
        EnemyStateMachine other = StageScene.SpawnGuard(stage, 1f, -0.9f);
        Press(KeyCode.F);
        Assert.Same(hero, PlayableChar.FuryLaunched);
        // Launching takes 60 off 200, leaving 140.
        Assert.Equal(140f, hero.FuryPoints);
        StageScene.Play(hero, "fury");
        Assert.True(hero.FuryActivated);
        Run(3f);
        Assert.True(other.IsPaused);
        StageScene.Play(hero, "idle");
        Assert.Null(PlayableChar.FuryLaunched);
        Assert.Equal(4 - 10, other.Life);
        Assert.True(other.IsFalling);
        Assert.True(hero.Invincible);
        Run(1f);
        // After another second the points are expected between 120 and 130, below the 140 left at
        // launch.
        Assert.InRange(hero.FuryPoints, 120f, 130f);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void PickedUpWeaponHitsHarderWearsAndAPickUpWhileArmedThrowsIt()
    {
        CameraMoves stage = StageScene.LayOut<CameraMoves>(StageScene.Save(1, 200, 0f, 0, 3, 1), new Vector2(-1f, -0.7f), 6f);
        Run(1f);
        PlayableChar hero = StageScene.Player(1);
        StageScene.Play(hero, "idle");
        // The pickup is placed on the hero's wrapper, and one frame lets its triggers register the
        // overlap before E is pressed.
        WeaponOnTheGround naginata = StageScene.Weapon(GameObject.Find("weaponsGround").transform, 1);
        naginata.transform.position = hero.WrapperPosition;
        EngineHost.Frame();

        Press(KeyCode.E);
        // Type 1 and life 3 come from StageScene.Weapon's settings; picking it up destroys the
        // ground copy.
        Assert.Equal((1, 3), (hero.WeaponCarried, hero.WeaponLife));
        Assert.True(hero.IsPickingUpWeapon);
        Assert.True(naginata == null);
        StageScene.Play(hero, "pickUpWeapon");
        StageScene.Play(hero, "weapon_idle");
        Assert.False(hero.IsPickingUpWeapon);

        // The armed attack: naginata damage 7 plus the weapon bonus 5, and the weapon wears.
        EnemyStateMachine guard = StageScene.SpawnGuard(stage, -0.5f, -0.7f);
        Press(KeyCode.A);
        StageScene.Play(hero, "weaponActive");
        EngineHost.Frame();
        // 4 - 12 = -8 life, one wear off the weapon (3 to 2), and 5 points.
        Assert.Equal((4 - 12, 2, 5), (guard.Life, hero.WeaponLife, hero.Score));

        // PickUp with nothing underfoot while armed throws the weapon at the next guard in the lane:
        // it takes the weapon's Attack off and falls, and the weapon lands to be picked up again.
        GameObject.Find("weaponsModels").transform.GetChild(0).GetComponent<WeaponOnTheGround>().Attack = 2;
        // Next stands in the hero's lane (y -0.7), to the right where the throw goes.
        EnemyStateMachine next = StageScene.SpawnGuard(stage, 0.2f, -0.7f);
        StageScene.Play(hero, "weapon_idle");
        Press(KeyCode.E);
        Assert.True(hero.IsThrowingWeapon);
        StageScene.Play(hero, "weaponThrow");
        Assert.Equal(0, hero.WeaponCarried);
        StageScene.Play(hero, "idle");
        Assert.False(hero.IsThrowingWeapon);
        WeaponOnTheGround thrown = GameObject.Find("weaponsGround").GetComponentInChildren<WeaponOnTheGround>();
        Assert.True(RunUntil(() => next.IsFalling, 1f));
        Assert.Equal(4 - 2, next.Life);
        // isThrown clears on landing, and the landed weapon's sprite child is expected to be
        // untagged.
        Assert.True(RunUntil(() => !thrown.isThrown, 1f));
        Assert.Equal("Untagged", thrown.transform.GetChild(0).tag);
        Assert.True(thrown.transform.position.x > 0.2f);
        hero.Wrapper.transform.position = thrown.transform.position;
        EngineHost.Frame();
        Press(KeyCode.E);
        // The weapon is picked up again with one life left, one less than the 2 it was thrown
        // with.
        Assert.Equal((1, 1), (hero.WeaponCarried, hero.WeaponLife));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ABrokenCrateDropsALifePowerUpThatThePickUpTakes()
    {
        StageScene.LayOut<CameraMoves>(StageScene.Save(1, 100, 0f, 0, 3, 1), new Vector2(-1f, -0.7f), 6f);
        // The item prefab sits under the inactive prefab holder with its collider off, so only a
        // dropped copy can be touched; PowerUpLife adds 50.
        GameObject life = Box(New("lifeItem", StageScene.Prefabs), Vector2.zero, new Vector2(0.2f, 0.2f), true).gameObject;
        life.tag = "powerUpLife";
        life.AddComponent<SpriteRenderer>();
        life.GetComponent<BoxCollider2D>().enabled = false;
        life.AddComponent<PowerUpLife>().LifeModifier = 50;
        // The crate is built inactive so that every component and the item field are set before
        // its components' Awake and Start run on activation.
        GameObject crate = new GameObject("caisse_wrapper");
        crate.SetActive(false);
        Box(crate, new Vector2(0f, 0.25f), new Vector2(0.4f, 0.5f), true);
        Box(New("groundTrigger", crate.transform), Vector2.zero, new Vector2(0.5f, 0.12f), true);
        // z equals y, as SpawnGuard places enemies, so depth follows the lane.
        crate.transform.position = new Vector3(-0.5f, -0.7f, -0.7f);
        Animator animator = crate.AddComponent<Animator>();
        CaissePowerUp caisse = crate.AddComponent<CaissePowerUp>();
        caisse.item = life;
        crate.SetActive(true);
        Run(1f);
        PlayableChar hero = StageScene.Player(1);
        StageScene.Play(hero, "idle");

        Press(KeyCode.A);
        StageScene.Play(hero, "punchStart");
        StageScene.Play(hero, "punch");
        EngineHost.Frame();
        // The punch lands on the crate's box and raises its animator's destruct flag.
        Assert.True(animator.GetBool("destruct"));
        StageScene.Play(hero, "punchRecover");
        StageScene.Play(hero, "idle");

        // The crate's destruct animation lets the item go (an animated field of PowerUp).
        caisse.itemDrop = true;
        Run(1f);
        GameObject item = GameObject.Find("lifeItem(Clone)");
        Assert.True(item.GetComponent<BoxCollider2D>().enabled);
        Assert.InRange(item.transform.position.y, -0.6f, -0.5f);   // it lands just above the crate's foot (y -0.7)

        // The hero walks right from x -1 for 0.4 s to stand over the dropped item near the crate
        // at x -0.5.
        EngineHost.SetKey(KeyCode.RightArrow, true);
        EngineHost.Frame();
        StageScene.Play(hero, "walk");
        Run(0.4f);
        EngineHost.SetKey(KeyCode.RightArrow, false);
        EngineHost.Frame();
        StageScene.Play(hero, "idle");
        Press(KeyCode.E);
        // The pickup adds the item's 50 to the save's 100 life.
        Assert.Equal(150, hero.Life);
        Assert.True(hero.IsPickingUpPowerUp);
        Assert.True(item == null);
        StageScene.Play(hero, "pickUpPowerUp");
        StageScene.Play(hero, "idle");
        Assert.False(hero.IsPickingUpPowerUp);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AtLifeZeroTheKOTextShowsAPressRespawnsWithALifeLessAndWithNoneLeftTheGameIsOver()
    {
        // Life 3 is below one guard punch, with two lives and no continues.
        PlayableChar hero = KnockedOutByAGuard(StageScene.Save(1, 3, 0f, 0, 2, 0));
        Text ko = GameObject.Find("UI/P1/KOText").GetComponent<Text>();
        Run(0.1f);
        Assert.Equal(StageScene.Global.GetComponent<LangRecords>().GetLine(91), ko.text);
        Press(KeyCode.A);
        Assert.True(hero.IsRespawning);
        StageScene.Play(hero, "respawn");
        // Respawning spends a life (2 to 1) and restores 200 life and 200 fury.
        Assert.Equal((1, 200, 200f), (hero.Lifes, hero.Life, hero.FuryPoints));
        StageScene.Play(hero, "idle");
        Assert.False(ko.enabled);
        Assert.True(hero.Invincible);
        Assert.Empty(EngineHost.Exceptions);

        // A fresh engine state, so the second case lays out its stage from nothing.
        EngineHost.Reset();
        // No lives and no continues left, so the KO is expected to end the game.
        hero = KnockedOutByAGuard(StageScene.Save(1, 3, 0f, 0, 0, 0));
        EngineHost.Frame();
        Assert.True(hero == null);
        // The scene loaded on game over is named "gameOver".
        Assert.Equal("gameOver", SceneManager.GetActiveScene().name);
        Assert.Empty(EngineHost.Exceptions);
    }

    // The guard, in reach, attacks by itself; its punch floors the hero (no constitution bonus in
    // this level), and at life 0 the fall ends in the die and dead states.
    static PlayableChar KnockedOutByAGuard(SaveData save)
    {
        // The guard is spawned 0.5 units right of the hero in the same lane, within its punch
        // reach of the hero.
        CameraMoves stage = StageScene.LayOut<CameraMoves>(save, new Vector2(-1f, -0.7f), 6f);
        Run(1f);
        PlayableChar hero = StageScene.Player(1);
        StageScene.Play(hero, "idle");
        EnemyStateMachine guard = StageScene.SpawnGuard(stage, -0.5f, -0.7f);
        // Up to 2 s for the guard's own logic to raise its punch flag; the state is then asserted
        // to be Attack.
        RunUntil(() => guard.CharAnimator.GetBool("punch"), 2f);
        Assert.Equal(EnemyStateMachine.Etat.Attack, guard.currentState);
        StageScene.Play(guard, "punch");
        EngineHost.Frame();
        Assert.True(hero.IsFallingFromAir);
        // The guard's attack 4 takes the hero from 3 to -1.
        Assert.Equal(3 - 4, hero.Life);
        StageScene.Play(hero, "fallFromAir");
        // Up to 5 s for the fall from the air to end in the dying flag.
        RunUntil(() => hero.IsDying, 5f);
        StageScene.Play(hero, "die");
        Assert.True(hero.IsDead);
        StageScene.Play(hero, "dead");
        return hero;
    }

    [Fact]
    public void Stage1_2WalksInTalksSpawnsWavesAsTheCameraAdvancesThenExitsFadesSavesAndLoadsTheNextLevel()
    {
        // The level's scene is loaded first so that the scene-name checks at the exit can see it
        // change.
        SceneManager.LoadScene("level1_2");
        EngineHost.Frame();
        // The hero starts at x -2.5, and the right limit of 2.5 holds the camera until the stage
        // opens it.
        CameraStage_1_2 stage = StageScene.LayOut<CameraStage_1_2>(StageScene.Save(1, 200, 0f, 0, 3, 1), new Vector2(-2.5f, -0.7f), 2.5f);
        StageScene.Global.shouldSaveData = true;
        // The left wall starts at z -3; after the walk-in its local z is expected to be 0.
        GameObject wallLeft = new GameObject("murGauche");
        wallLeft.transform.position = new Vector3(-3f, 0f, -3f);
        new GameObject("murDroite");
        PlayableChar hero = StageScene.Player(1);

        // The fade from black holds phase -1; then the hero walks in under cinematic control.
        Run(0.5f);
        Assert.Equal(-1, stage.playPhase);
        Run(0.5f);
        Assert.Equal(0, stage.playPhase);
        Assert.False(hero.enabled);
        RunUntil(() => stage.playPhase != 0, 5f);
        Assert.Equal(1, stage.playPhase);
        // The walk-in is expected to stop the hero exactly at (0.5, -0.7).
        Assert.Equal((0.5f, -0.7f), (hero.WrapperPosition.x, hero.WrapperPosition.y));
        Assert.Equal(0f, wallLeft.transform.localPosition.z);

        // The dialogue line shows letter by letter; a press shows it whole, the next closes it.
        Text chat = GameObject.Find("ChatText").GetComponent<Text>();
        string line = StageScene.Global.GetComponent<LangRecords>().GetLine(6);
        Run(0.2f);
        Assert.InRange(chat.text.Length, 1, line.Length - 1);
        // The xUnit argument order here checks that the shown text is a prefix of the full line.
        Assert.StartsWith(chat.text, line);
        Press(KeyCode.A);
        Assert.Equal(line, chat.text);
        Press(KeyCode.A);
        // One more frame before the closed dialogue disables the text and the stage moves to phase
        // 101.
        EngineHost.Frame();
        Assert.False(chat.enabled);
        Assert.Equal(101, stage.playPhase);
        Assert.True(hero.enabled);
        Assert.True(GameObject.Find("goImg").GetComponent<Image>().enabled);
        StageScene.Play(hero, "idle");

        // The first wave comes when the camera's left limit reaches 2; beaten, the next part opens.
        Fight(stage, hero, () => stage.playPhase == 2);
        // The wave is expected to spawn once the left limit is about 2, within a frame's step.
        Assert.InRange(stage.LimitCameraLeft, 1.95f, 2.1f);
        Assert.Equal(2, stage.linker.RemainingEnemies());
        // The guards are named by their spawn number, so "enemy2" is one of this wave.
        Assert.NotNull(GameObject.Find("enemy2/animator").GetComponent<EnemyStateMachine>());
        Fight(stage, hero, () => stage.playPhase == 3);
        // Beating the wave opens the right limit to 6.5.
        Assert.Equal(6.5f, stage.LimitCameraRight);
        Fight(stage, hero, () => stage.playPhase == 27);
        Assert.Equal(30, stage.enemyNumber);
        Assert.False(hero.enabled);
        int score = hero.Score;
        // At least 10 points per enemy, as each punch and kick on a guard adds 5.
        Assert.True(score >= 30 * 10);

        // The exit walk, the fade to black, the save, and the next level's scene.
        RunUntil(() => stage.playPhase >= 30, 15f);
        // The exit walk is expected to end exactly at x 43.
        Assert.Equal(43f, hero.WrapperPosition.x);
        Image fade = GameObject.Find("UI_fade/FadeBG").GetComponent<Image>();
        // The fade has begun, and its alpha has not yet reached 1.
        Assert.True(fade.color.a < 1f);
        RunUntil(() => SceneManager.GetActiveScene().name != "level1_2", 3f);
        Assert.Equal(StageScene.NextLevel, SceneManager.GetActiveScene().name);
        // The save is read back from PlayerPrefs under the save's name as JSON.
        SaveData saved = JsonUtility.FromJson<SaveData>(PlayerPrefs.GetString("Campagne1Player"));
        Assert.Equal((score, 3, 1), (saved.P1_score, saved.P1_lifes, saved.P1_continues));
        Assert.Empty(EngineHost.Exceptions);
    }

    // Stage 7_4's way out once the boss is beaten (where its phase 10 leaves it): each hero hops up,
    // walks onto the ledge and leaps out, player 2 once player 1 has leapt. The controller starts
    // the jump on jumpPhase 1.
    [Fact]
    public void Stage7_4ExitPlayer2HopsAndLeapsOutAsPlayer1Does()
    {
        // Two players on models 1 and 2, three lives and three continues each.
        var save = new SaveData("Campagne2Player", 2);
        save.SetLifesAndContinues(3, 3);
        save.SetModels(1, 2);
        CameraStage_7_4 stage = StageScene.LayOut<CameraStage_7_4>(save, new Vector2(3f, -0.5f), 8f);
        // The stage is given an AudioSource here.
        stage.gameObject.AddComponent<AudioSource>();
        EngineHost.Frame();
        PlayableChar[] heroes = { StageScene.Player(1), StageScene.Player(2) };
        // The controller transitions the exit needs, checked before each frame's updates: walk on
        // its flag, jump on jumpPhase 1, and back to idle from jump_recover once past 10% of its
        // normalized time.
        foreach (PlayableChar hero in heroes)
            new Transitions(hero.CharAnimator, "idle")
                .On("idle", "walk", a => a.GetBool("walk"))
                .On("walk", "idle", a => !a.GetBool("walk"))
                .On("idle", "jump", a => a.GetInteger("jumpPhase") == 1)
                .On("walk", "jump", a => a.GetInteger("jumpPhase") == 1)
                .On("jump_recover", "idle", a => Transitions.Time(a) > 0.1f);
        // Cinematic mode gives the stage a cinematic driver per player, whose targets are set
        // before the phase jumps to 13.
        stage.SwapToCinematicMode();
        stage.cinematicPlayer1.TargetPosition = new Vector2(4f, -0.4f);
        stage.cinematicPlayer2.TargetPosition = new Vector2(4f, -0.6f);
        stage.playPhase = 13;

        // The highest Hauteur of each hero in each phase; the 25 columns hold phases 0 to 24.
        float[,] top = new float[2, 25];
        Assert.True(RunUntil(() =>
        {
            for (int n = 0; n < 2; n++) top[n, stage.playPhase] = Mathf.Max(top[n, stage.playPhase], heroes[n].Hauteur);
            return stage.playPhase >= 23;
        }));
        // Player 2 is expected to repeat player 1's hop and leap five phases later, with heights
        // equal to three decimal places.
        Assert.Equal(top[0, 14], top[1, 19], 3);   // the hop
        Assert.Equal(top[0, 17], top[1, 22], 3);   // the leap out
        Assert.Empty(EngineHost.Exceptions);
    }

    // A player beating the enemies on screen (walking to the nearest, facing it, punch then kick),
    // or walking on when there are none, until done; the guards' states follow their parameters.
    static void Fight(CameraMoves stage, PlayableChar hero, System.Func<bool> done)
    {
        // At most 60 × 300 passes; a pass that attacks runs many frames, the others run one
        // through Hold.
        for (int frame = 0; frame < 60 * 300 && !done(); frame++)
        {
            EnemyStateMachine target = null;
            foreach (GameObject go in GameObject.FindGameObjectsWithTag("enemy"))
            {
                EnemyStateMachine e = go.GetComponent<EnemyStateMachine>();
                AnimatorStateInfo state = e.CharAnimator.GetCurrentAnimatorStateInfo(0);
                // Guards are moved through their states by hand: a finished die goes to idle,
                // which removes them, and dying and falling enter die and fall. Only a guard alive
                // and standing can be the target, the nearest one.
                if (state.IsName("die")) e.CharAnimator.Play("idle");
                else if (e.IsDying) e.CharAnimator.Play("die");
                else if (e.IsFalling && !state.IsName("fall")) e.CharAnimator.Play("fall");
                else if (e.Life > 0 && !e.IsFalling && (target == null || Distance(e, hero) < Distance(target, hero))) target = e;
            }
            // With no target the hero walks right (dx 1, dy 0), pushing the camera on to the next
            // wave.
            float dx = target == null ? 1f : target.WrapperPosition.x - hero.WrapperPosition.x;
            float dy = target == null ? 0f : target.WrapperPosition.y - hero.WrapperPosition.y;
            // In reach means the punch box meets the target's hurt box and their ground triggers
            // meet, which is the lane.
            if (target != null && Overlap(hero.PunchTrigger.bounds, target.HurtBoxTrigger.bounds) && Overlap(hero.GroundTrigger.bounds, target.GroundTrigger.bounds))
            {
                // The arrows are released first so the combo starts from a standstill.
                Hold(hero, false, false, false, false);
                Press(KeyCode.A);
                StageScene.Play(hero, "punchStart");
                StageScene.Play(hero, "punch");
                EngineHost.Frame();
                Press(KeyCode.S);
                StageScene.Play(hero, "punchRecover");
                StageScene.Play(hero, "kickStart");
                StageScene.Play(hero, "kickActive");
                EngineHost.Frame();
                StageScene.Play(hero, "kickRecover");
                StageScene.Play(hero, "idle");
                continue;
            }
            // The hero lines up the lane before closing in. dx 0.3 and dy 0.2 moves only up; dx
            // 0.3 and dy 0.02 moves right; dx 0.8 moves on both axes.
            bool far = Mathf.Abs(dx) > 0.5f || Mathf.Abs(dy) < 0.05f;
            Hold(hero, dx < 0 && far, dx > 0 && far, dy > 0.05f, dy < -0.05f);
        }
        // Arrows are left up on exit, whichever way the loop ends.
        Hold(hero, false, false, false, false);
        Assert.True(done());
    }

    // Holds the given arrows for a frame, the hero in the walk state while walking.
    static void Hold(PlayableChar hero, bool left, bool right, bool up, bool down)
    {
        EngineHost.SetKey(Left, left);
        EngineHost.SetKey(Right, right);
        EngineHost.SetKey(Up, up);
        EngineHost.SetKey(Down, down);
        // The walk state is kept in step with IsWalking only while the hero is enabled, so a
        // disabled hero's animator is left to the stage's cinematic control.
        bool walk = hero.CharAnimator.GetCurrentAnimatorStateInfo(0).IsName("walk");
        if (hero.IsWalking != walk && hero.enabled)
            hero.CharAnimator.Play(walk ? "idle" : "walk");
        EngineHost.Frame();
    }

    /// <summary>
    /// Distance between the wrappers on the x-y plane only.
    /// </summary>
    static float Distance(Character a, Character b) => Vector2.Distance(a.WrapperPosition2D, b.WrapperPosition2D);

    /// <summary>
    /// The test counts edges that just touch as overlapping and compares x and y only, with no
    /// depth.
    /// </summary>
    static bool Overlap(Bounds a, Bounds b) =>
        a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;
}
