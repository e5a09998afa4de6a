/*
 * Holds the whole saved game as static fields grouped into nested classes, and offers helpers that
 * read and change that state. Most groups are column stores: parallel lists indexed by a disciple
 * id or a school id, and they must stay the same length. The stat helpers combine a disciple's
 * stored base values with GameConfig level tables, skills, buffs and personality traits. Start
 * either builds a fresh slot (InitData, InitOther(true), Save) or restores one (Load,
 * InitOther(false)). InitOther must follow every InitData or Load, because it rebuilds the
 * container lists that point at the column lists those two methods replace. Save and Load pair up
 * key by key in PlayerPrefs, using keys built from the slot index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;


/// <summary>
/// A MonoBehaviour only so that Unity calls Start and OnApplicationPause on it. All data and nearly
/// all methods are static, so the state exists once per process no matter how many components are
/// attached. SaveGame is the only other instance member.
/// </summary>
public class GameData : MonoBehaviour
{
    /// <summary>
    /// Slot index read from the "SaveIndex" preference in Start. It is spliced into every per-slot
    /// key as "save" + SaveIndex + field name, so slot "0" stores Money under "save0Money".
    /// Changing it before Save or Load switches which slot is written or read.
    /// </summary>
    public static string SaveIndex = "0";

    /// <summary>
    /// 玩家信息
    /// </summary>
    public class Player
    {
        /// <summary>
        /// Player holds the single-valued progress counters and player-wide lists. Save writes
        /// every field here and Load restores it, except SceneIndex and BattleIndex, which last
        /// only for the session; InitOther resets BattleIndex on each start.
        /// </summary>
        public static int FirstEnter = 0;//首次进场

        public static string Name = "修仙第一门";//修仙院名称
        /// <summary>
        /// Money and the other money totals are longs. Save writes them as strings because
        /// PlayerPrefs stores only int, float and string, and Load turns them back into numbers
        /// with long.Parse.
        /// </summary>
        public static long Money = 0;//拥有的灵石
        public static long AllMoney = 0;//总共获得的灵石
        /// <summary>
        /// Apart from the reset in InitData and the restore in Load, only SetMonthMoney and
        /// SetMonthMoney_L change this value, and they add positive amounts only, so play never
        /// lowers it.
        /// </summary>
        public static long EarnMoney = 0;//盈利的钱=总共赚的-总共赔的
        public static long MonthMoney = 0;//本月赚的钱
        public static long LastYearMoney = 0;//去的赚的钱
        public static long YearMoney = 0;//今年赚的钱
        public static int Gem = 0;//拥有的宝石
        public static int AllGem = 0;//总共获得的宝石
        public static int AwardLeftTime = GameDefine.awardTime;//领取钱的名额
        public static string ADAward_Time = string.Empty;//广告奖励第一次时间
        public static string ADAward_TimeRecord = string.Empty;//广告领取时间，当天使用
        public static int ADAward_Count = 0;//广告领取次数，当天使用

        public static int ShareAwardLeft = GameDefine.shareAwardTimes;
        /// <summary>
        /// One entry per goal defined in GameConfig.Goal; a value of 1 or more counts as reached.
        /// InitData copies GameConfig.Goal.InitGoal into it, VerifyData pads shorter saved lists
        /// with zeros, and GetAllGoalProgress counts the reached entries.
        /// </summary>
        public static List<int> Goal = new List<int>();//拥有的文曲星目标
        public static int ChouLeftTime = GameDefine.ChouTime;//抽取剩余次数
        public static int GuideTipIndex = 0;//训练指引标记
        public static List<string> EventRecord = new List<string>();//事件记录
        public static List<int> EventRecordType = new List<int>();//事件类型记录

        public static int AllDone = 0;//完成标记
        public static string LeaveGame_Time = string.Empty;//离场时间
        public static int GetFocusAward = 0;
        public static int ViewADCount = 0;

        public static int Power = 0;//修真界实力

        public static int SceneIndex = -1;//当前选中建筑
        public static List<int> BattleIndex = new List<int>();//战斗队列人员下标

        /// <summary>
        /// Item counts indexed by item id. The list is kept at least as long as
        /// GameConfig.Item.NameId: InitData adds one zero per item, and Load pads older saves with
        /// zeros for items that were added since. InitOther(true) writes the starting stock into
        /// fixed indices of this list.
        /// </summary>
        public static List<int> OurItemsCount = new List<int>();//物品背包个数

        public static float TrainParam = 1.0f;//训练系数
        public static float MortalInfluence = 1.0f;//影响力

        public static int Belief = 0;//信念

        public static int NormalStudent = 0;//普通弟子
        public static float RecruitStudentTime = 0;//剩余招生时间
        public static float SelectStudentTime = 0;//剩余抽卡时间
        /// <summary>
        /// Disciple ids. GetAllJournalistEffect adds one JournalistEffect per entry plus that
        /// disciple's trait 9 bonus.
        /// </summary>
        public static List<int> Journalists = new List<int>();//记者

        public static int MaxStudentNum = 0;//自己的宗门最大人数
        public static int AddMaxStudentNum_State = 0;//增加最大人数状态
        public static float AddMaxStudentNum_LeftTime = 0;//增加最大人数的剩余时间
        public static float ZhenUpgrade_LeftTime = 0;//升级真气的剩余时间
        public static int CloseStudy_CoolDownLeft = 0;//闭关修炼冷却剩余

        /// <summary>
        /// One entry per GameDefine.KunList element. InitData fills it with zeros, and Load pads a
        /// shorter saved list with zeros so each entry in KunList has a state.
        /// </summary>
        public static List<int> killKunState = new List<int>();//击杀鲲状态:0等待击杀，1击杀中，2冷却中

        public static int GodBookSpace_State = 0;//书空已更新秘籍状态:0是未更新，1是已更新，2是未开启	
        public static int GodBookSpace_LeftTime = 0;//书空已更新秘籍冷却时间	
        public static int GodBookSpace_ClickCount = 0;//书空已更新秘籍的弟子点击次数	
        public static int GodBookSpace_StudentId = -1;//绝密等书空已更新秘籍的学生d	

        public static string RechargeReward01 = string.Empty;
        public static string RechargeReward02 = string.Empty;

        public static int Feisheng_Time = -1;//已飞升几次
        public static int Max_Power = -1;//历史最高实力


        /// <summary>
        /// Save writes this under a key with no slot prefix, so every save slot reads and writes
        /// the same record of handled orders.
        /// </summary>
        public static List<string> PayedOrderRecord = new List<string>();//已处理的订单，需要缓存
        /// <summary>
        /// Saved and loaded as a whole array, so after Load its length is whatever was stored, not
        /// the three entries set here.
        /// </summary>
        public static int[] AdViewMark = new int[3] { 0, 0, 0 };//是否领取广告
    }

    /// <summary>
    /// 掌门人信息
    /// </summary>
    public class Head
    {
        /// <summary>
        /// Saved per slot as Head_Name and Head_Energy. InitData resets Energy to
        /// GameDefine.Head_MaxEnergy, the value it starts with here.
        /// </summary>
        public static string Name = "???";//称呼
        public static int Energy = GameDefine.Head_MaxEnergy;//能量

    }

    /// <summary>
    /// 弟子弟子
    /// </summary>
    public class Npc
    {
        /// <summary>
        /// Npc is a column store. Every list is indexed by the same disciple id, and all lists must
        /// grow and shrink together; otherwise an index that is valid in one list is out of range,
        /// or names another disciple, in the next. Disciples of every school share these ids, and
        /// School tells them apart, with 0 meaning the player's school.
        /// </summary>
        public static List<string> Name = new List<string>();//姓名
        public static List<string> Info = new List<string>();//介绍
        public static List<int> Sex = new List<int>();
        public static List<int> IconId = new List<int>();//头像
        public static List<int> State = new List<int>();//当前状态：取值见 GameConfig.NpcState_*
        public static List<int> Level = new List<int>();//等级
        public static List<int> Exp = new List<int>();//经验
        public static List<int> School = new List<int>();//所属门派
        public static List<int> Department = new List<int>();//所属部门
        public static List<int> Position = new List<int>();//职务
        /// <summary>
        /// Fabao01 to Fabao03 are the saved equipment columns. Each entry holds an item id, or -1
        /// for an empty slot, as GetNpcAttributeByItem and GetNpcsPower test it.
        /// </summary>
        public static List<int> Fabao01 = new List<int>();//法宝槽
        public static List<int> Fabao02 = new List<int>();//法宝槽
        public static List<int> Fabao03 = new List<int>();//法宝槽
        /// <summary>
        /// Container of the three Fabao columns, so Fabao[slot][npcId] reads and writes the same
        /// storage as Fabao01..03. It is never saved. InitOther must rebuild it after Load or
        /// InitData, because those assign new column lists and an old container would keep pointing
        /// at the discarded ones.
        /// </summary>
        public static List<List<int>> Fabao = new List<List<int>>();//法宝容器
        /// <summary>
        /// Changed through SetNpcTalent, which caps it at GameDefine.MaxTalent. ShowNpcTalent
        /// renders it with two decimals.
        /// </summary>
        public static List<float> Talent = new List<float>();//资质
        /// <summary>
        /// CurLife is changed through SetNpcCurLife, which caps it at the stored MaxLife. The
        /// attribute columns from MaxLife to Critical are base values only: GetNpcAttribute adds
        /// the level table, skill and buff effects on top of them when asked.
        /// </summary>
        public static List<int> CurLife = new List<int>();//属性数据：生命当前值
        public static List<int> CurMana = new List<int>();//属性数据：法力当前值
        public static List<int> MaxLife = new List<int>();//属性数据：生命最大
        public static List<int> MaxMana = new List<int>();//属性数据：法力最大
        public static List<int> Attack = new List<int>();//属性数据：攻击
        public static List<int> Defence = new List<int>();//属性数据：防御
        public static List<int> Speed = new List<int>();//属性数据：速度
        public static List<int> Critical = new List<int>();//属性数据：暴击
        public static List<int> Lifespan = new List<int>();//寿命
        public static List<int> Age = new List<int>();//年龄
        public static List<int> Allegiance = new List<int>();//忠诚
        /// <summary>
        /// Skill01 to Skill06 hold a GameConfig skill index, or -1 for an empty slot. The matching
        /// SkillNNLevel column selects the row of per-level effects used by GetNpcAttributeBySkill.
        /// </summary>
        public static List<int> Skill01 = new List<int>();//技能1
        public static List<int> Skill02 = new List<int>();//技能2
        public static List<int> Skill03 = new List<int>();//技能3
        public static List<int> Skill04 = new List<int>();//技能4
        public static List<int> Skill05 = new List<int>();//技能5
        public static List<int> Skill06 = new List<int>();//技能6
        /// <summary>
        /// Container of the six skill columns; Skill[i][npcId] is slot i of that disciple. It is
        /// rebuilt by InitOther and never saved, like Fabao.
        /// </summary>
        public static List<List<int>> Skill = new List<List<int>>();//技能容器
        public static List<int> Skill01Level = new List<int>();//技能1等级
        public static List<int> Skill02Level = new List<int>();//技能2等级
        public static List<int> Skill03Level = new List<int>();//技能3等级
        public static List<int> Skill04Level = new List<int>();//技能4等级
        public static List<int> Skill05Level = new List<int>();//技能5等级
        public static List<int> Skill06Level = new List<int>();//技能6等级
        /// <summary>
        /// Container of the six level columns, in the same slot order as Skill. The level is used
        /// directly as an index into GameConfig.Skill.AttributeId and GameConfig.Skill.Effect rows,
        /// so it must stay inside those rows.
        /// </summary>
        public static List<List<int>> SkillLevel = new List<List<int>>();//技能等级容器
        public static List<int> Skill01Progress = new List<int>();//技能1进度
        public static List<int> Skill02Progress = new List<int>();//技能2进度
        public static List<int> Skill03Progress = new List<int>();//技能3进度
        public static List<int> Skill04Progress = new List<int>();//技能4进度
        public static List<int> Skill05Progress = new List<int>();//技能5进度
        public static List<int> Skill06Progress = new List<int>();//技能6进度
        /// <summary>
        /// Container of the six progress columns, rebuilt by InitOther like the others.
        /// </summary>
        public static List<List<int>> SkillProgress = new List<List<int>>();//技能进度容器
        /// <summary>
        /// A dead disciple keeps its id and its entries in every list. It is only left out where
        /// code checks Death, such as InitSceneNpcList, GetStudentNum and
        /// GetStudentNum_ExceptNormal.
        /// </summary>
        public static List<int> Death = new List<int>();//死亡：0存活，1死亡
        public static List<int> Character01 = new List<int>();//性格特质1
        public static List<int> Character02 = new List<int>();//性格特质2
        public static List<int> Character03 = new List<int>();//性格特质3
        /// <summary>
        /// Container of the three trait columns. GetNpcCharacterEffect scans all three for a trait
        /// id.
        /// </summary>
        public static List<List<int>> Character = new List<List<int>>();//性格特质容器
        /// <summary>
        /// Used as an index into Scene.NpcList by InitSceneNpcList. For living disciples that are
        /// not moving, it must be a valid scene bucket (0 to 11).
        /// </summary>
        public static List<int> SceneId = new List<int>();//目前所在场景（建筑）
        public static List<int> TargetSceneId = new List<int>();//目标场景
        public static List<float> TeachedTime = new List<float>();//教育剩余时间
        public static List<int> OutsideState = new List<int>();//外出状态：0未外出过，1外出中，2外出完成
        public static List<float> OutsideTime = new List<float>();//外出总时长
        public static List<float> OutsideLeftTime = new List<float>();//外出剩余时间
        /// <summary>
        /// Each Buff column holds an index into the GameData.Buff lists, or -1 for an empty slot,
        /// as GetNpcAttribute tests it.
        /// </summary>
        public static List<int> Buff01 = new List<int>();//buff
        public static List<int> Buff02 = new List<int>();
        public static List<int> Buff03 = new List<int>();
        public static List<int> Buff04 = new List<int>();
        public static List<int> Buff05 = new List<int>();
        public static List<int> Buff06 = new List<int>();
        /// <summary>
        /// Container of the six buff columns; GetNpcAttribute loops over all of them for a
        /// disciple.
        /// </summary>
        public static List<List<int>> Buff = new List<List<int>>();
        public static List<int> PrefabId = new List<int>();//原型数据Id
        public static List<int> Vip = new List<int>();//已经预设VIP标签，普通0，VIP1
        public static List<float> Pos_X = new List<float>();//地图位置
        public static List<float> Pos_Y = new List<float>();//地图位置
        public static List<int> MapShow = new List<int>();//地图显示:0不显示，1显示小场景，2显示大场景
        public static List<int> NewStudent = new List<int>();//是否新获弟子:0普通弟子，1不是普通弟子
        public static List<int> HeadIcon01 = new List<int>();//修炼界面配置头像
        public static List<int> HeadIcon02 = new List<int>();
        public static List<int> HeadIcon03 = new List<int>();
        public static List<int> HeadIcon04 = new List<int>();
        public static List<int> HeadIcon05 = new List<int>();
        public static List<int> HeadIcon06 = new List<int>();
        public static List<int> HeadIcon07 = new List<int>();
        /// <summary>
        /// Container of the seven head-icon columns, rebuilt by InitOther and never saved itself.
        /// </summary>
        public static List<List<int>> HeadIcon = new List<List<int>>();//修炼界面配置头像容器
        public static List<int> FightExp = new List<int>();//战力经验
    }

    /// <summary>
    /// 修仙界信息
    /// </summary>
    public class World
    {
        /// <summary>
        /// Two entries, year then month. WorldTimeGo moves the month forward and rolls the year
        /// over after month 60. GetMoneyScale and IsTipTime read the year.
        /// </summary>
        public static int[] Time = new int[] { 1, 1 };//世界时间:年，月
        public static int[] GodBook_School = new int[] { 0, 1, 2, 3, 4, 5, -1, -1, -1 };//秘境秘籍归属，书空j已更新秘籍
    }

    /// <summary>
    /// 新闻数据
    /// </summary>
    public class News
    {
        /// <summary>
        /// News is a column store: the six lists are parallel and indexed by news entry.
        /// </summary>
        public static List<string> Info = new List<string>();//内容
        public static List<int> State = new List<int>();//状态：0已生效，1已失效
        public static List<int> EffectType = new List<int>();//加成类型：1修炼速度，2法宝制作成功率，3炼药速度，4悬赏成功时间
        public static List<int> Effect = new List<int>();//加成值
        public static List<string> CreateTime = new List<string>();//生成时间
        public static List<float> EffectiveTime = new List<float>();//生效时长
    }



    /// <summary>
    /// buff数据
    /// </summary>
    public class Buff
    {
        /// <summary>
        /// The Buff lists are parallel and indexed by a buff instance id, which is the value stored
        /// in Npc.Buff01..06. Save and Load cover LeftTime, BuffCount, PrefabId, NpcId and Discard;
        /// Id is not among the keys.
        /// </summary>
        public static List<int> Id = new List<int>();//buff的id
        public static List<float> LeftTime = new List<float>();//存在时间
        public static List<int> BuffCount = new List<int>();//buff总数
        public static List<int> PrefabId = new List<int>();//buff的原型id
        public static List<int> NpcId = new List<int>();//buff依附的Npcid
        public static List<int> Discard = new List<int>();//buff是否弃用:0正常，1弃用
    }

    /// <summary>
    /// 宗门数据
    /// </summary>
    public class Management
    {
        /// <summary>
        /// HeadId and ElderId hold disciple ids, with -1 for an empty post. GetNpcManagementSpeedUp
        /// adds one bonus for each filled post.
        /// </summary>
        public static int HeadId = -1;//校务长老
        public static int[] ElderId = new int[] { -1, -1 };//校务员
        public static int StudyPolicyId = -1;//当前学习政策
        public static float StudyPolicyLeftTime = 0;//学习政策剩余时间
        /// <summary>
        /// Indexed like GameConfig.ManagementStudy. InitData copies
        /// GameConfig.ManagementStudy.InitUnlock into it, and VerifyData pads it with zeros up to
        /// the config length. SetMoney_ClickGetMoney reads entry 21 to decide whether to animate.
        /// </summary>
        public static List<int> StudyFinishState = new List<int>();//学习政策完成状态
        public static List<string> Record = new List<string>();//记录数据
    }

    /// <summary>
    /// 技能数据
    /// </summary>
    public class Skill
    {
        /// <summary>
        /// HeadId and the three ElderId posts hold disciple ids, with -1 for an empty post.
        /// GetNpcSkillSpeedUp counts the filled ones.
        /// </summary>
        public static int HeadId = -1;//传功长老
        public static int[] ElderId = new int[] { -1, -1, -1 };//传功授业
        public static int StudyAffairsId = -1;//传授对象
        public static float StudyAffairsLeftTime = 0;//正在传授时间
        /// <summary>
        /// Indexed like the GameConfig.Skill tables. GetSchoolStudySkillCount and
        /// GetSchoolSkillList treat -1 as a skill the school has not unlocked; the head migration
        /// in InitOther only takes values above 0.
        /// </summary>
        public static List<int> StudyLevel = new List<int>();//功法武学等级
        public static List<string> SkillName = new List<string>();//技能名字
        public static int ReplaceId = -1;//更新功法:原功
        public static int ReplaceToId = -1;//更新功法:目标功
        public static float ReplaceLeftTime = -1;//更新剩余时间
        public static int LessonState = -1;//松懈懈怠状态：0可执行，1已执行
        public static float LessonLeftTime = 0;//松懈懈怠剩余时间
        public static float LessonCoolDown = 0;//松懈懈怠冷却时间
        public static List<string> Record = new List<string>();//记录数据
    }

    /// <summary>
    /// 兵器数据
    /// </summary>
    public class WeaponMaker
    {
        /// <summary>
        /// Disciple ids of the forging staff, -1 for an empty post. GetNpcMakeFabaoLuckyUp adds a
        /// bonus per filled post plus each holder's trait 7 effect.
        /// </summary>
        public static int HeadId = -1;//锻造长老
        public static int[] ElderId = new int[] { -1, -1, -1 };//长老助手
        public static int MakeId = -1;//制作兵器的Id
        public static int LuckyItemCount = 0;//放置的幸运兵器数量
        public static float MakeLeftTime = 0;//制作兵器剩余时间
        public static float MakeCoolDown = 0;//制作冷却时间
        public static float Lucky = 0;//幸运值
        public static List<int> RecipeState = new List<int>();//研究状态
        public static float MakeExp = 0;//锻造经验
        public static List<string> Record = new List<string>();//记录数据
    }

    /// <summary>
    /// 信仰之力
    /// </summary>
    public class Belief
    {
        /// <summary>
        /// Belief is a column store: the eight lists are parallel and indexed by task entry.
        /// </summary>
        public static List<string> Info = new List<string>();//信仰之力：名字
        public static List<int> State = new List<int>();//信仰之力：状态
        public static List<int> Type = new List<int>();//信仰之力：类型:0降灵,1斩魔
        public static List<int> Level = new List<int>();//信仰之力：难度
        public static List<int> MonsterId = new List<int>();//信仰之力：斩妖等级
        public static List<float> LeftTime = new List<float>();//信仰之力：剩余时间
        public static List<int> NpcId = new List<int>();//信仰之力：领取任务的Npc
        public static List<float> ValidTime = new List<float>();//信仰之力：领取任务后有效时间
    }

    /// <summary>
    /// 药草数据
    /// </summary>
    public class Herb
    {
        /// <summary>
        /// Disciple ids of the herb staff, -1 for an empty post. GetNpcHerbSpeedUp adds a bonus per
        /// filled post plus each holder's trait 8 effect.
        /// </summary>
        public static int HeadId = -1;//育灵长老
        public static int[] ElderId = new int[] { -1, -1, -1 };//育灵助手
        public static float HerbLeftTime = 0;//下次种灵草剩余时间
        public static int MaterialLevel = -1;//收集对应灵材
        public static int MaterialCount = 0;//灵材间可收集的数量
        public static float HerbProduceLefeTime = 0;//灵材催熟剩余时间
        public static int HerbLevel = 0;//灵草级别
        public static int HerbUpgradeState = 0;//灵草升级状态：0可执行，1执行中，2执行完毕
        public static float HerbUpgradeLefeTime = 0;//灵草升级剩余时间
        public static List<string> Record = new List<string>();
    }

    /// <summary>
    /// 门派数据
    /// </summary>
    public class Schools
    {
        /// <summary>
        /// Schools is a column store indexed by school id, with index 0 as the player's school;
        /// GetSchoolName returns Player.Name for 0. InitData sizes every column from the
        /// GameConfig.School.Init, InitOther, InitRelation or InitFloat arrays, and each column gets
        /// its own copy.
        /// </summary>
        public static List<int> NameId = new List<int>();//门派名字
        /// <summary>
        /// HeadId[0] is the player school's head. GetEliteStudent excludes that disciple, and the
        /// one-time migration in InitOther repairs it.
        /// </summary>
        public static List<int> HeadId = new List<int>();//门派掌门，非玩家门派有
        public static List<int> Death = new List<int>();//门派人口，玩家门派也有
        /// <summary>
        /// InitOther resets a school to 1 whenever Base.GetSchoolBattleState reports 2 for it, so a
        /// loaded save never starts with a school in that state.
        /// </summary>
        public static List<int> State = new List<int>();//门派状态:0和平，1对抗，2对战中
        public static List<int> ForbidGoout = new List<int>();//大能禁制，封印外出0外出，1禁制

        public static List<int> Power = new List<int>();//宗门实力
        public static List<int> ZhenLevel = new List<int>();//护宗大阵 等级
        public static List<int> ZhenLife = new List<int>();//护宗大阵 耐久
        public static List<int> ZhenState = new List<int>();//护宗大阵 状态：0没破损，1破损

        public static List<int> SceneId = new List<int>();//门派场景Id
        public static List<int> Goodness = new List<int>();//善亲和
        public static List<int> PolicyType = new List<int>();//历史最多方针的id
        /// <summary>
        /// Relation, Help and GodBook are containers over their numbered columns. Like the Npc
        /// containers, InitOther rebuilds them and they are never saved directly.
        /// </summary>
        public static List<List<int>> Relation = new List<List<int>>();//门派亲和
        public static List<int> Relation01 = new List<int>();
        public static List<int> Relation02 = new List<int>();
        public static List<int> Relation03 = new List<int>();
        public static List<int> Relation04 = new List<int>();
        public static List<int> Relation05 = new List<int>();
        public static List<int> Relation06 = new List<int>();
        public static List<List<int>> Help = new List<List<int>>();//门派赠礼次数
        public static List<int> Help01 = new List<int>();
        public static List<int> Help02 = new List<int>();
        public static List<int> Help03 = new List<int>();
        public static List<int> Help04 = new List<int>();
        public static List<int> Help05 = new List<int>();
        public static List<int> Help06 = new List<int>();
        public static List<List<int>> GodBook = new List<List<int>>();//门派秘籍槽，资源上缴
        public static List<int> GodBook01 = new List<int>();
        public static List<int> GodBook02 = new List<int>();
        public static List<int> GodBook03 = new List<int>();
        public static List<int> GodBook04 = new List<int>();
        public static List<int> GodBook05 = new List<int>();
        public static List<int> GodBook06 = new List<int>();
        public static List<int> GodBook07 = new List<int>();
        public static List<int> GodBook08 = new List<int>();
        public static List<int> GodBook09 = new List<int>();

        public static List<int> EnemySchoolId = new List<int>();//战争状态下接受攻击的门派的Id
        public static List<int> BattleCoolDown = new List<int>();//门派战争冷却
        public static List<int> CreateYear = new List<int>();//门派创建年份

        public static List<int> WorldEvent_ArmyPower = new List<int>();//秘境事件：妖族兵力
        public static List<int> WorldEvent_ArmyState = new List<int>();//兵力状态 0未出动 1再些集结 2还在移动，大部队即将到达 3大部队到达，肉搏战 4大部队回营，人数删减 5胜利地部队返回
        public static List<int> WorldEvent_Gain = new List<int>();//资源获得数
        public static List<float> WorldEvent_ArmyArriveLeftTime = new List<float>();//距离大部队到达的剩余时间
    }

    /// <summary>
    /// 事件数据
    /// </summary>
    public class Event
    {
        public static int SchoolDreamland_State = 0;//门派秘境：0等待首次触发，或者距离上次开启30分钟，可掷钱，1开启中，掷钱可提前终止秘境，2结束中,可掷钱延长秘境
        public static float SchoolDreamland_LeftTime = -1;//秘境剩余时间(分钟)
        public static int WorldEventType = -1;//世界事件类型:秘境=0或妖兽来袭=1
        public static int WorldEventSceneId = 0;//世界事件的场景Id
        public static int WorldEventParam01 = 0;//支援Id	
        public static int WorldEventParam02 = 0;//支援所需要的数量
        public static float WorldEventLeftTime = -1;//事件剩余时间，妖兽来袭
        public static int KnockoutState = -1;//淘汰赛开启，关闭状态
        public static int KnockoutLeftTime = -1;//淘汰赛时间，以天为单位

        public static List<int> KnockoutNpcList_Round1 = new List<int>();//淘汰赛第一轮Id集合，下一轮的胜利队伍继续往下赛
        public static List<int> KnockoutNpcList_Round2 = new List<int>();
        public static List<int> KnockoutNpcList_Round3 = new List<int>();
        public static List<int> KnockoutNpcList_Final = new List<int>();
    }

    /// <summary>
    /// 场景数据
    /// </summary>
    public class Scene
    {
        public static List<int> SchoolId = new List<int>();//大小场景的门派管理者Npcid
        public static List<int> WorldEvent = new List<int>();//场景对应世界事件

        /// <summary>
        /// Derived data, never saved. InitSceneNpcList rebuilds it as twelve buckets indexed by
        /// Npc.SceneId; each bucket holds the ids of living disciples that are not in the move
        /// state.
        /// </summary>
        public static List<List<int>> NpcList = new List<List<int>>();//场景中的Npcid集合
        public static List<int> NpcList_Scene01 = new List<int>();//按场景分容器
        public static List<int> NpcList_Scene02 = new List<int>();//0供奉，1庖厨，2来了记录，3来宾殿，4演练台，5堡垒，6宗门大院，7宗门关口，8山门，9院墙，10实习，11野外
        public static List<int> NpcList_Scene03 = new List<int>();
        public static List<int> NpcList_Scene04 = new List<int>();
        public static List<int> NpcList_Scene05 = new List<int>();
        public static List<int> NpcList_Scene06 = new List<int>();
        public static List<int> NpcList_Scene07 = new List<int>();
        public static List<int> NpcList_Scene08 = new List<int>();
        public static List<int> NpcList_Scene09 = new List<int>();
        public static List<int> NpcList_Scene10 = new List<int>();
        public static List<int> NpcList_Scene11 = new List<int>();
        public static List<int> NpcList_Scene12 = new List<int>();
    }

    /// <summary>
    /// 随机商店
    /// </summary>
    public class RandomShop
    {
        /// <summary>
        /// ItemPrefabId, Discount and Sold are parallel lists indexed by shop slot.
        /// </summary>
        public static int State = 0;//商店状态
        public static float LeftTime = 0;//剩余时间
        public static List<int> ItemPrefabId = new List<int>();
        public static List<int> Discount = new List<int>();
        public static List<int> Sold = new List<int>();
    }

    /// <summary>
    /// 除妖师数据
    /// </summary>
    public class Exorcist
    {
        /// <summary>
        /// Two disciple ids, -1 when a post is empty. InitData sets LeftTime to
        /// GameDefine.ExorcistNeedTime.
        /// </summary>
        public static int[] ExorcistId = new int[] { -1, -1 };
        public static float LeftTime = 0;//剩余时间
    }

    /// <summary>
    /// 商贩数据
    /// </summary>
    public class Business
    {
        /// <summary>
        /// Two disciple ids, -1 when empty. InitData sets State to 0 and LeftTime to
        /// GameDefine.BusinessTime.
        /// </summary>
        public static int[] Businessman = new int[] { -1, -1 };
        public static int State = -1;
        public static float LeftTime = 0;
    }

    /// <summary>
    /// Moves the calendar forward one month. Past month 60 the year goes up and the month restarts
    /// at GameDefine.worldStartTime[1]; for example {3, 60} becomes {4, worldStartTime[1]}. Yearly
    /// aging and a Time analytics event carrying the new year run only on that rollover.
    /// </summary>
    public static void WorldTimeGo()
    {
        World.Time[1] += 1;
        if (World.Time[1] > 60)
        {
            World.Time[0] += 1;
            World.Time[1] = GameDefine.worldStartTime[1];//年份推进，月份重置

            // Runs after the year has already been advanced, once per rollover and never on an
            // ordinary month step.
            NpcManager.CheckNpcLifespan();//每年收到寿命影响

            //analytics
            Analytics.CustomEvent("Time", new Dictionary<string, object>{
               { "Year", World.Time[0] },
           });
        }
    }

    /// <summary>
    /// Adds a signed amount to Money and clamps at GameDefine.maxMoney. AllMoney grows only for
    /// positive amounts that did not reach the cap: with Money 990, a cap of 1000 and add 20, Money
    /// ends at 1000 and AllMoney is unchanged. No lower bound is applied here. Afterwards it
    /// refreshes the display and plays the money animation.
    /// </summary>
    public static void SetMoney(int add)
    {
        Player.Money += add;
        if (Player.Money > GameDefine.maxMoney)
        {
            Player.Money = GameDefine.maxMoney;
        }
        else
        {
            if (add > 0)
            {
                Player.AllMoney += add;
            }
        }
        GameLogic.RefreshInformation();

        // Animation channel 1 is used for money here; SetGem passes 2 for gems.
        GameTip.PlayUIAni((int)GameDefine.AniShowIconType.Money, add, GameLogic.IsGetBigMoney);
    }

    /// <summary>
    /// Same balance rules as SetMoney. The only difference is that the gain animation plays only
    /// while StudyFinishState[21] is not 1.
    /// </summary>
    public static void SetMoney_ClickGetMoney(int add)
    {
        Player.Money += add;
        if (Player.Money > GameDefine.maxMoney)
        {
            Player.Money = GameDefine.maxMoney;
        }
        else
        {
            if (add > 0)
            {
                Player.AllMoney += add;
            }
        }
        GameLogic.RefreshInformation();

        //引导点击阶段
        if (GameData.Management.StudyFinishState[21] != 1)
        {
            GameTip.PlayUIAni((int)GameDefine.AniShowIconType.Money, add, GameLogic.IsGetBigMoney);
        }
    }

    /// <summary>
    /// Long version of SetMoney with one difference in order: AllMoney is raised before the clamp,
    /// so a positive amount always counts toward AllMoney. With Money 990, a cap of 1000 and add
    /// 20, Money ends at 1000 and AllMoney still grows by 20.
    /// </summary>
    public static void SetMoney_L(long add)
    {
        Player.Money += add;
        if (add > 0)
        {
            Player.AllMoney += add;
        }
        if (Player.Money > GameDefine.maxMoney)
        {
            Player.Money = GameDefine.maxMoney;
        }
        GameLogic.RefreshInformation();

        GameTip.PlayUIAni_L((int)GameDefine.AniShowIconType.Money, add, GameLogic.IsGetBigMoney);
    }

    private static void MoneyAnalitics()
    {
        Analytics.CustomEvent("AllMoney", new Dictionary<string, object>{
                { "num", Player.AllMoney },
            });
    }

    /// <summary>
    /// Records income for the month and year counters. -1 is a reset flag that clears MonthMoney
    /// only; any other negative amount is ignored. A positive amount is added to MonthMoney,
    /// YearMoney and EarnMoney alike.
    /// </summary>
    public static void SetMonthMoney(int add)
    {
        if (add == -1)
        {
            Player.MonthMoney = 0;
        }
        else
        {
            if (add > 0)
            {
                Player.MonthMoney += add;
                Player.YearMoney += add;
                Player.EarnMoney += add; //盈利了
            }
        }
    }

    /// <summary>
    /// Long version of SetMonthMoney with the same rules: -1 clears MonthMoney, other negatives are
    /// ignored, and positives go to all three totals.
    /// </summary>
    public static void SetMonthMoney_L(long add)
    {
        if (add == -1)
        {
            Player.MonthMoney = 0;
        }
        else
        {
            if (add > 0)
            {
                Player.MonthMoney += add;
                Player.YearMoney += add;
                Player.EarnMoney += add;//盈利了
            }
        }
    }

    /// <summary>
    /// Adds a signed amount to Gem and clamps at GameDefine.maxGem. It then refreshes the display,
    /// plays animation channel 2, and has GameLogic.CheckCanChou re-evaluate with the new balance.
    /// </summary>
    public static void SetGem(int add)
    {
        Player.Gem += add;
        if (Player.Gem > GameDefine.maxGem)
        {
            Player.Gem = GameDefine.maxGem;
        }
        GameLogic.RefreshInformation();

        GameTip.PlayUIAni((int)GameDefine.AniShowIconType.Gem, add, GameLogic.IsGetBigMoney);

        GameLogic.CheckCanChou();
    }

    /// <summary>
    /// Same clamp as SetGem, without the refresh, animation or draw check. InitData uses it to add
    /// the carried-over gems to a fresh save.
    /// </summary>
    public static void SetGem2(int add)
    {
        Player.Gem += add;
        if (Player.Gem > GameDefine.maxGem)
        {
            Player.Gem = GameDefine.maxGem;
        }
    }

    /// <summary>
    /// Tracks gems in the "leftgem" preference. That key has no slot prefix, so it outlives any one
    /// save, and InitData adds it to the starting gems of every new save. Only positive amounts
    /// count. An amount that would push the stored total past maxGem is dropped whole rather than
    /// clamped: with 990 stored, a cap of 1000 and add 20, the stored value stays 990.
    /// </summary>
    public static void SetAllGem(int add)
    {
        if (add > 0)//只处理加的
        {
            var leftGem = PlayerPrefs.GetInt("leftgem");
            if (leftGem + add > GameDefine.maxGem)
            {
                return;
            }
            else
            {
                PlayerPrefs.SetInt("leftgem", leftGem + add);
            }
        }
    }

    /// <summary>
    /// Adds to Belief with an upper clamp at GameDefine.maxBelief only; negative amounts can take
    /// it below zero.
    /// </summary>
    public static void SetBelief(int add)
    {
        Player.Belief += add;
        if (Player.Belief > GameDefine.maxBelief)
        {
            Player.Belief = GameDefine.maxBelief;
        }
    }

    /// <summary>
    /// Stamps the current UTC time as "yyyy-MM-dd HH:mm:ss" under a "LeaveGame_Time" key with no
    /// slot prefix. This key is separate from Player.LeaveGame_Time, which Save stores per slot.
    /// </summary>
    public static void SetLeaveGameTime()
    {
        PlayerPrefs.SetString("LeaveGame_Time", System.DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"));
    }

    /// <summary>
    /// Parses each string with long.Parse, which throws FormatException on non-numeric text and
    /// OverflowException beyond the range of long. Output order matches input order.
    /// </summary>
    public static List<long> ChangeStringListToLongList(List<string> s)
    {
        var list = new List<long>();

        for (int i = 0; i < s.Count; i++)
        {
            list.Add(long.Parse(s[i]));
        }

        return list;
    }

    /// <summary>
    /// Inverse of ChangeStringListToLongList: formats each value with ToString in the same order.
    /// </summary>
    public static List<string> ChangeLongListToStringList(List<long> l)
    {
        var list = new List<string>();

        for (int i = 0; i < l.Count; i++)
        {
            list.Add(l[i].ToString());
        }

        return list;
    }

    /// <summary>
    /// Widens each int to float in order; an empty array gives an empty list.
    /// </summary>
    public static List<float> ChangeIntArrayToFloatList(int[] ia)
    {
        var list = new List<float>();

        for (int i = 0; i < ia.Length; i++)
        {
            list.Add(ia[i]);
        }

        return list;
    }

    /// <summary>
    /// Returns the fraction of goals reached: the entries at 1 or more, divided by the number of
    /// entries. For example, 3 reached out of 12 gives 0.25.
    /// </summary>
    public static float GetAllGoalProgress()
    {
        float all = 0;
        float got = 0;
        for (int i = 0; i < GameData.Player.Goal.Count; i++)
        {
            if (GameData.Player.Goal[i] >= 1)
            {
                got++;
            }
            all++;
        }

        return got / all;
    }

    /// <summary>
    /// Returns the final six stats in the order life, mana, attack, defence, speed, critical. Each
    /// stat is the stored base plus the skill-derived value plus the level-table row. Attack buffs
    /// then multiply attack, and trait 3 multiplies defence. Because the skill step rolls a
    /// critical at random, two calls for the same disciple can return different attack values.
    /// </summary>
    public static int[] GetNpcAttribute(int PId)
    {
        // Computed first because it contains the random critical roll, whose result lands in index
        // 2.
        int[] skillatts = GetNpcAttributeBySkill(PId);
        //先获取原属性，再获取buff影响
        int[] LevelAtts = GameConfig.Level.Attribute[0];
        // Boss and KunBoss prefabs keep level row 0, whatever their Level value. Every other
        // prefab reads the row for its current level.
        int NpcPrefabId = GameData.Npc.PrefabId[PId];
        int prefabType = GameConfig.NpcPrefab.Type[NpcPrefabId];
        if (prefabType != GameConfig.NpcPrefabType_Boss && prefabType != GameConfig.NpcPrefabType_KunBoss)
        {
            LevelAtts = GameConfig.Level.Attribute[GameData.Npc.Level[PId]];
        }

        // Worked example with no critical hit (skill attack 0): base attack 100 plus level attack
        // 20 gives 120. For defence, a base of 50 with a skill defence term of 60 and level
        // defence 10 gives 120; note that the skill term already contains the base defence scaled.
        int FinalMaxLife = GameData.Npc.MaxLife[PId] + skillatts[0] + LevelAtts[0];
        int FinalMaxMana = GameData.Npc.MaxMana[PId] + skillatts[1] + LevelAtts[1];
        int FinalAttack = GameData.Npc.Attack[PId] + skillatts[2] + LevelAtts[2];
        int FinalDefence = GameData.Npc.Defence[PId] + skillatts[3] + LevelAtts[3];
        int FinalSpeed = GameData.Npc.Speed[PId] + skillatts[4] + LevelAtts[4];
        int FinalCritical = GameData.Npc.Critical[PId] + skillatts[5] + LevelAtts[5];

        // Each buff slot that is not -1 points into the GameData.Buff lists. Only prefabs with
        // EffectType 0 count, and each one multiplies attack by its Effect. Two such buffs of 1.5
        // turn 120 into 180 then 270, with truncation after each step.
        for (int i = 0; i < GameData.Npc.Buff.Count; i++)
        {
            int buffindex = GameData.Npc.Buff[i][PId];
            if (buffindex > -1)
            {
                int prefabId = GameData.Buff.PrefabId[buffindex];
                if (GameConfig.Buff.EffectType[prefabId] == 0)
                {
                    FinalAttack = (int)(FinalAttack * GameConfig.Buff.Effect[prefabId]);
                }
            }
        }

        //Npc的性格特质加成
        float ratio = 1.0f;
        // Trait 3 adds its effect to a ratio of 1; with an effect of 0.1, a defence of 120 becomes
        // 132. A disciple without that trait keeps a ratio of 1.
        ratio += GetNpcCharacterEffect(PId, 3);
        FinalDefence = (int)(FinalDefence * ratio);

        return new int[] { FinalMaxLife, FinalMaxMana, FinalAttack, FinalDefence, FinalSpeed, FinalCritical };
    }

    /// <summary>
    /// Builds the skill contribution to the six stats, in the same order as GetNpcAttribute. Only
    /// three entries are filled: index 5 is the critical summed from the equipped skills' attribute
    /// rows; index 2 is either 0 or a critical-hit attack; index 3 is the base defence scaled by
    /// the defence effects. The rest stay 0.
    /// </summary>
    public static int[] GetNpcAttributeBySkill(int PId)
    {
        int[] att = new int[] { 0, 0, 0, 0, 0, 0 };//生命，法力，攻击，防御，速度，暴击
        //先更新技能的行属性，在按照技能效果类型进行增益转化
        //暴击影响属性
        for (int i = 0; i < GameData.Npc.Skill.Count; i++)
        {
            // A slot of -1 is empty. For a filled slot, the slot's level selects the attribute
            // row, and an attribute index of -1 means that level adds nothing.
            int skillIndex = GameData.Npc.Skill[i][PId];
            if (skillIndex > -1)
            {
                int skillLevel = GameData.Npc.SkillLevel[i][PId];
                int attindex = GameConfig.Skill.AttributeId[skillIndex][skillLevel];
                if (attindex > -1)
                {
                    att[5] += GameConfig.SkillAttribute.Critical[attindex];//暴击属性获得
                }
            }
        }

        // HFE[0] starts at 1 so that the type-0 skill effects add on top of full base defence;
        // HFE[1] is not read in this method.
        float[] HFE = new float[] { 1, 1 };//【0防御用】【1-暴击成功】
        //属性数据转换技能效果数据	
        if (UnityEngine.Random.Range(0f, GameDefine.CriticalBase) < att[5])
        {
            // The roll draws from 0 to GameDefine.CriticalBase and hits when the draw is below the
            // skill critical sum; the disciple's base Critical is not part of the roll. On a hit,
            // index 2 becomes base attack times GameDefine.CriticalScale. For example, a sum equal
            // to a fifth of CriticalBase hits about one call in five.
            att[2] = (int)(GameData.Npc.Attack[PId] * GameDefine.CriticalScale);//暴击计算单独拿出来
        }

        // Second pass over the same slots. Only effect type 0 is read here, and it adds its
        // per-level value to the defence multiplier.
        for (int i = 0; i < GameData.Npc.Skill.Count; i++)
        {
            int skillIndex = GameData.Npc.Skill[i][PId];
            if (skillIndex > -1)
            {
                int skillLevel = GameData.Npc.SkillLevel[i][PId];
                int type = GameConfig.Skill.EffectType[skillIndex];
                float skillEffect = GameConfig.Skill.Effect[skillIndex][skillLevel];

                if (type == 0)
                {
                    HFE[0] += skillEffect;
                }
            }
        }

        // For example, base defence 50 with type-0 effects of 0.1 and 0.1 gives 50 × 1.2 = 60.
        // GetNpcAttribute then adds this value on top of the base 50 again.
        att[3] = (int)(GameData.Npc.Defence[PId] * HFE[0]);//防御：加上防御, 在战斗计算

        return att;
    }

    /// <summary>
    /// Sums each equipped item's GameConfig attribute array into the six stats position by
    /// position, skipping empty slots (-1). An item's attribute array must not be longer than six
    /// entries, or the index into att goes out of range.
    /// </summary>
    public static int[] GetNpcAttributeByItem(int PId)
    {
        int[] att = new int[] { 0, 0, 0, 0, 0, 0 };//生命，法力，攻击，防御，速度，暴击
        //先更新法宝的行属性
        for (int i = 0; i < GameData.Npc.Fabao.Count; i++)
        {
            int itemIndex = GameData.Npc.Fabao[i][PId];
            if (itemIndex > -1)
            {
                for (int j = 0; j < GameConfig.Item.Attribute[itemIndex].Length; j++)
                {
                    att[j] += GameConfig.Item.Attribute[itemIndex][j];
                }
            }
        }

        return att;
    }

    /// <summary>
    /// Departments below 101 show only the position name. From 101 up, 101 is subtracted to get an
    /// index into GameDefine.DepartmentsNameId. A result of 0 (department 101) again shows only the
    /// position; for example, department 103 gives DepartmentsNameId[2] followed by the position
    /// name.
    /// </summary>
    public static string GetNpcPositionName(int PId)
    {
        int departmentId = GameData.Npc.Department[PId];
        if (departmentId < 101)//除了特种职业部门
        {
            return LanguageBase.GetString(GameDefine.SchoolPositionNameId[GameData.Npc.Position[PId]]);
        }
        else
        {
            departmentId -= 101;//decode值
            if (departmentId == 0)
            {
                return LanguageBase.GetString(GameDefine.SchoolPositionNameId[GameData.Npc.Position[PId]]);
            }
            else
            {
                return LanguageBase.GetString(GameDefine.DepartmentsNameId[departmentId]) + LanguageBase.GetString(GameDefine.SchoolPositionNameId[GameData.Npc.Position[PId]]);
            }

        }
    }

    /// <summary>
    /// Looks up the localized name of the disciple's current level in GameConfig.Level.NameId; the
    /// level must be a valid index into that table.
    /// </summary>
    public static string GetNpcLevelName(int PId)
    {
        return LanguageBase.GetString(GameConfig.Level.NameId[GameData.Npc.Level[PId]]);
    }

    /// <summary>
    /// Maps the disciple's state to a localized label. State 0 has three variants: never gone out;
    /// away from the player school's scene, with that scene's name filled in; or back at home.
    /// States 1 to 11 map to consecutive string ids, and state 4 also fills in the target scene
    /// name. Any other state returns an empty string.
    /// </summary>
    public static string GetNpcStateName(int PId)
    {
        int i = GameData.Npc.State[PId];

        if (i == 0)
        {
            if (GameData.Npc.OutsideState[PId] == 0)
            {
                return LanguageBase.GetString(1093);
            }
            else
            {
                // Compares with the scene of school 0, so "away" means anywhere other than the
                // player's own school.
                if (GameData.Npc.SceneId[PId] != GameData.Schools.SceneId[0])
                {
                    return string.Format(LanguageBase.GetString(1094), LanguageBase.GetString(GameConfig.Scene.NameId[GameData.Npc.SceneId[PId]]));

                }
                else
                {
                    return LanguageBase.GetString(1095);
                }

            }
        }
        else if (i == 1)
        {
            return LanguageBase.GetString(1096);
        }
        else if (i == 2)
        {
            return LanguageBase.GetString(1097);
        }
        else if (i == 3)
        {
            return LanguageBase.GetString(1098);
        }
        else if (i == 4)
        {
            return string.Format(LanguageBase.GetString(1099), LanguageBase.GetString(GameConfig.Scene.NameId[GameData.Npc.TargetSceneId[PId]]));
        }
        else if (i == 5)
        {
            return LanguageBase.GetString(1100);
        }
        else if (i == 6)
        {
            return LanguageBase.GetString(1101);
        }
        else if (i == 7)
        {
            return LanguageBase.GetString(1102);
        }
        else if (i == 8)
        {
            return LanguageBase.GetString(1103);
        }
        else if (i == 9)
        {
            return LanguageBase.GetString(1104);
        }
        else if (i == 10)
        {
            return LanguageBase.GetString(1105);
        }
        else if (i == 11)
        {
            return LanguageBase.GetString(1106);
        }

        return string.Empty;
    }

    /// <summary>
    /// Takes attack from GetNpcAttribute, including any random critical, scales it by
    /// GameDefine.RealAttackParam_Attack, then by 1 plus the trait 2 effect. For example, attack
    /// 200, a parameter of 1.5 and a trait effect of 0.1 give 200 × 1.5 × 1.1 = 330. The result is
    /// truncated to an int.
    /// </summary>
    public static int GetRealAttack(int PId)
    {
        int[] atts = GetNpcAttribute(PId);
        float att = atts[2];

        float RealAttack = att * GameDefine.RealAttackParam_Attack;

        //Npc的性格特质加成
        float ratio = 1.0f;
        ratio += GetNpcCharacterEffect(PId, 2);
        RealAttack *= ratio;

        return (int)RealAttack;
    }

    public static float GetRealDefenceScale(int[] atts)
    {
        float Scale = 1.0f;

        return Scale;
    }

    /// <summary>
    /// Takes two six-stat arrays, attacker first and defender second, and returns two damage
    /// values. The first is half of the defender's defence minus the attacker's attack (after the
    /// scale from GetRealDefenceScale and CalculateDamageParam_Defence), floored at 1, plus a
    /// quarter of the defender's defence. With both factors at 1: defence 100 against attack 60
    /// gives 20 + 25 = 45, and against attack 300 it gives 1 + 25 = 26.
    /// </summary>
    public static int[] GetHitDamage(int[] f_atts, int[] e_atts)//攻方属性，受方属性
    {
        //一、双方属性与属性关系
        //1、双方攻击力降低防御力 得到双方净防御力
        //2、双方净防御力除以自身攻击力 得到双方的比例
        int e_HM = Mathf.Max(1, (int)((e_atts[3] - GetRealDefenceScale(f_atts) * f_atts[2] * GameDefine.CalculateDamageParam_Defence) * 0.5f)) + (int)(e_atts[3] * 0.25f);//让人看起来单段伤害多一些，符合配色
        // The second value swaps the roles, setting the attacker's defence against the defender's
        // attack; its bonus term reads a quarter of its own side's defence, f_atts[3].
        int f_HM = Mathf.Max(1, (int)((f_atts[3] - GetRealDefenceScale(e_atts) * e_atts[2] * GameDefine.CalculateDamageParam_Defence) * 0.5f)) + (int)(f_atts[3] * 0.25f);//让人看起来单段伤害多一些，符合配色

        return new int[] { e_HM, f_HM };
    }

    /// <summary>
    /// Expresses a critical value as a percentage of GameDefine.CriticalBase, the same scale the
    /// roll in GetNpcAttributeBySkill draws from; a value equal to a quarter of the base gives 25.
    /// </summary>
    public static float GetCriticalPercent(int critical)
    {
        float percent = critical / GameDefine.CriticalBase * 100;
        return percent;
    }

    /// <summary>
    /// Collects ids of player-school disciples that are not the school head (Schools.HeadId[0]),
    /// hold position 0 and are not VIP. Dead disciples are not filtered out here. The loop length
    /// comes from Department, so that column must match the others.
    /// </summary>
    public static List<int> GetEliteStudent()
    {
        List<int> students = new List<int>();

        for (int i = 0; i < GameData.Npc.Department.Count; i++)
        {
            //本门派、非掌门、无职务、非VIP的弟子
            if (GameData.Npc.School[i] == 0 && i != GameData.Schools.HeadId[0] && GameData.Npc.Position[i] == 0 && GameData.Npc.Vip[i] == 0)
            {
                students.Add(i);
            }
        }

        return students;
    }

    /// <summary>
    /// Collects ids of player-school disciples whose Vip flag is 1, in id order. Death is not
    /// checked.
    /// </summary>
    public static List<int> GetVipStudent()
    {
        List<int> students = new List<int>();

        for (int i = 0; i < GameData.Npc.Department.Count; i++)
        {
            //本门派的VIP弟子
            if (GameData.Npc.School[i] == 0)
            {
                if (GameData.Npc.Vip[i] == 1)
                {
                    students.Add(i);
                }
            }
        }

        return students;
    }

    /// <summary>
    /// Returns the configured effect of a trait if any of the disciple's three trait slots holds
    /// it, and 0 otherwise. A trait found in two slots still counts once. For slots {2, 5, -1},
    /// asking for 5 returns NpcCharacter.Effect[5]; asking for 3 returns 0, and any negative id
    /// returns 0 at once.
    /// </summary>
    public static float GetNpcCharacterEffect(int PId, int character)
    {
        float result = 0;
        if (character < 0)
        {
            return result;
        }

        for (int i = 0; i < GameData.Npc.Character.Count; i++)
        {
            if (GameData.Npc.Character[i][PId] == character)
            {
                result = GameConfig.NpcCharacter.Effect[character];
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// npcType 0 gives the head bonus if the management head post is filled. npcType 1 gives the
    /// elder bonus once per filled elder post, so two filled posts give twice
    /// ManagementNpcEffect_Elder. Any other type returns 0.
    /// </summary>
    public static float GetNpcManagementSpeedUp(int npcType)
    {
        float result = 0;
        if (npcType == 0)
        {
            int hId = GameData.Management.HeadId;

            if (hId > -1)
            {
                result += GameDefine.ManagementNpcEffect_Head;
            }

        }
        else if (npcType == 1)
        {
            for (int i = 0; i < GameData.Management.ElderId.Length; i++)
            {
                int eId = GameData.Management.ElderId[i];

                if (eId > -1)
                {
                    result += GameDefine.ManagementNpcEffect_Elder;
                }

            }
        }

        return result;
    }

    /// <summary>
    /// Same pattern as GetNpcManagementSpeedUp for the skill hall: the head bonus for type 0, and
    /// the elder bonus per filled post (up to three) for type 1.
    /// </summary>
    public static float GetNpcSkillSpeedUp(int npcType)
    {
        float result = 0;
        if (npcType == 0)
        {
            int hId = GameData.Skill.HeadId;

            if (hId > -1)
            {
                result += GameDefine.SkillNpcEffect_Head;
            }

        }
        else if (npcType == 1)
        {
            for (int i = 0; i < GameData.Skill.ElderId.Length; i++)
            {
                int eId = GameData.Skill.ElderId[i];

                if (eId > -1)
                {
                    result += GameDefine.SkillNpcEffect_Elder;
                }

            }
        }

        return result;
    }

    /// <summary>
    /// Like the other staff bonuses, but each filled post also adds its holder's trait 7 effect. A
    /// head with that trait therefore gives WeaponMakerNpcEffect_Head plus the trait's value.
    /// </summary>
    public static float GetNpcMakeFabaoLuckyUp(int npcType)
    {
        float result = 0;
        if (npcType == 0)
        {
            int hId = GameData.WeaponMaker.HeadId;

            if (hId > -1)
            {
                result += GameDefine.WeaponMakerNpcEffect_Head;
                result += GetNpcCharacterEffect(hId, 7);
            }

        }
        else if (npcType == 1)
        {
            for (int i = 0; i < GameData.WeaponMaker.ElderId.Length; i++)
            {
                int eId = GameData.WeaponMaker.ElderId[i];

                if (eId > -1)
                {
                    result += GameDefine.WeaponMakerNpcEffect_Elder;
                    result += GetNpcCharacterEffect(eId, 7);
                }

            }
        }

        return result;
    }

    /// <summary>
    /// Like GetNpcMakeFabaoLuckyUp, but with the herb constants and trait 8.
    /// </summary>
    public static float GetNpcHerbSpeedUp(int npcType)
    {
        float result = 0;
        if (npcType == 0)
        {
            int hId = GameData.Herb.HeadId;

            if (hId > -1)
            {
                result += GameDefine.HerbNpcEffect_Head;
                result += GetNpcCharacterEffect(hId, 8);
            }

        }
        else if (npcType == 1)
        {
            for (int i = 0; i < GameData.Herb.ElderId.Length; i++)
            {
                int eId = GameData.Herb.ElderId[i];

                if (eId > -1)
                {
                    result += GameDefine.HerbNpcEffect_Elder;
                    result += GetNpcCharacterEffect(eId, 8);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Counts unlocked skills (StudyLevel above -1) whose GameConfig type equals the argument. The
    /// same index is used in StudyLevel and in GameConfig.Skill.Type, so StudyLevel must not be
    /// longer than the config table.
    /// </summary>
    public static int GetSchoolStudySkillCount(int type)
    {
        int num = 0;

        for (int i = 0; i < GameData.Skill.StudyLevel.Count; i++)
        {
            if (GameData.Skill.StudyLevel[i] > -1)
            {
                if (GameConfig.Skill.Type[i] == type)
                {
                    num++;
                }
            }
        }

        return num;
    }

    /// <summary>
    /// LessonState 0 and 1 have labels. The initial -1 set by InitData, like any other value,
    /// returns an empty string.
    /// </summary>
    public static string GetSkillLessonStateName()
    {
        int i = GameData.Skill.LessonState;

        if (i == 0)
        {
            return LanguageBase.GetString(1107);
        }
        else if (i == 1)
        {
            return LanguageBase.GetString(1108);
        }

        return string.Empty;
    }

    /// <summary>
    /// Returns the indices of every skill whose StudyLevel is above -1, in ascending order.
    /// </summary>
    public static List<int> GetSchoolSkillList()
    {
        List<int> list = new List<int>();

        for (int i = 0; i < GameData.Skill.StudyLevel.Count; i++)
        {
            if (GameData.Skill.StudyLevel[i] > -1)
            {
                list.Add(i);
            }

        }

        return list;
    }

    /// <summary>
    /// Only departments 102 to 104 have a label. Department 101, any value below it, and any value
    /// above 104 give an empty string.
    /// </summary>
    public static string GetDepartmentName(int index)
    {
        string s = string.Empty;

        if (index < 101)
        {
            s = string.Empty;
        }
        else if (index == 101)
        {
            s = string.Empty;
        }
        else if (index == 102)
        {
            s = LanguageBase.GetString(55);
        }
        else if (index == 103)
        {
            s = LanguageBase.GetString(56);
        }
        else if (index == 104)
        {
            s = LanguageBase.GetString(57);
        }
        return s;
    }

    /// <summary>
    /// The index is ignored; every department head gets the same label.
    /// </summary>
    public static string GetDepartmentHeadName(int index)
    {
        return LanguageBase.GetString(52);
    }

    /// <summary>
    /// Adds talent up to GameDefine.MaxTalent and returns the amount actually applied. For example,
    /// with a cap of 10, talent 9.5 and add 1, the talent becomes 10 and the method returns 0.5.
    /// Negative amounts are applied in full, with no lower bound.
    /// </summary>
    public static float SetNpcTalent(int PId, float add)
    {
        float applied = add;

        if (GameData.Npc.Talent[PId] + add > GameDefine.MaxTalent)
        {
            applied = GameDefine.MaxTalent - GameData.Npc.Talent[PId];
            GameData.Npc.Talent[PId] = GameDefine.MaxTalent;
        }
        else
        {
            GameData.Npc.Talent[PId] += add;
        }

        return applied;
    }

    public static string ShowNpcTalent(int PId)
    {
        float result = GameData.Npc.Talent[PId];
        // "f2" always shows two decimals, and ToString uses the current culture's decimal
        // separator.
        return result.ToString("f2");
    }

    /// <summary>
    /// Rebuilds Scene.NpcList from scratch as twelve empty buckets. It then files every living
    /// disciple that is not moving under its SceneId; for example, living disciple 7 in scene 3
    /// ends up in bucket 3. Because the outer list is replaced, any reference to the old NpcList no
    /// longer sees changes. InitOther calls this on every start, since the buckets are never saved.
    /// </summary>
    public static void InitSceneNpcList()//地图数据
    {
        GameData.Scene.NpcList = new List<List<int>>();
        var scene01 = new List<int>();
        var scene02 = new List<int>();
        var scene03 = new List<int>();
        var scene04 = new List<int>();
        var scene05 = new List<int>();
        var scene06 = new List<int>();
        var scene07 = new List<int>();
        var scene08 = new List<int>();
        var scene09 = new List<int>();
        var scene10 = new List<int>();
        var scene11 = new List<int>();
        var scene12 = new List<int>();
        GameData.Scene.NpcList.Add(scene01);
        GameData.Scene.NpcList.Add(scene02);
        GameData.Scene.NpcList.Add(scene03);
        GameData.Scene.NpcList.Add(scene04);
        GameData.Scene.NpcList.Add(scene05);
        GameData.Scene.NpcList.Add(scene06);
        GameData.Scene.NpcList.Add(scene07);
        GameData.Scene.NpcList.Add(scene08);
        GameData.Scene.NpcList.Add(scene09);
        GameData.Scene.NpcList.Add(scene10);
        GameData.Scene.NpcList.Add(scene11);
        GameData.Scene.NpcList.Add(scene12);

        for (int i = 0; i < GameData.Npc.SceneId.Count; i++)
        {
            if (GameData.Npc.Death[i] == 0)
            {
                // Disciples in the move state are between scenes, so they are left out of every
                // bucket.
                if (GameData.Npc.State[i] != GameConfig.NpcState_Move)
                {
                    GameData.Scene.NpcList[GameData.Npc.SceneId[i]].Add(i);
                }
            }
        }
    }

    /// <summary>
    /// Returns one list per school, where entry i holds the disciples of school i in the given
    /// scene that are not moving. The Count == i test is true at the start of every pass, so
    /// exactly one list is added per school. The scene bucket is scanned once per school.
    /// </summary>
    public static List<List<int>> GetSchoolNpcListByScene(int sceneId)
    {
        var list = new List<List<int>>();

        for (int i = 0; i < GameData.Schools.NameId.Count; i++)
        {
            if (list.Count == i)//只增加一次
            {
                list.Add(new List<int>());
            }

            for (int j = 0; j < GameData.Scene.NpcList[sceneId].Count; j++)//遍历场景Npc
            {
                int npc = GameData.Scene.NpcList[sceneId][j];

                if (GameData.Npc.School[npc] == i)
                {
                    if (GameData.Npc.State[npc] != GameConfig.NpcState_Move)
                    {
                        list[i].Add(npc);
                    }
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Counts player-school disciples in the given scene bucket, leaving out those that are moving,
    /// investigating news, exorcising or trading. A scene id of -1 returns 0 at once. The count is
    /// only as current as the last InitSceneNpcList.
    /// </summary>
    public static int GetStudentCountInScene(int sceneId)
    {
        int num = 0;
        if (sceneId == -1)
        {
            return num;
        }

        for (int i = 0; i < GameData.Scene.NpcList[sceneId].Count; i++)//遍历场景Npc
        {
            int npc = GameData.Scene.NpcList[sceneId][i];
            int state = GameData.Npc.State[npc];

            if (GameData.Npc.School[npc] == 0)//属于本宗门
            {
                if (state != GameConfig.NpcState_Move//1处于移动状态
                    && state != GameConfig.NpcState_Journalist//2调查新闻
                    && state != GameConfig.NpcState_Exorcist//除妖师
                    && state != GameConfig.NpcState_Business)//商贩
                {
                    num++;
                }
            }
        }
        return num;
    }

    /// <summary>
    /// Base movement speed is 90. With the delay buff it is scaled by GameConfig.Buff.Effect at the
    /// BuffType_Delay index, which is used both as the buff type to look for and as the row to
    /// read; an effect of 0.5 gives 45.
    /// </summary>
    public static float GetNpcMoveSpeed(int PId)
    {
        float val = 90;//速度
        int buffIndex = GameConfig.BuffType_Delay;//迟缓
        if (BuffManager.IsNpcHaveBuff(PId, buffIndex))
        {
            val *= GameConfig.Buff.Effect[buffIndex];
        }
        return val;
    }

    /// <summary>
    /// Adds life, capped at the stored MaxLife (not the final attribute), and returns the amount
    /// applied. For example, current 80, max 100 and add 30 end at 100 and return 20. A negative
    /// add is applied in full with no lower bound, and is returned unchanged.
    /// </summary>
    public static int SetNpcCurLife(int PId, int add)
    {
        int applied = add;

        if (GameData.Npc.CurLife[PId] + add > GameData.Npc.MaxLife[PId])
        {
            applied = GameData.Npc.MaxLife[PId] - GameData.Npc.CurLife[PId];
            GameData.Npc.CurLife[PId] = GameData.Npc.MaxLife[PId];
        }
        else
        {
            GameData.Npc.CurLife[PId] += add;
        }

        return applied;
    }

    /// <summary>
    /// Sums, for each journalist, GameDefine.JournalistEffect plus that disciple's trait 9 effect,
    /// and caps the total at 100 so it can serve as a percentage. No journalists gives 0.
    /// </summary>
    public static float GetAllJournalistEffect()
    {
        float eff = 0;
        for (int i = 0; i < GameData.Player.Journalists.Count; i++)
        {
            eff += GameDefine.JournalistEffect;
            eff += GetNpcCharacterEffect(GameData.Player.Journalists[i], 9);
        }

        if (eff > 100)
        {
            eff = 100;
        }

        return eff;
    }

    public static bool CanGetWorldNews()
    {
        bool tag = false;

        var effect = GetAllJournalistEffect();

        // The draw is between 0 and 100, so an effect of 45 succeeds about 45% of the time, and an
        // effect of 0 never succeeds.
        if (UnityEngine.Random.Range(0f, 100f) < effect)
        {
            tag = true;
        }

        return tag;
    }

    /// <summary>
    /// Sums the level power of each listed disciple that is not injured. Only the first equipment
    /// slot's item value is added. For example, level power 100 plus an item of value 30 gives 130,
    /// while an injured disciple adds nothing.
    /// </summary>
    public static int GetNpcsPower(List<int> list)
    {
        int power = 0;

        for (int i = 0; i < list.Count; i++)
        {
            int npcid = list[i];

            if (GameData.Npc.State[npcid] != GameConfig.NpcState_Injury)//重伤状态不计入战力
            {
                power += GameConfig.Level.Power[GameData.Npc.Level[npcid]];

                if (GameData.Npc.Fabao[0][npcid] > -1) //法宝也有战力
                {
                    power += GameConfig.Item.Value[GameData.Npc.Fabao[0][npcid]];
                }
            }

        }

        return power;
    }

    /// <summary>
    /// School 0 returns the player's chosen name, and positive ids return the localized name from
    /// Schools.NameId. Negative ids fall through to an empty string.
    /// </summary>
    public static string GetSchoolName(int school)
    {
        var s = string.Empty;

        if (school == 0)
        {
            s = GameData.Player.Name;
        }
        else
        {
            if (school > 0)
            {
                s = LanguageBase.GetString(GameData.Schools.NameId[school]);
            }
        }
        return s;
    }

    /// <summary>
    /// Counts living disciples of the player school, subtracts one, and adds NormalStudent. For
    /// example, 6 living disciples and 10 normal students give 15.
    /// </summary>
    public static int GetStudentNum()
    {
        int num = 0;
        for (int i = 0; i < GameData.Npc.Name.Count; i++)
        {
            if (GameData.Npc.School[i] == 0 && GameData.Npc.Death[i] == 0)
            {
                num++;
            }
        }

        return num - 1 + GameData.Player.NormalStudent;
    }

    /// <summary>
    /// Same count as GetStudentNum, including the subtraction of one, but without adding
    /// NormalStudent; 6 living disciples give 5.
    /// </summary>
    public static int GetStudentNum_ExceptNormal()
    {
        int num = 0;
        for (int i = 0; i < GameData.Npc.Name.Count; i++)
        {
            if (GameData.Npc.School[i] == 0 && GameData.Npc.Death[i] == 0)
            {
                num++;
            }
        }

        return num - 1;
    }

    /// <summary>
    /// Compares the value GameLogic.GetRealTimeLong returns for starttime with timeneed. Reaching
    /// the amount exactly already counts as ready.
    /// </summary>
    public static bool IsTimeReady(string starttime, float timeneed)
    {
        float time = GameLogic.GetRealTimeLong(starttime);
        if (time >= timeneed)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Award type 0 pays money through SetMoney; every other type pays gems through SetGem, so both
    /// paths show their animations.
    /// </summary>
    public static void GetAward(int awardType, int num)
    {
        if (awardType == 0)//金灵石
        {
            SetMoney(num);
        }
        else//嗨钻
        {
            SetGem(num);
        }
    }

    /// <summary>
    /// Uses the number of years since GameDefine.worldStartTime[0] as an index into
    /// GameDefine.MoneyScale and clamps it to the last entry. For example, with start year 1 and
    /// current year 4 the index is 3; if MoneyScale had three entries, index 2 would be used.
    /// </summary>
    public static float GetMoneyScale()
    {
        int div = World.Time[0] - GameDefine.worldStartTime[0];

        if (div > GameDefine.MoneyScale.Length - 1)
        {
            div = GameDefine.MoneyScale.Length - 1;
        }

        return GameDefine.MoneyScale[div];
    }

    /// <summary>
    /// True once the current year reaches GameDefine.reviewTime[0]; the month is not considered.
    /// </summary>
    public static bool IsTipTime()
    {
        bool result = false;
        //提示逻辑，根据时间确定是否已经达到宗门
        if (World.Time[0] >= GameDefine.reviewTime[0])
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Stops at the first disciple found in the fight state. An empty list returns false.
    /// </summary>
    public static bool IsNpcsInBattle(List<int> PIds)
    {
        bool isin = false;
        foreach (int item in PIds)
        {
            if (GameData.Npc.State[item] == GameConfig.NpcState_Fight)
            {
                isin = true;
                break;
            }
        }
        return isin;
    }

    /// <summary>
    /// Writes every persistent field to PlayerPrefs under "save" + SaveIndex + a field name; lists
    /// go through the PlayerPrefsX array setters after ToArray. Containers such as Npc.Fabao are
    /// not written, only the columns they point at, which InitOther reassembles. Load reads each
    /// key with the same name and type, so any new field needs matching lines in Save, Load and
    /// InitData.
    /// </summary>
    public static void Save()
    {
        //player
        PlayerPrefs.SetInt("save" + SaveIndex + "FirstEnter", GameData.Player.FirstEnter);
        PlayerPrefs.SetString("save" + SaveIndex + "Name", GameData.Player.Name);
        // The long money values are stored as strings; Load reads them back with long.Parse.
        PlayerPrefs.SetString("save" + SaveIndex + "Money", GameData.Player.Money.ToString());
        PlayerPrefs.SetString("save" + SaveIndex + "AllMoney", GameData.Player.AllMoney.ToString());
        PlayerPrefs.SetString("save" + SaveIndex + "EarnMoney", GameData.Player.EarnMoney.ToString());
        PlayerPrefs.SetString("save" + SaveIndex + "MonthMoney", GameData.Player.MonthMoney.ToString());
        PlayerPrefs.SetString("save" + SaveIndex + "LastYearMoney", GameData.Player.LastYearMoney.ToString());
        PlayerPrefs.SetString("save" + SaveIndex + "YearMoney", GameData.Player.YearMoney.ToString());
        PlayerPrefs.SetInt("save" + SaveIndex + "Gem", GameData.Player.Gem);
        PlayerPrefs.SetInt("save" + SaveIndex + "AllGem", GameData.Player.AllGem);
        PlayerPrefs.SetInt("save" + SaveIndex + "AwardLeftTime", GameData.Player.AwardLeftTime);
        PlayerPrefs.SetString("save" + SaveIndex + "ADAward_Time", GameData.Player.ADAward_Time);
        PlayerPrefs.SetString("save" + SaveIndex + "ADAward_TimeRecord", GameData.Player.ADAward_TimeRecord);
        PlayerPrefs.SetInt("save" + SaveIndex + "ADAward_Count", GameData.Player.ADAward_Count);
        PlayerPrefs.SetInt("save" + SaveIndex + "ShareAwardLeft", GameData.Player.ShareAwardLeft);
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Goal", GameData.Player.Goal.ToArray());
        PlayerPrefs.SetInt("save" + SaveIndex + "ChouLeftTime", GameData.Player.ChouLeftTime);
        PlayerPrefs.SetInt("save" + SaveIndex + "GuideTipIndex", GameData.Player.GuideTipIndex);
        PlayerPrefsX.SetStringArray("save" + SaveIndex + "EventRecord", GameData.Player.EventRecord.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "EventRecordType", GameData.Player.EventRecordType.ToArray());
        PlayerPrefs.SetInt("save" + SaveIndex + "AllDone", GameData.Player.AllDone);
        PlayerPrefs.SetString("save" + SaveIndex + "LeaveGame_Time", GameData.Player.LeaveGame_Time);
        PlayerPrefs.SetInt("save" + SaveIndex + "GetFocusAward", GameData.Player.GetFocusAward);
        PlayerPrefs.SetInt("save" + SaveIndex + "ViewADCount", GameData.Player.ViewADCount);
        PlayerPrefs.SetInt("save" + SaveIndex + "Power", GameData.Player.Power);
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "OurItemsCount", GameData.Player.OurItemsCount.ToArray());
        PlayerPrefs.SetFloat("save" + SaveIndex + "TrainParam", GameData.Player.TrainParam);
        PlayerPrefs.SetFloat("save" + SaveIndex + "MortalInfluence", GameData.Player.MortalInfluence);
        PlayerPrefs.SetInt("save" + SaveIndex + "Belief", GameData.Player.Belief);
        PlayerPrefs.SetInt("save" + SaveIndex + "NormalStudent", GameData.Player.NormalStudent);
        PlayerPrefs.SetFloat("save" + SaveIndex + "RecruitStudentTime", GameData.Player.RecruitStudentTime);
        PlayerPrefs.SetFloat("save" + SaveIndex + "SelectStudentTime", GameData.Player.SelectStudentTime);
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Journalists", GameData.Player.Journalists.ToArray());
        PlayerPrefs.SetInt("save" + SaveIndex + "MaxStudentNum", GameData.Player.MaxStudentNum);
        PlayerPrefs.SetInt("save" + SaveIndex + "AddMaxStudentNum_State", GameData.Player.AddMaxStudentNum_State);
        PlayerPrefs.SetFloat("save" + SaveIndex + "AddMaxStudentNum_LeftTime", GameData.Player.AddMaxStudentNum_LeftTime);
        PlayerPrefs.SetFloat("save" + SaveIndex + "ZhenUpgrade_LeftTime", GameData.Player.ZhenUpgrade_LeftTime);
        PlayerPrefs.SetInt("save" + SaveIndex + "CloseStudy_CoolDownLeft", GameData.Player.CloseStudy_CoolDownLeft);
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "killKunState", GameData.Player.killKunState.ToArray());
        PlayerPrefs.SetInt("save" + SaveIndex + "GodBookSpace_State", GameData.Player.GodBookSpace_State);
        PlayerPrefs.SetInt("save" + SaveIndex + "GodBookSpace_LeftTime", GameData.Player.GodBookSpace_LeftTime);
        PlayerPrefs.SetInt("save" + SaveIndex + "GodBookSpace_ClickCount", GameData.Player.GodBookSpace_ClickCount);
        PlayerPrefs.SetInt("save" + SaveIndex + "GodBookSpace_StudentId", GameData.Player.GodBookSpace_StudentId);
        PlayerPrefs.SetString("save" + SaveIndex + "RechargeReward01", GameData.Player.RechargeReward01);
        PlayerPrefs.SetString("save" + SaveIndex + "RechargeReward02", GameData.Player.RechargeReward02);
        PlayerPrefs.SetInt("save" + SaveIndex + "Feisheng_Time", GameData.Player.Feisheng_Time);
        PlayerPrefs.SetInt("save" + SaveIndex + "Max_Power", GameData.Player.Max_Power);
        // The only key here without the slot prefix, so all slots share and overwrite one order
        // record.
        PlayerPrefsX.SetStringArray("PayedOrderRecord", GameData.Player.PayedOrderRecord.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "AdViewMark", GameData.Player.AdViewMark);
        //Head
        PlayerPrefs.SetString("save" + SaveIndex + "Head_Name", GameData.Head.Name);
        PlayerPrefs.SetInt("save" + SaveIndex + "Head_Energy", GameData.Head.Energy);
        //Npc
        PlayerPrefsX.SetStringArray("save" + SaveIndex + "Npc_Name", GameData.Npc.Name.ToArray());
        PlayerPrefsX.SetStringArray("save" + SaveIndex + "Npc_Info", GameData.Npc.Info.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Sex", GameData.Npc.Sex.ToArray());
        // IconId is stored under the key "Npc_prefabId", while PrefabId uses "Npc_PrefabId"
        // further down. Load reads both from the same names, so a rename must change both sides.
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_prefabId", GameData.Npc.IconId.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_State", GameData.Npc.State.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Level", GameData.Npc.Level.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Exp", GameData.Npc.Exp.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_School", GameData.Npc.School.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Department", GameData.Npc.Department.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Position", GameData.Npc.Position.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Fabao01", GameData.Npc.Fabao01.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Fabao02", GameData.Npc.Fabao02.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Fabao03", GameData.Npc.Fabao03.ToArray());
        PlayerPrefsX.SetFloatArray("save" + SaveIndex + "Npc_Talent", GameData.Npc.Talent.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_CurLife", GameData.Npc.CurLife.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_CurMana", GameData.Npc.CurMana.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_MaxLife", GameData.Npc.MaxLife.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_MaxMana", GameData.Npc.MaxMana.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Attack", GameData.Npc.Attack.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Defence", GameData.Npc.Defence.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Speed", GameData.Npc.Speed.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Critical", GameData.Npc.Critical.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Lifespan", GameData.Npc.Lifespan.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Age", GameData.Npc.Age.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Allegiance", GameData.Npc.Allegiance.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Skill01", GameData.Npc.Skill01.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Skill02", GameData.Npc.Skill02.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Skill03", GameData.Npc.Skill03.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Skill04", GameData.Npc.Skill04.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Skill05", GameData.Npc.Skill05.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Skill06", GameData.Npc.Skill06.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Skill01Level", GameData.Npc.Skill01Level.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Skill02Level", GameData.Npc.Skill02Level.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Skill03Level", GameData.Npc.Skill03Level.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Skill04Level", GameData.Npc.Skill04Level.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Skill05Level", GameData.Npc.Skill05Level.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Skill06Level", GameData.Npc.Skill06Level.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Skill01Progress", GameData.Npc.Skill01Progress.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Skill02Progress", GameData.Npc.Skill02Progress.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Skill03Progress", GameData.Npc.Skill03Progress.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Skill04Progress", GameData.Npc.Skill04Progress.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Skill05Progress", GameData.Npc.Skill05Progress.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Skill06Progress", GameData.Npc.Skill06Progress.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Death", GameData.Npc.Death.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Character01", GameData.Npc.Character01.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Character02", GameData.Npc.Character02.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Character03", GameData.Npc.Character03.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_SceneId", GameData.Npc.SceneId.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_TargetSceneId", GameData.Npc.TargetSceneId.ToArray());
        PlayerPrefsX.SetFloatArray("save" + SaveIndex + "Npc_TeachedTime", GameData.Npc.TeachedTime.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_OutsideState", GameData.Npc.OutsideState.ToArray());
        PlayerPrefsX.SetFloatArray("save" + SaveIndex + "Npc_OutsideTime", GameData.Npc.OutsideTime.ToArray());
        PlayerPrefsX.SetFloatArray("save" + SaveIndex + "Npc_OutsideLeftTime", GameData.Npc.OutsideLeftTime.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Buff01", GameData.Npc.Buff01.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Buff02", GameData.Npc.Buff02.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Buff03", GameData.Npc.Buff03.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Buff04", GameData.Npc.Buff04.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Buff05", GameData.Npc.Buff05.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Buff06", GameData.Npc.Buff06.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_PrefabId", GameData.Npc.PrefabId.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_Vip", GameData.Npc.Vip.ToArray());
        PlayerPrefsX.SetFloatArray("save" + SaveIndex + "Npc_Pos_X", GameData.Npc.Pos_X.ToArray());
        PlayerPrefsX.SetFloatArray("save" + SaveIndex + "Npc_Pos_Y", GameData.Npc.Pos_Y.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_MapShow", GameData.Npc.MapShow.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_NewStudent", GameData.Npc.NewStudent.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_HeadIcon01", GameData.Npc.HeadIcon01.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_HeadIcon02", GameData.Npc.HeadIcon02.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_HeadIcon03", GameData.Npc.HeadIcon03.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_HeadIcon04", GameData.Npc.HeadIcon04.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_HeadIcon05", GameData.Npc.HeadIcon05.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_HeadIcon06", GameData.Npc.HeadIcon06.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_HeadIcon07", GameData.Npc.HeadIcon07.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Npc_FightExp", GameData.Npc.FightExp.ToArray());
        //World
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "WorldTime", GameData.World.Time);
        // Fixed-size arrays such as World.Time, the ElderId posts, AdViewMark and the Exorcist and
        // Business pairs are written without ToArray. Load assigns the stored array straight back,
        // with whatever length it has.
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "GodBook_School", GameData.World.GodBook_School);
        //News
        PlayerPrefsX.SetStringArray("save" + SaveIndex + "News_Info", GameData.News.Info.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "News_State", GameData.News.State.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "News_EffectType", GameData.News.EffectType.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "News_Effect", GameData.News.Effect.ToArray());
        PlayerPrefsX.SetStringArray("save" + SaveIndex + "News_CreateTime", GameData.News.CreateTime.ToArray());
        PlayerPrefsX.SetFloatArray("save" + SaveIndex + "News_EffectiveTime", GameData.News.EffectiveTime.ToArray());
        //Buff
        PlayerPrefsX.SetFloatArray("save" + SaveIndex + "Buff_LeftTime", GameData.Buff.LeftTime.ToArray());
        // These four keys and Buff_LeftTime are the buff columns written; Buff.Id has no key here,
        // and Load does not touch it.
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Buff_BuffCount", GameData.Buff.BuffCount.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Buff_PrefabId", GameData.Buff.PrefabId.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Buff_NpcId", GameData.Buff.NpcId.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Buff_Discard", GameData.Buff.Discard.ToArray());
        //Management
        PlayerPrefs.SetInt("save" + SaveIndex + "Management_HeadId", GameData.Management.HeadId);
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Management_ElderId", GameData.Management.ElderId);
        PlayerPrefs.SetInt("save" + SaveIndex + "Management_StudyPolicyId", GameData.Management.StudyPolicyId);
        PlayerPrefs.SetFloat("save" + SaveIndex + "Management_StudyPolicyLeftTime", GameData.Management.StudyPolicyLeftTime);
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Management_StudyFinishState", GameData.Management.StudyFinishState.ToArray());
        PlayerPrefsX.SetStringArray("save" + SaveIndex + "Management_Record", GameData.Management.Record.ToArray());
        //Skill
        PlayerPrefs.SetInt("save" + SaveIndex + "Skill_HeadId", GameData.Skill.HeadId);
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Skill_ElderId", GameData.Skill.ElderId);
        PlayerPrefs.SetInt("save" + SaveIndex + "Skill_StudyAffairsId", GameData.Skill.StudyAffairsId);
        PlayerPrefs.SetFloat("save" + SaveIndex + "Skill_StudyAffairsLeftTime", GameData.Skill.StudyAffairsLeftTime);
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Skill_StudyLevel", GameData.Skill.StudyLevel.ToArray());
        PlayerPrefsX.SetStringArray("save" + SaveIndex + "Skill_SkillName", GameData.Skill.SkillName.ToArray());
        PlayerPrefs.SetInt("save" + SaveIndex + "Skill_ReplaceId", GameData.Skill.ReplaceId);
        PlayerPrefs.SetInt("save" + SaveIndex + "Skill_ReplaceToId", GameData.Skill.ReplaceToId);
        PlayerPrefs.SetFloat("save" + SaveIndex + "Skill_ReplaceLeftTime", GameData.Skill.ReplaceLeftTime);
        PlayerPrefs.SetInt("save" + SaveIndex + "Skill_LessonState", GameData.Skill.LessonState);
        PlayerPrefs.SetFloat("save" + SaveIndex + "Skill_LessonLeftTime", GameData.Skill.LessonLeftTime);
        PlayerPrefs.SetFloat("save" + SaveIndex + "Skill_LessonCoolDown", GameData.Skill.LessonCoolDown);
        PlayerPrefsX.SetStringArray("save" + SaveIndex + "Skill_Record", GameData.Skill.Record.ToArray());
        //WeaponMaker
        PlayerPrefs.SetInt("save" + SaveIndex + "WeaponMaker_HeadId", GameData.WeaponMaker.HeadId);
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "WeaponMaker_ElderId", GameData.WeaponMaker.ElderId);
        PlayerPrefs.SetInt("save" + SaveIndex + "WeaponMaker_MakeId", GameData.WeaponMaker.MakeId);
        PlayerPrefs.SetInt("save" + SaveIndex + "WeaponMaker_LuckyItemCount", GameData.WeaponMaker.LuckyItemCount);
        PlayerPrefs.SetFloat("save" + SaveIndex + "WeaponMaker_MakeLeftTime", GameData.WeaponMaker.MakeLeftTime);
        PlayerPrefs.SetFloat("save" + SaveIndex + "WeaponMaker_MakeCoolDown", GameData.WeaponMaker.MakeCoolDown);
        PlayerPrefs.SetFloat("save" + SaveIndex + "WeaponMaker_Lucky", GameData.WeaponMaker.Lucky);
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "WeaponMaker_RecipeState", GameData.WeaponMaker.RecipeState.ToArray());
        PlayerPrefs.SetFloat("save" + SaveIndex + "WeaponMaker_MakeExp", GameData.WeaponMaker.MakeExp);
        PlayerPrefsX.SetStringArray("save" + SaveIndex + "WeaponMaker_Record", GameData.WeaponMaker.Record.ToArray());
        //Belief
        PlayerPrefsX.SetStringArray("save" + SaveIndex + "Belief_Info", GameData.Belief.Info.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Belief_State", GameData.Belief.State.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Belief_Type", GameData.Belief.Type.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Belief_Level", GameData.Belief.Level.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Belief_MonsterId", GameData.Belief.MonsterId.ToArray());
        PlayerPrefsX.SetFloatArray("save" + SaveIndex + "Belief_LeftTime", GameData.Belief.LeftTime.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Belief_NpcId", GameData.Belief.NpcId.ToArray());
        PlayerPrefsX.SetFloatArray("save" + SaveIndex + "Belief_ValidTime", GameData.Belief.ValidTime.ToArray());
        //Herb
        PlayerPrefs.SetInt("save" + SaveIndex + "Herb_HeadId", GameData.Herb.HeadId);
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Herb_ElderId", GameData.Herb.ElderId);
        PlayerPrefs.SetFloat("save" + SaveIndex + "Herb_HerbLeftTime", GameData.Herb.HerbLeftTime);
        PlayerPrefs.SetInt("save" + SaveIndex + "Herb_MaterialLevel", GameData.Herb.MaterialLevel);
        PlayerPrefs.SetInt("save" + SaveIndex + "Herb_MaterialCount", GameData.Herb.MaterialCount);
        PlayerPrefs.SetFloat("save" + SaveIndex + "Herb_HerbProduceLefeTime", GameData.Herb.HerbProduceLefeTime);
        PlayerPrefs.SetInt("save" + SaveIndex + "Herb_HerbLevel", GameData.Herb.HerbLevel);
        PlayerPrefs.SetInt("save" + SaveIndex + "Herb_HerbUpgradeState", GameData.Herb.HerbUpgradeState);
        PlayerPrefs.SetFloat("save" + SaveIndex + "Herb_HerbUpgradeLefeTime", GameData.Herb.HerbUpgradeLefeTime);
        PlayerPrefsX.SetStringArray("save" + SaveIndex + "Herb_Record", GameData.Herb.Record.ToArray());
        //Schools
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_NameId", GameData.Schools.NameId.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_HeadId", GameData.Schools.HeadId.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_Death", GameData.Schools.Death.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_State", GameData.Schools.State.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_ForbidGoout", GameData.Schools.ForbidGoout.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_Power", GameData.Schools.Power.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_ZhenLevel", GameData.Schools.ZhenLevel.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_ZhenLife", GameData.Schools.ZhenLife.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_ZhenState", GameData.Schools.ZhenState.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_SceneId", GameData.Schools.SceneId.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_Goodness", GameData.Schools.Goodness.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_PolicyType", GameData.Schools.PolicyType.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_Relation01", GameData.Schools.Relation01.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_Relation02", GameData.Schools.Relation02.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_Relation03", GameData.Schools.Relation03.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_Relation04", GameData.Schools.Relation04.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_Relation05", GameData.Schools.Relation05.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_Relation06", GameData.Schools.Relation06.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_Help01", GameData.Schools.Help01.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_Help02", GameData.Schools.Help02.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_Help03", GameData.Schools.Help03.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_Help04", GameData.Schools.Help04.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_Help05", GameData.Schools.Help05.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_Help06", GameData.Schools.Help06.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_GodBook01", GameData.Schools.GodBook01.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_GodBook02", GameData.Schools.GodBook02.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_GodBook03", GameData.Schools.GodBook03.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_GodBook04", GameData.Schools.GodBook04.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_GodBook05", GameData.Schools.GodBook05.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_GodBook06", GameData.Schools.GodBook06.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_GodBook07", GameData.Schools.GodBook07.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_GodBook08", GameData.Schools.GodBook08.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_GodBook09", GameData.Schools.GodBook09.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_EnemySchoolId", GameData.Schools.EnemySchoolId.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_BattleCoolDown", GameData.Schools.BattleCoolDown.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_CreateYear", GameData.Schools.CreateYear.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_WorldEvent_ArmyPower", GameData.Schools.WorldEvent_ArmyPower.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_WorldEvent_ArmyState", GameData.Schools.WorldEvent_ArmyState.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Schools_WorldEvent_Gain", GameData.Schools.WorldEvent_Gain.ToArray());
        PlayerPrefsX.SetFloatArray("save" + SaveIndex + "Schools_WorldEvent_ArmyArriveLeftTime", GameData.Schools.WorldEvent_ArmyArriveLeftTime.ToArray());
        //Event
        PlayerPrefs.SetInt("save" + SaveIndex + "Event_SchoolDreamland_State", GameData.Event.SchoolDreamland_State);
        PlayerPrefs.SetFloat("save" + SaveIndex + "Event_SchoolDreamland_LeftTime", GameData.Event.SchoolDreamland_LeftTime);
        PlayerPrefs.SetInt("save" + SaveIndex + "Event_WorldEventType", GameData.Event.WorldEventType);
        PlayerPrefs.SetInt("save" + SaveIndex + "Event_WorldEventSceneId", GameData.Event.WorldEventSceneId);
        PlayerPrefs.SetInt("save" + SaveIndex + "Event_WorldEventParam01", GameData.Event.WorldEventParam01);
        PlayerPrefs.SetInt("save" + SaveIndex + "Event_WorldEventParam02", GameData.Event.WorldEventParam02);
        PlayerPrefs.SetFloat("save" + SaveIndex + "Event_WorldEventLeftTime", GameData.Event.WorldEventLeftTime);
        PlayerPrefs.SetInt("save" + SaveIndex + "Event_KnockoutState", GameData.Event.KnockoutState);
        PlayerPrefs.SetInt("save" + SaveIndex + "Event_KnockoutLeftTime", GameData.Event.KnockoutLeftTime);
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Event_KnockoutNpcList_Round1", GameData.Event.KnockoutNpcList_Round1.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Event_KnockoutNpcList_Round2", GameData.Event.KnockoutNpcList_Round2.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Event_KnockoutNpcList_Round3", GameData.Event.KnockoutNpcList_Round3.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Event_KnockoutNpcList_Final", GameData.Event.KnockoutNpcList_Final.ToArray());
        //Scene
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Scene_SchoolId", GameData.Scene.SchoolId.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Scene_WorldEvent", GameData.Scene.WorldEvent.ToArray());
        //RandomShop
        PlayerPrefs.SetInt("save" + SaveIndex + "RandomShop_State", GameData.RandomShop.State);
        PlayerPrefs.SetFloat("save" + SaveIndex + "RandomShop_LeftTime", GameData.RandomShop.LeftTime);
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "RandomShop_ItemPrefabId", GameData.RandomShop.ItemPrefabId.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "RandomShop_Discount", GameData.RandomShop.Discount.ToArray());
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "RandomShop_Sold", GameData.RandomShop.Sold.ToArray());
        //Exorcist
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Exorcist_ExorcistId", GameData.Exorcist.ExorcistId);
        PlayerPrefs.SetFloat("save" + SaveIndex + "Exorcist_LeftTime", GameData.Exorcist.LeftTime);
        //Business
        PlayerPrefsX.SetIntArray("save" + SaveIndex + "Business_Businessman", GameData.Business.Businessman);
        PlayerPrefs.SetInt("save" + SaveIndex + "Business_State", GameData.Business.State);
        PlayerPrefs.SetFloat("save" + SaveIndex + "Business_LeftTime", GameData.Business.LeftTime);
    }

    /// <summary>
    /// Instance wrapper around Save that also shows a localized confirmation message through
    /// GameTip.
    /// </summary>
    public void SaveGame()
    {
        Save();
        GameTip.SystemMsg(LanguageBase.GetString(810));
    }

    /// <summary>
    /// Pads a saved list with zeros up to the length of its config table, so entries added to the
    /// config since the save was made start at 0. "Goal" pads Player.Goal to
    /// GameConfig.Goal.InfoId, "Management" pads StudyFinishState to
    /// GameConfig.ManagementStudy.NameId, and any other key does nothing. A list longer than its
    /// config is left as it is.
    /// </summary>
    public static void VerifyData(string data)
    {
        if (data == "Goal")//验证Goal的数据
        {
            for (int i = 0; i < GameConfig.Goal.InfoId.Length; i++)
            {
                if (GameData.Player.Goal.Count < i + 1)
                {
                    GameData.Player.Goal.Add(0);
                }
            }
        }
        else if (data == "Management")//验证管理命令数据
        {
            for (int i = 0; i < GameConfig.ManagementStudy.NameId.Length; i++)
            {
                if (GameData.Management.StudyFinishState.Count < i + 1)
                {
                    GameData.Management.StudyFinishState.Add(0);
                }
            }
        }
    }

    /// <summary>
    /// Reads back every per-slot key written by Save and replaces each list with a new one.
    /// InitOther must therefore run afterwards to reattach the containers, as Start does. Some data
    /// is repaired on the way in: Goal and StudyFinishState through VerifyData, OurItemsCount and
    /// killKunState padded to the config length, and disciples saved mid-fight set back to
    /// studying.
    /// </summary>
    public static void Load()
    {
        //player
        GameData.Player.FirstEnter = PlayerPrefs.GetInt("save" + SaveIndex + "FirstEnter");
        GameData.Player.Name = PlayerPrefs.GetString("save" + SaveIndex + "Name");
        // Needs a slot that Save has written. An absent key comes back from PlayerPrefs.GetString
        // as an empty string, and long.Parse rejects that with a FormatException.
        GameData.Player.Money = long.Parse(PlayerPrefs.GetString("save" + SaveIndex + "Money"));
        GameData.Player.AllMoney = long.Parse(PlayerPrefs.GetString("save" + SaveIndex + "AllMoney"));
        GameData.Player.EarnMoney = long.Parse(PlayerPrefs.GetString("save" + SaveIndex + "EarnMoney"));
        GameData.Player.MonthMoney = long.Parse(PlayerPrefs.GetString("save" + SaveIndex + "MonthMoney"));
        GameData.Player.LastYearMoney = long.Parse(PlayerPrefs.GetString("save" + SaveIndex + "LastYearMoney"));
        GameData.Player.YearMoney = long.Parse(PlayerPrefs.GetString("save" + SaveIndex + "YearMoney"));
        GameData.Player.Gem = PlayerPrefs.GetInt("save" + SaveIndex + "Gem");
        GameData.Player.AllGem = PlayerPrefs.GetInt("save" + SaveIndex + "AllGem");
        GameData.Player.AwardLeftTime = PlayerPrefs.GetInt("save" + SaveIndex + "AwardLeftTime");
        GameData.Player.ADAward_Time = PlayerPrefs.GetString("save" + SaveIndex + "ADAward_Time");
        GameData.Player.ADAward_TimeRecord = PlayerPrefs.GetString("save" + SaveIndex + "ADAward_TimeRecord");
        GameData.Player.ADAward_Count = PlayerPrefs.GetInt("save" + SaveIndex + "ADAward_Count");
        GameData.Player.ShareAwardLeft = PlayerPrefs.GetInt("save" + SaveIndex + "ShareAwardLeft");
        // VerifyData runs right after the list is assigned, so Goal always has an entry for every
        // configured goal.
        GameData.Player.Goal = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Goal"));
        VerifyData("Goal");
        GameData.Player.ChouLeftTime = PlayerPrefs.GetInt("save" + SaveIndex + "ChouLeftTime");
        GameData.Player.GuideTipIndex = PlayerPrefs.GetInt("save" + SaveIndex + "GuideTipIndex");
        GameData.Player.EventRecord = new List<string>(PlayerPrefsX.GetStringArray("save" + SaveIndex + "EventRecord"));
        GameData.Player.EventRecordType = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "EventRecordType"));
        GameData.Player.AllDone = PlayerPrefs.GetInt("save" + SaveIndex + "AllDone");
        GameData.Player.LeaveGame_Time = PlayerPrefs.GetString("save" + SaveIndex + "LeaveGame_Time");
        GameData.Player.GetFocusAward = PlayerPrefs.GetInt("save" + SaveIndex + "GetFocusAward");
        GameData.Player.ViewADCount = PlayerPrefs.GetInt("save" + SaveIndex + "ViewADCount");
        GameData.Player.Power = PlayerPrefs.GetInt("save" + SaveIndex + "Power");
        GameData.Player.OurItemsCount = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "OurItemsCount"));
        // Pads with zeros when the item table has grown since the save, so item ids added later
        // index safely; a longer saved list is kept unchanged.
        if (GameData.Player.OurItemsCount.Count < GameConfig.Item.NameId.Length)
        {
            var len = GameConfig.Item.NameId.Length - GameData.Player.OurItemsCount.Count;
            for (int i = 0; i < len; i++)
            {
                GameData.Player.OurItemsCount.Add(0);
            }
        }
        GameData.Player.TrainParam = PlayerPrefs.GetFloat("save" + SaveIndex + "TrainParam");
        GameData.Player.MortalInfluence = PlayerPrefs.GetFloat("save" + SaveIndex + "MortalInfluence");
        GameData.Player.Belief = PlayerPrefs.GetInt("save" + SaveIndex + "Belief");
        GameData.Player.NormalStudent = PlayerPrefs.GetInt("save" + SaveIndex + "NormalStudent");
        GameData.Player.RecruitStudentTime = PlayerPrefs.GetFloat("save" + SaveIndex + "RecruitStudentTime");
        GameData.Player.SelectStudentTime = PlayerPrefs.GetFloat("save" + SaveIndex + "SelectStudentTime");
        GameData.Player.Journalists = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Journalists"));
        GameData.Player.MaxStudentNum = PlayerPrefs.GetInt("save" + SaveIndex + "MaxStudentNum");
        GameData.Player.AddMaxStudentNum_State = PlayerPrefs.GetInt("save" + SaveIndex + "AddMaxStudentNum_State");
        GameData.Player.AddMaxStudentNum_LeftTime = PlayerPrefs.GetFloat("save" + SaveIndex + "AddMaxStudentNum_LeftTime");
        GameData.Player.ZhenUpgrade_LeftTime = PlayerPrefs.GetFloat("save" + SaveIndex + "ZhenUpgrade_LeftTime");
        GameData.Player.CloseStudy_CoolDownLeft = PlayerPrefs.GetInt("save" + SaveIndex + "CloseStudy_CoolDownLeft");
        GameData.Player.killKunState = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "killKunState"));
        // Same padding rule for the Kun states, one zero per missing KunList entry.
        if (GameData.Player.killKunState.Count < GameDefine.KunList.Length)
        {
            int num = GameDefine.KunList.Length - GameData.Player.killKunState.Count;
            for (int i = 0; i < num; i++)
            {
                GameData.Player.killKunState.Add(0);
            }
        }
        GameData.Player.GodBookSpace_State = PlayerPrefs.GetInt("save" + SaveIndex + "GodBookSpace_State");
        GameData.Player.GodBookSpace_LeftTime = PlayerPrefs.GetInt("save" + SaveIndex + "GodBookSpace_LeftTime");
        GameData.Player.GodBookSpace_ClickCount = PlayerPrefs.GetInt("save" + SaveIndex + "GodBookSpace_ClickCount");
        GameData.Player.GodBookSpace_StudentId = PlayerPrefs.GetInt("save" + SaveIndex + "GodBookSpace_StudentId");
        GameData.Player.RechargeReward01 = PlayerPrefs.GetString("save" + SaveIndex + "RechargeReward01");
        GameData.Player.RechargeReward02 = PlayerPrefs.GetString("save" + SaveIndex + "RechargeReward02");
        GameData.Player.Feisheng_Time = PlayerPrefs.GetInt("save" + SaveIndex + "Feisheng_Time");
        GameData.Player.Max_Power = PlayerPrefs.GetInt("save" + SaveIndex + "Max_Power");
        // Read from the shared key without a slot prefix, matching Save.
        GameData.Player.PayedOrderRecord = new List<string>(PlayerPrefsX.GetStringArray("PayedOrderRecord"));
        // Assigned as stored, so its length after loading is whatever was saved.
        GameData.Player.AdViewMark = PlayerPrefsX.GetIntArray("save" + SaveIndex + "AdViewMark");
        //Head
        GameData.Head.Name = PlayerPrefs.GetString("save" + SaveIndex + "Head_Name");
        GameData.Head.Energy = PlayerPrefs.GetInt("save" + SaveIndex + "Head_Energy");
        //Npc
        GameData.Npc.Name = new List<string>(PlayerPrefsX.GetStringArray("save" + SaveIndex + "Npc_Name"));
        GameData.Npc.Info = new List<string>(PlayerPrefsX.GetStringArray("save" + SaveIndex + "Npc_Info"));
        GameData.Npc.Sex = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Sex"));
        // Read from "Npc_prefabId" to match Save; the PrefabId column uses "Npc_PrefabId".
        GameData.Npc.IconId = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_prefabId"));
        GameData.Npc.State = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_State"));
        //临时解决Bug的，初始化世界时将全部战斗状态的弟子变回学习状态
        for (int i = 0; i < GameData.Npc.State.Count; i++)
        {
            // Every disciple saved in the fight state comes back studying, so no battle resumes
            // after a reload. InitOther applies the matching reset to school states.
            if (GameData.Npc.State[i] == GameConfig.NpcState_Fight)
            {
                GameData.Npc.State[i] = GameConfig.NpcState_Study;
            }
        }

        GameData.Npc.Level = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Level"));
        GameData.Npc.Exp = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Exp"));
        GameData.Npc.School = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_School"));
        GameData.Npc.Department = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Department"));
        GameData.Npc.Position = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Position"));
        GameData.Npc.Fabao01 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Fabao01"));
        GameData.Npc.Fabao02 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Fabao02"));
        GameData.Npc.Fabao03 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Fabao03"));
        GameData.Npc.Talent = new List<float>(PlayerPrefsX.GetFloatArray("save" + SaveIndex + "Npc_Talent"));
        GameData.Npc.CurLife = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_CurLife"));
        GameData.Npc.CurMana = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_CurMana"));
        GameData.Npc.MaxLife = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_MaxLife"));
        GameData.Npc.MaxMana = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_MaxMana"));
        GameData.Npc.Attack = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Attack"));
        GameData.Npc.Defence = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Defence"));
        GameData.Npc.Speed = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Speed"));
        GameData.Npc.Critical = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Critical"));
        GameData.Npc.Lifespan = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Lifespan"));
        GameData.Npc.Age = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Age"));
        GameData.Npc.Allegiance = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Allegiance"));
        GameData.Npc.Skill01 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Skill01"));
        GameData.Npc.Skill02 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Skill02"));
        GameData.Npc.Skill03 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Skill03"));
        GameData.Npc.Skill04 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Skill04"));
        GameData.Npc.Skill05 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Skill05"));
        GameData.Npc.Skill06 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Skill06"));
        GameData.Npc.Skill01Level = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Skill01Level"));
        GameData.Npc.Skill02Level = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Skill02Level"));
        GameData.Npc.Skill03Level = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Skill03Level"));
        GameData.Npc.Skill04Level = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Skill04Level"));
        GameData.Npc.Skill05Level = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Skill05Level"));
        GameData.Npc.Skill06Level = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Skill06Level"));
        GameData.Npc.Skill01Progress = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Skill01Progress"));
        GameData.Npc.Skill02Progress = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Skill02Progress"));
        GameData.Npc.Skill03Progress = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Skill03Progress"));
        GameData.Npc.Skill04Progress = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Skill04Progress"));
        GameData.Npc.Skill05Progress = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Skill05Progress"));
        GameData.Npc.Skill06Progress = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Skill06Progress"));
        GameData.Npc.Death = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Death"));
        GameData.Npc.Character01 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Character01"));
        GameData.Npc.Character02 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Character02"));
        GameData.Npc.Character03 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Character03"));
        GameData.Npc.SceneId = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_SceneId"));
        GameData.Npc.TargetSceneId = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_TargetSceneId"));
        GameData.Npc.TeachedTime = new List<float>(PlayerPrefsX.GetFloatArray("save" + SaveIndex + "Npc_TeachedTime"));
        GameData.Npc.OutsideState = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_OutsideState"));
        GameData.Npc.OutsideTime = new List<float>(PlayerPrefsX.GetFloatArray("save" + SaveIndex + "Npc_OutsideTime"));
        GameData.Npc.OutsideLeftTime = new List<float>(PlayerPrefsX.GetFloatArray("save" + SaveIndex + "Npc_OutsideLeftTime"));
        GameData.Npc.Buff01 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Buff01"));
        GameData.Npc.Buff02 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Buff02"));
        GameData.Npc.Buff03 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Buff03"));
        GameData.Npc.Buff04 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Buff04"));
        GameData.Npc.Buff05 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Buff05"));
        GameData.Npc.Buff06 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Buff06"));
        GameData.Npc.PrefabId = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_PrefabId"));
        GameData.Npc.Vip = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_Vip"));
        GameData.Npc.Pos_X = new List<float>(PlayerPrefsX.GetFloatArray("save" + SaveIndex + "Npc_Pos_X"));
        GameData.Npc.Pos_Y = new List<float>(PlayerPrefsX.GetFloatArray("save" + SaveIndex + "Npc_Pos_Y"));
        GameData.Npc.MapShow = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_MapShow"));
        GameData.Npc.NewStudent = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_NewStudent"));
        GameData.Npc.HeadIcon01 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_HeadIcon01"));
        GameData.Npc.HeadIcon02 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_HeadIcon02"));
        GameData.Npc.HeadIcon03 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_HeadIcon03"));
        GameData.Npc.HeadIcon04 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_HeadIcon04"));
        GameData.Npc.HeadIcon05 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_HeadIcon05"));
        GameData.Npc.HeadIcon06 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_HeadIcon06"));
        GameData.Npc.HeadIcon07 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_HeadIcon07"));
        GameData.Npc.FightExp = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Npc_FightExp"));
        //World
        GameData.World.Time = PlayerPrefsX.GetIntArray("save" + SaveIndex + "WorldTime");
        // WorldTimeGo indexes Time[0] and Time[1], so the stored WorldTime array needs both
        // entries.
        GameData.World.GodBook_School = PlayerPrefsX.GetIntArray("save" + SaveIndex + "GodBook_School");
        //News
        GameData.News.Info = new List<string>(PlayerPrefsX.GetStringArray("save" + SaveIndex + "News_Info"));
        GameData.News.State = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "News_State"));
        GameData.News.EffectType = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "News_EffectType"));
        GameData.News.Effect = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "News_Effect"));
        GameData.News.CreateTime = new List<string>(PlayerPrefsX.GetStringArray("save" + SaveIndex + "News_CreateTime"));
        GameData.News.EffectiveTime = new List<float>(PlayerPrefsX.GetFloatArray("save" + SaveIndex + "News_EffectiveTime"));
        //Buff
        GameData.Buff.LeftTime = new List<float>(PlayerPrefsX.GetFloatArray("save" + SaveIndex + "Buff_LeftTime"));
        GameData.Buff.BuffCount = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Buff_BuffCount"));
        GameData.Buff.PrefabId = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Buff_PrefabId"));
        GameData.Buff.NpcId = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Buff_NpcId"));
        GameData.Buff.Discard = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Buff_Discard"));
        //Management
        GameData.Management.HeadId = PlayerPrefs.GetInt("save" + SaveIndex + "Management_HeadId");
        // ElderId is assigned straight from the stored array, so the loops in
        // GetNpcManagementSpeedUp and the similar staff methods run over the stored length.
        GameData.Management.ElderId = PlayerPrefsX.GetIntArray("save" + SaveIndex + "Management_ElderId");
        GameData.Management.StudyPolicyId = PlayerPrefs.GetInt("save" + SaveIndex + "Management_StudyPolicyId");
        GameData.Management.StudyPolicyLeftTime = PlayerPrefs.GetFloat("save" + SaveIndex + "Management_StudyPolicyLeftTime");
        GameData.Management.StudyFinishState = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Management_StudyFinishState"));
        VerifyData("Management");
        GameData.Management.Record = new List<string>(PlayerPrefsX.GetStringArray("save" + SaveIndex + "Management_Record"));
        //Skill
        GameData.Skill.HeadId = PlayerPrefs.GetInt("save" + SaveIndex + "Skill_HeadId");
        GameData.Skill.ElderId = PlayerPrefsX.GetIntArray("save" + SaveIndex + "Skill_ElderId");
        GameData.Skill.StudyAffairsId = PlayerPrefs.GetInt("save" + SaveIndex + "Skill_StudyAffairsId");
        GameData.Skill.StudyAffairsLeftTime = PlayerPrefs.GetFloat("save" + SaveIndex + "Skill_StudyAffairsLeftTime");
        GameData.Skill.StudyLevel = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Skill_StudyLevel"));
        GameData.Skill.SkillName = new List<string>(PlayerPrefsX.GetStringArray("save" + SaveIndex + "Skill_SkillName"));
        GameData.Skill.ReplaceId = PlayerPrefs.GetInt("save" + SaveIndex + "Skill_ReplaceId");
        GameData.Skill.ReplaceToId = PlayerPrefs.GetInt("save" + SaveIndex + "Skill_ReplaceToId");
        GameData.Skill.ReplaceLeftTime = PlayerPrefs.GetFloat("save" + SaveIndex + "Skill_ReplaceLeftTime");
        GameData.Skill.LessonState = PlayerPrefs.GetInt("save" + SaveIndex + "Skill_LessonState");
        GameData.Skill.LessonLeftTime = PlayerPrefs.GetFloat("save" + SaveIndex + "Skill_LessonLeftTime");
        GameData.Skill.LessonCoolDown = PlayerPrefs.GetFloat("save" + SaveIndex + "Skill_LessonCoolDown");
        GameData.Skill.Record = new List<string>(PlayerPrefsX.GetStringArray("save" + SaveIndex + "Skill_Record"));
        //WeaponMaker
        GameData.WeaponMaker.HeadId = PlayerPrefs.GetInt("save" + SaveIndex + "WeaponMaker_HeadId");
        GameData.WeaponMaker.ElderId = PlayerPrefsX.GetIntArray("save" + SaveIndex + "WeaponMaker_ElderId");
        GameData.WeaponMaker.MakeId = PlayerPrefs.GetInt("save" + SaveIndex + "WeaponMaker_MakeId");
        GameData.WeaponMaker.LuckyItemCount = PlayerPrefs.GetInt("save" + SaveIndex + "WeaponMaker_LuckyItemCount");
        GameData.WeaponMaker.MakeLeftTime = PlayerPrefs.GetFloat("save" + SaveIndex + "WeaponMaker_MakeLeftTime");
        GameData.WeaponMaker.MakeCoolDown = PlayerPrefs.GetFloat("save" + SaveIndex + "WeaponMaker_MakeCoolDown");
        GameData.WeaponMaker.Lucky = PlayerPrefs.GetFloat("save" + SaveIndex + "WeaponMaker_Lucky");
        GameData.WeaponMaker.RecipeState = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "WeaponMaker_RecipeState"));
        GameData.WeaponMaker.MakeExp = PlayerPrefs.GetFloat("save" + SaveIndex + "WeaponMaker_MakeExp");
        GameData.WeaponMaker.Record = new List<string>(PlayerPrefsX.GetStringArray("save" + SaveIndex + "WeaponMaker_Record"));
        //Belief
        GameData.Belief.Info = new List<string>(PlayerPrefsX.GetStringArray("save" + SaveIndex + "Belief_Info"));
        GameData.Belief.State = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Belief_State"));
        GameData.Belief.Type = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Belief_Type"));
        GameData.Belief.Level = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Belief_Level"));
        GameData.Belief.MonsterId = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Belief_MonsterId"));
        GameData.Belief.LeftTime = new List<float>(PlayerPrefsX.GetFloatArray("save" + SaveIndex + "Belief_LeftTime"));
        GameData.Belief.NpcId = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Belief_NpcId"));
        GameData.Belief.ValidTime = new List<float>(PlayerPrefsX.GetFloatArray("save" + SaveIndex + "Belief_ValidTime"));
        //Herb
        GameData.Herb.HeadId = PlayerPrefs.GetInt("save" + SaveIndex + "Herb_HeadId");
        GameData.Herb.ElderId = PlayerPrefsX.GetIntArray("save" + SaveIndex + "Herb_ElderId");
        GameData.Herb.HerbLeftTime = PlayerPrefs.GetFloat("save" + SaveIndex + "Herb_HerbLeftTime");
        GameData.Herb.MaterialLevel = PlayerPrefs.GetInt("save" + SaveIndex + "Herb_MaterialLevel");
        GameData.Herb.MaterialCount = PlayerPrefs.GetInt("save" + SaveIndex + "Herb_MaterialCount");
        GameData.Herb.HerbProduceLefeTime = PlayerPrefs.GetFloat("save" + SaveIndex + "Herb_HerbProduceLefeTime");
        GameData.Herb.HerbLevel = PlayerPrefs.GetInt("save" + SaveIndex + "Herb_HerbLevel");
        GameData.Herb.HerbUpgradeState = PlayerPrefs.GetInt("save" + SaveIndex + "Herb_HerbUpgradeState");
        GameData.Herb.HerbUpgradeLefeTime = PlayerPrefs.GetFloat("save" + SaveIndex + "Herb_HerbUpgradeLefeTime");
        GameData.Herb.Record = new List<string>(PlayerPrefsX.GetStringArray("save" + SaveIndex + "Herb_Record"));
        //Schools
        GameData.Schools.NameId = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_NameId"));
        GameData.Schools.HeadId = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_HeadId"));
        GameData.Schools.Death = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_Death"));
        GameData.Schools.State = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_State"));
        GameData.Schools.ForbidGoout = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_ForbidGoout"));
        GameData.Schools.Power = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_Power"));
        GameData.Schools.ZhenLevel = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_ZhenLevel"));
        GameData.Schools.ZhenLife = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_ZhenLife"));
        GameData.Schools.ZhenState = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_ZhenState"));
        GameData.Schools.SceneId = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_SceneId"));
        GameData.Schools.Goodness = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_Goodness"));
        GameData.Schools.PolicyType = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_PolicyType"));
        GameData.Schools.Relation01 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_Relation01"));
        GameData.Schools.Relation02 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_Relation02"));
        GameData.Schools.Relation03 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_Relation03"));
        GameData.Schools.Relation04 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_Relation04"));
        GameData.Schools.Relation05 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_Relation05"));
        GameData.Schools.Relation06 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_Relation06"));
        GameData.Schools.Help01 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_Help01"));
        GameData.Schools.Help02 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_Help02"));
        GameData.Schools.Help03 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_Help03"));
        GameData.Schools.Help04 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_Help04"));
        GameData.Schools.Help05 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_Help05"));
        GameData.Schools.Help06 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_Help06"));
        GameData.Schools.GodBook01 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_GodBook01"));
        GameData.Schools.GodBook02 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_GodBook02"));
        GameData.Schools.GodBook03 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_GodBook03"));
        GameData.Schools.GodBook04 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_GodBook04"));
        GameData.Schools.GodBook05 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_GodBook05"));
        GameData.Schools.GodBook06 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_GodBook06"));
        GameData.Schools.GodBook07 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_GodBook07"));
        GameData.Schools.GodBook08 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_GodBook08"));
        GameData.Schools.GodBook09 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_GodBook09"));
        GameData.Schools.EnemySchoolId = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_EnemySchoolId"));
        GameData.Schools.BattleCoolDown = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_BattleCoolDown"));
        GameData.Schools.CreateYear = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_CreateYear"));
        GameData.Schools.WorldEvent_ArmyPower = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_WorldEvent_ArmyPower"));
        GameData.Schools.WorldEvent_ArmyState = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_WorldEvent_ArmyState"));
        GameData.Schools.WorldEvent_Gain = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Schools_WorldEvent_Gain"));
        GameData.Schools.WorldEvent_ArmyArriveLeftTime = new List<float>(PlayerPrefsX.GetFloatArray("save" + SaveIndex + "Schools_WorldEvent_ArmyArriveLeftTime"));
        //Event
        GameData.Event.SchoolDreamland_State = PlayerPrefs.GetInt("save" + SaveIndex + "Event_SchoolDreamland_State");
        GameData.Event.SchoolDreamland_LeftTime = PlayerPrefs.GetFloat("save" + SaveIndex + "Event_SchoolDreamland_LeftTime");
        GameData.Event.WorldEventType = PlayerPrefs.GetInt("save" + SaveIndex + "Event_WorldEventType");
        GameData.Event.WorldEventSceneId = PlayerPrefs.GetInt("save" + SaveIndex + "Event_WorldEventSceneId");
        GameData.Event.WorldEventParam01 = PlayerPrefs.GetInt("save" + SaveIndex + "Event_WorldEventParam01");
        GameData.Event.WorldEventParam02 = PlayerPrefs.GetInt("save" + SaveIndex + "Event_WorldEventParam02");
        GameData.Event.WorldEventLeftTime = PlayerPrefs.GetFloat("save" + SaveIndex + "Event_WorldEventLeftTime");
        GameData.Event.KnockoutState = PlayerPrefs.GetInt("save" + SaveIndex + "Event_KnockoutState");
        GameData.Event.KnockoutLeftTime = PlayerPrefs.GetInt("save" + SaveIndex + "Event_KnockoutLeftTime");
        GameData.Event.KnockoutNpcList_Round1 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Event_KnockoutNpcList_Round1"));
        GameData.Event.KnockoutNpcList_Round2 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Event_KnockoutNpcList_Round2"));
        GameData.Event.KnockoutNpcList_Round3 = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Event_KnockoutNpcList_Round3"));
        GameData.Event.KnockoutNpcList_Final = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Event_KnockoutNpcList_Final"));
        //Scene
        GameData.Scene.SchoolId = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Scene_SchoolId"));
        GameData.Scene.WorldEvent = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "Scene_WorldEvent"));
        //RandomShop
        GameData.RandomShop.State = PlayerPrefs.GetInt("save" + SaveIndex + "RandomShop_State");
        GameData.RandomShop.LeftTime = PlayerPrefs.GetFloat("save" + SaveIndex + "RandomShop_LeftTime");
        GameData.RandomShop.ItemPrefabId = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "RandomShop_ItemPrefabId"));
        GameData.RandomShop.Discount = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "RandomShop_Discount"));
        GameData.RandomShop.Sold = new List<int>(PlayerPrefsX.GetIntArray("save" + SaveIndex + "RandomShop_Sold"));
        //Exorcist
        GameData.Exorcist.ExorcistId = PlayerPrefsX.GetIntArray("save" + SaveIndex + "Exorcist_ExorcistId");
        GameData.Exorcist.LeftTime = PlayerPrefs.GetFloat("save" + SaveIndex + "Exorcist_LeftTime");
        //Business
        GameData.Business.Businessman = PlayerPrefsX.GetIntArray("save" + SaveIndex + "Business_Businessman");
        GameData.Business.State = PlayerPrefs.GetInt("save" + SaveIndex + "Business_State");
        GameData.Business.LeftTime = PlayerPrefs.GetFloat("save" + SaveIndex + "Business_LeftTime");

    }

    /// <summary>
    /// Resets every persistent field to new-game defaults, giving each list a fresh instance, but
    /// does not build the containers or scene buckets; InitOther(true) must follow, as NewSave
    /// does. Lists seeded from GameConfig arrays are copied through the List constructor, so later
    /// edits never change the config arrays or another column.
    /// </summary>
    public static void InitData()
    {
        //player
        GameData.Player.FirstEnter = 0;
        GameData.Player.Name = "凌霄阁";
        GameData.Player.Money = GameDefine.startMoney;
        GameData.Player.AllMoney = 0;
        GameData.Player.PayedOrderRecord = new List<string>(PlayerPrefsX.GetStringArray("PayedOrderRecord"));//全局订单记录，新档也要保留
        GameData.Player.EarnMoney = 0;
        GameData.Player.MonthMoney = 0;
        GameData.Player.LastYearMoney = 0;
        GameData.Player.YearMoney = 0;
        GameData.Player.Gem = GameDefine.startGem;
        GameData.Player.AllGem = 0;
        // Adds the gems tracked under the unprefixed "leftgem" preference to startGem, clamped by
        // maxGem, so gems recorded through SetAllGem carry into each new save.
        SetGem2(PlayerPrefs.GetInt("leftgem"));
        GameData.Player.AwardLeftTime = GameDefine.awardTime;
        GameData.Player.ADAward_Time = string.Empty;
        GameData.Player.ADAward_TimeRecord = string.Empty;
        GameData.Player.ADAward_Count = 0;
        GameData.Player.ShareAwardLeft = GameDefine.shareAwardTimes;
        // Starts from a copy of GameConfig.Goal.InitGoal rather than zeros; Load later pads it
        // through VerifyData.
        GameData.Player.Goal = new List<int>(GameConfig.Goal.InitGoal);
        GameData.Player.ChouLeftTime = GameDefine.ChouTime;
        GameData.Player.GuideTipIndex = 0;
        GameData.Player.EventRecord = new List<string>();
        GameData.Player.EventRecordType = new List<int>();
        GameData.Player.AllDone = 0;
        GameData.Player.LeaveGame_Time = string.Empty;
        GameData.Player.GetFocusAward = 0;
        GameData.Player.ViewADCount = 0;
        GameData.Player.Power = 0;
        GameData.Player.OurItemsCount = new List<int>();//物品数量
        for (int i = 0; i < GameConfig.Item.NameId.Length; i++)
        {
            GameData.Player.OurItemsCount.Add(0);
        }
        GameData.Player.TrainParam = 1.0f;//训练总系数
        GameData.Player.MortalInfluence = 1.0f;//影响力总系数
        GameData.Player.Belief = 0;//信念
        GameData.Player.NormalStudent = 0;//普通弟子
        GameData.Player.RecruitStudentTime = 0;
        GameData.Player.SelectStudentTime = 0;
        GameData.Player.Journalists = new List<int>();//记者
        GameData.Player.MaxStudentNum = GameDefine.InitMaxStudentNum;//最大弟子数
        GameData.Player.AddMaxStudentNum_State = 0;//增加最大弟子数状态
        GameData.Player.AddMaxStudentNum_LeftTime = 0;//增加最大弟子数剩余时间
        GameData.Player.ZhenUpgrade_LeftTime = 0;//升级真气剩余时间
        GameData.Player.CloseStudy_CoolDownLeft = 0;//闭关修炼冷却剩余时间
        GameData.Player.killKunState = new List<int>();//击杀鲲状态:0等待击杀，1击杀中，2冷却中
        for (int i = 0; i < GameDefine.KunList.Length; i++)
        {
            GameData.Player.killKunState.Add(0);
        }
        GameData.Player.GodBookSpace_State = 2;//书空状态
        GameData.Player.GodBookSpace_LeftTime = GameDefine.GodBookSpace_CoolDown;//书空已更新秘籍冷却时间
        GameData.Player.GodBookSpace_ClickCount = 0;//书空已更新秘籍的学生的点击次
        GameData.Player.GodBookSpace_StudentId = -1;//绝密等书空已更新秘籍的学生d
        GameData.Player.RechargeReward01 = string.Empty;
        GameData.Player.RechargeReward02 = string.Empty;
        GameData.Player.Feisheng_Time = -1;//已飞升几次
        GameData.Player.Max_Power = -1;//历史最高实力

        GameData.Player.AdViewMark = new int[] { 0, 0, 0 };
        //Head
        GameData.Head.Name = "???";
        GameData.Head.Energy = GameDefine.Head_MaxEnergy;
        //Npc
        GameData.Npc.Name = new List<string>();
        GameData.Npc.Info = new List<string>();
        GameData.Npc.Sex = new List<int>();
        GameData.Npc.IconId = new List<int>();
        GameData.Npc.State = new List<int>();
        GameData.Npc.Level = new List<int>();
        GameData.Npc.Exp = new List<int>();
        GameData.Npc.School = new List<int>();
        GameData.Npc.Department = new List<int>();
        GameData.Npc.Position = new List<int>();
        GameData.Npc.Fabao01 = new List<int>();
        GameData.Npc.Fabao02 = new List<int>();
        GameData.Npc.Fabao03 = new List<int>();
        GameData.Npc.Talent = new List<float>();
        GameData.Npc.CurLife = new List<int>();
        GameData.Npc.CurMana = new List<int>();
        GameData.Npc.MaxLife = new List<int>();
        GameData.Npc.MaxMana = new List<int>();
        GameData.Npc.Attack = new List<int>();
        GameData.Npc.Defence = new List<int>();
        GameData.Npc.Speed = new List<int>();
        GameData.Npc.Critical = new List<int>();
        GameData.Npc.Lifespan = new List<int>();
        GameData.Npc.Age = new List<int>();
        GameData.Npc.Allegiance = new List<int>();
        GameData.Npc.Skill01 = new List<int>();
        GameData.Npc.Skill02 = new List<int>();
        GameData.Npc.Skill03 = new List<int>();
        GameData.Npc.Skill04 = new List<int>();
        GameData.Npc.Skill05 = new List<int>();
        GameData.Npc.Skill06 = new List<int>();
        GameData.Npc.Skill01Level = new List<int>();
        GameData.Npc.Skill02Level = new List<int>();
        GameData.Npc.Skill03Level = new List<int>();
        GameData.Npc.Skill04Level = new List<int>();
        GameData.Npc.Skill05Level = new List<int>();
        GameData.Npc.Skill06Level = new List<int>();
        GameData.Npc.Skill01Progress = new List<int>();
        GameData.Npc.Skill02Progress = new List<int>();
        GameData.Npc.Skill03Progress = new List<int>();
        GameData.Npc.Skill04Progress = new List<int>();
        GameData.Npc.Skill05Progress = new List<int>();
        GameData.Npc.Skill06Progress = new List<int>();
        GameData.Npc.Death = new List<int>();
        GameData.Npc.Character01 = new List<int>();
        GameData.Npc.Character02 = new List<int>();
        GameData.Npc.Character03 = new List<int>();
        GameData.Npc.SceneId = new List<int>();
        GameData.Npc.TargetSceneId = new List<int>();
        GameData.Npc.TeachedTime = new List<float>();
        GameData.Npc.OutsideState = new List<int>();
        GameData.Npc.OutsideTime = new List<float>();
        GameData.Npc.OutsideLeftTime = new List<float>();
        GameData.Npc.Buff01 = new List<int>();
        GameData.Npc.Buff02 = new List<int>();
        GameData.Npc.Buff03 = new List<int>();
        GameData.Npc.Buff04 = new List<int>();
        GameData.Npc.Buff05 = new List<int>();
        GameData.Npc.Buff06 = new List<int>();
        GameData.Npc.PrefabId = new List<int>();
        GameData.Npc.Vip = new List<int>();
        GameData.Npc.Pos_X = new List<float>();
        GameData.Npc.Pos_Y = new List<float>();
        GameData.Npc.MapShow = new List<int>();
        GameData.Npc.NewStudent = new List<int>();
        GameData.Npc.HeadIcon01 = new List<int>();
        GameData.Npc.HeadIcon02 = new List<int>();
        GameData.Npc.HeadIcon03 = new List<int>();
        GameData.Npc.HeadIcon04 = new List<int>();
        GameData.Npc.HeadIcon05 = new List<int>();
        GameData.Npc.HeadIcon06 = new List<int>();
        GameData.Npc.HeadIcon07 = new List<int>();
        GameData.Npc.FightExp = new List<int>();
        //World
        GameData.World.Time = new int[] { 1, 1 };
        GameData.World.GodBook_School = new int[] { 0, 1, 2, 3, 4, 5, -1, -1, -1 };
        //News
        GameData.News.Info = new List<string>();//内容
        GameData.News.State = new List<int>();//状态：0已生效，1已失效
        GameData.News.EffectType = new List<int>();//加成类型：1修炼速度，2法宝制作成功率，3炼药速度，4悬赏成功时间
        GameData.News.Effect = new List<int>();//加成值
        GameData.News.CreateTime = new List<string>();//生成时间
        GameData.News.EffectiveTime = new List<float>();//生效时长
        //Buff
        GameData.Buff.LeftTime = new List<float>();
        GameData.Buff.BuffCount = new List<int>();
        GameData.Buff.PrefabId = new List<int>();
        GameData.Buff.NpcId = new List<int>();
        GameData.Buff.Discard = new List<int>();
        //Management
        GameData.Management.HeadId = -1;//校务长老
        GameData.Management.ElderId = new int[] { -1, -1 };//校务员
        GameData.Management.StudyPolicyId = -1;//当前学习政策
        GameData.Management.StudyPolicyLeftTime = -1;//学习政策剩余时间
        GameData.Management.StudyFinishState = new List<int>(GameConfig.ManagementStudy.InitUnlock);//学习政策完成状态
        GameData.Management.Record = new List<string>();//记录数据
        //Skill
        GameData.Skill.HeadId = -1;//传功长老
        GameData.Skill.ElderId = new int[] { -1, -1, -1 };//传功授业
        GameData.Skill.StudyAffairsId = -1;//传授对象
        GameData.Skill.StudyAffairsLeftTime = -1;//正在传授时间
        GameData.Skill.StudyLevel = new List<int>(GameConfig.Skill.InitUnlock);//功法武学等级
        GameData.Skill.SkillName = new List<string>();//技能名字
        // Fills one localized name per configured skill in the current language. The names are
        // saved as text, so a loaded slot shows them as they were saved; this file does not
        // localize them again.
        for (int i = 0; i < GameConfig.Skill.NameId.Length; i++)
        {
            GameData.Skill.SkillName.Add(LanguageBase.GetString(GameConfig.Skill.NameId[i]));
        }
        GameData.Skill.ReplaceId = -1;//更新功法:原功
        GameData.Skill.ReplaceToId = -1;//更新功法:目标功
        GameData.Skill.ReplaceLeftTime = -1;//更新剩余时间
        GameData.Skill.LessonState = -1;//松懈懈怠状态
        GameData.Skill.LessonLeftTime = 0;//松懈懈怠剩余时间
        GameData.Skill.LessonCoolDown = 0;//松懈懈怠冷却时间
        GameData.Skill.Record = new List<string>();//记录数据
        //WeaponMaker
        GameData.WeaponMaker.HeadId = -1;//锻造长老
        GameData.WeaponMaker.ElderId = new int[] { -1, -1, -1 };//长老助手
        GameData.WeaponMaker.MakeId = -1;//制作兵器的Id
        GameData.WeaponMaker.LuckyItemCount = 0;//放置的幸运兵器数量
        GameData.WeaponMaker.MakeLeftTime = 0;//制作兵器剩余时间
        GameData.WeaponMaker.MakeCoolDown = 0;//制作冷却时间
        GameData.WeaponMaker.Lucky = 0;//幸运值
        GameData.WeaponMaker.RecipeState = new List<int>(GameConfig.WeaponMaker.InitUpgradedUnlock);//研究状态
        GameData.WeaponMaker.MakeExp = 0;//锻造经验
        GameData.WeaponMaker.Record = new List<string>();//记录数据
        //Belief
        GameData.Belief.Info = new List<string>();
        GameData.Belief.State = new List<int>();
        GameData.Belief.Type = new List<int>();
        GameData.Belief.Level = new List<int>();
        GameData.Belief.MonsterId = new List<int>();
        GameData.Belief.LeftTime = new List<float>();
        GameData.Belief.NpcId = new List<int>();
        GameData.Belief.ValidTime = new List<float>();
        //Herb
        GameData.Herb.HeadId = -1;//育灵长老
        GameData.Herb.ElderId = new int[] { -1, -1, -1 };//育灵助手
        GameData.Herb.HerbLeftTime = GameDefine.Herb_PlantNeedTime;//下次种灵草剩余时间
        GameData.Herb.MaterialLevel = -1;//收集对应灵材
        GameData.Herb.MaterialCount = 0;//灵材间可收集的数量
        GameData.Herb.HerbProduceLefeTime = -1;//灵材催熟剩余时间
        GameData.Herb.HerbLevel = 0;//灵草级别
        GameData.Herb.HerbUpgradeState = 0;//灵草升级状态
        GameData.Herb.HerbUpgradeLefeTime = -1;//灵草升级剩余时间
        GameData.Herb.Record = new List<string>();//记录数据
        //Schools
        GameData.Schools.NameId = new List<int>(GameConfig.School.Init);
        GameData.Schools.HeadId = new List<int>(GameConfig.School.InitOther);
        GameData.Schools.Death = new List<int>(GameConfig.School.Init);
        GameData.Schools.State = new List<int>(GameConfig.School.Init);
        GameData.Schools.ForbidGoout = new List<int>(GameConfig.School.Init);
        GameData.Schools.Power = new List<int>(GameConfig.School.Init);
        GameData.Schools.ZhenLevel = new List<int>(GameConfig.School.Init);
        GameData.Schools.ZhenLife = new List<int>(GameConfig.School.Init);
        GameData.Schools.ZhenState = new List<int>(GameConfig.School.Init);
        GameData.Schools.SceneId = new List<int>(GameConfig.School.InitOther);
        GameData.Schools.Goodness = new List<int>(GameConfig.School.Init);
        GameData.Schools.PolicyType = new List<int>(GameConfig.School.Init);
        GameData.Schools.Relation01 = new List<int>(GameConfig.School.InitRelation[0]);
        GameData.Schools.Relation02 = new List<int>(GameConfig.School.InitRelation[1]);
        GameData.Schools.Relation03 = new List<int>(GameConfig.School.InitRelation[2]);
        GameData.Schools.Relation04 = new List<int>(GameConfig.School.InitRelation[3]);
        GameData.Schools.Relation05 = new List<int>(GameConfig.School.InitRelation[4]);
        GameData.Schools.Relation06 = new List<int>(GameConfig.School.InitRelation[5]);
        GameData.Schools.Help01 = new List<int>(GameConfig.School.Init);
        GameData.Schools.Help02 = new List<int>(GameConfig.School.Init);
        GameData.Schools.Help03 = new List<int>(GameConfig.School.Init);
        GameData.Schools.Help04 = new List<int>(GameConfig.School.Init);
        GameData.Schools.Help05 = new List<int>(GameConfig.School.Init);
        GameData.Schools.Help06 = new List<int>(GameConfig.School.Init);
        GameData.Schools.GodBook01 = new List<int>(GameConfig.School.Init);
        GameData.Schools.GodBook02 = new List<int>(GameConfig.School.Init);
        GameData.Schools.GodBook03 = new List<int>(GameConfig.School.Init);
        GameData.Schools.GodBook04 = new List<int>(GameConfig.School.Init);
        GameData.Schools.GodBook05 = new List<int>(GameConfig.School.Init);
        GameData.Schools.GodBook06 = new List<int>(GameConfig.School.Init);
        GameData.Schools.GodBook07 = new List<int>(GameConfig.School.Init);
        GameData.Schools.GodBook08 = new List<int>(GameConfig.School.Init);
        GameData.Schools.GodBook09 = new List<int>(GameConfig.School.Init);
        GameData.Schools.EnemySchoolId = new List<int>(GameConfig.School.InitOther);
        GameData.Schools.BattleCoolDown = new List<int>(GameConfig.School.Init);
        GameData.Schools.CreateYear = new List<int>(GameConfig.School.Init);
        GameData.Schools.Power = new List<int>(GameConfig.School.Init);
        GameData.Schools.WorldEvent_ArmyPower = new List<int>(GameConfig.School.Init);
        GameData.Schools.WorldEvent_ArmyState = new List<int>(GameConfig.School.InitOther);
        GameData.Schools.WorldEvent_Gain = new List<int>(GameConfig.School.Init);
        GameData.Schools.WorldEvent_ArmyArriveLeftTime = new List<float>(GameConfig.School.InitFloat);
        //Event
        GameData.Event.SchoolDreamland_State = 0;
        GameData.Event.SchoolDreamland_LeftTime = -1;
        GameData.Event.WorldEventType = -1;
        GameData.Event.WorldEventSceneId = 0;
        GameData.Event.WorldEventParam01 = 0;
        GameData.Event.WorldEventParam02 = 0;
        GameData.Event.WorldEventLeftTime = -1;
        GameData.Event.KnockoutState = -1;
        GameData.Event.KnockoutLeftTime = -1;
        GameData.Event.KnockoutNpcList_Round1 = new List<int>();
        GameData.Event.KnockoutNpcList_Round2 = new List<int>();
        GameData.Event.KnockoutNpcList_Round3 = new List<int>();
        GameData.Event.KnockoutNpcList_Final = new List<int>();
        //Scene
        GameData.Scene.SchoolId = new List<int>(GameConfig.Scene.InitSchool);
        GameData.Scene.WorldEvent = new List<int>(GameConfig.Scene.InitEvent);
        //RandomShop
        GameData.RandomShop.State = 0;
        GameData.RandomShop.LeftTime = 0;
        GameData.RandomShop.ItemPrefabId = new List<int>();
        GameData.RandomShop.Discount = new List<int>();
        GameData.RandomShop.Sold = new List<int>();
        //Exorcist
        GameData.Exorcist.ExorcistId = new int[] { -1, -1 };
        GameData.Exorcist.LeftTime = GameDefine.ExorcistNeedTime;
        //Business
        GameData.Business.Businessman = new int[] { -1, -1 };
        GameData.Business.State = 0;
        GameData.Business.LeftTime = GameDefine.BusinessTime;
    }

    /// <summary>
    /// Rebuilds the derived data after InitData or Load. It points the containers at the current
    /// column lists, files disciples into the scene buckets, and ranks school power. It resets
    /// school battle states, and runs the one-time head migration. With first set, it also hands
    /// out the starting items.
    /// </summary>
    public static void InitOther(bool first)
    {
        // BattleIndex is session-only, so each start begins with an empty battle queue.
        GameData.Player.BattleIndex = new List<int>();
        //Npc
        GameData.Npc.Fabao = new List<List<int>>();
        // Each container is replaced, not cleared, and then filled with references to the current
        // columns. Order sets the slot numbers: Fabao[0] is Fabao01, Skill[0] is Skill01, and so
        // on. GetNpcsPower and the migration below depend on that order.
        GameData.Npc.Skill = new List<List<int>>();
        GameData.Npc.SkillLevel = new List<List<int>>();
        GameData.Npc.SkillProgress = new List<List<int>>();
        GameData.Npc.Buff = new List<List<int>>();
        GameData.Npc.HeadIcon = new List<List<int>>();
        GameData.Npc.Character = new List<List<int>>();
        //Schools
        GameData.Schools.Relation = new List<List<int>>();
        GameData.Schools.Help = new List<List<int>>();
        GameData.Schools.GodBook = new List<List<int>>();

        GameData.Npc.Fabao.Add(GameData.Npc.Fabao01);
        GameData.Npc.Fabao.Add(GameData.Npc.Fabao02);
        GameData.Npc.Fabao.Add(GameData.Npc.Fabao03);
        GameData.Npc.Skill.Add(GameData.Npc.Skill01);
        GameData.Npc.Skill.Add(GameData.Npc.Skill02);
        GameData.Npc.Skill.Add(GameData.Npc.Skill03);
        GameData.Npc.Skill.Add(GameData.Npc.Skill04);
        GameData.Npc.Skill.Add(GameData.Npc.Skill05);
        GameData.Npc.Skill.Add(GameData.Npc.Skill06);
        GameData.Npc.SkillLevel.Add(GameData.Npc.Skill01Level);
        GameData.Npc.SkillLevel.Add(GameData.Npc.Skill02Level);
        GameData.Npc.SkillLevel.Add(GameData.Npc.Skill03Level);
        GameData.Npc.SkillLevel.Add(GameData.Npc.Skill04Level);
        GameData.Npc.SkillLevel.Add(GameData.Npc.Skill05Level);
        GameData.Npc.SkillLevel.Add(GameData.Npc.Skill06Level);
        GameData.Npc.SkillProgress.Add(GameData.Npc.Skill01Progress);
        GameData.Npc.SkillProgress.Add(GameData.Npc.Skill02Progress);
        GameData.Npc.SkillProgress.Add(GameData.Npc.Skill03Progress);
        GameData.Npc.SkillProgress.Add(GameData.Npc.Skill04Progress);
        GameData.Npc.SkillProgress.Add(GameData.Npc.Skill05Progress);
        GameData.Npc.SkillProgress.Add(GameData.Npc.Skill06Progress);
        GameData.Npc.Buff.Add(GameData.Npc.Buff01);
        GameData.Npc.Buff.Add(GameData.Npc.Buff02);
        GameData.Npc.Buff.Add(GameData.Npc.Buff03);
        GameData.Npc.Buff.Add(GameData.Npc.Buff04);
        GameData.Npc.Buff.Add(GameData.Npc.Buff05);
        GameData.Npc.Buff.Add(GameData.Npc.Buff06);
        GameData.Npc.HeadIcon.Add(GameData.Npc.HeadIcon01);
        GameData.Npc.HeadIcon.Add(GameData.Npc.HeadIcon02);
        GameData.Npc.HeadIcon.Add(GameData.Npc.HeadIcon03);
        GameData.Npc.HeadIcon.Add(GameData.Npc.HeadIcon04);
        GameData.Npc.HeadIcon.Add(GameData.Npc.HeadIcon05);
        GameData.Npc.HeadIcon.Add(GameData.Npc.HeadIcon06);
        GameData.Npc.HeadIcon.Add(GameData.Npc.HeadIcon07);
        GameData.Npc.Character.Add(GameData.Npc.Character01);
        GameData.Npc.Character.Add(GameData.Npc.Character02);
        GameData.Npc.Character.Add(GameData.Npc.Character03);
        GameData.Schools.Relation.Add(GameData.Schools.Relation01);
        GameData.Schools.Relation.Add(GameData.Schools.Relation02);
        GameData.Schools.Relation.Add(GameData.Schools.Relation03);
        GameData.Schools.Relation.Add(GameData.Schools.Relation04);
        GameData.Schools.Relation.Add(GameData.Schools.Relation05);
        GameData.Schools.Relation.Add(GameData.Schools.Relation06);
        GameData.Schools.Help.Add(GameData.Schools.Help01);
        GameData.Schools.Help.Add(GameData.Schools.Help02);
        GameData.Schools.Help.Add(GameData.Schools.Help03);
        GameData.Schools.Help.Add(GameData.Schools.Help04);
        GameData.Schools.Help.Add(GameData.Schools.Help05);
        GameData.Schools.Help.Add(GameData.Schools.Help06);
        GameData.Schools.GodBook.Add(GameData.Schools.GodBook01);
        GameData.Schools.GodBook.Add(GameData.Schools.GodBook02);
        GameData.Schools.GodBook.Add(GameData.Schools.GodBook03);
        GameData.Schools.GodBook.Add(GameData.Schools.GodBook04);
        GameData.Schools.GodBook.Add(GameData.Schools.GodBook05);
        GameData.Schools.GodBook.Add(GameData.Schools.GodBook06);
        GameData.Schools.GodBook.Add(GameData.Schools.GodBook07);
        GameData.Schools.GodBook.Add(GameData.Schools.GodBook08);
        GameData.Schools.GodBook.Add(GameData.Schools.GodBook09);


        if (first)//第一次开始游戏，发放初始物品
        {
            // Only on a brand-new save: Settings.InitShare runs and fixed item ids get their
            // starting counts. Those ids must exist in OurItemsCount, which InitData sized to the
            // item table.
            Settings.InitShare();

            GameData.Player.OurItemsCount[41] = 8;
            GameData.Player.OurItemsCount[0] = 5;
            GameData.Player.OurItemsCount[3] = 1;
            GameData.Player.OurItemsCount[27] = 8;
            GameData.Player.OurItemsCount[42] = 6;
            GameData.Player.OurItemsCount[48] = 2;
        }
        // The scene buckets are never saved, so they are rebuilt from the disciple columns on
        // every start.
        InitSceneNpcList();
        // The rank is computed from the freshly loaded or initialized data and stored on GameLogic
        // for later reads.
        GameLogic.SchoolPowerRank = Base.GetSchoolPowerRank();
        // Any school for which Base.GetSchoolBattleState reports 2 is set back to state 1.
        // Together with the fight-state reset in Load, this keeps battles from carrying over into
        // a new session.
        for (int i = 0; i < GameData.Schools.NameId.Count; i++)
        {
            //兼容老版本存档，增加对战门派状态修正
            if (Base.GetSchoolBattleState(i) == 2)
            {
                GameData.Schools.State[i] = 1;
            }
        }

        // One-time migration guarded by the "Player_AllDone" preference. That key has no slot
        // prefix, so once any slot with AllDone 1 passes through here, later starts on every slot
        // skip this block.
        if (PlayerPrefs.GetString("Player_AllDone") != "yes")
        {
            //增加最新的掌门职位数据, 将掌门改为正式弟子，修改初始属性
            int headId = GameData.Schools.HeadId[0];
            // Applies only when the player school has a head and this slot's AllDone is 1. The
            // head is revived if dead, given fixed icon and position values, and placed studying
            // at the school's own scene.
            if (headId > -1 && GameData.Player.AllDone == 1)
            {
                //死亡掌门复活
                if (GameData.Npc.Death[headId] == 1) { GameData.Npc.Death[headId] = 0; }

                GameData.Npc.IconId[headId] = GameDefine.HeadIconId;
                GameData.Npc.Position[headId] = 3;

                GameData.Npc.SceneId[headId] = GameData.Schools.SceneId[0];
                GameData.Npc.State[headId] = GameConfig.NpcState_Study;

                // headMinLevel is the minimum level the head is raised to. headSkills collects the
                // skills to equip from the unlocked skills (StudyLevel above 0). headSkills[0] ends
                // up as the last type-0 skill, and keeps 0 if there is none. headSkills[1] is the
                // first type-1 skill, and headSkills[2] the last of the later type-1 ones.
                // headSkills[3] is the last type-2 skill. For example, unlocked type-1 skills 4, 7
                // and 9 give headSkills[1] = 4 and headSkills[2] = 9.
                int headMinLevel = 5;
                int[] headSkills = new int[] { 0, -1, -1, -1 };
                for (int i = 0; i < GameData.Skill.StudyLevel.Count; i++)
                {
                    if (GameData.Skill.StudyLevel[i] > 0)
                    {
                        if (GameConfig.Skill.Type[i] == 0)
                        {
                            headSkills[0] = i;
                        }
                        else if (GameConfig.Skill.Type[i] == 1)
                        {
                            if (headSkills[1] == -1)
                            {
                                headSkills[1] = i;//施救招式
                            }
                            else
                            {
                                headSkills[2] = i;//施救武技
                            }
                        }
                        else if (GameConfig.Skill.Type[i] == 2)
                        {
                            headSkills[3] = i;//临时buff
                        }
                    }
                }

                //更新技能
                GameData.Npc.Skill[0][headId] = headSkills[0];
                // Slots 1 to 3 get their skill and at least level 1, because the level is used as
                // an index into the per-level effect rows. Slot 0 gets its level only through the
                // level raise below.
                GameData.Npc.Skill[1][headId] = headSkills[1];
                if (GameData.Npc.SkillLevel[1][headId] < 1) { GameData.Npc.SkillLevel[1][headId] = 1; }
                GameData.Npc.Skill[2][headId] = headSkills[2];
                if (GameData.Npc.SkillLevel[2][headId] < 1) { GameData.Npc.SkillLevel[2][headId] = 1; }
                GameData.Npc.Skill[3][headId] = headSkills[3];
                if (GameData.Npc.SkillLevel[3][headId] < 1) { GameData.Npc.SkillLevel[3][headId] = 1; }

                //更新xp等级
                if (GameData.Npc.Level[headId] < headMinLevel)
                {
                    // Raises a head below level 5 to level 5 and sets the slot 0 skill level to
                    // match; a head already at 5 or above keeps both values.
                    // Base.SetNpcRealAttribute then recomputes the head's attributes.
                    GameData.Npc.Level[headId] = headMinLevel;
                    GameData.Npc.SkillLevel[0][headId] = headMinLevel;
                }

                //属性数据
                Base.SetNpcRealAttribute(headId);
            }

            //兼容放在这里 标识处理过数据
            if (GameData.Player.AllDone == 1)
            {
                // Written only when this slot's AllDone is 1, so a slot that is not finished yet
                // will try the migration again on the next start.
                PlayerPrefs.SetString("Player_AllDone", "yes");
            }
        }
    }

    // Use this for initialization
    private void Start()
    {
        // Picks the slot from the "SaveIndex" preference. "DearPlayer" marks a device that has run
        // the game before. For such a device, a slot marker of exactly "no" builds a new save, and
        // any other value, including a missing marker, loads the slot. On a first run a new save
        // is always built and the device is then marked.
        SaveIndex = PlayerPrefs.GetString("SaveIndex");

        if (PlayerPrefs.GetString("DearPlayer") == "yes")
        {
            if (PlayerPrefs.GetString("SaveIndex-" + SaveIndex) == "no")
            {
                NewSave();
            }
            else
            {
                Load();
                // Must follow Load, because Load replaced every column list that the containers
                // refer to.
                InitOther(false);
                Repair();
            }
        }
        else
        {
            NewSave();

            PlayerPrefs.SetString("DearPlayer", "yes");
        }
    }

    /// <summary>
    /// InitData must come before InitOther(true), because the containers and the starting items
    /// refer to the lists InitData creates. The slot is then marked "yes" and written in full, so
    /// the next Start loads it instead of building it again.
    /// </summary>
    private void NewSave()
    {
        InitData();
        InitOther(true);

        PlayerPrefs.SetString("SaveIndex-" + SaveIndex, "yes");

        Save();
    }

    /// <summary>
    /// Unity passes true when the app loses focus or is sent to the background. The leave time is
    /// stamped and the whole slot is saved at that moment; resuming (false) does nothing here.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            SetLeaveGameTime();
            Save();
        }
    }

    private void Repair()
    {
    }
}
