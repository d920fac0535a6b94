using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// Plays the looping music and the one-shot effects with the saved volumes and mutes; one
/// instance survives scene loads.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public const string ANIM_BKG = "anim_bkg";
    public const string SUCCESS = "success";
    public const string FAILED = "failed";

    public AudioSource musicSource;
    public AudioSource effectSource;
    GameData settings;

    [CanBeNull]
    public static AudioManager Instance { get; private set; }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
            musicSource = gameObject.AddComponent<AudioSource>();
            effectSource = gameObject.AddComponent<AudioSource>();
            // 设置只在启动时读取一次
            settings = DataManager.Instance?.LoadGame() ?? new GameData();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // 循环播放背景音乐
    public void PlayMusic(string name)
    {
        musicSource.clip = Resources.Load<AudioClip>(name);
        musicSource.loop = true;
        musicSource.volume = settings.musicVolume;
        musicSource.mute = settings.musicMute;
        musicSource.Play();
    }

    // 播放一次音效
    public void PlayEffect(string name)
    {
        effectSource.clip = Resources.Load<AudioClip>(name);
        effectSource.volume = settings.effectVolume;
        effectSource.mute = settings.effectMute;
        effectSource.Play();
    }
}
