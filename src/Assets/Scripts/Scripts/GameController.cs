/*
 * Persists across scenes and holds the shared state of a run: score, lives, level number, the
 * RealPlayer list and which player is active. Each level's LevelController calls Hook, which
 * rebinds the player, enemies and UI texts of the new scene and restarts the Chrono, so those
 * references are valid only after Hook. Deaths, pickups and pause all pass through here. They
 * freeze enemies through canMove, then respawn them, advance the level or end the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{

    public int score;
    public int PointCount;

    private Player player;
    public Text PointNumberText;
    private Text ScoreText;
    private Text lifeText;
    private Text GameOver;
    public Text StatutText;

    public int Lives;
    private GameObject[] enemiesobj;
    public Enemy[] enemies;
    public LevelController lvlController;
    public float playerSpeed;
    public int remainText;
    public Text SaveText;
    public string SaveValue;
    public Color SaveColor;

    public bool nextLevel;
    public int nbLevel;
    public RealPlayer[] Players;
    public int PlayerActif;
    private int baseLives;
    public bool paused;
    GameObject pause;
    void Start()
    {
        // A GameController object other than this one is destroyed, so a single controller
        // survives scene loads.
        if (GameObject.Find("GameController") != null && GameObject.Find("GameController").GetComponent<GameController>() != this)
        {
            Destroy(GameObject.Find("GameController"));
        }
        string SeparatorString = " * ";
        char[] Separator = SeparatorString.ToCharArray();
        bool fullscreen;

        if (PlayerPrefs.HasKey("Fullscreen"))
        {
            if (PlayerPrefs.GetString("Fullscreen") == "Yes")
            {
                fullscreen = true;
            }
            else if (PlayerPrefs.GetString("Fullscreen") == "No")
            {
                fullscreen = false;
            }
            else
            {
                // Any stored value other than Yes or No counts as fullscreen.
                fullscreen = true;
            }
        }
        else
        {
            PlayerPrefs.SetString("Fullscreen", "Yes");
            fullscreen = true;
        }

        if (PlayerPrefs.HasKey("Resolution"))
        {
            string stringRes = PlayerPrefs.GetString("Resolution");
            // Split treats each character of " * " as a separator, so a stored 1920 * 1080 becomes
            // [1920, "", "", 1080]. That puts the width at index 0 and the height at index 3,
            // matching the format written below.
            string[] SplitRes = stringRes.Split(Separator);
            int width = int.Parse(SplitRes[0]);
            int height = int.Parse(SplitRes[3]);
            Screen.SetResolution(width, height, fullscreen);
        }
        else
        {
            int width = Screen.width;
            int height = Screen.height;
            PlayerPrefs.SetString("Resolution",width + " * " + height);
            Screen.SetResolution(width, height, true);
        }

        PlayerActif = 0;
        DontDestroyOnLoad(gameObject);
        playerSpeed = 0.11f;

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Pause();
        }
    }

    /// <summary>
    /// Shows the value with a countdown. Three seconds gives value(3), value(2) and value(1), one
    /// per second. remainText and the Save fields keep the remaining time, text, value and colour
    /// readable from outside while it runs.
    /// </summary>
    public IEnumerator updateText(int seconds, Text text, string value,Color color )
    {
        int timer = seconds;
        remainText = seconds;

        text.color = color;
        SaveText = text;
        SaveColor = color;
        SaveValue = value;
        while (timer > 0)
        {
            text.text = value +"("+ timer + ")";
            timer--;
            remainText--;
            yield return new WaitForSeconds(1);
        }
    }
    /// <summary>
    /// Has the same outcome as MinusLife but happens at once, with no death animation and no
    /// three-second wait.
    /// </summary>
    public void DeathByFire()
    {
        player.StopAllCoroutines();

        for(int i = 0;i!=enemies.Length;i++)
        {
            enemies[i].canMove = false;
        }

        for (int i = 0; i != enemies.Length; i++)
        {
            StartCoroutine(enemies[i].Respawn(0f));
        }

        player.playerRb.MovePosition(lvlController.playerSpawn);
        Lives -= 1;
        lifeText.text = "X " + Lives;
        // Lose starts when Lives reaches -1. With 3 lives the fourth death ends the game: 2, 1, 0,
        // then -1.
        if (Lives == -1)
        {
            StartCoroutine(Lose());

        }
        else
        {
            StartCoroutine(player.Spawn());
        }
    }
    public IEnumerator MinusLife()
    {
        
        // Player coroutines stop first so timed effects do not run during the death. Enemies
        // freeze before the animation and all respawn instantly after it.
        player.StopAllCoroutines();
        int i = 0;
        while (i != enemies.Length)
        {
            enemies[i].canMove = false;
            i++;
        }
        player.anim.SetTrigger("Dead");
        yield return new WaitForSeconds(3);

        i = 0;
        while (i != enemies.Length)
        {
            StartCoroutine(enemies[i].Respawn(0f));
            i++;
        }
        player.playerRb.MovePosition(lvlController.playerSpawn);
        Lives -= 1;
        lifeText.text = "X " + Lives;
        if (Lives == -1)
        {
            StartCoroutine(Lose());
            
        }
        else
        {
            StartCoroutine(player.Spawn());
        }

    }

    public IEnumerator Lose()
    {
        player.canMove = false;
        int i = 0;
        while(i != enemies.Length)
        {
            enemies[i].canMove = false;
            i++;
        }
        Players[PlayerActif].Score = score;
        GetComponent<Chrono>().StopChrono();
        GameOver.gameObject.SetActive(true);
        GameOver.gameObject.GetComponent<Animator>().Play("GameOver");
        yield return new WaitForSeconds(5);
        SceneManager.LoadScene("endGame");

    }

    /// <summary>
    /// Only the default type lowers PointCount. Other types, such as Multiple or enemie, only add
    /// score. The level advances when points run out or nextLevel is set.
    /// </summary>
    public void AddPoint(int point,string type = "point")
    {
        score += point;
        if (type == "point")
        {
            PointCount -= 1;
            PointNumberText.text = "X " + PointCount.ToString();
        }
        ScoreText.text = score.ToString();
        if (PointCount <= 0 || nextLevel)
        {
            player.canMove = false;
            NextLevel();
        }

    }

    public void NextLevel()
    {
        nbLevel += 1;
        // While the build holds more than nbLevel + 4 scenes, play goes on to the next Interlude.
        // Otherwise this player is done: the game ends after the last player, or else the next
        // player starts at level 1 with score 0, baseLives lives and a reset Chrono.
        if (SceneManager.sceneCountInBuildSettings > nbLevel + 4)
        {
            SceneManager.LoadScene("Interlude");
        }
        else if (PlayerActif + 1 == Players.Length)
        {
            Players[PlayerActif].Score = score;
            GetComponent<Chrono>().StopChrono();
            SceneManager.LoadScene("endGame");
        }
        else
        {
            Players[PlayerActif].Score = score;
            Players[PlayerActif].PChronoMin = GetComponent<Chrono>().min;
            Players[PlayerActif].PChronoSec = GetComponent<Chrono>().secondes;
            GetComponent<Chrono>().Start();

            score = 0;
            Lives = baseLives;
            PlayerActif += 1;
            nbLevel = 1;
            SceneManager.LoadScene("Interlude");
        }
    }
    
    public void Hook(LevelController lvl)
    {
        nextLevel = false;
        if (PlayerPrefs.GetString("AlarmLight") == "No")
        {
            GameObject.Find("Directional Light").GetComponent<Animator>().Stop();
        }

        
        lvlController = lvl;
        player = GameObject.Find("Player").GetComponent<Player>();
        player.canMove = true;
        PointNumberText = GameObject.Find("PointNumber").GetComponent<Text>();
        ScoreText = GameObject.Find("ScoreText").GetComponent<Text>();
        
        lifeText = GameObject.Find("LifeNumber").GetComponent<Text>();
        lifeText.text = "X " + Lives;
        GameOver = GameObject.Find("GameOver").GetComponent<Text>();
        GameOver.gameObject.SetActive(false);

        StatutText = GameObject.Find("StatutText").GetComponent<Text>();
        StatutText.text = "Normal";
        StatutText.color = Color.white;

        pause = GameObject.Find("Pause");
        // The Pause object is found before it is hidden, because GameObject.Find does not return
        // inactive objects.
        pause.SetActive(false);
        paused = false;

        enemiesobj = GameObject.FindGameObjectsWithTag("Enemy");
        enemies = new Enemy[enemiesobj.Length];
        for (int i = 0; i != enemiesobj.Length; i++)
        {
            enemies [i] = enemiesobj[i].GetComponent<Enemy>();
           
        }
        GetComponent<Chrono>().StartChrono();
    }

    public void BeginGame(int Setlives)
    {
        Lives = Setlives;
        baseLives = Setlives;
        nbLevel = 1;

        SceneManager.LoadScene("Interlude");
    }

    public void LoadLevel(string level)
    {
        SceneManager.LoadScene(level);
    }

    /// <summary>
    /// Works as a toggle. The first call freezes the Chrono, enemies and player. The next call
    /// restarts the Chrono and each enemy's Move chain, and it resumes the player's Cooldown with
    /// the time left in remainCool.
    /// </summary>
    public void Pause()
    {
        if (!paused)
        {
            GetComponent<Chrono>().StopChrono();
            for (int i = 0; i != enemies.Length; i++)
            {
                enemies[i].canMove = false;
            }
            player.canMove = false;

            paused = true;
            pause.SetActive(true);
        }
        else
        {
            GetComponent<Chrono>().StartChrono();
            for (int i = 0; i != enemies.Length; i++)
            {
                enemies[i].canMove = true;
                enemies[i].StartCoroutine(enemies[i].Move());

            }
            player.canMove = true;
            if (player.remainCool != 0f)
            {
                player.StartCoroutine(player.Cooldown(player.remainCool));
            }
            paused = false;
            pause.SetActive(false);
        }
    }

    public void Exit()
    {
        PlayerPrefs.Save();
        Application.Quit();
    }
}
