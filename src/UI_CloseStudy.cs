/*
 * Runs a click-to-study minigame for one NPC. OpenWindow refuses while CloseStudy_CoolDownLeft is
 * above zero. Otherwise it opens NpcList in CloseStudy mode. LoadData(pid) then resets the click
 * count, shows the chosen NPC and opens the panel. Each accepted Study call adds clicks. Reaching
 * CloseStudy_NeedClickCount grants skill progress based on the NPC's level, starts the cooldown
 * and closes the panel. Holding the pointer sets autoclick so that Update calls Study every frame,
 * with accepted clicks limited by CloseStudy_ClickCoolDown.
 */
using UnityEngine;
using LitJson;

public class UI_CloseStudy : MonoBehaviour {
	public Transform thisUI;
	public Transform Game;

	private int clickCount = 0;

	private float timekeeping_click = 0;
	private bool autoclick = false;
	
	private int PId = -1;
	
	public void OpenWindow()
	{
		autoclick = false;
		
		if(GameData.Player.CloseStudy_CoolDownLeft > 0)
		{
			string tip = string.Format(LanguageBase.GetString(739), GameData.Player.CloseStudy_CoolDownLeft);
			GameTip.SystemMsg(tip);
			return;
		}
		
		DealWithData();
		Game.GetComponent<NpcList>().OpenWindow((int)GameDefine.NpcSelectListType.CloseStudy, -1, new int[]{-1,-1});
		// The first-time hint is shown once, tracked by the "first_closestudy" preference being
		// non-empty.
		if(PlayerPrefs.GetString("first_closestudy") == string.Empty)
		{
			GameTip.SystemTip_Normal(LanguageBase.GetString(749));
			PlayerPrefs.SetString("first_closestudy", "done");
		}
		
		GuideTip.CloseGuideTip(14);
	}
	public void CloseWindow()
	{
		// PId stays above -1 after the first LoadData, so every later close sets that NPC's state
		// to NpcState_Study again.
		if(PId > -1)
		{
			GameData.Npc.State[PId] = GameConfig.NpcState_Study;
		}
		
		thisUI.gameObject.SetActive(false);
		DealWithData();
		
		thisUI.Find("fx_click").gameObject.SetActive(false);
	}
	
	public void LoadData(int pid)
	{
		clickCount = 0;
		
		PId = pid;
		
		timekeeping_click = 0f;
		Base.SetNpcHeadIcon(PId, thisUI.Find("window/img_back/back_icon/icon"));
		thisUI.Find("window/img_back/name").GetComponent<UnityEngine.UI.Text>().text = GameData.Npc.Name[PId];
		
		RefreshUI();
		
		thisUI.gameObject.SetActive(true);
		
		ShowAni();
	}
	private void DealWithData()
	{
	
	}
	
	public void Study()
	{
		// Update raises timekeeping_click only while it is below the cooldown, and every accepted
		// click resets it to 0, so holding the pointer gives at most one click per cooldown
		// period.
		if(timekeeping_click < GameDefine.CloseStudy_ClickCoolDown)
		{
			return;
		}
		
		int addnum = 1;
		int pos = (int)GameDefine.ManagementStudyPos.CloseStudyEffect;
		if(GameData.Management.StudyFinishState[pos] == 1)
		{
			// When the management study is finished, the effect is cast to int, so a fractional
			// effect is truncated, e.g. 2.7 adds 2 per click.
			addnum = (int)GameConfig.ManagementStudy.Effect[pos];
		}
		clickCount += addnum;
		RefreshUI();
		if(clickCount >= GameDefine.CloseStudy_NeedClickCount)
		{
			int add = GameDefine.CloseStudy_Effect[GameData.Npc.Level[PId]];
			NpcManager.AddNpcSkillProgress(PId, 0, add);
			
			GameData.Player.CloseStudy_CoolDownLeft = GameDefine.CloseStudy_CoolDown;
			
			// The percentage shown is add relative to the level's Condition, e.g. add 50 with a
			// condition of 200 shows "25.0".
			string tip = string.Format(LanguageBase.GetString(750), GameData.Npc.Name[PId], add, ((float)add / GameConfig.Level.Condition[GameData.Npc.Level[PId]] * 100).ToString("f1"));
			GameTip.SystemTip_Sound(tip);
			CloseWindow();
			
			// PointerUp clears autoclick after closing so Update stops calling Study; its ShowAni
			// call does nothing because the panel is already hidden.
			PointerUp();
			
			GameLogic.GameUI.Find("mainUI/btn_closestudy/tip").gameObject.SetActive(false);
		}
		timekeeping_click = 0;
	}
	
	private void RefreshUI()
	{
		// Progress is clickCount as a percentage of the needed count with one decimal, e.g. 30 of
		// 100 shows "30.0".
		string str = string.Format(LanguageBase.GetString(751), ((float)clickCount / GameDefine.CloseStudy_NeedClickCount * 100).ToString("f1"));
		thisUI.Find("window/img_back/progress").GetComponent<UnityEngine.UI.Text>().text = str;
	}

	public void PointerDown()
	{
		autoclick = true;
		
		thisUI.Find("fx_click").gameObject.SetActive(true);
		thisUI.Find("fx_click/fx").GetComponent<ParticleSystem>().Play();
		if(PlayerPrefs.GetString("SoundOn") == "yes")
		{
			thisUI.Find("fx_click").GetComponent<AudioSource>().Play();
			thisUI.Find("fx_click").GetComponent<AudioSource>().mute = false;
		}
		
		ShowAni();
	}
	public void PointerUp()
	{
		autoclick = false;
		
		thisUI.Find("fx_click/fx").GetComponent<ParticleSystem>().Stop();
		// Releasing mutes the click sound rather than stopping it; PointerDown unmutes it again
		// after Play.
		thisUI.Find("fx_click").GetComponent<AudioSource>().mute = true;
		
		ShowAni();
	}
	
	private void ShowAni()
	{
		// The animator is only updated while the panel is visible.
		if(thisUI.gameObject.activeSelf)
		{
			thisUI.Find("window/img_back/img_progress/Image").GetComponent<Animator>().SetBool("study", autoclick);
		}
	}

	// Use this for initialization
	void Start () {
		autoclick = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!thisUI.gameObject.activeSelf)
		{
			return;
		}

		if(timekeeping_click < GameDefine.CloseStudy_ClickCoolDown)
		{
			timekeeping_click += Time.deltaTime;
		}
		
		if(autoclick)
		{
			Study();
		}
	}
}
