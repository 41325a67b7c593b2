using UnityEngine;

public class DoubleJumpPowerUp : MonoBehaviour
{
    //Quando il power up viene toccato 
    private void OnTriggerEnter2D(Collider2D other)
    {
        //Se il collider dell'oggetto e' il player
        if (other.CompareTag("Player"))
        {
            //Da al player la possibilita' di fare un'altro salto in aria
            other.GetComponent<PlayerContoller>().doubleJump = true;
            // The object is destroyed right after the grant, so one pickup gives at most one extra
            // air jump.
            Destroy(gameObject);
        }
    }
}
