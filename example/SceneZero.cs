using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Scene 0 built in code, the host's part of what the editor saves: the managers, the camera, the
/// round with its blank sprites and ring, the texts, the dialog and the buttons.
/// </summary>
public static class SceneZero
{
    public static TWordPlayer player;
    public static Button back, exit, left, up, right, down;

    public static void Build()
    {
        new GameObject("DataManager").AddComponent<DataManager>();
        new GameObject("PauseManager").AddComponent<PauseManager>();
        new GameObject("CrashLogger").AddComponent<CrashLogger>();
        new GameObject("CursorIdleManager").AddComponent<CursorIdleManager>();
        new GameObject("AudioManager").AddComponent<AudioManager>();
        new GameObject("FileUploader").AddComponent<FileUploader>();

        Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
        camera.orthographicSize = 5;
        camera.transform.position = new Vector3(0, 0, -10);

        player = new GameObject("TWordPlayer").AddComponent<TWordPlayer>();
        // Missing art: blank sprites named for their look, Type % 4 giving the direction.
        string[] looks = { "left", "up", "right", "down" };
        Sprite[] sprites = new Sprite[8];
        for (int i = 0; i < 8; i++)
        {
            sprites[i] = new Sprite($"sprite{i}_{looks[i % 4]}{(i < 4 ? "" : "_answered")}", new Vector2(10.24f, 10.24f));
        }
        (player.sprite0, player.sprite1, player.sprite2, player.sprite3) = (sprites[0], sprites[1], sprites[2], sprites[3]);
        (player.sprite4, player.sprite5, player.sprite6, player.sprite7) = (sprites[4], sprites[5], sprites[6], sprites[7]);
        player.leftCircleGameObject = new GameObject("LeftCircle");
        player.rightCircleGameObject = new GameObject("RightCircle");
        player.circleGameObject = new GameObject("Circle");
        player.circleGameObject.AddComponent<LineRenderer>();
        player.circleGameObject.AddComponent<SmoothCircle>();
        player.mScoreText = new GameObject("ScoreText").AddComponent<Text>();
        player.mTimeText = new GameObject("TimeText").AddComponent<Text>();

        player.mDialog = new GameObject("Dialog");
        player.mDialog.SetActive(false);
        DialogControl dialogControl = player.mDialog.AddComponent<DialogControl>();
        exit = MakeButton("ExitButton", dialogControl.gameExit);
        exit.transform.SetParent(player.mDialog.transform, false);

        back = MakeButton("BackButton", null);
        back.gameObject.AddComponent<UiScript>().button = back;
        player.mTopButtons = new[] { back.gameObject, new GameObject("TopButton2") };

        left = MakeButton("LeftButton", player.MoveLeft);
        up = MakeButton("UpButton", player.MoveUp);
        right = MakeButton("RightButton", player.MoveRight);
        down = MakeButton("DownButton", player.MoveDown);
    }

    static Button MakeButton(string name, UnityAction onClick)
    {
        Button button = new GameObject(name).AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }
}
