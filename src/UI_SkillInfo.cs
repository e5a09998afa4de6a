/*
 * Shows one skill's details in two modes. An NPC's skill is opened from a row that carries the
 * skill slot and NPC IDs and shows experience progress; a school skill is opened from the skill
 * window and gets upgrade, replace and rename buttons. LoadData sets the name, icon, text and
 * which buttons appear, and RefreshUI re-reads the level and redraws the text every perWorldTime
 * seconds while the window is open. Upgrade starts a study in GameData.Skill, Replace hands off to
 * UI_SelectSkill in replace mode, and ChangeNpcName rewrites the skill's stored name.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SkillInfo : MonoBehaviour
{
	public Transform thisUI;
	public Transform Game;

	Transform Info;
	int SkillIndex;
	int SkillLevel;
	int SkillId = -1;

	int PId = -1;

	int openType;//0：从NPC界面打开技能信息，1：从技能界面打开

	float timekeeping;

	// Use this for initialization
	void Start ()
	{
		Info = thisUI.Find ("window/img_back");
	}

	// Update is called once per frame
	void Update ()
	{
		if (!thisUI.gameObject.activeSelf) {
			return;
		}
		timekeeping += Time.deltaTime;
		if (timekeeping >= GameDefine.perWorldTime) {
			timekeeping = 0f;
			RefreshUI ();
		}
	}

	public void OpenWindow (GameObject child)
	{
		openType = 0;
		SkillIndex = child.GetComponent<OptionData> ().ID;
		PId = child.GetComponent<OptionData> ().ID2;

		// Npc.Skill is indexed by skill slot first and NPC second; SkillLevel and SkillProgress
		// use the same order.
		SkillId = GameData.Npc.Skill [SkillIndex] [PId];
		DealWithData ();
		LoadData ();
		thisUI.gameObject.SetActive (true);
	}

	public void OpenWindow2 (int skill)
	{
		openType = 1;
		SkillId = skill;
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
		bool npcSkill = false;
		bool schoolSkill = false;
		string info = string.Empty;
		if (openType == 0) {
			npcSkill = true;
			SkillLevel = GameData.Npc.SkillLevel [SkillIndex] [PId];
			// An NPC skill below level 1 shows the level-1 effects after the prefix string 1062.
			if (SkillLevel < 1) {
				info = LanguageBase.GetString (1062) + Base.GetSkillInfo (SkillId, 1);
			} else {
				info = Base.GetSkillInfo (SkillId, SkillLevel);
			}
		} else {
			schoolSkill = true;
			SkillLevel = GameData.Skill.StudyLevel [SkillId];
			info = Base.GetSkillInfo_ShowNext (SkillId, SkillLevel);
		}
		Info.Find ("name").GetComponent<Text> ().text = GameData.Skill.SkillName [SkillId];
		Info.Find ("icon").GetComponent<Image> ().sprite = GameLogic.Icons [GameConfig.Skill.IconId [SkillId]];
		Info.Find ("info").GetComponent<Text> ().text = info;
		Info.Find ("btn_upgrade").gameObject.SetActive (schoolSkill);
		Info.Find ("btn_replace").gameObject.SetActive (schoolSkill);
		Info.Find ("btn_changename").gameObject.SetActive (schoolSkill);

		Info.Find ("exp").gameObject.SetActive (npcSkill);

		Info.gameObject.SetActive (true);
		RefreshUI ();
	}

	void DealWithData ()
	{
		
	}

	public void Upgrade ()
	{
		// The top level is the AttributeId length minus 1, e.g. 6 entries give a cap of 5, so an
		// upgrade at that level is refused.
		if (SkillLevel >= GameConfig.Skill.AttributeId [SkillId].Length - 1) {
			GameTip.SystemMsg (LanguageBase.GetString (1063));
			return;
		}
		if (GameData.Skill.StudyAffairsId > -1) {
			GameTip.SystemMsg (LanguageBase.GetString (1064));
			return;
		}
		if (GameData.Skill.ReplaceId > -1) {
			GameTip.SystemMsg (LanguageBase.GetString (1065));
			return;
		}
		// The study time comes from NeedTime at the current level, the same value that
		// UI_Skill.RefreshUI uses as the total.
		GameData.Skill.StudyAffairsId = SkillId;
		GameData.Skill.StudyAffairsLeftTime = GameConfig.Skill.NeedTime [SkillId] [GameData.Skill.StudyLevel [SkillId]];
		CloseWindow ();
		Game.GetComponent<UI_Skill> ().LoadStudy ();
		GuideTip.CloseGuideTip (2);
	}

	public void Replace ()
	{
		if (GameData.Skill.StudyAffairsId > -1) {
			GameTip.SystemMsg (LanguageBase.GetString (1064));
			return;
		}
		if (GameData.Skill.ReplaceId > -1) {
			GameTip.SystemMsg (LanguageBase.GetString (1065));
			return;
		}
		// Replacements are offered from skills of the same type, and this skill becomes the one
		// swapped out.
		int skillType = GameConfig.Skill.Type [SkillId];
		Game.GetComponent<UI_SelectSkill> ().OpenWindow_Replace (skillType, SkillId);
	}

	public void OpenWindow_ChangeName ()
	{
		Info.Find ("changename").gameObject.SetActive (true);
	}


	public void ChangeNpcName (Text name)
	{
		// An empty name is refused with a tip, and nothing is changed.
		if (name.text == string.Empty) {
			GameTip.SystemMsg (LanguageBase.GetString (784));
			return;
		}

		GameData.Skill.SkillName [SkillId] = name.text;

		// The typed text is cleared through the InputField that owns this Text.
		name.transform.parent.GetComponent<InputField> ().text = string.Empty;
		CloseWindow_ChangeName ();
		Info.Find ("name").GetComponent<Text> ().text = GameData.Skill.SkillName [SkillId];

		// If the skill window is open, it is closed and reopened so its slots show the new name.
		if (Game.GetComponent<UI_Skill> ().thisUI.gameObject.activeSelf) {
			Game.GetComponent<UI_Skill> ().CloseWindow ();
			Game.GetComponent<UI_Skill> ().OpenWindow ();
		}

		GameTip.SystemMsg (LanguageBase.GetString (786));
	}

	public void CloseWindow_ChangeName ()
	{
		Info.Find ("changename").gameObject.SetActive (false);
	}

	void RefreshUI ()
	{
		if (openType == 0) {
			SkillLevel = GameData.Npc.SkillLevel [SkillIndex] [PId];
			// Experience is shown as current progress over the target for the current level, e.g.
			// "40 / 100".
			Info.Find ("exp").GetComponent<Text> ().text = string.Format ("{0} / {1}", GameData.Npc.SkillProgress [SkillIndex] [PId], GameConfig.Skill.Progress [SkillId] [SkillLevel]);

			string info = string.Empty;
			if (SkillLevel < 1) {
				info = LanguageBase.GetString (1062) + Base.GetSkillInfo (SkillId, 1);
			} else {
				info = Base.GetSkillInfo (SkillId, SkillLevel);
			}
			Info.Find ("info").GetComponent<Text> ().text = info;
		} else {
			SkillLevel = GameData.Skill.StudyLevel [SkillId];
			Info.Find ("info").GetComponent<Text> ().text = Base.GetSkillInfo_ShowNext (SkillId, SkillLevel);
		}
		// The level text shows the current level against the top level, which is the AttributeId
		// length minus 1.
		Info.Find ("level").GetComponent<Text> ().text = string.Format (LanguageBase.GetString (1066), SkillLevel, GameConfig.Skill.AttributeId [SkillId].Length - 1);
	}
}
