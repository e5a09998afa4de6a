/*
 * Runs GameLogic's per-tick clock and a few hall timers against a fresh school, reading the
 * results from both GameData and the on-screen texts. Time[0] starts at year 1 and moves on every
 * 60 ticks. Money, the herb field upgrade and the review popup are each checked one tick before
 * and one tick after their threshold. UnityHost.Errors is checked so that any logged error fails
 * the test.
 */
using UnityEngine;
using Xunit;

// GameLogic's clock and the countdowns of the halls, run in the game scene with a new slot.
public class GameLogicCoreTests
{
    [Fact]
    public void AYearPassesAfterSixtyTicksAndDisciplesAge()
    {
        Play.NewSchool();
        UnityHost.Call("Game", "NpcList", "SelectStudent");
        // FindLastIndex on school 0 takes the player's most recently added disciple, whose age is
        // then followed across the year change.
        int pid = GameData.Npc.School.FindLastIndex(s => s == 0);
        int age = GameData.Npc.Age[pid];

        // 59 ticks still leave year 1, and the 60th tick turns the year and ages every disciple by
        // one.
        Play.Ticks(59);
        Assert.Equal(1, GameData.World.Time[0]);
        Play.Ticks(1);

        Assert.Equal(2, GameData.World.Time[0]);
        Assert.Equal(age + 1, GameData.Npc.Age[pid]);
        Assert.Empty(UnityHost.Errors);
        Assert.Equal("第2年", UnityHost.Find("Canvas/UI/mainUI/info/year").GetComponent<UnityEngine.UI.Text>().text);
    }

    // 采集仙石: the main screen's button collects by the year's scale; once policy 21 is done, each tick collects.
    [Fact]
    public void SpiritStonesAreCollectedByTheButtonAndEachTickOncePolicy21IsDone()
    {
        Play.NewSchool();
        // The cast truncates, so a scale of 1.55 gives 15 stones per click.
        int add = (int)(10 * GameData.GetMoneyScale());
        long money = GameData.Player.Money, all = GameData.Player.AllMoney;
        UnityHost.Call("Game", "GameLogic", "ClickGetMoney");
        Assert.Equal(money + add, GameData.Player.Money);
        Assert.Equal(all + add, GameData.Player.AllMoney);
        Assert.Equal((money + add).ToString(), UnityHost.Find("Canvas/UI/mainUI/info/money").GetComponent<UnityEngine.UI.Text>().text);

        // Before study 21 is finished, ticks add nothing to AllMoney. After it, the 3 ticks plus
        // the earlier click come to 4 * add, which assumes the scale did not change in the
        // meantime.
        Play.Ticks(3);
        Assert.Equal(all + add, GameData.Player.AllMoney);
        GameData.Management.StudyFinishState[21] = 1;
        Play.Ticks(3);
        Assert.Equal(all + 4 * add, GameData.Player.AllMoney);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void HerbUpgradeRaisesTheLevelWhenItsTimeIsUp()
    {
        Play.NewSchool();
        UnityHost.Call("Game", "NpcList", "SelectStudent");
        GameData.Herb.HeadId = GameData.Npc.School.FindLastIndex(s => s == 0);
        UnityHost.Call("Game", "UI_Herb", "OpenWindow_Upgrade");
        // #1 picks the second row of the upgrade grid, the one for level 1 whose time is read
        // below.
        UnityHost.Call("Game", "UI_Herb", "UpgradeHerb", "Canvas/UI/ui_herb/window/img_back/upgradeList/img_back/scroll/grid/child(Clone)#1");
        Assert.Equal(1, GameData.Herb.HerbUpgradeState);

        // UpgradeNeedTime[1] - 1 ticks leave the level at 0, and the very next tick finishes the
        // upgrade and clears the state.
        Play.Ticks((int)GameConfig.Herb.UpgradeNeedTime[1] - 1);
        Assert.Equal(0, GameData.Herb.HerbLevel);
        Play.Ticks(1);

        Assert.Equal(1, GameData.Herb.HerbLevel);
        Assert.Equal(0, GameData.Herb.HerbUpgradeState);
        // The record text names level 2 while HerbLevel holds 1.
        Assert.Contains("药田等级已升到2级", Base.GetEventRecord(4, 1));
    }

    [Fact]
    public void TheReviewWindowOpensByItselfOnceItsYearComes()
    {
        Play.NewSchool();
        var review = Play.Get<UI_Review>().thisUI.gameObject;
        // From year 1, 60 * (reviewTime[0] - 2) ticks reach the year before the review. For
        // example, with 5 they reach year 4, and the next 60 ticks reach year 5, when the window
        // must show and the "show_reviewUI" pref must be set.
        Play.Ticks(60 * (GameDefine.reviewTime[0] - 2));
        Assert.False(review.activeSelf);
        Play.Ticks(60);
        Assert.True(review.activeSelf);
        Assert.Equal("yes", PlayerPrefs.GetString("show_reviewUI"));
    }

    [Fact]
    public void RealTimeSinceAStampIsZeroForAnEmptyStamp()
    {
        // An empty stamp yields 0 seconds.
        Assert.Equal(0, GameLogic.GetRealTimeLong(string.Empty));
        string stamp = System.DateTime.UtcNow.AddSeconds(-100).ToString("yyyy-MM-dd HH:mm:ss");
        // The stamp is formatted without fractions, so the 99 to 102 range allows for truncation
        // and a slow run.
        Assert.InRange(GameLogic.GetRealTimeLong(stamp), 99, 102);
    }
}
