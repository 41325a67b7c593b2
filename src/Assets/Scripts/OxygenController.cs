using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Drains oxygen from the player who does not hold the shared supply. The holder is kept at
/// maxOxygen every frame.
/// </summary>
public class OxygenController : MonoBehaviour
{
    public bool hasOxygen = false;
    public Image oxygenBar;
    public float maxOxygen = 10f; //L'ossigeno massimo
    public float oxygenLevel = 10;
    public float oxygenDecreaseRate = 2f; //La velocita' in cui decresce l'ossigeno nel player
    private GameObject menuCanvas; //il canvas del menu
    private GameObject resumeButton; //il bottone resume del menu
    private AudioSource deathSource; //suono di morte per mancanza di ossigeno
    public GameObject oxygenUI;

    private bool trigger = true;

    void Start()
    {
        menuCanvas = GameObject.Find("CanvasMenu"); //cerca il canvas
        resumeButton = GameObject.Find("ResumeButton"); //cerca il resume button
        deathSource = GameObject.Find("DeathAirSource").GetComponent<AudioSource>(); //cerca la fonte audio di morte per ossigeno
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame the bar covers 4*deltaTime of the remaining gap, so it eases toward the
        // target. With timeScale 0 it stops moving, which is why death sets the fill directly.
        oxygenBar.fillAmount = Mathf.Lerp(oxygenBar.fillAmount, oxygenLevel / maxOxygen, Time.deltaTime * 4);
        // Draining waits for the map to scroll, so the start countdown costs no air. With 10 max
        // and rate 2, a player lasts 5 seconds.
        if (!hasOxygen && LevelGenerator.instance.mapMovementSpeed > 0) //Se il player non possiede ossigeno e il pattern si muove
        {
            oxygenUI.SetActive(false); //disattiva la barra dele'ossigeno del player
            oxygenLevel -= oxygenDecreaseRate * Time.deltaTime; //Ossigeno diminuisce
            // The flag keeps the death menu and sound from firing again on later frames.
            if (oxygenLevel <= 0 && trigger) //se l'ossigeno diventa 0 e se il trigger è attivo
            {
                oxygenBar.fillAmount = 0;
                menuCanvas.SetActive(true); //attiva il canvas senza il bottone resume
                // Without Resume, the only ways out are restart or exit.
                resumeButton.SetActive(false);
                Time.timeScale = 0f; //blocca il tempo nel gioco
                trigger = false;
                deathSource.Play(); //esegue il rumore di morte per mancanza di ossigeno
            }
        }
        else if (hasOxygen) //Se il player possiede ossigeno
        {
            oxygenUI.SetActive(true); //attiva la barra dell'ossigeno
            // A player who receives the oxygen starts refilled to the maximum.
            oxygenLevel = maxOxygen; //imposta l'oxygenLevel di player a maxOxygen
        }
    }
}
