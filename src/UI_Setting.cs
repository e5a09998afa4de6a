/*
 * Settings window: opening it sets the music, sound and autosave toggles from the stored Settings
 * values and closes guide tip 6, and closing it only hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Setting : MonoBehaviour
{
	public Transform thisUI;
	public Transform Game;

	public void OpenWindow ()
	{
		LoadData ();
		thisUI.gameObject.SetActive (true);
		GuideTip.CloseGuideTip (6);
	}

	public void CloseWindow ()
	{
		thisUI.gameObject.SetActive (false);
		DealWithData ();
	}

	void LoadData ()
	{
		// Only the toggles' shown state is set here; nothing in this class writes changes back to
		// Settings.
		thisUI.Find ("window/tog_music").GetComponent<Toggle> ().isOn = Settings.IsMusicOn ();
		thisUI.Find ("window/tog_sound").GetComponent<Toggle> ().isOn = Settings.IsSoundOn ();
		thisUI.Find ("window/tog_autosave").GetComponent<Toggle> ().isOn = Settings.IsAutoSaveOn ();
	}

	void DealWithData ()
	{
		
	}

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
