using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: registers scene 0, loads it, runs frames in real time and maps keys to the host's input.
Engine.scenes.Add(SceneZero.Build);
SceneManager.LoadScene(0, LoadSceneMode.Single);
Console.WriteLine("arrows answer, w/a/s/d click the arrow buttons, m moves the mouse, b back, x exit dialog, q quit");
Stopwatch clock = Stopwatch.StartNew();
string shown = null;
while (true)
{
    while (Console.KeyAvailable)
    {
        switch (Console.ReadKey(true).Key)
        {
            case ConsoleKey.LeftArrow: Engine.arrowKeys = Vector2.left; break;
            case ConsoleKey.RightArrow: Engine.arrowKeys = Vector2.right; break;
            case ConsoleKey.UpArrow: Engine.arrowKeys = Vector2.up; break;
            case ConsoleKey.DownArrow: Engine.arrowKeys = Vector2.down; break;
            case ConsoleKey.W: SceneZero.up.onClick.Invoke(); break;
            case ConsoleKey.A: SceneZero.left.onClick.Invoke(); break;
            case ConsoleKey.S: SceneZero.down.onClick.Invoke(); break;
            case ConsoleKey.D: SceneZero.right.onClick.Invoke(); break;
            case ConsoleKey.M: Engine.mouseDelta = new Vector2(1, 0); break;
            case ConsoleKey.B: SceneZero.back.onClick.Invoke(); break;
            case ConsoleKey.X: SceneZero.exit.onClick.Invoke(); break;
            case ConsoleKey.Q: return;
        }
    }
    Engine.Frame((float)clock.Elapsed.TotalSeconds);
    clock.Restart();
    if (SceneZero.player != null)
    {
        Transform ringed = SceneZero.player.circleGameObject.transform.parent;
        string status = $"score {SceneZero.player.mScoreText.text} | time {SceneZero.player.mTimeText.text}"
            + $" | ring on {ringed?.GetComponent<SpriteRenderer>().sprite.name ?? "nothing"}"
            + $" | cursor {(Cursor.visible ? "shown" : "hidden")} | {(PauseManager.Instance?.isPaused == true ? "paused" : "running")}";
        if (status != shown)
        {
            Console.WriteLine(shown = status);
        }
    }
    Thread.Sleep(16);
}
