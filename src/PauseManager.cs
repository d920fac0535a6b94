/*
 * Pauses and resumes gameplay globally by zeroing Time.timeScale and pausing all audio through
 * AudioListener, with isPaused mirroring the state.
 */
using JetBrains.Annotations;
using UnityEngine;

[DefaultExecutionOrder(-10)]
public class PauseManager : MonoBehaviour
{
    public bool isPaused;

    [CanBeNull]
    public static PauseManager Instance { get; private set; }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void pause()
    {
        isPaused = true;
        // WaitForSeconds delays, such as the cursor hide timer and TWordPlayer's input lockout,
        // stop while timeScale is 0.
        Time.timeScale = 0;
        AudioListener.pause = true;
    }


    public void resume()
    {
        isPaused = false;
        Time.timeScale = 1;
        AudioListener.pause = false;
    }

    public bool IsPaused { get => isPaused; set => isPaused = value; }
}
