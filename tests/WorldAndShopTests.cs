using UnityEngine;
using Xunit;

// The world map, the tournament and the shop side as the player runs them, and the rules they rest on.
public class WorldAndShopTests
{
    static bool Shown(int id) => Play.Screen("Canvas/UI").Contains(LanguageBase.GetString(id));

    // The recharge reward asks for a recharge first, then gives its student once.
    [Fact]
    public void RechargeRewardGivesItsStudentOnceAfterPaying()
    {
        Play.NewSchool();
        int npcs = GameData.Npc.Name.Count;
        UnityHost.Call("Game", "UI_RechargeReward", "OpenWindow");
        Assert.Contains(string.Format(LanguageBase.GetString(886), GameDefine.RechargeRewardNeed01), Play.Screen("Canvas/UI/ui_rechargereward"));
        UnityHost.Call("Game", "UI_RechargeReward", "GetStudent", "0");
        Assert.True(Shown(992));
        Assert.True(UnityHost.Find("Canvas/UI/ui_pay").activeSelf);
        Assert.Equal(npcs, GameData.Npc.Name.Count);

        AndroidJavaObject.Paid = true;
        try
        {
            UnityHost.Call("Game", "GarbenixPay", "ClickToPay", "0");
            UnityHost.Run(0.2f);
        }
        finally { AndroidJavaObject.Paid = false; }
        Play.CloseTips();
        UnityHost.Call("Game", "UI_RechargeReward", "GetStudent", "1");    // 6 yuan is not 68
        Assert.Equal(npcs, GameData.Npc.Name.Count);
        UnityHost.Call("Game", "UI_RechargeReward", "GetStudent", "0");
        UnityHost.Call("Game", "UI_RechargeReward", "GetStudent", "0");
        Assert.Equal(npcs + 1, GameData.Npc.Name.Count);
        Assert.Equal(0, GameData.Npc.School[npcs]);
        Assert.True(Shown(993));
        Assert.Contains(GameData.Npc.Name[npcs], Play.Screen("Canvas/UI/ui_npcinfo"));

        GameData.Npc.Lifespan[npcs] = 0;                   // this student's years run out, and it stays
        UnityHost.Run(2 * GameDefine.perWorldTime);
        Assert.Equal(0, GameData.Npc.Death[npcs]);
        Assert.DoesNotContain(string.Format(LanguageBase.GetString(1196), GameData.Npc.Name[npcs]), Play.Screen("Canvas/UI/tip"));
        Assert.Empty(UnityHost.Errors);
    }

    // A recorded tip of several lines (wars, the dreamland) is saved and loaded as one record: the halls' records still open.
    [Fact]
    public void RecordOfSeveralLinesSurvivesSaveAndLoad()
    {
        Play.NewSchool();
        GameTip.SystemTip(LanguageBase.GetString(1165) + "\n" + LanguageBase.GetString(1166));
        UnityHost.Call("Game", "GameData", "SaveGame");
        int records = GameData.Player.EventRecord.Count;
        UnityHost.LoadScene(3);
        Play.CloseTips();

        Assert.Equal(records, GameData.Player.EventRecord.Count);
        Assert.Equal(records, GameData.Player.EventRecordType.Count);
        UnityHost.Call("Game", "UI_Management", "OpenWindow");
        Assert.Empty(UnityHost.Errors);
    }

    const string Grid = "Canvas/UI/npclist/img_back/scroll/grid/";

    static void OpenScene(int scene) => UnityHost.Call("Game", "UI_SceneInfo", "OpenWindow", "Canvas/UI/worldmap/" + scene);

    // The mistakes the map checks leave everything as it was and say why.
    [Fact]
    public void WorldMapRefusesWhatItChecks()
    {
        Play.NewGame();
        OpenScene(1);                                   // a school's seat cannot be founded on
        Assert.True(Shown(995));
        Assert.Equal(0, GameData.Player.FirstEnter);
        OpenScene(0);
        UnityHost.Call("Game", "UI_SceneInfo", "ChooseScene");
        Play.CloseTips();
        int[] pids = Play.Recruit();

        long money = GameData.Player.Money;
        OpenScene(1);
        UnityHost.Call("Game", "UI_SceneInfo", "Attack");       // none of ours there
        UnityHost.Call("Game", "UI_SceneInfo", "Retreat");      // no war to leave
        UnityHost.Call("Game", "UI_SceneInfo", "Help");
        Assert.True(Shown(1004) && Shown(1007));
        Assert.Equal(money, GameData.Player.Money);
        Assert.Equal(-1, GameData.Schools.EnemySchoolId[1]);

        OpenScene(4);
        UnityHost.Call("Game", "UI_SceneInfo", "CallNpc");
        var row = UnityHost.Find(Grid + "0");
        int pid = row.GetComponent<OptionData>().ID;
        UnityHost.Call("Game", "NpcList", "SelectNpc", Grid + "0");
        row.GetComponent<OptionData>().ID = pid;                // the same disciple again, already on the way
        UnityHost.Call("Game", "NpcList", "SelectNpc", UnityHost.PathOf(row.transform));
        Assert.True(Shown(735) && Shown(726));
        Assert.Equal(4, GameData.Npc.TargetSceneId[pid]);

        OpenScene(GameDefine.KunSceneId);
        UnityHost.Call("Game", "UI_Kun", "Attack", "Canvas/UI/ui_kun/window/img_back/list/scroll/grid/child(Clone)#1");
        UnityHost.Call("Game", "UI_Kun", "Attack", "Canvas/UI/ui_kun/window/img_back/list/scroll/grid/child(Clone)");
        Assert.True(Shown(947) && Shown(949));
        Assert.DoesNotContain(pids, p => GameData.Npc.State[p] == GameConfig.NpcState_Fight);
        Assert.Empty(UnityHost.Errors);
    }

    // A war we started ends when we retreat, and the other school thinks less of us.
    [Fact]
    public void RetreatEndsOurWar()
    {
        Play.NewSchool(2, 2);   // a seed with no world event (which forbids wars) in the first ticks
        Play.Dispatch(3, Play.Recruit()[0]);
        Play.Ticks(15);
        OpenScene(3);
        UnityHost.Call("Game", "UI_SceneInfo", "Attack");
        Assert.Equal(0, GameData.Schools.EnemySchoolId[2]);
        int relation = GameData.Schools.Relation[0][2];

        UnityHost.Call("Game", "UI_SceneInfo", "Retreat");
        Assert.True(Shown(1008));
        Assert.Equal(-1, GameData.Schools.EnemySchoolId[2]);
        Assert.True(GameData.Schools.Relation[0][2] < relation);
        Assert.Empty(UnityHost.Errors);
    }

    // An entry can be withdrawn before the bouts; the open panel follows the rounds as they are fought, and
    // the one winner, a strong disciple of ours, is rewarded.
    [Fact]
    public void TournamentEntryWithdrawsAndTheOpenPanelFollowsTheRoundsToOneWinnerRewarded()
    {
        Play.NewSchool();
        int[] mine = Play.Recruit();
        foreach (int p in mine) GameData.Npc.Attack[p] = GameData.Npc.MaxLife[p] = GameData.Npc.CurLife[p] = 100000;
        Play.Ticks(1);
        GameData.World.Time[0] = GameDefine.worldStartTime[0] + 14;   // the 15th year is about to end
        GameData.World.Time[1] = 60;
        Play.Ticks(1);
        Assert.Equal(1, GameData.Event.KnockoutState);
        const string Round = "Canvas/UI/ui_knockout/window/img_back/";
        UnityHost.Call("Game", "UI_Knockout", "OpenWindow");
        string slot = Round + "round1/child(Clone)#" + GameData.Event.KnockoutNpcList_Round1.Count;   // the first empty one
        UnityHost.Call("Game", "UI_Knockout", "ClickNpcIcon", slot);
        UnityHost.Call("Game", "NpcList", "SelectNpc", Play.Row(mine[0]));
        int pid = GameData.Event.KnockoutNpcList_Round1[^1];
        Assert.Equal(0, GameData.Npc.School[pid]);
        Assert.Equal(GameConfig.NpcState_Knockout, GameData.Npc.State[pid]);

        UnityHost.Call("Game", "UI_Knockout", "ClickNpcIcon", slot);
        Assert.True(UnityHost.Find(Round + "select").activeSelf);
        UnityHost.Call("Game", "UI_Knockout", "CancelSelect");
        Assert.DoesNotContain(pid, GameData.Event.KnockoutNpcList_Round1);
        Assert.Equal(GameConfig.NpcState_Study, GameData.Npc.State[pid]);
        for (int k = 0; k < 2; k++)
        {
            UnityHost.Call("Game", "UI_Knockout", "ClickNpcIcon", slot);
            UnityHost.Call("Game", "NpcList", "SelectNpc", Play.Row(mine[k]));
            slot = Round + "round1/child(Clone)#" + GameData.Event.KnockoutNpcList_Round1.Count;
        }
        int reward = Base.GetKnockoutRewardItemId();
        int items = GameData.Player.OurItemsCount[reward];

        int entrants = GameData.Event.KnockoutNpcList_Round1.Count;
        for (int i = 0; i < 200 && GameData.Event.KnockoutNpcList_Round2.Count < (entrants + 1) / 2; i++) Play.Ticks(1);
        foreach (int winner in GameData.Event.KnockoutNpcList_Round2)
            Assert.Contains(Base.GetKnockoutStudentName(winner), Play.Screen(Round + "round2"));
        for (int i = 0; i < 400 && GameData.Event.KnockoutState == 1; i++) Play.Ticks(1);

        Assert.Equal(-1, GameData.Event.KnockoutState);
        Assert.Single(GameData.Event.KnockoutNpcList_Final);
        Assert.Contains(GameData.Event.KnockoutNpcList_Final[0], mine);
        Assert.Equal(items + 1, GameData.Player.OurItemsCount[reward]);
        foreach (int p in GameData.Event.KnockoutNpcList_Round1) Assert.NotEqual(GameConfig.NpcState_Knockout, GameData.Npc.State[p]);
        Assert.Empty(UnityHost.Errors);
    }

    // The dreamland needs its policy and a full team; closing it sends the chosen back to their study.
    [Fact]
    public void DreamlandNeedsItsPolicyAndAFullTeam()
    {
        Play.NewSchool();
        int pid = Play.Recruit()[0];
        GameData.Npc.Level[pid] = GameDefine.SchoolDreamland_NeedLevel;
        GameData.Npc.Skill[0][pid] = GameConfig.School.Skill[0][0];
        UnityHost.Call("Game", "UI_SchoolDreamland", "OpenWindow");
        Assert.True(Shown(933));
        GameData.Management.StudyFinishState[2] = 1;                   // 后山幻境 researched
        Play.Ticks(1);

        UnityHost.Call("Game", "UI_SchoolDreamland", "OpenWindow");
        UnityHost.Call("Game", "UI_SchoolDreamland", "ClickNpc", "Canvas/UI/ui_schooldreamland/window/img_back/npc/scroll/grid/child(Clone)");
        UnityHost.Call("Game", "NpcList", "SelectNpc", Grid + "0");
        Assert.Equal(GameConfig.NpcState_SchoolDreamland, GameData.Npc.State[pid]);
        Assert.Contains(GameData.Npc.Name[pid], Play.Screen("Canvas/UI/ui_schooldreamland"));
        UnityHost.Call("Game", "UI_SchoolDreamland", "StartEvent");
        Assert.Contains(string.Format(LanguageBase.GetString(1043), GameDefine.SchoolDreamland_NpcCount), Play.Screen("Canvas/UI/ui_msg"));
        Assert.Equal(1, GameData.Event.SchoolDreamland_State);

        UnityHost.Call("Game", "UI_SchoolDreamland", "CloseWindow");
        Assert.Equal(GameConfig.NpcState_Study, GameData.Npc.State[pid]);
        Assert.Empty(UnityHost.Errors);
    }
}
