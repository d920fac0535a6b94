/*
 * Its only behaviour, gameExit, loads the scene at build index 0 and unloads every other open
 * scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DialogControl : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    void OnDestroy()
    {
    }

    public void gameExit()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(0, UnityEngine.SceneManagement.LoadSceneMode.Single);
    }
}
