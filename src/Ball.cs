/*
 * Drives the spinning ball. Each bounce off a pile adds a point, sinks and removes that pile, and
 * spawns a new one on the opposite side in the colour GameManager picked. Touching a coin adds to
 * the run's coin count. Once the player is dead, spinning stops and hits are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ball : MonoBehaviour {
    public ScoreManager scoreManager;
    public GameObject LeftPile;
    public GameObject RightPile;
    public Sprite greenPile;
    public Sprite yellowPile;   
    public GameManager gameManager;
    public Player player;
    public bool right;
    public int score;
    public int coinScore;

	// Use this for initialization
	void Start () {
        // The rotation repeats in a loop until Update stops the tween on death.
        iTween.RotateBy(gameObject, iTween.Hash("z", 60, "speed", 50, "loopType", iTween.LoopType.loop));
    }
	
	// Update is called once per frame
	void Update () {
	    if(player.Dead)
        {
            iTween.Stop(gameObject);
        }
	}
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "LeftPile")
        {
            if (player.Dead) { return; }//if player dead return
            SoundManager.Instance.PlayPong();

            score += 1;
            scoreManager.addScore(score);

            // Records which pile was hit last: false after a left pile, true after a right pile.
            // Player reads it to pick the direction it is knocked on death.
            right = false;

            // The hit pile drops to y = -1 over 0.5 s and is destroyed after 1.5 s, so the sinking
            // tween finishes before removal.
            iTween.MoveTo(other.gameObject, iTween.Hash("position", new Vector3(other.transform.position.x, -1f, 0), "time", 0.5f, "easeType", iTween.EaseType.easeInBack));
            Destroy(other.gameObject, 1.5f);

            randomRightPos();
        }
        else if (other.gameObject.tag == "RightPile")
        {
            if(player.Dead) { return; }

            SoundManager.Instance.PlayPong();

            score += 1;
            scoreManager.addScore(score);

            right = true;

            iTween.MoveTo(other.gameObject, iTween.Hash("position", new Vector3(other.transform.position.x, -1f, 0), "time", 0.5f, "easeType", iTween.EaseType.easeInBack));
            Destroy(other.gameObject, 1.5f);

            randomLeftPos();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Coin")
        {
            if(player.Dead)
            {
                return;
            }
            coinScore += 1;
            // The display shows this run's coins plus the saved total; the saved total itself is
            // only raised later, in GameManager.dieShowPanel.
            scoreManager.addCoin(coinScore + CoinManager.instance.getCOIN());
            Destroy(other.gameObject);
        }
    }

    void randomRightPos()
    {
        // New right piles land between x = 1.1 and 2.5, at the same height as the first pile.
        float pileX = Random.Range(1.1f, 2.5f);
        if(gameManager.randomColorPile == 0)
        {
            RightPile.GetComponent<SpriteRenderer>().sprite = greenPile;
        }else if(gameManager.randomColorPile == 1)
        {
            RightPile.GetComponent<SpriteRenderer>().sprite = yellowPile;
        }
        Instantiate(RightPile, new Vector3(pileX, -0.17f, 0), Quaternion.identity);
    }
    void randomLeftPos()
    {
        float pileX = Random.Range(-1.1f, -2.5f);
        if (gameManager.randomColorPile == 0)
        {
            LeftPile.GetComponent<SpriteRenderer>().sprite = greenPile;
        }
        else if (gameManager.randomColorPile == 1)
        {
            LeftPile.GetComponent<SpriteRenderer>().sprite = yellowPile;
        }
        Instantiate(LeftPile, new Vector3(pileX, -0.17f, 0), Quaternion.identity);
    }
}
