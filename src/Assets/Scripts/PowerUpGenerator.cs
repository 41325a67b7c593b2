using UnityEngine;

public class PowerUpGenerator : MonoBehaviour
{
    public GameObject[] powerUps;
    private GameObject _ChoosenPlatform;
    private GameObject _ChoosenPowerUp;

    public void Spawn()
    {
        // Only direct children are candidates. A pattern with no children makes GetChild(0) throw.
        var choose_platform_index = Random.Range(0, transform.childCount); //Prende un numero casuale per scegliere il platform dove spawnare
        print(choose_platform_index);
        _ChoosenPlatform = transform.GetChild(choose_platform_index).gameObject; //Ottiene il platform vero e proprio
        // powerUps must not be empty, or indexing throws.
        _ChoosenPowerUp = powerUps[Random.Range(0, powerUps.Length)]; //Ottiene il powerup giusto
        var powerup = Instantiate(_ChoosenPowerUp); //Crea il powerup
        // Parenting makes the power-up scroll with its platform.
        powerup.transform.parent = _ChoosenPlatform.transform; //Li paretizza al platform curretente
        // Set after parenting in world coordinates: 0.5 above the platform pivot.
        powerup.transform.position = new Vector2(_ChoosenPlatform.transform.position.x, _ChoosenPlatform.transform.position.y + 0.5f); //Posiziona il powerup in bella vista
        print("Spawning stuffs!");
    }
}
