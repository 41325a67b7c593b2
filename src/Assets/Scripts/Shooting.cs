using UnityEngine;

/// <summary>
/// Holding the key shows a beam toward the other player. Releasing it passes the oxygen, provided
/// the line crosses a hole and no asteroid.
/// </summary>
public class Shooting : MonoBehaviour
{
    public KeyCode shootKey;
    public LayerMask holeLayer;
    public LayerMask asteroidsLayer;

    private GameObject _OtherPlayer;
    private LineRenderer _Line;
    private OxygenController oxy;
    private PlayerContoller playerController;
    private AudioSource breathSource;

    public float coolDown = 3f;
    private float shootTimer;

    private void Awake()
    {
        //Ottiene l'altro player
        if (gameObject.name == "PlayerOne")
        {
            // Objects named exactly "PlayerOne" and "PlayerTwo" must exist and be active at Awake.
            _OtherPlayer = GameObject.Find("PlayerTwo");
        }
        else
        {
            _OtherPlayer = GameObject.Find("PlayerOne");
        }
		
        _Line = GetComponent<LineRenderer>(); //Ottiene il linerenderer
        oxy = GetComponent<OxygenController>(); //Ottiene la componente di ossigeno
        playerController = GetComponent<PlayerContoller>();
        breathSource = GameObject.Find("BreathSource").GetComponent<AudioSource>(); //Ottiene l'audio source del ciuccio respiratorio
    }

    // Update is called once per frame
    void Update()
    {
        // Counts while the key is held too, so the cooldown can finish mid-hold.
        shootTimer += Time.deltaTime;
        //Se il player viene premuto il suo tasto, possiede dell'ossigeno ed e' tutto carico
        if (Input.GetKey(shootKey) && oxy.hasOxygen && shootTimer >= coolDown)
        {
            //Controlla se sul cammino urtera' un asteroide che impedira' il passaggio
            var hitAsteroids = Physics2D.Linecast(transform.position, _OtherPlayer.transform.position, asteroidsLayer);

            //Se c'e' un asteroide
            if (hitAsteroids)
            {
                //Disegna la linea dal player all'asteroide
                _Line.SetPosition(0, transform.position);
                // The beam stops at the first asteroid hit.
                _Line.SetPosition(1, hitAsteroids.point);
            }
            else
            {
                //Se non e' c'e niente disegna la linea fino all'altro player
                _Line.SetPosition(0, transform.position);
                _Line.SetPosition(1, _OtherPlayer.transform.position);
            }

            //Il player diventa immobile
            playerController.canMove = false;
        }
        else
        {
            //Rimuove la linea dallo schermo
            _Line.SetPosition(0, new Vector2(1000, 1000));
            _Line.SetPosition(1, new Vector2(1000, 1000));
        }
        
        //Se il player quando sta sparando smette di premere il tasto
        if (Input.GetKeyUp(shootKey))
        {
            //Fa un raycast verso l'altro player
            var hitHole = Physics2D.Linecast(transform.position, _OtherPlayer.transform.position, holeLayer);
            //E un raycast verso l'asteroide per evitare di salire quando c'e' un asteroide in mezzo
            var hitAsteroids = Physics2D.Linecast(transform.position, _OtherPlayer.transform.position, asteroidsLayer);

            //Se il raycast passa per il buco, non ci sono asteroidi in mezzo e il player ha l'ossigeno carico
            if (hitHole && !hitAsteroids && oxy.hasOxygen && shootTimer >= coolDown)
            {
                //Passa l'ossigeno all'altro player
                _OtherPlayer.GetComponent<OxygenController>().hasOxygen = true;
                // The holder hands over its supply, so one player holds the oxygen at any moment.
                oxy.hasOxygen = false;
                print("Passing oxygen to the other player " + _OtherPlayer.name);
                breathSource.Play();
            }
            else
            {
                //E' come se l'ossigeno rimbalza indietro
                print("Bounce the oxygen back to player " + gameObject.name);
            }

            //Il player diventa mobile
            playerController.canMove = true;
            // Every release restarts the cooldown, even a bounced one. With 3 s, the next transfer
            // is possible 3 s after release.
            shootTimer = 0f;
        }
    }
}
