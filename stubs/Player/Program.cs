// The start: plays the Unity player's part on the stand-in engine. It lays out the first scene and
// runs frames of 1/60 s until the splash has handed over to its next scene and a few frames of that
// scene have run, or until Application.Quit.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main()
    {
        EngineHost.Reset();
        FirstScene.LayOutSplash();
        string scene = SceneManager.GetActiveScene().name;
        int framesAfterHandOver = -1;
        while (!EngineHost.QuitRequested && framesAfterHandOver < 10)
        {
            EngineHost.Frame(1f / 60f);
            string now = SceneManager.GetActiveScene().name;
            if (now != scene)
            {
                Console.WriteLine("[scene] " + scene + " -> " + now + " at " + Time.time.ToString("0.00") + " s");
                scene = now;
                framesAfterHandOver = 0;
            }
            else if (framesAfterHandOver >= 0)
            {
                framesAfterHandOver++;
            }
        }
        Console.WriteLine("[end] scene " + scene + (EngineHost.QuitRequested ? ", quit" : ""));
        return 0;
    }
}
