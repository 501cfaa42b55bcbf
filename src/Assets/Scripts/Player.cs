/*
 * Drives one grid-moving player. Start launches Spawn, which after a one-second pause starts Move;
 * Move takes a single 0.25-unit step in the current direction, waits the controller's playerSpeed,
 * then starts a fresh copy of itself. Trigger pickups either score points or switch the Statut
 * string, which both Move and Cooldown read. Timed statuses run a Cooldown coroutine, and when it
 * ends it resets Statut, the animator flags, the sprite colour and the controller's status text.
 * CooldownThread and updateTextThread hold the running timers so that a newer pickup can stop the
 * older ones.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Player : MonoBehaviour {

    public Rigidbody2D playerRb;
    PolygonCollider2D playerCollider;
    GameController controller;
    SpriteRenderer playerSprite;
    /// <summary>
    /// Current step vector in world units. It starts pointing down and changes only when a
    /// direction's probe finds no blocker.
    /// </summary>
    private float x = 0f;
    private float y = -0.25f;
    public bool canMove;
    public LayerMask blockingLayer;
    public LayerMask porteLayer;
    public string Statut;
    IEnumerator CooldownThread;
    IEnumerator updateTextThread;
    /// <summary>
    /// Last direction asked for. It persists after the key is released, so the player keeps walking
    /// that way and turns as soon as a newly pressed direction is clear.
    /// </summary>
    string choosenDirection;
    KeyCode key;
    public GameObject ballPrefab;
    public GameObject ball;
    /// <summary>
    /// Balls held from Blue pickups: each pickup adds one and each shot removes one.
    /// </summary>
    int nbBall;
    public Animator anim;
    /// <summary>
    /// Seconds left on the running Cooldown, which Porte reads to resume the timer after a
    /// teleport.
    /// </summary>
    public float remainCool;
    bool hitLaser;

    // Use this for initialization
    void Start () {
        playerSprite = GetComponent<SpriteRenderer>();
        playerRb = GetComponent<Rigidbody2D>();
        playerCollider = GetComponent<PolygonCollider2D>();
        controller = GameObject.Find("GameController").GetComponent<GameController>();
        anim = GetComponent<Animator>();

        StartCoroutine(Spawn());

        // Gives the later StopCoroutine calls in OnTriggerEnter2D a handle even before any pickup
        // has been taken.
        CooldownThread = Cooldown(1);
        updateTextThread = controller.updateText(0, controller.StatutText, "Normal", Color.white);
        choosenDirection = " ";
        nbBall = 0;
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Point" || other.tag =="MultiplePoint")
        {
            if (other.tag == "Point") {
                controller.AddPoint(10, "point");
            }
            else if(other.tag == "MultiplePoint"){
                controller.AddPoint(50, "Multiple");
            }
            // Pickups are deactivated rather than destroyed.
            other.gameObject.SetActive(false);
        }
        else if (other.tag == "Glasses")
        {
            anim.SetBool("Glasses", true);
            // Stopping the previous text and cooldown timers first lets the newest pickup decide
            // when the status ends. For Glasses and Energy, the cooldown outlasts the status text
            // by one second.
            StopCoroutine(updateTextThread);
            updateTextThread = controller.updateText(10, controller.StatutText, "Angry", Color.red);
            StartCoroutine(updateTextThread);
            StopCoroutine(CooldownThread);
            Statut = "Angry";
            CooldownThread = Cooldown(11);
            StartCoroutine(CooldownThread);
            other.gameObject.SetActive(false);
        }
        else if (other.tag == "Energy")
        {
            StopCoroutine(updateTextThread);
            updateTextThread = controller.updateText(15, controller.StatutText, "Energized", Color.yellow);
            StartCoroutine(updateTextThread);
            StopCoroutine(CooldownThread);
            Statut = "Energy";
            CooldownThread = Cooldown(16);
            StartCoroutine(CooldownThread);
            playerSprite.color = Color.yellow;
            other.gameObject.SetActive(false);
        }
        else if (other.tag == "Laser")
        {
            // hitLaser lets only one death report through per life, even if the collider keeps
            // touching lasers; Spawn clears it.
            if (!hitLaser) {
                hitLaser = true;
                Debug.Log("Laser "+ hitLaser.ToString());
                controller.DeathByFire();
            }

        }
        else if (other.tag == "Blue")
        {
            // Blue has no timer. It stays until Move has fired every stored ball.
            nbBall += 1;
            Statut = "Blue";
            controller.StatutText.text = ("BallSpit(" + nbBall.ToString()+")");
            controller.StatutText.color = Color.blue;
            playerSprite.color = Color.blue;
            other.gameObject.SetActive(false);
        }
        else if(other.tag == "Invisible"){
            anim.SetBool("Invisible", true);
            StopCoroutine(updateTextThread);
            updateTextThread = controller.updateText(5, controller.StatutText, "Invisible", Color.green);
            StartCoroutine(updateTextThread);
            StopCoroutine(CooldownThread);
            Statut = "Invisible";
            CooldownThread = Cooldown(5);
            StartCoroutine(CooldownThread);
            other.gameObject.SetActive(false);

        }
    }

    public IEnumerator Cooldown(float secondes)
    {
        
        // Expects a whole number of seconds, since the loop ends only when time reaches exactly
        // zero. remainCool drops before each one-second wait, so for Cooldown(3) it reads 2, 1 and
        // 0 during the three waits, and the reset follows about three seconds after the start.
        float time = secondes;
        remainCool = secondes;

        while (time!=0)
        {
            time--;
            remainCool--;
            yield return new WaitForSeconds(1f);
        }
        // If the status was TimeStop, every enemy's Move is restarted and the enemy is allowed to
        // hit again before the status is cleared.
        if (Statut == "TimeStop")
        {
            int i = 0;
            while(i != controller.enemies.Length)
            {
                controller.enemies[i].StartCoroutine(controller.enemies[i].Move());
                controller.enemies[i].canHit = true;
                i++;
            }       
        }
        Statut = "Normal";
        anim.SetBool("Glasses", false);
        anim.SetBool("Invisible", false);
        controller.StatutText.text = "Normal";
        controller.StatutText.color = Color.white;
        playerSprite.color = Color.white;
    }

    public IEnumerator Spawn()
    {
        Statut = "Normal";
        // Each spawn gets a one-second status timer and clears hitLaser before walking resumes.
        CooldownThread = Cooldown(1);
        StartCoroutine(CooldownThread);
        yield return new WaitForSeconds(1f);
        controller.StatutText.text = "Normal";
        controller.StatutText.color = Color.white;
        hitLaser = false;
        StartCoroutine(Move());
    }

    public IEnumerator Move()
    {
        anim.SetBool("Walking", true);
        // The collider is off while the path probes run, so they cannot hit the player's own
        // collider; it is turned back on before the step.
        playerCollider.enabled = false;
        RaycastHit2D hit = Physics2D.Linecast(new Vector2(transform.position.x, transform.position.y), new Vector2(transform.position.x + x * 1.2f, transform.position.y + y * 1.2f), blockingLayer);

        // Key bindings are reread from PlayerPrefs on every step, and a stored name that is not a
        // KeyCode member makes Enum.Parse throw. The defaults are Space for the action and Z, S, Q
        // and D for up, down, left and right.
        if (PlayerPrefs.HasKey("Action"))
        {
            key = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Action"));
        }
        else
        {
            key = KeyCode.Space;
        }

        // Holding the action key in the Blue state replaces walking for this step. A ball is
        // created at the player if none is waiting, and a direction key held at the same time
        // launches it 0.3 units out with a constant force of 10 in that direction.
        if (Statut == "Blue" && Input.GetKey(key))
        {
            if (ball == null)
            {
                ball = Instantiate(ballPrefab, transform.position, Quaternion.identity);
            }
            if (PlayerPrefs.HasKey("Up"))
            {
                key = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Up"));
            }
            else
            {
                key = KeyCode.Z;
            }
            if (Input.GetKey(key) && ball != null)
            {
                ball.GetComponent<Rigidbody2D>().MovePosition(new Vector2(transform.position.x, transform.position.y + 0.3f));
                ball.GetComponent<ConstantForce2D>().force = new Vector2(0, 10);
                nbBall -= 1;
                controller.StatutText.text = ("BallSpit(" + nbBall.ToString()+")");
                // Clearing ball makes the ball != null checks on the later directions skip, so at
                // most one shot leaves per step, and the next action press creates a new ball.
                // When the last ball goes, the status falls back to Normal.
                ball = null;
                if(nbBall == 0)
                {
                    Statut = "Normal";
                    controller.StatutText.text = "Normal";
                    controller.StatutText.color = Color.white;
                    playerSprite.color = Color.white;
                }
            }
            if (PlayerPrefs.HasKey("Down"))
            {
                key = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Down"));
            }
            else
            {
                key = KeyCode.S;
            }
            if (Input.GetKey(key) && ball != null)
            {
                ball.GetComponent<Rigidbody2D>().MovePosition(new Vector2(transform.position.x, transform.position.y - 0.3f));
                ball.GetComponent<ConstantForce2D>().force = new Vector2(0, -10);
                nbBall -= 1;
                controller.StatutText.text = ("BallSpit(" + nbBall.ToString()+")");
                ball = null;
                if(nbBall == 0)
                {
                    Statut = "Normal";
                    controller.StatutText.text = "Normal";
                    controller.StatutText.color = Color.white;
                    playerSprite.color = Color.white;
                }
            }
            if (PlayerPrefs.HasKey("Left"))
            {
                key = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Left"));
            }
            else
            {
                key = KeyCode.Q;
            }
            if (Input.GetKey(key) && ball != null)
            {
                ball.GetComponent<Rigidbody2D>().MovePosition(new Vector2(transform.position.x - 0.3f, transform.position.y));
                ball.GetComponent<ConstantForce2D>().force = new Vector2(-10, 0);
                nbBall -= 1;
                controller.StatutText.text = ("BallSpit(" + nbBall.ToString()+")");
                ball = null;
                if(nbBall == 0)
                {
                    Statut = "Normal";
                    controller.StatutText.text = "Normal";
                    controller.StatutText.color = Color.white;
                    playerSprite.color = Color.white;
                }
            }
            if (PlayerPrefs.HasKey("Right"))
            {
                key = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Right"));
            }
            else
            {
                key = KeyCode.D;
            }
            if (Input.GetKey(key) && ball != null)
            {
                ball.GetComponent<Rigidbody2D>().MovePosition(new Vector2(transform.position.x + 0.3f, transform.position.y));
                ball.GetComponent<ConstantForce2D>().force = new Vector2(10, 0);
                nbBall -= 1;
                controller.StatutText.text = ("BallSpit(" + nbBall.ToString()+")");
                ball = null;
                if (nbBall == 0)
                {
                    Statut = "Normal";
                    controller.StatutText.text = "Normal";
                    controller.StatutText.color = Color.white;
                    playerSprite.color = Color.white;
                }
            }
        }

        else
        {
            if (PlayerPrefs.HasKey("Up"))
            {
                key = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Up"));
            }
            else
            {
                key = KeyCode.Z;
            }
            // Directions are checked in the order up, down, left, right, and each clear one
            // overwrites x and y, so the last clear match wins within a step. For example, if the
            // stored direction is up and left is pressed, y is set to 0.25 and then replaced by x
            // = -0.25, y = 0.
            if (Input.GetKey(key) || choosenDirection == "Up")
            {
                choosenDirection = "Up";
                // The probe covers only 0.24 to 0.3 units ahead, just past the player's edge, so a
                // blocked turn leaves the old direction in place.
                hit = Physics2D.Linecast(new Vector2(transform.position.x, transform.position.y + 0.24f), new Vector2(transform.position.x, transform.position.y + 0.3f), blockingLayer);
                if (hit.transform == null)
                {
                    y = 0.25f;
                    x = 0f;
                }

            }
            if (PlayerPrefs.HasKey("Down"))
            {
                key = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Down"));
            }
            else
            {
                key = KeyCode.S;
            }
            if (Input.GetKey(key) || choosenDirection == "Down")
            {
                choosenDirection = "Down";
                hit = Physics2D.Linecast(new Vector2(transform.position.x, transform.position.y - 0.24f), new Vector2(transform.position.x, transform.position.y + -0.3f), blockingLayer);
                if (hit.transform == null)
                {
                    y = -0.25f;
                    x = 0f;
                }

            }
            if (PlayerPrefs.HasKey("Left"))
            {
                key = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Left"));
            }
            else
            {
                key = KeyCode.Q;
            }
            if (Input.GetKey(key) || choosenDirection == "Left")
            {
                choosenDirection = "Left";
                hit = Physics2D.Linecast(new Vector2(transform.position.x - 0.24f, transform.position.y), new Vector2(transform.position.x + -0.3f, transform.position.y), blockingLayer);
                if (hit.transform == null)
                {
                    x = -0.25f;
                    y = 0f;
                    // Left steps flip the sprite and right steps unflip it; vertical steps keep
                    // the last facing.
                    GetComponent<SpriteRenderer>().flipX = true;
                }
            }
            if (PlayerPrefs.HasKey("Right"))
            {
                key = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Right"));
            }
            else
            {
                key = KeyCode.D;
            }
            if (Input.GetKey(key) || choosenDirection == "Right")
            {
                choosenDirection = "Right";
                hit = Physics2D.Linecast(new Vector2(transform.position.x + 0.24f, transform.position.y), new Vector2(transform.position.x + 0.3f, transform.position.y), blockingLayer);
                if (hit.transform == null)
                {
                    x = 0.25f;
                    y = 0f;
                    GetComponent<SpriteRenderer>().flipX = false;
                }

            }

            playerCollider.enabled = true;

            Vector2 end = new Vector2(transform.position.x + x, transform.position.y + y);

            float sqrRemainingDist = (new Vector2(transform.position.x, transform.position.y) - end).sqrMagnitude;

            // The step goes ahead only if nothing blocks the stretch from 96% to 120% of the step
            // vector, which for a 0.25 step is 0.24 to 0.3 units ahead.
            hit = Physics2D.Linecast(new Vector2(transform.position.x + x * 0.96f, transform.position.y + y * 0.96f), new Vector2(transform.position.x + x * 1.2f, transform.position.y + y * 1.2f), blockingLayer);

            // Moves toward the end point at 10 units per second, so a 0.25-unit step takes about
            // 0.025 seconds. canMove turning false halts the movement mid-step.
            while (sqrRemainingDist > float.Epsilon && hit.transform == null && canMove)
            {
                Vector3 newPosition = Vector3.MoveTowards(playerRb.position, end, 10f * Time.deltaTime);
                playerRb.MovePosition(newPosition);
                sqrRemainingDist = (new Vector2(transform.position.x, transform.position.y) - end).sqrMagnitude;
                yield return null;
            }
        }

        // Energy shortens the pause between steps by 0.06 seconds.
        if (Statut == "Energy")
        {
            yield return new WaitForSeconds(controller.playerSpeed - 0.06f);
        }
        else
        {
            yield return new WaitForSeconds(controller.playerSpeed);
        }

        anim.SetBool("Walking", false);
        // Each step runs in a new coroutine, so StopAllCoroutines on this component ends the
        // walking loop.
        StartCoroutine(Move());

    }
}
