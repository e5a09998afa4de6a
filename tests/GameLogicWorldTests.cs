using UnityEngine;
using Xunit;

// 世界地图：建派、派遣召回、门派战、寻宝（经 UI_SceneInfo / NpcList 的按钮）
public class GameLogicWorldTests
{
    const string Map = "Canvas/UI/worldmap/";

    static void NewGameFoundedAt(int scene)
    {
        Play.NewSchool(scene);
        GameData.Schools.ForbidGoout[0] = 1; //测试中不随机下山游历
    }

    static void ClickScene(int scene)
    {
        UnityHost.Call("Game", "UI_SceneInfo", "OpenWindow", Map + scene);
    }

    // 以 NpcList 的行按钮选中弟子
    static void SelectRow(int pid)
    {
        UnityHost.Find("Canvas/UI/row").GetComponent<OptionData>().ID = pid;
        UnityHost.Call("Game", "NpcList", "SelectNpc", "Canvas/UI/row");
    }

    // 世界时间走 n 个单位（提示框造成的暂停不算）
    static void Ticks(int n)
    {
        for (int i = 0; i < n; i++)
        {
            int month = GameData.World.Time[1];
            for (int f = 0; f < 20 && GameData.World.Time[1] == month; f++)
            {
                GameLogic.TimeGo = true;
                UnityHost.Run(0.1f);
            }
        }
    }

    static void Dispatch(int scene, params int[] pids)
    {
        ClickScene(scene);
        UnityHost.Call("Game", "UI_SceneInfo", "CallNpc");
        foreach (int pid in pids)
            SelectRow(pid);
    }

    [Fact]
    public void FoundingCreatesTheHeadAndTheOtherSchools()
    {
        NewGameFoundedAt(0);

        int head = GameData.Schools.HeadId[0];
        Assert.True(head > -1);
        Assert.Equal(3, GameData.Npc.Position[head]);
        Assert.Equal(0, GameData.Npc.SceneId[head]);
        Assert.Contains(head, GameData.Scene.NpcList[0]);
        for (int i = 1; i < 6; i++)
        {
            int h = GameData.Schools.HeadId[i];
            Assert.Equal(i, GameData.Npc.School[h]);
            Assert.Equal(GameData.Schools.SceneId[i], GameData.Npc.SceneId[h]);
            Assert.True(GameData.GetSchoolNpcListByScene(GameData.Schools.SceneId[i])[i].Count > 1);
            Assert.True(GameData.Schools.Power[i] > 0);
            Assert.Equal(1, GameData.Schools.GodBook[i][i]);
        }
        Assert.True(GameData.Schools.Power[0] > 0);
    }

    [Fact]
    public void DispatchedDiscipleArrivesAndRecalledOneComesHome()
    {
        NewGameFoundedAt(0);
        int pid = Play.Recruit()[0];
        Dispatch(4, pid);
        Assert.Equal(GameConfig.NpcState_Move, GameData.Npc.State[pid]);

        Ticks(15);
        Assert.Equal(4, GameData.Npc.SceneId[pid]);
        Assert.Equal(GameConfig.NpcState_Study, GameData.Npc.State[pid]);
        Assert.Contains(pid, GameData.GetSchoolNpcListByScene(4)[0]);

        UnityHost.Call("Game", "UI_SceneInfo", "OpenNpcList");
        SelectRow(pid);
        Ticks(15);
        Assert.Equal(0, GameData.Npc.SceneId[pid]);
        Assert.Contains(pid, GameData.Scene.NpcList[0]);
    }

    [Fact]
    public void WarTheAttackerWinsTakesTheGodBookAndDestroysTheSchool()
    {
        NewGameFoundedAt(2);
        Dispatch(3, Play.Recruit()[0]);
        Ticks(10);
        //守方只剩破损的大阵，弟子均重伤
        GameData.Schools.ZhenLife[2] = 1;
        foreach (int pid in GameData.GetSchoolNpcListByScene(3)[2])
            BuffManager.AddBuff(pid, GameConfig.BuffType_Injury);

        ClickScene(3);
        UnityHost.Call("Game", "UI_SceneInfo", "Attack");
        Assert.Equal(0, GameData.Schools.EnemySchoolId[2]);
        Ticks(3);

        Assert.Equal(-1, GameData.Schools.EnemySchoolId[2]);
        Assert.Equal(0, GameData.World.GodBook_School[2]);
        Assert.Equal(1, GameData.Schools.GodBook[2][0]);
        Assert.Equal(1, GameData.Schools.Death[2]);
        Assert.True(GameData.Schools.BattleCoolDown[0] > 0);
    }

    [Fact]
    public void WarTheAttackerLosesSetsItsCoolDownAndSendsTheArmyHome()
    {
        NewGameFoundedAt(2);
        int pid = Play.Recruit()[0];
        Dispatch(5, pid);
        Ticks(10);
        ClickScene(5);
        UnityHost.Call("Game", "UI_SceneInfo", "Attack");
        Assert.Equal(4, GameData.Schools.ZhenState[3]);

        for (int i = 0; i < 300 && GameData.Schools.EnemySchoolId[3] == 0; i++)
            Ticks(1);

        Assert.Equal(-1, GameData.Schools.EnemySchoolId[3]);
        Assert.Equal(3, GameData.World.GodBook_School[3]);
        Assert.True(GameData.Schools.BattleCoolDown[0] > 0);
        Assert.True(GameData.Npc.Death[pid] == 1 || GameData.Npc.TargetSceneId[pid] == 2 || GameData.Npc.SceneId[pid] == 2);
    }

    [Fact]
    public void TreasureHuntAddsToTheSchoolsGain()
    {
        NewGameFoundedAt(0);
        int[] pids = Play.Recruit();
        Dispatch(4, pids);
        Ticks(12);
        foreach (int pid in pids)
            GameData.Npc.Level[pid] = 8;
        GameData.Event.WorldEventType = 1;
        GameData.Event.WorldEventSceneId = 4;
        GameData.Event.WorldEventParam01 = 4;
        GameData.Event.WorldEventParam02 = GameDefine.WorldEventTreasureCount;
        GameData.Event.WorldEventLeftTime = GameDefine.WorldEventStartTime - 1;
        GameData.Scene.WorldEvent[4] = 1;

        ClickScene(4);
        UnityHost.Call("Game", "UI_SceneInfo", "Action");
        Assert.Equal(GameConfig.NpcState_Treasure, GameData.Npc.State[pids[0]]);
        for (int i = 0; i < 110 && GameData.Schools.WorldEvent_Gain[0] == 0; i++)
            Ticks(1);

        Assert.True(GameData.Schools.WorldEvent_Gain[0] > 0);
        Assert.True(GameData.Event.WorldEventParam02 < GameDefine.WorldEventTreasureCount);
    }
}
