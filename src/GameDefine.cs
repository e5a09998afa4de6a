/*
 * Game constants read across src/. Times are seconds of game time (one tick = perWorldTime = 1 s
 * = one world month, 60 ticks = one year); string ids are LanguageBase ids, icon ids index
 * GameLogic.Icons, item/prefab/policy ids index the GameConfig tables.
 */
using UnityEngine;

public static class GameDefine
{
    /// <summary>
    /// Each enum member carries an explicit value, so casting it to int yields that number rather
    /// than a zero-based position.
    /// </summary>
    public enum RecordType { System = 0 }
    public enum AniShowIconType { Money = 1, Gem = 2 }
    public enum NpcSelectListType { CloseStudy = 10 }
    public enum ManagementStudyPos { CloseStudyEffect = 19 }

    // 时间、存档、初始值
    public const float perWorldTime = 1f;//每个世界时间单位(秒)
    public const int perAutoSaveTime = 10;//每10秒自动保存
    /// <summary>
    /// Two entries, year first and then month, the same order GameLogic reads from
    /// GameData.World.Time, whose index 0 it treats as the year.
    /// </summary>
    public static readonly int[] worldStartTime = { 1, 1 };//年，月
    /// <summary>
    /// Same year-then-month layout as worldStartTime.
    /// </summary>
    public static readonly int[] reviewTime = { 3, 1 };//评价提示时间：年，月
    public const float loadingTime = 1f;
    public const int MaxSaveIndex = 3;//存档位数
    public const int startMoney = 5000;
    public const int startGem = 100;
    /// <summary>
    /// Declared long because 999,999,999,999 exceeds int.MaxValue (2,147,483,647); any value
    /// compared against it or clamped to it must be long as well.
    /// </summary>
    public const long maxMoney = 999999999999L;
    public const int maxGem = 99999999;
    public const int maxBelief = 99999999;
    /// <summary>
    /// Eleven multipliers rising monotonically from 1 to 10.
    /// </summary>
    public static readonly float[] MoneyScale = { 1f, 1.2f, 1.5f, 2f, 2.5f, 3f, 4f, 5f, 6f, 8f, 10f };//按年份的仙晶兑换倍数
    public const int StartGemExchangeMoney = 100;//每仙晶兑换仙石

    // 广告、分享、评价、关注、充值
    public const int awardTime = 180;//看广告冷却(秒)
    public const int awardGem = 30;
    public const int MaxGetAwardGemCount_OneDay = 10;
    public const int shareAwardTimes = 3;
    public const int shareAwardGem = 50;
    public const int reviewAwardMoney = 5000;
    public const int focusAwardMoney = 5000;
    public const string focusCode = "888888";//关注兑换码
    public const float PayDiscount = 0.8f;
    public const int RechargeRewardNeed01 = 6;//元
    public const int RechargeRewardNeed02 = 68;//元
    public const float AdEffect = 0.5f;//看广告减少的时间比例
    public const float RandomShop_DiscountScale = 0.8f;

    // 探宝、寻缘
    public const int ChouCostGem = 100;
    /// <summary>
    /// Three times ChouCostGem; the main-screen hint in GameLogic.CheckCanChou tests gems against
    /// ChouCostGem only, so this price does not affect that red dot.
    /// </summary>
    public const int ChouCostGem2 = 300;
    public const int ChouTime = 300;

    // 弟子
    public const int InitMaxStudentNum = 10;
    /// <summary>
    /// Hard cap on student capacity: GameLogic.CoolDownTick adds 5 per finished house and clamps to
    /// this, so from InitMaxStudentNum (10) eighteen houses reach 100 and later houses add nothing.
    /// </summary>
    public const int MaxStudentNum = 100;
    public const int AddMaxStudentNum_Cost = 1000;
    public const float AddMaxStudentNum_NeedTime = 60f;
    public const float SelectStudentNeedTime = 30f;//招收弟子冷却
    public const int SelectStudentCount = 1;
    public const int SelectStudentCount_FirstTime = 3;
    public const int MaxVip = 5;//入室弟子上限
    public static readonly float[] NewStudentAgeRange = { 0.8f, 1.2f };
    public const float MaxTalent = 2.5f;//天赋上限
    /// <summary>
    /// Four talent bands in the same order as the four weights in StudentTalentRangeWeight_Normal;
    /// each lower bound equals the previous upper bound, so together they cover 0.6 to 1.8 without
    /// gaps.
    /// </summary>
    public static readonly float[][] StudentTalentRange_Normal = { new[] { 0.6f, 0.9f }, new[] { 0.9f, 1.2f }, new[] { 1.2f, 1.5f }, new[] { 1.5f, 1.8f } };
    /// <summary>
    /// The same four bands plus a fifth, 1.8 to 2.51, whose upper bound sits just above MaxTalent
    /// (2.5); StudentTalentRangeWeight_Normal has no weight for it.
    /// </summary>
    public static readonly float[][] StudentTalentRange_Normal_All = { new[] { 0.6f, 0.9f }, new[] { 0.9f, 1.2f }, new[] { 1.2f, 1.5f }, new[] { 1.5f, 1.8f }, new[] { 1.8f, 2.51f } };//一至五星
    /// <summary>
    /// The weights sum to 100, so they read directly as percentages: 40% for the first band, then
    /// 35%, 20%, and 5% for 1.5–1.8.
    /// </summary>
    public static readonly int[] StudentTalentRangeWeight_Normal = { 40, 35, 20, 5 };
    public static readonly float[] StudentTalentRange_Chou = { 1.5f, 2.0f };
    public static readonly float[] OtherSchoolNpc_TalentRange = { 0.8f, 1.2f };

    // 忠诚
    public const int StudentMaxAllegiance = 100;
    /// <summary>
    /// Thresholds are ordered below the maximum, 100 &gt; 80 &gt; 50, so a student under 50 is also
    /// under the 80 threshold.
    /// </summary>
    public const int StudentLowAllegiance_Lazy = 80;//低于80懈怠
    public const int StudentLowAllegiance_Out = 50;//低于50可能叛出
    public const int AddAllegiance_GiveFB = 5;
    public const int AddAllegiance_GiveItem = 2;
    public const int AddAllegiance_ToVip = 10;
    public const int AddAllegiance_BeHead = 10;
    /// <summary>
    /// Reductions are stored as negative numbers, so adding them lowers allegiance; subtracting
    /// them would raise it instead.
    /// </summary>
    public const int ReduceAllegiance_CancelVip = -10;
    public const int ReduceAllegiance_DeposeHead = -10;
    public const int ReduceAllegiance_GiveBackFB = -5;
    public const int ReduceAllegiance_Hurt = -10;

    // 生命、受伤、寿命
    public const float CurLifeRecoverSpeed = 0.01f;
    public const float LifeRecoverReduceScale = 0.5f;//非学习状态小回血
    public const int ShowWillDieTip_Param1 = 5;//寿命(年)
    public const int ShowWillDieTip_Param2 = 10;
    public const int ShoushangToZhongshangParam = 3;//连续3次受伤转重伤

    // 战斗
    public const float CriticalBase = 100f;
    public const float CriticalScale = 2f;//暴击倍数
    public const float RealAttackParam_Attack = 1f;
    public const float CalculateDamageParam_Defence = 1f;
    public static readonly float[] AttributePower = { 0.1f, 0.1f, 1f, 1f, 1f, 1f };//生命，法力，攻击，防御，速度，暴击

    // 门派关系、攻伐
    public const int RelationLevel_BestFriend = 600;
    /// <summary>
    /// Relation thresholds run downward, 600 &gt; 200 &gt; -200, and MinRelation at -600 mirrors
    /// RelationLevel_BestFriend.
    /// </summary>
    public const int RelationLevel_Friend = 200;
    public const int RelationLevel_Archenemy = -200;
    public const int MinRelation = -600;
    public const float SchoolGiftScale = 0.05f;
    public const float SchoolBattle_HelpParam = 0.5f;
    public const int SchoolBattle_MoneyCost = 1000;
    public const int SchoolBattle_PowerCost = 1000;
    public const float SchoolDispatchScale = 0.5f;
    /// <summary>
    /// Four rows of three policy ids each; the row length matches the three year thresholds in
    /// SchoolPolicyCondition.
    /// </summary>
    public static readonly int[][] SchoolPolicyType = { new[] { 13, 15, 17 }, new[] { 14, 16, 18 }, new[] { 13, 16, 17 }, new[] { 14, 15, 18 } };//门规id
    public static readonly int[] SchoolPolicyCondition = { 5, 15, 30 };//年

    // 查探消息
    public const float JournalistEffect = 34f;//%
    /// <summary>
    /// Three thresholds, the same count as MaxJournalist; the first two are multiples of
    /// JournalistEffect (34) and the last is 100.
    /// </summary>
    public static readonly int[] JournalistCondition = { 34, 68, 100 };//实力，关系，升仙残页
    public const int MaxJournalist = 3;

    // 名称与图标
    public static readonly int[] SchoolPositionNameId = { 50, 51, 52, 53 };//弟子，长老，首座，掌门
    /// <summary>
    /// Four name ids, the same count as SchoolPositionNameId.
    /// </summary>
    public static readonly int[] DepartmentsNameId = { 54, 55, 56, 57 };
    public const int HeadIconId = 20;
    public const int DepartmentNpcBackgroundIconId = 2;
    public const int ItemBackgroundIconId = 2;
    public const int SkillInitIconId = 2;
    public const int WorldEventTreasureIconId = 9;
    public static readonly int[] Belief_TypeIconId = { 10, 11 };

    // 首座、长老加成
    public const float ManagementNpcEffect_Head = 0.2f;
    public const float ManagementNpcEffect_Elder = 0.1f;
    public const float SkillNpcEffect_Head = 0.2f;
    public const float SkillNpcEffect_Elder = 0.1f;
    public const float HerbNpcEffect_Head = 0.2f;
    public const float HerbNpcEffect_Elder = 0.1f;
    /// <summary>
    /// Unlike the fractional Head/Elder bonuses above, these are whole luck points, on the same
    /// scale as WeaponMaker_LuckyItemEffect (5).
    /// </summary>
    public const float WeaponMakerNpcEffect_Head = 10f;//幸运
    public const float WeaponMakerNpcEffect_Elder = 5f;

    // 门规
    public const int PolicyId_UnlockWeaponMaker = 0;//藏宝阁
    /// <summary>
    /// GameLogic.HerbTick only finishes upgrades unless StudyFinishState at this id is 1;
    /// PolicyTick treats ids 0, 1 and the literal 2 as unlocks when choosing its finish message.
    /// </summary>
    public const int PolicyId_UnlockHerb = 1;//草堂

    // 闭关修炼
    public const int CloseStudy_NeedClickCount = 100;
    public const float CloseStudy_ClickCoolDown = 0.1f;
    public const int CloseStudy_CoolDown = 60;
    /// <summary>
    /// Thirteen entries indexed by the student's Level when a head's teaching ends in
    /// GameLogic.NpcTick, so levels must stay within 0–12; a level-0 student gains 2000
    /// cultivation.
    /// </summary>
    public static readonly int[] CloseStudy_Effect = { 2000, 3200, 5200, 8500, 14000, 23000, 38000, 62000, 100000, 170000, 275000, 450000, 740000 };//按境界

    // 功法
    public const int MaxSchoolSkillCount_M = 1;
    public const int MaxSchoolSkillCount_S = 2;
    public const int MaxSchoolSkillCount_B = 1;
    public const int StudySkillCondition_Skill_B = 2;
    public const float ReplaceSkillNeedTime = 120f;
    public const int Skill_LessonCondition = 1;
    /// <summary>
    /// GameLogic.SkillTick multiplies this by 4, so lesson state 1 lasts 120 ticks.
    /// </summary>
    public const float Skill_LessonKeepTime = 30f;//门内授道持续30秒
    public const float Skill_LessonEffect = 2f;
    public const float MainSkillPerAddBase = 40f;
    public const float LearnSkillSpeedAdd_Level = 0.5f;
    public static readonly float[] SkillPerAddScale_Position = { 1f, 1.2f, 1.5f, 1f };
    public const float VipStudentSkillPerAddFactor = 1.5f;
    public const int LearnSkillProbAdd_Level_Min = 2;
    public const int LearnSkillProbAdd_Level_Max = 12;
    public const float LearnSkillProbAdd_Level_S = 0.05f;
    public const float LearnSkillProbAdd_Level_B = 0.02f;
    public const float LearnSkillProbAdd_Talent_S = 0.2f;
    public const float LearnSkillProbAdd_Talent_B = 0.1f;
    public static readonly float[] LearnSkillProb_S = { 100f, 0.5f };//范围，阈值
    public static readonly float[] LearnSkillProb_B = { 100f, 0.2f };

    // 随机事件
    public static readonly float[] RandomEvent_HelpStudy_BaseProb = { 100f, 1f };
    public const float RandomEvent_HelpStudy_Effect = 0.2f;
    public const int RandomEvent_HelpStudy_MinLevel = 3;
    public const int RandomEvent_HelpStudy_BeHelpMaxLevel = 6;
    public static readonly float[] RandomEvent_SelfStudy_BaseProb = { 100f, 1f };
    public const float RandomEvent_SelfStudy_Effect = 1f;
    public const int RandomEvent_SelfStudy_MinLevel = 0;
    public static readonly float[] RandomEvent_Freestyle_GetGemProb = { 100f, 1f };
    public static readonly int[] RandomEvent_Freestyle_GetGemCountRange = { 1, 6 };
    public static readonly float[] RandomEvent_WeaponMake_GetGemProb = { 100f, 10f };
    public static readonly int[] RandomEvent_WeaponMake_GetGemCountRange = { 1, 11 };

    // 藏宝阁、草堂、掌门令
    public const int WeaponMaker_LuckyItemId = 48;//玄冥符
    public const int WeaponMaker_LuckyItemLimit = 10;
    public const float WeaponMaker_LuckyItemEffect = 5f;
    public const float WeaponMaker_MakeNeedTime = 3f;
    /// <summary>
    /// HerbTick refills HerbLeftTime to this after each harvest and subtracts 1 plus both herb
    /// speed-ups per tick, so with no speed-up a crop takes 60 ticks.
    /// </summary>
    public const float Herb_PlantNeedTime = 60f;
    /// <summary>
    /// Seven item ids, in the same order as the seven names in its comment.
    /// </summary>
    public static readonly int[] LingItems = { 41, 27, 28, 29, 30, 31, 39 };//大还丹，纳元丹一至五品，修髓丹

    // 门外事务
    public const int Belief_NeedStudentLevel = 1;
    /// <summary>
    /// Thirteen durations, 30 to 150 in steps of 10, the same length as Belief_Award and
    /// CloseStudy_Effect.
    /// </summary>
    public static readonly float[] Belief_NeedTime = { 30f, 40f, 50f, 60f, 70f, 80f, 90f, 100f, 110f, 120f, 130f, 140f, 150f };//按难度
    public const float Belief_NeedTime2 = 10f;
    /// <summary>
    /// Thirteen [min, max] pairs; both bounds double at each difficulty, from 10–20 up to
    /// 40960–81920.
    /// </summary>
    public static readonly int[][] Belief_Award = { new[] { 10, 20 }, new[] { 20, 40 }, new[] { 40, 80 }, new[] { 80, 160 }, new[] { 160, 320 }, new[] { 320, 640 }, new[] { 640, 1280 }, new[] { 1280, 2560 }, new[] { 2560, 5120 }, new[] { 5120, 10240 }, new[] { 10240, 20480 }, new[] { 20480, 40960 }, new[] { 40960, 81920 } };

    // 俗事：国师、商人
    public static readonly int[] ExorcistNeedLevel = { 3, 6 };
    /// <summary>
    /// GameLogic.SuShiTick resets the shared exorcist timer to this after every payout, so both
    /// slots are paid together once per 60 ticks.
    /// </summary>
    public const float ExorcistNeedTime = 60f;
    public const int BusinessNeedLevel = 3;
    /// <summary>
    /// GameLogic.SuShiTick pays from this when a trip ends: r &lt; 20 gives 3× (6000) as big
    /// income, 20 ≤ r &lt; 80 gives 1.5× (3000), and the rest gives nothing.
    /// </summary>
    public const int BusinessCost = 2000;
    /// <summary>
    /// Refill value for GameData.Business.LeftTime after a trip completes.
    /// </summary>
    public const float BusinessTime = 60f;

    // 世界事件、鲲、后山幻境、书空
    public const float WorldEventStartTime = 120f;
    public const int WorldEventTreasureCount = 10;
    public const int KunSceneId = 11;//迷失漩涡
    /// <summary>
    /// Twenty consecutive ids, 35 through 54.
    /// </summary>
    public static readonly int[] KunList = { 35, 36, 37, 38, 39, 40, 41, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54 };
    public const int SchoolDreamland_NeedLevel = 2;
    public const int SchoolDreamland_NpcCount = 3;
    public const int GodBookSpace_CoolDown = 180;

    // 迷仙林
    public const int KnockoutCondition_JoinCount = 2;
    public const int KnockoutCondition_JoinLevel = 4;//筑基
    /// <summary>
    /// Four rounds; index i pairs with index i of Knockout_RoundTimePoint, so the final round of 1
    /// npc sits at time point 0.
    /// </summary>
    public static readonly int[] Knockout_RoundNpcCount = { 12, 6, 3, 1 };
    public static readonly int[] Knockout_RoundTimePoint = { 90, 60, 30, 0 };
    /// <summary>
    /// Ten thresholds, 15 apart, parallel to the ten item ids in KnockoutReward_ItemsId.
    /// </summary>
    public static readonly int[] KnockoutReward_Condition = { 0, 15, 30, 45, 60, 75, 90, 105, 120, 135 };//年
    public static readonly int[] KnockoutReward_ItemsId = { 58, 59, 60, 61, 62, 63, 64, 65, 66, 67 };//宝物

    // 掌门
    public const int Head_MaxEnergy = 100;
    /// <summary>
    /// Energy regenerates by 1 per tick in GameLogic.WorldTimeTick up to Head_MaxEnergy (100), so
    /// one teaching's cost of 10 refills in 10 ticks and a full bar allows ten in a row.
    /// </summary>
    public const int Head_TeachCost = 10;
    public const float TeachNeedTime = 60f;
    public const int ToBeHeadCondition_MinLevel = 2;

    // 界面
    public const float DoubleClickTime = 0.3f;
    public const float NpclistClickTime = 1f;
    public const int MaxGuideTipNum = 14;
    public static readonly Color Text_CostNormal = new Color(1f, 1f, 1f);//成本足够 白色
    public static readonly Color Text_CostNotEnough = new Color(1f, 0f, 0f);
    /// <summary>
    /// Five colours, the same count as the quality tiers in Item_Back.
    /// </summary>
    public static readonly Color[] Text_Money = { new Color(1f, 1f, 1f), new Color(0f, 1f, 0f), new Color(0.3f, 0.6f, 1f), new Color(0.7f, 0.3f, 1f), new Color(1f, 0.6f, 0f) };
    public static readonly Color[] Item_Back = { new Color(0.6f, 0.6f, 0.6f), new Color(0.3f, 0.8f, 0.3f), new Color(0.3f, 0.6f, 1f), new Color(0.7f, 0.3f, 1f), new Color(1f, 0.6f, 0f) };//按品质
    /// <summary>
    /// Two entries each; SceneMinPos is the negation of SceneMaxPos.
    /// </summary>
    public static readonly float[] SceneMaxPos = { 10f, 10f };
    public static readonly float[] SceneMinPos = { -10f, -10f };
}
