using System.IO;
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
        int pid = GameData.Npc.School.FindLastIndex(s => s == 0);
        int age = GameData.Npc.Age[pid];

        Play.Ticks(59);
        Assert.Equal(1, GameData.World.Time[0]);
        Play.Ticks(1);

        Assert.Equal(2, GameData.World.Time[0]);
        Assert.Equal(age + 1, GameData.Npc.Age[pid]);
        Assert.Empty(UnityHost.Errors);
        Assert.Equal("第2年", UnityHost.Find("Canvas/UI/mainUI/info/year").GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void PolicyResearchFinishesUnlocksTheHerbGardenAndIsRecordedWithTheYear()
    {
        Play.NewSchool();
        UnityHost.Call("Game", "UI_Management", "OpenWindow_PolicyList");
        UnityHost.Call("Game", "UI_Management", "SelectPolicy", "Canvas/UI/ui_management/window/studyList/img_back/list/1");
        UnityHost.Call("Game", "UI_Management", "StudyPolicy");
        Assert.Equal(1, GameData.Management.StudyPolicyId);

        Play.Ticks((int)GameConfig.ManagementStudy.NeedTime[1]);

        Assert.Equal(-1, GameData.Management.StudyPolicyId);
        Assert.Equal(1, GameData.Management.StudyFinishState[GameDefine.PolicyId_UnlockHerb]);
        Assert.Equal("【第1年】 【草堂】已解锁", Base.GetEventRecord(1, 1));
        UnityHost.Call("Game", "UI_Herb", "OpenWindow");
        Assert.True(UnityHost.Find("Canvas/UI/ui_herb").activeSelf);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void HerbUpgradeRaisesTheLevelWhenItsTimeIsUp()
    {
        Play.NewSchool();
        UnityHost.Call("Game", "NpcList", "SelectStudent");
        GameData.Herb.HeadId = GameData.Npc.School.FindLastIndex(s => s == 0);
        UnityHost.Call("Game", "UI_Herb", "OpenWindow_Upgrade");
        UnityHost.Call("Game", "UI_Herb", "UpgradeHerb", "Canvas/UI/ui_herb/window/img_back/upgradeList/img_back/scroll/grid/child(Clone)#1");
        Assert.Equal(1, GameData.Herb.HerbUpgradeState);

        Play.Ticks((int)GameConfig.Herb.UpgradeNeedTime[1] - 1);
        Assert.Equal(0, GameData.Herb.HerbLevel);
        Play.Ticks(1);

        Assert.Equal(1, GameData.Herb.HerbLevel);
        Assert.Equal(0, GameData.Herb.HerbUpgradeState);
        Assert.Contains("药田等级已升到2级", Base.GetEventRecord(4, 1));
    }

    [Fact]
    public void TheReviewWindowOpensByItselfOnceItsYearComes()
    {
        Play.NewSchool();
        var review = Play.Get<UI_Review>().thisUI.gameObject;
        Play.Ticks(60 * (GameDefine.reviewTime[0] - 2));
        Assert.False(review.activeSelf);
        Play.Ticks(60);
        Assert.True(review.activeSelf);
        Assert.Equal("yes", PlayerPrefs.GetString("show_reviewUI"));
    }

    [Fact]
    public void RealTimeSinceAStampIsZeroForAnEmptyStamp()
    {
        Assert.Equal(0, GameLogic.GetRealTimeLong(string.Empty));
        string stamp = System.DateTime.UtcNow.AddSeconds(-100).ToString("yyyy-MM-dd HH:mm:ss");
        Assert.InRange(GameLogic.GetRealTimeLong(stamp), 99, 102);
    }
}
