/*
 * Holds one lobby player's name, colour, timer minutes and seconds, score and id; Multiplayer
 * attaches these to the controller and sets each field directly.
 */
using UnityEngine;

public class RealPlayer : MonoBehaviour {

	public string name;
	public Color PColor;
	public int PChronoMin;
	public int PChronoSec;
	public int Score;
	public int id;

	public RealPlayer(string Setname, Color SetColor, int SetChronoMin, int SetChronoSec, int SetScore, int Setid)
	{
		name = Setname;
		PColor = SetColor;
		PChronoMin = SetChronoMin;
		PChronoSec = SetChronoSec;
		Score = SetScore;
		id = Setid;
	}
}
