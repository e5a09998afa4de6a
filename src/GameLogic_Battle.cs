/*
 * Runs timed combat and several event timers. Battles queued in battles advance one round per
 * BattleTick call: each side strikes in turn until a side has nobody standing or the round cap is
 * hit. EndBattle then restores states and applies injuries, deaths and drops. BattleTick also
 * drives the outside-affairs queue, the Knockout tournament and the dreamland, each kept in
 * GameData lists and counters that drop by one per call. Tournament rounds are chains of sparring
 * battles whose winners are written into the next round's list as each battle ends, and the
 * tournament clock stays still while any of them runs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗、门外事务、迷仙林、后山幻境
/// </summary>
public partial class GameLogic
{
    const int BattleMaxRound = 20;              //一场战斗最多回合（每个世界时间一回合），到时按剩余生命比例判胜负
    const int BeliefNewTime = 60;               //每年出现一个门外事务
    const int BeliefMaxCount = 5;               //等待处理的门外事务上限
    const float BeliefValidTime = 300;          //门外事务的有效时间
    const int KnockoutYears = 15;               //迷仙林每十五年开启一次（文本848）
    const int KnockoutJoinTime = 60;            //迷仙林报名时间
    const int KnockoutMinCount = 6;             //人数不足6人无法继续（文本1148）
    const float KnockoutFinalExpScale = 0.2f;   //进入最终决战的修为领悟（占本境界所需修为）
    const float DreamlandRunTime = 60;          //后山幻境持续时间
    const float DreamlandCoolDown = 1800;       //距离上次开启30分钟
    const float DreamlandExpScale = 0.3f;       //幻境历练的修为增加（占本境界所需修为）
    const float DreamlandTalentProb = 0.5f;     //幻境中提高天赋的几率

    //进行中的战斗，不存档（读档时战斗状态的弟子变回学习状态）
    class Battle
    {
        public List<int> Side0;                 //我方（CreateBattle的第一组）
        public List<int> Side1;                 //敌方
        /// <summary>
        /// Each fighter's state before the battle, keyed by NPC id, which EndBattle puts back.
        /// </summary>
        public Dictionary<int, int> OldState = new Dictionary<int, int>();
        public bool Lethal;                     //true：真实战斗，倒下的敌人死亡并掉落；false：迷仙林比试
        public bool Show;                       //有本派弟子参战时显示战斗信息
        /// <summary>
        /// Counts BattleTick calls since the battle was queued; at BattleMaxRound the battle is
        /// decided by life ratio.
        /// </summary>
        public int Round;
        public List<int> Winners;               //迷仙林：胜者进入的名单
        public int A = -1, B = -1, C = -1;      //迷仙林：A对B；C>-1时A、B联手对C
    }
    /// <summary>
    /// Battles still running; a battle that starts with an empty side never enters this list.
    /// </summary>
    List<Battle> battles = new List<Battle>();
    /// <summary>
    /// Calls since the last new outside affair was offered; reset to 0 each time it reaches
    /// BeliefNewTime.
    /// </summary>
    float beliefTimer;
    /// <summary>
    /// Last world year seen by KnockoutTick; -1 until the first call, so that call only records the
    /// year and never starts a tournament.
    /// </summary>
    int knockoutYear = -1;

    /// <summary>
    /// The win flag later passed to EndBattle is always from the first list's point of view.
    /// </summary>
    public void CreateBattle(List<int> myIds, List<int> enemyIds, bool lethal)
    {
        StartBattle(new Battle(), myIds, enemyIds, lethal);
    }

    /// <summary>
    /// A knockout bout arrives here with its A, B, C and Winners already set.
    /// </summary>
    void StartBattle(Battle battle, List<int> myIds, List<int> enemyIds, bool lethal)
    {
        battle.Lethal = lethal;
        battle.Side0 = GetFighters(myIds);
        battle.Side1 = GetFighters(enemyIds);
        // Locking comes before the Show check below because LockFighter is what sets Show.
        foreach (int pid in battle.Side0) LockFighter(battle, pid);
        foreach (int pid in battle.Side1) LockFighter(battle, pid);
        if (battle.Show)
        {
            GameTip.SystemMsg_Battle(LanguageBase.GetString(1136));
        }
        // A side left empty by filtering settles the battle at once with no round: an injured b in
        // a duel leaves Side1 empty, so win is true and a advances; both sides empty counts as a
        // Side0 loss.
        if (battle.Side0.Count == 0 || battle.Side1.Count == 0)
        {
            EndBattle(battle, battle.Side0.Count > 0);
            return;
        }
        battles.Add(battle);
    }

    //重伤、已死亡或正在战斗的不参战
    List<int> GetFighters(List<int> ids)
    {
        List<int> list = new List<int>();
        foreach (int pid in ids)
        {
            // Keeps ids above -1 that are alive, have life left, are not injured and are not
            // already fighting elsewhere; a duplicate id is dropped, so an NPC listed twice fights
            // once.
            if (pid > -1 && GameData.Npc.Death[pid] == 0 && GameData.Npc.CurLife[pid] > 0 && !list.Contains(pid)
                && GameData.Npc.State[pid] != GameConfig.NpcState_Injury && GameData.Npc.State[pid] != GameConfig.NpcState_Fight)
            {
                list.Add(pid);
            }
        }
        return list;
    }

    void LockFighter(Battle battle, int pid)
    {
        // Saving the state before overwriting it is what lets EndBattle restore it.
        battle.OldState[pid] = GameData.Npc.State[pid];
        GameData.Npc.State[pid] = GameConfig.NpcState_Fight;
        // School 0 is our school throughout this code; any member of it makes the battle print its
        // messages.
        if (GameData.Npc.School[pid] == 0)
        {
            battle.Show = true;
        }
    }

    /// <summary>
    /// Advances every battle one round, then the belief, knockout and dreamland timers in that
    /// order.
    /// </summary>
    partial void BattleTick()
    {
        // Iterates a snapshot because finished battles are removed inside the loop and EndBattle
        // can queue a new one (a knockout rematch).
        foreach (Battle battle in battles.ToArray())
        {
            battle.Round++;
            // Side0 strikes first, so a Side1 fighter brought to 0 this round never gets its
            // counter-strike, as Hit skips attackers with no life.
            Hit(battle, battle.Side0, battle.Side1);
            Hit(battle, battle.Side1, battle.Side0);
            int alive0 = GetAlive(battle.Side0).Count;
            int alive1 = GetAlive(battle.Side1).Count;
            if (alive0 == 0 || alive1 == 0 || battle.Round >= BattleMaxRound)
            {
                battles.Remove(battle);
                // Both sides wiped out in the same round counts as a Side0 win because alive1 == 0
                // is tested first. At the round cap the higher life ratio wins and a tie goes to
                // Side1: Side0 at 50/100 = 0.5 against Side1 at 30/40 = 0.75 is a loss.
                bool win = alive1 == 0 || (alive0 > 0 && GetLifeRatio(battle.Side0) > GetLifeRatio(battle.Side1));
                EndBattle(battle, win);
            }
        }
        BeliefTick();
        KnockoutTick();
        SchoolDreamlandTick();
    }

    /// <summary>
    /// Targets are re-gathered before each attacker, so one brought to 0 by an earlier blow is
    /// never picked again, and the side stops once no target is left.
    /// </summary>
    void Hit(Battle battle, List<int> from, List<int> to)
    {
        foreach (int f in from)
        {
            List<int> alive = GetAlive(to);
            if (alive.Count == 0)
            {
                return;
            }
            if (GameData.Npc.CurLife[f] <= 0)
            {
                continue;
            }
            int e = alive[Random.Range(0, alive.Count)];
            int[] hm = GameData.GetHitDamage(GameData.GetNpcAttribute(f), GameData.GetNpcAttribute(e));
            // Real attack minus the first value returned by GetHitDamage, floored at 1, so every
            // hit takes at least one point.
            int damage = Mathf.Max(1, GameData.GetRealAttack(f) - hm[0]);
            if (!battle.Lethal)
            {   //迷仙林比试时，天赋高的弟子更容易取胜
                // Sparring scales by talent: 10 damage at talent 1.5 becomes 15, and a low talent
                // still keeps the 1-point floor.
                damage = Mathf.Max(1, (int)(damage * GameData.Npc.Talent[f]));
            }
            // Clamping to remaining life keeps CurLife from going negative here and makes the
            // world-event tally record only damage actually dealt: 15 against 8 life records 8.
            damage = Mathf.Min(damage, GameData.Npc.CurLife[e]);
            GameData.SetNpcCurLife(e, -damage);
            if (GameData.Event.WorldEventType == 0 && e == GameData.Event.WorldEventParam01 && GameData.Npc.School[f] == 0)
            {   //世界事件的妖兽：记录本派造成的伤害
                GameData.Schools.WorldEvent_Gain[0] += damage;
            }
            if (battle.Show)
            {
                GameTip.SystemMsg_Battle(GameData.Npc.Name[e] + " -" + damage);
            }
        }
    }

    /// <summary>
    /// Returns a new list, so callers may use it without touching the battle's sides.
    /// </summary>
    List<int> GetAlive(List<int> side)
    {
        List<int> list = new List<int>();
        foreach (int pid in side)
        {
            if (GameData.Npc.CurLife[pid] > 0)
            {
                list.Add(pid);
            }
        }
        return list;
    }

    /// <summary>
    /// Current life (negatives counted as 0) over summed max life, with each max floored at 1 so a
    /// fighter with no max life cannot zero the divisor.
    /// </summary>
    float GetLifeRatio(List<int> side)
    {
        float cur = 0, max = 0;
        foreach (int pid in side)
        {
            cur += Mathf.Max(0, GameData.Npc.CurLife[pid]);
            max += Mathf.Max(1, GameData.Npc.MaxLife[pid]);
        }
        return cur / max;
    }

    /// <summary>
    /// Settles a finished battle from Side0's view: win true means Side1 lost.
    /// </summary>
    void EndBattle(Battle battle, bool win)
    {
        //状态复原
        foreach (KeyValuePair<int, int> kv in battle.OldState)
        {
            // The saved state goes back only while the NPC is still in the fight state, so a state
            // changed elsewhere during the battle is kept.
            if (GameData.Npc.State[kv.Key] == GameConfig.NpcState_Fight)
            {
                GameData.Npc.State[kv.Key] = kv.Value;
            }
        }
        List<int> all = new List<int>(battle.Side0);
        all.AddRange(battle.Side1);
        List<int> losers = win ? battle.Side1 : battle.Side0;
        foreach (int pid in all)
        {
            if (GameData.Npc.School[pid] > -1)
            {   //弟子不会战死，败方受伤（连续3次受伤将导致重伤）
                if (GameData.Npc.CurLife[pid] < 1)
                {
                    GameData.Npc.CurLife[pid] = 1;
                }
                if (losers.Contains(pid))
                {
                    BuffManager.AddBuff(pid, GameConfig.BuffType_Hurt);
                }
            }
        }
        // Every Side1 NPC is reported to UI_Kun with the outcome, whatever its school.
        foreach (int pid in battle.Side1)
        {
            GetComponent<UI_Kun>().BattleFinish(pid, win);
        }
        // Only NPCs without a school (School below 0) that are not already dead get past this
        // check; in a lethal battle a fallen one dies, dropping its reward only if it was on a
        // losing Side1 and its prefab has a drop id above -1.
        foreach (int pid in all)
        {
            if (GameData.Npc.School[pid] > -1 || GameData.Npc.Death[pid] == 1)
            {
                continue;
            }
            if (GameData.Npc.CurLife[pid] <= 0 && battle.Lethal)
            {
                int prefabId = GameData.Npc.PrefabId[pid];
                if (win && battle.Side1.Contains(pid) && GameConfig.NpcPrefab.DropId[prefabId][0] > -1)
                {
                    Base.GetDropReward(GameConfig.NpcPrefab.DropId[prefabId][0], GameConfig.NpcPrefab.DropId[prefabId][1]);
                }
                NpcManager.NpcDie(pid);
            }
            else if (!(GameData.Event.WorldEventType == 0 && pid == GameData.Event.WorldEventParam01))
            {   //世界事件的妖兽保留已损失的生命，其他妖兽恢复
                // Fallen NPCs of a sparring battle are also restored here, since death needs
                // Lethal.
                GameData.Npc.CurLife[pid] = GameData.Npc.MaxLife[pid];
            }
        }
        if (battle.Show)
        {
            // If one of ours is on Side0 the win flag is used as is; otherwise we are taken to be
            // on Side1 and it is inverted.
            bool mine = !win;
            foreach (int pid in battle.Side0)
            {
                if (GameData.Npc.School[pid] == 0)
                {
                    mine = win;
                }
            }
            GameTip.SystemMsg_Battle(LanguageBase.GetString(mine ? 1138 : 1137));
        }
        // Winners is set by KnockoutBattle, so this branch runs for tournament bouts.
        if (battle.Winners != null)
        {
            KnockoutBattleEnd(battle, win);
            GetComponent<UI_Knockout>().RefreshNpcList();   //迷仙林：晋级名单即时显示
        }
        UpdatePower();
        RefreshScene();
    }

    #region 门外事务
    /// <summary>
    /// Does nothing until GameData.Player.FirstEnter is non-zero; after that each call runs every
    /// affair's timers down by one.
    /// </summary>
    void BeliefTick()
    {
        if (GameData.Player.FirstEnter == 0)
        {
            return;
        }
        beliefTimer++;
        if (beliefTimer >= BeliefNewTime)
        {
            beliefTimer = 0;
            // A new affair is offered only while fewer than BeliefMaxCount are open; the timer
            // resets either way, so the next try waits a full BeliefNewTime.
            if (Base.GetSchoolNewBeliefCount() < BeliefMaxCount)
            {
                CreateBelief();
            }
        }
        // Slot states: 0 new, 1 with an NPC out on it and LeftTime running, 2 failed, -1 free for
        // reuse. States 0 and 2 expire when ValidTime reaches 0, and an expiring slaying affair
        // also kills its monster if it still lives.
        for (int i = 0; i < GameData.Belief.State.Count; i++)
        {
            int state = GameData.Belief.State[i];
            if (state == 0 || state == 2)
            {
                GameData.Belief.ValidTime[i]--;
                if (GameData.Belief.ValidTime[i] <= 0)
                {   //失效
                    GameData.Belief.State[i] = -1;
                    int monster = GameData.Belief.MonsterId[i];
                    if (monster > -1 && GameData.Npc.Death[monster] == 0)
                    {
                        NpcManager.NpcDie(monster);
                    }
                }
            }
            else if (state == 1)
            {
                if (GameData.Belief.LeftTime[i] > 0)
                {
                    GameData.Belief.LeftTime[i]--;
                }
                else if (GameData.Npc.State[GameData.Belief.NpcId[i]] != GameConfig.NpcState_Fight)
                {
                    // Once LeftTime reaches 0, the result waits until the assigned NPC is out of
                    // battle, so a slaying fight can finish first.
                    BeliefFinish(i);
                }
            }
        }
    }

    void CreateBelief()
    {
        // Difficulty is capped by the highest level among our living members, the head excluded.
        int maxLevel = 0;
        for (int i = 0; i < GameData.Npc.Level.Count; i++)
        {
            if (GameData.Npc.School[i] == 0 && GameData.Npc.Death[i] == 0 && i != GameData.Schools.HeadId[0])
            {   //按弟子（不含掌门）的最高境界出难度
                maxLevel = Mathf.Max(maxLevel, GameData.Npc.Level[i]);
            }
        }
        // Clamped so level always indexes a row of Belief_Award.
        maxLevel = Mathf.Min(maxLevel, GameDefine.Belief_Award.Length - 1);
        // Uniform over 0..maxLevel inclusive: with maxLevel 3 each level has a 1 in 4 chance.
        int level = Random.Range(0, maxLevel + 1);
        int type = Random.Range(0, 2);
        int monster = -1;
        if (type == 0)
        {   //斩妖：生成妖兽
            monster = NpcManager.CreateNpc(GameConfig.NpcPrefabType_Monster, level, -1);
            // If the monster cannot be created, the affair becomes type 1, so it never points at a
            // missing monster.
            if (monster < 0)
            {
                type = 1;
            }
        }
        string info;
        if (type == 0)
        {
            string scene = LanguageBase.GetString(GameConfig.Scene.NameId[GameData.Schools.SceneId[0]]);
            // Integer Random.Range excludes its upper bound, so the text id is 615, 616 or 617
            // here and 618 to 620 below.
            info = string.Format(LanguageBase.GetString(Random.Range(615, 618)), scene, LanguageBase.GetString(GameConfig.Level.NameId[level]));
        }
        else
        {
            info = LanguageBase.GetString(Random.Range(618, 621));
        }
        // Free slots are reused first; otherwise one entry is appended to each of the eight
        // parallel lists, keeping their lengths equal so one index addresses one affair.
        int index = GameData.Belief.State.IndexOf(-1);
        if (index < 0)
        {
            index = GameData.Belief.State.Count;
            GameData.Belief.Info.Add(null);
            GameData.Belief.State.Add(0);
            GameData.Belief.Type.Add(0);
            GameData.Belief.Level.Add(0);
            GameData.Belief.MonsterId.Add(-1);
            GameData.Belief.LeftTime.Add(0);
            GameData.Belief.NpcId.Add(-1);
            GameData.Belief.ValidTime.Add(0);
        }
        GameData.Belief.Info[index] = info;
        GameData.Belief.State[index] = 0;
        GameData.Belief.Type[index] = type;
        GameData.Belief.Level[index] = level;
        GameData.Belief.MonsterId[index] = monster;
        GameData.Belief.LeftTime[index] = 0;
        GameData.Belief.NpcId[index] = -1;
        GameData.Belief.ValidTime[index] = BeliefValidTime;
        GameTip.SystemMsg(LanguageBase.GetString(1115));
    }

    void BeliefFinish(int i)
    {
        int pid = GameData.Belief.NpcId[i];
        int level = GameData.Belief.Level[i];
        bool success;
        if (GameData.Belief.Type[i] == 0)
        {   //斩妖：妖兽已被击杀
            int monster = GameData.Belief.MonsterId[i];
            success = monster > -1 && GameData.Npc.Death[monster] == 1;
        }
        else
        {   //境界不低于事务难度必成，否则按境界比例
            // Success needs a roll in 0..level no higher than the NPC's level: a level-4 affair
            // done by a level-2 NPC succeeds on 0, 1 or 2, a 3 in 5 chance.
            success = Random.Range(0, level + 1) <= GameData.Npc.Level[pid];
        }
        // The NPC goes back to study only if still in the belief state.
        if (GameData.Npc.State[pid] == GameConfig.NpcState_Belief)
        {
            GameData.Npc.State[pid] = GameConfig.NpcState_Study;
        }
        string msg;
        if (success)
        {
            GameData.Belief.State[i] = -1;
            // Both ends of the level's Belief_Award row can be paid because of the +1.
            int award = Random.Range(GameDefine.Belief_Award[level][0], GameDefine.Belief_Award[level][1] + 1);
            GameData.SetMoney(award);
            msg = string.Format(LanguageBase.GetString(1117), GameData.Npc.Name[pid], LanguageBase.GetString(100), award);
        }
        else
        {
            // A failed affair goes to state 2, which BeliefTick counts down toward expiry.
            GameData.Belief.State[i] = 2;
            msg = string.Format(LanguageBase.GetString(1116), GameData.Npc.Name[pid]);
        }
        GameTip.SystemMsg_Special_Record(msg);
    }
    #endregion

    #region 迷仙林
    /// <summary>
    /// Starts a tournament when the year changes and the count of past world years is a positive
    /// multiple of KnockoutYears, then runs KnockoutLeftTime down through the
    /// Knockout_RoundTimePoint stages.
    /// </summary>
    void KnockoutTick()
    {
        int year = GameData.World.Time[0];
        if (knockoutYear != year)
        {
            // newYear stays false on the first call, which only records the year.
            bool newYear = knockoutYear > -1;
            knockoutYear = year;
            int past = Base.GetWorldPastTime();
            if (newYear && past > 0 && past % KnockoutYears == 0 && GameData.Event.KnockoutState != 1 && GameData.Player.FirstEnter == 1)
            {
                KnockoutStart();
            }
        }
        if (GameData.Event.KnockoutState != 1 || KnockoutFighting())
        {   //比试进行中，计时暂停
            // While paused, every bout of the current round is settled before the next stage can
            // fire.
            return;
        }
        int[] tp = GameDefine.Knockout_RoundTimePoint;
        GameData.Event.KnockoutLeftTime--;
        int left = GameData.Event.KnockoutLeftTime;
        // Each stage fires on the call where the falling counter equals its time point; the last
        // stage uses <=, so it also fires once the counter is already below it.
        if (left == tp[0])
        {
            // The entrant minimum is checked only before round 1.
            if (GameData.Event.KnockoutNpcList_Round1.Count < KnockoutMinCount)
            {
                GameTip.SystemMsg(LanguageBase.GetString(1148));
                KnockoutEnd();
                return;
            }
            GameTip.SystemMsg(LanguageBase.GetString(1149));
            KnockoutRound(GameData.Event.KnockoutNpcList_Round1, GameData.Event.KnockoutNpcList_Round2);
        }
        else if (left == tp[1])
        {
            GameTip.SystemMsg(LanguageBase.GetString(1147));
            KnockoutRound(GameData.Event.KnockoutNpcList_Round2, GameData.Event.KnockoutNpcList_Round3);
        }
        else if (left == tp[2])
        {
            GameTip.SystemMsg(LanguageBase.GetString(1146));
            KnockoutFinal();
        }
        else if (left <= tp[3])
        {
            // final holds at most one id once the last bout is settled; if it is empty the
            // tournament ends with no champion or reward.
            List<int> final = GameData.Event.KnockoutNpcList_Final;
            if (final.Count > 0)
            {
                int winner = final[0];
                GameTip.SystemTip(string.Format(LanguageBase.GetString(1145), Base.GetKnockoutStudentName(winner)));
                // Only a champion from our school earns the reward item.
                if (GameData.Npc.School[winner] == 0)
                {
                    ItemManager.GetReward(new List<int[]> { new int[] { Base.GetKnockoutRewardItemId(), 1 } });
                }
            }
            KnockoutEnd();
        }
    }

    /// <summary>
    /// The counter starts KnockoutJoinTime above the round-1 time point, which gives the entry
    /// window before round 1 is drawn.
    /// </summary>
    void KnockoutStart()
    {
        GameData.Event.KnockoutNpcList_Round1.Clear();
        GameData.Event.KnockoutNpcList_Round2.Clear();
        GameData.Event.KnockoutNpcList_Round3.Clear();
        GameData.Event.KnockoutNpcList_Final.Clear();
        GameData.Event.KnockoutState = 1;
        GameData.Event.KnockoutLeftTime = GameDefine.Knockout_RoundTimePoint[0] + KnockoutJoinTime;
        //其他门派派遣两名年轻弟子
        for (int school = 1; school < GameData.Schools.NameId.Count; school++)
        {
            if (GameData.Schools.Death[school] != 0)
            {
                continue;
            }
            for (int j = 0; j < GameDefine.KnockoutCondition_JoinCount; j++)
            {
                // Levels run from half the join level, rounded down, to the join level: a join
                // level of 5 gives 2 to 5.
                int level = Random.Range(GameDefine.KnockoutCondition_JoinLevel / 2, GameDefine.KnockoutCondition_JoinLevel + 1);
                int pid = NpcManager.CreateNpc(GameConfig.NpcPrefabType_KnockoutStudent, level, school);
                if (pid > -1)
                {
                    NpcManager.ResetNpcAttributeByLevel(pid, GameData.Npc.Level[pid]);
                    GameData.Npc.State[pid] = GameConfig.NpcState_Knockout;
                    // Only NPCs actually created are entered, so a school may field fewer than
                    // JoinCount.
                    GameData.Event.KnockoutNpcList_Round1.Add(pid);
                }
            }
        }
        GameTip.SystemTip(LanguageBase.GetString(1144));
    }

    //两两比试，胜者进入下一轮，单数者轮空
    void KnockoutRound(List<int> round, List<int> next)
    {
        // Fisher-Yates shuffle, so pairings differ each round.
        for (int i = round.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            int t = round[i];
            round[i] = round[j];
            round[j] = t;
        }
        // Each pair starts a sparring battle that writes its winner into next when it ends; with
        // an odd count the last shuffled entrant goes straight through.
        for (int i = 0; i < round.Count; i += 2)
        {
            int a = round[i];
            if (i + 1 >= round.Count)
            {
                next.Add(a);
                break;
            }
            KnockoutBattle(a, round[i + 1], -1, next);
        }
    }

    //迷仙林比试：a对b（c>-1时a、b联手对c），胜者进入winners
    void KnockoutBattle(int a, int b, int c, List<int> winners)
    {
        // EndBattle passes this battle back to KnockoutBattleEnd because Winners is set.
        Battle battle = new Battle();
        battle.A = a;
        battle.B = b;
        battle.C = c;
        battle.Winners = winners;
        if (c > -1)
        {
            StartBattle(battle, new List<int> { a, b }, new List<int> { c }, false);
        }
        else
        {
            StartBattle(battle, new List<int> { a }, new List<int> { b }, false);
        }
    }

    //迷仙林比试结束：胜者进入名单；三人决战时联手获胜的两人再比一场
    void KnockoutBattleEnd(Battle battle, bool win)
    {
        // Plain duel: A is Side0, so win picks A, otherwise B.
        if (battle.C < 0)
        {
            battle.Winners.Add(win ? battle.A : battle.B);
            return;
        }
        // In the two-against-one bout C advances alone if the pair loses; if the pair wins, A and
        // B at once fight a duel into the same Winners list.
        if (!win)
        {
            battle.Winners.Add(battle.C);
            return;
        }
        GameTip.SystemMsg(string.Format(LanguageBase.GetString(1150), Base.GetKnockoutStudentName(battle.A), Base.GetKnockoutStudentName(battle.B), Base.GetKnockoutStudentName(battle.C)));
        KnockoutBattle(battle.A, battle.B, -1, battle.Winners);
    }

    /// <summary>
    /// Any non-lethal battle in the list counts as a tournament bout.
    /// </summary>
    bool KnockoutFighting()
    {
        foreach (Battle battle in battles)
        {
            if (!battle.Lethal)
            {
                return true;
            }
        }
        return false;
    }

    //最终决战：三人时先两人联手击败第三人，再决出胜者
    void KnockoutFinal()
    {
        // Round-3 entrants from our school gain 20 percent of their level's requirement (at least
        // 1) for reaching the final: a requirement of 1000 gives 200, shown as 20.0.
        List<int> round = GameData.Event.KnockoutNpcList_Round3;
        List<int> final = GameData.Event.KnockoutNpcList_Final;
        foreach (int pid in round)
        {
            if (GameData.Npc.School[pid] == 0)
            {
                int condition = GameConfig.Level.Condition[GameData.Npc.Level[pid]];
                int add = Mathf.Max(1, (int)(condition * KnockoutFinalExpScale));
                AddCultivation(pid, add);
                GameTip.SystemMsg_Special_Record(string.Format(LanguageBase.GetString(1151), GameData.Npc.Name[pid], add, (add / (float)condition * 100f).ToString("f1")));
            }
        }
        // With more than three entrants only the first three fight; with none, final stays empty.
        if (round.Count == 1)
        {
            final.Add(round[0]);
        }
        else if (round.Count == 2)
        {
            KnockoutBattle(round[0], round[1], -1, final);
        }
        else if (round.Count >= 3)
        {
            KnockoutBattle(round[0], round[1], round[2], final);
        }
    }

    void KnockoutEnd()
    {
        // Later rounds draw only from Round1, so this releases every entrant still held in the
        // knockout state.
        foreach (int pid in GameData.Event.KnockoutNpcList_Round1)
        {
            if (GameData.Npc.State[pid] == GameConfig.NpcState_Knockout)
            {
                GameData.Npc.State[pid] = GameConfig.NpcState_Study;
            }
        }
        // -1 marks no tournament; KnockoutTick then returns before touching the clock.
        GameData.Event.KnockoutState = -1;
        GameData.Event.KnockoutLeftTime = -1;
    }
    #endregion

    #region 后山幻境
    /// <summary>
    /// SchoolDreamland_State is 0 while cooling down, 1 when available and 2 while running.
    /// </summary>
    public static void SchoolDreamlandStart(List<int> npcIds)
    {
        foreach (int pid in npcIds)
        {
            GameData.Npc.State[pid] = GameConfig.NpcState_SchoolDreamland;
        }
        GameData.Event.SchoolDreamland_State = 2;
        GameData.Event.SchoolDreamland_LeftTime = DreamlandRunTime;
        GameTip.SystemMsg(string.Format(LanguageBase.GetString(1164), Base.GetCountdown(DreamlandRunTime)));
    }

    void SchoolDreamlandTick()
    {
        // After the cooldown reaches 0 the switch to available is retried on each call until the
        // unlock flag is 1.
        if (GameData.Event.SchoolDreamland_State == 0)
        {
            if (GameData.Event.SchoolDreamland_LeftTime > 0)
            {
                GameData.Event.SchoolDreamland_LeftTime--;
            }
            else if (GameData.Management.StudyFinishState[2] == 1)     //后山幻境已解锁
            {
                GameData.Event.SchoolDreamland_State = 1;
                GameData.Event.SchoolDreamland_LeftTime = -1;
                GameTip.SystemMsg(LanguageBase.GetString(1163));
            }
        }
        else if (GameData.Event.SchoolDreamland_State == 2)
        {
            GameData.Event.SchoolDreamland_LeftTime--;
            if (GameData.Event.SchoolDreamland_LeftTime <= 0)
            {
                SchoolDreamlandEnd();
            }
        }
    }

    /// <summary>
    /// Only living members of our school still in the dreamland state are rewarded, with 30 percent
    /// of their level's requirement (at least 1) and a 1 in 2 chance of a talent rise of 0.05 to
    /// 0.15.
    /// </summary>
    void SchoolDreamlandEnd()
    {
        string tip = LanguageBase.GetString(1165);
        for (int pid = 0; pid < GameData.Npc.State.Count; pid++)
        {
            if (GameData.Npc.School[pid] != 0 || GameData.Npc.Death[pid] == 1 || GameData.Npc.State[pid] != GameConfig.NpcState_SchoolDreamland)
            {
                continue;
            }
            int add = Mathf.Max(1, (int)(GameConfig.Level.Condition[GameData.Npc.Level[pid]] * DreamlandExpScale));
            AddCultivation(pid, add);
            tip += "\n" + string.Format(LanguageBase.GetString(1166), GameData.Npc.Name[pid], add);
            if (Random.Range(0f, 1f) < DreamlandTalentProb)
            {
                // SetNpcTalent's return value is what gets shown, and the line is added only when
                // it is positive.
                float talent = GameData.SetNpcTalent(pid, Random.Range(0.05f, 0.15f));
                if (talent > 0)
                {
                    tip += string.Format(LanguageBase.GetString(1167), talent.ToString("f2"));
                }
            }
            GameData.Npc.State[pid] = GameConfig.NpcState_Study;
        }
        // Ending always restarts the full cooldown.
        GameData.Event.SchoolDreamland_State = 0;
        GameData.Event.SchoolDreamland_LeftTime = DreamlandCoolDown;
        GameTip.SystemTip(tip);
    }
    #endregion

    //修为增加：与丹药、闭关相同，加主功法进度（同时加经验）；主功法已到研究上限时只加经验
    public static void AddCultivation(int pid, int add)
    {
        // Skill slot 0 is the main technique; with none (-1) or one already at its study cap, the
        // amount goes to experience.
        int skill = GameData.Npc.Skill[0][pid];
        if (skill > -1 && GameData.Npc.SkillLevel[0][pid] < GameData.Skill.StudyLevel[skill])
        {
            NpcManager.AddNpcSkillProgress(pid, 0, add);
        }
        else
        {
            NpcManager.AddNpcExp(pid, add);
        }
    }
}
