/*
 * Drives the skill window: the head and elder NPC slots, the school skill slots, the progress of
 * the running study or replacement, the lesson button and the latest event record. A study and a
 * replacement are separate jobs kept in GameData.Skill (StudyAffairsId or ReplaceId above -1).
 * UI_SelectSkill and UI_SkillInfo start them and then call LoadStudy. RefreshUI redraws timers and
 * button states, and Update runs it every perWorldTime seconds while the window is open.
 * OpenWindow clears with DealWithData, fills with LoadData, activates the window and only then
 * calls LoadSkills.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Skill : MonoBehaviour
{
	public Transform thisUI;
	public Transform Game;
	/// <summary>
	/// Passed to NpcList when an empty head or elder slot is clicked.
	/// </summary>
	int Index = 102;
	int curPId = -1;

	Transform headInfo;
	Transform elderInfo;
	Transform elderList;
	Transform skillInfo;
	Transform recordInfo;

	int cancelCount;
	/// <summary>
	/// Number of CancelStudy clicks needed before a job is actually cancelled.
	/// </summary>
	int maxCancelCount = 3;

	/// <summary>
	/// Seconds since the last timed RefreshUI.
	/// </summary>
	float timekeeping;

	public void OpenWindow ()
	{
		DealWithData ();
		LoadData ();
		thisUI.gameObject.SetActive (true);
		// LoadSkills returns at once while the window is inactive, so it must come after
		// SetActive(true).
		LoadSkills ();
		GuideTip.CloseGuideTip (0);
	}

	public void CloseWindow ()
	{
		// The window will not close until a type-0 skill is above level 0 or a study is running;
		// otherwise a tip is shown and the window stays open.
		int schoolSkillId = -1;
		for (int i = 0; i < GameData.Skill.StudyLevel.Count; i++) {
			if (GameConfig.Skill.Type [i] == 0 && GameData.Skill.StudyLevel [i] > 0) {
				schoolSkillId = i;
				break;
			}
		}
		if (schoolSkillId == -1 && GameData.Skill.StudyAffairsId == -1) {
			GameTip.SystemMsg (LanguageBase.GetString (1053));
			return;
		}
		cancelCount = 0;
		thisUI.gameObject.SetActive (false);
		DealWithData ();
	}

	void LoadData ()
	{
		LoadHead ();
		LoadElder ();
		LoadStudy ();
		LoadRecord ();
		RefreshUI ();
	}

	void DealWithData ()
	{
		DeleteElder ();
		// Resets the main slot and every small slot to the blank icon with ID -1, which
		// OpenWindow_ViewSkill reads as an empty slot.
		skillInfo.Find ("skill_m/icon_back/icon").GetComponent<Image> ().sprite = GameLogic.Icons [GameDefine.SkillInitIconId];
		skillInfo.Find ("skill_m/icon_back/icon").GetComponent<OptionData> ().ID = -1;
		skillInfo.Find ("skill_m/name").GetComponent<Text> ().text = string.Empty;
		skillInfo.Find ("skill_m/icon_back/level").GetComponent<Text> ().text = string.Empty;

		var skillList = skillInfo.Find ("skill_s/icons/");
		foreach (Transform item in skillList) {
			item.Find ("icon").GetComponent<Image> ().sprite = GameLogic.Icons [GameDefine.SkillInitIconId];
			item.Find ("icon").GetComponent<OptionData> ().ID = -1;
			item.Find ("name").GetComponent<Text> ().text = string.Empty;
			item.Find ("level").GetComponent<Text> ().text = string.Empty;
		}
	}

	void LoadHead ()
	{
		// Fixed placeholder name, shown when no NPC is assigned (ID -1).
		string name = "无";

		Base.SetNpcHeadIcon(GameData.Skill.HeadId, headInfo.Find ("back_icon/icon"));
		if (GameData.Skill.HeadId > -1) {
			name = GameData.Npc.Name [GameData.Skill.HeadId];
		}
		headInfo.Find ("name").GetComponent<Text> ().text = name;
	}

	void LoadElder ()
	{
		for (int i = 0; i < GameData.Skill.ElderId.Length; i++) {
			int Id = GameData.Skill.ElderId [i];

			Transform child = Instantiate (elderList.Find ("child"));
			child.SetParent (elderList, false);
            // ID is the slot index that ViewElder uses to look up ElderId; ID2 holds the NPC ID
            // itself, or -1 for an empty slot.
            child.GetComponent<OptionData>().ID = i;
            child.GetComponent<OptionData>().ID2 = Id;
            string name = "无";
            Base.SetNpcHeadIcon(Id, child.Find("icon"));
            if (Id > -1) {
                name = GameData.Npc.Name[Id];
            }
            child.Find("name").GetComponent<Text>().text = name;
			child.gameObject.SetActive (true);
		}
	}

	string GetSpeedup (int type)
	{
		string speedString = string.Empty;
		// The fraction becomes a whole percent, e.g. 0.25 gives "25" in string 951; a value of 0
		// or less gives an empty string.
		float speedUp = GameData.GetNpcSkillSpeedUp (type);
		if (speedUp > 0) {
			speedString = string.Format (LanguageBase.GetString (951), (speedUp * 100f).ToString ("f0"));
		}
		return speedString;
	}

	void DeleteElder ()
	{
		// Entries with ID -99 are kept; clones carry their slot index, 0 or above, so all of them
		// are destroyed.
		foreach (Transform child in elderList) {
			int eldId = child.GetComponent<OptionData> ().ID;
			if (eldId != -99)
				Destroy (child.gameObject);
		}
	}

	void RefreshElder ()
	{
		DeleteElder ();
		LoadElder ();
	}


   

	public void OpenWindow_NpcInfoMenu (int pid)
	{
		curPId = pid;
		Game.GetComponent<NpcInfoMenu> ().OpenWindow (curPId);
	}

	/// <summary>
	/// An assigned head opens its NPC menu; an empty head opens the NPC list in mode 1 with no
	/// preset IDs.
	/// </summary>
	public void ViewHead ()
	{
		int id = GameData.Skill.HeadId;
		if (id > -1) {
			OpenWindow_NpcInfoMenu (id);
		} else {
			Game.GetComponent<NpcList> ().OpenWindow (1, Index,new int[]{-1,-1});
		}
	}

	public void ViewElder (GameObject obj)
	{
		int orderId = obj.GetComponent<OptionData> ().ID;
		int id = GameData.Skill.ElderId [orderId];
		if (id > -1) {
			OpenWindow_NpcInfoMenu (id);
		} else {
			// An empty elder slot opens the NPC list in mode 2.
			Game.GetComponent<NpcList> ().OpenWindow (2, Index,new int[]{-1,-1});
		}
	}

	/// <summary>
	/// Redraws only the NPC-related parts after a head or elder change, leaving skills and records
	/// as they are.
	/// </summary>
	public void Refresh_NpcChanged ()
	{
		LoadHead ();
		DeleteElder ();
		LoadElder ();
		RefreshUI ();
	}

	public void LoadStudy ()
	{
		int studyId = 0;
		int studyLevel = 0;
		string tip = string.Empty;
		// A study shows the target skill's name, a replacement shows the old and new skill names,
		// and with neither the tip stays empty.
		if (GameData.Skill.StudyAffairsId > -1) {
			studyId = GameData.Skill.StudyAffairsId;
			studyLevel = GameData.Skill.StudyLevel [studyId] + 1;
			tip = string.Format (LanguageBase.GetString (1054), GameData.Skill.SkillName [studyId]);
		} else if (GameData.Skill.ReplaceId > -1) {
			studyId = GameData.Skill.ReplaceToId;
			studyLevel = GameData.Skill.StudyLevel [studyId];
			tip = string.Format (LanguageBase.GetString (1055), GameData.Skill.SkillName [GameData.Skill.ReplaceId], GameData.Skill.SkillName [studyId]);
		}

		skillInfo.Find ("studying/state").GetComponent<Text> ().text = tip;
	}

	public void LoadSkills ()
	{
		if (!thisUI.gameObject.activeSelf) {
			return;
		}
		int schoolSkillId = -1;
		List<int> skillsId = new List<int> ();
		// A level above -1 means learned. The type-0 skill fills the main slot (the last one found
		// wins), and the others are collected in ID order for the small slots.
		for (int i = 0; i < GameData.Skill.StudyLevel.Count; i++) {
			if (GameData.Skill.StudyLevel [i] > -1) {
				if (GameConfig.Skill.Type [i] == 0) {
					schoolSkillId = i;
				} else {
					skillsId.Add (i);
				}
			}
		}

		if (schoolSkillId > -1) {
			skillInfo.Find ("skill_m/icon_back/icon").GetComponent<Image> ().sprite = GameLogic.Icons [GameConfig.Skill.IconId [schoolSkillId]];
			skillInfo.Find ("skill_m/icon_back/icon").GetComponent<OptionData> ().ID = schoolSkillId;
			skillInfo.Find ("skill_m/name").GetComponent<Text> ().text = GameData.Skill.SkillName [schoolSkillId];
			skillInfo.Find ("skill_m/icon_back/level").GetComponent<Text> ().text = GameData.Skill.StudyLevel [schoolSkillId].ToString ();
		}
		for (int i = 0; i < skillsId.Count; i++) {
			int id = skillsId [i];
			// Small slots are children named 0, 1, 2 and so on, so the i-th collected skill goes
			// to the child named i.
			Transform card = skillInfo.Find ("skill_s/icons/" + i.ToString ());
			card.Find ("icon").GetComponent<Image> ().sprite = GameLogic.Icons [GameConfig.Skill.IconId [id]];
			card.Find ("icon").GetComponent<OptionData> ().ID = id;

			card.Find ("name").GetComponent<Text> ().text = GameData.Skill.SkillName [id];
			card.Find ("level").GetComponent<Text> ().text = GameData.Skill.StudyLevel [id].ToString ();
		}
	}

	public void RefreshUI ()
	{
		thisUI.Find ("window/img_back/head/speedup").GetComponent<Text> ().text = GetSpeedup (0);
		thisUI.Find ("window/img_back/elder/speedup").GetComponent<Text> ().text = GetSpeedup (1);

		bool allow_viewskillinfo = false;
		bool allow_noskill = false;
		bool allow_lesson = false;
		bool allow_watchspeed = false;
		// Progress is elapsed time over total, e.g. a total of 600 with 150 left gives 0.75. A
		// study's total comes from NeedTime at its current level, a replacement's from
		// ReplaceSkillNeedTime.
		if (GameData.Skill.StudyAffairsId > -1) {
			float needTime = GameConfig.Skill.NeedTime [GameData.Skill.StudyAffairsId] [GameData.Skill.StudyLevel [GameData.Skill.StudyAffairsId]];
			float leftTime = GameData.Skill.StudyAffairsLeftTime;

			skillInfo.Find ("studying/progress/Slider").GetComponent<Slider> ().value = (needTime - leftTime) / needTime;
			skillInfo.Find ("studying/progress/value").GetComponent<Text> ().text = Base.GetCountdown (leftTime);
			allow_viewskillinfo = true;
			allow_noskill = false;
			// The speed-up button only shows during a study while AdViewMark[0] is 0; CancelStudy
			// sets it back to 0.
			if (GameData.Player.AdViewMark [0] == 0) {
				allow_watchspeed = true;
			}
		} else if (GameData.Skill.ReplaceId > -1) {
			float needTime = GameDefine.ReplaceSkillNeedTime;
			float leftTime = GameData.Skill.ReplaceLeftTime;

			skillInfo.Find ("studying/progress/Slider").GetComponent<Slider> ().value = (needTime - leftTime) / needTime;
			skillInfo.Find ("studying/progress/value").GetComponent<Text> ().text = Base.GetCountdown (leftTime);
			allow_viewskillinfo = true;
			allow_noskill = false;
		} else {
			allow_noskill = true;
		}
		skillInfo.Find ("studying").gameObject.SetActive (allow_viewskillinfo);
		skillInfo.Find ("tip_nostudy").gameObject.SetActive (allow_noskill);
		skillInfo.Find ("studying/btn_speedup").gameObject.SetActive (allow_watchspeed);

		string lessonState = GameData.GetSkillLessonStateName ();
		string leftTime_ = string.Empty;
		int state = GameData.Skill.LessonState;
		// Lesson state 0 counts down LessonLeftTime and state 1 counts down LessonCoolDown. State
		// -1 shows the ready tip once a head is set and at least Skill_LessonCondition elders are
		// assigned.
		if (state == 0) {
			leftTime_ = Base.GetCountdown (GameData.Skill.LessonLeftTime);
		} else if (state == 1) {
			leftTime_ = Base.GetCountdown (GameData.Skill.LessonCoolDown);
		} else if (state == -1) {
			if (GameData.Skill.HeadId > -1) {
				int count = 0;
				foreach (var item in GameData.Skill.ElderId) {
					if (item > -1) {
						count++;
					}
				}
				if (count >= GameDefine.Skill_LessonCondition) {
					allow_lesson = true;
				}
			}
		}

		thisUI.Find ("window/img_back/btn_lesson/state").GetComponent<Text> ().text = lessonState;
		thisUI.Find ("window/img_back/btn_lesson/time").GetComponent<Text> ().text = leftTime_;
		thisUI.Find ("window/img_back/btn_lesson/tip").gameObject.SetActive (allow_lesson);
	}

    public void OpenWindow_ViewSkill(GameObject obj)
    {
        int skillId = obj.GetComponent<OptionData>().ID;
        // ID -1 marks an empty slot, whose ID2 is taken as the skill type for the select window; a
        // filled slot opens its info.
        if (skillId == -1)
        {
            int skillType = obj.GetComponent<OptionData>().ID2;
            Game.GetComponent<UI_SelectSkill>().OpenWindow(skillType);
        }
        else
        {
            Game.GetComponent<UI_SkillInfo>().OpenWindow2(skillId);
        }
        GuideTip.CloseGuideTip(1);
    }

	public void CancelStudy ()
	{
		// The first maxCancelCount - 1 clicks only warn with the clicks left; with 3, clicks one
		// and two report 2 and 1, and the third cancels.
		cancelCount++;
		if (cancelCount < maxCancelCount) {
			string str = string.Format (LanguageBase.GetString (952), maxCancelCount - cancelCount);
			GameTip.SystemMsg (str);
			return;
		}
		if (GameData.Skill.StudyAffairsId > -1) {
			// A study that never finished its first level returns the skill to level -1
			// (unlearned); higher levels are kept.
			if (GameData.Skill.StudyLevel [GameData.Skill.StudyAffairsId] == 0) {
				GameData.Skill.StudyLevel [GameData.Skill.StudyAffairsId] = -1;
			}
			GameData.Skill.StudyAffairsId = -1;
			GameData.Skill.StudyAffairsLeftTime = -1;
		} else if (GameData.Skill.ReplaceId > -1) {
			GameData.Skill.ReplaceId = -1;
			GameData.Skill.ReplaceToId = -1;
			GameData.Skill.ReplaceLeftTime = -1;
		}
		GameTip.SystemMsg (LanguageBase.GetString (1056));

		// Closing and reopening rebuilds the whole window. The count is reset again because
		// CloseWindow can return before its own reset.
		CloseWindow ();
		OpenWindow ();
		cancelCount = 0;
		// Lets the speed-up button show again for the next study.
		GameData.Player.AdViewMark [0] = 0;
	}

	/// <summary>
	/// Checks the head, the elder count and the lesson state, then plays the lesson transition and
	/// starts the lesson once it ends.
	/// </summary>
	public void Lesson ()
	{
		if (GameData.Skill.HeadId == -1) {
			GameTip.SystemMsg (LanguageBase.GetString (1057));
			return;
		}
		int elderCount = 0;
		foreach (var item in GameData.Skill.ElderId) {
			if (item > -1) {
				elderCount++;
			}
		}
		if (elderCount < GameDefine.Skill_LessonCondition) {
			GameTip.SystemMsg (string.Format (LanguageBase.GetString (1058), GameDefine.Skill_LessonCondition));
			return;
		}

		int state = GameData.Skill.LessonState;
		if (state == 0) {
			GameTip.SystemMsg (LanguageBase.GetString (1059));
			return;
		} else if (state == 1) {
			GameTip.SystemMsg (LanguageBase.GetString (1060));
			return;
		}
		Game.GetComponent<CATransition> ().PlayCATransition (CATransition.AniType_Lesson);
		// Invoke finds the method by its name string, so renaming Lesson_ breaks this call without
		// a compile error.
		Invoke ("Lesson_", CATransition.AniType_Time);
	}

	public void Lesson_ ()
	{
		GameData.Skill.LessonState = 0;
		GameData.Skill.LessonLeftTime = GameDefine.Skill_LessonKeepTime;
		GameTip.SystemMsg (LanguageBase.GetString (1061));
	}

	public void LoadRecord ()
	{
		string tip = Base.GetEventRecord (2, 2);
		recordInfo.Find ("new").GetComponent<Text> ().text = tip;
	}

	public void OpenWindow_Record ()
	{
		Game.GetComponent<UI_Record> ().OpenWindow (2);
	}

	// Use this for initialization
	void Start ()
	{
		// Cached here, so the window must not be opened or cleared before Start has run.
		headInfo = thisUI.Find ("window/img_back/head");
		elderInfo = thisUI.Find ("window/img_back/elder");
		elderList = thisUI.Find ("window/img_back/elder/scroll/grid");
		skillInfo = thisUI.Find ("window/img_back/skill");
		recordInfo = thisUI.Find ("window/img_back/record");
	}

	// Update is called once per frame
	void Update ()
	{
		// Timers only refresh while the window is shown, and timekeeping restarts at 0 after each
		// refresh.
		if (!thisUI.gameObject.activeSelf) {
			return;
		}
		timekeeping += Time.deltaTime;
		if (timekeeping >= GameDefine.perWorldTime) {
			timekeeping = 0f;
			RefreshUI ();
		}
	}
}
