using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Battles, outside affairs, the forest tournament and the dreamland, played from a new school.
public class GameLogicBattleTests
{
    // A recruit, as the hall's recruitment makes one; strong ones hit hard.
    static int Disciple(int level, bool strong)
    {
        int pid = NpcManager.CreateNpc(GameConfig.NpcPrefabType_Student, 0, 0);
        GameData.Npc.Level[pid] = level;
        GameData.Npc.Skill[0][pid] = GameConfig.School.Skill[0][0];    // taught the main skill
        GameData.Npc.Attack[pid] = strong ? 100000 : 0;
        GameData.Npc.MaxLife[pid] = GameData.Npc.CurLife[pid] = strong ? 100000 : 1;
        return pid;
    }

    // Picks a disciple in the open disciple list, as a tap on its row does.
    static void Pick(int pid)
    {
        var row = new GameObject("row");
        row.AddComponent<OptionData>().ID = pid;
        Play.Get<NpcList>().SelectNpc(row);
    }

    [Fact]
    public void OutsideAffairMonsterBeatsWeakDiscipleThenFallsToStrongOne()
    {
        Play.NewSchool();
        int belief = -1;
        for (int t = 0; t < 3000 && belief < 0; t += 60)
        {
            Play.Ticks(60);
            belief = GameData.Belief.State.FindIndex(s => s == 0);
            if (belief > -1 && GameData.Belief.Type[belief] != 0) { GameData.Belief.State[belief] = -1; belief = -1; }
        }
        Assert.True(belief > -1);
        int monster = GameData.Belief.MonsterId[belief];
        int weak = Disciple(2, false);

        var obj = new GameObject("task"); obj.AddComponent<OptionData>().ID = belief;
        Play.Get<UI_Department>().OpenNpcListToDealAffair(obj);
        Pick(weak);
        Play.Ticks(15);
        Assert.Equal(2, GameData.Belief.State[belief]);     // failed, waiting for another try
        Assert.True(BuffManager.IsNpcHaveBuff(weak, GameConfig.BuffType_Hurt));
        Assert.Equal(0, GameData.Npc.Death[monster]);
        Assert.Equal(GameConfig.NpcState_Study, GameData.Npc.State[weak]);

        long money = GameData.Player.Money;
        int strong = Disciple(2, true);
        Play.Get<UI_Department>().OpenNpcListToDealAffair(obj);
        Pick(strong);
        Play.Ticks(40);
        Assert.Equal(1, GameData.Npc.Death[monster]);
        Assert.Equal(-1, GameData.Belief.State[belief]);   // done, rewarded
        Assert.True(GameData.Player.Money > money);
        Assert.False(BuffManager.IsNpcHaveBuff(strong, GameConfig.BuffType_Hurt));
        Assert.Equal(GameConfig.NpcState_Study, GameData.Npc.State[strong]);
    }

    [Fact]
    public void KunPanelAttackKillsTheKunAndDropsItsReward()
    {
        Play.NewSchool();
        int pid = Disciple(3, true);
        Play.Get<UI_Kun>().CallStudent();
        Pick(pid);
        Play.Ticks(30);
        Assert.Equal(GameDefine.KunSceneId, GameData.Npc.SceneId[pid]);

        long money = GameData.Player.Money;
        var kun = new GameObject("kun"); kun.AddComponent<OptionData>().ID = 0;
        Play.Get<UI_Kun>().Attack(kun);
        Assert.Equal(GameConfig.NpcState_Fight, GameData.Npc.State[pid]);
        Play.Ticks(25);
        Assert.Equal(1, GameData.Player.killKunState[0]);
        Assert.True(GameData.Player.Money > money);
        Assert.NotEqual(GameConfig.NpcState_Fight, GameData.Npc.State[pid]);
    }

    [Fact]
    public void TournamentEndsWithOneWinnerRewarded()
    {
        Play.NewSchool();
        Play.Ticks(1);
        GameData.World.Time[0] = GameDefine.worldStartTime[0] + 14;   // the 15th year is about to end
        GameData.World.Time[1] = 60;
        Play.Ticks(1);
        Assert.Equal(1, GameData.Event.KnockoutState);
        int[] mine = { Disciple(2, true), Disciple(2, true) };
        foreach (int pid in mine)
        {
            var empty = new GameObject("slot"); empty.AddComponent<OptionData>().ID = -1;
            Play.Get<UI_Knockout>().ClickNpcIcon(empty);
            Pick(pid);
        }
        int reward = Base.GetKnockoutRewardItemId();
        int items = GameData.Player.OurItemsCount[reward];
        Play.Ticks(400);

        Assert.Equal(-1, GameData.Event.KnockoutState);
        Assert.Single(GameData.Event.KnockoutNpcList_Final);
        Assert.Contains(GameData.Event.KnockoutNpcList_Final[0], mine);
        Assert.Equal(items + 1, GameData.Player.OurItemsCount[reward]);
        foreach (int pid in GameData.Event.KnockoutNpcList_Round1) Assert.NotEqual(GameConfig.NpcState_Knockout, GameData.Npc.State[pid]);
    }

    [Fact]
    public void DreamlandRunRaisesCultivation()
    {
        Play.NewSchool();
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
            var slot = new GameObject("slot"); slot.AddComponent<OptionData>().ID = i;
            dreamland.ClickNpc(slot);
            Pick(pid);
        }
        var exp = ids.ConvertAll(pid => GameData.Npc.Exp[pid] + GameData.Npc.Level[pid] * 1000000);
        dreamland.StartEvent();
        Assert.Equal(2, GameData.Event.SchoolDreamland_State);
        Play.Ticks(70);

        Assert.Equal(0, GameData.Event.SchoolDreamland_State);
        for (int i = 0; i < ids.Count; i++)
        {
            Assert.True(GameData.Npc.Exp[ids[i]] + GameData.Npc.Level[ids[i]] * 1000000 > exp[i]);
            Assert.Equal(GameConfig.NpcState_Study, GameData.Npc.State[ids[i]]);
        }
    }
}
