using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using System.Diagnostics;

public static class DeviceFingerprint
{
    // 获取设备唯一ID（适用于全平台）
    public static string GetDeviceId()
    {
        return ComputeSha256Hash(CombineHardwareInfo());
    }


    static string CombineHardwareInfo()
    {
        var sb = new StringBuilder();
        sb.Append(SystemInfo.deviceUniqueIdentifier); // Unity原生唯一ID
        sb.Append(SystemInfo.processorType);
        sb.Append(SystemInfo.processorCount);
        // 添加平台特定标识
        sb.Append(GetPlatformSpecificHardwareId());

        return sb.ToString();
    }

    static string GetPlatformSpecificHardwareId()
    {
#if UNITY_STANDALONE_WIN
        // Windows特有：BIOS序列号
        return ExecuteCommand("wmic", "bios get serialnumber") ?? "";
#else
        return "";
#endif
    }

    static string ExecuteCommand(string command, string arguments)
    {
        try
        {
            using Process process = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = command,
                    Arguments = arguments,
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                }
            };
            process.Start();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogWarning("Command execution failed: " + e.Message);
            return "";
        }
    }


    // SHA256哈希计算
    static string ComputeSha256Hash(string rawData)
    {
        using (SHA256 sha256Hash = SHA256.Create())
        {
            byte[] bytes = sha256Hash.ComputeHash(Encoding.UTF8.GetBytes(rawData));
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < bytes.Length; i++)
            {
                builder.Append(bytes[i].ToString("x2"));
            }
            return builder.ToString();
        }
    }

    // 使用示例（输出到日志）
    public static void DisplayDeviceId()
    {
        string id = GetDeviceId();
        UnityEngine.Debug.Log("设备标识码: " + id);
    }
}
