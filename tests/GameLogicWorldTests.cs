/*
 * Plays world-map actions (founding, sect war, world events) through the UI_SceneInfo buttons and
 * checks the school, NPC and event tables in GameData afterwards. NewGameFoundedAt founds the
 * player's school, index 0, at a chosen scene. WorldEventAt writes an event that is already
 * running straight into GameData. Wars and events are then advanced tick by tick. Loops that end
 * early once a value changes keep the slower outcomes from timing out.
 */
using UnityEngine;
using Xunit;

// 世界地图：建派、门派战、世界事件（经 UI_SceneInfo / NpcList 的按钮）
public class GameLogicWorldTests
{
    static void NewGameFoundedAt(int scene)
    {
        Play.NewSchool(scene);
        GameData.Schools.ForbidGoout[0] = 1; //测试中不随机下山游历
    }

    static void ClickScene(int scene)
    {
        // The scene id is the name of its button under the world map, and OpenWindow reads the
        // chosen scene from that path.
        UnityHost.Call("Game", "UI_SceneInfo", "OpenWindow", "Canvas/UI/worldmap/" + scene);
    }

    [Fact]
    public void FoundingCreatesTheHeadAndTheOtherSchools()
    {
        NewGameFoundedAt(0);

        // The player's head must exist, hold position 3 and sit in scene 0's NPC list. Schools 1
        // to 5 each get a head at their own scene, more than one member, some power and their own
        // god book.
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
    public void WarTheAttackerWinsTakesTheGodBookAndDestroysTheSchool()
    {
        NewGameFoundedAt(2);
        // Founded at scene 2, the player sends one recruit to scene 3, where school 2 stands, and
        // allows 10 ticks for the walk.
        Play.Dispatch(3, Play.Recruit()[0]);
        Play.Ticks(10);
        //守方只剩破损的大阵，弟子均重伤
        GameData.Schools.ZhenLife[2] = 1;
        foreach (int pid in GameData.GetSchoolNpcListByScene(3)[2])
            BuffManager.AddBuff(pid, GameConfig.BuffType_Injury);

        ClickScene(3);
        UnityHost.Call("Game", "UI_SceneInfo", "Attack");
        // EnemySchoolId[2] equal to 0 means school 2 is now at war with the player. After the win
        // it goes back to -1, school 0 holds god book 2, and school 2 is dead.
        Assert.Equal(0, GameData.Schools.EnemySchoolId[2]);
        Play.Ticks(3);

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
        Play.Dispatch(5, pid);
        Play.Ticks(10);
        ClickScene(5);
        UnityHost.Call("Game", "UI_SceneInfo", "Attack");
        // Attacking school 3 at scene 5 sets its ZhenState to 4. Here it is left with its full
        // formation and healthy disciples.
        Assert.Equal(4, GameData.Schools.ZhenState[3]);

        // Up to 300 ticks are given for the war to end, stopping as soon as the enemy link is
        // cleared.
        for (int i = 0; i < 300 && GameData.Schools.EnemySchoolId[3] == 0; i++)
            Play.Ticks(1);

        Assert.Equal(-1, GameData.Schools.EnemySchoolId[3]);
        Assert.Equal(3, GameData.World.GodBook_School[3]);
        Assert.True(GameData.Schools.BattleCoolDown[0] > 0);
        // After the loss the recruit may be dead, walking home to scene 2, or already there,
        // depending on how the fight went.
        Assert.True(GameData.Npc.Death[pid] == 1 || GameData.Npc.TargetSceneId[pid] == 2 || GameData.Npc.SceneId[pid] == 2);
    }

    // 世界事件进行中（预告已过）：type 0 妖兽（param01 为妖兽），type 1 寻宝（param02 为宝物数）
    static void WorldEventAt(int scene, int type, int param01, int param02)
    {
        GameData.Event.WorldEventType = type;
        GameData.Event.WorldEventSceneId = scene;
        GameData.Event.WorldEventParam01 = param01;
        GameData.Event.WorldEventParam02 = param02;
        // A time just under WorldEventStartTime is taken as past the warning, and
        // WorldEvent[scene] marks the scene that hosts the event.
        GameData.Event.WorldEventLeftTime = GameDefine.WorldEventStartTime - 1;
        GameData.Scene.WorldEvent[scene] = 1;
    }

    [Fact]
    public void BossFightersGoHomeWhenTheEventEndsAndATreasureHuntAddsToTheSchoolsGain()
    {
        NewGameFoundedAt(0);
        int[] pids = Play.Recruit();
        Play.Dispatch(4, pids);
        Play.Ticks(12);
        int boss = NpcManager.CreateNpc_(27, -1);
        GameData.Npc.SceneId[boss] = 4;
        // The boss's 1000000000 life keeps it alive, so the event ends by its timer and not by a
        // kill.
        GameData.Npc.CurLife[boss] = GameData.Npc.MaxLife[boss] = 1000000000;
        foreach (int pid in pids)
            GameData.Npc.CurLife[pid] = GameData.Npc.MaxLife[pid] = 1000000;
        WorldEventAt(4, 0, boss, 1);

        ClickScene(4);
        UnityHost.Call("Game", "UI_SceneInfo", "Action");
        Assert.Equal(GameConfig.NpcState_Fight, GameData.Npc.State[pids[0]]);
        GameData.Event.WorldEventLeftTime = GameDefine.perWorldTime;   //下一刻事件结束
        Play.Ticks(1);
        Assert.Equal(-1, GameData.Event.WorldEventType);
        foreach (int pid in pids)
            Assert.Equal((GameConfig.NpcState_Move, 0), (GameData.Npc.State[pid], GameData.Npc.TargetSceneId[pid]));

        Play.Ticks(12);
        Play.Dispatch(4, pids);
        Play.Ticks(12);
        foreach (int pid in pids)
            GameData.Npc.Level[pid] = 8;
        // For the treasure hunt, param01 holds the scene and param02 the number of treasures left.
        // The recruits are raised to level 8 before Action is clicked.
        WorldEventAt(4, 1, 4, GameDefine.WorldEventTreasureCount);
        ClickScene(4);
        UnityHost.Call("Game", "UI_SceneInfo", "Action");
        Assert.Equal(GameConfig.NpcState_Treasure, GameData.Npc.State[pids[0]]);
        // Up to 110 ticks are given until the school gains something, and each find lowers the
        // treasure count below its start.
        for (int i = 0; i < 110 && GameData.Schools.WorldEvent_Gain[0] == 0; i++)
            Play.Ticks(1);

        Assert.True(GameData.Schools.WorldEvent_Gain[0] > 0);
        Assert.True(GameData.Event.WorldEventParam02 < GameDefine.WorldEventTreasureCount);
        Assert.Empty(UnityHost.Errors);
    }
}
