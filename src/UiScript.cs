using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UiScript : MonoBehaviour
{
    public Button button;
    // Start is called before the first frame update
    void Start()
    {
        // Wired here at runtime, so the button needs no inspector hook to go back.
        button.onClick.AddListener(delegate { back(); });
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void back()
    {
        // Build index 0 is loaded alone, unloading the current scene.
        UnityEngine.SceneManagement.SceneManager.LoadScene(0, UnityEngine.SceneManagement.LoadSceneMode.Single);
    }
}
