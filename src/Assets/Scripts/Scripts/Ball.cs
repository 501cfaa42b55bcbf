/*
 * Caps the ball's speed every frame and handles its trigger hits. Hitting a border turns it into a
 * splash that is hidden ten seconds later. Point pickups are hidden and scored through the scene's
 * GameController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ball : MonoBehaviour
{
    private Rigidbody2D ballRb;
    public float speed;
    private GameController controller;
    public Sprite Splash;

    void Start()
    {
        ballRb = GetComponent<Rigidbody2D>();
        speed = 5f;
        controller = GameObject.Find("GameController").GetComponent<GameController>();
    }

    // Update is called once per frame
    void Update()
    {
        // ClampMagnitude keeps the direction but limits the length, so a velocity of (6, 8) with
        // speed 5 becomes (3, 4); once a border sets speed to 0 the ball is held still.
        ballRb.velocity = Vector2.ClampMagnitude(ballRb.velocity, speed);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Border")
        {
            speed = 0;
            ballRb.isKinematic = true;
            GetComponent<SpriteRenderer>().sprite = Splash;
            StartCoroutine(autoDestruct());
        }
        else if (other.tag == "Point")
        {
            controller.AddPoint(10);
            other.gameObject.SetActive(false);
        }
        else if(other.tag == "MultiplePoint")
        {
            controller.AddPoint(50,"Multiple");
            other.gameObject.SetActive(false);
        }
    }

    private IEnumerator autoDestruct()
    {
        yield return new WaitForSeconds(10f);
        gameObject.SetActive(false);
    }
}
