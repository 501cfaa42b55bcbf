/*
 * Holds five public flags: four directions and a teleporter switch.
 */
using UnityEngine;

public class intersection : MonoBehaviour {

	
	public bool Up;
	public bool Down;
	public bool Right;
	public bool Left;
	public bool Teleporter;
}
