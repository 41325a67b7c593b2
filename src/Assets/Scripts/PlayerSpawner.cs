using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places each player on its side's first pattern. This runs in Start, after LevelGenerator.Awake
/// has created those patterns.
/// </summary>
public class PlayerSpawner : MonoBehaviour
{
    public GameObject player1;
	public GameObject player2;
	private LevelGenerator levelGenerator;

	private void Start()
	{
		// Requires LevelGenerator on this same GameObject.
		levelGenerator = GetComponent<LevelGenerator>(); //Prende li componente del level generator per poter prendere informazioni

		// GetComponentsInChildren includes the root itself, so index 0 is the pattern root. The
		// root competes in the search too.
		var _transformChildrenLeft = new List<Transform>(levelGenerator.firstLeftPattern.GetComponentsInChildren<Transform>()); //ottiene tutti i figli del parent lefpattern -------note: sono i platform

		//Assegnazione variabili durante il ciclo foreach
		var firstYInLeftList = _transformChildrenLeft[0].position.y; //Ottiene la posizione y del primo figlio del left pattern
		Vector3 posOfFirstInLeftList = _transformChildrenLeft[0].position; //variabile vector3 della posizione del primo figlio
		
		foreach (var item in _transformChildrenLeft) //per ogni item della list
		{
			//Se l'asse y e' minore della prima della lista
			if (item.transform.position.y < firstYInLeftList)
			{
				//Cambia il valore del vector3
				posOfFirstInLeftList = item.transform.position; 
				//Cambia il valore della prima posizione della lista
				firstYInLeftList = item.transform.position.y;
			}
		}

		//Spawna il player1 sul figlio piu' basso della lista
		player1.transform.position = posOfFirstInLeftList + new Vector3(0f, 0.5f, 0f);
		
		
		//Fa lo stesso procedimento del precedente solo per la parte destra
        var _transformChildrenRight = new List<Transform>(levelGenerator.firstRightPattern.GetComponentsInChildren<Transform>());

        var firstYInRightList = _transformChildrenRight[0].position.y;
        Vector3 posOfFirstInRightList = _transformChildrenRight[0].position;

        foreach (var item in _transformChildrenRight)
        {
            if (item.transform.position.y < firstYInRightList)
            {
                posOfFirstInRightList = item.transform.position;
                firstYInRightList = item.transform.position.y;
            }
        }

        // Same search as the left side.
        player2.transform.position = posOfFirstInRightList + new Vector3(0f, 0.5f, 0f);
	}

	void Update()
    {
    	
    }
}
