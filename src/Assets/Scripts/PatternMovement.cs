using UnityEngine;

public class PatternMovement : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
		// Every piece reads the shared speed, so all columns scroll together and stop while it is
		// 0.
		transform.position -= new Vector3(0f, LevelGenerator.instance.mapMovementSpeed * Time.deltaTime, 0f);
		// Pieces are removed once well below the screen. The current top pieces never reach this
		// height.
		if (transform.position.y < -30)
		{
			Destroy(gameObject);
		}
    }
}
