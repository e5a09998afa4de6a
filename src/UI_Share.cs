/*
 * Share window that fills its tip with the award count and gem amount, then hides the tip when no
 * share awards are left, or shows its state marker when today's award has already been taken.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Share : MonoBehaviour
{
	public Transform thisUI;

	public void OpenWindow ()
	{
		LoadData ();
		thisUI.gameObject.SetActive (true);
	}

	public void CloseWindow ()
	{
		thisUI.gameObject.SetActive (false);
		DealWithData ();
	}

	void LoadData ()
	{
		thisUI.Find ("window/tip").GetComponent<Text>().text = string.Format(LanguageBase.GetString(1230),GameDefine.shareAwardTimes,GameDefine.shareAwardGem);
		// A count of 0 or less hides the whole tip, so the state marker is only switched while
		// awards remain.
		if (GameData.Player.ShareAwardLeft <= 0) {
			thisUI.Find ("window/tip").gameObject.SetActive (false);
		} else if (Settings.GotShareAwardToday()) {
			thisUI.Find ("window/tip/state").gameObject.SetActive (true);
		} else {
			thisUI.Find ("window/tip/state").gameObject.SetActive (false);
		}
	}

	void DealWithData ()
	{
		
	}

	void Start ()
	{
		
	}

	void Update ()
	{
		
	}
}
