/*
 * Exercises each hall of a founded school by pressing its UI methods through UnityHost as the
 * buttons would, ticking world time and checking GameData, the message panel, tips and logged
 * errors. Most halls get two tests: one that runs the action to its result, and one that presses
 * it under each unmet condition in turn and checks the refusal text and that no state changed.
 * Every test starts from Play.NewSchool. GameData is then changed directly to set up heads, items,
 * money or levels, which skips the normal flow to reach each check. Msg collects messages across
 * presses, so checks use Contains, EndsWith or an occurrence count.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The halls (policies, head's order, skills, lesson, forge, herb garden, affairs hall, array, scouts,
// outside affairs, preceptor & merchant, closed-door study, wandering shop, mystery draw), each run
// as its buttons call it on a new game with a founded school; then the checks they rest on.
public class HallsTests
{
    /// <summary>
    /// Every call goes to a component on the "Game" object. The argument, when given, is usually a
    /// scene path that stands for the button or row pressed.
    /// </summary>
    static void Call(string comp, string method, string arg = null) => UnityHost.Call("Game", comp, method, arg);
    /// <summary>
    /// The message panel collects messages across presses, so tests match text within it rather
    /// than compare the whole string.
    /// </summary>
    static string Msg => Play.Screen("Canvas/UI/ui_msg");
    /// <summary>
    /// Rows in the policy list are named by policy ID, so a path built here selects that policy.
    /// </summary>
    static string Policy(int id) => "Canvas/UI/ui_management/window/studyList/img_back/list/" + id;
    const string Ling = "Canvas/UI/ui_management/window/ling/img_back/";
    const string SkillUI = "Canvas/UI/ui_skill/window/img_back/skill/";
    /// <summary>
    /// Callers append "#" and an index to address one of several clones with the same name.
    /// </summary>
    const string Select = "Canvas/UI/ui_selectskill/window/scroll/grid/child(Clone)";

    // The school has learnt its first main skill and the disciples have been taught it.
    static int[] TaughtDisciples()
    {
        // StudyLevel 1 for skill 0 means the school has learnt its main skill. Each recruit then
        // gets skill 0 at level 0 in its main slot and its NewStudent flag cleared.
        GameData.Skill.StudyLevel[0] = 1;
        var pids = Play.Recruit();
        foreach (int p in pids) { GameData.Npc.Skill[0][p] = 0; GameData.Npc.SkillLevel[0][p] = 0; GameData.Npc.NewStudent[p] = 0; }
        return pids;
    }

    [Fact]
    public void PolicyResearchIsCancelledWithARefundOrFinishesUnlockingTheHerbGardenAndIsRevoked()
    {
        Play.NewSchool();
        Call("UI_Management", "OpenWindow");
        Call("UI_Management", "OpenWindow_PolicyList");
        Call("UI_Management", "SelectPolicy", Policy(5));
        long money = GameData.Player.Money;
        // The research cost is charged as soon as research starts.
        Call("UI_Management", "StudyPolicy");
        Assert.Equal(5, GameData.Management.StudyPolicyId);
        Assert.Equal(money - GameConfig.ManagementStudy.Cost[5], GameData.Player.Money);

        // CancelStudy is pressed three times. Afterwards the research is gone and the full cost is
        // back.
        for (int i = 0; i < 3; i++) Call("UI_Management", "CancelStudy");
        Assert.Equal(-1, GameData.Management.StudyPolicyId);
        Assert.Equal(money, GameData.Player.Money);
        Assert.Contains("取消研究了已返还研究花费的仙石", Msg);

        int herb = GameDefine.PolicyId_UnlockHerb;
        Call("UI_Management", "OpenWindow_PolicyList");
        Call("UI_Management", "SelectPolicy", Policy(herb));
        Call("UI_Management", "StudyPolicy");
        // Ticking for exactly the policy's NeedTime completes it. The event log then records the
        // unlock as in year 1.
        Play.Ticks((int)GameConfig.ManagementStudy.NeedTime[herb]);
        Assert.Equal(-1, GameData.Management.StudyPolicyId);
        Assert.Equal(1, GameData.Management.StudyFinishState[herb]);
        Assert.Equal("【第1年】 【草堂】已解锁", Base.GetEventRecord(1, 1));
        Call("UI_Herb", "OpenWindow");
        Assert.True(UnityHost.Find("Canvas/UI/ui_herb").activeSelf);
        Call("UI_Herb", "CloseWindow");
        Call("UI_Management", "OpenWindow_PolicyList");
        Call("UI_Management", "SelectPolicy", Policy(herb));
        Call("UI_Management", "CancelPolicy");                 // an unlock stays
        Assert.Equal(1, GameData.Management.StudyFinishState[herb]);
        // Policy 5 is marked done directly to show that an ordinary policy, unlike the unlock, is
        // revoked back to 0.
        GameData.Management.StudyFinishState[5] = 1;
        Call("UI_Management", "SelectPolicy", Policy(5));
        Call("UI_Management", "CancelPolicy");
        Assert.Equal(0, GameData.Management.StudyFinishState[5]);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void PolicyResearchIsRefusedWhenDoneExcludedLockedUnaffordableOrBusyAndRevokingWhenADependantIsDone()
    {
        Play.NewSchool();
        Call("UI_Management", "OpenWindow");
        Call("UI_Management", "OpenWindow_PolicyList");
        // With policy 5 done, the loop hits three refusals: 5 as already done, 6 as excluded by 5,
        // and 9 as needing a prerequisite not yet researched.
        GameData.Management.StudyFinishState[5] = 1;
        foreach (var (id, text) in new[] { (5, "已经研究完成了"), (6, "已经研究了互助互爱·一，所以不能研究独善其身·一"), (9, "需要先研究互助互爱·二") })
        {
            Call("UI_Management", "SelectPolicy", Policy(id));
            Call("UI_Management", "StudyPolicy");
            Assert.Contains(text, Msg);
        }
        // 100 stones is below the cost of policy 3. At 5000 the same policy starts, and it then
        // blocks policy 0 as another research in progress.
        GameData.Player.Money = 100;
        Call("UI_Management", "SelectPolicy", Policy(3));
        Call("UI_Management", "StudyPolicy");
        Assert.Contains("仙石不足", Msg);
        GameData.Player.Money = 5000;
        Call("UI_Management", "StudyPolicy");
        Call("UI_Management", "SelectPolicy", Policy(0));
        Call("UI_Management", "StudyPolicy");
        Assert.Contains("有正在研究的事务", Msg);
        Assert.Equal(3, GameData.Management.StudyPolicyId);

        // Policy 7 counts as done and depends on 5, so revoking 5 is refused and 5 stays done.
        GameData.Management.StudyFinishState[7] = 1;
        Call("UI_Management", "SelectPolicy", Policy(5));
        Call("UI_Management", "CancelPolicy");
        Assert.Contains("请先取消与之关联的政策", Msg);
        Assert.Equal(1, GameData.Management.StudyFinishState[5]);
    }

    [Fact]
    public void HeadsOrderFeedsTheChosenPillToTheDisciplesInRange()
    {
        Play.NewSchool();
        TaughtDisciples();
        // Item 27 is the pill in action group 1, as the label check at the end of this test shows.
        int pills = GameData.Player.OurItemsCount[27];
        Call("UI_Management", "OpenWindow");
        Call("UI_Management", "OpenWindow_Ling");
        // Group 1 picks the pill and the talent field sets the range. Ling_OnTalentChange is
        // called after the field is set, so the range uses the new value before the order runs.
        UnityHost.Set(Ling + "action/group/1", "true");
        UnityHost.Set(Ling + "range/talent", "4");
        Call("UI_Management", "Ling_OnTalentChange");
        Call("UI_Management", "Ling_Action");

        Assert.True(GameData.Player.OurItemsCount[27] < pills);
        Assert.Contains("掌门令已执行", Msg);
        Assert.Contains("纳元丹·一品\\n(" + GameData.Player.OurItemsCount[27] + ")", Play.Screen(Ling + "action"));
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void HeadsOrderNeedsAPillOwnedOfALevelInRangeAndSomeoneToTakeIt()
    {
        Play.NewSchool();
        Call("UI_Management", "OpenWindow");
        Call("UI_Management", "OpenWindow_Ling");
        // With no pill chosen the order stops first. Group 3's pill is then chosen while none is
        // owned.
        Call("UI_Management", "Ling_Action");
        Assert.Contains("先选一种丹药", Msg);
        UnityHost.Set(Ling + "action/group/3", "true");
        Call("UI_Management", "Ling_Action");
        Assert.Contains("丹药不足", Msg);
        UnityHost.Set(Ling + "action/group/1", "true");     // turns 3 off: one pill a time
        Call("UI_Management", "Ling_Action");
        // Pill 1 is owned, but no recruit knows a main skill, so the range holds no one who can
        // take it.
        Assert.EndsWith("所选范围弟子数量为0或弟子无法服药\n", Msg);
        UnityHost.Set(Ling + "action/group/3", "true");
        // One of item 29 is given to reach the level check for group 3's pill, which no disciple
        // in range can take.
        GameData.Player.OurItemsCount[29] = 1;
        Call("UI_Management", "Ling_Action");
        Assert.Contains("所选丹药等级过高，弟子无法服用", Msg);
    }

    [Fact]
    public void TheMainSkillChosenInTheHallIsLearntWhenItsTimeIsUp()
    {
        Play.NewSchool();
        Call("UI_Skill", "OpenWindow");
        // This opens the main-skill slot. Selecting the "#1" entry of the choice list starts
        // research of skill 1.
        Call("UI_Skill", "OpenWindow_ViewSkill", SkillUI + "skill_m/icon_back/icon");
        Call("UI_SelectSkill", "Select", Select + "#1");
        Assert.Equal(1, GameData.Skill.StudyAffairsId);
        // One tick updates the "studying" label. The remaining NeedTime of level 1, minus that
        // tick, finishes the research: level 1 is learnt and no research is active.
        Play.Ticks(1);
        Assert.Contains("正在研究：" + GameData.Skill.SkillName[1], Play.Screen(SkillUI + "studying"));

        Play.Ticks((int)GameConfig.Skill.NeedTime[1][0] - 1);
        Assert.Equal(1, GameData.Skill.StudyLevel[1]);
        Assert.Equal(-1, GameData.Skill.StudyAffairsId);
        Call("UI_Skill", "CloseWindow");
        Assert.False(UnityHost.Find("Canvas/UI/ui_skill").activeSelf);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void SkillChoicesAreLimitedAndAReplacedSkillPassesItsLevelOn()
    {
        Play.NewSchool();
        Call("UI_Skill", "OpenWindow");
        // The skill hall cannot be closed until a main skill is chosen.
        Call("UI_Skill", "CloseWindow");
        Assert.Contains("请先选择门派的主攻法", Msg);
        // Slot 2 of the secondary row is the ultimate skill, which needs two techniques researched
        // first.
        Call("UI_Skill", "OpenWindow_ViewSkill", SkillUI + "skill_s/icons/2/icon");
        Call("UI_SelectSkill", "Select", Select);
        Assert.Contains("需要先研究2种技法才能研究绝技", Msg);
        Call("UI_SelectSkill", "CloseWindow");
        Call("UI_Skill", "OpenWindow_ViewSkill", SkillUI + "skill_m/icon_back/icon");
        Call("UI_SelectSkill", "Select", Select);
        // Cancelling research of the first main skill leaves it at -1, not learnt.
        for (int i = 0; i < 3; i++) Call("UI_Skill", "CancelStudy");
        Assert.Equal(-1, GameData.Skill.StudyLevel[0]);

        // Skill 0 is set to level 1 and skill 3 to level 2. An upgrade of the main skill is then
        // running, and it blocks the replace.
        GameData.Skill.StudyLevel[0] = 1;
        GameData.Skill.StudyLevel[3] = 2;
        Call("UI_Skill", "OpenWindow");
        Call("UI_Skill", "OpenWindow_ViewSkill", SkillUI + "skill_m/icon_back/icon");
        Call("UI_SkillInfo", "Upgrade");
        Call("UI_Skill", "OpenWindow_ViewSkill", SkillUI + "skill_s/icons/0/icon");
        Call("UI_SkillInfo", "Replace");
        Assert.Contains("有正在研究的功法", Msg);
        Call("UI_SkillInfo", "CloseWindow");
        for (int i = 0; i < 3; i++) Call("UI_Skill", "CancelStudy");
        // Cancelling an upgrade keeps the level already learnt.
        Assert.Equal(1, GameData.Skill.StudyLevel[0]);

        Call("UI_Skill", "OpenWindow_ViewSkill", SkillUI + "skill_s/icons/0/icon");
        Call("UI_SkillInfo", "Replace");
        Call("UI_SelectSkill", "Select", Select);
        // Replacing skill 3 records skill 4, the first choice in the list, as its replacement.
        // After ReplaceSkillNeedTime ticks, skill 3 is dropped and skill 4 holds its level 2.
        Assert.Equal((3, 4), (GameData.Skill.ReplaceId, GameData.Skill.ReplaceToId));
        Play.Ticks((int)GameDefine.ReplaceSkillNeedTime);
        Assert.Equal((-1, 2), (GameData.Skill.StudyLevel[3], GameData.Skill.StudyLevel[4]));
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void ALessonStartsWithAHeadAndAnElderOfTheSkillHall()
    {
        Play.NewSchool();
        var pids = Play.Recruit();
        // The hall is checked for a head, then for at least one elder. Each is assigned directly
        // from the recruits after its refusal.
        Call("UI_Skill", "Lesson");
        Assert.Contains("没有首座，不能授道", Msg);
        GameData.Skill.HeadId = pids[0];
        Call("UI_Skill", "Lesson");
        Assert.Contains("长老少于1个，无法授道", Msg);
        GameData.Skill.ElderId[0] = pids[1];

        Call("UI_Skill", "Lesson");
        // The lesson starts behind a transition, so the run lasts the transition time plus 0.1 s
        // before the state is checked.
        UnityHost.Run(CATransition.AniType_Time + 0.1f);
        Assert.Equal(0, GameData.Skill.LessonState);
        Assert.Contains("开始授道，门内弟子修炼速度增快了", Msg);
        Call("UI_Skill", "Lesson");
        Assert.Contains("已经在授道了", Msg);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void TheForgeMakesATreasureFromMaterialsAndMoney()
    {
        Play.NewSchool();
        // The forge's policy is marked done and a head assigned directly, which skips the research
        // and the appointment.
        GameData.Management.StudyFinishState[GameDefine.PolicyId_UnlockWeaponMaker] = 1;
        GameData.WeaponMaker.HeadId = Play.Recruit()[0];
        Call("UI_WeaponMaker", "OpenWindow");
        Call("UI_WeaponMaker", "OpenWindow_MakeList");
        int material = GameData.Player.OurItemsCount[42];
        long money = GameData.Player.Money;
        var products = GameConfig.WeaponMaker.ProductId[0];
        int had = products.Sum(i => GameData.Player.OurItemsCount[i]);

        Call("UI_WeaponMaker", "Make");
        // Recipe 0 takes 3 of item 42 and 200 stones when the button is pressed. The product
        // arrives only after the transition has run.
        Assert.Equal(material - 3, GameData.Player.OurItemsCount[42]);
        Assert.Equal(money - 200, GameData.Player.Money);
        UnityHost.Run(CATransition.AniType_Time);
        // One item from recipe 0's product list is added, whichever it is. An event record is also
        // written.
        Assert.Equal(had + 1, products.Sum(i => GameData.Player.OurItemsCount[i]));
        Assert.NotEqual("", Base.GetEventRecord(3, 1));
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void TheForgeNeedsItsPolicyAHeadMaterialsMoneyAndFewLuckyCharms()
    {
        Play.NewSchool();
        Call("UI_WeaponMaker", "OpenWindow");
        Assert.Contains("请先在门派大殿中解锁", Msg);
        Assert.False(UnityHost.Find("Canvas/UI/ui_weaponmaker").activeSelf);
        // With policy 0 marked done, the window opens and the checks go on inside it.
        GameData.Management.StudyFinishState[0] = 1;
        Call("UI_WeaponMaker", "OpenWindow");
        Call("UI_WeaponMaker", "OpenWindow_MakeList");
        Call("UI_WeaponMaker", "Make");
        Assert.Contains("没有首座，无法炼制", Msg);
        GameData.WeaponMaker.HeadId = Play.Recruit()[0];
        Call("UI_WeaponMaker", "Make2");
        Assert.Contains("材料不足", Msg);
        // 15 materials get past the material check, but 999 stones is still short.
        GameData.Player.OurItemsCount[42] = 15;
        GameData.Player.Money = 999;
        Call("UI_WeaponMaker", "Make2");
        Assert.Contains("仙石不足", Msg);
        GameData.Player.OurItemsCount[48] = 20;
        // The loop presses the increase button one time more than the limit. That last press is
        // refused and the count stays at the limit.
        for (int i = 0; i <= GameDefine.WeaponMaker_LuckyItemLimit; i++) Call("UI_WeaponMaker", "ChangeLuckyItemCount", "true");
        Assert.Contains("每次最多使用10个", Msg);
        Assert.Equal(GameDefine.WeaponMaker_LuckyItemLimit, GameData.WeaponMaker.LuckyItemCount);
        // None of the refused attempts took materials.
        Assert.Equal(15, GameData.Player.OurItemsCount[42]);
    }

    [Fact]
    public void TheHerbGardenBrewsEveryFullBatchOfHerbs()
    {
        Play.NewSchool();
        GameData.Management.StudyFinishState[GameDefine.PolicyId_UnlockHerb] = 1;
        GameData.Herb.HeadId = Play.Recruit()[0];
        // Brewing takes herbs in batches of 2. From 5 herbs, two batches use 4 and leave 1, and
        // each batch yields at least one product.
        GameData.Player.OurItemsCount[43] = 5;
        var products = GameConfig.HerbRecipe.ProductId[0];
        int had = products.Sum(i => GameData.Player.OurItemsCount[i]);
        Call("UI_Herb", "OpenWindow");
        Call("UI_Herb", "HerbMake");
        Assert.Equal(1, GameData.Player.OurItemsCount[43]);
        UnityHost.Run(CATransition.AniType_Time);

        Assert.True(products.Sum(i => GameData.Player.OurItemsCount[i]) >= had + 2);
        Assert.Contains("炼丹完毕", Msg);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void TheHerbGardenNeedsAHeadHerbsTheLevelBeforeAndMoney()
    {
        Play.NewSchool();
        GameData.Management.StudyFinishState[GameDefine.PolicyId_UnlockHerb] = 1;
        Call("UI_Herb", "OpenWindow");
        Call("UI_Herb", "HerbMake");
        Assert.Contains("没有首座，无法炼丹", Msg);
        Call("UI_Herb", "OpenWindow_Upgrade");
        // Rows of the upgrade list are clones addressed by index. Entry 2 needs entry 1 unlocked
        // first.
        const string up = "Canvas/UI/ui_herb/window/img_back/upgradeList/img_back/scroll/grid/child(Clone)#";
        Call("UI_Herb", "UpgradeHerb", up + 1);
        Assert.Contains("没有首座，无法升级", Msg);
        GameData.Herb.HeadId = Play.Recruit()[0];
        Call("UI_Herb", "HerbMake");
        Assert.Contains("灵草不足2个，无法炼制", Msg);
        Call("UI_Herb", "UpgradeHerb", up + 2);
        Assert.Contains("请先解锁上一级", Msg);
        GameData.Player.Money = 100;
        // With a head but only 100 stones, the first upgrade is refused for money, and the herb
        // level stays at 0.
        Call("UI_Herb", "UpgradeHerb", up + 1);
        Assert.Contains("仙石不足", Msg);
        Assert.Equal(0, GameData.Herb.HerbUpgradeState);
    }

    [Fact]
    public void AHouseBuiltInTheAffairsHallLodgesFiveMoreDisciples()
    {
        Play.NewSchool();
        Call("UI_Department", "OpenWindow");
        long money = GameData.Player.Money;
        // The cost is charged once. A second press while the house is being built charges nothing
        // more.
        Call("UI_Department", "AddHouse");
        Assert.Equal(money - GameDefine.AddMaxStudentNum_Cost, GameData.Player.Money);
        Assert.Contains("开始建造了", Msg);
        Call("UI_Department", "AddHouse");
        Assert.Equal(money - GameDefine.AddMaxStudentNum_Cost, GameData.Player.Money);

        // After the build time the cap rises by 5, and the hall shows 15 places available.
        Play.Ticks((int)GameDefine.AddMaxStudentNum_NeedTime);
        Assert.Equal(GameDefine.InitMaxStudentNum + 5, GameData.Player.MaxStudentNum);
        Assert.Contains("可用：15", Play.Screen("Canvas/UI/ui_department/window/img_back/house"));
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void HousesAndTheArrayNeedMoneyAndStopAtTheirLimits()
    {
        Play.NewSchool();
        Call("UI_Department", "OpenWindow");
        GameData.Player.Money = 100;
        Call("UI_Department", "AddHouse");
        Call("UI_Department", "UpgradeZhen");
        // Both refusals land in the message panel, so the shortage text must appear twice.
        Assert.Equal(2, Msg.Split("仙石不足").Length - 1);
        GameData.Player.MaxStudentNum = GameDefine.MaxStudentNum;
        Call("UI_Department", "AddHouse");
        Assert.Contains("没地方建房子了", Msg);
        // The last index of the Life table is the top array level, so no further upgrade is
        // possible.
        GameData.Schools.ZhenLevel[0] = GameConfig.Zhen.Life.Length - 1;
        Call("UI_Department", "UpgradeZhen");
        Assert.Contains("已达到最高等级", Msg);
        Call("UI_Department", "RepairZhen");
        // No refused action started building, upgrading or repairing.
        Assert.Equal((0, 0), (GameData.Player.AddMaxStudentNum_State, GameData.Schools.ZhenState[0]));
    }

    [Fact]
    public void TheArrayIsUpgradedInItsTimeAndADamagedOneRepaired()
    {
        Play.NewSchool();
        Call("UI_Department", "OpenWindow");
        // State 1 marks an upgrade in progress. After NeedTime for level 1, the level is 1, the
        // state is back to 0 and life is refilled to Life[1].
        Call("UI_Department", "UpgradeZhen");
        Assert.Equal(1, GameData.Schools.ZhenState[0]);
        Play.Ticks((int)GameConfig.Zhen.NeedTime[1]);
        Assert.Equal((1, 0), (GameData.Schools.ZhenLevel[0], GameData.Schools.ZhenState[0]));
        Assert.Equal(GameConfig.Zhen.Life[1], GameData.Schools.ZhenLife[0]);

        // State 2 is set to make the array count as damaged. Repair moves it to state 3 and
        // charges RepairCost[2].
        GameData.Schools.ZhenState[0] = 2;
        long money = GameData.Player.Money;
        Call("UI_Department", "RepairZhen");
        Assert.Equal(3, GameData.Schools.ZhenState[0]);
        Assert.Equal(money - GameConfig.Zhen.RepairCost[2], GameData.Player.Money);
        Assert.Contains("开始修复了", Msg);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void ScoutsAreSentFromTheAffairsHallAndLeaveTheListOfThoseAtHome()
    {
        Play.NewSchool();
        var pids = Play.Recruit();
        const string slot = "Canvas/UI/ui_department/window/img_back/journalist/scroll/grid/child(Clone)#";
        Call("UI_Department", "OpenWindow");
        // Each slot opens the disciple list for itself. A scout already sent is left out of the
        // list for the next slot, so its row is null.
        Call("UI_Department", "ViewJournalist", slot + 0);
        Call("NpcList", "SelectNpc", Play.Row(pids[1]));
        Call("UI_Department", "ViewJournalist", slot + 1);
        Assert.Null(Play.Row(pids[1]));
        Call("NpcList", "SelectNpc", Play.Row(pids[2]));

        Assert.Equal(new[] { pids[1], pids[2] }, GameData.Player.Journalists);
        Assert.Equal(GameConfig.NpcState_Journalist, GameData.Npc.State[pids[1]]);
        // One tick is enough for the scouts' coverage to rise above 0%.
        Play.Ticks(1);
        Assert.DoesNotContain("覆盖范围：0%", Play.Screen("Canvas/UI/ui_department/window/img_back/journalist"));
        Assert.Empty(UnityHost.Errors);
    }

    // A monster affair: a disciple below its level is not listed, a weak one fails and is hurt, a strong one slays
    // the monster and earns the reward.
    [Fact]
    public void AnOutsideAffairIsTakenByADiscipleOfTheLevelItNeedsAndDoneByAStrongOne()
    {
        Play.NewSchool();
        var pids = Play.Recruit();
        int id = -1;
        // Time runs in steps of 60 ticks, up to 3000, until an affair is open in state 0. Any
        // affair that is not a monster affair is marked -1, so the search moves on to the next
        // one.
        for (int t = 0; t < 3000 && id < 0; t += 60)
        {
            Play.Ticks(60);
            id = GameData.Belief.State.IndexOf(0);
            if (id > -1 && GameData.Belief.Type[id] != 0) { GameData.Belief.State[id] = -1; id = -1; }   // only monster affairs
        }
        Assert.True(id > -1);
        int monster = GameData.Belief.MonsterId[id];
        Call("UI_Department", "OpenWindow");
        Call("UI_Department", "OpenWindow_Belief");
        const string row = "Canvas/UI/ui_department/window/ui_belief/window/list/scroll/grid/child(Clone)";
        Call("UI_Department", "OpenNpcListToDealAffair", row);
        // At the recruits' starting level, no one is listed for the affair. All recruits are then
        // raised to exactly the needed level.
        Assert.Null(Play.Row(pids[0]));
        foreach (int p in pids) GameData.Npc.Level[p] = GameDefine.Belief_NeedStudentLevel;
        // With 0 attack and 1 life, this disciple is sure to lose.
        GameData.Npc.Attack[pids[1]] = 0;
        GameData.Npc.MaxLife[pids[1]] = GameData.Npc.CurLife[pids[1]] = 1;
        Call("UI_Department", "OpenNpcListToDealAffair", row);
        Call("NpcList", "SelectNpc", Play.Row(pids[1]));

        Assert.Equal((1, pids[1]), (GameData.Belief.State[id], GameData.Belief.NpcId[id]));
        Assert.Equal(GameConfig.NpcState_Belief, GameData.Npc.State[pids[1]]);
        Assert.Contains(GameData.Npc.Name[pids[1]] + "已经前去处理了", Msg);
        // After 15 ticks the affair is in state 2, the disciple is hurt and back at study, and the
        // monster lives.
        Play.Ticks(15);
        Assert.Equal(2, GameData.Belief.State[id]);     // failed, waiting for another try
        Assert.True(BuffManager.IsNpcHaveBuff(pids[1], GameConfig.BuffType_Hurt));
        Assert.Equal(0, GameData.Npc.Death[monster]);
        Assert.Equal(GameConfig.NpcState_Study, GameData.Npc.State[pids[1]]);

        long money = GameData.Player.Money;
        // 100000 attack and life make the second disciple win within 40 ticks. The monster dies,
        // the affair is closed at -1, stones are paid, and the disciple returns unhurt.
        GameData.Npc.Attack[pids[2]] = GameData.Npc.MaxLife[pids[2]] = GameData.Npc.CurLife[pids[2]] = 100000;
        Call("UI_Department", "OpenNpcListToDealAffair", row);
        Call("NpcList", "SelectNpc", Play.Row(pids[2]));
        Play.Ticks(40);
        Assert.Equal(1, GameData.Npc.Death[monster]);
        Assert.Equal(-1, GameData.Belief.State[id]);   // done, rewarded
        Assert.True(GameData.Player.Money > money);
        Assert.False(BuffManager.IsNpcHaveBuff(pids[2], GameConfig.BuffType_Hurt));
        Assert.Equal(GameConfig.NpcState_Study, GameData.Npc.State[pids[2]]);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void NoDiscipleIsSentOnAnAffairWhileTheSchoolIsUnderAttack()
    {
        Play.NewSchool();
        // A nonzero enemy ID for school 0 means it is under attack. The disciple list is then
        // refused before it opens.
        GameData.Schools.EnemySchoolId[0] = 1;
        Call("UI_Department", "OpenWindow");
        Call("UI_Department", "OpenNpcListToDealAffair", "Canvas/UI/ui_department/window/ui_belief/window/list/scroll/grid/child");
        Assert.Contains("门派正在遭受攻击，先去抵御外敌吧", Msg);
        Assert.False(UnityHost.Find("Canvas/UI/npclist").activeSelf);
    }

    [Fact]
    public void APreceptorAndAMerchantAreAppointedAndTheMerchantSentToTrade()
    {
        Play.NewSchool();
        var pids = Play.Recruit();
        // Recruits are raised to the level that trade needs.
        foreach (int p in pids) GameData.Npc.Level[p] = GameDefine.BusinessNeedLevel;
        const string sushi = "Canvas/UI/ui_department/window/ui_sushi/window/";
        Call("UI_Department", "OpenWindow");
        Call("UI_Department", "OpenWindow_SuShi");
        // Sending trade with no merchant appointed is refused.
        Call("UI_Department", "GoToBusiness");
        Assert.Contains("先挑选一个弟子", Msg);
        // Each slot opens the disciple list. The row picked there fills slot 0 of the preceptors
        // or of the merchants, and appointing the merchant raises a tip.
        Call("UI_Department", "ViewGuoShi", sushi + "Exorcist/Exorcist01");
        Call("NpcList", "SelectNpc", Play.Row(pids[0]));
        Call("UI_Department", "ViewBusiness", sushi + "Business/Businessman01");
        Call("NpcList", "SelectNpc", Play.Row(pids[1]));
        Assert.Equal(pids[0], GameData.Exorcist.ExorcistId[0]);
        Assert.Equal(pids[1], GameData.Business.Businessman[0]);
        Assert.Contains(GameData.Npc.Name[pids[1]] + "准备去买卖灵药了", Play.Screen("Canvas/UI/tip"));

        long money = GameData.Player.Money;
        // Trade starts in state 1 and charges BusinessCost.
        Call("UI_Department", "GoToBusiness");
        Assert.Equal(1, GameData.Business.State);
        Assert.Equal(money - GameDefine.BusinessCost, GameData.Player.Money);
        Assert.Contains(GameData.Npc.Name[pids[1]] + "开始去买卖灵药了", Msg);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void ClosedDoorStudyAddsSkillProgressAfterEnoughClicksThenCoolsDown()
    {
        Play.NewSchool();
        int pid = TaughtDisciples()[0];
        Call("UI_CloseStudy", "OpenWindow");
        // Tips are cleared so the completion tip found later comes from this study.
        Play.CloseTips();
        Call("NpcList", "SelectNpc", Play.Row(pid));
        Assert.Contains(GameData.Npc.Name[pid], Play.Screen("Canvas/UI/ui_closestudy"));
        Call("UI_CloseStudy", "PointerDown");
        // The pointer stays down for one second longer than NeedClickCount clicks spaced
        // ClickCoolDown apart. That reaches the needed count and adds at least Effect[0] to skill
        // progress.
        UnityHost.Run(GameDefine.CloseStudy_NeedClickCount * GameDefine.CloseStudy_ClickCoolDown + 1);

        Assert.True(GameData.Npc.SkillProgress[0][pid] >= GameDefine.CloseStudy_Effect[0]);
        Assert.Contains(GameData.Npc.Name[pid] + "闭关修炼完成", Play.Screen("Canvas/UI/tip"));
        Assert.False(UnityHost.Find("Canvas/UI/ui_closestudy").activeSelf);
        // The pool is cooling down after a study, so reopening at once is refused.
        Call("UI_CloseStudy", "OpenWindow");
        Assert.Contains("聚灵池还没准备好", Msg);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void ClosedDoorStudyNeedsADiscipleWithTheMainSkillBelowTheSchoolsLevel()
    {
        Play.NewSchool();
        var pids = Play.Recruit();
        Call("UI_CloseStudy", "OpenWindow");
        Call("NpcList", "SelectNpc", Play.Row(pids[0]));
        Assert.Contains("该弟子还未学会主攻法，请先传授主攻法", Msg);
        // A disciple with only a secondary skill is not refused. The list opens their info window
        // instead.
        GameData.Npc.Skill[1][pids[2]] = 2;                 // a secondary skill, no main skill
        Call("UI_CloseStudy", "OpenWindow");
        Call("NpcList", "SelectNpc", Play.Row(pids[2]));
        Assert.Equal(pids[2], Play.Get<UI_NpcInfo>().PId);
        // Main skill at level 0 with the school also at level 0 leaves nothing to study, so the
        // study window stays closed.
        GameData.Npc.Skill[0][pids[1]] = 0;
        GameData.Npc.SkillLevel[0][pids[1]] = 0;
        GameData.Skill.StudyLevel[0] = 0;
        Call("UI_CloseStudy", "OpenWindow");
        Call("NpcList", "SelectNpc", Play.Row(pids[1]));
        Assert.Contains("主攻法已修炼到当前最高，不需要闭关", Msg);
        Assert.False(UnityHost.Find("Canvas/UI/ui_closestudy").activeSelf);
    }

    [Fact]
    public void TheWanderingShopSellsForGemsAndSendsAShortBuyerToTheShop()
    {
        Play.NewSchool();
        Call("UI_RandomShop", "OpenWindow");
        int gem = GameData.Player.Gem, count = GameData.Player.OurItemsCount[41];
        const string row = "Canvas/UI/ui_randomshop/window/img_back/scroll/grid/child(Clone)";
        // The first shop row sells Count[0] of item 41 for Price[0] gems.
        Call("UI_RandomShop", "Buy", row);
        Assert.Equal(gem - GameConfig.RandomShop.Price[0], GameData.Player.Gem);
        Assert.Equal(count + GameConfig.RandomShop.Count[0], GameData.Player.OurItemsCount[41]);
        Assert.Contains("购买成功", Msg);

        // With 10 gems the purchase is refused and the payment window opens, and no gems are
        // taken.
        GameData.Player.Gem = 10;
        Call("UI_RandomShop", "Buy", row);
        Assert.Contains("仙晶不足", Msg);
        Assert.True(UnityHost.Find("Canvas/UI/ui_pay").activeSelf);
        Assert.Equal(10, GameData.Player.Gem);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void TheMysteryDrawRewardsAfterItsCooldownAndTheSecondFindsADisciple()
    {
        Play.NewSchool();
        Call("UI_Mystery", "OpenWindow");
        // A new game starts with the draw on cooldown. Ticking ChouTime clears it.
        Call("UI_Mystery", "Chou");
        Assert.Contains("再等300秒方可探宝", Msg);
        Play.Ticks(GameDefine.ChouTime);
        int gem = GameData.Player.Gem;
        Call("UI_Mystery", "Chou");
        // The draw costs ChouCostGem. After the 2.1 s run the reward window is up and the cooldown
        // restarts at ChouTime.
        Assert.Equal(gem - GameDefine.ChouCostGem, GameData.Player.Gem);
        UnityHost.Run(2.1f);
        Assert.True(UnityHost.Find("Canvas/UI/ui_reward").activeSelf);
        Assert.Equal(GameDefine.ChouTime, GameData.Player.ChouLeftTime);
        Call("UI_Mystery", "Chou2");
        Assert.Contains("仙晶不足", Msg);

        // Gems are set to exactly the second draw's cost and the cooldown is cleared. The draw
        // then brings in one new disciple.
        GameData.Player.Gem = GameDefine.ChouCostGem2;
        GameData.Player.ChouLeftTime = 0;
        int students = GameData.GetStudentNum();
        Call("UI_Mystery", "Chou2");
        UnityHost.Run(2.1f);
        Assert.Equal(students + 1, GameData.GetStudentNum());
        Assert.Contains("在尘世寻得一名资质上佳的弟子", Play.Screen("Canvas/UI/tip"));
        Assert.Empty(UnityHost.Errors);
    }
}
