using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

public class Timer : MonoBehaviour
{
    public float timer; //Il timer del tempo attuale
    public int score; //Il timer del score visibile
    public Text scoreView, timeView; //I rispettivi campi di testo
    public float param = 1.5f;
    public GameObject canvas;

    void Start()
    {
        scoreView.text = "Punteggio: 0"; //Assegnazione dello 0 al punteggio visibile
        timeView.text = "Time 00:00";
        timer = 0;
    }

    void Update()
    {
        timer += Time.deltaTime; //aggiorna il timer
        
        // Adds points on every frame in the second half of each 2-second window, so the total
        // depends on frame rate. At timer 3.5 with param 1.5, each frame adds 5.
        if (timer % 2 >= 1 && !canvas.activeSelf)
        {
           score += (int) (timer + param); 
        }

        // Scaled time, so the clock freezes while paused.
        var seconds = ((int) (timer % 60)).ToString();

        scoreView.text = "Punteggio: " + score; //aggiorna il campo di testo del punteggio
        // Single-digit seconds are zero-padded: 65.3 s shows "1:05".
        timeView.text = "Time: " + (int) (timer / 60) + ":" + (seconds.Length == 1 ? "0" + seconds : seconds); //aggiorna il campo di testo del tempo
    }
}
