/*
 * Shows a detail panel for one NPC, picked by the index PId, and reads every value from the
 * per-NPC arrays in GameData.Npc. Opening a panel first destroys list entries cloned for the NPC
 * shown before. LoadData then picks the full page (School 0) or the simple page and clones
 * template "child" rows into the character, buff, skill and item grids, and RefreshUI fills in the
 * numbers and button states. While the panel is visible, Update repeats RefreshUI each
 * GameDefine.perWorldTime seconds. Teaching, VIP changes, firing, renaming, stepping through
 * NpcList.list_curnpcs and recalling write straight into GameData and then refresh this panel and
 * others. Start resolves the page and grid transforms by path, so it must run before any open
 * call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class UI_NpcInfo : MonoBehaviour
{
	public Transform thisUI;

	public Transform Game;

	Transform Info; //人物本身信息详情页，用于显示玩家，学生和门客
	Transform Info2; //人物简易信息详情页，用于显示负者，弟子和来者
	Transform CurInfo; //当前信息详情页
	Transform BuffList; //人物状态列表
	Transform SkillList; //人物功法列表
	Transform ItemList; //人物法宝列表
	Transform CharacterList; //人物特征列表

	/// <summary>
	/// Adds up Time.deltaTime in Update and goes back to 0 each time it reaches
	/// GameDefine.perWorldTime.
	/// </summary>
	float timekeeping; //相应用户讯息时间

	/// <summary>
	/// The index used for every GameData.Npc array lookup here; the open methods set it before
	/// anything is loaded.
	/// </summary>
	public int PId;


	//======================================================================
	//Common 
	//======================================================================
	//
	public void OpenWindow (GameObject child)
	{
		// The clicked element carries the NPC index in its OptionData.ID.
		PId = child.GetComponent<OptionData> ().ID;
		// A dead NPC (Death == 1) gets message 969 and the panel is left as it was; a negative
		// index skips this check.
		if (PId > -1) {
			if (GameData.Npc.Death [PId] == 1) {
				GameTip.SystemMsg (LanguageBase.GetString (969));
				return;
			}
		}
		// Clearing comes before loading so that clones from the previous NPC don't pile up in the
		// grids; DealWithData already reads the new PId when it decides whether to clear talent
		// stars.
		DealWithData ();
		LoadData ();
		thisUI.gameObject.SetActive (true);
	}

	/// <summary>
	/// Same steps as OpenWindow, but it takes the index directly; ViewAnotherNpcInfo uses it to
	/// switch NPCs.
	/// </summary>
	public void OpenWindow2 (int Index)
	{
		PId = Index;
		if (PId > -1) {
			if (GameData.Npc.Death [PId] == 1) {
				GameTip.SystemMsg (LanguageBase.GetString (969));
				return;
			}
		}
		DealWithData ();
		LoadData ();
		thisUI.gameObject.SetActive (true);
	}

	public void CloseWindow ()
	{
		thisUI.gameObject.SetActive (false);
		// PId still points at the NPC being closed, so its talent stars are cleared along with the
		// grid entries.
		DealWithData ();

		if (GameData.Player.GuideTipIndex != 12) {
			GuideTip.CloseGuideTip (13);
		}
	}

	private void LoadData ()
	{
		// These three effect objects are hidden on every load; Teach_New turns "gongfa" on again
		// after a new student's first teaching.
		thisUI.Find ("chiyao").gameObject.SetActive (false);
		thisUI.Find ("gongfa").gameObject.SetActive (false);
		thisUI.Find ("zhuangbei").gameObject.SetActive (false);

		//======================================================================
		//弟子部分
		if (GameData.Npc.School [PId] == 0) {
			// School 0 uses the full page Info with lists and buttons; any other school falls to
			// Info2, which shows only name, school and level.
			CurInfo = Info;
			CurInfo.gameObject.SetActive (true);
			Info2.gameObject.SetActive (false);

			//name
			CurInfo.Find ("name").GetComponent<Text> ().text = GetNpcShowName ();

			//进度
			CurInfo.Find ("progress/level").GetComponent<Text> ().text = GameData.GetNpcLevelName (PId) + GetExpProgress ().ToString ("f2") + "%";

			//天赋
			int star = GetTalentStarCount ();
			// Each star is a clone of the hidden "lv" template and gets ID 0..star-1, so
			// DealWithData can destroy it and skip the children marked -99.
			for (int i = 0; i < star; i++) {
				Transform temp = Instantiate (CurInfo.Find ("Talent/star/lv"));
				temp.SetParent (CurInfo.Find ("Talent/star"), false);
				temp.GetComponent<OptionData> ().ID = i;							
				temp.gameObject.SetActive (true);				
			}

			LoadCharacter ();
			LoadBuff ();
			LoadSkill ();
			LoadItem ();

			// Fills in the countdown text of the buffs just cloned; RefreshUI calls it again on
			// every tick.
			RefreshBuff ();
		}

		//======================================================================
		//负者部分s
		else {
			CurInfo = Info2;
			CurInfo.gameObject.SetActive (true);
			Info.gameObject.SetActive (false);


			//name
			CurInfo.Find ("name").GetComponent<Text> ().text = GameData.Npc.Name [PId];

			//门派
			CurInfo.Find ("school").GetComponent<Text> ().text = GameData.GetSchoolName (GameData.Npc.School [PId]);
			CurInfo.Find ("level").GetComponent<Text> ().text = GameData.GetNpcLevelName (PId);
		
		}

		//======================================================================		
		//角色头像
		Base.SetNpcHeadIcon (PId, CurInfo.Find ("back_icon/icon"));

		//自身予他人的方向
		if (GameData.Npc.School [PId] == 0) {
			// Only on the full page, the head icon is mirrored by sex: Sex 0 keeps x scale 1, any
			// other value flips it to -1.
			if (GameData.Npc.Sex [PId] == 0) {
				CurInfo.Find ("back_icon/icon").localScale = new Vector3 (1, 1, 1);
			} else {
				CurInfo.Find ("back_icon/icon").localScale = new Vector3 (-1, 1, 1);
			}
		}

		RefreshUI ();
		RefreshBtnLeftRight ();
	}

	//======================================================================
	//弟子信息页专用
	float GetExpProgress ()
	{
		// At the last level (Level >= NameId.Length - 1) this returns 0. Otherwise it returns Exp
		// / Condition[Level] * 100, capped at 99.9: Exp 50 against 200 gives 25, and Exp 300
		// against 200 gives 99.9.
		float result = 0;


		if (GameData.Npc.Level [PId] < GameConfig.Level.NameId.Length - 1) {
			result = Mathf.Min (99.9f, (float)GameData.Npc.Exp [PId] / (float)GameConfig.Level.Condition [GameData.Npc.Level [PId]] * 100);
		}
		return result;
	}

	int GetTalentStarCount ()
	{
		// Compares the talent with the upper bound [k][1] of four ranges in turn. Below the first
		// bound gives 1 star and at or above the fourth gives 5; with bounds 20, 40, 60, 80, a
		// talent of 45 gives 3.
		float talent = GameData.Npc.Talent [PId];			

		if (talent < GameDefine.StudentTalentRange_Normal [0] [1])
			return 1;
		else if (talent < GameDefine.StudentTalentRange_Normal [1] [1])
			return 2;
		else if (talent < GameDefine.StudentTalentRange_Normal [2] [1])
			return 3;
		else if (talent < GameDefine.StudentTalentRange_Normal [3] [1])
			return 4;
		else
			return 5;
	}

	void LoadCharacter ()
	{
		// Character is a list of per-NPC arrays, one per trait slot, and -1 marks an empty slot.
		// Each clone stores the slot index in ID and the NPC in ID2 for ViewCharacter.
		for (int i = 0; i < GameData.Npc.Character.Count; i++) {
			int temp = GameData.Npc.Character [i] [PId];
			if (temp > -1) {
				Transform Obj = Instantiate (CharacterList.Find ("child"));
				Obj.SetParent (CharacterList, false);
				Obj.GetComponent<OptionData> ().ID = i;
				Obj.GetComponent<OptionData> ().ID2 = PId;
				Obj.GetComponent<Image> ().sprite = GameLogic.Icons [GameConfig.NpcCharacter.IconId [temp]];
				Obj.gameObject.SetActive (true);
			}
		}
	}

	void LoadBuff ()
	{
		for (int i = 0; i < GameData.Npc.Buff.Count; i++) {
			int val = GameData.Npc.Buff [i] [PId];
			// val is the buff entry id, and the clone is named after it, so the Find check stops
			// duplicates when RefreshBuff calls this again on each tick.
			if (val > -1 && BuffList.Find (val.ToString ()) == null) {
				// The icon comes through the buff's PrefabId, not through the entry id.
				int prefabId = GameData.Buff.PrefabId [val];
				Transform Obj = Instantiate (BuffList.Find ("child"));
				Obj.SetParent (BuffList, false);
				Obj.GetComponent<OptionData> ().ID = val;
				Obj.GetComponent<Image> ().sprite = GameLogic.Icons [GameConfig.Buff.IconId [prefabId]];
				Obj.name = val.ToString ();
				Obj.gameObject.SetActive (true);
			}
		}
	}

	void RefreshBuff ()
	{
		// Updates each buff's countdown. An entry whose LeftTime has reached 0 or less is
		// destroyed, except one holding -99. LoadBuff then adds entries for any buffs that are new
		// since the last tick.
		foreach (Transform Child in BuffList) {
			int childId = Child.GetComponent<OptionData> ().ID;
			
			if (childId == -99)
				continue;

			int val = Child.GetComponent<OptionData> ().ID;
			if (val > -1) {			
				float time = GameData.Buff.LeftTime [val];
				Child.Find ("time").GetComponent<Text> ().text = Base.GetCountdown (time);	
				if (time <= 0 && time != -99) {
					Destroy (BuffList.Find (val.ToString ()).gameObject);
				}
			}
		}

		LoadBuff ();
	}

	void LoadSkill ()
	{
		// Clones store the skill slot index in ID and the NPC in ID2; RefreshSkill reads both to
		// look up the skill again.
		for (int i = 0; i < GameData.Npc.Skill.Count; i++) {
			int temp = GameData.Npc.Skill [i] [PId];			
			if (temp > -1) {
				Transform Obj = Instantiate (SkillList.Find ("child"));
				Obj.SetParent (SkillList, false);
				Obj.GetComponent<OptionData> ().ID = i;
				Obj.GetComponent<OptionData> ().ID2 = PId;
				Obj.GetComponent<Image> ().sprite = GameLogic.Icons [GameConfig.Skill.IconId [temp]];
				Obj.Find ("level").GetComponent<Text> ().text = GameData.Npc.SkillLevel [i] [PId].ToString ();
				Obj.gameObject.SetActive (true);
			}
		}
	}

	void RefreshSkill ()
	{
		// Progress is SkillProgress / Progress[id][level] as a percentage, so 30 of 120 shows
		// "25.0%". At the last level index of Progress[id] it is forced to 100%.
		foreach (Transform Child in SkillList) {
			int childId = Child.GetComponent<OptionData> ().ID;

			if (childId == -99)
				continue;

			int typeId = Child.GetComponent<OptionData> ().ID;     
			int id = GameData.Npc.Skill [typeId] [Child.GetComponent<OptionData> ().ID2];     
			if (id > -1) {
				int level = GameData.Npc.SkillLevel [typeId] [PId];
				Child.Find ("level").GetComponent<Text> ().text = level.ToString ();

				string progress = string.Empty;

				float pv = (float)GameData.Npc.SkillProgress [typeId] [PId] / (float)GameConfig.Skill.Progress [id] [level];
				if (level >= GameConfig.Skill.Progress [id].Length - 1) {
					pv = 1;
				}

				progress = (pv * 100).ToString ("f1") + "%";			
				Child.Find ("progress").GetComponent<Text> ().text = progress;
			} 
		}
	}

	void LoadItem ()
	{
		// Only Fabao slot 0 gets a UI entry. ID holds the item id (-1 when empty) and ID2 holds
		// the slot.
		int i = 0; //法宝栏位暂时只用第一个
		int val = GameData.Npc.Fabao [i] [PId];
		Transform Obj = Instantiate (ItemList.Find ("child"));
		Obj.SetParent (ItemList, false);             
		Obj.GetComponent<OptionData> ().ID = val;
		Obj.GetComponent<OptionData> ().ID2 = i;
		Obj.gameObject.SetActive (true);

		RefreshItem ();
	}

	public void RefreshItem ()
	{
		foreach (Transform Child in ItemList) {
			int childId = Child.GetComponent<OptionData> ().ID;

			if (childId == -99)
				continue;

			// Reads the slot's item again and writes it back into ID, so ViewItem acts on what is
			// equipped now. An empty slot (-1) shows the background icon.
			int typeId = Child.GetComponent<OptionData> ().ID2;     
			int id = GameData.Npc.Fabao [typeId] [PId];     

			Child.GetComponent<OptionData> ().ID = id;

			if (id > -1) {
				Child.Find ("icon").GetComponent<Image> ().sprite = GameLogic.Icons [GameConfig.Item.IconId [id]];				
			} else {
				Child.Find ("icon").GetComponent<Image> ().sprite = GameLogic.Icons [GameDefine.ItemBackgroundIconId];
			}
			//根据物品的稀有度改变所处ui的底色			
			GameTip.ColorItemBack (id, Child.gameObject);
		}
	}

	/// <summary>
	/// Destroys every buff clone and keeps the children whose ID is -99.
	/// </summary>
	void DealWithData_Buff ()
	{
		foreach (Transform Child in BuffList) {
			int childId = Child.GetComponent<OptionData> ().ID;
			
			if (childId == -99)
				continue;

			Destroy (Child.gameObject);
		}
	}

	/// <summary>
	/// Clears the generated children of all four grids; children marked -99 stay as templates for
	/// the next load.
	/// </summary>
	void DealWithData ()
	{
		DealWithData_Buff ();

		foreach (Transform Child in SkillList) {
			int childId = Child.GetComponent<OptionData> ().ID;
			
			if (childId == -99)
				continue;

			Destroy (Child.gameObject);
		}

		foreach (Transform Child in ItemList) {
			int childId = Child.GetComponent<OptionData> ().ID;
			
			if (childId == -99)
				continue;

			Destroy (Child.gameObject);
		}

		foreach (Transform Child in CharacterList) {
			int childId = Child.GetComponent<OptionData> ().ID;
			
			if (childId == -99)
				continue;

			Destroy (Child.gameObject);
		}
	
		//天赋
		if (GameData.Npc.School [PId] == 0) {
			// The same star container that LoadData fills through Info, here reached by its full
			// path from thisUI.
			foreach (Transform Child in thisUI.Find("window/img_back/Talent/star")) {
				int childId = Child.GetComponent<OptionData> ().ID;
				
				if (childId == -99)
					continue;

				Destroy (Child.gameObject);
			}
		}
	}

	/// <summary>
	/// Writes through CurInfo, so the field paths must exist on whichever page is active.
	/// </summary>
	public void RefreshUI ()
	{
		//======================================================================
		//基础属性
		//天赋
		CurInfo.Find ("Talent/num").GetComponent<Text> ().text = GameData.ShowNpcTalent (PId);
		//年龄
		CurInfo.Find ("info/Age/num").GetComponent<Text> ().text = GameData.Npc.Age [PId].ToString ();
		//寿命
		CurInfo.Find ("info/Lifespan/num").GetComponent<Text> ().text = GameData.Npc.Lifespan [PId].ToString ();
		//忠诚	
		CurInfo.Find ("info/Allegiance/num").GetComponent<Text> ().text = GameData.Npc.Allegiance [PId].ToString ();
		//气血
		CurInfo.Find ("att/Life/num").GetComponent<Text> ().text = GameData.Npc.CurLife [PId].ToString () + "/" + GameData.Npc.MaxLife [PId].ToString ();
		//攻击
		CurInfo.Find ("att/Attack/num").GetComponent<Text> ().text = GameData.Npc.Attack [PId].ToString ();
		//防御
		CurInfo.Find ("att/Defence/num").GetComponent<Text> ().text = GameData.Npc.Defence [PId].ToString ();

		//======================================================================
		//刷新状态
		RefreshBuff ();

		//======================================================================
		//刷新功法
		RefreshSkill ();		

		//======================================================================		
		//按钮状态
		RefreshToVipBtn ();

		//======================================================================
		//弟子信息页专用		
		if (GameData.Npc.School [PId] == 0) {		
			//等级
			string val = GameData.GetNpcLevelName (PId) + GetExpProgress ().ToString ("f2") + "%";
			float pv = GetExpProgress () / 100;
			// At the last level (Condition.Length - 1) the text shows string 1243 in place of a
			// percentage and the slider is full.
			if (GameData.Npc.Level [PId] >= GameConfig.Level.Condition.Length - 1) {
				val = GameData.GetNpcLevelName (PId) + " (" + LanguageBase.GetString (1243) + ")";
				pv = 1;
			}
			CurInfo.Find ("progress/level").GetComponent<Text> ().text = val;
			CurInfo.Find ("progress/Slider").GetComponent<Slider> ().value = pv;


			//当前状态
			CurInfo.Find ("state").GetComponent<Text> ().text = GameData.GetNpcStateName (PId);

			//按鈕1
			string teachtxt = LanguageBase.GetString (970);
			// Flags for the teach cost label, the skill level tip and the recall button; they are
			// applied together at the end.
			bool teachtxt_cost = false;			
			bool teach_skill_level = false;			
			bool callback = false;	

			// A new student shows text 971 and someone taught with TeachedTime above 0 shows 972.
			// Otherwise the cost line appears, filled with the cost and the current energy.
			if (GameData.Npc.NewStudent [PId] == 1) { 
				teachtxt = LanguageBase.GetString (971);
			} else if (GameData.Npc.TeachedTime [PId] > 0)
				teachtxt = LanguageBase.GetString (972);
			else {			
				teachtxt_cost = true;
				CurInfo.Find ("btns/btn_teach/cost").GetComponent<Text> ().text = string.Format (LanguageBase.GetString (973), GameDefine.Head_TeachCost, GameData.Head.Energy);
			}

			// The tip shows when the slot 0 skill has reached the StudyLevel for that skill and
			// StudyLevel is still below its last attribute index.
			if (GameData.Npc.Skill [0] [PId] > -1) {
				int skillId = GameData.Npc.Skill [0] [PId];
				if (GameData.Skill.StudyLevel [skillId] < GameConfig.Skill.AttributeId [skillId].Length - 1 && GameData.Npc.SkillLevel [0] [PId] >= GameData.Skill.StudyLevel [skillId]) {
					teach_skill_level = true;
				}
			}

			//按鈕3
			if (GameData.Npc.State [PId] == GameConfig.NpcState_SchoolDreamland || GameData.Npc.State [PId] == GameConfig.NpcState_CloseStudy || GameData.Npc.State [PId] == GameConfig.NpcState_Journalist || GameData.Npc.OutsideState [PId] == 0 || (GameData.Npc.OutsideState [PId] == -1 && GameData.Npc.SceneId [PId] != GameData.Schools.SceneId [0] && GameData.Npc.State [PId] == GameConfig.NpcState_Study)) {				
				// These are the same conditions CallBackNpc handles, so the button only appears
				// when a recall would change something.
				callback = true;
			}

			//刷新
			CurInfo.Find ("btns/btn_teach/cost").gameObject.SetActive (teachtxt_cost);
			CurInfo.Find ("btns/btn_teach/Text").GetComponent<Text> ().text = teachtxt;
			CurInfo.Find ("skill_level_tip").gameObject.SetActive (teach_skill_level);
			CurInfo.Find ("btn_callback").gameObject.SetActive (callback);
		}
	}

	/// <summary>
	/// Allows student actions only when the NPC is in the Study state and in the scene of school 0;
	/// otherwise it shows message 974.
	/// </summary>
	bool CanOperateStudent ()
	{
		if (GameData.Npc.State [PId] == GameConfig.NpcState_Study && GameData.Npc.SceneId [PId] == GameData.Schools.SceneId [0])
			return true;
		else
			GameTip.SystemMsg (LanguageBase.GetString (974));
		return false;
	}

	//======================================================================
	//View Detail Info
	//======================================================================
	public void ViewCharacter (GameObject obj)
	{
		Game.GetComponent<UI_CharacterInfo> ().OpenWindow (obj);		
	}

	public void ViewBuff (GameObject obj)
	{
		Game.GetComponent<UI_BuffInfo> ().OpenWindow (obj);
	}

	public void ViewSkill (GameObject obj)
	{
		Game.GetComponent<UI_SkillInfo> ().OpenWindow (obj);
	}

	public void ViewItem (GameObject obj)
	{
		int id = obj.GetComponent<OptionData> ().ID;			
		// ID is -1 when RefreshItem found the slot empty, so a click opens the equipment picker
		// instead of item details.
		if (id == -1) { //弹出物品栏
			OpenItemList (0); //装备			
			return;
		}		
		Game.GetComponent<UI_ItemInfo> ().OpenWindow (id, PId);
	}

	public void OpenItemList (int itemtype)
	{
		if (itemtype == 0) {
			//检测是否有装备
			bool have = false;
			// Item ids index OurItemsCount and Item.Type alike; the picker opens only if the
			// player owns at least one item of type 0.
			for (int i = 0; i < GameData.Player.OurItemsCount.Count; i++) {				
				if (GameConfig.Item.Type [i] == 0 && GameData.Player.OurItemsCount [i] > 0) {
					have = true;
					break;
				}
			}
			if (!have) {				
				GameTip.SystemMsg (LanguageBase.GetString (975));				
				return;
			}
		}
		Game.GetComponent<UI_Items> ().OpenWindow (itemtype, PId);
	}

	//======================================================================
	//Operate Npc
	//======================================================================


	public void Teach ()
	{
		// Takes the first skill with Type 0 and StudyLevel > 0 and puts it at level 0 into the
		// first empty skill slot. NewStudent is cleared even if no slot was free. The UI refresh
		// waits in Teach_New, which Invoke finds by name after the animation.
		if (GameData.Npc.NewStudent [PId] == 1) { //需先挑选开局三本书种类
			//检测是否仍有残页
			int TearBookId = -1;
			for (int i = 0; i < GameData.Skill.StudyLevel.Count; i++) {				
				if (GameConfig.Skill.Type [i] == 0 && GameData.Skill.StudyLevel [i] > 0) {
					TearBookId = i;
					break;
				}
			}
			if (TearBookId == -1) {	
				GameTip.SystemMsg (LanguageBase.GetString (976));				
				return;
			}
							
			for (int i = 0; i < GameData.Npc.Skill.Count; i++) {
				if (GameData.Npc.Skill [i] [PId] == -1) {					
					GameData.Npc.Skill [i] [PId] = TearBookId;
					GameData.Npc.SkillLevel [i] [PId] = 0;
					GameData.Npc.SkillProgress [i] [PId] = 0;
					break;
				}
			}
			GameData.Npc.NewStudent [PId] = 0;		

			Game.GetComponent<CATransition>().PlayCATransition(CATransition.AniType_TeachNewStudent);
			Invoke("Teach_New",CATransition.AniType_Time);			
		} else {
			if (!CanOperateStudent ()) 
				return;

			// Any TeachedTime above -1 blocks teaching. Teaching subtracts Head_TeachCost from
			// energy and starts TeachNeedTime.
			if (GameData.Npc.TeachedTime [PId] > -1) {				
				GameTip.SystemMsg (LanguageBase.GetString (977));				
				return;
			}
			
			if (GameData.Head.Energy < GameDefine.Head_TeachCost) {				
				GameTip.SystemMsg (LanguageBase.GetString (978));				
				return;
			}
			GameData.Head.Energy -= GameDefine.Head_TeachCost;		
			GameData.Npc.TeachedTime [PId] = GameDefine.TeachNeedTime;

			Game.GetComponent<CATransition>().PlayCATransition(CATransition.AniType_TrainStudent);
			Invoke("Teach_Normal",CATransition.AniType_Time);			
		}

		
		
	}

	/// <summary>
	/// Runs through Invoke once AniType_Time has passed, so renaming this method breaks the
	/// teaching flow.
	/// </summary>
	void Teach_New ()
	{
		LoadSkill ();						
		GameTip.SystemMsg (LanguageBase.GetString (979));
		RefreshUI ();
		Game.GetComponent<NpcList> ().RefreshUI ();

		Game.GetComponent<UI_NpcInfo> ().thisUI.Find ("gongfa").gameObject.SetActive (true);
		Game.GetComponent<UI_NpcInfo> ().thisUI.Find ("gongfa/fx").GetComponent<ParticleSystem> ().Play ();
		// The sound plays only when PlayerPrefs holds "yes" under SoundOn.
		if (PlayerPrefs.GetString ("SoundOn") == "yes") {
			Game.GetComponent<UI_NpcInfo> ().thisUI.Find ("gongfa").GetComponent<AudioSource> ().Play ();
		}

		GuideTip.CloseGuideTip (8);
	}
	void Teach_Normal ()
	{		
		GameTip.SystemMsg (LanguageBase.GetString (980));
		RefreshUI ();

		GuideTip.CloseGuideTip (9);
	}

	public void ToVip ()
	{
		if (!CanOperateStudent ()) 
			return;

		int VipCount = 0;
		// Counts VIPs among School 0 NPCs across all NPCs; with MaxVip 3 and three VIPs already,
		// message 981 shows 3 and nothing changes.
		for (int i = 0; i < GameData.Npc.Vip.Count; i++) {			
			if (GameData.Npc.Vip [i] == 1 && GameData.Npc.School [i] == 0) {
				VipCount++;
			}
		}

		if (VipCount >= GameDefine.MaxVip) {		
			string tip = string.Format (LanguageBase.GetString (981), GameDefine.MaxVip); 
			GameTip.SystemMsg (tip);
			return;
		}

		// Sets the flag, then raises loyalty by AddAllegiance_ToVip; the department and student
		// list views are redrawn afterwards.
		GameData.Npc.Vip [PId] = 1;
		NpcManager.AddStudentAllegiance (PId, GameDefine.AddAllegiance_ToVip);

		RefreshToVipBtn ();

		//刷新部门界面
		if (Game.GetComponent<UI_Department> ().thisUI.gameObject.activeSelf) {
			Game.GetComponent<UI_Department> ().RefreshStudentInfo ();
		}

		//刷新学生列表界面
		Game.GetComponent<NpcList> ().RefreshUI ();

		GameTip.SystemMsg (LanguageBase.GetString (982));

		GuideTip.CloseGuideTip (10);
	}

	public void CancelToVip ()
	{
		// Clears the flag and applies ReduceAllegiance_CancelVip; no state check is done here.
		GameData.Npc.Vip [PId] = 0;
		NpcManager.AddStudentAllegiance (PId, GameDefine.ReduceAllegiance_CancelVip);

		RefreshToVipBtn ();

		//刷新部门界面
		if (Game.GetComponent<UI_Department> ().thisUI.gameObject.activeSelf) {
			Game.GetComponent<UI_Department> ().RefreshStudentInfo ();
		}

		GameTip.SystemMsg (LanguageBase.GetString (983));

	}

	void RefreshToVipBtn ()
	{
		bool InviteToVip = true;
		bool CancelInviteToVip = true;
		// Exactly one of the two buttons is visible, and both exist only on the full page Info.
		if (GameData.Npc.Vip [PId] == 1) {
			InviteToVip = false;			
		} else {
			CancelInviteToVip = false;
		}

		Info.Find ("btns/btn_tovip").gameObject.SetActive (InviteToVip);
		Info.Find ("btns/btn_canceltovip").gameObject.SetActive (CancelInviteToVip);
	}

	public void Fire ()
	{
		// Only an NPC with Position 0 can be dismissed; the confirmation tip leads to Fire_, which
		// performs the removal.
		if (GameData.Npc.Position [PId] != 0) {
			GameTip.SystemMsg (LanguageBase.GetString (984));
			return;
		}
		GameTip.SystemTip_Fire (LanguageBase.GetString (985));
	}

	public void Fire_ ()
	{
		// Removes the NPC, recalculates power, then closes the panel, which clears its clones.
		NpcManager.NpcDie (PId);
		GameLogic.UpdatePower ();
		CloseWindow ();

		GameTip.SystemMsg (LanguageBase.GetString (986));
	}

	public void OpenWindow_ChangeName ()
	{
		CurInfo.Find ("changename").gameObject.SetActive(true);
	}

	public void ChangeNpcName (Text name)
	{
		// An empty name is rejected with message 784. After a rename the parent InputField is
		// cleared and the header is rebuilt with the position suffix.
		if (name.text == string.Empty) {
			GameTip.SystemMsg (LanguageBase.GetString (784));
			return;
		}
		GameData.Npc.Name [PId] = name.text;
		name.transform.parent.GetComponent<InputField> ().text = string.Empty;
		CloseWindow_ChangeName ();
		CurInfo.Find ("name").GetComponent<Text> ().text = GetNpcShowName ();
		GameTip.SystemMsg (LanguageBase.GetString (786));
	}

	public void CloseWindow_ChangeName ()
	{
		CurInfo.Find ("changename").gameObject.SetActive(false);
	}

	string GetNpcShowName ()
	{
		// The position name goes inside full-width parentheses after the NPC's name.
		return GameData.Npc.Name [PId] + "（" + GameData.GetNpcPositionName (PId) + "）";
	}

	void RefreshBtnLeftRight ()
	{
		bool can = false;
		// The arrows show only when the current list holds more than one NPC.
		if (Game.GetComponent<NpcList> ().list_curnpcs.Count > 1) {
			can = true;
		} 

		Info.Find ("btn_left").gameObject.SetActive (can);
		Info.Find ("btn_right").gameObject.SetActive (can);
	}

	public void ViewAnotherNpcInfo (bool left)
	{
		List<int> list = Game.GetComponent<NpcList> ().list_curnpcs;
		if (list.Count < 2)
			return;
		
		int newPId = -1;
		int indexCount = 0;
		// Moves through the list and wraps at both ends: with [5, 8, 2] and PId 5, left gives 2
		// and right gives 8. If PId isn't in the list, index 0 is used.
		for (int i = 0; i < list.Count; i++) {
			if (PId == list [i]) {
				if (left) {
					if (i == 0)
						indexCount = list.Count - 1;
					else
						indexCount = i - 1;
				} else {
					if (i == list.Count - 1) 
						indexCount = 0;
					else
						indexCount = i + 1;
				}
				break;
			}
		}

		newPId = list [indexCount];

		if (newPId > -1) {			
			// A dead target is taken out of the list and the panel stays on the current NPC; a
			// live one is shown by closing this panel and opening it again.
			if (GameData.Npc.Death [newPId] == 1) {
				list.RemoveAt (indexCount);
				Game.GetComponent<NpcList> ().RefreshUI ();
				RefreshBtnLeftRight ();
			} else {
				CloseWindow ();
				OpenWindow2 (newPId);
			}				
		}	
	}

	//======================================================================
	//特殊逻辑
	//======================================================================
	public void CallBackNpc ()
	{
		// A -1 index has no NPC to recall.
		if (PId == -1)
			return;

		string tip = string.Empty;
		//1、游历学徒
		if (GameData.Npc.State [PId] == GameConfig.NpcState_Journalist) {
			// A traveling student is taken out of Player.Journalists and set back to Study. The
			// menu closes and the department view reopens if it was open.
			for (int i = 0; i < GameData.Player.Journalists.Count; i++) {
				if (GameData.Player.Journalists [i] == PId) {
					GameData.Player.Journalists.RemoveAt (i);
					GameData.Npc.State [PId] = GameConfig.NpcState_Study;

					Game.GetComponent<NpcInfoMenu> ().CloseWindow ();
					if (Game.GetComponent<UI_Department> ().thisUI.gameObject.activeSelf) {
						Game.GetComponent<UI_Department> ().CloseWindow ();
						Game.GetComponent<UI_Department> ().OpenWindow ();
					}
					tip = LanguageBase.GetString (987);
					break;
				}
			}
		}

		//2、闭关学徒
		if (GameData.Npc.State [PId] == GameConfig.NpcState_CloseStudy) {
            // A student in the space tracked by GodBookSpace_StudentId can't be recalled; this
            // returns before RefreshUI.
            if (GameData.Player.GodBookSpace_StudentId == PId)
            {
                GameTip.SystemMsg("正在残页空间中历练，暂时无法召回");
                return;
            }
			GameData.Npc.State [PId] = GameConfig.NpcState_Study;
			tip = LanguageBase.GetString (987);
		}

		//3、心魔幻境
		if (GameData.Npc.State [PId] == GameConfig.NpcState_SchoolDreamland) {
			GameData.Npc.State [PId] = GameConfig.NpcState_Study;
			tip = LanguageBase.GetString (987);
		}

		//4、外出求医
		if (GameData.Npc.OutsideState [PId] == 0) {
			// An NPC with OutsideState 0 is finished through StudentOutsideFinish.
			GameLogic.StudentOutsideFinish (PId);
			tip = LanguageBase.GetString (988);
		}

		//5、寻访门客
		if (GameData.Npc.OutsideState [PId] == -1 && GameData.Npc.SceneId [PId] != GameData.Schools.SceneId [0] && GameData.Npc.State [PId] == GameConfig.NpcState_Study) {
			GameLogic.MakeNpcMove (PId, GameData.Schools.SceneId [0]);
			tip = LanguageBase.GetString (988);
		}

		if (tip != string.Empty)
			GameTip.SystemMsg (tip);

		RefreshUI ();
	}

	//======================================================================

	// Use this for initialization
	void Start ()
	{
		// The four grids all sit under img_back, so the lists exist only on the full page.
		Info = thisUI.Find ("window/img_back");
		Info2 = thisUI.Find ("window/img_back2");
		BuffList = thisUI.Find ("window/img_back/buff/scroll/grid");
		SkillList = thisUI.Find ("window/img_back/skill/scroll/grid");
		ItemList = thisUI.Find ("window/img_back/item/scroll/grid");
		CharacterList = thisUI.Find ("window/img_back/character/scroll/grid");
	}

	void Update ()
	{
		// The refresh timer runs only while the panel is active.
		if (!thisUI.gameObject.activeSelf)
			return;

		timekeeping += Time.deltaTime;
		if (timekeeping >= GameDefine.perWorldTime) {
			timekeeping = 0;				

			RefreshUI ();
		}
	}


}
