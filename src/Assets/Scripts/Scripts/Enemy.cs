/*
 * Drives one scientist enemy on the grid. It walks in 0.25-unit steps along a direction picked at
 * random at each intersection trigger, and it can pass through a door to a linked intersection.
 * Touching the player either costs a life through GameController.MinusLife or, if the player is
 * Angry, scores 100 and plays a death sequence that ends in Respawn. GameController clears canMove
 * to halt the Move chain and restarts Move on resume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Enemy : MonoBehaviour
{
    private Rigidbody2D enemyRb;
    private GameController controller;

    public GameObject player;
    public intersection inter;
    public string dir;
    public List<string> directionPossible;
    public int id;
    public bool canMove = true;
    public bool canHit = true;
    GameObject[] enemies;
    private Collider2D hitbox;
    private SpriteRenderer sprite;
    public bool moving;
    private int SpriteID;

    public Sprite[] AllStatic;
    public Sprite[] AllRight;
    public Sprite[] AllLeft;
    private Sprite Static;
    private Sprite Right;
    private Sprite Left;
    public Sprite[] AllAlert;
    private Sprite Alert;
    public Sprite Blood;
    public Sprite Dead;
    bool isDead;
    public Porte teleporter;


    void Start()
    {
        enemyRb = GetComponent<Rigidbody2D>();
        controller = GameObject.Find("GameController").GetComponent<GameController>();

        player = GameObject.Find("Player");
        hitbox = GetComponent<PolygonCollider2D>();
        sprite = GetComponent<SpriteRenderer>();

        enemies = GameObject.FindGameObjectsWithTag("Enemy");
        // id becomes this object's index among the Enemy-tagged objects, matched by name, and the
        // last match wins. Respawn uses it to index enemiesSpawn, so that array needs an entry for
        // every enemy.
        for (int i = 0; i != enemies.Length; i++)
        {
            if (enemies[i].name == gameObject.name)
            {
                id = i;
            }
        }

        // One random index picks a matching static, walking and alert sprite, so every Sprite
        // array must be at least as long as AllStatic.
        SpriteID = Random.Range(0, AllStatic.Length);
        Static = AllStatic[SpriteID];
        Right = AllRight[SpriteID];
        Left = AllLeft[SpriteID];
        Alert = AllAlert[SpriteID];

        sprite.sprite = Static;
        isDead = false;
        StartCoroutine(Move());
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Resets canHit and the static sprite three seconds after a contact.
    /// </summary>
    public IEnumerator cooldown()
    {
        yield return new WaitForSeconds(3);
        canHit = true;
        sprite.sprite = Static;
    }

    /// <summary>
    /// While waiting, the enemy is hidden and has no hitbox, so the player cannot touch it. Move
    /// restarts one second after it reappears.
    /// </summary>
    public IEnumerator Respawn(float seconds)    
    {
        canHit = false;
        canMove = false;
        enemyRb.MovePosition(controller.lvlController.enemiesSpawn[id]);
        hitbox.enabled = false;
        sprite.enabled = false;
        yield return new WaitForSeconds(seconds);
        canHit = true;
        canMove = true;
        hitbox.enabled = true;
        sprite.enabled = true;
        yield return new WaitForSeconds(1);
        StartCoroutine(Move());
    }

    public IEnumerator DeadAnim()
    {
        // isDead stops a second contact from starting the sequence twice. It is cleared once
        // Respawn has been started.
        if (!isDead)
        {
            isDead = true;
            canHit = false;
            canMove = false;
            yield return new WaitForSeconds(0.5f);
            sprite.sprite = Blood;
            yield return new WaitForSeconds(0.5f);
            sprite.sprite = Dead;
            yield return new WaitForSeconds(1);
            StartCoroutine(Respawn(5f));
            isDead = false;
        }
        
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" && !isDead)
        {
            sprite.sprite = Alert;
            // Any status other than Angry or Invisible hurts the player, at most once until
            // cooldown resets canHit. Invisible players pass through untouched.
            if (other.gameObject.GetComponent<Player>().Statut != "Angry" && other.gameObject.GetComponent<Player>().Statut != "Invisible")
            {
                if (canHit)
                {
                    StartCoroutine(controller.MinusLife());
                    canHit = false;
                    StartCoroutine(cooldown());
                }
                else
                {
                    StartCoroutine(cooldown());
                }
            }
            else if (other.gameObject.GetComponent<Player>().Statut == "Angry")
            {
                controller.AddPoint(100, "enemie");
                StartCoroutine(DeadAnim());
            }
        }
        if (other.tag == "Porte")
        {
            // Remembers the last door touched, so a Teleporter pick knows which door to use.
            teleporter = other.GetComponent<Porte>();
        }

        if (other.tag == "Intersection")
        {
            // Snaps onto the intersection's centre, so later steps stay on the grid.
            enemyRb.MovePosition(new Vector2(other.transform.position.x, other.transform.position.y));

            directionPossible.Clear();
            inter = other.GetComponent<intersection>();
            if (inter.Up)
            {
                directionPossible.Add("Up");
            }
            if (inter.Down)
            {
                directionPossible.Add("Down");
            }
            if (inter.Right)
            {
                directionPossible.Add("Right");
            }
            if (inter.Left)
            {
                directionPossible.Add("Left");
            }
            if(inter.Teleporter)
            {
                directionPossible.Add("Teleporter");
            }
            // Each available option is equally likely, so an intersection with Up and Left set
            // gives each a one-in-two chance. Every intersection needs at least one flag set,
            // because the pick indexes into this list.
            dir = directionPossible[Random.Range(0, directionPossible.Count)];
        }
    }

    public IEnumerator Move()
    {
        moving = true;
        // Swapping between the Right and Left sprites on each step gives a two-frame walk cycle.
        if (sprite.sprite == Right)
        {
            sprite.sprite = Left;
        }
        else
        {
            sprite.sprite = Right;
        }

        Vector2 direction = new Vector2(transform.position.x, transform.position.y);
        float xDir = 0f;
        float yDir = 0f;
        if (dir == "Up")
        {
            yDir = 0.25f;
        }
        else if (dir == "Down")
        {
            yDir = -0.25f;
        }
        else if (dir == "Right")
        {
            xDir = 0.25f;
        }
        else if (dir == "Left")
        {
            xDir = -0.25f;
        }
        else if (dir == "Teleporter")
        {
            // Plays both doors' animations around the jump and places the enemy on the paired
            // intersection without taking a step.
            Animator animTp = teleporter.GetComponent<Animator>();
            animTp.Play("door");
            yield return new WaitForSeconds(0.5f);
            gameObject.transform.position = new Vector3(teleporter.otherIntersection.transform.position.x, teleporter.otherIntersection.transform.position.y, teleporter.otherIntersection.transform.position.z);
            Animator animOtherTp = teleporter.otherDoor.GetComponent<Animator>();
            animOtherTp.Play("door");
            xDir = 0f;
            yDir = 0f;
        }
        direction = new Vector2(transform.position.x + xDir, transform.position.y + yDir);
        enemyRb.MovePosition(direction);
        // One 0.25 step every 0.34 s. The chain continues only while canMove is set and the player
        // is not in TimeStop. TimeStop also stops the enemy from hitting.
        yield return new WaitForSeconds(0.34f);
        if (canMove && player.GetComponent<Player>().Statut != "TimeStop")
        {
            StartCoroutine(Move());
        }
        else if (player.GetComponent<Player>().Statut == "TimeStop")
        {
            canHit = false;
        }
        moving = false;
    }

}
