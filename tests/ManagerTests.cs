/*
 * Checks the data, date, device and pause helpers one at a time, with no scene loaded. Data()
 * resets the engine and adds a single DataManager, whose Instance the tests then use. Saves and
 * loads go through gameData.json in the persistent data folder, and results are compared by their
 * ToString output. The remaining tests feed string-keyed dictionaries, arrays, the device id and
 * the pause calls, and check the engine's time scale and audio pause flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ManagerTests
{
    /// <summary>
    /// Reset comes first so no manager from an earlier test is still in the engine when this one is
    /// added.
    /// </summary>
    static DataManager Data()
    {
        Engine.Reset();
        new GameObject("DataManager").AddComponent<DataManager>();
        return DataManager.Instance;
    }

    static string SavePath => Path.Combine(Application.persistentDataPath, "gameData.json");

    [Fact]
    public void SavedSettingsLoadBack()
    {
        var saved = new GameData { musicMute = true, effectVolume = 0.3f, time = 8 };
        saved.playData["2026-12-01"] = new GamePlayData { playTime = 42 };
        Data().SaveGame(saved);
        // Comparing ToString output checks every field it prints, including the nested playData
        // entry.
        Assert.Equal(saved.ToString(), DataManager.Instance.LoadGame().ToString());
    }

    [Fact]
    public void NoSaveFileGivesDefaults()
    {
        DataManager data = Data();
        // A missing file and an empty file must both load as a fresh GameData.
        File.Delete(SavePath);
        Assert.Equal(new GameData().ToString(), data.LoadGame().ToString());
        File.WriteAllText(SavePath, "");
        Assert.Equal(new GameData().ToString(), data.LoadGame().ToString());
    }

    [Fact]
    public void OldSaveFileIsRepaired()
    {
        DataManager data = Data();
        // A save with time 3 and playData null must load with time 5 and an empty dictionary, so
        // loading replaces both values.
        File.WriteAllText(SavePath, "{\"time\":3,\"playData\":null}");
        GameData loaded = data.LoadGame();
        Assert.Equal(5, loaded.time);
        Assert.Empty(loaded.playData);
    }

    [Fact]
    public void DateRecordsSortByDate()
    {
        // The keys are out of order and are sorted as parsed dates: ascending gives values 2, 3, 1
        // and descending gives 1, 3, 2.
        var records = new Dictionary<string, int> { ["2026-03-01"] = 1, ["2025-12-31"] = 2, ["2026-01-15"] = 3 };
        Assert.Equal(new[] { 2, 3, 1 }, DateDictionaryUtils.SortByDateAscending(records).Select(p => p.Value));
        Assert.Equal(new[] { 1, 3, 2 }, DateDictionaryUtils.SortByDateDescending(records).Select(p => p.Value));
    }

    [Fact]
    public void KeyThatIsNotADateThrows()
    {
        // A slash-separated key fails to parse, and sorting throws rather than skipping it.
        var records = new Dictionary<string, int> { ["2026-03-01"] = 1, ["2026/01/15"] = 2 };
        Assert.Throws<FormatException>(() => DateDictionaryUtils.SortByDateAscending(records));
    }

    [Fact]
    public void GetLastAllTakesAtMostMaxSizeFromTheEnd()
    {
        // With fewer items than maxSize, all are returned; with more, the last maxSize are
        // returned in their original order.
        Assert.Equal(new[] { 1, 2 }, DateDictionaryUtils.GetLastAll(new[] { 1, 2 }, 5));
        Assert.Equal(new[] { 3, 4 }, DateDictionaryUtils.GetLastAll(new[] { 1, 2, 3, 4 }, 2));
    }

    [Fact]
    public void DeviceIdIsAStableSha256()
    {
        string id = DeviceFingerprint.GetDeviceId();
        // The id must be 64 lowercase hex characters and the same on a second call.
        Assert.Matches("^[0-9a-f]{64}$", id);
        Assert.Equal(id, DeviceFingerprint.GetDeviceId());
    }

    [Fact]
    public void PauseStopsTimeAndAudioAndResumeUndoesIt()
    {
        Engine.Reset();
        new GameObject("PauseManager").AddComponent<PauseManager>();
        PauseManager.Instance.pause();
        Assert.Equal(0, Time.timeScale);
        Assert.True(AudioListener.pause);
        PauseManager.Instance.resume();
        Assert.Equal(1, Time.timeScale);
        Assert.False(AudioListener.pause);
    }
}
