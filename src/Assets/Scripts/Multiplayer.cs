/*
 * Runs the multiplayer lobby: it reads the chosen player count and number of lives from dropdowns,
 * shows the name-entry slots, records each saved name and colour as a RealPlayer component on the
 * GameController, and enables the Play button once enough players are saved. Start must run first.
 * It collects the tagged slots, orders them into Multi by the number in their names, and hides
 * them, and AddPlayers then toggles those slots. SavePlayers adds or updates the components, and
 * Update compares their count with NbPlayers every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Multiplayer : MonoBehaviour {

	private GameController controller;

	private GameObject[] Multiplayers;

	public List<int> InputMulti;

	public GameObject[] Multi;

	public int NbPlayers;

	private Text PlayersReady;

	private GameObject play ;

	private RealPlayer player;


	// Use this for initialization
	void Start () {

		controller= GameObject.Find ("GameController").GetComponent<GameController>();

		Multiplayers = GameObject.FindGameObjectsWithTag ("Multiplayer");

		Dropdown select = GameObject.Find ("NbPlayers").GetComponent<Dropdown> ();

		List<Dropdown.OptionData> menuOptions = select.options;

		PlayersReady = GameObject.Find ("PlayersReady").GetComponent<Text>();

		play = GameObject.Find ("Play");

		play.SetActive (false);

		Multi = new GameObject[5];

		// The option text must begin with the number followed by a space, so an option reading "3
		// x" gives NbPlayers 3; a non-numeric first word makes int.Parse throw.
		string text = menuOptions[select.value].text;

		string pattern = " ";
		char[] toSplitOn = pattern.ToCharArray();
		string[] tokens = text.Split(toSplitOn);

		NbPlayers = int.Parse (tokens [0]);

		for(int i = 0; i!=this.Multiplayers.Length; i++)
		{
			string objectName = Multiplayers [i].name;
			string openPattern = @"(";
			string closePattern = @")";
			char[] toSplitOpen = openPattern.ToCharArray();
			char[] toSplitClose = closePattern.ToCharArray();
			string[] openTokens = objectName.Split(toSplitOpen);
			// Each slot's name must hold a number in parentheses: "Slot (4)" splits on '(' into
			// "Slot " and "4)", then on ')' into "4" and "", so nb is 4. A name without '('
			// throws.
			string[] closeTokens = openTokens[1].Split (toSplitClose);

			int nb = int.Parse (closeTokens [0]);

			InputMulti.Add (nb);

			Multiplayers [i].SetActive (false);
		}

		// Expects at least five tagged slots numbered 1 to 5. Multi[k] receives the slot numbered
		// k+1, whatever order FindGameObjectsWithTag returned them in.
		for (int i=0;i!=5;i++)
		{
			if (InputMulti [i] == 1) {
				Multi [0] = Multiplayers [i];
			}
			if (InputMulti [i] == 2) {
				Multi [1] = Multiplayers [i];
			}
			if (InputMulti [i] == 3) {
				Multi [2] = Multiplayers [i];
			}
			if (InputMulti [i] == 4) {
				Multi [3] = Multiplayers [i];
			}
			if (InputMulti [i] == 5) {
				Multi [4] = Multiplayers [i];
			
			}
		}
	}

	public void Play()
	{
		Dropdown select = GameObject.Find ("Lifes").GetComponent<Dropdown> ();

		List<Dropdown.OptionData> menuOptions = select.options;

		string text = menuOptions[select.value].text;

		string pattern = " ";
		char[] toSplitOn = pattern.ToCharArray();
		string[] tokens = text.Split(toSplitOn);

		// Unlike the player count, the number of lives is the second space-separated word of the
		// option text.
		int Lifes = int.Parse (tokens [1]);
	
		controller.BeginGame (Lifes);
	}

	public void AddPlayers()
	{
		Dropdown select = GameObject.Find ("NbPlayers").GetComponent<Dropdown> ();

		List<Dropdown.OptionData> menuOptions = select.options;

		string text = menuOptions [select.value].text;

		string pattern = " ";
		char[] toSplitOn = pattern.ToCharArray();
		string[] tokens = text.Split(toSplitOn);

		NbPlayers = int.Parse (tokens [0]);

		int i = 0;

		// Shows one slot fewer than the chosen count and hides the rest. With 3 players, Multi[0]
		// and Multi[1] are activated and Multi[2] to Multi[4] are deactivated.
		for (;i!=NbPlayers-1; i++) 
		{
			
			Multi [i].SetActive (true);
		}

		if (i != Multi.Length) {

			for (; i != Multi.Length; i++) {
				Multi [i].SetActive (false);
			
			}
		}
	}

	public void SavePlayers(string parentName)
	{
		GameObject go = GameObject.Find(parentName);
		GameObject mytext = go.transform.FindChild("Layer").gameObject;

		InputField nameplayerfield = go.transform.FindChild("InputField").gameObject.GetComponent<InputField>();


		string openPattern = @"(";
		string closePattern = @")";
		char[] toSplitOpen = openPattern.ToCharArray();
		char[] toSplitClose = closePattern.ToCharArray();
		string[] openTokens = parentName.Split(toSplitOpen);
		string[] closeTokens = openTokens[1].Split (toSplitClose);

		int nb = int.Parse (closeTokens [0]);

		controller.Players = new RealPlayer[NbPlayers];

		mytext.GetComponent<Text> ().text = nameplayerfield.text;

		// When RealPlayer components already exist, the one whose id matches the slot number is
		// overwritten in place. a counts the misses, and a new component is added on the last
		// iteration only if every existing one missed.
		if(controller.GetComponent<RealPlayer>())
		{
			RealPlayer[] joueurs = controller.GetComponents <RealPlayer>();

			int i = 0;
			int a = 0;

			for (; i != joueurs.Length; i++) {
				if (joueurs[i].id == nb) {
					player = joueurs[i];
					player.name = nameplayerfield.text;
					player.PColor = mytext.GetComponent<Text> ().color;
					player.PChronoMin = 0;
					player.PChronoSec = 0;
					player.Score = 0;
					player.id = nb;
				} else {
					a++;
				}

				if (a == joueurs.Length) {
					player = controller.gameObject.AddComponent <RealPlayer>();
					player.name = nameplayerfield.text;
					player.PColor = mytext.GetComponent<Text> ().color;
					player.PChronoMin = 0;
					player.PChronoSec = 0;
					player.Score = 0;
					player.id = nb;
				}

			}
		}
		else
		{
			player = controller.gameObject.AddComponent <RealPlayer>();
			player.name = nameplayerfield.text;
			player.PColor = mytext.GetComponent<Text> ().color;
			player.PChronoMin = 0;
			player.PChronoSec = 0;
			player.Score = 0;
			player.id = nb;
		}
		// Rereading the components makes Players hold one entry per distinct slot saved, which
		// Update shows as the ready count.
		controller.Players = controller.GetComponents <RealPlayer>();




	}

	// Update is called once per frame
	void Update () {

		PlayersReady.text = (controller.Players.Length.ToString () + " out of " + NbPlayers.ToString () + " ready");

		// Play is shown only when the saved count equals the chosen count exactly, so saving more
		// slots than chosen hides it again.
		if (controller.Players.Length == NbPlayers) {
			play.SetActive (true);
		} else {
			play.SetActive (false);
		}

	}
}
