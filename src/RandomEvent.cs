/*
 * Rolls for three independent random events and applies each one that fires: a stronger student
 * helping a weaker one gain skill progress, a student studying alone, and a student earning gems.
 * Each event picks one qualifying NPC at random from the roster, changes its data through
 * NpcManager or GameData, and posts a localized system tip. NPC index 0 is never chosen, because
 * every roster loop starts at 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomEvent : MonoBehaviour {

    public static Transform Game;

    /// <summary>
    /// Each event rolls its own number, so none, some or all three can fire in one call; a roll
    /// from 0 to prob[0] that falls below prob[1] fires it, e.g. a pair {100, 5} gives about a 5
    /// percent chance, and the help event adds the policy effect of type 5 to its threshold.
    /// </summary>
    public static void CheckRandomEvent()
    {
        // HelpStudy
        if (Random.Range(0f, GameDefine.RandomEvent_HelpStudy_BaseProb[0]) < GameDefine.RandomEvent_HelpStudy_BaseProb[1] + Base.GetPolicyEffectByType(5))
        {
            HelpStudyHappen();
        }

        // SelfStudy
        if (Random.Range(0f, GameDefine.RandomEvent_SelfStudy_BaseProb[0]) < GameDefine.RandomEvent_SelfStudy_BaseProb[1])
        {
            SelfStudyHappen();
        }

        // 赠送元石
        if(Random.Range(0f, GameDefine.RandomEvent_Freestyle_GetGemProb[0]) < GameDefine.RandomEvent_Freestyle_GetGemProb[1])
        {
            Freestyle();
        }
    }

    // 结对互助
    public static void HelpStudyHappen()
    {
        int i_buf1 = -1;    //帮助者
        int i_buf2 = -1;    //被帮助者

        List<int> buf1 = new List<int>();
        List<int> buf2 = new List<int>();

        // Helpers must be in school 0, in the scene stored for school 0, above the minimum level
        // and currently studying.
        for (int i = 1; i < GameData.Npc.School.Count; i++)
        {
            if (GameData.Npc.School[i] == 0 && GameData.Npc.SceneId[i] == GameData.Schools.SceneId[0] && GameData.Npc.Level[i] > GameDefine.RandomEvent_HelpStudy_MinLevel && GameData.Npc.State[i] == GameConfig.NpcState_Study)
            {
                buf1.Add(i);
            }
        }

        if (buf1.Count == 0)    return;

        i_buf1 = buf1[Random.Range(0, buf1.Count)];

        for (int i = 1; i < GameData.Npc.School.Count; i++)
        {
            // The helped student must rank below the chosen helper, so one NPC can never fill both
            // roles, and must also sit below BeHelpMaxLevel.
            if (GameData.Npc.Level[i] < GameData.Npc.Level[i_buf1] && GameData.Npc.School[i] == 0 && GameData.Npc.SceneId[i] == GameData.Schools.SceneId[0] && GameData.Npc.Level[i] < GameDefine.RandomEvent_HelpStudy_BeHelpMaxLevel && GameData.Npc.State[i] == GameConfig.NpcState_Study)
            {
                buf2.Add(i);
            }
        }

        if (buf2.Count == 0)    return;

        i_buf2 = buf2[Random.Range(0, buf2.Count)];

        // 获取i_buf2 要发展的技能 序号  索引
        int i_temp_skill = -1;
        int i_temp_level = 0;
        int i_temp_index = 0;
        // Skill is indexed by slot first and NPC second; the first slot holding a skill (not -1)
        // of type 0 gains the progress, and a student with no such slot ends the event.
        for (int i = 0; i < GameData.Npc.Skill.Count; i++)
        {
            if (GameData.Npc.Skill[i][i_buf2] > -1 && GameConfig.Skill.Type[GameData.Npc.Skill[i][i_buf2]] == 0)
            {
                i_temp_skill = GameData.Npc.Skill[i][i_buf2];
                i_temp_level = GameData.Npc.SkillLevel[i][i_buf2];
                i_temp_index = i;
                break;
            }
        }
        if (i_temp_skill == -1)   return;

        // Progress is the skill's value for its current level, scaled by the effect factor and
        // truncated toward zero by the int cast.
        int progress = (int)(GameConfig.Skill.Progress[i_temp_skill][i_temp_level] * GameDefine.RandomEvent_HelpStudy_Effect);
        NpcManager.AddNpcSkillProgress(i_buf2, i_temp_index, progress);


        // 逻辑： [GameData.Npc.Name[i_buf1]]  帮助  [GameData.Npc.Name[i_buf2]]  技能提升[GameData.Npc.Name[i_buf2]] [progress]
        string str = string.Format(LanguageBase.GetString(1202), GameData.Npc.Name[i_buf1], GameData.Npc.Name[i_buf2], GameData.Npc.Name[i_buf2], progress, (((float)progress/(float)GameConfig.Level.Condition[GameData.Npc.Level[i_buf2]])*100.0f).ToString("f1"));

        // The tip shows progress as a share of the helped NPC's level condition with one decimal,
        // e.g. 30 of 200 gives 15.0.
        GameTip.SystemTip(str);
    }

    // 自主学习
    public static void SelfStudyHappen()
    {
        int i_buf1 = -1;    //学习者
        
        List<int> buf1 = new List<int>();
        
        for (int i = 1; i < GameData.Npc.School.Count; i++)
        {
            // Unlike the help event, any state qualifies, and the last entry in the level table is
            // excluded, so a student at the final level is never picked.
            if (GameData.Npc.School[i] == 0 && GameData.Npc.SceneId[i] == GameData.Schools.SceneId[0] && GameData.Npc.Level[i] > GameDefine.RandomEvent_SelfStudy_MinLevel && GameData.Npc.Level[i] < GameConfig.Level.NameId.Length - 1)
            {
                buf1.Add(i);
            }
        }

        if (buf1.Count == 0) return;

        i_buf1 = buf1[Random.Range(0, buf1.Count)];
        
        // 获取i_buf1 要发展的技能 序号  索引
        int i_temp_skill = -1;
        int i_temp_level = 0;
        int i_temp_index = 0;
        for (int i = 0; i < GameData.Npc.Skill.Count; i++)
        {
            if (GameData.Npc.Skill[i][i_buf1] > -1 && GameConfig.Skill.Type[GameData.Npc.Skill[i][i_buf1]] == 0)
            {
                i_temp_skill = GameData.Npc.Skill[i][i_buf1];
                i_temp_level = GameData.Npc.SkillLevel[i][i_buf1];
                i_temp_index = i;
                break;
            }
        }
        if (i_temp_skill == -1) return;

        // The policy effect of type 6 is added to the base factor before scaling, e.g. 0.5 plus
        // 0.2 applies 0.7 of the level's progress value.
        int progress = (int)(GameConfig.Skill.Progress[i_temp_skill][i_temp_level] * (GameDefine.RandomEvent_SelfStudy_Effect + Base.GetPolicyEffectByType(6)));
        NpcManager.AddNpcSkillProgress(i_buf1, i_temp_index, progress);

        // 逻辑： [GameData.Npc.Name[i_buf1]]  技能提升[progress]
        string str = string.Format(LanguageBase.GetString(1203),  GameData.Npc.Name[i_buf1], progress, (((float)progress / (float)GameConfig.Level.Condition[GameData.Npc.Level[i_buf1]])*100.0f).ToString("f1"));

        GameTip.SystemTip(str);
    }

    // 自由发展
    private static void Freestyle()
    {
        int i_buf1 = -1;    //学习者

        List<int> buf1 = new List<int>();

        for (int i = 1; i < GameData.Npc.School.Count; i++)
        {
            if (GameData.Npc.School[i] == 0 && GameData.Npc.SceneId[i] == GameData.Schools.SceneId[0] && GameData.Npc.State[i] == GameConfig.NpcState_Study)
            {
                buf1.Add(i);
            }
        }

        if (buf1.Count == 0) return;

        i_buf1 = buf1[Random.Range(0, buf1.Count)];
        
        // The integer overload of Random.Range excludes its upper bound, so the count runs from
        // range[0] to range[1] minus 1.
        int gemCount = Random.Range(GameDefine.RandomEvent_Freestyle_GetGemCountRange[0], GameDefine.RandomEvent_Freestyle_GetGemCountRange[1]);

        GameData.SetGem(gemCount);

        string str = string.Format(LanguageBase.GetString(1204), GameData.Npc.Name[i_buf1], GetFreestylePlace(), gemCount);

        GameTip.SystemTip(str);
    }

    private static string GetFreestylePlace()
    {
        // Returns one of three localized place names with equal chance; the integer range 0 to 3
        // yields 0, 1 or 2.
        string[] bufs = new string[3]{LanguageBase.GetString(1205), LanguageBase.GetString(1206), LanguageBase.GetString(1207) };

        return bufs[Random.Range(0, 3)];
    }
   

    void Start()
    {
        RandomEvent.Game = GameObject.Find("Game").transform;
    }

    
}
