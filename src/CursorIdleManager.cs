/*
 * Hides the mouse cursor after idleTime seconds without mouse movement or a left click, and shows
 * it again on the next such input. One countdown coroutine runs at a time, and any input or
 * external show call restarts it. ForceShowCursor keeps the cursor visible when the countdown
 * ends.
 */
using UnityEngine;
using System.Collections;

public class CursorIdleManager : MonoBehaviour
{
    //鼠标隐藏时间
    public float idleTime = 3f;

    public static CursorIdleManager Instance { get; private set; }

    /// <summary>
    /// Holds the running countdown so RestartHide can stop it before starting a new one.
    /// </summary>
    Coroutine hideCoroutine;
    bool cursorHidden;
    bool forceShowCursor;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        StartMonitoring();
    }

    void Update()
    {
        // GetAxis is nonzero for any movement this frame; with idleTime 3, the cursor hides 3
        // seconds after the last movement or click.
        if (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0 || Input.GetMouseButtonDown(0))
        {
            if (cursorHidden)
            {
                Cursor.visible = true;
                cursorHidden = false;
            }
            RestartHide();
        }
    }

    void RestartHide()
    {
        if (hideCoroutine != null)
        {
            StopCoroutine(hideCoroutine);
        }
        hideCoroutine = StartCoroutine(HideAfterDelay());
    }

    IEnumerator HideAfterDelay()
    {
        // WaitForSeconds uses scaled time, so the countdown does not advance while Time.timeScale
        // is 0.
        yield return new WaitForSeconds(idleTime);
        if (!forceShowCursor)
        {
            Cursor.visible = false;
            cursorHidden = true;
            hideCoroutine = null;
        }
    }

    //外部调用的方法
    public void ShowCursorExternally()
    {
        if (cursorHidden)
        {
            Cursor.visible = true;
            cursorHidden = false;
        }
        RestartHide();
    }

    //外部调用的方法
    public void cancelCursorExternally()
    {
        Cursor.visible = true;
        cursorHidden = true;
        RestartHide();
    }

    public void StartMonitoring()
    {
        Cursor.visible = true;
        cursorHidden = false;
        RestartHide();
    }

    /// <summary>
    /// Stops the countdown without changing Cursor.visible, so a hidden cursor stays hidden until
    /// Update sees input.
    /// </summary>
    public void StopMonitoring()
    {
        if (hideCoroutine != null)
        {
            StopCoroutine(hideCoroutine);
        }
        hideCoroutine = null;
    }

    public bool ForceShowCursor
    {
        get { return forceShowCursor; }
        set { forceShowCursor = value; }
    }
}
