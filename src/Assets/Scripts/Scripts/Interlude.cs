/*
 * Fills the screen shown between levels from the controller's level number with a title,
 * difficulty, hint, picture and story line. The key named in the first hint comes from the Action
 * preference, read as a KeyCode name, with Space as the default. LoadGame builds the scene name
 * from nbLevel, so levels must be scenes named Level1, Level2 and so on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Interlude : MonoBehaviour
{
    GameController controller;
    public Text HintText;
    public Image HintImage;
    public Text DifficultyText;
    public Text LevelTitleText;
    public Text HistoryText;
    KeyCode key;


    public Sprite[] Illustration;

    void Start()
    {
        controller = GameObject.Find("GameController").GetComponent<GameController>();
        if(PlayerPrefs.HasKey("Action"))
        {
            // Enum.Parse throws if the stored string is not a KeyCode name.
            key = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Action"));
        }else
        {
            key = KeyCode.Space;
        }
        LevelTitleText.text = "Level " + controller.nbLevel;
        setInterlude(controller.nbLevel);
    }

    /// <summary>
    /// Only ids 1 to 5 have content. Any other id leaves the texts and image as the scene set them.
    /// Illustration needs at least five sprites, one per id in order.
    /// </summary>
    public void setInterlude(int id)
    {
        if (id == 1)
        {
            DifficultyText.color = Color.green;
            DifficultyText.text = "Difficulty: Easy";
            HintText.text = "Glasses allow you to eat scientifics and gain more points.";
            HintText.text += "\r\n";
            HintText.text += "To teleport stand up on a teleporter and press '";
            // Appending a KeyCode writes its enum name, for example Space.
            HintText.text += key;
            HintText.text += "' key ";
            // Color32 takes channels from 0 to 255, and 255 alpha is fully opaque.
            HintText.color = new Color32(153, 235, 251, 255);
            HintImage.sprite = Illustration[0];
            HistoryText.text = "It is were all begins... You are an innocent raccoon used as test subject in a laboratory. Try to escape from this !";
        }
        else if(id == 2)
        {
            DifficultyText.color = Color.green;
            DifficultyText.text = "Difficulty: Easy";
            HintText.text = "Orange potion speed up your run !";
            HintText.color = new Color32(255, 162, 0, 255);
            HintImage.sprite = Illustration[1];
            HistoryText.text = "You discover a test tube with a strange liquid in. On the label its written 'To speed up your life'. Lets try !";
        }
        else if (id == 3)
        {
            // Uses the same orange as the level 2 hint.
            DifficultyText.color = new Color32(255, 162, 0, 255);
            DifficultyText.text = "Difficulty: Medium";
            HintText.text = "When you have a ball, space to stop and then press any direction key to throw the ball in this diretion !";
            HintText.color = Color.blue;
            HintImage.sprite = Illustration[2];
            HistoryText.text = "You discover another test tube with a strange form you can't say if its liquid or plastic. Lets try !";
        }
        else if (id == 4)
        {
            DifficultyText.color = Color.green;
            DifficultyText.text = "Difficulty: Easy";
            HintText.text = "Don't be afraid of scientist when you are under the green potion's effects!";
            HintText.color = Color.green;
            HintImage.sprite = Illustration[3];
            HistoryText.text = "This test tube has a label where it is written '!The test subject who tried vanished!'. Lets try !";
        }
        else if (id == 5)
        {
            DifficultyText.color = Color.red;
            DifficultyText.text = "Difficulty: Hard";
            HintText.text = "Don't move until you find the rigth path!";
            HintText.color = Color.white;
            HintImage.sprite = Illustration[4];
            HistoryText.text = "A crazy scientist messed up the room, try to avoid the lasers.";
        }
    }
    public void LoadGame()
    {
        SceneManager.LoadScene("Level" + controller.nbLevel);
    }
}
