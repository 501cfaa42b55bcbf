/*
 * Builds the end-of-game results screen from the players held by the scene's GameController and
 * keeps a single best score in PlayerPrefs. Start hides every result line and the high-score
 * object, then ranks each player by score and by time with GetScorePos and GetChronoPos. It writes
 * the player's line into the slot picked by the score rank and shows the high-score object when
 * the stored record is beaten. SaveLink opens a web page carrying the high-score fields that Start
 * filled.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour {
	private GameController controller;
	private GameObject HighScore;
	private string HighScoreName;
	private int HighScoreScore;
	private int HighScoreChronoMin;
	private int HighScoreChronoSec;
	/// <summary>
	/// Result text slots indexed by score rank, so there must be at least as many entries as
	/// players.
	/// </summary>
	public GameObject[] Lignes;
	private string Other;
	private int PosLigne;

	// Use this for initialization
	void Start () {
		controller = GameObject.Find("GameController").GetComponent<GameController>();
		HighScore = GameObject.Find("HighScore");
		HighScore.SetActive(false);
		// Everything starts hidden so that only slots given to a player appear.
		for(int i = 0; i != Lignes.Length; i++) {
			Lignes[i].SetActive(false);
		}
		for(int i = 0; i != controller.Players.Length; i++) {
			PosLigne = 0;
			PosLigne = GetScorePos(controller.Players[i]);
			Other = " ";
			// The time rank counts slower players ahead, so rank count-1 is the quickest and 0 the
			// slowest; with one player both are true and "The fastest" wins.
			if(GetChronoPos(controller.Players[i]) == controller.Players.Length -1) {
				Other = "The fastest";
			}else if(GetChronoPos(controller.Players[i]) == 0) {
				Other = "The slowest";
			}
			// The check is strict and the loop updates the stored record, so a later player must
			// beat any record set earlier in this loop, and ties keep the earlier holder.
			if(PlayerPrefs.HasKey("RecordScore")) {
				if(PlayerPrefs.GetInt("RecordScore") < controller.Players[i].Score) {
					PlayerPrefs.SetInt("RecordScore", controller.Players[i].Score);
					PlayerPrefs.SetString("RecordPlayer", controller.Players[i].name);
					Other = "New HighScore !";
					HighScoreName = controller.Players[i].name;
					HighScoreScore = controller.Players[i].Score;
					HighScoreChronoMin = controller.Players[i].PChronoMin;
					HighScoreChronoSec = controller.Players[i].PChronoSec;
					HighScore.SetActive(true);
				}
			}else {
				// With no stored record yet, the current player sets it outright.
				PlayerPrefs.SetInt("RecordScore", controller.Players[i].Score);
				PlayerPrefs.SetString("RecordPlayer", controller.Players[i].name);
				Other = "New HighScore !";
				HighScoreName = controller.Players[i].name;
				HighScoreScore = controller.Players[i].Score;
				HighScoreChronoMin = controller.Players[i].PChronoMin;
				HighScoreChronoSec = controller.Players[i].PChronoSec;
				HighScore.SetActive(true);
			}
			Lignes[PosLigne].SetActive(true);
			// For example, rank 0 gives "1. name: 30 points 2min5 The fastest".
			Lignes [PosLigne].GetComponent<Text>().text = (PosLigne+1) + ". " + controller.Players[i].name + ": " + controller.Players[i].Score + " points " + controller.Players[i].PChronoMin + "min" + controller.Players[i].PChronoSec + " " + Other;
			Lignes [PosLigne].GetComponent<Text>().color = controller.Players[i].PColor;
		}
	}

	/// <summary>
	/// Counts the other players ranked ahead: higher scores, plus equal scores that sit later in
	/// the array. With scores [10, 10, 5], index 1 gets 0, index 0 gets 1 and index 2 gets 2, so
	/// the ranks stay distinct.
	/// </summary>
	public int GetScorePos (RealPlayer player) {
		int playerPos = 0;
		for(int i = 0; i != controller.Players.Length; i++) {
			if(controller.Players[i] != player) {
				if(player.Score < controller.Players[i].Score) {
					playerPos++;
				}else if(player.Score == controller.Players[i].Score && i > System.Array.IndexOf(controller.Players, player)) {
					playerPos++;
				}
			}
		}
		return playerPos;
	}

	/// <summary>
	/// Counts players with a longer time, comparing minutes first and then seconds, with ties going
	/// to the later array index, so a larger result means a shorter time.
	/// </summary>
	public int GetChronoPos (RealPlayer player) {
		int playerPos = 0;
		for(int i = 0; i != controller.Players.Length; i++) {
			if(controller.Players[i] != player) {
				if(player.PChronoMin < controller.Players[i].PChronoMin) {
					playerPos++;
				}else if(player.PChronoMin == controller.Players[i].PChronoMin) {
					if(player.PChronoSec < controller.Players[i].PChronoSec) {
						playerPos++;
					}else if(player.PChronoSec == controller.Players[i].PChronoSec && i > System.Array.IndexOf(controller.Players, player)) {
						playerPos++;
					}
				}
			}
		}
		return playerPos;
	}

	public void SaveLink () {
		// Until a record is broken in this run, the name is null and the score and time are zero.
		string url = "http://scores.example/highscore.php?pseudo=";
			url += HighScoreName;
			url += "&score=";
			url += HighScoreScore.ToString();
			url += "&temps=";
			url += HighScoreChronoMin.ToString() + ":" + HighScoreChronoSec.ToString();
			url += "&save=no";
			Application.OpenURL(url);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
