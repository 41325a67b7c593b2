using UnityEngine;

public class DeathController : MonoBehaviour
{
    public GameObject deathLine;
    public GameObject canvas;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            // Stops physics and every scaled timer until something sets timeScale back to 1.
            // Menu.Restart does this before reloading.
            Time.timeScale = 0;
            canvas.SetActive(true);
        }
    }
}
