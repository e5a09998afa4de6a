/*
 * Opens modal tip dialogs under the Tip container. Every ShowTip/SystemTip_* method first calls
 * GameLogic.WorldTimePause and turns on the UI_back overlay. It then clones its own template into
 * Tip and writes the text into "img_back/img_txtback/txt_tip". CloseTip undoes the pause and the
 * overlay only when the dialog being closed is the last one left, so stacked dialogs keep time
 * paused until all are closed. SystemTip_OpenWindow stores a window type in the clone's
 * OptionData. View_OpenWindow later reads that type from the object it is given and uses it to
 * pick which game window to reopen.
 */
using UnityEngine;
using LitJson;

public class SystemTip : MonoBehaviour {
	public Transform Game;
	public Transform UI_systemTip;
	public Transform UI_systemTip_fire;
	public Transform UI_systemTip_getbackitem;
	public Transform UI_systemTip_changeposition;
	public Transform UI_systemTip_destroy;
	public Transform UI_systemTip_openwindow;
	public Transform UI_back;
	public Transform Tip;

	public void ShowTip(string tip, bool record)
	{
		GameLogic.WorldTimePause();
		UI_back.gameObject.SetActive(true);
		Transform tra = GameObject.Instantiate(UI_systemTip, new Vector3(0,0,0), UI_systemTip.rotation) as Transform;
		tra.SetParent(Tip, false);
		tra.Find("img_back/img_txtback/txt_tip").GetComponent<UnityEngine.UI.Text>().text = tip;

		// When record is true the tip text is also passed to GameLogic.Record under the System
		// record type. The confirm label is set to string 22 either way.
		if(record)
		{
			tra.Find("img_back/btn_confirm/Text").GetComponent<UnityEngine.UI.Text>().text = LanguageBase.GetString(22);
			GameLogic.Record((int)GameDefine.RecordType.System, tip);
		}
		else
		{
			tra.Find("img_back/btn_confirm/Text").GetComponent<UnityEngine.UI.Text>().text = LanguageBase.GetString(22);
		}
		tra.gameObject.SetActive(true);
	}
	public void ShowTip_Sound(string tip, bool record)
	{
		GameLogic.WorldTimePause();
		UI_back.gameObject.SetActive(true);
		Transform tra = GameObject.Instantiate(UI_systemTip, new Vector3(0,0,0), UI_systemTip.rotation) as Transform;
		tra.SetParent(Tip, false);
		tra.Find("img_back/img_txtback/txt_tip").GetComponent<UnityEngine.UI.Text>().text = tip;
		
		tra.Find("img_back/btn_confirm/Text").GetComponent<UnityEngine.UI.Text>().text = LanguageBase.GetString(22);
		
		if(record)
		{
			GameLogic.Record((int)GameDefine.RecordType.System, tip);
		}
		tra.gameObject.SetActive(true);
		// Sound plays only when the "SoundOn" preference is exactly "yes". Any other or missing
		// value leaves the clone's AudioSource as the template had it.
		if(PlayerPrefs.GetString("SoundOn") == "yes")
		{
			tra.GetComponent<AudioSource>().enabled = true;
			tra.GetComponent<AudioSource>().Play();
		}
	}
	
	/// <summary>
	/// Expects self to be a child of Tip. The count is read before Destroy, and Destroy takes
	/// effect later, so the closing dialog is still counted: a count of 1 means no other dialog
	/// remains.
	/// </summary>
	public void CloseTip(GameObject self)
	{
		if(Tip.childCount == 1)
		{
			UI_back.gameObject.SetActive(false);
			GameLogic.WorldTimeContinue();
		}
		Destroy(self);
	}
	
	public void SystemTip_Fire(string tip)
	{
		GameLogic.WorldTimePause();
		UI_back.gameObject.SetActive(true);
		Transform tra = GameObject.Instantiate(UI_systemTip_fire, new Vector3(0,0,0), UI_systemTip_fire.rotation) as Transform;
		tra.SetParent(Tip, false);
		tra.Find("img_back/img_txtback/txt_tip").GetComponent<UnityEngine.UI.Text>().text = tip;
		tra.gameObject.SetActive(true);
	}
	
	public void SystemTip_GetBackItem(string tip)
	{
		GameLogic.WorldTimePause();
		UI_back.gameObject.SetActive(true);
		Transform tra = GameObject.Instantiate(UI_systemTip_getbackitem, new Vector3(0,0,0), UI_systemTip_getbackitem.rotation) as Transform;
		tra.SetParent(Tip, false);
		tra.Find("img_back/img_txtback/txt_tip").GetComponent<UnityEngine.UI.Text>().text = tip;
		tra.gameObject.SetActive(true);
	}
	
	public void SystemTip_ChangePosition(string tip)
	{
		GameLogic.WorldTimePause();
		UI_back.gameObject.SetActive(true);
		Transform tra = GameObject.Instantiate(UI_systemTip_changeposition, new Vector3(0,0,0), UI_systemTip_changeposition.rotation) as Transform;
		tra.SetParent(Tip, false);
		tra.Find("img_back/img_txtback/txt_tip").GetComponent<UnityEngine.UI.Text>().text = tip;
		tra.gameObject.SetActive(true);
	}
	
	public void SystemTip_Destroy(string tip)
	{
		GameLogic.WorldTimePause();
		UI_back.gameObject.SetActive(true);
		Transform tra = GameObject.Instantiate(UI_systemTip_destroy, new Vector3(0,0,0), UI_systemTip_destroy.rotation) as Transform;
		tra.SetParent(Tip, false);
		tra.Find("img_back/img_txtback/txt_tip").GetComponent<UnityEngine.UI.Text>().text = tip;
		tra.gameObject.SetActive(true);
	}
	
	public void SystemTip_OpenWindow(string tip, int type)
	{
		GameLogic.WorldTimePause();
		UI_back.gameObject.SetActive(true);
		Transform tra = GameObject.Instantiate(UI_systemTip_openwindow, new Vector3(0,0,0), UI_systemTip_openwindow.rotation) as Transform;
		tra.SetParent(Tip, false);
		// Storing the type on the dialog itself lets View_OpenWindow recover it from the object it
		// receives, with no field on this class.
		tra.GetComponent<OptionData>().ID = type;
		tra.Find("img_back/img_txtback/txt_tip").GetComponent<UnityEngine.UI.Text>().text = tip;
		// Types other than 0, 1 and 2 leave the view button label empty.
		string name = string.Empty;
		if(type == 0)
		{
			name = LanguageBase.GetString(857);
		}
		else if(type == 1)
		{
			name = LanguageBase.GetString(858);
		}
		else if(type == 2)
		{
			name = LanguageBase.GetString(859);
		}
		tra.Find("img_back/btn_view/Text").GetComponent<UnityEngine.UI.Text>().text = name;
		tra.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Uses the same type codes as SystemTip_OpenWindow: 0 management, 1 skill, 2 items. Any other
	/// value does nothing.
	/// </summary>
	public void View_OpenWindow(GameObject obj)
	{
		int type = obj.GetComponent<OptionData>().ID;
		
		if(type == 0)
		{
			// Each branch calls CloseWindow before opening, so a window that is already open runs
			// its close path and then opens fresh.
			Game.GetComponent<UI_Management>().CloseWindow();
			Game.GetComponent<UI_Management>().OpenWindow();
		}
		else if(type == 1)
		{
			Game.GetComponent<UI_Skill>().CloseWindow();
			Game.GetComponent<UI_Skill>().OpenWindow();
		}
		else if(type == 2)
		{
			Game.GetComponent<UI_Items>().CloseWindow();
			Game.GetComponent<UI_Items>().OpenWindow_All();
		}
	}
}
