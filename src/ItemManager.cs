/*
 * Changes inventory counts, pays rewards and applies items to NPCs. AddItem and UseItem adjust
 * GameData.Player.OurItemsCount. GetReward splits a list of id and amount pairs into currency
 * totals and item grants, then opens the reward window. NpcUseItem runs a chain of checks for the
 * item's effect class, consumes one item, applies the effect through NpcManager, BuffManager or
 * GameData, then refreshes the NPC window. Both window-opening paths use the Game transform cached
 * in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemManager : MonoBehaviour {
    public static Transform Game;
    void Start () {
        Game = GameObject.Find("Game").transform;
    }

    void Update () {
    }

    public static void AddItem(int itemId, int num)
    {
        if (itemId < 0)
            return;

        // Type 3 items unlock the recipe whose index is the item's Effect value and show a tip;
        // they are never added to the inventory count.
        if (GameConfig.Item.Type[itemId] == 3)//解锁图纸
        {
            GameData.WeaponMaker.RecipeState[GameConfig.Item.Effect[itemId]] = 1;
            string info = string.Format(LanguageBase.GetString(1177), LanguageBase.GetString(GameConfig.Item.NameId[itemId]));
            GameTip.SystemTip(info);
            return;
        }

        // If itemId is one of the herb products, its index in ProduceId is compared with the
        // player's HerbLevel, and a lower-index herb is swapped for the product at HerbLevel.
        // Example: itemId at index 1 with HerbLevel 3 sends the count to ProduceId[3]; num itself
        // is unchanged.
        int herbNum = -1;
        for(int i = 0;i < GameConfig.Herb.ProduceId.Length; i++)
        {
            if (itemId == GameConfig.Herb.ProduceId[i])
            {
                herbNum = i;
                break;
            }
        }
        if(herbNum > -1)//草药的特殊处理
        {
            if(GameData.Herb.HerbLevel > herbNum)
            {
                itemId = GameConfig.Herb.ProduceId[GameData.Herb.HerbLevel];
            }
        }
        GameData.Player.OurItemsCount[itemId] += num;
    }

    public static void UseItem(int itemId,int num)
    {
        if (itemId < 0)
            return;

        // With too few items nothing is removed, and the caller gets no sign of it.
        if (GameData.Player.OurItemsCount[itemId] < num)
            return;

        GameData.Player.OurItemsCount[itemId] -= num;
    }

    public static void GetReward_Money(int type,int num)
    {
        // 0 goes to gems, 1 to money and 2 to belief; other types do nothing.
        if(type == 0)
        {
            GameData.SetGem(num);
        }
        else if(type == 1)
        {
            GameData.SetMoney(num);
        }
        else if(type == 2)
        {
            GameData.SetBelief(num);
        }
    }

    public static void GetReward(List<int[]> items)
    {
        int money = 0;
        int gem = 0;
        // Each entry is an id and an amount. -1 adds gems, -2 adds money, other negatives are
        // skipped, and ids from 0 up go through AddItem. Currency is totalled and paid in one call
        // each, and the reward window receives the full list including currency entries.
        foreach (int[] arr in items)
        {
            if (arr[0] < 0)
            {
                if (arr[0] == -1)
                {
                    gem += arr[1];
                }
                else if(arr[0] == -2)
                {
                    money += arr[1];
                }
            }
            else
            {
                AddItem(arr[0], arr[1]);
            }
        }
        GetReward_Money(0, gem);
        GetReward_Money(1, money);
        Game.GetComponent<UI_Reward>().OpenWindow(items);
    }

    /// <summary>
    /// Returns false without consuming anything when a check fails, and shows a message for every
    /// failure except a non-Type-1 item. Attribute[ItemId] holds the effect class in [0] and the
    /// range bounds in [1] and [2].
    /// </summary>
    public static bool NpcUseItem(int PId, int ItemId)
    {
        if (GameConfig.Item.Type[ItemId] != 1)
            return false;
        if(GameData.Npc.Level[PId] < GameConfig.Item.Level[ItemId])
        {
            string levelInfo = string.Format(LanguageBase.GetString(1178), LanguageBase.GetString(GameConfig.Level.NameId[GameConfig.Item.Level[ItemId]]));
            GameTip.SystemMsg(levelInfo);
            return false;
        }
        int class1 = GameConfig.Item.Attribute[ItemId][0];
        // Classes 1 and 6 share one medicine cooldown buff, checked here and added after a
        // successful use.
        if(class1 == 1 || class1 == 6)
        {
            if (BuffManager.IsNpcHaveBuff(PId, GameConfig.BuffType_MedicineCoolDown))
            {
                string coolDownInfo = string.Format(LanguageBase.GetString(1179), BuffManager.GetBuffLeftTime(PId, GameConfig.BuffType_MedicineCoolDown));
                GameTip.SystemMsg(coolDownInfo);
                return false;
            }
        }
        if(class1 == 0)//经验类
        {
            // Use is blocked when the NPC's level is at the last index of the level table, when it
            // has no skill in slot 0, or when that skill's level has reached its StudyLevel.
            if(GameData.Npc.Level[PId] >= GameConfig.Level.NameId.Length - 1)
            {
                GameTip.SystemMsg(LanguageBase.GetString(1180));
                return false;
            }
            if (GameData.Npc.Skill[0][PId] == -1)//无基础武功
            {
                GameTip.SystemMsg(LanguageBase.GetString(1181));
                return false;
            }
            int suitSkillLevel = GameData.Skill.StudyLevel[GameData.Npc.Skill[0][PId]];
            if (GameData.Npc.SkillLevel[0][PId] >= suitSkillLevel)
            {
                GameTip.SystemMsg(LanguageBase.GetString(1182));
                return false;
            }
        }
        else if(class1 == 2)//天赋药剂
        {
            if (GameData.Npc.Talent[PId] >= GameDefine.MaxTalent)
            {
                GameTip.SystemMsg(LanguageBase.GetString(1183));
                return false;
            }
        }
        else if(class1 == 4)//武功进度
        {
            // The apply step below repeats this condition, so passing it guarantees at least one
            // skill gets progress. Type 1 skills must be under both their max level and
            // StudyLevel; class 5 checks Type 2 skills against max level only.
            bool hope = false;
            for (int i = 0; i < GameData.Npc.Skill.Count; i++)
            {
                int skillId = GameData.Npc.Skill[i][PId];
                if (skillId < 0)
                    continue;
                if(GameConfig.Skill.Type[skillId] == 1 &&
                    GameData.Npc.SkillLevel[i][PId] < GameConfig.Skill.AttributeId[skillId].Length - 1 &&
                    GameData.Npc.SkillLevel[i][PId] < GameData.Skill.StudyLevel[skillId])
                {
                    hope = true;
                    break;
                }
            }
            if (!hope)
            {
                GameTip.SystemMsg(LanguageBase.GetString(1184));
                return false;
            }
        }
        else if(class1 == 5)//内功进度
        {
            bool hope = false;
            for (int i = 0; i < GameData.Npc.Skill.Count; i++)
            {
                int skillId = GameData.Npc.Skill[i][PId];
                if (skillId < 0)
                    continue;
                if (GameConfig.Skill.Type[skillId] == 2 &&
                    GameData.Npc.SkillLevel[i][PId] < GameConfig.Skill.AttributeId[skillId].Length - 1)
                {
                    hope = true;
                    break;
                }
            }
            if (!hope)
            {
                GameTip.SystemMsg(LanguageBase.GetString(1185));
                return false;
            }
        }
        else if(class1 == 6)//生命药剂
        {
            
        }
        UseItem(ItemId, 1);//结算
        //属性增加计算
        int left = GameConfig.Item.Attribute[ItemId][1];
        int right = GameConfig.Item.Attribute[ItemId][2];
        string info = string.Empty;
        if (class1 == 0)//修行增加经验
        {
            // Unity's integer Random.Range excludes the upper bound, so left 100 and right 200
            // give 100 to 199.
            int randomAdd = Random.Range(left, right);
            NpcManager.AddNpcSkillProgress(PId, 0, randomAdd);
            // The percentage is the gain over the current level's Condition; for example, 50 over
            // 1000 shows 5.0.
            info = string.Format(LanguageBase.GetString( 1187),
                GameData.Npc.Name[PId],randomAdd, (randomAdd / (float)GameConfig.Level.Condition[GameData.Npc.Level[PId]] * 100f).ToString("f1"));
        }
        else if(class1 == 1)//增加寿命
        {
            int randomAdd = Random.Range(left, right);
            // Lifespans above 99999 gain 0, and the message reports 0.
            if(GameData.Npc.Lifespan[PId] > 99999)
            {
                randomAdd = 0;
            }
            NpcManager.AddNpcLifespan(PId,randomAdd);
            info = string.Format(LanguageBase.GetString(1188),
                GameData.Npc.Name[PId], randomAdd);
        }
        else if(class1 == 2)//增加天赋
        {
            // Talent bounds are stored in thousandths: 20 and 50 become a float range of 0.02 to
            // 0.05. The message shows the value SetNpcTalent returns.
            float minAdd = left / 1000f;
            float maxAdd = right / 1000f;
            float randomAdd = Random.Range(minAdd, maxAdd);
            float talent = GameData.SetNpcTalent(PId,randomAdd);
            info = string.Format(LanguageBase.GetString(1189),
                GameData.Npc.Name[PId],talent);
        }
        else if(class1 == 3)//性格药剂
        {
            // Counts the NPC's filled character slots, asks NpcManager for a new count and a
            // random list based on it, and overwrites slots from index 0. Slots past the list's
            // length keep their old values.
            int characterNum = 0;
            for(int i = 0;i < GameData.Npc.Character.Count; i++)
            {
                if(GameData.Npc.Character[i][PId] > -1)
                {
                    characterNum++;
                }
            }
            int num = NpcManager.GetNpcCharacterCount(characterNum);
            List<int> list = NpcManager.GetNpcCharacterByRandom(num);
            for (int i = 0; i < list.Count; i++)
            {
                GameData.Npc.Character[i][PId] = list[i];
            }

            info = string.Format(LanguageBase.GetString(1190),
                GameData.Npc.Name[PId]);
        }
        else if(class1 == 4)//武功进度
        {
            int randomAdd = Random.Range(left, right);
            int skillId = 0;
            int skillLevel = 0;
            // Every qualifying slot gets the same randomAdd, not just the first. The message uses
            // the last match, and skillLevel is read after progress was added.
            for(int i = 0;i < GameData.Npc.Skill.Count;i++)
            {
                if(GameData.Npc.Skill[i][PId] >= 0)
                {
                    int curSkillId = GameData.Npc.Skill[i][PId];
                    if(GameConfig.Skill.Type[curSkillId] == 1 &&
                    GameData.Npc.SkillLevel[i][PId] < GameConfig.Skill.AttributeId[curSkillId].Length - 1 &&
                    GameData.Npc.SkillLevel[i][PId] < GameData.Skill.StudyLevel[curSkillId])
                    {
                        NpcManager.AddNpcSkillProgress(PId, i, randomAdd);
                        skillId = curSkillId;
                        skillLevel = GameData.Npc.SkillLevel[i][PId];
                    }
                }
            }
            info = string.Format(LanguageBase.GetString(1191),
                GameData.Npc.Name[PId], randomAdd, (randomAdd / (float)GameConfig.Skill.Progress[skillId][skillLevel] * 100f).ToString("f1"));
        }
        else if(class1 == 5)//内功进度
        {
            int randomAdd = Random.Range(left, right);
            int skillId = 0;
            int skillLevel = 0;
            for (int i = 0; i < GameData.Npc.Skill.Count; i++)
            {
                if (GameData.Npc.Skill[i][PId] >= 0)
                {
                    int curSkillId = GameData.Npc.Skill[i][PId];
                    if (GameConfig.Skill.Type[curSkillId] == 2 &&
                    GameData.Npc.SkillLevel[i][PId] < GameConfig.Skill.AttributeId[curSkillId].Length - 1)
                    {
                        NpcManager.AddNpcSkillProgress(PId, i, randomAdd);
                        skillId = curSkillId;
                        skillLevel = GameData.Npc.SkillLevel[i][PId];
                    }
                }
            }
            info = string.Format(LanguageBase.GetString(1192),
                GameData.Npc.Name[PId], randomAdd, (randomAdd / (float)GameConfig.Skill.Progress[skillId][skillLevel] * 100f).ToString("f1"));
        }
        else if(class1 == 6)//生命药剂
        {
            BuffManager.RemoveNpcBuff(PId, GameConfig.BuffType_Injury);
            BuffManager.RemoveNpcBuff(PId, GameConfig.BuffType_Hurt);

            // Clears both injury buffs and heals 30% of MaxLife, truncated: MaxLife 1234 heals
            // 370.
            int randomAdd = (int)(GameData.Npc.MaxLife[PId] * 0.3f);
            NpcManager.AddNpcCurLife(PId, randomAdd);
            info = string.Format(LanguageBase.GetString(1193),GameData.Npc.Name[PId], randomAdd);
        }
        // Every successful use raises allegiance by the same fixed amount.
        NpcManager.AddStudentAllegiance(PId, GameDefine.AddAllegiance_GiveItem);
        GameTip.SystemMsg(info);
        if(class1 == 1 || class1 == 6)
        {
            BuffManager.AddBuff(PId, GameConfig.BuffType_MedicineCoolDown);
        }

        // With LingState set, the effects already applied stay; only the window refresh and visual
        // effect are skipped.
        if (UI_Management.LingState)
            return true;

        // Closing and reopening the NPC window redraws the changed stats before the chiyao
        // particle plays; its sound also needs the SoundOn preference to be yes.
        Game.GetComponent<UI_NpcInfo>().CloseWindow();
        Game.GetComponent<UI_NpcInfo>().OpenWindow2(PId);

        Game.GetComponent<UI_NpcInfo>().thisUI.Find("chiyao").gameObject.SetActive(true);
        Game.GetComponent<UI_NpcInfo>().thisUI.Find("chiyao/fx").GetComponent<ParticleSystem>().Play();
        if (PlayerPrefs.GetString("SoundOn") == "yes")
            Game.GetComponent<UI_NpcInfo>().thisUI.Find("chiyao").GetComponent<AudioSource>().Play();
        return true;
    }

}
