/*
 * Shows one buff's details, chosen by buff index either from an OptionData ID or passed in
 * directly. LoadData maps the index through GameData.Buff.PrefabId to read the name, icon and info
 * from GameConfig.Buff. RefreshUI rewrites the time and count texts from GameData.Buff, both right
 * after loading and every perWorldTime seconds while the window is visible.
 */
using UnityEngine;
using LitJson;

public class UI_BuffInfo : MonoBehaviour {
	public Transform thisUI;
	
	private float timekeeping;
	/// <summary>
	/// Stays -1 until an OpenWindow call sets it; LoadData and RefreshUI index the GameData.Buff
	/// arrays with it directly.
	/// </summary>
	private int BuffId = -1;
	private int BuffPrefabId;
	/// <summary>
	/// Assigned in Start, so OpenWindow and OpenWindow2 depend on Start having run first.
	/// </summary>
	private Transform Info;
	
	public void OpenWindow(GameObject child)
	{
		BuffId = child.GetComponent<OptionData>().ID;
		DealWithData();
		LoadData();
		thisUI.gameObject.SetActive(true);
	}
	public void OpenWindow2(int Index)
	{
		BuffId = Index;
		DealWithData();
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
		BuffPrefabId = GameData.Buff.PrefabId[BuffId];
		Info.gameObject.SetActive(true);
		Info.Find("name").GetComponent<UnityEngine.UI.Text>().text = LanguageBase.GetString(GameConfig.Buff.NameId[BuffPrefabId]);
		float lefttime = GameData.Buff.LeftTime[BuffId];
		Info.Find("time").GetComponent<UnityEngine.UI.Text>().text = Base.GetCountdown(lefttime);
		Info.Find("icon").GetComponent<UnityEngine.UI.Image>().sprite = GameLogic.Icons[GameConfig.Buff.IconId[BuffPrefabId]];
		Info.Find("info").GetComponent<UnityEngine.UI.Text>().text = LanguageBase.GetString(GameConfig.Buff.InfoId[BuffPrefabId]);
		// RefreshUI replaces the plain countdown just written with the formatted string 922 and
		// adds the buff count.
		RefreshUI();
	}
	private void DealWithData()
	{
	
	}
	
	private void RefreshUI()
	{
		float lefttime = GameData.Buff.LeftTime[BuffId];
		Info.Find("time").GetComponent<UnityEngine.UI.Text>().text = string.Format(LanguageBase.GetString(922), Base.GetCountdown(lefttime));
		Info.Find("count").GetComponent<UnityEngine.UI.Text>().text = string.Format(LanguageBase.GetString(923), GameData.Buff.BuffCount[BuffId]);
	}
	
	// Use this for initialization
	void Start () {
		Info = thisUI.Find("window/img_back");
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
			timekeeping = 0f;
			
			RefreshUI();
		}
	}
}
