/*
 * Lists the skills of one type that are not learned yet, and on a click starts either a timed
 * study of the chosen skill or a timed replacement of an existing skill with it. OpenWindow and
 * OpenWindow_Replace set the type and mode, clear old rows, then clone a template row for each
 * candidate. Select routes the click by mode to Upgrade or Replace. These write the shared
 * GameData.Skill timers, close this window and make UI_Skill reload its study line. Start must
 * have run, so that skilllist is set, before any open or close.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_SelectSkill : MonoBehaviour
{
	public Transform thisUI;
	public Transform Game;

	/// <summary>
	/// Grid that holds the template row named child and its clones; it is looked up in Start.
	/// </summary>
	Transform skilllist;

	int skillType;
	int operateType;//0：升级技能，1：替换技能
	/// <summary>
	/// Skill being swapped out in replace mode; Replace passes it on to GameData.Skill.ReplaceId.
	/// </summary>
	int replaceId = -1;

	public void OpenWindow (int openType)
	{
		skillType = openType;
		operateType = 0;
		// Old rows are removed before new ones are added, so a reopened window does not show two
		// lists.
		DealWithData ();
		LoadData ();
		thisUI.gameObject.SetActive (true);
	}

	public void OpenWindow_Replace (int openType, int replaceskill)
	{
		skillType = openType;
		replaceId = replaceskill;
		operateType = 1;
		DealWithData ();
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
		List<int> canStudyId = new List<int> ();
		for (int i = 0; i < GameData.Skill.StudyLevel.Count; i++) {
			// StudyLevel -1 marks a skill that is not learned yet, so only unlearned skills of the
			// requested type are offered.
			if (GameConfig.Skill.Type [i] == skillType && GameData.Skill.StudyLevel [i] == -1) {
				canStudyId.Add (i);
			}
		}
		for (int i = 0; i < canStudyId.Count; i++) {
			// Find matches the exact name child, so every clone is made from the template rather
			// than from an earlier clone.
			Transform child = Instantiate (skilllist.Find ("child"));
			child.SetParent (skilllist, false);
			int id = canStudyId [i];

			// The ID stored on the row is what Select reads back when the row is clicked.
			child.GetComponent<OptionData> ().ID = id;
			child.Find ("icon").GetComponent<Image> ().sprite = GameLogic.Icons [GameConfig.Skill.IconId [id]];
			child.Find ("name").GetComponent<Text> ().text = GameData.Skill.SkillName [id];
			child.Find ("info").GetComponent<Text> ().text = Base.GetSkillInfo_ShowNext (id, -1);

			// Replace mode shows the fixed replace time; upgrade mode shows the next level's time,
			// which for an unlearned skill (level -1) is NeedTime[id][0].
			float needTime = GameDefine.ReplaceSkillNeedTime;
			if (operateType == 0) {
				needTime = GameConfig.Skill.NeedTime [id] [GameData.Skill.StudyLevel [id] + 1];
			}
			child.Find ("time/num").GetComponent<Text> ().text = Base.GetCountdown (needTime);
			child.gameObject.SetActive (true);
		}
		RefreshUI ();
	}

	void DealWithData ()
	{
		// Rows whose ID is -99 are kept. Clones get a skill ID of 0 or more, so they are
		// destroyed, while a template marked -99 stays for the next LoadData.
		foreach (Transform child in skilllist) {
			int id = child.GetComponent<OptionData> ().ID;
			if (id != -99)
				Destroy (child.gameObject);
		}
	}


	public void Select (GameObject obj)
	{
		int id = obj.GetComponent<OptionData> ().ID;
		if (operateType == 0) {
			Upgrade (id);
		} else if (operateType == 1) {
			Replace (id);
		}
	}

	/// <summary>
	/// Each check shows a tip and returns, so nothing changes unless all of them pass: a valid ID,
	/// no study or replacement running, room under the per-type cap and, for type 2, enough type-1
	/// skills.
	/// </summary>
	public void Upgrade (int skillId)
	{
		if (skillId < 0) {
			return;
		}
		if (GameData.Skill.StudyAffairsId > -1) {
			GameTip.SystemMsg (LanguageBase.GetString (1044));
			return;
		}
		if (GameData.Skill.ReplaceId > -1) {
			GameTip.SystemMsg (LanguageBase.GetString (1045));
			return;
		}
		// The cap is picked by the window's skillType, not by the clicked skill's type; types 0, 1
		// and 2 are each compared with their own limit.
		if (GameData.GetSchoolStudySkillCount (0) >= GameDefine.MaxSchoolSkillCount_M && skillType == 0) {
			string tip = string.Format (LanguageBase.GetString (1046), GameDefine.MaxSchoolSkillCount_M);
			GameTip.SystemMsg (tip);
			return;
		}
		if (GameData.GetSchoolStudySkillCount (1) >= GameDefine.MaxSchoolSkillCount_S && skillType == 1) {
			string tip = string.Format (LanguageBase.GetString (1047), GameDefine.MaxSchoolSkillCount_S);
			GameTip.SystemMsg (tip);
			return;
		}
		if (GameData.GetSchoolStudySkillCount (2) >= GameDefine.MaxSchoolSkillCount_B && skillType == 2) {
			string tip = string.Format (LanguageBase.GetString (1048), GameDefine.MaxSchoolSkillCount_B);
			GameTip.SystemMsg (tip);
			return;
		}
		// Type-2 skills need at least StudySkillCondition_Skill_B type-1 skills above level 0;
		// skills at level 0 do not count.
		if (GameConfig.Skill.Type [skillId] == 2) {
			int count = 0;
			for (int i = 0; i < GameData.Skill.StudyLevel.Count; i++) {
				if (GameConfig.Skill.Type [i] == 1 && GameData.Skill.StudyLevel [i] > 0) {
					count++;
				}
			}
			if (count < GameDefine.StudySkillCondition_Skill_B) {
				string tip = string.Format (LanguageBase.GetString (1049), GameDefine.StudySkillCondition_Skill_B);
				GameTip.SystemMsg (tip);
				return;
			}
		}
		// Raising level -1 to 0 marks the skill as started, so the time below is read from
		// NeedTime[skillId][0].
		if (GameData.Skill.StudyLevel [skillId] == -1) {
			GameData.Skill.StudyLevel [skillId] = 0;
		}
		GameData.Skill.StudyAffairsId = skillId;
		GameData.Skill.StudyAffairsLeftTime = GameConfig.Skill.NeedTime [skillId] [GameData.Skill.StudyLevel [skillId]];
		CloseWindow ();
		GameTip.SystemMsg (LanguageBase.GetString (1050));
		Game.GetComponent<UI_Skill> ().LoadStudy ();
	}

	public void Replace (int skillId)
	{
		if (skillId < 0) {
			return;
		}
		// Only a running study blocks a replacement here, and the time is always the fixed
		// ReplaceSkillNeedTime.
		if (GameData.Skill.StudyAffairsId > -1) {
			GameTip.SystemMsg (LanguageBase.GetString (1051));
			return;
		}
		GameData.Skill.ReplaceId = replaceId;
		GameData.Skill.ReplaceToId = skillId;
		GameData.Skill.ReplaceLeftTime = GameDefine.ReplaceSkillNeedTime;
		CloseWindow ();
		// The info window that opened replace mode is closed too, then UI_Skill shows the new
		// replacement line.
		Game.GetComponent<UI_SkillInfo> ().CloseWindow ();
		Game.GetComponent<UI_Skill> ().LoadStudy ();
		GameTip.SystemMsg (LanguageBase.GetString (1052));
	}

	void RefreshUI ()
	{

	}

	// Use this for initialization
	void Start ()
	{
		skilllist = thisUI.Find ("window/scroll/grid");
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
