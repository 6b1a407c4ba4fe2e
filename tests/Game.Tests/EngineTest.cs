using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of every test: a reset engine and game, and a PlayerPrefs file of its own.
public abstract class EngineTest : IDisposable
{
    readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".prefs");

    protected EngineTest()
    {
        PlayerPrefs.FilePath = prefsFile;
        EngineHost.Reset();
        // The game's own static state, as a fresh start has it.
        EnemiesToPlayersLinker.GamePaused = false;
        PlayableChar.FuryLaunched = null;
        EnemyStateMachine.AnEnemyTurningAround = EnemyStateMachine.unEnemyTraverse = false;
    }

    // Runs frames of 1/60 s of game time.
    protected static void Run(float seconds)
    {
        for (int i = 0, n = Mathf.CeilToInt(seconds * 60f); i < n; i++)
        {
            EngineHost.Frame(1f / 60f);
        }
    }

    public void Dispose()
    {
        File.Delete(prefsFile);
    }
}
