/*
 * Checks one rule per test by calling a panel's component methods directly on a paused new game
 * from PayTests.NewGame. Option builds the object a list button would pass, carrying the id in
 * OptionData.ID. Student adds a student NPC and returns its index for use as a pid. The one test
 * that changes GameConfig puts the value back in finally.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Single rules of the game's windows and settings, one test each.
public class WindowRuleTests
{
    static GameObject Option(string name, int id)
    {
        var o = new GameObject(name);
        o.AddComponent<OptionData>().ID = id;
        return o;
    }

    /// <summary>
    /// CreateNpc with the student prefab type and 0, 0 returns the new NPC's index.
    /// </summary>
    static int Student() => NpcManager.CreateNpc(GameConfig.NpcPrefabType_Student, 0, 0);

    [Fact]
    public void LanguageSwitchOnTheMenuDoesNotWriteTheSlot()
    {
        // Scene 1 is the menu; 1 − current picks the other language, which reloads, yet slot 0's
        // saved money ignores the extra 1000.
        PayTests.NewGame();
        string saved = PlayerPrefs.GetString("save0Money");
        GameData.Player.Money += 1000;
        UnityHost.LoadScene(1);
        var option = Option("lan", 1 - PlayerPrefs.GetInt("Language"));
        GameObject.Find("Game").GetComponent<LanguageBase>().SetLanguage1(option);
        Assert.Equal(saved, PlayerPrefs.GetString("save0Money"));
    }

    [Fact]
    public void RefusedGiftLeavesTheSchoolsPower()
    {
        var items = PayTests.NewGame().GetComponent<UI_Items>();
        int value = GameConfig.Item.Value[0];
        // Item 0 valued at 5 is refused by school 1, whose power stays; finally restores the
        // shared config value.
        GameConfig.Item.Value[0] = 5;
        try
        {
            int power = GameData.Schools.Power[1];
            items.OpenWindow_SchoolGift(1);
            items.SelectItem(Option("item", 0));
            items.GiveItem();
            Assert.Equal(power, GameData.Schools.Power[1]);
        }
        finally { GameConfig.Item.Value[0] = value; }
    }

    [Fact]
    public void DreamlandShowsTheLevel()
    {
        var dream = PayTests.NewGame().GetComponent<UI_SchoolDreamland>();
        // With policy 2 researched and the dreamland running, the student chosen for slot 0 is
        // shown with its level name.
        GameData.Management.StudyFinishState[2] = 1;
        GameData.Event.SchoolDreamland_State = 1;
        int pid = Student();
        dream.OpenWindow();
        dream.ClickNpc(Option("slot", 0));
        dream.SelectNpc(pid);
        Assert.Contains("/level: " + GameData.GetNpcLevelName(pid), UnityHost.Print("Canvas/UI"));
    }

    [Fact]
    public void HerbUpgradeProgressIsAgainstTheTargetLevel()
    {
        var herb = PayTests.NewGame().GetComponent<UI_Herb>();
        // After starting the upgrade to the next level and halving its remaining time, the slider
        // reads 0.5: progress is measured against the target level's time.
        GameData.Management.StudyFinishState[GameDefine.PolicyId_UnlockHerb] = 1;
        GameData.Herb.HeadId = Student();
        GameData.Player.Money += GameConfig.Herb.UpgradeCost[GameData.Herb.HerbLevel + 1];
        herb.OpenWindow();
        herb.UpgradeHerb(Option("lv", GameData.Herb.HerbLevel + 1));
        GameData.Herb.HerbUpgradeLefeTime /= 2;
        herb.OpenWindow();
        Assert.Equal(0.5f, herb.thisUI.Find("window/img_back/herb/progress/Slider").GetComponent<Slider>().value, 3);
    }

    [Fact]
    public void ArrayAdShortensByTheUpgradesOwnTime()
    {
        var game = PayTests.NewGame();
        // VIDEO_AD_4 leaves NeedTime[level + 1] × (1 − AdEffect), so the cut uses that upgrade's
        // own time.
        int level = GameData.Schools.ZhenLevel[0];
        GameData.Player.Money += GameConfig.Zhen.Cost[level + 1];
        game.GetComponent<UI_Department>().UpgradeZhen();
        game.GetComponent<GarbenixPay>().ViewAd("VIDEO_AD_4");
        UnityHost.Run(0.2f);
        Assert.Equal(GameConfig.Zhen.NeedTime[level + 1] * (1 - GameDefine.AdEffect), GameData.Player.ZhenUpgrade_LeftTime, 3);
    }

    [Fact]
    public void FailedHelpRecordsItsFailure()
    {
        var info = PayTests.NewGame().GetComponent<UI_SceneInfo>();
        // With school 1's EnemySchoolId and State set, Help fails and writes text 1013 as the last
        // event record.
        GameData.Player.FirstEnter = 1;
        GameData.Schools.EnemySchoolId[1] = 2;
        GameData.Schools.State[1] = 1;
        info.OpenWindow(Option("scene", GameData.Schools.SceneId[1]));
        info.Help();
        Assert.Contains(LanguageBase.GetString(1013), GameData.Player.EventRecord.Last());
    }

    [Fact]
    public void FreshPolicyResearchReadsAsJustBegun()
    {
        var management = PayTests.NewGame().GetComponent<UI_Management>();
        GameData.Player.Money += GameConfig.ManagementStudy.Cost[0];
        management.OpenWindow();
        management.OpenWindow_PolicyList();
        // SelectPolicy takes the policy from the object's name, here "0".
        management.SelectPolicy(new GameObject("0"));
        management.StudyPolicy();
        management.OpenWindow_PolicyList();
        string desc = management.thisUI.Find("window/studyList/img_back/studying/desc").GetComponent<Text>().text;
        Assert.Contains(LanguageBase.GetString(956), desc);
        Assert.Contains(" 0.0%", desc);
    }

    [Fact]
    public void AutosaveOffDoesNotSave()
    {
        // With autosave off, perAutoSaveTime ticks plus one second of running time leave
        // save0Money unchanged.
        PayTests.NewGame().GetComponent<Settings>().AutoSaveOn(false);
        string saved = PlayerPrefs.GetString("save0Money");
        GameData.Player.Money += 1000;
        GameLogic.WorldTimeContinue();
        UnityHost.Run(GameDefine.perAutoSaveTime * GameDefine.perWorldTime + 1);
        Assert.Equal(saved, PlayerPrefs.GetString("save0Money"));
    }

    [Fact]
    public void LessonShowsTheLessonPicture()
    {
        var game = PayTests.NewGame();
        // A head and Skill_LessonCondition elders, with LessonState −1, let Lesson run; its
        // transition shows icon 170.
        GameData.Skill.HeadId = Student();
        for (int i = 0; i < GameDefine.Skill_LessonCondition; i++) GameData.Skill.ElderId[i] = Student();
        GameData.Skill.LessonState = -1;
        game.GetComponent<UI_Skill>().Lesson();
        Assert.Same(GameLogic.Icons[170], game.GetComponent<CATransition>().ani.Find("img").GetComponent<Image>().sprite);
    }
}
