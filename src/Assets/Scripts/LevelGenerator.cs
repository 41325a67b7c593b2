using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds three endless columns: left patterns, right patterns and a central wall. It keeps the
/// topmost piece of each and stacks a new one above it when that piece falls below y 10.
/// </summary>
public class LevelGenerator : MonoBehaviour
{
    public GameObject firstWall;
    public GameObject hole;
    
    private GameObject currentLeftPattern;
    private GameObject currentRightPattern;
    private GameObject currentWall;

    /// <summary>
    /// Set in Awake and read by other scripts every frame, so a scene should hold exactly one
    /// LevelGenerator. A later Awake would overwrite the reference.
    /// </summary>
    public static LevelGenerator instance; //Singleton per avere da altri script la velocita' del pattern
	[HideInInspector]
	public GameObject firstLeftPattern;
	[HideInInspector]
	public GameObject firstRightPattern;
	/// <summary>
	/// Every prefab here needs a PowerUpGenerator on its root, because the spawn counters call it
	/// on the freshly spawned copy.
	/// </summary>
	public List<GameObject> patterns = new List<GameObject>();
	public List<GameObject> barriers = new List<GameObject>();

	public float mapMovementSpeed; //La velocita' del pattern
	public float patternHeight = 11f;
	public float patternWidth = 10f;
	/// <summary>
	/// The integer Random.Range excludes its maximum. With 5, counters get values 0 to 4. A 0 or 1
	/// means a power-up on the next spawn. A value of 0 or less always yields 0.
	/// </summary>
	public int spawnRange; //Il range nel quale e' possibile spawnare dei powerups
	/// <summary>
	/// The upper bound is passed as maximumHoleSpawn + 1 so this maximum is itself reachable. With
	/// 5 and 10, a hole comes after 5 to 10 walls.
	/// </summary>
	public int minimumHoleSpawn = 5; //Il minimo dello spawn del buco
    public int maximumHoleSpawn = 10; //Il massimo dello spawn del buco
    public float timeBeforeStarting = 3f; //Il tempo prima dello scorrimento del gioco e lo start del suono
	public AudioSource musicSource;

	private int _SpawnCounterRight; //counter del right
	private int _SpawnCounterLeft; //counter del left
	private float timer; //Il timer iniziale prima dello scorrimento del gioco
	private bool trigger = true; //Se è true indica che il timer deve iniziare
	
	/// <summary>
	/// 180 seconds for the ramp from startingMapSpeed to maxMapSpeed.
	/// </summary>
	public float timeBeforeReachingMaxSpeed = 3f * 60f; //Il tempo necessario prima di togliere il limite di velocita'
	private float speedTimer; //Quanto tempo e' passato dall'inizio alla fine

	private int holeSpawnCounter; //Counter del foro

	public float startingMapSpeed = 1f; //La velocita' iniziale
	public float maxMapSpeed = 3f; //La velocita' massima
	/// <summary>
	/// Holds the inspector speed while mapMovementSpeed is forced to 0 during the countdown.
	/// </summary>
	private float originalMapMoveSpeed; //Per fermare il gioco

    private void Awake()
    {
		instance = this;
		
		//Prima assegnazione numeri spawn
		_SpawnCounterLeft = Random.Range(0, spawnRange);
        // Left pieces sit at x = -patternWidth/2 and right pieces at +patternWidth/2. With width
        // 10 that is -5 and +5. Each side starts with two pieces, at y 0 and y patternHeight.
        _SpawnCounterRight = Random.Range(0, spawnRange);

        //Assegnazione del primo left pattern
		firstLeftPattern = Instantiate(GetRandomPattern(patterns), new Vector3(-patternWidth / 2, 0f, 0f),
			Quaternion.identity);
		
        //Assegnazione del left pattern attuale
        currentLeftPattern = Instantiate(GetRandomPattern(patterns),
            new Vector3(-patternWidth / 2, patternHeight, 0f), Quaternion.identity);
        
        //Assegnazione del primo Right Pattern
		firstRightPattern = Instantiate(GetRandomPattern(patterns), new Vector3(patternWidth / 2, 0f, 0f),
			Quaternion.identity);
		
		//Assegnazione del right pattern attuale
		currentRightPattern = Instantiate(GetRandomPattern(patterns),
            new Vector3(patternWidth / 2, patternHeight, 0f), Quaternion.identity);
        
        //Assegnazione del pattern centrale
		currentWall = Instantiate(firstWall, Vector3.zero, Quaternion.identity);
		
        //Assegnazione del primo pattern casuale
        var wallPattern = Instantiate(GetRandomPattern(barriers), Vector3.zero, Quaternion.identity);
        // Stacks pieces edge to edge: new centre = old centre + both half-heights. Half-heights 2
        // and 3 put the new centre 5 above. Both prefabs need a Collider2D.
        var pos = currentWall.transform.position + new Vector3(0f, currentWall.GetComponent<Collider2D>().bounds.extents.y + wallPattern.GetComponent<Collider2D>().bounds.extents.y, 0f);
        wallPattern.transform.position = pos;
        currentWall = wallPattern;
		
		//Assegno il valore casuale del generatore di buchi
		holeSpawnCounter = Random.Range(minimumHoleSpawn, maximumHoleSpawn + 1);
		
		//Salva la velocita' originale
		originalMapMoveSpeed = mapMovementSpeed;
		//Il gioco deve fermarsi prima di partire
		mapMovementSpeed = 0;
    }

    // Update is called once per frame
    void Update()
    {
		// Scaled time, so a pause also freezes the start countdown.
		timer += Time.deltaTime;
		//Se il trigger è ancora attivo
		if (timer > timeBeforeStarting && trigger)
		{
			//Perche' il tempo gia' iniziato supera quello prestabilito, allora parte il gioco
			mapMovementSpeed = originalMapMoveSpeed;
			// Clearing the flag makes the start block run once and enables the speed ramp.
			trigger = false;
			//Parte la musica
			musicSource.Play();
		}
		
		//Se il trigger e' spento allora conta il tempo per il raggiungimento della velocita' massima
		if (!trigger)
		{	
			speedTimer += Time.deltaTime;
			// Lerp clamps t to 1. With 1, 3 and 180 s, speed is 2 after 90 s and stays 3 from 180
			// s on. In the start frame this overwrites the speed restored above.
			mapMovementSpeed = Mathf.Lerp(startingMapSpeed, maxMapSpeed, (speedTimer / timeBeforeReachingMaxSpeed));
		}
		
		//Assegnazione della posizione del left pattern 
		Vector3 posLeft = currentLeftPattern.transform.position; //Attuale
		
		//Se la posizione attuale dell'asse y e' minore di 10, spawna un'altro pattern
		if (posLeft.y < 10)
        {
			//Spawna un nuovo pattern
            currentLeftPattern = Instantiate(GetRandomPattern(patterns), posLeft + new Vector3(0f, patternHeight, 0f),
                Quaternion.identity);
            //Diminuisce il counter
            _SpawnCounterLeft--;
            //Se raggiunge lo 0
            if (_SpawnCounterLeft <= 0)
            {
            	//Spawna un powerup e riassegna un nuovo spawn counter casuale
                currentLeftPattern.GetComponent<PowerUpGenerator>().Spawn();
                _SpawnCounterLeft = Random.Range(0, spawnRange);
                print("Called spawn left");
            }
        }
		
		//Assegnazione della posizione del right pattern
		Vector3 posRight = currentRightPattern.transform.position;
		
		//Se la posizione e' minore di 10
		if (posRight.y < 10)
        {	
			//Spawna un nuovo pattern
            currentRightPattern = Instantiate(GetRandomPattern(patterns), posRight + new Vector3(0f, patternHeight, 0f), Quaternion.identity);
			
			//Diminuisce il counter
            _SpawnCounterRight--;
            if (_SpawnCounterRight <= 0)
            {
            	//Se il counter raggiunge 0, spawna un powerup e genera un counter casuale da 0 a il massimo chiamato per
            	//per personalizzare lo spawn
                currentRightPattern.GetComponent<PowerUpGenerator>().Spawn();
                _SpawnCounterRight = Random.Range(0, spawnRange);
                print("Called spawn right");
            }
        }
        
        //Stessa cosa di prima, ma questa volta al centro
        Vector3 posCentro = currentWall.transform.position;
		
		// Same threshold as the side columns. The wall, though, is stacked by collider size
		// instead of patternHeight.
		if (posCentro.y < 10)
        {

			//Decide il pattern da spawnare
			var wallPattern = Instantiate(GetRandomPattern(barriers), Vector3.zero, Quaternion.identity);
			// Placed one frame's travel lower than flush contact. The side columns have no such
			// offset.
			var pos = currentWall.transform.position + new Vector3(0f, currentWall.GetComponent<Collider2D>().bounds.extents.y + wallPattern.GetComponent<Collider2D>().bounds.extents.y - mapMovementSpeed * Time.deltaTime, 0f);
			
			//Spawna il pattern
			wallPattern.transform.position = pos;
            currentWall = wallPattern;

            //diminuzione del counter dello spawn
			holeSpawnCounter--;
			// The hole is stacked on top of the new wall and becomes currentWall, so the next wall
			// is placed above the hole.
			if (holeSpawnCounter <= 0)
			{
				//Spawn del buco se il counter raggiunge il numero 
				var wallHole = Instantiate(hole, Vector3.zero, Quaternion.identity);
				var hole_pos = currentWall.transform.position + new Vector3(0f, currentWall.GetComponent<Collider2D>().bounds.extents.y + wallHole.GetComponent<Collider2D>().bounds.extents.y, 0f);
				wallHole.transform.position = hole_pos;
				currentWall = wallHole;
				
				//Assegnazione del counter casuale per la prossima volta
				holeSpawnCounter = Random.Range(minimumHoleSpawn, maximumHoleSpawn + 1);
			}
        }
    }

    //Assegnazione funzione che prende una lista e genera un numero casuale per determinare la lista da scegliere
    private GameObject GetRandomPattern(List<GameObject> objects)
    {
    	// The integer Random.Range excludes Count, so any index is valid. An empty list throws, so
    	// both lists must hold at least one prefab.
    	return objects[Random.Range(0, objects.Count)];
    }
}
