/*
 * Spins its object about the Z axis at 25 degrees per second, and stops while Time.timeScale is 0.
 */
using UnityEngine;

public class Rotation : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        transform.Rotate(new Vector3(0, 0, 25 * Time.deltaTime));
    }
}
