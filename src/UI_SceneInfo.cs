/*
 * Drives the world-map scene popup. OpenWindow sends a clicked scene to one of four places, based
 * on player and scene data in GameData: a first-entry picker, a school detail panel, the UI_Kun
 * window, or a generic scene panel. Two panels share one window: Info shows the scene's forces and
 * world event, and Info2 shows a school's stats and relations; RefreshUI fills only the panel that
 * is active. Both panels build their list rows by cloning a "child" template, so DealWithData has
 * to clear old clones before each reload. Action buttons check game state in a fixed order, stop
 * at the first failed check with a message, and otherwise call GameLogic; Update calls RefreshUI
 * again every GameDefine.perWorldTime seconds while the window is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class UI_SceneInfo : MonoBehaviour
{
    /// <summary>
    /// Root of the popup; Update and the panel lookups in Start all hang off it.
    /// </summary>
    public Transform thisUI;
    /// <summary>
    /// Separate popup for the first-entry scene choice, shown and hidden apart from thisUI.
    /// </summary>
    public Transform chooseSceneUI;
    /// <summary>
    /// Holds GameLogic and the other UI components that this class reaches through GetComponent.
    /// </summary>
    public Transform Game;
    /// <summary>
    /// Scene panel, looked up in Start, so no OpenWindow path that uses it may run before Start.
    /// </summary>
    Transform Info;
    Transform Info2;
    /// <summary>
    /// Grid of force rows, each named after its school index so RefreshForce can find and reuse it.
    /// </summary>
    Transform forceList;
    /// <summary>
    /// List of relation rows built by LoadRelation, one per school other than the viewed one.
    /// </summary>
    Transform relationList;

    /// <summary>
    /// Holds the text returned by HelpFriendSchool until the delayed Help_ shows it.
    /// </summary>
    string helptip = string.Empty;
    /// <summary>
    /// Written only by OpenWindow_School; ViewHead, Attack, Retreat, Help, Gift and the Info2
    /// refreshes read it, so they act on the last school that was opened.
    /// </summary>
    int curSchoolId = -1;

    /// <summary>
    /// Seconds gathered since the last timed refresh in Update.
    /// </summary>
    float timekeeping;

    /// <summary>
    /// Scene of the last clicked option; every loader and action in this class reads it.
    /// </summary>
    int SceneId;

    // 打开界面
    public void OpenWindow(GameObject child)
    {
        // The clicked option's OptionData.ID is the scene index used by all later lookups.
        SceneId = child.GetComponent<OptionData>().ID;

        // 是首次进游戏
        if (GameData.Player.FirstEnter == 0)
        {
            // Before the first entry is done, only scenes whose config Type is 0 can be picked;
            // any other type shows a message and opens nothing.
            if (GameConfig.Scene.Type[SceneId] != 0)
            {
                GameTip.SystemMsg(LanguageBase.GetString(995));
                return;
            }
            OpenWindow_Choose();
        }
        // 势力建筑
        else if (GameData.Scene.SchoolId[SceneId] >= 0)
        {
            // Any scene owned by a school goes here, including the player's own school 0; a
            // negative SchoolId falls through to the checks below.
            OpenWindow_School();
        }
        // 坤之窟
        else if (SceneId == GameDefine.KunSceneId)
        {
            // The Kun scene is only reached when the scene has no owning school.
            Game.GetComponent<UI_Kun>().OpenWindow();
        }
        else
        {
            OpenWindow_Info();
        }
    }
    public void OpenWindow_Info()
    {
        // Old clones must be cleared before loading, or list rows would pile up across openings.
        DealWithData();

        Info.GetComponent<OptionData>().ID = SceneId;

        LoadData();

        // Exactly one panel is left active, and RefreshUI decides what to fill by activeSelf, so
        // the switch has to happen before RefreshUI runs.
        Info.gameObject.SetActive(true);
        Info2.gameObject.SetActive(false);

        thisUI.gameObject.SetActive(true);

        RefreshUI();
    }
    public void OpenWindow_School()
    {
        // curSchoolId is set before the checks below, so it changes even when the window then
        // stays closed.
        curSchoolId = GameData.Scene.SchoolId[SceneId];

        // 势力已灭亡
        if (GameData.Schools.Death[curSchoolId] == 1)
        {
            // A dead school shows a tip with its name and never opens the panel.
            string tip = string.Format(LanguageBase.GetString(996), GameData.GetSchoolName(curSchoolId));
            GameTip.SystemTip(tip);
            return;
        }

        // 我方势力 直接进
        if (GameData.Scene.SchoolId[SceneId] == 0)
        {
            // School 0 is the player's own; clicking it closes the world map instead of showing
            // details.
            Game.GetComponent<GameLogic>().CloseWorldMap();
            return;
        }

        DealWithData();

        Info2.GetComponent<OptionData>().ID = SceneId;

        // Relation rows are built once here; later refreshes only rewrite their text.
        LoadData2();

        Info.gameObject.SetActive(false);
        Info2.gameObject.SetActive(true);

        thisUI.gameObject.SetActive(true);

        RefreshUI();
    }
    public void CloseWindow()
    {
        thisUI.gameObject.SetActive(false);
        // Clones are destroyed on close, so the next opening starts again from the templates.
        DealWithData();
    }
    void LoadData()
    {
        Info.Find("name").GetComponent<Text>().text = LanguageBase.GetString(GameConfig.Scene.NameId[SceneId]);
        Info.Find("info").GetComponent<Text>().text = LanguageBase.GetString(GameConfig.Scene.InfoId[SceneId]);
    }
    void LoadData2()
    {
        // The title joins the scene name and the owning school's name with a middle dot.
        Info2.Find("name").GetComponent<Text>().text = LanguageBase.GetString(GameConfig.Scene.NameId[SceneId]) + "·" + LanguageBase.GetString(GameData.Schools.NameId[GameData.Scene.SchoolId[SceneId]]);
        Info2.Find("info").GetComponent<Text>().text = LanguageBase.GetString(GameConfig.Scene.InfoId[SceneId]);
        int headId = GameData.Schools.HeadId[curSchoolId];
        Info2.Find("head/name").GetComponent<Text>().text = GameData.Npc.Name[headId];
        Base.SetNpcHeadIcon(headId, Info2.Find("head/back_icon/icon"));
        // RefreshUI then runs RefreshData, which overwrites this same text and may replace it with
        // "???".
        Info2.Find("data/power/num").GetComponent<Text>().text = Base.GetSchoolPower(curSchoolId).ToString();

        LoadRelation();
    }
    void DealWithData()
    {
        // Every row whose ID is not -99 is removed. Destroy only takes effect at the end of the
        // frame, so the row could still be found by name in the same frame.
        foreach (Transform child in forceList)
        {
            int id = child.GetComponent<OptionData>().ID;
            if (id != -99)
            {
                child.name = string.Empty;  // 销毁前改名，RefreshForce 不再按名字找到它
                Destroy(child.gameObject);
            }
        }

        // Relation rows are not renamed because nothing looks them up by name.
        foreach (Transform child in relationList)
        {
            int id = child.GetComponent<OptionData>().ID;
            if (id != -99)
            {
                Destroy(child.gameObject);
            }
        }
    }
    // 首次选点
    public void OpenWindow_Choose()
    {
        LoadData_Choose();
        chooseSceneUI.gameObject.SetActive(true);
    }
    public void CloseWindow_Choose()
    {
        chooseSceneUI.gameObject.SetActive(false);
    }
    void LoadData_Choose()
    {
        chooseSceneUI.Find("window/img_back/name").GetComponent<Text>().text = LanguageBase.GetString(GameConfig.Scene.NameId[SceneId]);
        chooseSceneUI.Find("window/img_back/info").GetComponent<Text>().text = LanguageBase.GetString(GameConfig.Scene.InfoId[SceneId]);
    }
    public void ChooseScene()
    {
        // The scene is linked to school 0 in both directions and the first entry is marked done
        // before InitSchool and RefreshScene, so both of them see the new home.
        GameData.Schools.SceneId[0] = SceneId;
        GameData.Scene.SchoolId[SceneId] = 0;
        GameData.Player.FirstEnter = 1;
        GameLogic.InitSchool();

        Game.GetComponent<GameLogic>().RefreshScene();
        Game.GetComponent<GameLogic>().CloseWorldMap();

        CloseWindow_Choose();
        GameTip.SystemTip_Normal(LanguageBase.GetString(997));

        // After the home is chosen, skill selection opens with argument 0.
        Game.GetComponent<UI_SelectSkill>().OpenWindow(0);
    }
    // 查看当前势力掌门
    public void ViewHead()
    {
        // Reads curSchoolId, so it depends on OpenWindow_School having run.
        int headId = GameData.Schools.HeadId[curSchoolId];
        Game.GetComponent<UI_NpcInfo>().OpenWindow2(headId);
    }
    void LoadRelation()
    {
        // 势力间关系
        for (int i = 0; i < GameData.Schools.Relation.Count; i++)
        {
            if (i != curSchoolId)
            {
                // SetParent with false keeps the template's local layout under the list.
                Transform child = GameObject.Instantiate(relationList.Find("child"));
                child.SetParent(relationList, false);
                child.GetComponent<OptionData>().ID = i;
                child.gameObject.SetActive(true);
            }
        }
        RefreshRelation();
    }
    // 发起战斗
    public void Attack()
    {
        // 当前势力在防守
        if (GameData.Schools.EnemySchoolId[0] > -1)
        {
            // Checks run in this order and the first failure shows its message and returns; money
            // is only taken once every check has passed.
            GameTip.SystemMsg(LanguageBase.GetString(998));
            return;
        }
        // 势力关系友好及以上
        if (GameData.Schools.Relation[0][curSchoolId] >= GameDefine.RelationLevel_Friend)
        {
            // A relation at or above friend level with the target blocks the attack.
            GameTip.SystemMsg(LanguageBase.GetString(999));
            return;
        }
        // 处于击倒状态
        if (GameData.Event.KnockoutState == 1)
        {
            GameTip.SystemMsg(LanguageBase.GetString(1000));
            return;
        }
        // 当前世界事件进行中
        if (GameData.Event.WorldEventType > -1)
        {
            GameTip.SystemMsg(LanguageBase.GetString(1001));
            return;
        }
        // The same cost is tested here, deducted below and shown on btn_attack by RefreshUI.
        int cost = Base.GetSchoolsAttackCost(0, curSchoolId);
        // 银两不足
        if (GameData.Player.Money < cost)
        {
            GameTip.SystemMsg(LanguageBase.GetString(755));
            return;
        }
        // 战斗冷却中
        if (GameData.Schools.BattleCoolDown[0] > 0)
        {
            string tip = string.Format(LanguageBase.GetString(1002), GameData.Schools.BattleCoolDown[0]);
            GameTip.SystemMsg(tip);
            return;
        }
        // 门派出征条件是否满足
        if (!GameLogic.CanStartSchoolBattle(0, curSchoolId))
        {
            // This check returns without showing a message of its own.
            return;
        }
        // 目标势力无镇机护身符
        if (!Base.SchoolHaveGodBook(curSchoolId))
        {
            GameTip.SystemMsg(LanguageBase.GetString(1003));
            return;
        }

        // Only state -1 starts an attack; any other state skips straight to the refresh without a
        // message.
        int battleState = Base.GetSchoolBattleState(0);
        // 出战
        if (battleState == -1)
        {
            // Index 0 of the by-scene list holds the player's school NPCs; at least one of them
            // must be in NpcState_Study.
            List<List<int>> schoolNPCs = GameData.GetSchoolNpcListByScene(SceneId);
            List<int> npcIds = schoolNPCs[0];
            bool flag = false;
            for (int i = 0; i < npcIds.Count; i++)
            {
                if (GameData.Npc.State[npcIds[i]] == GameConfig.NpcState_Study)
                {
                    flag = true;
                    break;
                }
            }
            // 非本门派的人不能发起攻击
            if (!flag)
            {
                GameTip.SystemMsg(LanguageBase.GetString(1004));
                return;
            }
            int headerId = GameData.Schools.HeadId[0];
            if (GameData.Npc.State[headerId] == GameConfig.NpcState_Injury)
            {
                GameTip.SystemMsg(LanguageBase.GetString(1005));
                return;
            }

            // Deducted only after every check has passed.
            GameData.SetMoney(-cost);

            // 掌门入队
            GameData.Npc.TargetSceneId[headerId] = GameData.Schools.SceneId[curSchoolId];
            // The head is sent toward the target school's scene and marked as moving, and the
            // scene NPC list is updated before the battle starts.
            GameData.Npc.State[headerId] = GameConfig.NpcState_Move;
            Game.GetComponent<GameLogic>().UpdateSceneNpcList(headerId);

            GameLogic.SchoolBattle_Start(0, curSchoolId);

            GameTip.SystemMsg(LanguageBase.GetString(1006));
        }

        // Runs even when the battle state was not -1.
        RefreshUI();
    }
    // 兵发中原-选择队员
    public void CallStudent()
    {
        // Same call as OpenNpcList: NpcList in mode 6 for this scene.
        Game.GetComponent<NpcList>().OpenWindow(6, SceneId, new int[] { -1, -1 });
    }
    // 兵发中原-返程
    public void Retreat()
    {
        // 当前无可撤回的行动 
        if (GameData.Schools.EnemySchoolId[curSchoolId] == -1)
        {
            // RefreshUI shows btn_retreat only when the viewed school's enemy is school 0, the
            // same state this handler acts on.
            GameTip.SystemMsg(LanguageBase.GetString(1007));
            return;
        }
        // OffenseSchoolFaild is passed school 0.
        Game.GetComponent<GameLogic>().OffenseSchoolFaild(0);
        GameTip.SystemMsg(LanguageBase.GetString(1008));
        RefreshUI();
    }
    // 出兵增援
    public void Help()
    {
        // Cleared first so an older help result can never be shown.
        helptip = string.Empty;

        // 未遭遇其他势力攻击 
        if (GameData.Schools.EnemySchoolId[curSchoolId] == -1)
        {
            // Only the first matching condition shows its message; HelpFriendSchool runs only when
            // none of them match.
            GameTip.SystemMsg(LanguageBase.GetString(1007));
        }
        // 当前处于出征状态
        else if (Base.GetSchoolBattleState(curSchoolId) == 0)
        {
            GameTip.SystemMsg(LanguageBase.GetString(1009));
        }
        // 己方势力当前正遭受攻击
        else if (GameData.Schools.State[0] > 0)
        {
            GameTip.SystemMsg(LanguageBase.GetString(1010));
        }
        // 已经进行过出兵相助
        else if (GameData.Schools.Help[0][curSchoolId] == 1)
        {
            GameTip.SystemMsg(LanguageBase.GetString(1011));
        }
        // 相助势力镇机已倒
        else if (GameData.Schools.ZhenState[0] > 1)
        {
            GameTip.SystemMsg(LanguageBase.GetString(1012));
        }
        else
        {
            // An empty result means the help failed; otherwise it is the tip shown after the
            // animation.
            helptip = GameLogic.HelpFriendSchool(0, curSchoolId);
            // 相助失败
            if (helptip == string.Empty)
            {
                GameTip.SystemMsg(LanguageBase.GetString(1013));
                GameLogic.Record(0, LanguageBase.GetString(1013));
            }
            else
            {
                Game.GetComponent<CATransition>().PlayCATransition(CATransition.AniType_SchoolBattle_Help);
                // Invoke runs Help_ by name after AniType_Time seconds, so the tip appears once
                // the transition ends; the string must match the method name.
                Invoke("Help_", CATransition.AniType_Time);
            }
        }
    }
    void Help_()
    {
        GameTip.SystemTip(helptip);
        RefreshUI();
    }
    // 派遣礼物
    public void Gift()
    {
        Game.GetComponent<UI_Items>().OpenWindow_SchoolGift(curSchoolId);
    }
    // 刷新势力数据 
    void RefreshData()
    {
        // Hidden values depend on GetAllJournalistEffect: power needs JournalistCondition[0],
        // relation rows need [1], and the zhen and god book counts need [2].
        string showPower = Base.GetSchoolPower(curSchoolId).ToString();
        if (GameData.GetAllJournalistEffect() < GameDefine.JournalistCondition[0])
        {
            showPower = "???";
        }
        Info2.Find("data/power/num").GetComponent<Text>().text = showPower;
        Info2.Find("data/relation/num").GetComponent<Text>().text = Base.GetSchoolsRelaitionName(0, curSchoolId) + "  (" + Base.GetSchoolsRelaitionProgress(0, curSchoolId) + ")";
        int zhenLevel = GameData.Schools.ZhenLevel[curSchoolId];
        // Default text, kept when zhenLevel is -1.
        string zhenDesc = LanguageBase.GetString(1014);
        if (zhenLevel > -1)
        {
            // Current life as a share of the level's maximum life, with two decimals; 450 of 600
            // gives "75.00% (state)".
            zhenDesc = string.Format("{0}% ({1})", ((float)GameData.Schools.ZhenLife[curSchoolId] / (float)GameConfig.Zhen.Life[zhenLevel] * 100).ToString("f2"), Base.GetZhenStateDesc(GameData.Schools.ZhenState[curSchoolId]));
        }
        // The zhen stays visible below threshold [2] only if the viewed school is the player's
        // current enemy.
        if (GameData.GetAllJournalistEffect() < GameDefine.JournalistCondition[2] && GameData.Schools.EnemySchoolId[0] != curSchoolId)
        {
            zhenDesc = "???";
        }
        Info2.Find("data/zhen/num").GetComponent<Text>().text = zhenDesc;
        string showGodBook = Base.GetGodBookCount(curSchoolId).ToString();
        if (GameData.GetAllJournalistEffect() < GameDefine.JournalistCondition[2])
        {
            showGodBook = "???";
        }
        Info2.Find("data/godbook/num").GetComponent<Text>().text = showGodBook;
        Info2.Find("data/state").GetComponent<Text>().text = Base.GetBattleStateDesc(curSchoolId);
    }
    // 刷新势力关系
    void RefreshRelation()
    {
        foreach (Transform child in relationList)
        {
            int id = child.GetComponent<OptionData>().ID;
            // Skips the -99 row and any negative id.
            if (id != -99 && id > -1)
            {
                int schoolId = child.GetComponent<OptionData>().ID;
                // Kept as a format string so either the relation name or "???" fills {0}.
                string tip = GameData.GetSchoolName(schoolId) + ": {0}";
                // Shows the relation between the viewed school and each row's school, not the
                // player's relation.
                string relation = Base.GetSchoolsRelaitionName(curSchoolId, schoolId);
                if (GameData.GetAllJournalistEffect() < GameDefine.JournalistCondition[1])
                {
                    relation = "???";
                }
                child.GetComponent<Text>().text = string.Format(tip, relation);
            }
        }
    }
    // 和任意门派发生冲突 
    public void FightWithOtherSchool(GameObject obj)
    {
        // A force row's ID is the school index that RefreshForce gave it.
        int enemySchoolId = obj.GetComponent<OptionData>().ID;

        List<List<int>> schoolNPCs = GameData.GetSchoolNpcListByScene(SceneId);
        List<int> myNpcIds = schoolNPCs[0];
        // The enemy NPCs come from the same by-scene list, picked by school index.
        List<int> enemyNpcIds = schoolNPCs[enemySchoolId];

        // 世界事件进行中
        if (GameData.Event.WorldEventLeftTime < GameDefine.WorldEventStartTime)
        {
            // Fights are blocked while WorldEventLeftTime is below WorldEventStartTime, which is
            // the state Action requires; event types other than 0 and 1 return with no message.
            if (GameData.Event.WorldEventType == 0)
            {
                GameTip.SystemMsg(LanguageBase.GetString(1015));
            }
            else if (GameData.Event.WorldEventType == 1)
            {
                GameTip.SystemMsg(LanguageBase.GetString(1016));
            }
            return;
        }

        // 我非本门派的人不能战斗
        if (myNpcIds.Count == 0)
        {
            GameTip.SystemMsg(LanguageBase.GetString(1017));
            return;
        }

        // 本方成员有正在战斗的人
        if (myNpcIds.Count > 0 && GameData.Npc.State[myNpcIds[0]] == GameConfig.NpcState_Fight)
        {
            // Only the first listed NPC's state is checked on each side.
            GameTip.SystemMsg(LanguageBase.GetString(1018));
            return;
        }

        if (enemyNpcIds.Count == 0)
        {
            // Returns silently when the other school has no NPCs here.
            return;
        }

        // 对方成员有正在战斗的人
        if (enemyNpcIds.Count > 0 && GameData.Npc.State[enemyNpcIds[0]] == GameConfig.NpcState_Fight)
        {
            GameTip.SystemMsg(LanguageBase.GetString(1019));
            return;
        }

        Game.GetComponent<GameLogic>().CreateBattle(myNpcIds, enemyNpcIds, true);
    }
    // 执行事件中的操作
    public void Action()
    {
        // 世界事件不存在
        if (GameData.Event.WorldEventParam01 == -1)
        {
            // WorldEventParam01 of -1 is treated as no event.
            GameTip.SystemMsg(LanguageBase.GetString(1020));
            return;
        }

        // 世界事件已进行
        if (GameData.Event.WorldEventLeftTime >= GameDefine.WorldEventStartTime)
        {
            if (GameData.Event.WorldEventType == 0)
            {
                GameTip.SystemMsg(LanguageBase.GetString(1021));
            }
            else if (GameData.Event.WorldEventType == 1)
            {
                GameTip.SystemMsg(LanguageBase.GetString(1022));
            }
            return;
        }

        List<List<int>> schoolNPCs = GameData.GetSchoolNpcListByScene(SceneId);
        // 我非本门派的人不能战斗
        if (schoolNPCs[0].Count == 0)
        {
            GameTip.SystemMsg(LanguageBase.GetString(1023));
            return;
        }
        // 本方成员有正在战斗的人
        if (schoolNPCs[0].Count > 0 && GameData.Npc.State[schoolNPCs[0][0]] == GameConfig.NpcState_Fight)
        {
            GameTip.SystemMsg(LanguageBase.GetString(1024));
            return;
        }

        if (GameData.Event.WorldEventParam02 <= 0)
        {
            // WorldEventParam02 must be positive for the action to go on.
            GameTip.SystemMsg(LanguageBase.GetString(1025));
            return;
        }

        // Only player NPCs in NpcState_Study with OutsideState -1 take part.
        List<int> myNpcIds = new List<int>();
        for (int i = 0; i < schoolNPCs[0].Count; i++)
        {
            int npcId = schoolNPCs[0][i];
            // 处于队伍中，也会参与战斗
            if (npcId > -1 && GameData.Npc.State[npcId] == GameConfig.NpcState_Study && GameData.Npc.OutsideState[npcId] == -1)
            {
                myNpcIds.Add(npcId);
            }
        }

        if (GameData.Event.WorldEventType == 0)
        {
            List<int> enemyNpcIds = new List<int>();
            // In type 0 the opposing side is the single NPC held in WorldEventParam01, the same
            // NPC whose life RefreshEvent shows.
            enemyNpcIds.Add(GameData.Event.WorldEventParam01);    // 挑战者
            Game.GetComponent<GameLogic>().CreateBattle(myNpcIds, enemyNpcIds, true);
        }
        else if (GameData.Event.WorldEventType == 1)
        {
            // Stays true when no NPC qualifies, for example when myNpcIds is empty, which picks
            // message 1026.
            bool noone = true;
            for (int i = 0; i < myNpcIds.Count; i++)
            {
                if (GameData.Npc.State[myNpcIds[i]] == GameConfig.NpcState_Study && GameData.Npc.OutsideState[myNpcIds[i]] == -1)
                {
                    noone = false;
                    GameData.Npc.State[myNpcIds[i]] = GameConfig.NpcState_Treasure;
                }
            }

            string tip = string.Empty;
            if (noone)
            {
                tip = LanguageBase.GetString(1026);
            }
            else
            {
                tip = LanguageBase.GetString(1027);
            }
            GameTip.SystemMsg(tip);
        }
    }
    // 查看势力门徒
    public void OpenNpcList()
    {
        Game.GetComponent<NpcList>().OpenWindow(6, SceneId, new int[] { -1, -1 });
    }
    // 号召门徒
    public void CallNpc()
    {
        Game.GetComponent<NpcList>().OpenWindow(7, SceneId, new int[] { -1, -1 });
    }
    // 刷新势力信息
    void RefreshForce()
    {
        // When the scene has no world event, both lists are cleared and the "us" label is hidden.
        if (GameData.Scene.WorldEvent[SceneId] != 1)
        {
            if (forceList.childCount > 0)
            {
                DealWithData();
            }
            Info.Find("force/us").gameObject.SetActive(false);
            return;
        }

        List<List<int>> schoolNPCs = GameData.GetSchoolNpcListByScene(SceneId);

        Info.Find("force/us").gameObject.SetActive(true);
        // School 0's total power goes in the "us" label, not in a list row.
        Info.Find("force/us").GetComponent<Text>().text = LanguageBase.GetString(1028) + GameData.GetNpcsPower(schoolNPCs[0]).ToString();

        // Starts at 1 because school 0 is shown above. A row is reused by its name, created when
        // missing, and destroyed once that school has no NPCs here; if school 3 leaves, row "3" is
        // removed.
        for (int i = 1; i < schoolNPCs.Count; i++)
        {
            Transform child = forceList.Find(i.ToString());
            if (schoolNPCs[i].Count > 0)
            {
                if (child == null)
                {
                    child = GameObject.Instantiate(forceList.Find("child"));
                    child.SetParent(forceList, false);
                    child.name = i.ToString();
                    child.GetComponent<OptionData>().ID = i;
                    child.gameObject.SetActive(true);
                }
                child.Find("name").GetComponent<Text>().text = GameData.GetSchoolName(i);
                child.Find("num").GetComponent<Text>().text = LanguageBase.GetString(1029) + schoolNPCs[i].Count.ToString();
                child.Find("power").GetComponent<Text>().text = LanguageBase.GetString(1030) + GameData.GetNpcsPower(schoolNPCs[i]).ToString();
            }
            else if (child)
            {
                Destroy(child.gameObject);
            }
        }

        // 根据事件类型显示按钮
        bool flag = false;
        List<int> npcIds = schoolNPCs[0];
        // 盗宝事件
        if (GameData.Event.WorldEventType == 1)
        {
            // The tip marker on the action button shows only for a type 1 event with at least one
            // player NPC studying and not outside.
            bool ui_flag = true;
            for (int i = 0; i < npcIds.Count; i++)
            {
                if (GameData.Npc.State[npcIds[i]] == GameConfig.NpcState_Study && GameData.Npc.OutsideState[npcIds[i]] == -1)
                {
                    ui_flag = false;
                    break;
                }
            }
            if (!ui_flag)
            {
                flag = true;
            }
        }
        Info.Find("event/on/btn_action/tip").gameObject.SetActive(flag);
    }
    // 刷新事件信息
    void RefreshEvent()
    {
        if (GameData.Scene.WorldEvent[SceneId] != 1)
        {
            Info.Find("event/on").gameObject.SetActive(false);
            Info.Find("event/off").gameObject.SetActive(true);
            return;
        }

        string state = string.Empty;
        // Below the start time, the countdown is the remaining time itself; otherwise it is the
        // time left above the start time, so a start time of 60 and a remaining time of 90 count
        // down 30.
        if (GameData.Event.WorldEventLeftTime < GameDefine.WorldEventStartTime)
        {
            state = string.Format(LanguageBase.GetString(1031), Base.GetCountdown(GameData.Event.WorldEventLeftTime));
        }
        else
        {
            state = string.Format(LanguageBase.GetString(1032), Base.GetCountdown(GameData.Event.WorldEventLeftTime - GameDefine.WorldEventStartTime));
        }

        int iconId = 0;
        string pvState = string.Empty;
        string pvValue = string.Empty;
        float pvProgress = 0f;
        string actionDesc = string.Empty;
        string info = string.Empty;
        if (GameData.Event.WorldEventType == 0)
        {
            // Type 0 uses the event NPC's icon and a life bar; 300 of 1200 gives a progress of
            // 0.25.
            iconId = GameData.Npc.IconId[GameData.Event.WorldEventParam01];

            pvState = string.Format(LanguageBase.GetString(1033), GameData.Schools.WorldEvent_Gain[0]);
            pvValue = string.Format(LanguageBase.GetString(1034), GameData.Npc.CurLife[GameData.Event.WorldEventParam01], GameData.Npc.MaxLife[GameData.Event.WorldEventParam01]);
            pvProgress = (float)GameData.Npc.CurLife[GameData.Event.WorldEventParam01] / (float)GameData.Npc.MaxLife[GameData.Event.WorldEventParam01];

            actionDesc = LanguageBase.GetString(1035);
            info = LanguageBase.GetString(1036);
        }
        else if (GameData.Event.WorldEventType == 1)
        {
            // Type 1 shows WorldEventParam02 out of WorldEventTreasureCount.
            iconId = GameDefine.WorldEventTreasureIconId;

            pvState = string.Format(LanguageBase.GetString(1037), GameData.Schools.WorldEvent_Gain[0]);
            pvValue = string.Format("{0}/{1}", GameData.Event.WorldEventParam02, GameDefine.WorldEventTreasureCount);
            pvProgress = (float)GameData.Event.WorldEventParam02 / (float)GameDefine.WorldEventTreasureCount;

            actionDesc = LanguageBase.GetString(1038);
            info = LanguageBase.GetString(1039);
        }
        Info.Find("event/on/state").GetComponent<Text>().text = state;
        // For other event types iconId stays 0.
        Info.Find("event/on/icon").GetComponent<Image>().sprite = GameLogic.Icons[iconId];
        Info.Find("event/on/progress/state").GetComponent<Text>().text = pvState;
        Info.Find("event/on/progress/value").GetComponent<Text>().text = pvValue;
        Info.Find("event/on/progress/Slider").GetComponent<Slider>().value = pvProgress;
        Info.Find("event/on/btn_action/Text").GetComponent<Text>().text = actionDesc;
        Info.Find("event/on/info").GetComponent<Text>().text = info;

        Info.Find("event/on").gameObject.SetActive(true);
        Info.Find("event/off").gameObject.SetActive(false);
    }
    public void RefreshUI()
    {
        // 刷新场景势力信息
        if (Info.gameObject.activeSelf)
        {
            // Force rows refresh before the event details.
            RefreshForce();
            RefreshEvent();
        }
        // 刷新势力详情信息
        if (Info2.gameObject.activeSelf)
        {
            RefreshData();
            RefreshRelation();

            bool help = false;
            bool retreat = false;
            int enemyId = GameData.Schools.EnemySchoolId[curSchoolId];
            // Help appears when another school, not the player's, attacks the viewed school and
            // the player's relation with that attacker is below Relation_Friend; retreat appears
            // when the player is the attacker.
            if (enemyId > -1 && enemyId != 0 && Base.GetSchoolsRelaitionType(0, enemyId) < GameConfig.Relation_Friend)
            {
                help = true;
            }
            if (enemyId == 0)
            {
                retreat = true;
            }
            Info2.Find("btn_attack/cost").GetComponent<Text>().text = Base.GetSchoolsAttackCost(0, curSchoolId).ToString();
            Info2.Find("btn_help").gameObject.SetActive(help);
            Info2.Find("btn_retreat").gameObject.SetActive(retreat);
        }
    }
    // Use this for initialization
    void Start()
    {
        // These paths must match the prefab hierarchy, or later Find calls return null.
        Info = thisUI.Find("window/img_back");
        Info2 = thisUI.Find("window/img_back2");
        forceList = thisUI.Find("window/img_back/force/scroll/grid");
        relationList = thisUI.Find("window/img_back2/relation/list");
    }

    // Update is called once per frame
    void Update()
    {
        // While the window is hidden the timer does not advance.
        if (!thisUI.gameObject.activeSelf)
        {
            return;
        }

        timekeeping += Time.deltaTime;
        if (timekeeping >= GameDefine.perWorldTime)
        {
            // Resetting to 0 drops any time beyond the interval, so 1.02 seconds against an
            // interval of 1 starts over at 0.
            timekeeping = 0;
            RefreshUI();
        }
    }
}
