using UnityEngine;

public class OxigenPowerUp : MonoBehaviour
{
    public float bonusOxigen = 5f; //Quanto ossigeno aggiungere
    private AudioSource oxySource; //Suono quando si prende un potenziamento di ossigeno

    void Start()
    {
        // A scene object named exactly "OxygenPowerupSource" must exist and be active when this
        // runs.
        oxySource = GameObject.Find("OxygenPowerupSource").GetComponent<AudioSource>();
    }

    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player")) //Se il powerup tocca il player
        {
            oxySource.Play(); //Effettua il suono dell'ossigeno
            OxygenController oxygen = other.GetComponent<OxygenController>(); //ottiene l'oxygen controller del player
            // The level is capped at maxOxygen. With level 8, max 10 and bonus 5, the result is
            // 10, not 13.
            if (bonusOxigen + oxygen.oxygenLevel >= oxygen.maxOxygen) //se l'aggiunta di bonus ossigeno supera il max ossigeno, il secondo valore sara` uguale al max ossigeno
            {
                oxygen.oxygenLevel = oxygen.maxOxygen;
            }
            else //se no prende il valore e li aggiunge
            {
                oxygen.oxygenLevel += bonusOxigen;
            }
            Destroy(this.gameObject); //cancella il powerup
        }
    }
}
