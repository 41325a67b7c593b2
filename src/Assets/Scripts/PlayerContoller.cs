using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Handles one player: ground detection with three downward rays, jumping, an optional air jump and
/// sideways movement.
/// </summary>
public class PlayerContoller : MonoBehaviour
{
    public KeyCode jumpKey;
    public LayerMask platformMask;

    //Variabili della classe
    private string _PlayerAxis;
    private Rigidbody2D rb;
    private bool grounded;
    private bool jumpPressed;
    [HideInInspector]
    public bool doubleJump;
    private Animator anim;
    private SpriteRenderer sprite;
    private Vector2 extents;
    private GameObject menuCanvas;
    private GameObject resumeButton;
    private AudioSource deathFallSource;
    private AudioSource jumpSource;

    public GameObject doubleJumpUI;

    // Modificata dal designer
    public float jumpForce = 10f; //Forza necessaria per saltare
    public float strafeForce = 5f; //Forza necessaria per muoversi a destra e sinistra
    //Dagli script esterni per fermare il player
    [HideInInspector]
    public bool canMove = true; //Puo' muoversi
    
    public float horDrag = 0.9f; //Variabile di attrito

    private void Awake()
    {
        //Se ha come nome il player uno, assegna all'asse il nome "Horizontal" se no "Horizontal2"
        if (gameObject.name == "PlayerOne")
        {
            // Only the exact name "PlayerOne" uses "Horizontal". Any other name needs a
            // "Horizontal2" axis in the Input Manager.
            _PlayerAxis = "Horizontal";
        }
        else
        {
            _PlayerAxis = "Horizontal2";
        }
        
        //Ottiene il rigidbody
        rb = GetComponent<Rigidbody2D>();
        //Ottiene l'animator
        anim = GetComponent<Animator>();
        //Ottiene lo sprite renderer
        sprite = GetComponent<SpriteRenderer>();
        //Ottiene le dimensioni del collider
        extents = GetComponent<Collider2D>().bounds.extents;
        //Ottiene il canvas
        menuCanvas = GameObject.Find("CanvasMenu");
        //Ottiene il bottone resume
        resumeButton = GameObject.Find("ResumeButton");
        //Ottiene la source audio della caduta
        deathFallSource = GameObject.Find("DeathFallSource").GetComponent<AudioSource>();
        //Ottiene la source audio del salto
        jumpSource = GameObject.Find("JumpSource").GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (doubleJump)
        {
            // The icon mirrors the flag every frame, so granting or spending the jump needs no UI
            // call.
            doubleJumpUI.SetActive(true);
        }
        else
        {
            doubleJumpUI.SetActive(false);
        }
        //Se puo' muoversi
        if (canMove)
        {
            //Se il tasto del salto viene premuto
            if (Input.GetKeyDown(jumpKey))
            {
                //Vero
                jumpPressed = true;
            }
            else
            {
                //Falso
                jumpPressed = false;
            }

            //Raycast per individuare con che platfom bottom ha impattato
            RaycastHit2D hit = Physics2D.Raycast(transform.position - new Vector3(0, extents.y), Vector2.down,
                0.2f, platformMask);
            // Subtracting -extents.x moves the origin right, so this ray starts at the
            // bottom-right corner. The next one starts at the bottom-left.
            RaycastHit2D hitLeft = Physics2D.Raycast(transform.position - new Vector3(-extents.x, extents.y),
                Vector2.down, 0.2f, platformMask);
            RaycastHit2D hitRight = Physics2D.Raycast(transform.position - new Vector3(extents.x, extents.y),
                Vector2.down, 0.2f, platformMask);

            //Se uno dei tre raycast impatta con un platform
            if (hitLeft.collider != null || hitRight.collider != null || hit.collider != null)
            {
                //La velocita' attuale 
                var vel = rb.velocity;
                //Se il player sta cadendo o sta sostanzialmente fermo sul platform
                if (vel.y <= 0.1f)
                {
                    //Se il tasto del salto non viene premuto
                    if (!jumpPressed)
                    {
                        //E' a terra
                        grounded = true;
                        //Vuole parentizzare il player con il platform appena individuato dal raycast
                        if (hit.collider != null)
                        {
                            // Parenting makes the player ride the scrolling segment down. The
                            // centre ray wins, then the ray at the right corner, then the one at
                            // the left.
                            transform.parent = hit.collider.transform;   
                        }
                        else if (hitLeft.collider != null)
                        {
                            transform.parent = hitLeft.collider.transform;
                        }
                        else
                        {
                            transform.parent = hitRight.collider.transform;
                        }

                        //Ferma la velocita' sull'asse delle y per non farlo continuare a volare
                        rb.velocity = new Vector3(rb.velocity.x, 0f);
                    }
                    else
                    {
                        //Se invece il tasto del salto viene premuto
                        //Non sara' piu' parentizzato al platform
                        transform.parent = null;
                        //Sta in aria
                        rb.velocity = new Vector2(rb.velocity.x, jumpForce);
                        //Esegue l'animazione del salto
                        anim.SetTrigger("jump");
                        //Salta
                        jumpSource.Play();
                    }
                }
                else
                {
                    //Non sta andando verso il basso o sostanzialmente fermo quindi non e' a terra
                    grounded = false;
                    // Rising players are unparented so the platform no longer drags them.
                    transform.parent = null;
                }
            }
            else
            {
                //Se nessun raycast ha impattato con il platform
                //Non e' a terra
                grounded = false;
                //Elimina la parentizzazione del platform
                transform.parent = null;
            }

            //Se non e' a terra, il player possiede il doppio salto e viene premuto il tasto salta
            if (!grounded && doubleJump && Input.GetKeyDown(jumpKey))
            {
                //Non potra' piu' saltare
                doubleJump = false;
                //Cambia la velocita' per farlo saltare ancora in aria
                rb.velocity = new Vector2(rb.velocity.x, jumpForce);
            }
        }
        Debug.Log(grounded);
        //Comunica all'animator se il player e' a terra
        anim.SetBool("grounded", grounded);
    }
    
    //Usato per cose riguardanti la fisica
    private void FixedUpdate()
    {
        //Se puo' muoversi
        if (canMove)
        {
            //Prende l'asse del movimento orizzonatale
            float hor = Input.GetAxis(_PlayerAxis);
            //Se va verso destra il player, girerà il proprio sprite renderer verso destra
            if (hor > 0f)
            {
                sprite.flipX = false;
            }
            else if (hor < 0f)
            {
                sprite.flipX = true;
            }

            //Cambia la velocita' di animazione dell'animazione corsa a seconda della velocita'
            anim.SetFloat("speed", Mathf.Abs(hor));
            //Si muove relativamente allo strafeforce
            rb.velocity = new Vector2(hor * strafeForce, rb.velocity.y);

        }
    }

    //Quando collide con qualcosa
    private void OnCollisionEnter2D(Collision2D collision)
    {
        //Se tocca il deathcollider
        if (collision.gameObject.tag == "DeathCollider")
        {
            //Attiva il canvas disattiva il bottone resume e ferma tutto il gioco
            menuCanvas.SetActive(true);
            // Without Resume after a fall, the player can only restart or exit.
            resumeButton.SetActive(false);
            // Stops play. Menu.Restart restores the time scale.
            Time.timeScale = 0;
            deathFallSource.Play();
        }
    }
}
