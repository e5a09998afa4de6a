/*
 * Runs the game scene's clock and main screen. Awake caches the UI root and the icon sprites into
 * statics. Start refreshes power, scene lists and buttons, then shows the world map until the
 * player has founded a school (FirstEnter == 0). Update turns frame time into one WorldTimeTick
 * per perWorldTime. Each tick advances the calendar, then runs the per-system ticks in a fixed
 * order; each counts a GameData timer down and applies its result at zero. Apart from a frame
 * accumulator and a few static flags, everything read and written lives in GameData.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏场景主控：世界时间、计时器、主界面
/// 主界面路径（Canvas/UI 下）：mainUI/info/{money,gem,power,year}、mainUI/btn_getmoney、mainUI/btn_world、
/// mainUI/btn_mystery/tip、mainUI/btn_randomshop、mainUI/btn_closestudy/tip、
/// award（Settings.Award）、worldmap（世界地图，子物体为场景按钮 OptionData.ID = 场景Id）、ui_cover、ui_buymask
/// </summary>
public partial class GameLogic : MonoBehaviour
{
    /// <summary>
    /// Assigned in the Inspector and copied to the static Icons in Awake, so other classes can
    /// index icons by id without a GameLogic reference; the array order defines the icon ids.
    /// </summary>
    public Sprite[] IconSprites;            //图标（Inspector 中按图标Id排列）
    public static Sprite[] Icons;
    /// <summary>
    /// Canvas/UI transform found once in Awake; every Find path in this class is relative to it,
    /// and it is null until Awake has run.
    /// </summary>
    public static Transform GameUI;
    /// <summary>
    /// Update advances world time only while this is true; WorldTimePause and WorldTimeContinue
    /// toggle it.
    /// </summary>
    public static bool TimeGo;
    public static int OpenUICount;
    /// <summary>
    /// True only while GetIncome runs with big set; it is reset to false right after the two money
    /// updates.
    /// </summary>
    public static bool IsGetBigMoney;
    /// <summary>
    /// Rebuilt from Base.GetSchoolPowerRank on every UpdatePower call.
    /// </summary>
    public static List<int> SchoolPowerRank = new List<int>();

    /// <summary>
    /// Seconds of frame time accumulated toward the next world tick.
    /// </summary>
    float timekeeping = 0;

    //每个世界时间单位调用，见 GameLogic_World.cs / GameLogic_Battle.cs
    partial void WorldTick();
    /// <summary>
    /// Called from WorldTimeTick after all the per-system ticks and before the hint and info
    /// refresh.
    /// </summary>
    partial void BattleTick();

    /// <summary>
    /// Runs before any Start in the scene, so the statics are set before Start and the ticks use
    /// them; TimeGo and OpenUICount are reset here because static fields keep their values across
    /// scene reloads.
    /// </summary>
    void Awake()
    {
        GameUI = GameObject.Find("Canvas/UI").transform;
        TimeGo = true;
        OpenUICount = 0;
        IsGetBigMoney = false;
        Icons = IconSprites;
    }

    //GameData.Start 已读档或建档（GameData 是 Game 上的第一个组件）
    void Start()
    {
        // Power and the scene lists are refreshed before choosing between world map and main
        // screen, so either view opens with current numbers; a player with FirstEnter == 0 starts
        // on the world map with prompt 1113.
        UpdatePower();
        RefreshScene();
        CheckCanChou();
        ShowRandomShopBtn();
        if (GameData.Player.FirstEnter == 0)
        {
            OpenWorldMap();
            GameTip.SystemTip_Normal(LanguageBase.GetString(1113));
        }
        else
        {
            CloseWorldMap();
        }
    }

    /// <summary>
    /// Fires at most one world tick per frame. The accumulator is reset to 0 rather than reduced,
    /// so overshoot is dropped: with 0.9 s stored and a 0.3 s frame, the tick fires and the extra
    /// 0.2 s is lost.
    /// </summary>
    void Update()
    {
        //建派之前世界时间不走
        if (!TimeGo || GameData.Player.FirstEnter == 0)
        {
            return;
        }
        timekeeping += Time.deltaTime;
        if (timekeeping >= GameDefine.perWorldTime)
        {
            timekeeping = 0;
            WorldTimeTick();
        }
    }

    void WorldTimeTick()
    {
        //年月
        int year = GameData.World.Time[0];
        // World.Time[0] was read just before this call, so a different value afterwards marks a
        // year rollover: YearMoney moves to LastYearMoney and resets, the review prompt is
        // checked, and news may be sent.
        GameData.WorldTimeGo();
        GameData.SetMonthMoney(-1);
        if (GameData.World.Time[0] != year)
        {
            GameData.Player.LastYearMoney = GameData.Player.YearMoney;
            GameData.Player.YearMoney = 0;
            GetComponent<Settings>().CheckOpenReivewUI();
            if (GameData.CanGetWorldNews())
            {
                // Integer Random.Range excludes the upper bound, so the index stays within the
                // news table.
                GameNews.SendNewsById(Random.Range(0, GameConfig.News.InfoId.Length));
            }
        }

        NpcTick();
        // Head energy regenerates by 1 per tick up to the cap.
        if (GameData.Head.Energy < GameDefine.Head_MaxEnergy)
        {
            GameData.Head.Energy++;
        }

        // These ticks run after NpcTick in this fixed order; each counts its GameData timer down
        // (some scaled by npc speed-ups) and applies the result at zero.
        CoolDownTick();
        ZhenTick();
        HerbTick();
        PolicyTick();
        SkillTick();
        SuShiTick();
        RandomShopTick();
        RandomEvent.CheckRandomEvent();
        //政策21：自动采集
        if (GameData.Management.StudyFinishState[21] == 1)
        {
            // The automatic version pays like a manual collection, but without the gem and item
            // rolls of ClickGetMoney.
            CollectMoney();
        }

        WorldTick();
        BattleTick();

        // Re-evaluated after CoolDownTick so the hint appears on the tick the cooldown ends;
        // RefreshInformation runs last to show every change made above.
        CheckCanChou();
        RefreshInformation();
    }

    //弟子修炼、回血、寿命、掌门指导
    void NpcTick()
    {
        // Npc data is stored as parallel lists indexed by npc id; dead npcs are skipped, so their
        // timers freeze.
        for (int i = 0; i < GameData.Npc.Name.Count; i++)
        {
            if (GameData.Npc.Death[i] != 0)
            {
                continue;
            }
            NpcManager.CheckNpcLearning(i);
            NpcManager.CheckNpcLifeRecover(i);
            NpcManager.CheckNpcLifespan_Second(i);

            // TeachedTime counts down the head's teaching; at zero it becomes -1 so the reward is
            // not granted again. Example: a level-0 student gains CloseStudy_Effect[0] = 2000,
            // shown as a one-decimal percentage of GameConfig.Level.Condition[0].
            if (GameData.Npc.TeachedTime[i] > 0 && GameData.Npc.Death[i] == 0)
            {
                GameData.Npc.TeachedTime[i] -= 1;
                if (GameData.Npc.TeachedTime[i] <= 0)
                {
                    GameData.Npc.TeachedTime[i] = -1;
                    int level = GameData.Npc.Level[i];
                    int add = GameDefine.CloseStudy_Effect[level];
                    AddCultivation(i, add);
                    string tip = string.Format(LanguageBase.GetString(1124), GameData.Npc.Name[i], add, ((float)add / GameConfig.Level.Condition[level] * 100).ToString("f1"));
                    GameTip.SystemMsg_Special_Record(tip);
                }
            }
        }
    }

    //招生、探宝、闭关冷却，房屋建造
    void CoolDownTick()
    {
        if (GameData.Player.SelectStudentTime > 0)
        {
            // Clamped so the remaining time never drops below 0.
            GameData.Player.SelectStudentTime = Mathf.Max(0, GameData.Player.SelectStudentTime - 1);
        }
        if (GameData.Player.ChouLeftTime > 0)
        {
            GameData.Player.ChouLeftTime--;
        }
        if (GameData.Player.CloseStudy_CoolDownLeft > 0)
        {
            GameData.Player.CloseStudy_CoolDownLeft--;
            // The close-study hint is shown only on the tick the cooldown reaches exactly 0.
            if (GameData.Player.CloseStudy_CoolDownLeft == 0)
            {
                GameUI.Find("mainUI/btn_closestudy/tip").gameObject.SetActive(true);
            }
        }
        // State 1 means a house is being built; on completion capacity grows by 5 but never past
        // GameDefine.MaxStudentNum, so 98 becomes 100.
        if (GameData.Player.AddMaxStudentNum_State == 1)
        {
            GameData.Player.AddMaxStudentNum_LeftTime -= 1;
            if (GameData.Player.AddMaxStudentNum_LeftTime <= 0)
            {
                //每栋房屋多住5名弟子
                GameData.Player.MaxStudentNum = Mathf.Min(GameData.Player.MaxStudentNum + 5, GameDefine.MaxStudentNum);
                GameData.Player.AddMaxStudentNum_State = 0;
                GameData.Player.AddMaxStudentNum_LeftTime = 0;
                GameTip.SystemTip(LanguageBase.GetString(1121));
            }
        }
    }

    //护山大阵：升级、修复、维护
    void ZhenTick()
    {
        // Index 0 of the school arrays is the player's own school. State 1 is upgrading, 3
        // repairing and 0 normal; 2 is set below when life runs out.
        int level = GameData.Schools.ZhenLevel[0];
        int state = GameData.Schools.ZhenState[0];
        // During an upgrade neither repair nor upkeep runs; on completion life is refilled to the
        // new level's maximum and power is recomputed.
        if (state == 1)
        {
            GameData.Player.ZhenUpgrade_LeftTime -= 1;
            if (GameData.Player.ZhenUpgrade_LeftTime <= 0)
            {
                level++;
                GameData.Schools.ZhenLevel[0] = level;
                GameData.Schools.ZhenLife[0] = GameConfig.Zhen.Life[level];
                GameData.Schools.ZhenState[0] = 0;
                GameData.Player.ZhenUpgrade_LeftTime = 0;
                GameData.Player.AdViewMark[2] = 0;
                GameTip.SystemTip(LanguageBase.GetString(1122));
                UpdatePower();
            }
            return;
        }
        // Negative levels return here, before GameConfig.Zhen is indexed with them.
        if (level < 0)
        {
            return;
        }
        //修复或损毁的速度：按该级建造时间回满或耗尽
        int step = Mathf.Max(1, Mathf.CeilToInt(GameConfig.Zhen.Life[level] / (float)GameConfig.Zhen.NeedTime[level]));
        // The step makes a full bar take about NeedTime ticks: Life 500 and NeedTime 60 give
        // ceil(8.33) = 9 per tick, and Max keeps it at least 1. Repair stops at the level's
        // maximum and returns to state 0.
        if (state == 3)
        {
            GameData.Schools.ZhenLife[0] = Mathf.Min(GameData.Schools.ZhenLife[0] + step, GameConfig.Zhen.Life[level]);
            if (GameData.Schools.ZhenLife[0] >= GameConfig.Zhen.Life[level])
            {
                GameData.Schools.ZhenState[0] = 0;
            }
        }
        else if (state == 0)
        {
            // Upkeep is paid in full or not at all; an unpaid tick costs life instead, and at 0
            // life the state becomes 2, which neither branch here changes.
            int cost = GameConfig.Zhen.MaintainCost[level];
            if (GameData.Player.Money >= cost)
            {
                GameData.SetMoney(-cost);
            }
            else
            {
                GameData.Schools.ZhenLife[0] -= step;
                if (GameData.Schools.ZhenLife[0] <= 0)
                {
                    GameData.Schools.ZhenLife[0] = 0;
                    GameData.Schools.ZhenState[0] = 2;
                }
            }
        }
    }

    //药田：种植收获、升级、维护
    void HerbTick()
    {
        // HerbLevel is raised before the tip and the conversion, so the tip shows the new level +
        // 1 and HerbUpgradeLefeTime is parked at -1.
        if (GameData.Herb.HerbUpgradeState == 1)
        {
            GameData.Herb.HerbUpgradeLefeTime -= 1;
            if (GameData.Herb.HerbUpgradeLefeTime <= 0)
            {
                GameData.Herb.HerbLevel++;
                GameData.Herb.HerbUpgradeState = 0;
                GameData.Herb.HerbUpgradeLefeTime = -1;
                string tip = string.Format(LanguageBase.GetString(1120), GameData.Herb.HerbLevel + 1);
                //低级灵草转化为新灵草
                int newId = GameConfig.Herb.ProduceId[GameData.Herb.HerbLevel];
                // Every lower level's product is merged one-for-one into the new one: reaching
                // level 2 zeroes the counts for ProduceId[0] and ProduceId[1] and adds their sum
                // to ProduceId[2].
                int count = 0;
                for (int i = 0; i < GameData.Herb.HerbLevel; i++)
                {
                    int oldId = GameConfig.Herb.ProduceId[i];
                    count += GameData.Player.OurItemsCount[oldId];
                    GameData.Player.OurItemsCount[oldId] = 0;
                }
                if (count > 0)
                {
                    GameData.Player.OurItemsCount[newId] += count;
                    tip += LanguageBase.GetString(1119);
                }
                Record(4, tip);
                GameTip.SystemTip_Normal(tip);
            }
        }

        // Growth runs only once the herb-unlocking policy is researched; upgrades above finish
        // either way.
        if (GameData.Management.StudyFinishState[GameDefine.PolicyId_UnlockHerb] != 1)
        {
            return;
        }
        int level = GameData.Herb.HerbLevel;
        int cost = GameConfig.Herb.MaintainCost[level];
        // Without enough money for upkeep, the tick neither charges nor advances the crop.
        if (GameData.Player.Money < cost)
        {
            return;//仙石不足，灵草停止生长
        }
        GameData.SetMoney(-cost);
        // Both herb npc slots (0 and 1) speed growth; a harvest resets the timer to
        // Herb_PlantNeedTime and adds the level's product in the recipe's material count.
        GameData.Herb.HerbLeftTime -= 1 + GameData.GetNpcHerbSpeedUp(0) + GameData.GetNpcHerbSpeedUp(1);
        if (GameData.Herb.HerbLeftTime <= 0)
        {
            GameData.Herb.HerbLeftTime = GameDefine.Herb_PlantNeedTime;
            int itemId = GameConfig.Herb.ProduceId[level];
            int num = GameConfig.HerbRecipe.MaterialsCount[level];
            ItemManager.AddItem(itemId, num);
            string tip = string.Format(LanguageBase.GetString(1118), num, LanguageBase.GetString(GameConfig.Item.NameId[itemId]));
            Record(4, tip);
            GameTip.SystemMsg(tip);
        }
    }

    //门派策略研究
    void PolicyTick()
    {
        // A negative id means nothing is being researched.
        int id = GameData.Management.StudyPolicyId;
        if (id <= -1)
        {
            return;
        }
        // Progress per tick is 1 plus both management npc speed-ups.
        GameData.Management.StudyPolicyLeftTime -= 1 + GameData.GetNpcManagementSpeedUp(0) + GameData.GetNpcManagementSpeedUp(1);
        if (GameData.Management.StudyPolicyLeftTime > 0)
        {
            return;
        }
        GameData.Management.StudyFinishState[id] = 1;
        GameData.Management.StudyPolicyId = -1;
        GameData.Management.StudyPolicyLeftTime = -1;
        // AdViewMark index 1 is cleared when a policy finishes, index 0 when skill research
        // finishes and index 2 when a formation upgrade finishes.
        GameData.Player.AdViewMark[1] = 0;
        //藏宝阁、草堂、后山幻境为解锁
        int textId = (id == GameDefine.PolicyId_UnlockWeaponMaker || id == GameDefine.PolicyId_UnlockHerb || id == 2) ? 1109 : 1110;
        // Ids 0, 1 and 2 use unlock message 1109; all other ids use 1110.
        string tip = string.Format(LanguageBase.GetString(textId), LanguageBase.GetString(GameConfig.ManagementStudy.NameId[id]));
        Record(1, tip);
        GameTip.SystemTip_OpenWindow(tip, 0);
    }

    //功法研究、替换、授道
    void SkillTick()
    {
        // One speed value serves both research and replacement, but only one of them advances per
        // tick: research in progress holds a pending replacement back.
        float speed = 1 + GameData.GetNpcSkillSpeedUp(0) + GameData.GetNpcSkillSpeedUp(1);
        int id = GameData.Skill.StudyAffairsId;
        if (id > -1)
        {
            GameData.Skill.StudyAffairsLeftTime -= speed;
            if (GameData.Skill.StudyAffairsLeftTime <= 0)
            {
                // Clamped to the last index of the skill's attribute table, so further research
                // cannot raise the level past it.
                GameData.Skill.StudyLevel[id] = Mathf.Min(GameData.Skill.StudyLevel[id] + 1, GameConfig.Skill.AttributeId[id].Length - 1);
                GameData.Skill.StudyAffairsId = -1;
                GameData.Skill.StudyAffairsLeftTime = -1;
                GameData.Player.AdViewMark[0] = 0;
                string tip = string.Format(LanguageBase.GetString(1111), GameData.Skill.SkillName[id]);
                Record(2, tip);
                GameTip.SystemTip_OpenWindow(tip, 1);
            }
        }
        else if (GameData.Skill.ReplaceId > -1)
        {
            GameData.Skill.ReplaceLeftTime -= speed;
            if (GameData.Skill.ReplaceLeftTime <= 0)
            {
                ReplaceSkill(GameData.Skill.ReplaceId, GameData.Skill.ReplaceToId);
            }
        }

        // Lesson cycle: state 0 counts LessonLeftTime down, state 1 then lasts 120 ticks
        // (Skill_LessonKeepTime × 4), and state -1 is left alone here.
        if (GameData.Skill.LessonState == 0)
        {
            GameData.Skill.LessonLeftTime -= 1;
            if (GameData.Skill.LessonLeftTime <= 0)
            {
                GameData.Skill.LessonState = 1;
                GameData.Skill.LessonCoolDown = GameDefine.Skill_LessonKeepTime * 4;//长老准备时间
            }
        }
        else if (GameData.Skill.LessonState == 1)
        {
            GameData.Skill.LessonCoolDown -= 1;
            if (GameData.Skill.LessonCoolDown <= 0)
            {
                GameData.Skill.LessonState = -1;
            }
        }
    }

    //门派功法 from 换成 to，本门弟子同步更换
    void ReplaceSkill(int from, int to)
    {
        // The target keeps the source's research level, capped at its own maximum, and the source
        // is marked unresearched with -1.
        int maxLevel = GameConfig.Skill.AttributeId[to].Length - 1;
        GameData.Skill.StudyLevel[to] = Mathf.Min(GameData.Skill.StudyLevel[from], maxLevel);
        GameData.Skill.StudyLevel[from] = -1;
        for (int i = 0; i < GameData.Npc.Name.Count; i++)
        {
            // Only npcs of school 0 switch; Npc.Skill and Npc.SkillLevel are indexed [slot][npc],
            // and each changed npc's attributes are recomputed through Base.SetNpcRealAttribute.
            if (GameData.Npc.School[i] != 0)
            {
                continue;
            }
            for (int j = 0; j < GameData.Npc.Skill.Count; j++)
            {
                if (GameData.Npc.Skill[j][i] == from)
                {
                    GameData.Npc.Skill[j][i] = to;
                    GameData.Npc.SkillLevel[j][i] = Mathf.Min(GameData.Npc.SkillLevel[j][i], maxLevel);
                    Base.SetNpcRealAttribute(i);
                }
            }
        }
        // Clearing the replace fields stops SkillTick from calling this again on the next tick.
        GameData.Skill.ReplaceId = -1;
        GameData.Skill.ReplaceToId = -1;
        GameData.Skill.ReplaceLeftTime = -1;
        string tip = string.Format(LanguageBase.GetString(1112), GameData.Skill.SkillName[from], GameData.Skill.SkillName[to]);
        Record(2, tip);
        GameTip.SystemTip_OpenWindow(tip, 1);
    }

    //俗事：国师献礼、买卖灵药
    void SuShiTick()
    {
        // The exorcist timer runs while either of the two slots is filled, and both slots share
        // it.
        if (GameData.Exorcist.ExorcistId[0] > -1 || GameData.Exorcist.ExorcistId[1] > -1)
        {
            GameData.Exorcist.LeftTime -= 1;
            if (GameData.Exorcist.LeftTime <= 0)
            {
                GameData.Exorcist.LeftTime = GameDefine.ExorcistNeedTime;
                for (int i = 0; i < GameData.Exorcist.ExorcistId.Length; i++)
                {
                    int pid = GameData.Exorcist.ExorcistId[i];
                    if (pid > -1)
                    {
                        //献礼按国师境界的实力
                        int money = GameConfig.Level.Power[GameData.Npc.Level[pid]];
                        // Each exorcist pays GameConfig.Level.Power at that npc's level as big
                        // income; text id 1170 + i differs per slot.
                        GetIncome(money, true);
                        string tip = string.Format(LanguageBase.GetString(1170 + i), money);
                        Record(5, tip);
                        GameTip.SystemMsg(tip);
                    }
                }
            }
        }

        // The trip result is rolled once when it ends; State returns to 0 and LeftTime is refilled
        // to BusinessTime.
        if (GameData.Business.State == 1)
        {
            GameData.Business.LeftTime -= 1;
            if (GameData.Business.LeftTime <= 0)
            {
                GameData.Business.LeftTime = GameDefine.BusinessTime;
                GameData.Business.State = 0;
                // r is 0–99: 0–19 pays 6000 as big income, 20–79 pays 3000, and 80–99 pays
                // nothing.
                int r = Random.Range(0, 100);
                string tip;
                if (r < 20)
                {
                    int money = GameDefine.BusinessCost * 3;
                    GetIncome(money, true);
                    tip = string.Format(LanguageBase.GetString(1172), money);
                }
                else if (r < 80)
                {
                    int money = GameDefine.BusinessCost * 3 / 2;
                    GetIncome(money, false);
                    tip = string.Format(LanguageBase.GetString(1173), money);
                }
                else
                {
                    tip = LanguageBase.GetString(1174);
                }
                Record(5, tip);
                GameTip.SystemMsg(tip);
            }
        }
    }

    /// <summary>
    /// Sets the flag only around the two money updates, so both see the same big/normal marking and
    /// it is false again afterwards.
    /// </summary>
    static void GetIncome(int money, bool big)
    {
        IsGetBigMoney = big;
        GameData.SetMoney(money);
        GameData.SetMonthMoney(money);
        IsGetBigMoney = false;
    }

    //云游商人：离开300秒后出现，停留120秒
    void RandomShopTick()
    {
        // The timer runs every tick in both states; at zero the shop toggles, open for 120 ticks
        // and then away for 300, and the main-screen button follows State.
        GameData.RandomShop.LeftTime -= 1;
        if (GameData.RandomShop.LeftTime > 0)
        {
            return;
        }
        if (GameData.RandomShop.State == 1)
        {
            GameData.RandomShop.State = 0;
            GameData.RandomShop.LeftTime = 300;
            GetComponent<UI_RandomShop>().CloseWindow();
            GameTip.SystemMsg(LanguageBase.GetString(1169));
        }
        else
        {
            GameData.RandomShop.State = 1;
            GameData.RandomShop.LeftTime = 120;
            GameTip.SystemMsg(LanguageBase.GetString(1168));
        }
        ShowRandomShopBtn();
    }

    void ShowRandomShopBtn()
    {
        GameUI.Find("mainUI/btn_randomshop").gameObject.SetActive(GameData.RandomShop.State == 1);
    }

    //采集仙石：每次10仙石，随年份增长
    static int CollectMoney()
    {
        // Truncating cast: a scale of 1.2 gives 12, and 1.25 gives 12, not 12.5.
        int add = (int)(10 * GameData.GetMoneyScale());
        GameData.SetMoney_ClickGetMoney(add);
        GameData.SetMonthMoney(add);
        return add;
    }

    //主界面“采集仙石”按钮，有几率获得仙晶和玄灵石
    public void ClickGetMoney()
    {
        // Two independent 1-in-100 rolls, so a single click can award both the gem and item 42.
        CollectMoney();
        if (Random.Range(0, 100) < 1)
        {
            GameData.SetGem(1);
            GameTip.SystemMsg(string.Format(LanguageBase.GetString(1161), 1));
        }
        if (Random.Range(0, 100) < 1)
        {
            ItemManager.AddItem(42, 1);//玄灵石
            GameTip.SystemMsg(string.Format(LanguageBase.GetString(1162), 1, LanguageBase.GetString(GameConfig.Item.NameId[42])));
        }
    }

    /// <summary>
    /// Reads only GameData, so it can be called any time after Awake has set GameUI.
    /// </summary>
    public static void RefreshInformation()
    {
        Transform info = GameUI.Find("mainUI/info");
        info.Find("money").GetComponent<Text>().text = GameData.Player.Money.ToString();
        GameTip.ColorMoney(info.Find("money").gameObject);
        info.Find("gem").GetComponent<Text>().text = GameData.Player.Gem.ToString();
        info.Find("power").GetComponent<Text>().text = GameData.Schools.Power[0].ToString();
        info.Find("year").GetComponent<Text>().text = string.Format(LanguageBase.GetString(1176), GameData.World.Time[0]);
    }

    //探宝冷却结束且仙晶足够时显示小红点
    public static bool CheckCanChou()
    {
        // The return value reflects only the cooldown; the red dot also needs at least ChouCostGem
        // gems.
        bool can = GameData.Player.ChouLeftTime <= 0;
        GameUI.Find("mainUI/btn_mystery/tip").gameObject.SetActive(can && GameData.Player.Gem >= GameDefine.ChouCostGem);
        return can;
    }

    //距UTC时间戳的秒数，空或无法解析时为0
    public static float GetRealTimeLong(string starttime)
    {
        // Requires exactly the yyyy-MM-dd HH:mm:ss form with invariant culture and treats it as
        // UTC; a timestamp in the future gives a negative result.
        System.DateTime start;
        if (!System.DateTime.TryParseExact(starttime, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture,
            System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal, out start))
        {
            return 0;
        }
        return (float)(System.DateTime.UtcNow - start).TotalSeconds;
    }

    /// <summary>
    /// Purchase state lives in PlayerPrefs under the IAP id with a fixed prefix, and counts only
    /// when the stored value is exactly "buy".
    /// </summary>
    public static bool IsGoodBought(int index)
    {
        return PlayerPrefs.GetString("DEA" + GameConfig.Pay.IAPID[index]) == "buy";
    }

    /// <summary>
    /// EventRecord and EventRecordType are parallel lists; the message is prefixed with the current
    /// year through text 1114.
    /// </summary>
    public static void Record(int type, string msg)
    {
        //存档以换行分隔记录，记录内不留换行
        GameData.Player.EventRecord.Add(string.Format(LanguageBase.GetString(1114), GameData.World.Time[0], msg).Replace("\n", " "));
        GameData.Player.EventRecordType.Add(type);
    }

    public static void WorldTimePause() { TimeGo = false; }

    public static void WorldTimeContinue() { TimeGo = true; }

    //可领取广告奖励时显示奖励按钮（Settings.Award）
    public static void ShowBtns()
    {
        GameUI.Find("award").gameObject.SetActive(true);
    }

    public static void UpdatePower()
    {
        // Power counts only living npcs of school 0. The same value goes to the school table and
        // the player, Max_Power only ever rises, and the rank list and main screen are refreshed
        // afterwards.
        List<int> list = new List<int>();
        for (int i = 0; i < GameData.Npc.School.Count; i++)
        {
            if (GameData.Npc.School[i] == 0 && GameData.Npc.Death[i] == 0)
            {
                list.Add(i);
            }
        }
        int power = GameData.GetNpcsPower(list);
        GameData.Schools.Power[0] = power;
        GameData.Player.Power = power;
        if (power > GameData.Player.Max_Power)
        {
            GameData.Player.Max_Power = power;
        }
        SchoolPowerRank = Base.GetSchoolPowerRank();
        RefreshInformation();
    }

    public void CloseBuyMask()
    {
        GameUI.Find("ui_buymask").gameObject.SetActive(false);
    }

    /// <summary>
    /// Invoke schedules by method name, so CloseUICover must keep that name; calling this twice
    /// leaves two pending closes, and the earlier one ends the cover.
    /// </summary>
    public void ShowUICover(float seconds)
    {
        GameUI.Find("ui_cover").gameObject.SetActive(true);
        Invoke("CloseUICover", seconds);
    }

    void CloseUICover()
    {
        GameUI.Find("ui_cover").gameObject.SetActive(false);
    }

    //主界面“前往世界”按钮
    public void OpenWorldMap()
    {
        GameUI.Find("mainUI").gameObject.SetActive(false);
        GameUI.Find("worldmap").gameObject.SetActive(true);
    }

    public void CloseWorldMap()
    {
        GameUI.Find("worldmap").gameObject.SetActive(false);
        GameUI.Find("mainUI").gameObject.SetActive(true);
        RefreshInformation();
    }

    public void RefreshScene()
    {
        GameData.InitSceneNpcList();
        RefreshInformation();
    }

    /// <summary>
    /// Removing the npc from every scene list before re-adding keeps a move from leaving it in the
    /// old list; only living npcs not in the move state are added, to the list of their SceneId.
    /// </summary>
    public void UpdateSceneNpcList(int pid)
    {
        for (int i = 0; i < GameData.Scene.NpcList.Count; i++)
        {
            GameData.Scene.NpcList[i].Remove(pid);
        }
        if (GameData.Npc.Death[pid] == 0 && GameData.Npc.State[pid] != GameConfig.NpcState_Move)
        {
            GameData.Scene.NpcList[GameData.Npc.SceneId[pid]].Add(pid);
        }
    }
}
