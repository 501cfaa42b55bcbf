/*
 * Teleports a mover to a linked door. While a Player collider stays in this trigger and the action
 * key is held, teleport stops the player's coroutines, plays the door and player animations, moves
 * the object to otherIntersection's position, and then restarts its Move. A timed status is
 * resumed with the seconds left in remainCool. The Enemy branch restarts the enemy without the
 * extra half-second pause.
 */
using UnityEngine;
using System.Collections;

public class Porte : MonoBehaviour {

    private Vector2 teleportLocation;
    public GameObject otherDoor;
    public GameObject otherIntersection;
    public Animator anim;
    KeyCode key;
    /// <summary>
    /// Set during a teleport so that OnTriggerStay2D, which runs every physics step, does not start
    /// a second one.
    /// </summary>
    bool teleporting;
    // Use this for initialization
    void Start () {
        anim = GetComponent<Animator>();
        // The destination is cached once at start, so moving otherIntersection later has no
        // effect.
        teleportLocation = new Vector2(otherIntersection.transform.position.x, otherIntersection.transform.position.y);
        if (PlayerPrefs.HasKey("Action"))
        {
            key = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Action"));
        }
        else
        {
            key = KeyCode.Space;
        }
    }
	
	void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Player" && Input.GetKey(key) && !teleporting)
        {
            teleporting = true;
            StartCoroutine(teleport(other.transform));
        }
    }

    public IEnumerator teleport(Transform other)
    {
        if(other.tag == "Enemy")
        {
            other.gameObject.GetComponent<Enemy>().StopAllCoroutines();
        }
        else
        {
            other.gameObject.GetComponent<Player>().StopAllCoroutines();
            yield return new WaitForSeconds(0.5f);
            // Stopping again after the half-second wait also halts anything started on the player
            // during it.
            other.gameObject.GetComponent<Player>().StopAllCoroutines();
        }
        anim.Play("door");
        if(other.tag != "Enemy"){
            other.GetComponent<Animator>().Play("PlayerTeleporter");
        }
        yield return new WaitForSeconds(0.25f);
        otherDoor.GetComponent<Animator>().Play("door");
        other.transform.position = new Vector2(teleportLocation.x, teleportLocation.y);
        if(other.tag != "Enemy")
        {
            yield return new WaitForSeconds(0.5f);
        }
        if (other.tag == "Enemy")
        {
            other.gameObject.GetComponent<Enemy>().OnTriggerEnter2D(otherIntersection.GetComponent<BoxCollider2D>());
            yield return new WaitForSeconds(0.25f);
            Debug.Log("test");
            other.gameObject.GetComponent<Enemy>().StartCoroutine(other.gameObject.GetComponent<Enemy>().Move());
        }
        else
        {
            other.gameObject.GetComponent<Player>().StartCoroutine(other.gameObject.GetComponent<Player>().Move());
            // StopAllCoroutines ended the status Cooldown, so it is restarted with the remaining
            // seconds, and the controller's saved status text is restored.
            if(other.gameObject.GetComponent<Player>().remainCool != 0)
            {
                other.gameObject.GetComponent<Player>().StartCoroutine(other.gameObject.GetComponent<Player>().Cooldown(other.gameObject.GetComponent<Player>().remainCool));
                GameController controller = GameObject.Find("GameController").GetComponent<GameController>();
                controller.StartCoroutine(controller.updateText(controller.remainText, controller.SaveText, controller.SaveValue, controller.SaveColor));
            }
        }
        teleporting = false;
    }
}
