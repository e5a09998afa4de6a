/*
 * Runs the god-book features headless: each test starts a new game through Play, presses UI
 * methods by component and method name through UnityHost as the buttons would, advances world time
 * in ticks, then checks GameData fields, on-screen text and the logged errors. One test takes a
 * disciple through the space's cycle of cooldown, ready, running and cooldown again. Another walks
 * the ascension check through its refusals to the ending screen. The last two check the blur
 * behind stacked windows and the money format for each language.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The god-book space, the ascension check (UI_GodBook) and the blur behind windows, in a new game.
public class GodBookTests
{
    // World ticks while the space is in the given state (at most 400), the last tick's tips left open.
    static void TicksWhile(int state)
    {
        // Tips are closed before each tick, so afterwards the screen holds only the last tick's
        // tips. The cap of 400 ends the wait even if the state never changes.
        for (int i = 0; i < 400 && GameData.Player.GodBookSpace_State == state; i++) { Play.CloseTips(); UnityHost.Run(GameDefine.perWorldTime); }
    }

    [Fact]
    public void ADiscipleChosenForTheSpaceComesOutWithItsGainAfterTheRun()
    {
        Play.NewSchool();
        UnityHost.Call("Game", "UI_SelectSkill", "Select", "Canvas/UI/ui_selectskill/window/scroll/grid/child(Clone)");
        UnityHost.Call("Game", "NpcList", "SelectStudent");
        // State 2 is the cooldown that the space also returns to at the end of this test. It must
        // reach 0 before a disciple can be chosen.
        TicksWhile(2);//空间冷却
        Assert.Equal(0, GameData.Player.GodBookSpace_State);
        UnityHost.Call("Game", "UI_GodBook", "OpenWindow");
        UnityHost.Call("Game", "UI_GodBook", "SelectStudent");
        // Inactive rows in the grid are skipped, so the chosen ID belongs to a disciple the list
        // actually shows.
        var row = UnityHost.Find("Canvas/UI/npclist/img_back/scroll/grid").transform.Cast<Transform>().First(c => c.gameObject.activeSelf);
        int pid = row.GetComponent<OptionData>().ID;
        UnityHost.Call("Game", "UI_NpcInfo", "OpenWindow2", pid.ToString());//先传授主攻法
        UnityHost.Call("Game", "UI_NpcInfo", "Teach");
        Play.Ticks(1);
        // The row is selected by its scene path. After this the disciple is the space's student
        // and is held in the close-study state.
        UnityHost.Call("Game", "NpcList", "SelectNpc", UnityHost.PathOf(row));
        Assert.Equal(pid, GameData.Player.GodBookSpace_StudentId);
        Assert.Equal(GameConfig.NpcState_CloseStudy, GameData.Npc.State[pid]);

        // AddMana is pressed until the space leaves state 0, which starts the run. The cap of 1000
        // presses stops the loop if it never fills.
        for (int i = 0; i < 1000 && GameData.Player.GodBookSpace_State == 0; i++) UnityHost.Call("Game", "UI_GodBook", "AddMana");
        long money = GameData.Player.Money;
        GameData.Npc.SkillLevel[0][pid] = GameData.Skill.StudyLevel[GameData.Npc.Skill[0][pid]];   // main skill at the school's level
        int exp = GameData.Npc.Exp[pid];
        // One tick short of the end: with LeftTime 30, 29 ticks run and the disciple must still be
        // inside. The TicksWhile that follows finishes the run.
        Play.Ticks(GameData.Player.GodBookSpace_LeftTime - 1);
        Assert.Equal(GameConfig.NpcState_CloseStudy, GameData.Npc.State[pid]);
        TicksWhile(1);

        Assert.Contains(GameData.Npc.Name[pid] + "从残页空间中出来了", Play.Screen("Canvas/UI/tip"));
        Assert.Equal(GameConfig.NpcState_Study, GameData.Npc.State[pid]);
        // Either more experience or a level above 0 counts as the gain.
        Assert.True(GameData.Npc.Exp[pid] > exp || GameData.Npc.Level[pid] > 0);
        Assert.True(GameData.Player.Money > money);
        Assert.Equal(-1, GameData.Player.GodBookSpace_StudentId);
        Assert.Equal(2, GameData.Player.GodBookSpace_State);
        Assert.Equal(GameDefine.GodBookSpace_CoolDown, GameData.Player.GodBookSpace_LeftTime);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void AscensionNeedsNineGodBooksAndTenFreeDachengThenTheBooksBurn()
    {
        Play.NewSchool();
        UnityHost.Call("Game", "UI_GodBook", "OpenWindow");
        // With no god books, Feisheng only shows message 931.
        UnityHost.Call("Game", "UI_GodBook", "Feisheng");
        Assert.Contains(LanguageBase.GetString(931), Play.Screen("Canvas/UI/ui_msg"));

        // Setting the first slot of every GodBook entry gives school 0 all of the books. Message
        // 932 then shows that the next requirement is unmet and nothing ends.
        foreach (var book in GameData.Schools.GodBook) book[0] = 1;
        UnityHost.Call("Game", "UI_GodBook", "Feisheng");
        Assert.Contains(LanguageBase.GetString(932), Play.Screen("Canvas/UI/ui_msg"));
        Assert.False(UnityHost.Find("Canvas/UI/ui_over").activeSelf);
        Assert.Equal(0, GameData.Player.AllDone);

        var dacheng = Enumerable.Range(0, 10).Select(i => NpcManager.CreateNpc(GameConfig.NpcPrefabType_Student, 0, 0)).ToList();
        // The last index of the level-name table is the top level, so all ten new students count
        // as dacheng.
        foreach (int pid in dacheng) GameData.Npc.Level[pid] = GameConfig.Level.NameId.Length - 1;
        UnityHost.Call("Game", "UI_GodBook", "Feisheng");
        Assert.True(UnityHost.Find("Canvas/UI/ui_over").activeSelf);
        Assert.Equal(1, GameData.Player.AllDone);
        // Ascension burns every book of school 0.
        Assert.Equal(0, Base.GetAllGodBookCount(0));
        Assert.All(dacheng, pid => Assert.Equal(-1, GameData.Npc.School[pid]));     // they crossed with the head
        Assert.Equal(0, GameData.Npc.School[GameData.Schools.HeadId[0]]);
    }

    [Fact]
    public void OpenWindowsBlurTheSceneUntilTheLastOneCloses()
    {
        Play.NewGame();
        var blur = Camera.main.GetComponent<BlurScript>();
        UnityHost.Call("Game", "UI_GodBook", "OpenWindow");
        UnityHost.Call("Game", "UI_GodBook", "SelectStudent");
        Assert.True(blur.enabled);
        // Closing only the inner list must leave the blur on, because the god-book window is still
        // open. The 0.2 s run lets any closing transition finish before the check.
        UnityHost.Call("Game", "NpcList", "CloseWindow");
        UnityHost.Run(0.2f);
        Assert.True(blur.enabled);
        UnityHost.Call("Game", "UI_GodBook", "CloseWindow");
        UnityHost.Run(0.2f);
        Assert.False(blur.enabled);
    }

    [Fact]
    public void TheEnglishIdCountsMoneyInBillions()
    {
        // The "Language" preference picks the format. 1,500,000,000 reads as 1.50 in English, a
        // unit of 10^9, and as 15 in language 0, a unit of 10^8, with unit string 26 in both.
        PlayerPrefs.SetInt("Language", Language.EN);
        Assert.Equal("1.50" + LanguageBase.GetString(26), GameTip.GetPopularMoneyNumber("1500000000"));
        // The preference is set back to 0 so later tests format in the default language.
        PlayerPrefs.SetInt("Language", 0);
        Assert.Equal("15" + LanguageBase.GetString(26), GameTip.GetPopularMoneyNumber("1500000000"));
    }
}
