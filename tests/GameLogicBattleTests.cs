/*
 * Drives a new game through its UI handlers and the tick clock, and checks the fight state, the
 * rewards and the disciples' progress afterwards. Disciple builds a recruit by hand, setting
 * level, the school's main skill and either huge or token attack and life. Pick then feeds that
 * recruit to whichever window asked for a disciple. Each test makes its own school with
 * Play.NewSchool, so no state carries over between them.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Battles with the Kun and the dreamland, played from a new school.
public class GameLogicBattleTests
{
    // A recruit, as the hall's recruitment makes one; strong ones hit hard.
    static int Disciple(int level, bool strong)
    {
        // The new student's level, skill, attack and life are overwritten at once, so the prefab's
        // own values never matter here.
        int pid = NpcManager.CreateNpc(GameConfig.NpcPrefabType_Student, 0, 0);
        GameData.Npc.Level[pid] = level;
        GameData.Npc.Skill[0][pid] = GameConfig.School.Skill[0][0];    // taught the main skill
        // The 100000 attack and life are meant to end the Kun fight within the 25 ticks below. 0
        // attack and 1 life make a recruit that only stands in a slot.
        GameData.Npc.Attack[pid] = strong ? 100000 : 0;
        GameData.Npc.MaxLife[pid] = GameData.Npc.CurLife[pid] = strong ? 100000 : 1;
        return pid;
    }

    // Picks a disciple in the open disciple list, as a tap on its row does.
    static void Pick(int pid) => UnityHost.Call("Game", "NpcList", "SelectNpc", Play.Row(pid));

    [Fact]
    public void KunPanelAttackKillsTheKunAndDropsItsReward()
    {
        Play.NewSchool();
        int pid = Disciple(3, true);
        // CallStudent opens the disciple list in the Kun panel's pick mode, so Pick sends the
        // disciple to the Kun scene rather than doing anything else.
        Play.Get<UI_Kun>().CallStudent();
        Pick(pid);
        // 30 ticks are given for the walk, after which the disciple must stand in
        // GameDefine.KunSceneId.
        Play.Ticks(30);
        Assert.Equal(GameDefine.KunSceneId, GameData.Npc.SceneId[pid]);

        long money = GameData.Player.Money;
        // Attack reads the target from the OptionData ID on the clicked object, so this object
        // stands in for Kun 0's button.
        var kun = new GameObject("kun"); kun.AddComponent<OptionData>().ID = 0;
        Play.Get<UI_Kun>().Attack(kun);
        Assert.Equal(GameConfig.NpcState_Fight, GameData.Npc.State[pid]);
        Play.Ticks(25);
        // killKunState[0] set to 1 marks Kun 0 as beaten, and the money rise shows its reward was
        // paid.
        Assert.Equal(1, GameData.Player.killKunState[0]);
        Assert.True(GameData.Player.Money > money);
        Assert.NotEqual(GameConfig.NpcState_Fight, GameData.Npc.State[pid]);
    }

    [Fact]
    public void DreamlandRunRaisesCultivation()
    {
        Play.NewSchool();
        // Finishing study 2 is enough for the next tick to open the dreamland, which the state 1
        // check confirms.
        GameData.Management.StudyFinishState[2] = 1;   // 后山幻境 researched
        Play.Ticks(1);
        Assert.Equal(1, GameData.Event.SchoolDreamland_State);
        var dreamland = Play.Get<UI_SchoolDreamland>();
        dreamland.OpenWindow();
        var ids = new List<int>();
        for (int i = 0; i < GameDefine.SchoolDreamland_NpcCount; i++)
        {
            int pid = Disciple(GameDefine.SchoolDreamland_NeedLevel, false);
            ids.Add(pid);
            // Each slot object carries the index of the dreamland seat that ClickNpc opens, and
            // Pick fills that seat.
            var slot = new GameObject("slot"); slot.AddComponent<OptionData>().ID = i;
            dreamland.ClickNpc(slot);
            Pick(pid);
        }
        // Level is weighted by 1000000 so that one number grows whether a run adds exp or a whole
        // level. For example, level 3 with 500 exp gives 3000500.
        var exp = ids.ConvertAll(pid => GameData.Npc.Exp[pid] + GameData.Npc.Level[pid] * 1000000);
        dreamland.StartEvent();
        Assert.Equal(2, GameData.Event.SchoolDreamland_State);
        // The 70 ticks are meant to outlast the run, which ends with the state back at 0 and the
        // disciples back at study.
        Play.Ticks(70);

        Assert.Equal(0, GameData.Event.SchoolDreamland_State);
        for (int i = 0; i < ids.Count; i++)
        {
            Assert.True(GameData.Npc.Exp[ids[i]] + GameData.Npc.Level[ids[i]] * 1000000 > exp[i]);
            Assert.Equal(GameConfig.NpcState_Study, GameData.Npc.State[ids[i]]);
        }
    }
}
