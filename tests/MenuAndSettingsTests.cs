/*
 * Walks the menu and in-game panels as a player does, through UnityHost. LoadScene switches
 * scenes, Run advances time in seconds, and Call invokes a component method on a named object with
 * string arguments, often a UI path. Find, Text and Msgs read back what is shown. Each test first
 * builds its own fresh host, through FirstRun or MenuWithSavedSlot to reach the menu or
 * Play.NewSchool to reach a founded game. It then checks the scene, PlayerPrefs, GameData and
 * screen text, and finally that UnityHost.Errors stayed empty.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The menu's slots and language, settings, saving, help, records, the map camera, share, review, focus code,
// system tips, the ascension ending and the stub panels.
public class MenuAndSettingsTests
{
    /// <summary>
    /// Repeated clones get a #n suffix, so Slots + "#1" is the second row; the tests treat it as
    /// slot 1, since starting from it gives SaveIndex "1".
    /// </summary>
    const string Slots = "Canvas/UI/ui_save/window/scroll/grid/child(Clone)";

    static string Text(string path) => UnityHost.Find(path).GetComponent<Text>().text;
    static string Msgs() => Play.Screen("Canvas/UI/ui_msg");

    // A first run: loading, then the menu.
    static void FirstRun()
    {
        // The argument names the file PlayerPrefs is kept in; a new temporary file plus DeleteAll
        // gives an empty store, which is what makes this a first run.
        UnityHost.Reset(Path.GetTempFileName());
        PlayerPrefs.DeleteAll();
        UnityHost.LoadScene(0);
        UnityHost.Run(3.5f);
    }

    // Slot 0 founded and saved (the others empty, as the first run's loading marks them), then the app started
    // again: loading takes the returning player to the menu.
    static void MenuWithSavedSlot()
    {
        Play.NewSchool();
        PlayerPrefs.SetString("SaveIndex-1", "no");
        PlayerPrefs.SetString("SaveIndex-2", "no");
        // Saved after the marks, so slot 0 holds the founded school when the menu reads the slots.
        GameData.Save();
        // Loading scene 0 again in the same host acts as a new launch over the same PlayerPrefs.
        UnityHost.LoadScene(0);
        UnityHost.Run(3.6f);
    }

    [Fact]
    public void StartANewGameFromTheMenu()
    {
        FirstRun();
        Assert.Equal("menu", UnityHost.ActiveScene);

        // "0" is the slot index; the start button is hidden at once, before any time passes.
        UnityHost.Call("Game", "Menu", "GameStart", "0");
        Assert.False(UnityHost.Find("Canvas/UI/btn_start").activeSelf);
        UnityHost.Run(2.1f);

        Assert.Equal("game", UnityHost.ActiveScene);
        // Starting marks the slot used and opens the game with 5000 money and a tip asking where
        // to seat the school.
        Assert.Equal("yes", PlayerPrefs.GetString("SaveIndex-0"));
        Assert.Equal("5000", Text("Canvas/UI/mainUI/info/money"));
        Assert.Contains("现在选择一个地图作为门派所在地", Play.Screen("Canvas/UI/tip"));
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void SaveSlotsListTheSavedSchoolAndAnEmptySlotStartsANewGame()
    {
        MenuWithSavedSlot();
        Assert.True(UnityHost.Find("Canvas/UI/btn_save").activeSelf);
        Assert.False(UnityHost.Find("Canvas/UI/btn_start").activeSelf);

        UnityHost.Call("Game", "UI_Save", "OpenWindow");
        // Row 0 shows slot 0's saved name, school 0's power and scene 0's name, looked up by its
        // name id.
        Assert.Equal(GameData.Player.Name, Text(Slots + "/name"));
        Assert.Equal(GameData.Schools.Power[0].ToString(), Text(Slots + "/power/num"));
        Assert.Equal(LanguageBase.GetString(GameConfig.Scene.NameId[0]), Text(Slots + "/scene/text"));
        // Only a used slot has a delete button; the empty row 1 shows the new-game label and none.
        Assert.True(UnityHost.Find(Slots + "/btn_delete").activeSelf);
        Assert.Equal("新游戏", Text(Slots + "#1/name"));
        Assert.False(UnityHost.Find(Slots + "#1/btn_delete").activeSelf);

        // An empty row starts a new game in that slot after GameDefine.loadingTime; the extra 0.1
        // s lets the switch finish.
        UnityHost.Call("Game", "Menu", "GameStartBySaveIndex", Slots + "#1");
        UnityHost.Run(GameDefine.loadingTime + 0.1f);

        Assert.Equal("game", UnityHost.ActiveScene);
        Assert.Equal("1", GameData.SaveIndex);
        // SceneId -1 means school 0 has no seat yet, while slot 0 stays marked used.
        Assert.Equal(-1, GameData.Schools.SceneId[0]);
        Assert.Equal("yes", PlayerPrefs.GetString("SaveIndex-0"));
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void DeletingASlotTakesSixClicksInARowThenRestartsIt()
    {
        MenuWithSavedSlot();
        UnityHost.Call("Game", "UI_Save", "OpenWindow");
        // Each row counts its own clicks, and a click on another row starts over: row 0's fourth
        // click reports 2 more to go, the single click on row 1 reports 5, since six in a row are
        // needed.
        for (int i = 0; i < 4; i++) UnityHost.Call("Game", "Menu", "Click_DeleteSave", Slots);
        UnityHost.Call("Game", "Menu", "Click_DeleteSave", Slots + "#1");
        Assert.Contains("再点2次将会删除该存档并重新开始游戏", Msgs());
        Assert.EndsWith("再点5次将会删除该存档并重新开始游戏\n", Msgs());

        // After the row 1 click, row 0 counts from zero, so these five reach only 5 of 6 and
        // nothing is deleted.
        for (int i = 0; i < 5; i++) UnityHost.Call("Game", "Menu", "Click_DeleteSave", Slots);
        Assert.Equal("menu", UnityHost.ActiveScene);
        Assert.Equal("yes", PlayerPrefs.GetString("SaveIndex-0"));
        // The sixth consecutive click deletes slot 0 and starts a new game in it after the 2.1 s
        // transition.
        UnityHost.Call("Game", "Menu", "Click_DeleteSave", Slots);
        UnityHost.Run(2.1f);

        Assert.Equal("game", UnityHost.ActiveScene);
        Assert.Equal("0", GameData.SaveIndex);
        Assert.Equal(-1, GameData.Schools.SceneId[0]);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void SwitchingLanguageReloadsInTheChosenScriptAndTheSameChoiceDoesNothing()
    {
        FirstRun();
        UnityHost.Call("Game", "UI_Language", "OpenWindow");
        // Rows follow the stored language index: row #1 is Traditional Chinese, and choosing it
        // stores Language 1.
        const string option = "Canvas/UI/ui_language/window/scroll/grid/child(Clone)";
        Assert.Equal("繁體中文", Text(option + "#1/name"));

        // Row 0 is the language in use, so nothing happens; a different row sends the app back to
        // loading to rebuild its texts.
        UnityHost.Call("Game", "LanguageBase", "SetLanguage1", option);
        Assert.Equal("menu", UnityHost.ActiveScene);
        UnityHost.Call("Game", "LanguageBase", "SetLanguage1", option + "#1");
        Assert.Equal("loading", UnityHost.ActiveScene);
        UnityHost.Run(3.6f);
        UnityHost.Call("Game", "UI_Save", "OpenWindow");

        Assert.Equal(1, PlayerPrefs.GetInt("Language"));
        Assert.Equal("新遊戲", Text(Slots + "/name"));
        Assert.Empty(UnityHost.Errors);

        // A Traditional device with nothing chosen stays Traditional in the game, until Simplified is picked there.
        System.Environment.SetEnvironmentVariable("UNITY_LANGUAGE", "ChineseTraditional");
        // finally clears the device language so later tests start from the default.
        try
        {
            FirstRun();
            UnityHost.Call("Game", "Menu", "GameStart", "0");
            UnityHost.Run(3);
            // With no stored choice, the game's first tip follows the device and is in Traditional
            // script.
            Assert.Contains("現在選擇一個地圖作為門派所在地", Play.Screen("Canvas/UI/tip"));
            UnityHost.Call("Game", "UI_Language", "OpenWindow");
            // Here row 0 differs from the script in use, so the same choice that did nothing on
            // the menu above now reloads.
            UnityHost.Call("Game", "LanguageBase", "SetLanguage1", option);
            Assert.Equal("loading", UnityHost.ActiveScene);
            UnityHost.Run(3.6f);
            UnityHost.Call("Game", "UI_Save", "OpenWindow");
            Assert.Equal("新游戏", Text(Slots + "#1/name"));
        }
        finally { System.Environment.SetEnvironmentVariable("UNITY_LANGUAGE", null); }
    }

    [Fact]
    public void SoundMusicAndAutosaveTogglesAreStoredAndShownInTheSettingsPanel()
    {
        Play.NewSchool();
        // Settings take the new state as "true" or "false"; muting music mutes the BackgroundMusic
        // AudioSource immediately.
        UnityHost.Call("Game", "Settings", "SoundOn", "false");
        UnityHost.Call("Game", "Settings", "MusicOn", "false");
        UnityHost.Call("Game", "Settings", "AutoSaveOn", "true");
        Assert.True(UnityHost.Find("BackgroundMusic").GetComponent<AudioSource>().mute);

        // Opening the panel sets each toggle from the stored setting, not from a default.
        UnityHost.Call("Game", "UI_Setting", "OpenWindow");

        bool On(string tog) => UnityHost.Find("Canvas/UI/ui_setting/window/" + tog).GetComponent<Toggle>().isOn;
        Assert.False(On("tog_sound"));
        Assert.False(On("tog_music"));
        Assert.True(On("tog_autosave"));
        UnityHost.Call("Game", "Settings", "MusicOn", "true");
        Assert.False(UnityHost.Find("BackgroundMusic").GetComponent<AudioSource>().mute);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void SavingKeepsTheGameForTheNextLaunch()
    {
        Play.NewSchool();
        // The money to expect is read back from Player rather than assumed to be 1234.
        GameData.SetMoney(1234);
        UnityHost.Call("Game", "GameData", "SaveGame");
        Assert.Contains("保存成功", Msgs());
        long money = GameData.Player.Money;

        UnityHost.LoadScene(0);
        UnityHost.Run(3.6f);
        Assert.Equal("menu", UnityHost.ActiveScene);
        UnityHost.Call("Game", "UI_Save", "OpenWindow");
        UnityHost.Call("Game", "Menu", "GameStartBySaveIndex", Slots);
        UnityHost.Run(GameDefine.loadingTime + 0.1f);

        Assert.Equal("game", UnityHost.ActiveScene);
        Assert.Equal(money.ToString(), Text("Canvas/UI/mainUI/info/money"));
        // SceneId 0 shows the seat NewSchool chose was stored too, not the -1 of a new game.
        Assert.Equal(0, GameData.Schools.SceneId[0]);
        Assert.Empty(UnityHost.Errors);
    }

    // The app sent to the background (a typed `pause true`) saves the slot and stamps the leave time; the next
    // launch continues it from the menu.
    [Fact]
    public void LeavingTheAppSavesTheSlotForTheNextLaunch()
    {
        FirstRun();
        // The host's PlayerPrefs file, kept so the relaunch below reopens the same store.
        var prefs = System.Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
        UnityHost.Command("call Game Menu.GameStart 0");
        UnityHost.Run(2.1f);
        Play.CloseTips();
        UnityHost.Command("call Game UI_SceneInfo.OpenWindow Canvas/UI/worldmap/0");
        UnityHost.Command("call Game UI_SceneInfo.ChooseScene");
        Play.CloseTips();
        // Names of school 0's disciples in index order, compared across the relaunch.
        string[] Ours() => Enumerable.Range(0, GameData.Npc.Name.Count).Where(p => GameData.Npc.School[p] == 0).Select(p => GameData.Npc.Name[p]).ToArray();
        Assert.Equal(3, Play.Recruit().Length);
        var names = Ours();
        string school = GameData.Player.Name;
        // The pause command replies with an empty string; the slot and LeaveGame_Time are written
        // here.
        Assert.Equal("", UnityHost.Command("pause true"));

        // Reset on the same file gives a new host that keeps the stored prefs, as a restarted app
        // would.
        UnityHost.Reset(prefs);
        Assert.NotEqual("", PlayerPrefs.GetString("LeaveGame_Time"));
        UnityHost.LoadScene(0);
        UnityHost.Run(3.6f);
        UnityHost.Call("Game", "UI_Save", "OpenWindow");
        Assert.Equal(school, Text(Slots + "/name"));
        UnityHost.Call("Game", "Menu", "GameStartBySaveIndex", Slots);
        UnityHost.Run(GameDefine.loadingTime + 0.1f);
        Assert.Equal("game", UnityHost.ActiveScene);
        // The continued slot has the same disciples in the same order.
        Assert.Equal(names, Ours());

        Assert.Equal("", UnityHost.Command("pause false"));
        UnityHost.Run(2);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void ContactShowsTheCreditsTipAndQuitEndsTheApp()
    {
        Play.NewSchool();
        UnityHost.Call("Game", "Settings", "ContactUs");
        // Screen prints line breaks as the two characters \n, so text 809 is escaped the same way;
        // the tip also stops world time.
        Assert.Contains(LanguageBase.GetString(809).Replace("\n", "\\n"), Play.Screen("Canvas/UI/tip"));
        Assert.False(GameLogic.TimeGo);

        UnityHost.Call("Game", "Settings", "QuitApp");
        Assert.True(UnityHost.QuitRequested);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void TheBackKeySavesTheGameAndExits()
    {
        Play.NewSchool();
        // save0Name is removed first, so finding it again proves the Escape press wrote the save.
        PlayerPrefs.DeleteKey("save0Name");
        UnityHost.Key(KeyCode.Escape);
        UnityHost.Run(0.1f);

        Assert.Equal(GameData.Player.Name, PlayerPrefs.GetString("save0Name"));
        Assert.True(UnityHost.QuitRequested);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void HelpShowsTheTextOfTheButtonsIdAndANegativeIdLeavesIt()
    {
        Play.NewSchool();
        // The argument is the help id; id 30 is the autosave text.
        UnityHost.Call("Game", "UI_GameHelp", "OpenWindow", "30");
        Assert.Equal("每10秒自动保存", Text("Canvas/UI/ui_gamehelp/window/txt_content"));
        UnityHost.Call("Game", "UI_GameHelp", "CloseWindow");
        // A negative id opens the panel but keeps the previous text instead of clearing it.
        UnityHost.Call("Game", "UI_GameHelp", "OpenWindow", "-1");

        Assert.True(UnityHost.Find("Canvas/UI/ui_gamehelp").activeSelf);
        Assert.Equal("每10秒自动保存", Text("Canvas/UI/ui_gamehelp/window/txt_content"));
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void RecordsListAHallsOwnTypeNewestFirst()
    {
        Play.NewSchool();
        // SystemTip records with type 0, like Record(0, …) below, and Record(1, …) with type 1, so
        // the Department list shows only the two tips.
        GameTip.SystemTip("甲");
        GameLogic.Record(1, "乙");
        GameTip.SystemTip("丙");
        Play.CloseTips();

        UnityHost.Call("Game", "UI_Department", "OpenWindow_Record");
        // Skip(1) drops the panel's own line; each remaining row ends with its one-character
        // record, newest first.
        var rows = Play.Screen("Canvas/UI/ui_record").Split('\n').Skip(1).Where(l => l != "").ToList();
        Assert.Equal(new[] { "丙", "甲" }, rows.Select(l => l.Substring(l.Length - 1)));
        Assert.StartsWith("Canvas/UI/ui_record/img_back/scroll/grid/child(Clone)/record: 【第1年】", rows[0]);
        UnityHost.Call("Game", "UI_Record", "CloseWindow");
        UnityHost.Call("Game", "UI_Management", "OpenWindow_Record");

        Assert.EndsWith("record: 【第1年】 乙\n", Play.Screen("Canvas/UI/ui_record"));
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void RecordsShowAtMostTheNewestHundred()
    {
        Play.NewSchool();
        // 105 records leave r5 to r104 in the 100 rows; the leading space keeps " r4" from
        // matching the end of r104.
        for (int i = 0; i < 105; i++) GameLogic.Record(0, "r" + i);
        UnityHost.Call("Game", "UI_Department", "OpenWindow_Record");

        var screen = Play.Screen("Canvas/UI/ui_record");
        Assert.Equal(100, screen.Split('\n').Count(l => l.Contains("record: ")));
        Assert.Contains(" r104\n", screen);
        Assert.DoesNotContain(" r4\n", screen);
    }

    [Fact]
    public void DraggingPansTheMapWithinItsBoundsAndPinchingZoomsWithinItsLimits()
    {
        Play.NewSchool();
        var cam = UnityHost.Find("MainCamera");
        // Drag(5, −5) leaves the camera at (−2, 2): it moves against the drag.
        UnityHost.Drag(5, -5);
        Assert.Equal(-2f, cam.transform.position.x, 3);
        Assert.Equal(2f, cam.transform.position.y, 3);
        // A drag of 100 would carry it past the left edge; x stops at SceneMinPos[0].
        UnityHost.Drag(100, 0);
        Assert.Equal(GameDefine.SceneMinPos[0], cam.transform.position.x, 3);

        // Pinch(2) after Pinch(−4) takes 0.5 off the size, so each pinch unit changes it by 0.25,
        // against the pinch's sign.
        UnityHost.Pinch(-4);
        Assert.Equal(5.75f, cam.GetComponent<Camera>().orthographicSize, 3);
        UnityHost.Pinch(2);
        Assert.Equal(5.25f, cam.GetComponent<Camera>().orthographicSize, 3);
        // Two Pinch(−19) calls stop at size 11, the upper limit.
        UnityHost.Pinch(-19);
        UnityHost.Pinch(-19);
        Assert.Equal(11f, cam.GetComponent<Camera>().orthographicSize, 3);
        // At size 11 a drag of 5 still moves the camera 2 units, here back off the left edge.
        UnityHost.Drag(-5, 0);
        Assert.Equal(GameDefine.SceneMinPos[0] + 2f, cam.transform.position.x, 3);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void ShareShowsItsOfferTodaysClaimAndNothingOnceUsedUp()
    {
        Play.NewSchool();
        UnityHost.Call("Game", "UI_Share", "OpenWindow");
        // While awards are left the offer shows, and its state mark stays hidden until today's
        // date key holds "got".
        Assert.Equal("前3天，每天分享可获得50仙晶", Text("Canvas/UI/ui_share/window/tip"));
        Assert.False(UnityHost.Find("Canvas/UI/ui_share/window/tip/state").activeSelf);

        PlayerPrefs.SetString(System.DateTime.Today.ToString("yyyy-MM-dd"), "got");
        UnityHost.Call("Game", "UI_Share", "OpenWindow");
        Assert.True(UnityHost.Find("Canvas/UI/ui_share/window/tip/state").activeSelf);

        // With no awards left the whole offer line is hidden.
        GameData.Player.ShareAwardLeft = 0;
        UnityHost.Call("Game", "UI_Share", "OpenWindow");
        Assert.False(UnityHost.Find("Canvas/UI/ui_share/window/tip").activeSelf);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void ReviewPaysOnceAndOnlyAfterTheReview()
    {
        Play.NewSchool();
        long money = GameData.Player.Money;
        UnityHost.Call("Game", "Settings", "OpenReivewUI");
        Assert.Equal("5000", Text("Canvas/UI/ui_review/window/award/num"));
        // Claiming before the review pays nothing and closes the panel.
        UnityHost.Call("Game", "Settings", "GetReviewaward");
        Assert.Equal(money, GameData.Player.Money);
        Assert.False(UnityHost.Find("Canvas/UI/ui_review").activeSelf);

        // After ToReview and 2.1 s the claim button shows; of the two claims below only one pays
        // reviewAwardMoney.
        UnityHost.Call("Game", "Settings", "OpenReivewUI");
        UnityHost.Call("Game", "Settings", "ToReview");
        UnityHost.Run(2.1f);
        Assert.True(UnityHost.Find("Canvas/UI/ui_review/window/btn_getaward").activeSelf);
        money = GameData.Player.Money;
        UnityHost.Call("Game", "Settings", "GetReviewaward");
        UnityHost.Call("Game", "Settings", "GetReviewaward");

        Assert.Equal(money + GameDefine.reviewAwardMoney, GameData.Player.Money);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void FocusCodePaysOnceAndRefusesAWrongCode()
    {
        Play.NewSchool();
        long money = GameData.Player.Money;
        const string code = "Canvas/UI/ui_focus/window/code/Text";
        // The focus panel stops world time while open; a wrong code shows an error and pays
        // nothing.
        UnityHost.Call("Game", "UI_Focus", "OpenWindow");
        Assert.False(GameLogic.TimeGo);
        UnityHost.Set(code, "123");
        UnityHost.Call("Game", "UI_Focus", "GetAward", code);
        Assert.Contains("兑换码错误", Msgs());
        Assert.Equal(money, GameData.Player.Money);

        // The right code pays focusAwardMoney and restarts time; a second try is refused.
        UnityHost.Set(code, GameDefine.focusCode);
        UnityHost.Call("Game", "UI_Focus", "GetAward", code);
        Assert.Equal(money + GameDefine.focusAwardMoney, GameData.Player.Money);
        Assert.True(GameLogic.TimeGo);
        UnityHost.Call("Game", "UI_Focus", "GetAward", code);

        Assert.Contains("已经兑换过了", Msgs());
        Assert.Equal(money + GameDefine.focusAwardMoney, GameData.Player.Money);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void TipsPauseTimeUntilTheLastIsClosedAndAViewTipOpensItsPanel()
    {
        Play.NewSchool();
        GameTip.SystemTip("甲");
        GameTip.SystemTip_OpenWindow("乙", 1);
        var tip = UnityHost.Find("Canvas/UI/tip");
        // Closing one of two tips leaves time stopped; the view tip becomes child 0.
        UnityHost.Call("Game", "SystemTip", "CloseTip", UnityHost.PathOf(tip.transform.GetChild(0)));
        Assert.False(GameLogic.TimeGo);

        var view = UnityHost.PathOf(tip.transform.GetChild(0));
        Assert.Contains("查看功法", Play.Screen(view));
        // The view tip's button opens the panel for window type 1, ui_skill; closing this last tip
        // lets time run and hides ui_back.
        UnityHost.Call("Game", "SystemTip", "View_OpenWindow", view);
        UnityHost.Call("Game", "SystemTip", "CloseTip", view);

        Assert.True(UnityHost.Find("Canvas/UI/ui_skill").activeSelf);
        Assert.True(GameLogic.TimeGo);
        Assert.False(UnityHost.Find("Canvas/UI/ui_back").activeSelf);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void TheAscensionEndingNamesTheSchoolAndNeedsOne()
    {
        Play.NewSchool();
        // Index −1 names no school, so the ending panel stays closed.
        UnityHost.Call("Game", "UI_Over", "OpenWindow", "-1");
        Assert.False(UnityHost.Find("Canvas/UI/ui_over").activeSelf);

        UnityHost.Call("Game", "UI_Over", "OpenWindow", "0");
        // The lines are filled for the given school: tip1 names the player's school for 0, tip3
        // starts with school 3's name for 3.
        Assert.Equal(GameData.Player.Name + "成功领悟了九部升仙残页，参悟出飞升之法", Text("Canvas/UI/ui_over/tip1"));
        Assert.Equal("门中众人皆感叹此番盛景不知何时能再现……", Text("Canvas/UI/ui_over/tip9"));
        UnityHost.Call("Game", "UI_Over", "OpenWindow", "3");
        Assert.StartsWith(LanguageBase.GetString(GameData.Schools.NameId[3]) + "掌门", Text("Canvas/UI/ui_over/tip3"));
        UnityHost.Call("Game", "UI_Over", "CloseWindow");

        Assert.False(UnityHost.Find("Canvas/UI/ui_over").activeSelf);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void TheStubPanelsOpenAndClose()
    {
        Play.NewSchool();
        // Each panel's object is its component name in lower case.
        foreach (var panel in new[] { "UI_LookSelf", "UI_Start" })
        {
            UnityHost.Call("Game", panel, "OpenWindow");
            Assert.True(UnityHost.Find("Canvas/UI/" + panel.ToLowerInvariant()).activeSelf);
            UnityHost.Call("Game", panel, "CloseWindow");
            Assert.False(UnityHost.Find("Canvas/UI/" + panel.ToLowerInvariant()).activeSelf);
        }
        Assert.Empty(UnityHost.Errors);
    }
}
