/*
 * Plays scene 0 through its arrow keys and buttons and checks scoring, board refill, the round
 * clock, the back and exit buttons, and cursor hiding. The helpers read the game's state from the
 * scene. Ringed is the parent of the player's circle object, Look reads a digit from that parent's
 * sprite name, and ArrowButton picks the on-screen button at Look % 4. Press sets the engine's
 * arrow-key vector and steps one frame, so the game sees the key on that frame. The Host.Run step
 * sizes decide which frame each of the game's delays falls on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests
{
    /// <summary>
    /// Indexed by direction, 0 left, 1 up, 2 right and 3 down, in the same order as the buttons in
    /// ArrowButton.
    /// </summary>
    static readonly Vector2[] arrows = { Vector2.left, Vector2.up, Vector2.right, Vector2.down };

    /// <summary>
    /// The circle sits under the item it marks, so its parent is the item to answer.
    /// </summary>
    static GameObject Ringed => SceneZero.player.circleGameObject.transform.parent.gameObject;

    // The digit of the ringed sprite's name: 0 to 3 unanswered, Type % 4 the direction.
    static int Look => Ringed.GetComponent<SpriteRenderer>().sprite.name[6] - '0';

    static string Score => SceneZero.player.mScoreText.text;

    static Button ArrowButton => new[] { SceneZero.left, SceneZero.up, SceneZero.right, SceneZero.down }[Look % 4];

    static void Press(int direction)
    {
        Engine.arrowKeys = arrows[direction];
        Engine.Frame(0.1f);
    }

    [Fact]
    public void ArrowsAnswerTheRingedItem()
    {
        Host.StartScene();
        Host.Run(1.6f);
        GameObject first = Ringed;
        Press(Look);
        Assert.Equal("1", Score);
        // A right answer moves the ring to another item.
        Assert.NotSame(first, Ringed);

        Host.Run(1.6f);
        // After a wrong press, answers are held off: presses about 0.1 s and 1.5 s later don't
        // score, and one about 1.8 s later does.
        Press((Look + 1) % 4);
        Assert.Equal(AudioManager.FAILED, AudioManager.Instance.effectSource.clip.name);
        Press(Look);
        Host.Run(1.3f);
        Press(Look);
        Assert.Equal("1", Score);
        Host.Run(0.2f);
        Press(Look);
        Assert.Equal("2", Score);

        // The on-screen button scores just as the key does.
        ArrowButton.onClick.Invoke();
        Assert.Equal("3", Score);
    }

    [Fact]
    public void AnsweringEveryItemGivesANewBoard()
    {
        Host.StartScene();
        GameObject first = Ringed;
        int answers = 0;
        // Answers each ringed item by its button until the first item compares equal to null,
        // which the test takes as the board being replaced; 500 bounds the loop.
        while (first != null && answers < 500)
        {
            ArrowButton.onClick.Invoke();
            answers++;
            Engine.Frame(0.1f);
        }
        Assert.True(answers > 1 && answers < 500);
        Assert.InRange(Look, 0, 3);
        ArrowButton.onClick.Invoke();
        // The score carries over to the new board, so one more answer makes it answers + 1.
        Assert.Equal((answers + 1).ToString(), Score);
    }

    [Fact]
    public void ClockRunsFromTheFirstAnswerAndExitGivesARunningRound()
    {
        // A save with time 6 sets the clock to 06:00. Before any answer, top button 0 shows and
        // button 1 is hidden, and ten seconds leave the clock unchanged.
        System.IO.File.WriteAllText(System.IO.Path.Combine(Application.persistentDataPath, "gameData.json"), "{\"time\":6}");
        Host.StartScene();
        Assert.True(SceneZero.player.mTopButtons[0].activeSelf);
        Assert.False(SceneZero.player.mTopButtons[1].activeSelf);
        Host.Run(10);
        Assert.Equal("06:00", SceneZero.player.mTimeText.text);

        ArrowButton.onClick.Invoke();
        // After the first answer, 359 one-second frames leave the dialog hidden. Two more reach
        // 00:00, which opens the dialog and pauses the game with timeScale 0.
        Host.Run(359, 1);
        Assert.False(SceneZero.player.mDialog.activeSelf);
        Host.Run(2, 1);
        Assert.Equal("00:00", SceneZero.player.mTimeText.text);
        Assert.True(SceneZero.player.mDialog.activeSelf);
        Assert.True(PauseManager.Instance.isPaused);
        Assert.Equal(0, Time.timeScale);

        SceneZero.exit.onClick.Invoke();
        // The scene reload runs at the end of a frame, so these frames let the new round start
        // before it is checked.
        Host.Run(0.2f);
        Assert.Equal("0", Score);
        Assert.False(PauseManager.Instance.isPaused);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void BackButtonStartsANewRoundWithOneOfEachManager()
    {
        Host.StartScene();
        ArrowButton.onClick.Invoke();
        ArrowButton.onClick.Invoke();
        Assert.Equal("2", Score);
        SceneZero.back.onClick.Invoke();
        Host.Run(0.2f);
        Assert.Equal("0", Score);
        Assert.InRange(Look, 0, 3);
        // After the reload, each manager type must be the first MonoBehaviour of exactly one
        // object.
        foreach (Type manager in new[] { typeof(DataManager), typeof(PauseManager), typeof(CrashLogger), typeof(CursorIdleManager), typeof(AudioManager) })
        {
            Assert.Single(Engine.objects, o => o.GetComponent<MonoBehaviour>()?.GetType() == manager);
        }
    }

    [Fact]
    public void CursorHidesWhenIdleAndShowsOnMouseMove()
    {
        Host.StartScene();
        // A mouse move at the start keeps the cursor visible for 2.9 s, and it is hidden 0.3 s
        // later, so the idle limit lies between those times.
        Engine.mouseDelta = Vector2.right;
        Host.Run(2.9f);
        Assert.True(Cursor.visible);
        Host.Run(0.3f);
        Assert.False(Cursor.visible);

        Engine.mouseDelta = Vector2.right;
        Engine.Frame(0.1f);
        Assert.True(Cursor.visible);

        // ForceShowCursor keeps the cursor visible through 4 idle seconds.
        CursorIdleManager.Instance.ForceShowCursor = true;
        Host.Run(4);
        CursorIdleManager.Instance.ForceShowCursor = false;
        Assert.True(Cursor.visible);
    }
}
