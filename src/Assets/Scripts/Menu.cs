using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    public GameObject canvas;
    void Start()
    {
        // The pause menu starts hidden.
        canvas.SetActive(false);
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape)) //se viene rilevato il tasto "Esc", attiva il rispettivo menù
        {
            canvas.SetActive(true);
            // Pauses by stopping scaled time. Resume and Restart both put it back to 1.
            Time.timeScale = 0f;
        }
    }

    public void Resume() //se viene rilevato il tatso resume, torna al gioco
    {
        canvas.SetActive(false);
        Time.timeScale = 1f;
    }

    public void Restart() //se viene rilevato il tasto retry, fa ripartire la scena
    {
        // timeScale survives a scene load, so it must be reset before reloading or the new scene
        // would start frozen.
        Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    
    public void Exit() //esce dal gioco
    {
        // Has no effect when running inside the editor.
        Application.Quit();
    }
}
