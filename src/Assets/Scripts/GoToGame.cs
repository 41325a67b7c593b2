/*
 * Loads the scene named "Test" in place of the current scene whenever GoToGameScene is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoToGame : MonoBehaviour
{
    public void GoToGameScene()
    {
        SceneManager.LoadScene("Test");
    }
}
