/*
 * Counts the active player's play time in minutes and seconds and shows it with that player's name
 * and colour. Each run of the coroutine waits a second, advances the count and starts a fresh copy
 * of itself, so it ticks until StopChrono stops all coroutines and saves the count into the active
 * RealPlayer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Chrono : MonoBehaviour
{
    public GameController controller;
    public bool Started;
    public Text ChronoPlayerText;

    public Text ChronoTimeText;
    public int min;
    public int secondes;
    public IEnumerator timer;

    // Start is called before the first frame update
    public void Start()
    {
        controller = gameObject.GetComponent<GameController>();
        min = 0;
        secondes = 0;

        timer = Chronometre();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StopChrono()
    {
        // Breaks the self-restarting tick chain but keeps min and secondes, so a later StartChrono
        // continues from the same time.
        StopAllCoroutines();
        controller.Players[controller.PlayerActif].PChronoMin = min;
        controller.Players[controller.PlayerActif].PChronoSec = secondes;
        Started = false;
    }

    public void StartChrono()
    {
        controller = gameObject.GetComponent<GameController>();
        // The texts are looked up by name on every start, so this must run after the level scene
        // has loaded them.
        ChronoPlayerText = GameObject.Find("ChronoPlayer").GetComponent<Text>();
        ChronoTimeText = GameObject.Find("ChronoTime").GetComponent<Text>();
        StopAllCoroutines();

        StartCoroutine(Chronometre());
    }

    IEnumerator Chronometre()
    {
        Started = true;
        yield return new WaitForSeconds(1);

        secondes += 1;
        if (secondes == 60)
        {
            min += 1;
            secondes = 0;
        }
        UpdateText(min,secondes);
        StartCoroutine(Chronometre());
    }

    void UpdateText(int min, int secondes)
    {
        //Changer la couleur du chrono en fonction du player
        ChronoPlayerText.color = controller.Players[controller.PlayerActif].PColor;
        ChronoPlayerText.text = controller.Players[controller.PlayerActif].name;

        // There is no zero padding, so 1 minute 5 seconds shows as 1:5.
        ChronoTimeText.text = min + ":" + secondes;
    }
}
