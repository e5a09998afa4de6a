/*
 * Drives the disciple features through the host exactly as button presses would, each press going
 * to a component on the root object Game, then checks the results both in the static GameData
 * tables and in the text the screen prints. Most tests start from a founded school with its first
 * recruits and then write GameData fields directly to reach a refused or edge case before
 * pressing. Expected messages are built from the same string ids and formats the game uses, and
 * most tests end by asserting that no component raised an error during the run.
 */
using System.Linq;
using UnityEngine.UI;
using Xunit;

// Recruiting, the roster and a disciple's page, teaching, inner disciples, renaming, expelling, recalling,
// treasures and pills, the inventory, decomposing, gifts and hall posts, run as buttons run them.
public class DisciplesTests
{
    /// <summary>
    /// Paths end in a slash so a child name can be appended; item slots under Items are named by
    /// item id, as the pairs of Items + "41" and OurItemsCount[41] show.
    /// </summary>
    const string Page = "Canvas/UI/ui_npcinfo/window/img_back/";
    const string Items = "Canvas/UI/ui_items/window/img_back/scroll/grid/";
    const string Tip = "Canvas/UI/tip/";

    /// <summary>
    /// The component name matches the type or any base type; a non-null arg is converted to the
    /// method's one parameter type, and an object path turns into that GameObject or its component.
    /// </summary>
    static void Call(string component, string method, string arg = null) => UnityHost.Call("Game", component, method, arg);
    /// <summary>
    /// Comparing against localized strings by id keeps the expected text identical to whatever the
    /// game itself shows.
    /// </summary>
    static string S(int id) => LanguageBase.GetString(id);
    static string Msgs => Play.Screen("Canvas/UI/ui_msg");
    /// <summary>
    /// A path that finds nothing counts as not shown instead of failing on null.
    /// </summary>
    static bool Shown(string path) => UnityHost.Find(path)?.activeInHierarchy == true;

    // A founded school that has just recruited its first students: the newest one, whose page recruiting leaves open.
    static int NewestRecruit()
    {
        // The roster is opened before recruiting, and the recruit leaves the newest student's page
        // open, so its PId is that student.
        Play.NewSchool();
        Call("NpcList", "OpenWindow_All");
        Play.Recruit();
        return Play.Get<UI_NpcInfo>().PId;
    }

    // A main skill at the school's research level: what raises the disciple is experience alone.
    static int AtResearchLevel(int pid)
    {
        // A negative main skill id means none; skill 0 is put in so the StudyLevel lookup below
        // gets a valid index.
        if (GameData.Npc.Skill[0][pid] < 0) GameData.Npc.Skill[0][pid] = 0;
        // With the main skill level equal to the school's research level, any later rise in
        // cultivation has to come from experience.
        GameData.Npc.SkillLevel[0][pid] = GameData.Skill.StudyLevel[GameData.Npc.Skill[0][pid]];
        // The value returned is the cultivation before the action under test, for a later
        // greater-than check.
        return Cultivation(pid);
    }

    /// <summary>
    /// Level is weighted by a million so one number orders level first, then experience: level 2
    /// with 500 exp gives 2000500, above level 1 with 999999 exp at 1999999; the ordering holds
    /// only while Exp stays below 1000000.
    /// </summary>
    static int Cultivation(int pid) => GameData.Npc.Level[pid] * 1000000 + GameData.Npc.Exp[pid];

    static void DoubleClick(string path)
    {
        // Two selections of the same slot with one frame of Step seconds between them make the
        // double click that equips or uses an item, whereas a single selection only opens its
        // information.
        Call("UI_Items", "SelectItem", path);
        UnityHost.Run(0.1f);
        Call("UI_Items", "SelectItem", path);
    }

    [Fact]
    public void RecruitingBringsTheFirstStudentsAndOpensTheNewestOnesPage()
    {
        const string guide = "Canvas/UI/npclist/img_back/student/btn_select/guide";
        Play.NewSchool();
        Call("NpcList", "OpenWindow_All");
        GameData.Player.GuideTipIndex = 7;                      // the guide has come to the recruit button
        // Seven frames of 0.1 seconds let the guide arrow appear on the recruit button before the
        // check.
        UnityHost.Run(0.7f);
        Assert.True(UnityHost.Find(guide).activeSelf);
        Play.Recruit();
        int pid = Play.Get<UI_NpcInfo>().PId;
        // Recruiting hides the guide and advances the guide step from 7 to 8.
        Assert.False(UnityHost.Find(guide).activeSelf);
        Assert.Equal(8, GameData.Player.GuideTipIndex);

        Assert.Equal(GameDefine.SelectStudentCount_FirstTime, GameData.GetStudentNum());
        Assert.Equal(1, GameData.Npc.NewStudent[pid]);
        Assert.Contains(string.Format(S(760), GameDefine.SelectStudentCount_FirstTime), Msgs);
        Assert.Contains(Page + "name: " + GameData.Npc.Name[pid], Play.Screen(Page));
        // The literal 3 agrees with the count asserted above only while
        // SelectStudentCount_FirstTime is 3.
        Assert.Contains("student_e/num: 3", Play.Screen("Canvas/UI/npclist"));
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void RecruitingWaitsForItsCooldownAndForHousing()
    {
        NewestRecruit();
        // A second recruit right away is refused while the recruiting cooldown runs.
        Call("NpcList", "SelectStudent");
        Assert.Contains(S(759), Msgs);

        Play.Ticks((int)GameDefine.SelectStudentNeedTime);
        // A cap of 3 equals the students already housed, so the next recruit is refused for room
        // and the count stays 3.
        GameData.Player.MaxStudentNum = 3;
        Call("NpcList", "SelectStudent");
        Assert.Contains(S(758), Msgs);
        Assert.Equal(3, GameData.GetStudentNum());

        GameData.Player.MaxStudentNum = GameDefine.InitMaxStudentNum;
        Call("NpcList", "SelectStudent");
        // New students are counted only after waiting out the transition time, so the count is
        // read after that run.
        UnityHost.Run(CATransition.AniType_Time);
        Assert.Equal(3 + GameDefine.SelectStudentCount, GameData.GetStudentNum());
    }

    [Fact]
    public void RosterSortsBothWaysAndAPageStepsThroughIt()
    {
        NewestRecruit();
        Call("UI_NpcInfo", "CloseWindow");
        var list = Play.Get<NpcList>().list_curnpcs;
        Call("NpcList", "ShowNpcList", "1");
        // The list is copied before the second press so the reversed order can be compared against
        // the first sort.
        var byTalent = list.ToList();
        Assert.Equal(byTalent.OrderBy(p => GameData.Npc.Talent[p]), byTalent);
        // Pressing the same sort key again flips the order.
        Call("NpcList", "ShowNpcList", "1");
        Assert.Equal(byTalent.AsEnumerable().Reverse(), Play.Get<NpcList>().list_curnpcs);

        list = Play.Get<NpcList>().list_curnpcs;
        Call("NpcList", "ViewNpc", Play.Row(list[1]));
        Assert.Contains("name: " + GameData.Npc.Name[list[1]], Play.Screen(Page));
        // Two steps with false from the second row's page end on the first row's disciple.
        Call("UI_NpcInfo", "ViewAnotherNpcInfo", "false");
        Call("UI_NpcInfo", "ViewAnotherNpcInfo", "false");
        Assert.Equal(list[0], Play.Get<UI_NpcInfo>().PId);

        Call("UI_NpcInfo", "ViewCharacter", Page + "character/scroll/grid/child(Clone)");
        // The character shown first is the first character slot of that disciple that is not -1.
        int c = GameData.Npc.Character.First(ch => ch[list[0]] > -1)[list[0]];
        Assert.Contains("name: " + S(GameConfig.NpcCharacter.NameId[c]), Play.Screen("Canvas/UI/ui_characterinfo"));
        Call("NpcList", "ChangeList", "false");
        Assert.Equal(3, Play.Get<NpcList>().list_curnpcs.Count);

        // The head's page (position 3) shows its talent stars once, however often it opens.
        Call("UI_NpcInfo", "OpenWindow2", GameData.Schools.HeadId[0].ToString());
        int stars = Stars();
        Call("UI_NpcInfo", "OpenWindow2", GameData.Schools.HeadId[0].ToString());
        Assert.Equal(stars, Stars());
        Assert.Empty(UnityHost.Errors);
    }

    /// <summary>
    /// Each star is a clone named lv(Clone); if an open added stars without clearing the old ones,
    /// this count would grow with each open.
    /// </summary>
    static int Stars() => UnityHost.Find(Page + "Talent/star").transform.Cast<UnityEngine.Transform>().Count(t => t.name == "lv(Clone)");

    [Fact]
    public void TeachingGivesANewStudentTheMainSkillThenCostsTheHeadEnergy()
    {
        int pid = NewestRecruit();
        // Teaching is refused before the school has chosen a main skill.
        Call("UI_NpcInfo", "Teach");
        Assert.Contains(S(976), Msgs);

        Call("UI_SelectSkill", "OpenWindow", "0");
        Call("UI_SelectSkill", "Select", "Canvas/UI/ui_selectskill/window/scroll/grid/child(Clone)");
        int skill = GameData.Skill.StudyAffairsId;
        // One tick past the skill's first NeedTime lets the chosen research finish before teaching
        // again.
        Play.Ticks((int)GameConfig.Skill.NeedTime[skill][0] + 1);
        // For a new student this first teach hands over the main skill and spends no head energy;
        // the energy check starts with the next teach.
        Call("UI_NpcInfo", "Teach");
        UnityHost.Run(CATransition.AniType_Time);
        Assert.Equal(skill, GameData.Npc.Skill[0][pid]);
        Assert.Contains(S(979), Msgs);

        int energy = GameData.Head.Energy;
        Call("UI_NpcInfo", "Teach");
        // The second teach spends exactly Head_TeachCost of the head's energy.
        Assert.Equal(energy - GameDefine.Head_TeachCost, GameData.Head.Energy);
        UnityHost.Run(CATransition.AniType_Time);
        Assert.Contains(S(980), Msgs);
        Assert.Contains("btn_teach/Text: " + S(972), Play.Screen(Page));

        // The snapshot is taken after fixing the skill level so the rise asserted below is from
        // the teaching's experience.
        int before = AtResearchLevel(pid);
        Play.Ticks((int)GameDefine.TeachNeedTime);
        Assert.Contains(GameData.Npc.Name[pid] + "领悟了掌门的指导", Msgs);
        Assert.True(Cultivation(pid) > before);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void TeachingRefusesATaughtDiscipleATiredHeadAndOneAwayFromHome()
    {
        int pid = NewestRecruit();
        // NewStudent 0 leaves the free first lesson behind, and a TeachedTime of 5 marks a lesson
        // already in progress.
        GameData.Npc.NewStudent[pid] = 0;
        GameData.Npc.TeachedTime[pid] = 5;
        Call("UI_NpcInfo", "Teach");
        Assert.Contains(S(977), Msgs);

        // -1 means not taught; energy one short of the cost gives the tired-head refusal and
        // leaves TeachedTime at -1.
        GameData.Npc.TeachedTime[pid] = -1;
        GameData.Head.Energy = GameDefine.Head_TeachCost - 1;
        Call("UI_NpcInfo", "Teach");
        Assert.Contains(S(978), Msgs);
        Assert.Equal(-1, GameData.Npc.TeachedTime[pid]);

        // A disciple on the move cannot be made an inner disciple, and Vip stays 0.
        GameData.Npc.State[pid] = GameConfig.NpcState_Move;
        Call("UI_NpcInfo", "ToVip");
        Assert.Contains(S(974), Msgs);
        Assert.Equal(0, GameData.Npc.Vip[pid]);
    }

    [Fact]
    public void AnInnerDiscipleGainsAllegianceAndCanBeMadePlainAgain()
    {
        int pid = NewestRecruit();
        // Allegiance is fixed at 50 so the gain can be checked as an exact sum.
        GameData.Npc.Allegiance[pid] = 50;
        Call("UI_NpcInfo", "ToVip");
        Assert.Equal(1, GameData.Npc.Vip[pid]);
        Assert.Equal(50 + GameDefine.AddAllegiance_ToVip, GameData.Npc.Allegiance[pid]);
        Assert.Contains(S(982), Msgs);
        Assert.Contains("student_vip/num: 1/" + GameDefine.MaxVip, Play.Screen("Canvas/UI/npclist"));

        Call("UI_NpcInfo", "CancelToVip");
        Assert.Equal(0, GameData.Npc.Vip[pid]);
        Assert.Contains(S(983), Msgs);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void NoMoreInnerDisciplesThanTheLimit()
    {
        int pid = NewestRecruit();
        // Each pass creates another student and marks it inner, so MaxVip of them fill the limit
        // before the newest one is tried.
        for (int i = 0; i < GameDefine.MaxVip; i++)
            GameData.Npc.Vip[NpcManager.CreateNpc(GameConfig.NpcPrefabType_Student, 0, 0)] = 1;
        Call("UI_NpcInfo", "ToVip");
        Assert.Contains(string.Format(S(981), GameDefine.MaxVip), Msgs);
        Assert.Equal(0, GameData.Npc.Vip[pid]);
    }

    [Fact]
    public void RenamingADiscipleAndASkillTakesTheTypedNameAndRefusesAnEmptyOne()
    {
        int pid = NewestRecruit();
        string old = GameData.Npc.Name[pid];
        Call("UI_NpcInfo", "OpenWindow_ChangeName");
        // The argument is the path of the InputField's Text, which the host converts to that Text
        // component; with nothing typed the rename is refused and the name stays.
        Call("UI_NpcInfo", "ChangeNpcName", Page + "changename/InputField/Text");
        Assert.Contains(S(784), Msgs);
        Assert.Equal(old, GameData.Npc.Name[pid]);

        // Setting the InputField also copies the value into its text component, which the rename
        // then reads.
        UnityHost.Set(Page + "changename/InputField", "张三");
        Call("UI_NpcInfo", "ChangeNpcName", Page + "changename/InputField/Text");
        Assert.Equal("张三", GameData.Npc.Name[pid]);
        // The name label shows the new name followed by a full-width bracket and further text.
        Assert.Contains(Page + "name: 张三（", Play.Screen(Page));
        Assert.False(Shown(Page + "changename"));
        Assert.Contains(S(786), Msgs);

        GameData.Skill.StudyLevel[0] = 1;
        Call("UI_Skill", "OpenWindow");
        Call("UI_Skill", "OpenWindow_ViewSkill", "Canvas/UI/ui_skill/window/img_back/skill/skill_m/icon_back/icon");
        Call("UI_SkillInfo", "OpenWindow_ChangeName");
        // The skill page has its own rename box; the same typed-name path renames skill 0 in
        // GameData.Skill.SkillName.
        UnityHost.Set("Canvas/UI/ui_skillinfo/window/img_back/changename/InputField", "天罡诀");
        Call("UI_SkillInfo", "ChangeNpcName", "Canvas/UI/ui_skillinfo/window/img_back/changename/InputField/Text");
        Assert.Equal("天罡诀", GameData.Skill.SkillName[0]);
        Assert.Contains("skill_m/name: 天罡诀", Play.Screen("Canvas/UI/ui_skill"));
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void ExpellingAfterTheConfirmationTakesTheDiscipleOffTheRoster()
    {
        int pid = NewestRecruit();
        Call("UI_NpcInfo", "Fire");
        // The first press only shows the confirmation tip; nothing changes until Fire_ confirms.
        Assert.Contains("txt_tip: " + S(985), Play.Screen(Tip));

        Call("UI_NpcInfo", "Fire_");
        // Closing the tip's clone removes it, which leaves the tip holder with no children.
        Call("SystemTip", "CloseTip", Tip + "UI_systemTip_fire(Clone)");
        Assert.Equal(1, GameData.Npc.Death[pid]);
        // Expelling marks Death and drops the student count from 3 to 2.
        Assert.Equal(2, GameData.GetStudentNum());
        Assert.Contains(S(986), Msgs);
        Assert.False(Shown("Canvas/UI/ui_npcinfo"));
        Assert.Equal(0, UnityHost.Find("Canvas/UI/tip").transform.childCount);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void ADeadDisciplesPageDoesNotOpen()
    {
        int pid = NewestRecruit();
        Call("UI_NpcInfo", "CloseWindow");
        // The row path is taken while the disciple is alive, then pressed after Death is set.
        string row = Play.Row(pid);
        GameData.Npc.Death[pid] = 1;
        Call("NpcList", "ViewNpc", row);
        Assert.Contains(S(969), Msgs);
        Assert.False(Shown("Canvas/UI/ui_npcinfo"));
    }

    [Fact]
    public void ADisciplePostedAwayArrivesAndIsCalledBackHome()
    {
        int pid = NewestRecruit();
        int home = GameData.Schools.SceneId[0];
        Call("UI_NpcInfo", "CloseWindow");
        // The disciple is sent to scene 4 and is on the move at once.
        Play.Dispatch(4, pid);
        Assert.Equal(GameConfig.NpcState_Move, GameData.Npc.State[pid]);
        // Up to 60 ticks are allowed for arrival; on arrival the state turns to study and the
        // disciple joins scene 4's list for school 0.
        for (int i = 0; i < 60 && GameData.Npc.SceneId[pid] != 4; i++) Play.Ticks(1);
        Assert.Equal(GameConfig.NpcState_Study, GameData.Npc.State[pid]);
        Assert.Contains(pid, GameData.GetSchoolNpcListByScene(4)[0]);

        Call("NpcList", "OpenWindow_All");
        Call("NpcList", "ViewNpc", Play.Row(pid));
        Assert.True(Shown(Page + "btn_callback"));
        Call("UI_NpcInfo", "CallBackNpc");
        Assert.Equal(GameConfig.NpcState_Move, GameData.Npc.State[pid]);
        // Calling back targets the home scene from before the dispatch.
        Assert.Equal(home, GameData.Npc.TargetSceneId[pid]);
        Assert.Contains(S(988), Msgs);
        // Up to 60 ticks are allowed for the trip home, after which the disciple is in its home
        // scene and in that scene's list.
        for (int i = 0; i < 60 && GameData.Npc.State[pid] == GameConfig.NpcState_Move; i++) Play.Ticks(1);
        Assert.Equal(home, GameData.Npc.SceneId[pid]);
        Assert.Contains(pid, GameData.Scene.NpcList[home]);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void RecallingFromAScenesListSkipsThoseHomeOrOnTheRoadAndCallsTheOthersHome()
    {
        int pid = NewestRecruit();
        Call("UI_NpcInfo", "CloseWindow");
        Call("UI_SceneInfo", "OpenWindow", "Canvas/UI/worldmap/" + GameData.Schools.SceneId[0]);
        // CallStudent opens the roster so that selecting a row calls that disciple; one already at
        // home is refused.
        Call("UI_SceneInfo", "CallStudent");
        Call("NpcList", "SelectNpc", Play.Row(pid));
        Assert.Contains(S(731), Msgs);

        // Away in scene 1 but still on the road: the row is refused, and recalling all finds
        // nobody to call, so the scene id stays 1.
        GameData.Npc.SceneId[pid] = 1;
        GameData.Npc.State[pid] = GameConfig.NpcState_Move;
        Call("NpcList", "SelectNpc", Play.Row(pid));
        Assert.Contains(S(726), Msgs);
        Call("NpcList", "RecallAllNpc");
        Assert.Contains(S(890), Msgs);
        Assert.Equal(1, GameData.Npc.SceneId[pid]);

        GameData.Npc.State[pid] = GameConfig.NpcState_Study;    // arrived: now the row calls it home
        Call("UI_SceneInfo", "OpenWindow", "Canvas/UI/worldmap/1");
        Call("UI_SceneInfo", "CallStudent");
        Call("NpcList", "SelectNpc", Play.Row(pid));
        Assert.Contains(S(732), Msgs);
        // The tuple compare checks the state and the target scene in one assert.
        Assert.Equal((GameConfig.NpcState_Move, GameData.Schools.SceneId[0]), (GameData.Npc.State[pid], GameData.Npc.TargetSceneId[pid]));
    }

    [Fact]
    public void CallingBackEndsClosedDoorStudyScoutingAndTravelWithItsGain()
    {
        int pid = NewestRecruit();
        // Closed-door study ends on call-back with the disciple back in study.
        GameData.Npc.State[pid] = GameConfig.NpcState_CloseStudy;
        Call("UI_NpcInfo", "CallBackNpc");
        Assert.Equal(GameConfig.NpcState_Study, GameData.Npc.State[pid]);
        Assert.Contains(S(987), Msgs);

        GameData.Npc.State[pid] = GameConfig.NpcState_Journalist;
        // A scout is also in the player's Journalists list, which call-back must clear.
        GameData.Player.Journalists.Add(pid);
        Call("UI_NpcInfo", "CallBackNpc");
        Assert.Equal(GameConfig.NpcState_Study, GameData.Npc.State[pid]);
        Assert.DoesNotContain(pid, GameData.Player.Journalists);

        // The snapshot is taken before the journey so its gain shows in the asserted rise.
        int before = AtResearchLevel(pid);
        GameData.Npc.OutsideState[pid] = 0;                     // half-way through a journey
        GameData.Npc.OutsideTime[pid] = 120;
        GameData.Npc.OutsideLeftTime[pid] = 60;
        GameData.Npc.SceneId[pid] = 4;
        Call("UI_NpcInfo", "CallBackNpc");
        // -1 marks no journey; the call-back also shows the journey's return tip with the
        // disciple's name.
        Assert.Equal(-1, GameData.Npc.OutsideState[pid]);
        Assert.True(Cultivation(pid) > before);
        Assert.Contains(GameData.Npc.Name[pid] + "下山游历归来", Play.Screen(Tip));
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void ATreasureIsEquippedAndAPillTakenByDoubleClick()
    {
        int pid = NewestRecruit();
        GameData.Npc.Allegiance[pid] = 50;
        // Opening the treasure slot shows only items a treasure slot takes, so item 27 has no slot
        // there.
        Call("UI_NpcInfo", "ViewItem", Page + "item/scroll/grid/child(Clone)");
        Assert.Contains("window/tip: " + S(936), Play.Screen("Canvas/UI/ui_items"));
        Assert.Null(UnityHost.Find(Items + "27"));
        DoubleClick(Items + "0");
        Assert.Equal(0, GameData.Npc.Fabao[0][pid]);
        // Equipping takes one of item 0 from the stack, 5 down to 4, the count the take-back test
        // restores to 5.
        Assert.Equal(4, GameData.Player.OurItemsCount[0]);
        Assert.Equal(50 + GameDefine.AddAllegiance_GiveFB, GameData.Npc.Allegiance[pid]);
        Assert.False(Shown("Canvas/UI/ui_items"));

        // Argument 1 opens the pill list for the same disciple.
        Call("UI_NpcInfo", "OpenItemList", "1");
        DoubleClick(Items + "41");
        // Taking item 41 lowers its count by one and puts a medicine cooldown buff on the
        // disciple.
        Assert.Equal(7, GameData.Player.OurItemsCount[41]);
        Assert.True(BuffManager.IsNpcHaveBuff(pid, GameConfig.BuffType_MedicineCoolDown));
        // The buff slot is named by the id of the disciple's first buff that is not -1.
        Call("UI_NpcInfo", "ViewBuff", Page + "buff/scroll/grid/" + GameData.Npc.Buff.First(b => b[pid] > -1)[pid]);
        Assert.Contains("count: " + string.Format(S(923), 1), Play.Screen("Canvas/UI/ui_buffinfo"));

        Call("UI_NpcInfo", "OpenItemList", "1");
        DoubleClick(Items + "41");
        // During the cooldown a second pill is refused and the count stays 7; only the text before
        // the first placeholder of S(1179) is checked, since the rest is filled in.
        Assert.Equal(7, GameData.Player.OurItemsCount[41]);
        Assert.Contains(S(1179).Split('{')[0], Msgs);

        // A martial progress pill goes to the martial skill below the school's level, the one its message measures.
        GameData.Npc.Level[pid] = GameConfig.Item.Level[32];
        GameData.Skill.StudyLevel[3] = 1;
        // The school has skill 3 at level 1 and skill 4 at level 2; the disciple holds skill 3 in
        // slot 1 and skill 4 in slot 2 at level 2, so only skill 3 has room and takes the pill.
        GameData.Skill.StudyLevel[4] = GameData.Npc.SkillLevel[2][pid] = 2;
        GameData.Npc.Skill[1][pid] = 3;
        GameData.Npc.Skill[2][pid] = 4;
        GameData.Player.OurItemsCount[32] = 1;
        Call("UI_NpcInfo", "OpenItemList", "1");
        DoubleClick(Items + "32");
        int add = GameConfig.Item.Attribute[32][1];
        // The share is the pill's added progress over the progress skill 3 needs at the disciple's
        // current level, in percent: an add of 50 against 200 gives 25.0 in the message.
        float share = add / (float)GameConfig.Skill.Progress[3][GameData.Npc.SkillLevel[1][pid]] * 100f;
        Assert.Contains(string.Format(S(1191), GameData.Npc.Name[pid], add, share.ToString("f1")), Msgs);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void TreasuresAndPillsAskForLevelMainSkillAndRoomInIt()
    {
        int pid = NewestRecruit();
        Call("UI_NpcInfo", "OpenItemList", "0");
        // Treasure item 3 is refused and the first treasure slot stays empty.
        DoubleClick(Items + "3");
        Assert.Contains(S(941), Msgs);
        Assert.Equal(-1, GameData.Npc.Fabao[0][pid]);

        Call("UI_NpcInfo", "OpenItemList", "1");
        DoubleClick(Items + "27");
        Assert.Contains(S(1181), Msgs);
        // With the main skill 0 at school level 0 the pill gets a second refusal; both refusals
        // leave item 27's count at 8.
        GameData.Skill.StudyLevel[0] = 0;
        GameData.Npc.Skill[0][pid] = 0;
        Call("UI_NpcInfo", "OpenItemList", "1");
        DoubleClick(Items + "27");
        Assert.Contains(S(1182), Msgs);
        Assert.Equal(8, GameData.Player.OurItemsCount[27]);

        // With no items 0 and 3 left, the treasure slot answers S(975) instead of opening the
        // list.
        GameData.Player.OurItemsCount[0] = GameData.Player.OurItemsCount[3] = 0;
        Call("UI_NpcInfo", "CloseWindow");
        Call("UI_NpcInfo", "OpenWindow2", pid.ToString());
        Call("UI_NpcInfo", "ViewItem", Page + "item/scroll/grid/child(Clone)");
        Assert.Contains(S(975), Msgs);
    }

    [Fact]
    public void ATreasureIsTakenBackAfterTheConfirmationUnlessTheDiscipleIsBusy()
    {
        int pid = NewestRecruit();
        Call("UI_NpcInfo", "ViewItem", Page + "item/scroll/grid/child(Clone)");
        // Equipping item 0 first gives the item information page its take-back button.
        DoubleClick(Items + "0");
        int allegiance = GameData.Npc.Allegiance[pid];
        Call("UI_NpcInfo", "ViewItem", Page + "item/scroll/grid/child(Clone)");
        Assert.True(Shown("Canvas/UI/ui_iteminfo/window/img_back/btn_getback"));

        // Taking back is refused while the disciple is on the move.
        GameData.Npc.State[pid] = GameConfig.NpcState_Move;
        Call("UI_ItemInfo", "GetBack");
        Assert.Contains(S(799), Msgs);
        GameData.Npc.State[pid] = GameConfig.NpcState_Study;
        Call("UI_ItemInfo", "GetBack");
        Assert.Contains("txt_tip: " + S(801), Play.Screen(Tip));
        // Only the confirmation returns the treasure: the slot goes to -1, the stack goes back to
        // 5, and allegiance changes by ReduceAllegiance_GiveBackFB.
        Call("UI_ItemInfo", "GetBack_");
        Call("SystemTip", "CloseTip", Tip + "UI_systemTip_getbackitem(Clone)");
        Assert.Equal(-1, GameData.Npc.Fabao[0][pid]);
        Assert.Equal(5, GameData.Player.OurItemsCount[0]);
        Assert.Equal(allegiance + GameDefine.ReduceAllegiance_GiveBackFB, GameData.Npc.Allegiance[pid]);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void TheInventoryShowsAnItemAndOpensPacksAndRecipes()
    {
        Play.NewSchool();
        GameData.Player.OurItemsCount[58] = 3;
        GameData.Player.OurItemsCount[50] = 1;
        // RecipeState 0 for item 50's effect leaves the recipe to be learned by using the item,
        // which sets it to 1.
        GameData.WeaponMaker.RecipeState[GameConfig.Item.Effect[50]] = 0;
        Call("UI_Items", "OpenWindow_All");
        Call("UI_Items", "SelectItem", Items + "58");
        Assert.Contains("name: " + S(GameConfig.Item.NameId[58]), Play.Screen("Canvas/UI/ui_iteminfo"));
        // Item 58 is held three times, and the page offers a button to use the whole stack.
        Assert.True(Shown("Canvas/UI/ui_iteminfo/window/img_back2/btn_alluse"));

        // Using one takes the count from 3 to 2 and opens the reward window, which is closed
        // before the next selection.
        Call("UI_ItemInfo", "Use");
        Assert.Equal(2, GameData.Player.OurItemsCount[58]);
        Assert.True(Shown("Canvas/UI/ui_reward"));
        Call("UI_Reward", "CloseWindow");
        Call("UI_Items", "SelectItem", Items + "58");
        Call("UI_ItemInfo", "AllUse");
        Assert.Equal(0, GameData.Player.OurItemsCount[58]);

        Call("UI_Items", "SelectItem", Items + "50");
        Call("UI_ItemInfo", "Use");
        Assert.Equal(1, GameData.WeaponMaker.RecipeState[GameConfig.Item.Effect[50]]);
        Assert.Contains(S(802), Msgs);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void DecomposingATreasureStackGivesItsMaterial()
    {
        Play.NewSchool();
        int material = GameData.Player.OurItemsCount[42];
        Call("UI_Items", "OpenWindow_Recover");
        // The decomposing list shows its own tip and leaves out item 42, the material it produces.
        Assert.Contains("window/tip: " + S(937), Play.Screen("Canvas/UI/ui_items"));
        Assert.Null(UnityHost.Find(Items + "42"));

        DoubleClick(Items + "0");
        Assert.Equal(0, GameData.Player.OurItemsCount[0]);
        // Decomposing the whole stack of 5 adds 5 times RecoverCount[0] of item 42 to what was
        // held.
        Assert.Equal(material + 5 * GameConfig.Item.RecoverCount[0], GameData.Player.OurItemsCount[42]);
        Assert.Contains("grid/42/count: 5", Play.Screen("Canvas/UI/ui_reward"));
        Call("UI_Reward", "ViewItem", "Canvas/UI/ui_reward/window/img_back/grid/42");
        Assert.Contains("name: " + S(GameConfig.Item.NameId[42]), Play.Screen("Canvas/UI/ui_iteminfo"));
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void AGiftRaisesTheRelationWithAnotherSchoolButNotWithOurs()
    {
        Play.NewSchool();
        Call("UI_SceneInfo", "OpenWindow", "Canvas/UI/worldmap/1");
        // The school that owns scene 1 is the one whose relation with school 0 is read.
        int school = GameData.Scene.SchoolId[1];
        int relation = GameData.Schools.Relation[0][school];
        Call("UI_SceneInfo", "Gift");
        Assert.Contains("window/tip: " + S(938), Play.Screen("Canvas/UI/ui_items"));
        Assert.Null(UnityHost.Find(Items + "27"));

        DoubleClick(Items + "3");
        // The gain is Value[3] times SchoolGiftScale rounded to a whole number: a value of 100 at
        // a scale of 0.15 gives 15.
        int gain = UnityEngine.Mathf.RoundToInt(GameConfig.Item.Value[3] * GameDefine.SchoolGiftScale);
        Assert.Equal(relation + gain, GameData.Schools.Relation[0][school]);
        Assert.Equal(0, GameData.Player.OurItemsCount[3]);
        Assert.Contains(string.Format(S(940), GameData.GetSchoolName(school), S(GameConfig.Item.NameId[3]), gain), Msgs);

        Call("UI_SceneInfo", "CloseWindow");
        Call("UI_SceneInfo", "OpenWindow", "Canvas/UI/worldmap/" + GameData.Schools.SceneId[0]);
        // At the player's own school Gift opens no item list.
        Call("UI_SceneInfo", "Gift");
        Assert.False(Shown("Canvas/UI/ui_items"));
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void AHallHeadIsAppointedMovedToElderAndDismissed()
    {
        int pid = NewestRecruit();
        // Level is raised to the minimum for posts so the appointment goes through.
        GameData.Npc.Level[pid] = GameDefine.ToBeHeadCondition_MinLevel;
        Call("UI_NpcInfo", "CloseWindow");
        Call("UI_Skill", "OpenWindow");
        Call("UI_Skill", "ViewHead");
        Call("NpcList", "SelectNpc", Play.Row(pid));
        Assert.Equal(pid, GameData.Skill.HeadId);
        // The appointed hall head gets position 2.
        Assert.Equal(2, GameData.Npc.Position[pid]);
        Assert.Contains("head/name: " + GameData.Npc.Name[pid], Play.Screen("Canvas/UI/ui_skill"));

        const string elder = "Canvas/UI/ui_skill/window/img_back/elder/scroll/grid/child(Clone)";
        Call("UI_Skill", "ViewElder", elder);
        // Choosing the hall head for the elder slot asks for confirmation, and the confirmation
        // moves the disciple: the head post empties and elder slot 0 takes the disciple.
        Call("NpcList", "SelectNpc", Play.Row(pid));
        Assert.Contains(string.Format(S(741), GameData.Npc.Name[pid]), Play.Screen(Tip));
        Call("NpcList", "ChangePosition");
        Call("SystemTip", "CloseTip", Tip + "UI_systemTip_changeposition(Clone)");
        Assert.Equal(-1, GameData.Skill.HeadId);
        Assert.Equal(pid, GameData.Skill.ElderId[0]);

        Call("UI_Skill", "ViewElder", elder);
        // Leaving the elder post empties slot 0 and returns the disciple to position 0.
        Call("NpcInfoMenu", "NpcLeave");
        Assert.Equal(-1, GameData.Skill.ElderId[0]);
        Assert.Equal(0, GameData.Npc.Position[pid]);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void PostsAskForLevelAndPresenceAndHoldTheirHolder()
    {
        int pid = NewestRecruit();
        Call("UI_NpcInfo", "CloseWindow");
        Call("UI_Herb", "ViewHead");
        Call("NpcList", "SelectNpc", Play.Row(pid));
        // Below the minimum level the refusal names that level from the level names.
        Assert.Contains(string.Format(S(742), S(GameConfig.Level.NameId[GameDefine.ToBeHeadCondition_MinLevel])), Msgs);
        GameData.Npc.Level[pid] = GameDefine.ToBeHeadCondition_MinLevel;
        // At the minimum level but away in scene 1 the post is refused and the herb head stays -1.
        GameData.Npc.SceneId[pid] = 1;
        Call("NpcList", "SelectNpc", Play.Row(pid));
        Assert.Contains(S(724), Msgs);
        Assert.Equal(-1, GameData.Herb.HeadId);

        GameData.Npc.SceneId[pid] = GameData.Schools.SceneId[0];
        Call("UI_Skill", "ViewHead");
        Call("NpcList", "SelectNpc", Play.Row(pid));
        Call("UI_NpcInfo", "OpenWindow2", pid.ToString());
        // Back home and made skill head, the disciple cannot be expelled while holding the post.
        Call("UI_NpcInfo", "Fire");
        Assert.Contains(S(984), Msgs);
        // With LessonState 0 the head may not leave the post, and HeadId keeps the disciple.
        GameData.Skill.LessonState = 0;
        Call("UI_Skill", "ViewHead");
        Call("NpcInfoMenu", "NpcLeave");
        Assert.Contains(S(720), Msgs);
        Assert.Equal(pid, GameData.Skill.HeadId);
    }
}
