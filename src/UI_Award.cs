/*
 * Drives the reward window that is gated by a timer on GameData.Player.ADAward_Time. Opening mutes
 * the "BackgroundMusic" AudioSource and builds the view. Closing hides the window, calls
 * Settings.MusicInit and hides the choice panel. RefreshUI picks which of the view button, get
 * button and tip texts are shown, depending on whether ads are removed, the remaining time and the
 * daily limit. Update calls it again every GameDefine.perWorldTime seconds while the window is
 * visible.
 */
using UnityEngine;
using LitJson;

public class UI_Award : MonoBehaviour {
	public Transform thisUI;

	private float timekeeping;
	
	public void OpenWindow()
	{
		LoadData();
		thisUI.gameObject.SetActive(true);
	}
	public void CloseWindow()
	{
		thisUI.gameObject.SetActive(false);
		DealWithData();
	}
	
	private void LoadData()
	{
		GameObject.Find("BackgroundMusic").gameObject.GetComponent<AudioSource>().mute = true;
		
		RefreshUI();
	}
	private void DealWithData()
	{
		Settings.MusicInit();
		
		CloseChoice();
	}
	
	public void OpenChoice()
	{
		thisUI.Find("window/choice").gameObject.SetActive(true);
	}
	public void CloseChoice()
	{
		thisUI.Find("window/choice").gameObject.SetActive(false);
	}
	
	public void RefreshUI()
	{
		// Remaining time is awardTime minus GetRealTimeLong of the stored time. E.g. if awardTime
		// were 300 and the call returned 120, lefttime is 180.
		float lefttime = GameDefine.awardTime - GameLogic.GetRealTimeLong(GameData.Player.ADAward_Time);
		// An empty stored time means nothing is pending, so the window treats the award as ready
		// whatever the subtraction gave.
		if(GameData.Player.ADAward_Time == string.Empty)
		{
			lefttime = 0;
		}

		if(Settings.IsADRemoved())
		{
			thisUI.Find("window/btn_view").gameObject.SetActive(false);
			thisUI.Find("window/btn_get").gameObject.SetActive(false);
			thisUI.Find("window/txt_tip").gameObject.SetActive(false);
			
			thisUI.Find("window/txt_tip1").gameObject.SetActive(true);
			string str = string.Format(LanguageBase.GetString(746), lefttime.ToString("f0"));
			bool isMax = Settings.IsADAwardMaxToday();
			// Once the daily maximum is reached, string 748 replaces the countdown text and the
			// get button stays hidden.
			if(isMax)
			{
				str = LanguageBase.GetString(748);
			}
			thisUI.Find("window/txt_tip1").GetComponent<UnityEngine.UI.Text>().text = str;
			
			if(lefttime <= 0 && !isMax)
			{
				thisUI.Find("window/btn_get").gameObject.SetActive(true);
				thisUI.Find("window/txt_tip1").gameObject.SetActive(false);
			}
		}
		else
		{
			// With ads shown, viewAD_Award == 1 swaps the view button for the get button. The
			// countdown label is still written to the view button either way.
			if(Settings.viewAD_Award == 1 )
			{
				thisUI.Find("window/btn_view").gameObject.SetActive(false);
				thisUI.Find("window/btn_get").gameObject.SetActive(true);
			}
			else
			{
				thisUI.Find("window/btn_view").gameObject.SetActive(true);
				thisUI.Find("window/btn_get").gameObject.SetActive(false);
			}
			
			if(GameData.Player.ADAward_Time != string.Empty)
			{
				thisUI.Find("window/btn_view/Text").GetComponent<UnityEngine.UI.Text>().text = LanguageBase.GetString(747) + string.Format(" ({0})", Base.GetCountdown(lefttime));
			}
			else
			{
				thisUI.Find("window/btn_view/Text").GetComponent<UnityEngine.UI.Text>().text = LanguageBase.GetString(747);
			}
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(!thisUI.gameObject.activeSelf)
		{
			return;
		}
		
		timekeeping += Time.deltaTime;
		if(timekeeping >= GameDefine.perWorldTime)
		{
			// Resetting to 0 rather than subtracting drops the frame's overshoot, so refreshes
			// drift slightly later than every perWorldTime.
			timekeeping = 0;
			
			RefreshUI();
		}
	}
}
