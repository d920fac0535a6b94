/*
 * Writes Error and Exception log messages to a text file under the persistent data "crash" folder,
 * lets callers add tagged entries with a stack trace, and can upload the stored logs. The first
 * instance's Awake picks the folder and a new GUID file name, then subscribes HandleLog to Unity's
 * log event. HandleLog and LogCustom append to that same file. UploadLogs posts each .txt file in
 * the folder and deletes the ones the server accepts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Networking;

public class CrashLogger : MonoBehaviour
{
    [CanBeNull]
    public static CrashLogger Instance { get; private set; }

    /// <summary>
    /// Static, so the folder path outlives scene loads and is what GetCrashDirectory returns; it is
    /// null until the first Awake runs.
    /// </summary>
    static string crashDirectory;
    /// <summary>
    /// Guards the one-time setup: a duplicate destroyed in Awake returns at this check, so it never
    /// subscribes and never gets a file path.
    /// </summary>
    static bool initialized;
    private string fileName;
    private string filePath;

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
        if (initialized)
        {
            return;
        }
        initialized = true;
        crashDirectory = Path.Combine(Application.persistentDataPath, "crash");
        // A new GUID per run gives each session its own file; for example, two launches leave two
        // separate .txt files in the folder.
        fileName = $"{System.Guid.NewGuid()}.txt";
        filePath = Path.Combine(crashDirectory, fileName);
        if (!Directory.Exists(crashDirectory))
        {
            Directory.CreateDirectory(crashDirectory);
        }

        // 监听未捕获异常和日志事件
        Application.logMessageReceived += HandleLog;
    }

    /// <summary>
    /// Removing a handler that was never added has no effect, so this also holds for a destroyed
    /// duplicate.
    /// </summary>
    void OnDestroy() => Application.logMessageReceived -= HandleLog;

    void HandleLog(string logString, string stackTrace, LogType type)
    {
        // Warnings, plain logs and asserts are not written; only these two types reach the file.
        if (type == LogType.Exception || type == LogType.Error)
        {
            string logEntry = $"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}] {type}: {logString}\n{stackTrace}\n";
            try
            {
                File.AppendAllText(filePath, logEntry);
            }
            catch (Exception ex)
            {
                Debug.LogError($"Failed to write crash log: {ex}");
            }
        }
    }

    public void LogCustom(string tag, string message)
    {
        System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(true);

        message += "\t" + stackTrace;

        string logEntry = $"[{System.DateTime.Now:yyyy-MM-dd HH:mm:ss}] CUSTOM {tag}: {message}\n";
        try
        {
            System.IO.File.AppendAllText(filePath, logEntry);
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Failed to write custom log: {ex}");
        }
    }

    // 示例：需要时调用上传
    public void UploadLogs(string uploadUrl)
    {
        StartCoroutine(UploadCoroutine(uploadUrl));
    }

    IEnumerator UploadCoroutine(string uploadUrl)
    {
        // Matches every .txt file in the folder, including the current session's file that is
        // still being appended to.
        string[] logFiles = Directory.GetFiles(crashDirectory, "*.txt");
        foreach (string logFile in logFiles)
        {
            byte[] bytes = null;
            try
            {
                bytes = File.ReadAllBytes(logFile);
            }
            catch (Exception ex)
            {
                Debug.LogError($"Failed to read log file: {ex}");
                continue;
            }

            WWWForm form = new WWWForm();
            form.AddBinaryData("file", bytes, Path.GetFileName(logFile), "text/plain");
            using (UnityWebRequest www = UnityWebRequest.Post(uploadUrl, form))
            {
                yield return www.SendWebRequest();
                if (www.result == UnityWebRequest.Result.Success)
                {
                    Debug.Log("Log uploaded successfully: " + logFile);
                    // The file is deleted only on success, so a failed upload leaves it on disk
                    // for a later attempt.
                    File.Delete(logFile);
                }
                else
                {
                    Debug.LogError("Log upload failed: " + www.error);
                }
            }
        }
    }

    // 返回存储崩溃日志的目录路径
    public static string GetCrashDirectory()
    {
        return crashDirectory;
    }
}
