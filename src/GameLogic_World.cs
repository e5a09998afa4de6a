/*
 * Runs the world map on each WorldTick call once our school is founded: NPC movement between
 * scenes, student journeys, wars between schools, world events and yearly upkeep of the other
 * schools. A war is marked by Schools.EnemySchoolId[target] = attacker and counted in the static
 * schoolWars map. Each war first wears down the target's Zhen, then fights its healthy guards, and
 * ends through SchoolBattleWin or OffenseSchoolFaild. A world event claims a free scene, draws
 * NPCs there with MakeNpcMove and sends them home in WorldEventEnd.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 世界地图：建派、弟子行动、门派战争、世界事件
/// </summary>
public partial class GameLogic
{
    const float MovePixelsPerUnit = 100f;   //移动速度以像素计，地图坐标1单位=100像素
    const int OtherSchoolStudentCount = 10; //他派弟子人数
    const float TravelTime = 120f;          //游历时长
    const int TravelChance = 600;           //空闲弟子每秒1/600下山游历
    const float TravelGainScale = 0.3f;     //游历归来获得本境界修为的比例
    const int TravelItemId = 78;            //游历收获·一
    const int TreasureItemId = 58;          //宝物·一品
    const int WarCoolDown = 120;            //门派战后冷却
    const int WarMaxTime = 180;             //攻方最长围攻时间
    const int WarMaxLoss = 10;              //他派攻方败阵次数上限
    const int ZhenDamageDiv = 5;            //攻方实力/5 = 每秒大阵损耗
    const int WarRelation = 100;            //开战后两派关系下降
    const int HelpRelation = 50;            //援助后关系变化
    const int HelpMaxHits = 5;
    const int WarChance = 900;              //他派每秒1/900出兵
    const int WarStartYear = 3;             //开局3年后他派才会出兵
    const int RelationDrift = 10;           //每年关系随机浮动
    const int GiftChance = 4;               //友好门派每年1/4送礼
    const int GiftRelation = 20;
    const int WorldEventChance = 300;       //每秒1/300发生世界事件
    const float WorldEventLeadTime = 60f;   //世界事件预告时长
    const int WorldEventArmyCount = 3;      //他派各派出的弟子数
    const float TreasureFindProb = 0.01f;

    /// <summary>
    /// Keyed by target school; [0] counts siege ticks against WarMaxTime, [1] counts attacker
    /// setbacks against WarMaxLoss.
    /// </summary>
    static Dictionary<int, int[]> schoolWars = new Dictionary<int, int[]>();   //被攻门派 -> {围攻时间, 攻方败阵次数}
    /// <summary>
    /// -1 until the first call, so that call is never treated as a new year.
    /// </summary>
    int worldYear = -1;

    partial void WorldTick()
    {
        // Without a head for our school nothing on the map runs.
        if (GameData.Schools.HeadId[0] < 0) //尚未建派
        {
            return;
        }
        bool newYear = worldYear > -1 && worldYear != GameData.World.Time[0];
        worldYear = GameData.World.Time[0];

        // Arrivals are applied first, so journeys, wars and events see who is standing in which
        // scene this tick.
        WalkNpcs();
        TravelTick();
        // Cooldowns drop by one before OtherSchoolAttack reads them.
        for (int i = 0; i < GameData.Schools.BattleCoolDown.Count; i++)
        {
            if (GameData.Schools.BattleCoolDown[i] > 0)
            {
                GameData.Schools.BattleCoolDown[i]--;
            }
        }
        SchoolWarTick();
        OtherSchoolAttack();
        WorldEventTick();
        if (newYear)
        {
            OtherSchoolYear();
        }
    }

    // 建派：我派掌门，他派掌门与弟子
    public static void InitSchool()
    {
        // schoolWars is static, so it is cleared here to keep counters from an earlier game out of
        // the new one.
        schoolWars.Clear();
        // Inverts Scene.SchoolId so each school knows its home scene.
        for (int s = 0; s < GameData.Scene.SchoolId.Count; s++)
        {
            if (GameData.Scene.SchoolId[s] > -1)
            {
                GameData.Schools.SceneId[GameData.Scene.SchoolId[s]] = s;
            }
        }
        GameData.Schools.HeadId[0] = NpcManager.CreateNpc(0, -1, 0);   //掌门模板类型0，职务3

        for (int i = 1; i < GameData.Schools.NameId.Count; i++)
        {
            GameData.Schools.NameId[i] = 155 + i;   //元宗、太虚门、紫霄宫、无量门、荒神堂
            GameData.Schools.PolicyType[i] = Random.Range(0, GameDefine.SchoolPolicyType.Length);
            GameData.Schools.CreateYear[i] = GameData.World.Time[0];
            // Defaults to the school index, replaced by the last type-1 prefab whose scene is this
            // school's home.
            int prefab = i;
            for (int p = 0; p < GameConfig.NpcPrefab.Type.Length; p++)
            {
                if (GameConfig.NpcPrefab.Type[p] == 1 && GameConfig.NpcPrefab.SceneId[p] == GameData.Schools.SceneId[i])
                {
                    prefab = p;
                }
            }
            GameData.Schools.HeadId[i] = NpcManager.CreateNpc_(prefab, i);
            for (int j = 0; j < OtherSchoolStudentCount; j++)
            {
                // Levels run from 0 to i+1, so higher-numbered schools start stronger: school 3
                // draws from 0 to 4.
                AddOtherSchoolStudent(i, Random.Range(0, 2 + i));
            }
            GameData.Schools.Power[i] = GameData.GetNpcsPower(GetSchoolNpcs(i, -1, false));
        }
        // Every school that has a Zhen starts with it at full life.
        for (int i = 0; i < GameData.Schools.ZhenLevel.Count; i++)
        {
            if (GameData.Schools.ZhenLevel[i] > -1)
            {
                GameData.Schools.ZhenLife[i] = GameConfig.Zhen.Life[GameData.Schools.ZhenLevel[i]];
            }
        }
        Camp.InitSchoolGodBook();
        GameData.InitSceneNpcList();
        UpdatePower();
    }

    /// <summary>
    /// Returns -1 when no NPC was created; attributes are reset only for a real one.
    /// </summary>
    static int AddOtherSchoolStudent(int school, int level)
    {
        int pid = NpcManager.CreateNpc(GameConfig.NpcPrefabType_OtherStudent, level, school);
        if (pid > -1)
        {
            NpcManager.ResetNpcAttributeByLevel(pid, level);
        }
        return pid;
    }

    // 门派在场景中的弟子（scene=-1为全部），healthy只取学习状态的
    static List<int> GetSchoolNpcs(int school, int scene, bool healthy)
    {
        List<int> list = new List<int>();
        for (int i = 0; i < GameData.Npc.School.Count; i++)
        {
            if (GameData.Npc.School[i] != school || GameData.Npc.Death[i] == 1)
            {
                continue;
            }
            // Moving NPCs are skipped even when SceneId still names the scene, since SceneId
            // changes only on arrival.
            if (scene > -1 && (GameData.Npc.SceneId[i] != scene || GameData.Npc.State[i] == GameConfig.NpcState_Move))
            {
                continue;
            }
            // healthy keeps only the study state, leaving out injured, fighting, moving and
            // otherwise busy NPCs.
            if (healthy && GameData.Npc.State[i] != GameConfig.NpcState_Study)
            {
                continue;
            }
            list.Add(i);
        }
        return list;
    }

    // 无门派、无事件的场景
    static int RandomFreeScene(int except)
    {
        List<int> list = new List<int>();
        for (int s = 0; s < GameData.Scene.SchoolId.Count; s++)
        {
            // Free means not the excluded scene or the Kun scene, with no school and no world
            // event; -1 when none qualifies.
            if (s != except && s != GameDefine.KunSceneId && GameData.Scene.SchoolId[s] == -1 && GameData.Scene.WorldEvent[s] == 0)
            {
                list.Add(s);
            }
        }
        return list.Count > 0 ? list[Random.Range(0, list.Count)] : -1;
    }

    //======================== 弟子行动 ========================
    public static void MakeNpcMove(int pid, int targetSceneId)
    {
        // Already standing at the target does nothing; an NPC in motion can always be retargeted.
        if (GameData.Npc.SceneId[pid] == targetSceneId && GameData.Npc.State[pid] != GameConfig.NpcState_Move)
        {
            return;
        }
        GameData.Npc.TargetSceneId[pid] = targetSceneId;
        GameData.Npc.State[pid] = GameConfig.NpcState_Move;
        GameData.InitSceneNpcList();
    }

    // 派往某地待命
    public static void DetachStudent(int pid, int sceneId)
    {
        // OutsideState -1 takes the student off any journey, so TravelTick will not settle one
        // later.
        GameData.Npc.OutsideState[pid] = -1;
        MakeNpcMove(pid, sceneId);
    }

    void WalkNpcs()
    {
        bool arrived = false;
        for (int i = 0; i < GameData.Npc.State.Count; i++)
        {
            if (GameData.Npc.Death[i] == 1 || GameData.Npc.State[i] != GameConfig.NpcState_Move)
            {
                continue;
            }
            int target = GameData.Npc.TargetSceneId[i];
            float dx = GameConfig.Scene.Pos_X[target] - GameData.Npc.Pos_X[i];
            float dy = GameConfig.Scene.Pos_Y[target] - GameData.Npc.Pos_Y[i];
            float dist = Mathf.Sqrt(dx * dx + dy * dy);
            // Step in map units per tick: a speed of 200 with perWorldTime 1 moves 2 units.
            float step = GameData.GetNpcMoveSpeed(i) * GameDefine.perWorldTime / MovePixelsPerUnit;
            // Farther than one step: advance along the unit direction; otherwise snap to the
            // scene, so there is no overshoot.
            if (dist > step)
            {
                GameData.Npc.Pos_X[i] += dx / dist * step;
                GameData.Npc.Pos_Y[i] += dy / dist * step;
                continue;
            }
            //到达
            GameData.Npc.Pos_X[i] = GameConfig.Scene.Pos_X[target];
            GameData.Npc.Pos_Y[i] = GameConfig.Scene.Pos_Y[target];
            GameData.Npc.SceneId[i] = target;
            GameData.Npc.TargetSceneId[i] = -1;
            // On arrival the NPC is injured if it carries the injury buff, else studying.
            GameData.Npc.State[i] = BuffManager.IsNpcHaveBuff(i, GameConfig.BuffType_Injury) ? GameConfig.NpcState_Injury : GameConfig.NpcState_Study;
            // The NPC is added to the scene list directly rather than rebuilding every list; the
            // scene is refreshed once after the loop.
            GameData.Scene.NpcList[target].Add(i);
            arrived = true;
        }
        if (arrived)
        {
            RefreshScene();
        }
    }

    //======================== 游历 ========================
    void TravelTick()
    {
        int home = GameData.Schools.SceneId[0];
        for (int i = 0; i < GameData.Npc.State.Count; i++)
        {
            if (GameData.Npc.School[i] != 0 || GameData.Npc.Death[i] == 1)
            {
                continue;
            }
            int state = GameData.Npc.State[i];
            // OutsideState 0 means the student is on a journey.
            if (GameData.Npc.OutsideState[i] == 0)
            {
                GameData.Npc.OutsideLeftTime[i] -= GameDefine.perWorldTime;
                // An expired journey is settled only once the student is neither moving nor
                // fighting, so one still walking out or caught in a battle finishes later.
                if (GameData.Npc.OutsideLeftTime[i] <= 0 && state != GameConfig.NpcState_Move && state != GameConfig.NpcState_Fight)
                {
                    StudentOutsideFinish(i);
                }
            }
            else if (GameData.Schools.ForbidGoout[0] == 0 && Base.GetPolicyEffectByType(2) == 0 && GameData.Npc.Position[i] == 0 && state == GameConfig.NpcState_Study
                     && GameData.Npc.SceneId[i] == home && Random.Range(0, TravelChance) == 0)
            {
                // Reached only when going out is allowed, the type-2 policy effect is 0, Position
                // is 0, the student studies at home and a 1 in TravelChance roll hits; with no
                // free scene the student stays this tick.
                int scene = RandomFreeScene(home);
                if (scene < 0)
                {
                    continue;
                }
                GameData.Npc.OutsideState[i] = 0;
                GameData.Npc.OutsideTime[i] = TravelTime;
                GameData.Npc.OutsideLeftTime[i] = TravelTime;
                MakeNpcMove(i, scene);
            }
        }
    }

    // 游历结束（到期或被召回），结算收获后返回门派
    public static void StudentOutsideFinish(int pid)
    {
        // Both timeout and recall end here; only a finished journey gets the extra reward roll.
        bool done = GameData.Npc.OutsideLeftTime[pid] <= 0;
        float spent = GameData.Npc.OutsideTime[pid] - Mathf.Max(GameData.Npc.OutsideLeftTime[pid], 0f);
        GameData.Npc.OutsideState[pid] = -1;
        GameData.Npc.OutsideLeftTime[pid] = 0;

        int need = GameConfig.Level.Condition[GameData.Npc.Level[pid]];
        // 30 percent of the level requirement, scaled by the share of the journey spent: need
        // 1000, recalled with 60 of 120 left, gives 150 (15.0); a full trip gives 300.
        int gain = (int)(need * TravelGainScale * spent / Mathf.Max(GameData.Npc.OutsideTime[pid], 1f));
        AddCultivation(pid, gain);
        string tip = string.Format(LanguageBase.GetString(1126), GameData.Npc.Name[pid], gain, (gain * 100f / need).ToString("f1"));
        if (done)
        {
            tip += TravelReward(pid);
        }

        // The student is sent home whether or not the trip finished.
        MakeNpcMove(pid, GameData.Schools.SceneId[0]);
        GameTip.SystemTip(tip);
    }

    static string TravelReward(int pid)
    {
        string name = GameData.Npc.Name[pid];
        List<int> others = new List<int>();
        // Living schools other than ours; other stays -1 when none is left.
        for (int i = 1; i < GameData.Schools.Death.Count; i++)
        {
            if (GameData.Schools.Death[i] == 0)
            {
                others.Add(i);
            }
        }
        int other = others.Count > 0 ? others[Random.Range(0, others.Count)] : -1;
        // First page held by no school, or -1.
        int book = System.Array.IndexOf(GameData.World.GodBook_School, -1);
        // Item id is TravelItemId plus level plus 0 to 7, capped at +19, so no id passes 97.
        int item = TravelItemId + Mathf.Min(GameData.Npc.Level[pid] + Random.Range(0, 8), 19);
        // A recruit needs another living school, the trait 4 check and a free student place.
        bool partner = other > 0 && NpcManager.IsHaveTheCharacter(pid, 4) && GameData.GetStudentNum() < GameData.Player.MaxStudentNum;
        // The eight weights are 30 for nothing, 25 for an item, w for item plus friendship, w for
        // item plus quarrel, 10 for talent, 8 for injury, 10 or 0 for a recruit and 2 or 0 for a
        // page. w is 0 with no other school, so both meeting outcomes need one, and a matching
        // trait doubles that weight.
        int w = other > 0 ? 10 : 0;
        //性格温和多结伴，性格暴躁多冲突
        int roll = Base.GetRandIndexByWeight(new int[] { 30, 25, NpcManager.IsHaveTheCharacter(pid, 0) ? 2 * w : w, NpcManager.IsHaveTheCharacter(pid, 1) ? 2 * w : w, 10, 8, partner ? 10 : 0, book > -1 ? 2 : 0 });
        string otherName = GameData.GetSchoolName(other);
        switch (roll)
        {
            case 1:
                ItemManager.AddItem(item, 1);
                return string.Format(LanguageBase.GetString(1127), LanguageBase.GetString(GameConfig.Item.NameId[item]));
            case 2:
                ItemManager.AddItem(item, 1);
                Camp.RelationChange(0, other, GiftRelation);
                return string.Format(LanguageBase.GetString(1128), name, otherName) + LanguageBase.GetString(1129);
            case 3:
                ItemManager.AddItem(item, 1);
                Camp.RelationChange(0, other, -GiftRelation);
                return string.Format(LanguageBase.GetString(1130), name, otherName) + LanguageBase.GetString(1131);
            case 4:
                return string.Format(LanguageBase.GetString(1132), GameData.SetNpcTalent(pid, Random.Range(0.05f, 0.2f)).ToString("f2"));
            case 5:
                BuffManager.AddBuff(pid, GameConfig.BuffType_Injury);
                return LanguageBase.GetString(1133);
            case 6:
                // The companion joins our school at level 0; if creation fails the outcome adds
                // nothing to the tip.
                int mate = NpcManager.CreateNpc(GameConfig.NpcPrefabType_Student, 0, 0);
                if (mate < 0)
                {
                    return string.Empty;
                }
                // The new member's name fills two placeholders.
                return string.Format(LanguageBase.GetString(1134), name, otherName, GameData.Npc.Name[mate], GameData.Npc.Name[mate]);
            case 7:
                // The page goes to our school; its tip is shown here, so the return adds nothing.
                GameData.World.GodBook_School[book] = 0;
                Camp.InitSchoolGodBook();
                GameTip.SystemTip(string.Format(LanguageBase.GetString(893), name));
                return string.Empty;
        }
        return string.Empty;
    }

    //======================== 门派战争 ========================
    public static bool CanStartSchoolBattle(int school, int target)
    {
        // The two schools must differ and be alive, and neither may be in any war, as target or
        // attacker.
        bool can = school != target && GameData.Schools.Death[school] == 0 && GameData.Schools.Death[target] == 0
            && GameData.Schools.EnemySchoolId[target] == -1 && GameData.Schools.EnemySchoolId[school] == -1
            && !GameData.Schools.EnemySchoolId.Contains(school) && !GameData.Schools.EnemySchoolId.Contains(target);
        // A message is shown only when our own request is refused.
        if (!can && school == 0)
        {
            GameTip.SystemMsg(LanguageBase.GetString(1152));
        }
        return can;
    }

    public static void SchoolBattle_Start(int attacker, int target)
    {
        // The attacker is recorded on the target; this entry is what every other war check reads.
        GameData.Schools.EnemySchoolId[target] = attacker;
        GameData.Schools.State[target] = 1;
        for (int i = 0; i < GameData.Schools.Help.Count; i++)
        {
            // Help flags toward this target are cleared, so earlier help does not carry into this
            // war.
            GameData.Schools.Help[i][target] = 0;
        }
        //护山大阵迎敌
        if (GameData.Schools.ZhenLevel[target] > -1 && GameData.Schools.ZhenLife[target] > 0 && GameData.Schools.ZhenState[target] == 0)
        {
            // A living, idle Zhen is switched on to meet the attack: 5 for ours, 4 for others.
            GameData.Schools.ZhenState[target] = target == 0 ? 5 : 4;
        }
        schoolWars[target] = new int[2];

        string tip = string.Format(LanguageBase.GetString(1154), GameData.GetSchoolName(attacker), GameData.GetSchoolName(target));
        // Wars between two other schools are only recorded.
        if (attacker != 0 && target != 0)
        {
            GameTip.SystemMsg_Special_Record(tip);
            return;
        }
        //大战在即，不忠诚的弟子叛逃
        int fled = 0;
        // When we attack or are attacked, members below the allegiance threshold other than
        // Position 3 are removed, and only those NpcDie reports as removed are counted.
        for (int i = 0; i < GameData.Npc.School.Count; i++)
        {
            if (GameData.Npc.School[i] == 0 && GameData.Npc.Death[i] == 0 && GameData.Npc.Position[i] != 3
                && GameData.Npc.Allegiance[i] < GameDefine.StudentLowAllegiance_Out && NpcManager.NpcDie(i))
            {
                fled++;
            }
        }
        if (fled > 0)
        {
            GameData.InitSceneNpcList();
            tip += "\n" + string.Format(LanguageBase.GetString(1155), fled);
        }
        GameTip.SystemTip(tip);
        if (target == 0)
        {
            GameTip.SystemMsg(LanguageBase.GetString(823));
        }
    }

    /// <summary>
    /// Creates zeroed counters for a target with no entry, so callers can always index the result.
    /// </summary>
    static int[] GetWar(int target)
    {
        if (!schoolWars.ContainsKey(target))
        {
            schoolWars[target] = new int[2];
        }
        return schoolWars[target];
    }

    // 每秒推进各场门派战：先破大阵，再与守方弟子交手
    void SchoolWarTick()
    {
        for (int t = 0; t < GameData.Schools.EnemySchoolId.Count; t++)
        {
            int a = GameData.Schools.EnemySchoolId[t];
            if (a < 0)
            {
                continue;
            }
            int scene = GameData.Schools.SceneId[t];
            // war[0] grows every tick, so a siege lasting past WarMaxTime fails.
            int[] war = GetWar(t);
            war[0]++;
            List<int> army = GetSchoolNpcs(a, scene, true);
            bool coming = false;
            // For our attacks only, students still on the way keep the war going with nobody on
            // site yet.
            for (int i = 0; i < GameData.Npc.State.Count && a == 0; i++)
            {
                if (GameData.Npc.School[i] == 0 && GameData.Npc.State[i] == GameConfig.NpcState_Move && GameData.Npc.TargetSceneId[i] == scene)
                {
                    coming = true;
                }
            }
            // Our attack fails with nobody present or coming; any attack fails on time-out or
            // after WarMaxLoss setbacks.
            if ((a == 0 && army.Count == 0 && !coming) || war[0] > WarMaxTime || war[1] >= WarMaxLoss)
            {
                OffenseSchoolFaild(a);
                continue;
            }
            int power = Base.GetSchoolBattlePower(a, t);
            if (a == 0) //玩家以出征弟子代替全派实力
            {
                // For us the whole-school power is swapped for the power of those present: 500
                // with school power 400 and army 150 becomes 250.
                power += GameData.GetNpcsPower(army) - GameData.Schools.Power[0];
            }
            power = Mathf.Max(power, 1);

            // While the Zhen is active it takes every blow: power 250 removes 50 life per tick,
            // and it strikes back with chance zhenAttack/(zhenAttack+power), 50/300 for an attack
            // of 50.
            if (GameData.Schools.ZhenState[t] == 4 || GameData.Schools.ZhenState[t] == 5)
            {
                int zhenAttack = GameConfig.Zhen.Attack[GameData.Schools.ZhenLevel[t]];
                GameData.Schools.ZhenLife[t] -= Mathf.Max(power / ZhenDamageDiv, 1);
                if (Random.Range(0, zhenAttack + power) < zhenAttack)
                {
                    HitAttacker(a, army, war);
                }
                // A broken Zhen is marked 2, and the guards are fought from the next tick.
                if (GameData.Schools.ZhenLife[t] <= 0)
                {
                    GameData.Schools.ZhenLife[t] = 0;
                    GameData.Schools.ZhenState[t] = 2;
                    GameData.Schools.State[t] = 2;
                }
                continue;
            }
            GameData.Schools.State[t] = 2;
            List<int> guards = GetSchoolNpcs(t, scene, true);
            // No healthy defender left means the attacker wins.
            if (guards.Count == 0)
            {
                SchoolBattleWin(a, t);
                continue;
            }
            int guardPower = GameData.GetNpcsPower(guards);
            // One exchange per tick: with chance power/(power+guardPower) a random guard is hurt,
            // otherwise the attacker suffers.
            if (Random.Range(0, power + guardPower) < power)
            {
                BuffManager.AddBuff(guards[Random.Range(0, guards.Count)], GameConfig.BuffType_Hurt);
            }
            else
            {
                HitAttacker(a, army, war);
            }
        }
    }

    static void HitAttacker(int attacker, List<int> army, int[] war)
    {
        // For us, a random soldier on site takes the hurt buff; other attackers, and ours with
        // nobody present, add a setback instead.
        if (attacker == 0 && army.Count > 0)
        {
            BuffManager.AddBuff(army[Random.Range(0, army.Count)], GameConfig.BuffType_Hurt);
        }
        else
        {
            war[1]++;
        }
    }

    void SchoolBattleWin(int attacker, int target)
    {
        //夺走一部升仙残页，优先夺取未参悟的
        int book = -1;
        // Takes the last page held by the target that the attacker has not studied; if there is
        // none, the first page the target holds.
        for (int i = 0; i < GameData.World.GodBook_School.Length; i++)
        {
            if (GameData.World.GodBook_School[i] == target && (book == -1 || GameData.Schools.GodBook[i][attacker] == 0))
            {
                book = i;
            }
        }
        if (book > -1)
        {
            GameData.World.GodBook_School[book] = attacker;
            Camp.InitSchoolGodBook();
        }
        string tip = string.Format(LanguageBase.GetString(1159), GameData.GetSchoolName(target), GameData.GetSchoolName(attacker));
        // Deaths are rolled before EndSchoolWar runs.
        int dead = WarDeaths(target, GameData.Schools.SceneId[target]);
        Camp.RelationChange(attacker, target, -WarRelation);
        EndSchoolWar(attacker, target);
        //残页尽失则灭门
        if (target > 0 && !Base.SchoolHaveGodBook(target))
        {
            // Only other schools can be wiped out; one left without pages is marked dead and all
            // its members die.
            GameData.Schools.Death[target] = 1;
            foreach (int pid in GetSchoolNpcs(target, -1, false))
            {
                NpcManager.NpcDie(pid);
            }
            GameData.InitSceneNpcList();
            tip += "\n" + string.Format(LanguageBase.GetString(996), GameData.GetSchoolName(target));
        }
        // A death count is shown only when we were the target.
        ShowWarTip(attacker, target, tip, target == 0 ? dead : 0);
    }

    // 攻方失败或撤退
    public void OffenseSchoolFaild(int school)
    {
        // A school attacks at most one target, so IndexOf finds its war; with none there is
        // nothing to do.
        int target = GameData.Schools.EnemySchoolId.IndexOf(school);
        if (target < 0)
        {
            return;
        }
        string tip = string.Format(LanguageBase.GetString(1158), GameData.GetSchoolName(school), GameData.GetSchoolName(target));
        // Rolled before EndSchoolWar, which sets our soldiers moving home and so hides them from
        // the scene filter of GetSchoolNpcs.
        int dead = WarDeaths(school, GameData.Schools.SceneId[target]);
        Camp.RelationChange(school, target, -WarRelation);
        EndSchoolWar(school, target);
        ShowWarTip(school, target, tip, school == 0 ? dead : 0);
    }

    // 败方在战场上重伤的弟子（掌门除外）有1/3战死
    static int WarDeaths(int school, int scene)
    {
        int dead = 0;
        foreach (int pid in GetSchoolNpcs(school, scene, false))
        {
            // Each injured member at the scene other than Position 3 dies with a 1 in 3 chance.
            if (GameData.Npc.State[pid] == GameConfig.NpcState_Injury && GameData.Npc.Position[pid] != 3 && Random.Range(0, 3) == 0 && NpcManager.NpcDie(pid))
            {
                dead++;
            }
        }
        return dead;
    }

    static void EndSchoolWar(int attacker, int target)
    {
        GameData.Schools.EnemySchoolId[target] = -1;
        GameData.Schools.State[target] = 0;
        // Only the active Zhen states are reset; a broken Zhen stays broken.
        if (GameData.Schools.ZhenState[target] == 4 || GameData.Schools.ZhenState[target] == 5)
        {
            GameData.Schools.ZhenState[target] = 0;
        }
        // The cooldown is set on the attacker, win or lose.
        GameData.Schools.BattleCoolDown[attacker] = WarCoolDown;
        schoolWars.Remove(target);
        if (attacker != 0)
        {
            return;
        }
        //出征弟子返回门派
        int scene = GameData.Schools.SceneId[target];
        for (int i = 0; i < GameData.Npc.State.Count; i++)
        {
            int state = GameData.Npc.State[i];
            if (GameData.Npc.School[i] != 0 || GameData.Npc.Death[i] == 1 || state == GameConfig.NpcState_Fight)
            {
                continue;
            }
            // Our students heading to or standing at the battlefield, except those fighting, are
            // sent home.
            if ((state == GameConfig.NpcState_Move && GameData.Npc.TargetSceneId[i] == scene) || (state != GameConfig.NpcState_Move && GameData.Npc.SceneId[i] == scene))
            {
                MakeNpcMove(i, GameData.Schools.SceneId[0]);
            }
        }
    }

    static void ShowWarTip(int attacker, int target, string tip, int dead)
    {
        if (dead > 0)
        {
            // A full stop is added before the death count only if the text lacks one.
            tip += (tip.EndsWith("。") ? "" : "。") + string.Format(LanguageBase.GetString(1157), dead);
        }
        if (attacker == 0 || target == 0)
        {
            GameTip.SystemTip(tip);
        }
        else
        {
            GameTip.SystemMsg_Special_Record(tip);
        }
    }

    // 出兵援助被攻打的门派，失败返回空
    public static string HelpFriendSchool(int helper, int target)
    {
        int attacker = GameData.Schools.EnemySchoolId[target];
        // Healthy members at home, the head excluded, lend their combined power.
        List<int> helpers = GetSchoolNpcs(helper, GameData.Schools.SceneId[helper], true);
        helpers.Remove(GameData.Schools.HeadId[helper]);
        int power = GameData.GetNpcsPower(helpers);
        // An empty string marks no help: no war or no power.
        if (attacker < 0 || power <= 0)
        {
            return string.Empty;
        }
        int enemyPower = Mathf.Max(Base.GetSchoolBattlePower(attacker, target), 1);
        int hurt = 0;
        // One roll per helper, at most HelpMaxHits: 3 helpers give 3 rolls, 8 give 5, each hitting
        // with chance power/(power+enemyPower).
        for (int i = 0; i < Mathf.Min(helpers.Count, HelpMaxHits); i++)
        {
            if (Random.Range(0, power + enemyPower) < power)
            {
                hurt++;
            }
        }
        if (hurt == 0)
        {
            return string.Empty;
        }
        GameData.Schools.Help[helper][target] = 1;
        // Hits are added to the attacker's setbacks, pushing it toward WarMaxLoss.
        GetWar(target)[1] += hurt;
        Camp.RelationChange(helper, target, HelpRelation);
        Camp.RelationChange(helper, attacker, -HelpRelation);
        return string.Format(LanguageBase.GetString(1156), GameData.GetSchoolName(helper), GameData.GetSchoolName(target), hurt);
    }

    // 他派择敌出兵（关系紧张以下、对方有残页）
    void OtherSchoolAttack()
    {
        // No school attacks during a tournament, during a world event or in the first WarStartYear
        // years.
        if (GameData.Event.KnockoutState == 1 || GameData.Event.WorldEventType > -1 || Base.GetWorldPastTime() < WarStartYear)
        {
            return;
        }
        for (int a = 1; a < GameData.Schools.Death.Count; a++)
        {
            if (GameData.Schools.Death[a] == 1 || GameData.Schools.BattleCoolDown[a] > 0 || Random.Range(0, WarChance) != 0)
            {
                continue;
            }
            List<int> targets = new List<int>();
            // Targets can include our school: relation at most bad, owning a page, and the attack
            // affordable.
            for (int t = 0; t < GameData.Schools.Death.Count; t++)
            {
                if (t != a && GameData.Schools.Death[t] == 0 && Base.GetSchoolsRelaitionType(a, t) <= GameConfig.Relation_Bad
                    && Base.SchoolHaveGodBook(t) && GameData.Schools.Power[a] > Base.GetSchoolsAttackCost(a, t))
                {
                    targets.Add(t);
                }
            }
            if (targets.Count == 0)
            {
                continue;
            }
            int target = targets[Random.Range(0, targets.Count)];
            // A drawn target can still be refused, for example when it is already at war, and the
            // school waits for a later roll.
            if (!CanStartSchoolBattle(a, target))
            {
                continue;
            }
            // The cost is paid only once the war actually starts.
            GameData.Schools.Power[a] -= Base.GetSchoolsAttackCost(a, target);
            SchoolBattle_Start(a, target);
        }
    }

    // 每年：他派弟子成长与补充、修复大阵，各派关系浮动与送礼
    void OtherSchoolYear()
    {
        int count = GameData.Schools.Death.Count;
        for (int i = 1; i < count; i++)
        {
            if (GameData.Schools.Death[i] == 1)
            {
                continue;
            }
            List<int> members = GetSchoolNpcs(i, -1, false);
            foreach (int pid in members)
            {
                // Studying members other than Position 3, below the top level, each rise one level
                // with a 1 in 5 chance.
                if (GameData.Npc.Position[pid] != 3 && GameData.Npc.State[pid] == GameConfig.NpcState_Study && GameData.Npc.Level[pid] < GameConfig.Level.NameId.Length - 1 && Random.Range(0, 5) == 0)
                {
                    NpcManager.ResetNpcAttributeByLevel(pid, GameData.Npc.Level[pid] + 1);
                }
            }
            // A school with OtherSchoolStudentCount members or fewer gains one new member.
            if (members.Count <= OtherSchoolStudentCount)
            {
                AddOtherSchoolStudent(i, Random.Range(0, 2 + Base.GetOtherSchoolSkillGrade()));
            }
            // The recomputed power never lowers the stored value.
            GameData.Schools.Power[i] = Mathf.Max(GameData.Schools.Power[i], GameData.GetNpcsPower(GetSchoolNpcs(i, -1, false)));
            // A school not under attack gets its Zhen back to state 0 and full life.
            if (GameData.Schools.EnemySchoolId[i] == -1 && GameData.Schools.ZhenLevel[i] > -1)
            {
                GameData.Schools.ZhenState[i] = 0;
                GameData.Schools.ZhenLife[i] = GameConfig.Zhen.Life[GameData.Schools.ZhenLevel[i]];
            }
        }
        for (int i = 0; i < count; i++)
        {
            for (int j = i + 1; j < count; j++)
            {
                if (GameData.Schools.Death[i] == 0 && GameData.Schools.Death[j] == 0)
                {
                    // Every pair drifts by -10 to 10 plus the integer mean of both friend
                    // parameters: parameters 4 and 1 add 2.
                    Camp.RelationChange(i, j, Random.Range(-RelationDrift, RelationDrift + 1) + (Base.GetSchoolFriendParam(i) + Base.GetSchoolFriendParam(j)) / 2);
                }
            }
        }
        for (int i = 1; i < count; i++)
        {
            // A school with non-negative relation to us and friend parameter sends a gift with a 1
            // in GiftChance chance.
            if (GameData.Schools.Death[i] == 0 && GameData.Schools.Relation[i][0] >= 0 && Base.GetSchoolFriendParam(i) >= 0 && Random.Range(0, GiftChance) == 0)
            {
                Camp.RelationChange(i, 0, GiftRelation);
                GameData.SetMoney((int)(GameDefine.SchoolBattle_MoneyCost * GameData.GetMoneyScale()));
                GameTip.SystemMsg_Special_Record(string.Format(LanguageBase.GetString(1160), GameData.GetSchoolName(i)));
            }
        }
        SchoolPowerRank = Base.GetSchoolPowerRank();
    }

    //======================== 世界事件 ========================
    void WorldEventTick()
    {
        // With no event running, one starts with a 1 in WorldEventChance chance, never during a
        // tournament.
        if (GameData.Event.WorldEventType < 0)
        {
            if (GameData.Event.KnockoutState != 1 && Random.Range(0, WorldEventChance) == 0)
            {
                WorldEventStart();
            }
            return;
        }
        GameData.Event.WorldEventLeftTime -= GameDefine.perWorldTime;
        // The first WorldEventLeadTime of the timer is only notice; the event acts once the timer
        // drops below WorldEventStartTime.
        if (GameData.Event.WorldEventLeftTime < GameDefine.WorldEventStartTime)
        {
            if (GameData.Event.WorldEventType == 1)
            {
                TreasureTick(GameData.Event.WorldEventSceneId);
            }
            else
            {
                BossTick(GameData.Event.WorldEventSceneId);
            }
        }
        // The type is checked again because the treasure or boss handler may already have ended
        // the event this tick.
        if (GameData.Event.WorldEventType > -1 && GameData.Event.WorldEventLeftTime <= 0)
        {
            WorldEventEnd();
        }
    }

    void WorldEventStart()
    {
        // No free scene means no event this time.
        int scene = RandomFreeScene(-1);
        if (scene < 0)
        {
            return;
        }
        int type = Random.Range(0, 2);
        GameData.Event.WorldEventType = type;
        GameData.Event.WorldEventSceneId = scene;
        GameData.Event.WorldEventLeftTime = GameDefine.WorldEventStartTime + WorldEventLeadTime;
        GameData.Scene.WorldEvent[scene] = 1;
        // Every school's tally is zeroed for the new event.
        for (int i = 0; i < GameData.Schools.WorldEvent_Gain.Count; i++)
        {
            GameData.Schools.WorldEvent_Gain[i] = 0;
        }
        if (type == 0)
        {
            //妖兽：按年代挑选头目
            List<int> bosses = new List<int>();
            for (int p = 0; p < GameConfig.NpcPrefab.Type.Length; p++)
            {
                if (GameConfig.NpcPrefab.Type[p] == GameConfig.NpcPrefabType_Boss)
                {
                    bosses.Add(p);
                }
            }
            // The boss prefab is picked by GetOtherSchoolSkillGrade, capped at the last boss
            // prefab.
            int boss = NpcManager.CreateNpc_(bosses[Mathf.Min(Base.GetOtherSchoolSkillGrade(), bosses.Count - 1)], -1);
            GameData.Npc.SceneId[boss] = scene;
            GameData.Npc.Pos_X[boss] = GameConfig.Scene.Pos_X[scene];
            GameData.Npc.Pos_Y[boss] = GameConfig.Scene.Pos_Y[scene];
            GameData.Event.WorldEventParam01 = boss;
            // For a boss event Param01 is the boss NPC; for treasure it is the scene and Param02
            // the finds left.
            GameData.Event.WorldEventParam02 = 1;
        }
        else
        {
            GameData.Event.WorldEventParam01 = scene;
            GameData.Event.WorldEventParam02 = GameDefine.WorldEventTreasureCount;
        }
        //他派派出弟子
        for (int i = 1; i < GameData.Schools.Death.Count; i++)
        {
            // Schools at war, as target or attacker, send no one.
            if (GameData.Schools.Death[i] == 1 || GameData.Schools.EnemySchoolId[i] > -1 || GameData.Schools.EnemySchoolId.Contains(i))
            {
                continue;
            }
            List<int> list = GetSchoolNpcs(i, GameData.Schools.SceneId[i], true);
            list.Remove(GameData.Schools.HeadId[i]);
            // Up to WorldEventArmyCount healthy members other than the head, taken in id order.
            for (int j = 0; j < list.Count && j < WorldEventArmyCount; j++)
            {
                MakeNpcMove(list[j], scene);
            }
        }
        GameData.InitSceneNpcList();
        GameTip.SystemTip(string.Format(LanguageBase.GetString(1139), LanguageBase.GetString(GameConfig.Scene.NameId[scene])));
    }

    // 寻宝：我派寻宝中的弟子与他派在场弟子
    void TreasureTick(int scene)
    {
        List<int> list = new List<int>(GameData.Scene.NpcList[scene]);
        foreach (int pid in list)
        {
            int school = GameData.Npc.School[pid];
            if (school < 0 || GameData.Event.WorldEventParam02 <= 0)
            {
                continue;
            }
            int hunting = school == 0 ? GameConfig.NpcState_Treasure : GameConfig.NpcState_Study;
            // Our members must be in the treasure state and others studying; a find hits with 0.01
            // × (1 + level/4), which is 0.02 at level 4 and 0.03 at level 8.
            if (GameData.Npc.State[pid] != hunting || Random.Range(0f, 1f) >= TreasureFindProb * (1 + GameData.Npc.Level[pid] / 4f))
            {
                continue;
            }
            GameData.Event.WorldEventParam02--;
            GameData.Schools.WorldEvent_Gain[school]++;
            if (school == 0)
            {
                // The treasure item id rises with skill grade, capped at +19 above TreasureItemId.
                ItemManager.AddItem(TreasureItemId + Mathf.Min(Base.GetOtherSchoolSkillGrade() * 3 + Random.Range(0, 3), 19), 1);
                GameTip.SystemMsg(string.Format(LanguageBase.GetString(1140), GameData.Npc.Name[pid]));
            }
        }
        // Once all treasures are found the event ends early, with a tip if our school found any.
        if (GameData.Event.WorldEventParam02 <= 0)
        {
            if (GameData.Schools.WorldEvent_Gain[0] > 0)
            {
                GameTip.SystemTip(LanguageBase.GetString(1142));
            }
            WorldEventEnd();
        }
    }

    // 妖兽：他派在场弟子每秒消耗其生命，我派经战斗（CreateBattle）造成伤害
    void BossTick(int scene)
    {
        int boss = GameData.Event.WorldEventParam01;
        foreach (int pid in GameData.Scene.NpcList[scene])
        {
            int school = GameData.Npc.School[pid];
            // Other schools' studying members in the scene hit the boss each tick for a tenth of
            // their attack, at least 1, which also goes to their tally.
            if (school > 0 && GameData.Npc.State[pid] == GameConfig.NpcState_Study)
            {
                int damage = Mathf.Max(GameData.Npc.Attack[pid] / 10, 1);
                GameData.Npc.CurLife[boss] -= damage;
                GameData.Schools.WorldEvent_Gain[school] += damage;
            }
        }
        // A boss killed in a lethal battle is already dead here, and its drop was paid then.
        if (GameData.Npc.CurLife[boss] <= 0 || GameData.Npc.Death[boss] == 1)
        {
            GameData.Npc.CurLife[boss] = 0;
            GameTip.SystemTip(string.Format(LanguageBase.GetString(1141), GameData.Npc.Name[boss]));
            //我派出过力且妖兽不是在我派的战斗中被击杀（那时战斗已发放掉落）
            if (GameData.Schools.WorldEvent_Gain[0] > 0 && GameData.Npc.Death[boss] == 0)
            {
                int prefab = GameData.Npc.PrefabId[boss];
                Base.GetDropReward(GameConfig.NpcPrefab.DropId[prefab][0], GameConfig.NpcPrefab.DropId[prefab][1]);
            }
            WorldEventEnd();
        }
    }

    // 事件结束，各派弟子返回门派
    void WorldEventEnd()
    {
        int scene = GameData.Event.WorldEventSceneId;
        // The boss id is read before the event fields are cleared.
        int boss = GameData.Event.WorldEventType == 0 ? GameData.Event.WorldEventParam01 : -1;
        GameData.Scene.WorldEvent[scene] = 0;
        GameData.Event.WorldEventType = -1;
        GameData.Event.WorldEventParam01 = -1;
        GameData.Event.WorldEventParam02 = 0;
        GameData.Event.WorldEventLeftTime = -1;
        if (boss > -1 && GameData.Npc.Death[boss] == 0)
        {
            NpcManager.NpcDie(boss);
        }
        for (int i = 0; i < GameData.Npc.State.Count; i++)
        {
            int state = GameData.Npc.State[i];
            int school = GameData.Npc.School[i];
            // Students on a journey are left alone, so their trip continues.
            if (school < 0 || GameData.Npc.Death[i] == 1 || GameData.Npc.OutsideState[i] == 0)
            {
                continue;
            }
            // Members heading to or standing at the event scene go back to their own school's
            // scene, treasure hunters set back to study first.
            if ((state == GameConfig.NpcState_Move && GameData.Npc.TargetSceneId[i] == scene) || (state != GameConfig.NpcState_Move && GameData.Npc.SceneId[i] == scene))
            {
                if (state == GameConfig.NpcState_Treasure)
                {
                    GameData.Npc.State[i] = GameConfig.NpcState_Study;
                }
                MakeNpcMove(i, GameData.Schools.SceneId[school]);
            }
        }
        GameTip.SystemMsg_Special_Record(LanguageBase.GetString(1143));
        RefreshScene();
    }
}
