/*
 * Keeps player settings and per-key play records as a JSON file in persistent data. A single
 * DataManager reads and writes the file and survives scene loads. GameData is the serialized
 * shape. LoadGame fills in missing parts and falls back to defaults, while SaveGame overwrites the
 * whole file with the given data.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using JetBrains.Annotations;
using Newtonsoft.Json;

//游戏播放数据
[System.Serializable]
public class GamePlayData
{
    public int playTime;
}

//游戏本地数据
[System.Serializable]
public class GameData
{
    public bool musicMute;
    public bool effectMute;
    public float musicVolume = 0.1f;
    public float effectVolume = 0.5f;
    public int time = 5;
    public string ignoreVersion = "";
    /// <summary>
    /// Keyed by caller-chosen strings; LoadGame replaces a null value with an empty dictionary.
    /// </summary>
    public Dictionary<string, GamePlayData> playData;

    public GameData()
    {
        playData = new Dictionary<string, GamePlayData>();
    }

    /// <summary>
    /// Leaves playData null and the other fields at their initializers.
    /// </summary>
    public GameData(bool musicMute, bool effectMute, float musicVolume, float effectVolume)
    {
        this.musicMute = musicMute;
        this.effectMute = effectMute;
        this.musicVolume = musicVolume;
        this.effectVolume = effectVolume;
    }


    public override string ToString()
    {
        return JsonConvert.SerializeObject(this);
    }
}

/// <summary>
/// Awake runs ahead of scripts at the default order 0, so Instance and savePath are set before
/// those scripts' Awake.
/// </summary>
[DefaultExecutionOrder(-100)]
public class DataManager : MonoBehaviour
{
    string savePath;

    [CanBeNull]
    public static DataManager Instance { get; private set; }

    void Awake()
    {
        if (Instance == null)
        {
            savePath = Path.Combine(Application.persistentDataPath, "gameData.json");
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // 保存游戏
    public void SaveGame(GameData data)
    {
        // Writes the full object on each call; the previous file content is replaced, not merged.
        string json = JsonConvert.SerializeObject(data, Formatting.Indented);
        Debug.Log("==============SaveGame" + json);
        File.WriteAllText(savePath, json);
        Debug.Log("游戏已保存到: " + savePath);
    }

    // 加载游戏
    public GameData LoadGame()
    {
        if (File.Exists(savePath))
        {
            string json = File.ReadAllText(savePath);
            Debug.Log("==============LoadGame" + savePath);
            // An empty file, e.g. after an interrupted write, gives the defaults.
            var data = JsonConvert.DeserializeObject<GameData>(json) ?? new GameData();
            if (data.playData == null)
            {
                data.playData = new Dictionary<string, GamePlayData>();
            }
            // Values at or below 5 become 5, so a saved 3 loads as 5 and 5 is the lowest value a
            // caller sees.
            if (data.time <= 5)
            {
                data.time = 5;
            }
            return data;
        }
        Debug.Log("未找到存档文件");
        return new GameData();
    }

    public override string ToString()
    {
        return JsonConvert.SerializeObject(this, Formatting.Indented);
    }
}
