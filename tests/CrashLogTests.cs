/*
 * Checks that the crash logger records errors, exceptions and custom entries, but not plain logs,
 * in text files in its crash folder, and that an upload removes a file only when the server
 * answers 200. Each test builds a fresh scene 0 with Host.StartScene and then steps frames.
 * Uploads go to a Listener on a local port and are awaited with Host.RunUntil. The tests take the
 * "crash" folder under persistentDataPath to be the folder GetCrashDirectory returns.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CrashLogTests
{
    /// <summary>
    /// Throws from Update with its message, so the first frame it runs in gives the logger an
    /// exception to record.
    /// </summary>
    class Thrower : MonoBehaviour
    {
        public string message;

        void Update() => throw new InvalidOperationException(message);
    }

    /// <summary>
    /// Joins the text of every .txt file in the crash folder, so the assertions pass whichever file
    /// the run wrote to.
    /// </summary>
    static string Logged => string.Concat(Directory.GetFiles(CrashLogger.GetCrashDirectory(), "*.txt").Select(File.ReadAllText));

    /// <summary>
    /// Creates the folder if needed and writes the content under a fresh GUID name, so files never
    /// collide between tests.
    /// </summary>
    static string CrashFile(string content)
    {
        string folder = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "crash")).FullName;
        string path = Path.Combine(folder, Guid.NewGuid() + ".txt");
        File.WriteAllText(path, content);
        return path;
    }

    [Fact]
    public void ErrorsAndExceptionsLandInTheRunsFile()
    {
        Host.StartScene();
        string marker = Guid.NewGuid().ToString();
        Debug.LogError("error " + marker);
        Debug.Log("plain " + marker);
        CrashLogger.Instance.LogCustom("TAG" + marker, "custom");
        new GameObject("Thrower").AddComponent<Thrower>().message = "thrown " + marker;
        // The thrower's Update only runs during a frame, so the assertions must follow this step.
        Engine.Frame(0.1f);

        Assert.Contains("Error: error " + marker, Logged);
        Assert.Contains("Exception: InvalidOperationException: thrown " + marker, Logged);
        Assert.Contains("CUSTOM TAG" + marker, Logged);
        Assert.DoesNotContain("plain " + marker, Logged);
    }

    [Fact]
    public void UploadDeletesOnlyWhatTheServerAccepts()
    {
        Host.StartScene();
        // Clears files left by earlier tests so only this test's file takes part in both uploads.
        Array.ForEach(Directory.GetFiles(CrashLogger.GetCrashDirectory(), "*.txt"), File.Delete);
        string content = "crash " + Guid.NewGuid();
        string file = CrashFile(content);
        // On a 500 answer the first wait proves the request arrived; the second, limited to 50
        // tries, proves the file stayed on disk.
        using (var refusing = new Listener(500))
        {
            CrashLogger.Instance.UploadLogs(refusing.Url);
            Assert.True(Host.RunUntil(() => refusing.Received("/", content)));
            Assert.False(Host.RunUntil(() => !File.Exists(file), 50));
        }
        using (var accepting = new Listener(200))
        {
            CrashLogger.Instance.UploadLogs(accepting.Url);
            // Until every file is sent, so no later test meets this upload.
            Assert.True(Host.RunUntil(() => Directory.GetFiles(CrashLogger.GetCrashDirectory(), "*.txt").Length == 0));
            Assert.True(accepting.Received("/", content));
        }
    }

    [Fact]
    public void SceneStartPostsTheCrashFolderToTheLogEndpoint()
    {
        // baseUrl must point at this server before StartScene, because the scene start posts to
        // baseUrl plus the log path.
        using var server = new Listener(200);
        NetWorkManager.baseUrl = server.Url;
        string content = "crash " + Guid.NewGuid();
        string file = CrashFile(content);
        Host.StartScene();
        // The file disappearing shows that the 200 answer led to its removal.
        Assert.True(Host.RunUntil(() => !File.Exists(file)));
        Assert.True(server.Received("/api/card-key/logReport", content));
    }
}
