/*
 * On start, posts every file in the persistent data "crash" folder, the one CrashLogger writes to,
 * to the log report endpoint under NetWorkManager.baseUrl. Files go one request at a time, and
 * each file the server accepts is deleted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.IO;
using System.Security.Cryptography;

public class FileUploader : MonoBehaviour
{
    //日志上传的服务器地址
    // Start is called before the first frame update
    void Start()
    {
        string directoryPath = Path.Combine(Application.persistentDataPath, "crash");

        // Runs once per Start; files written later wait for the next Start.
        UploadFilesInDirectory(directoryPath, NetWorkManager.baseUrl + "/api/card-key/logReport");
    }

    public void UploadFilesInDirectory(string directoryPath, string uploadUrl)
    {
        StartCoroutine(UploadFilesCoroutine(directoryPath, uploadUrl));
    }

    private IEnumerator UploadFilesCoroutine(string directoryPath, string uploadUrl)
    {
        // Takes every file, not only .txt, and sends no MIME type, unlike CrashLogger's own
        // upload.
        string[] filePaths = Directory.GetFiles(directoryPath);


        foreach (string filePath in filePaths)
        {
            // 读取文件内容
            byte[] fileData = File.ReadAllBytes(filePath);
            string fileName = Path.GetFileName(filePath);

            // 创建表单对象
            WWWForm form = new WWWForm();
            // 添加文件数据到表单
            form.AddBinaryData("file", fileData, fileName);

            // 使用UnityWebRequest的Post方法创建请求
            using (UnityWebRequest www = UnityWebRequest.Post(uploadUrl, form))
            {
                // 发送请求
                yield return www.SendWebRequest();

                // 检查请求结果
                if (www.result == UnityWebRequest.Result.Success)
                {
                    // Because a file is deleted only after success, a failed file is sent again
                    // the next time this component starts.
                    File.Delete(filePath);

                    Debug.Log("上传成功：" + www.downloadHandler.text);
                }
                else
                {
                    Debug.Log("上传失败：" + www.error);
                }
            }
        }


    }
}
