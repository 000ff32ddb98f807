/*
 * Controls the jumping character. A tap calls Jump, which plays the active skin's jump animation,
 * and Update turns that pending jump into upward velocity while grounded. The first Jump also
 * launches the ball and starts the round UI. A collision with the ball marks the player dead,
 * softens gravity, knocks the character away and hands score and coins to GameManager once. Ground
 * contact is tracked through the collision enter, stay and exit callbacks.
 */
using UnityEngine;

public class Player : MonoBehaviour {
    public GameObject mainCamera;
    public GameObject ball;
    public GameManager gameManager;
    public Ball ballScript;
  
    public float jumpForce;
    public float ballForce;
    public bool Dead;
    int count;//count die to shake screen

    /// <summary>
    /// Set on leaving any collision and cleared on touching an Untagged collider; it starts false,
    /// so the first jump is taken from the ground.
    /// </summary>
    bool InAir;
    bool jumped;
    /// <summary>
    /// Becomes true in the first frame the jump velocity is applied and stays true, so later Jump
    /// calls return before relaunching the ball.
    /// </summary>
    bool onceBallForce;

    Rigidbody2D rb;
    Rigidbody2D ballRB;

    public GameObject Player1;
    public GameObject Player2;
    public GameObject Player3;
    public GameObject Player4;
    public GameObject Player5;
    public GameObject Player6;
    public GameObject Player7;
    public GameObject Player8;
    public GameObject Player9;
    public GameObject Player10;

    Animator Player1Anim;
    Animator Player2Anim;
    Animator Player3Anim;
    Animator Player4Anim;
    Animator Player5Anim;
    Animator Player6Anim;
    Animator Player7Anim;
    Animator Player8Anim;
    Animator Player9Anim;
    Animator Player10Anim;

    void Start()
    {
        // Sets the global 2D gravity for every body in the scene; it is lowered to -15 on death.
        Physics2D.gravity = new Vector2(0, -38);
        ballRB = ball.GetComponent<Rigidbody2D>();

        rb = GetComponent<Rigidbody2D>();
        Player1Anim = Player1.GetComponent<Animator>();
        // Picks the visible skin from the name saved by SkinManager, with Player1 as the default
        // object; the stored name "Player9E" selects Player10. When the name matches none of
        // these, no object is toggled and only Player1's animator is fetched.
        if(SkinManager.Instance.getCurrentSkin() == "Player1A")
        {
            Player1.SetActive(true);
        }else if(SkinManager.Instance.getCurrentSkin() == "Player2A")
        {
            Player1.SetActive(false);
            Player2.SetActive(true);
            Player2Anim = Player2.GetComponent<Animator>();
        }
        else if (SkinManager.Instance.getCurrentSkin() == "Player3A")
        {
            Player1.SetActive(false);
            Player3.SetActive(true);
            Player3Anim = Player3.GetComponent<Animator>();
        }
        else if (SkinManager.Instance.getCurrentSkin() == "Player4A")
        {
            Player1.SetActive(false);
            Player4.SetActive(true);
            Player4Anim = Player4.GetComponent<Animator>();
        }
        else if (SkinManager.Instance.getCurrentSkin() == "Player5A")
        {
            Player1.SetActive(false);
            Player5.SetActive(true);
            Player5Anim = Player5.GetComponent<Animator>();
        }
        else if (SkinManager.Instance.getCurrentSkin() == "Player6A")
        {
            Player1.SetActive(false);
            Player6.SetActive(true);
            Player6Anim = Player6.GetComponent<Animator>();
        }
        else if (SkinManager.Instance.getCurrentSkin() == "Player7A")
        {
            Player1.SetActive(false);
            Player7.SetActive(true);
            Player7Anim = Player7.GetComponent<Animator>();
        }
        else if (SkinManager.Instance.getCurrentSkin() == "Player8A")
        {
            Player1.SetActive(false);
            Player8.SetActive(true);
            Player8Anim = Player8.GetComponent<Animator>();
        }
        else if (SkinManager.Instance.getCurrentSkin() == "Player9A")
        {
            Player1.SetActive(false);
            Player9.SetActive(true);
            Player9Anim = Player9.GetComponent<Animator>();
        }
        else if (SkinManager.Instance.getCurrentSkin() == "Player9E")
        {
            Player1.SetActive(false);
            Player10.SetActive(true);
            Player10Anim = Player10.GetComponent<Animator>();
        }
    }
    void Update()
    {
        // The upward velocity is set each frame after a tap until the body leaves its contact and
        // OnCollisionExit2D sets InAir; landing later clears jumped.
        if (jumped && !InAir)
        {
            onceBallForce = true;
            rb.velocity = new Vector2(0, jumpForce);
        }
    }

    public void Jump()
    {
        if (Dead) { return; }

        // The jump sound only plays from the ground, but the animation below still plays on a
        // mid-air tap.
        if(!InAir)
        SoundManager.Instance.PlayJump();

        jumped = true;
        // Each if/else pair covers two skins; only the active skin's object passes its check.
        if(Player1.activeInHierarchy)
        {
            Player1Anim.Play("Jump");
        }else if (Player2.activeInHierarchy)
        {
            Player2Anim.Play("Player2Jump");
        }

        if(Player3.activeInHierarchy)
        {
            Player3Anim.Play("Player3Jump");
        }else if(Player4.activeInHierarchy)
        {
            Player4Anim.Play("Player4Jump");
        }

        if(Player5.activeInHierarchy)
        {
            Player5Anim.Play("Player5Jump");
        }else if (Player6.activeInHierarchy)
        {
            Player6Anim.Play("Player6Jump");
        }

        if (Player7.activeInHierarchy)
        {
            Player7Anim.Play("Player7Jump");
        }else if (Player8.activeInHierarchy)
        {
            Player8Anim.Play("Player8Jump");
        }

        if (Player9.activeInHierarchy)
        {
            Player9Anim.Play("Player9Jump");
        }else if (Player10.activeInHierarchy)
        {
            Player10Anim.Play("Player10Jump");
        }

        // onceBallForce is only set by Update after the first tap, so the ball launch and round UI
        // below run on that first tap.
        if(onceBallForce)
        {
            return;
        }

        randomBallDir();
        gameManager.startUI();
    }
    void OnCollisionStay2D(Collision2D other)
    {
        if(other.gameObject.tag == "Untagged" && InAir)
        {
            jumped = false;//player cant jump once
            InAir = false;
        }
    }
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Untagged" && InAir)
        {
            InAir = false;
            jumped = false;
        }else if (other.gameObject.tag == "Ball")
        {
            // On the ball hit, gravity drops from -38 to -15 and the ball falls at half scale, so
            // the knock-back arc and the ball's fall both play out more slowly.
            Physics2D.gravity = new Vector2(0, -15);
            ballRB.gravityScale = 0.5f;

            Dead = true;

            if (count < 1)
            {
                count += 1;
                iTween.ShakePosition(mainCamera, new Vector3(0.1f, 0.1f, 0), 0.5f);
                gameManager.dieShowPanel(ballScript.score, ballScript.coinScore);
                SoundManager.Instance.PlayGameOver();
                // After a right pile the player is thrown left and rotated -160 degrees; otherwise
                // it is thrown right and rotated +160.
                if (ballScript.right)
                {
                    rb.velocity = new Vector2(-2f, 6f);
                    iTween.RotateAdd(gameObject, new Vector3(0, 0, -160), 0.5f);
                }
                else
                {
                    rb.velocity = new Vector2(2f, 6f);
                    iTween.RotateAdd(gameObject, new Vector3(0, 0, 160), 0.5f);
                }
            }
        }
    }
    void OnCollisionExit2D(Collision2D other)
    {
        InAir = true;
    }

    void randomBallDir()
    {
        // Uses the same randomPile threshold as GameManager.randomPos, so the ball heads toward
        // the first pile on its spawn side.
        if(gameManager.randomPile > 5)
        {
            ballRB.velocity = new Vector2(-ballForce, 0f);//ball go left
        }
        else
        {
            ballRB.velocity = new Vector2(ballForce, 0f);//ball go right
        }
    }
}
