/*
 * Restores and saves the settings menu through PlayerPrefs, keyed by object name. Start walks
 * every object tagged "Settings". It loads toggles as "Yes"/"No", dropdowns as the chosen option
 * text, and buttons as the key bound to a control, writing a default when a key is missing.
 * ToggleSave and DropdownSave store changes and apply fullscreen or resolution. DisplayControls
 * opens the panel, then OnGUI catches the next key press and SaveControls stores it and closes the
 * panel. Reset clears all prefs and runs Start again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class UIController : MonoBehaviour {
	private GameObject panel;
	/// <summary>
	/// While true, OnGUI treats the next key event as the new binding.
	/// </summary>
	public bool displayed;
	private string keyToSave;
	private string inputToSave;

	public string CurrentControl;

	// Use this for initialization
	void Awake () {	
	}

	void Start () {

		GameObject[] whatToSave = GameObject.FindGameObjectsWithTag ("Settings");
		for (int i = 0; i != whatToSave.Length; i++) {
			Toggle toggle = whatToSave[i].GetComponent<Toggle>();
			if(toggle != null)
			{
				if (PlayerPrefs.HasKey (toggle.name)) {

					if (PlayerPrefs.GetString (toggle.name) == "Yes") {
						toggle.isOn = true;
					} else {
						toggle.isOn = false;
					}
					
				} else {
					// A missing toggle setting defaults to on and is stored at once.
					toggle.isOn = true;
					PlayerPrefs.SetString(toggle.name, "Yes");
				}
			}

			Dropdown drop = whatToSave[i].GetComponent<Dropdown>();
			if(drop != null){
					if (PlayerPrefs.HasKey (drop.name)) {
						List<Dropdown.OptionData> menuOptions = drop.options;
						for (int j = 0; j != menuOptions.Count; j++) {
							// If the stored text matches no option, the dropdown keeps its current
							// value.
							if (menuOptions [j].text == PlayerPrefs.GetString (drop.name)) {
								drop.value = j;
							}
						}
					} else {
						List<Dropdown.OptionData> menuOptions = drop.options;
						// With nothing stored, the current selection becomes the saved value.
						PlayerPrefs.SetString(drop.name, menuOptions[drop.value].text);
					}
			}

			Button button = whatToSave[i].GetComponent<Button>();
			if(button != null){
				// GameObject.Find returns only active objects, so once the panel is hidden later
				// lookups return null and the field keeps the earlier reference.
				if (GameObject.Find("Panel") != null) {
					panel = GameObject.Find("Panel");	
					panel.SetActive(false);
				}
				// The button's first child Text is named after the control, and that name is also
				// its PlayerPrefs key.
				Text key = button.transform.GetChild(0).GetComponent<Text>();
				if (PlayerPrefs.HasKey (key.name)) {
					key.text = PlayerPrefs.GetString(key.name);
				}
				else {
					// Defaults are written only for these five control names; any other name stays
					// unset.
					if (key.name == "Up") {
						key.text = "Z";
						PlayerPrefs.SetString(key.name, key.text);
					}
					else if (key.name == "Down") {
						key.text = "S";
						PlayerPrefs.SetString(key.name, key.text);
					}
					else if (key.name == "Left") {
						key.text = "Q";
						PlayerPrefs.SetString(key.name, key.text);
					}
					else if (key.name == "Right") {
						key.text = "D";
						PlayerPrefs.SetString(key.name, key.text);
					}
					else if (key.name == "Action") {
						key.text = "Space";
						PlayerPrefs.SetString(key.name, key.text);
					}
				}
			}

		}
	}

	public void ToggleSave(string toggleName) {
		GameObject toggleObj = GameObject.Find (toggleName);
		Toggle toggle = toggleObj.GetComponent<Toggle> ();

		if (toggle.isOn) {		
			PlayerPrefs.SetString (toggleObj.name, "Yes");
		}else {
			PlayerPrefs.SetString (toggleObj.name, "No");
		}

		// The current width and height are reapplied, so only the fullscreen mode changes.
		if (toggleName == "Fullscreen") {
			Screen.SetResolution(Screen.width, Screen.height, toggle.isOn);
		}
	}

	public void DropdownSave(string dropName){
		GameObject dropObj = GameObject.Find (dropName);
		Dropdown drop = dropObj.GetComponent<Dropdown> ();
		List<Dropdown.OptionData> menuOptions = drop.options;


		PlayerPrefs.SetString (dropName, menuOptions [drop.value].text);

		if (dropName == "Resolution") {
			string separatorString = " * ";
			// The separator splits on both ' ' and '*', so "1920 * 1080" yields "1920", "", "",
			// "1080", which is why the height is read from index 3.
			char[] separator = separatorString.ToCharArray();
			bool fullscreen;
			if(PlayerPrefs.GetString("Fullscreen") == "Yes")
				fullscreen = true;
			else 
				fullscreen = false;
			string dropText = menuOptions[drop.value].text;
			string[] splitRes;
			splitRes = dropText.Split(separator);
			int width = int.Parse (splitRes[0]);
			int height = int.Parse(splitRes[3]);
			Screen.SetResolution(width, height, fullscreen);
		}
	}

	public void DisplayControls(string key){
		panel.SetActive (true);
		CurrentControl = key;
		displayed = true;
		keyToSave = key;
	}

	private void SaveControls(){
		// Key events whose keyCode is None are ignored, which leaves the panel open for a real
		// key.
		if (inputToSave != null && inputToSave != "None") {
			displayed = false;
			panel.SetActive (false);
			Text key = GameObject.Find(CurrentControl).transform.GetChild(0).GetComponent<Text>();
			key.text = inputToSave;
			PlayerPrefs.SetString(keyToSave, inputToSave);
		}
	}

	void OnGUI(){
		if(displayed){
			Event e = Event.current;
			if (e.isKey) {	
				// The KeyCode name, such as "Space" or "Z", is what gets stored and shown.
				inputToSave = e.keyCode.ToString();
				SaveControls();
			}
		}
	}

	public void Reset(){
		PlayerPrefs.DeleteAll ();
		// Running Start again repopulates the UI and rewrites every default into the emptied
		// prefs.
		Start ();
	}
}
