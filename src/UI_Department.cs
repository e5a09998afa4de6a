/*
 * Drives the department panel. Start caches child transforms under thisUI, OpenWindow rebuilds the
 * journalist slot rows and fills every section, and Update reruns RefreshUI each perWorldTime
 * seconds so the countdowns keep moving. The purchase handlers AddHouse, UpgradeZhen, RepairZhen
 * and GoToBusiness check their preconditions and Player.Money, charge through GameData.SetMoney,
 * set a new state value and then redraw. The ui_belief and ui_sushi sub-windows fill their rows on
 * open; belief rows are cloned from a template and destroyed on close. Slot clicks open
 * NpcInfoMenu for an assigned NPC or NpcList to pick one, and Refresh_NpcChanged rebuilds the
 * panel after a pick.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System;

public class UI_Department : MonoBehaviour
{
    public Transform thisUI;

    /// <summary>
    /// Scene object that carries the NpcInfoMenu, NpcList and UI_Record components this panel
    /// opens.
    /// </summary>
    public Transform Game;
    /// <summary>
    /// Index into GameData.Belief of the affair picked in OpenNpcListToDealAffair; being static, it
    /// stays readable from other classes after the NpcList opens.
    /// </summary>
    public static int SelectBeliefId;

    /// <summary>
    /// Section roots found once in Start; every Load and Refresh method reads them, so none of
    /// those may run before Start has cached them.
    /// </summary>
    private Transform headInfo;
    private Transform studentInfo;
    private Transform zhenInfo;
    private Transform journalistInfo;
    private Transform journalistList;
    private Transform recordInfo;
    private Transform affairInfo;
    private Transform ui_belief;
    private Transform beliefList;
    private Transform houseInfo;

    private Transform ui_sushi;



    /// <summary>
    /// NPC id last passed to OpenWindow_NpcInfoMenu; it stays -1 until an NPC is viewed.
    /// </summary>
    private int curPId = -1;

    public void OpenWindow()
    {
        // Old journalist rows are cleared first, because LoadJournalist always adds a full set and
        // a second open would otherwise duplicate them.
        DealWithData();

        LoadData();

        thisUI.gameObject.SetActive(true);
    }

    public void CloseWindow()
    {
        // Hides both sub-windows and destroys the belief rows, so the next OpenWindow_Belief
        // starts from an empty list.
        CloseWindow_Belief();
        CloseWindow_SuShi();

        thisUI.gameObject.SetActive(false);

        DealWithData();
    }

    private void LoadData()
    {
        LoadJournalist();

        LoadRecord();

        // RefreshUI also runs RefreshBelief, RefreshZhenInfo, RefreshHouseInfo and RefreshSuShi,
        // so those sections are drawn here too.
        RefreshUI();

        RefreshStudentInfo();

        LoadHouse();
    }

    private void DealWithData()
    {
        DeleteJournalist();
    }

    private void LoadHead()
    {
        string name = GameData.Head.Name;
        headInfo.Find("icon").GetComponent<Image>().sprite = GameLogic.Icons[GameDefine.HeadIconId];
        headInfo.Find("name").GetComponent<Text>().text = name;
    }

    private void LoadJournalist() 
    {
        // Always builds GameDefine.MaxJournalist rows, and slots past the end of
        // Player.Journalists get pId -1, which ViewJournalist treats as empty. With MaxJournalist
        // 4 and two journalists, rows 0 and 1 carry their ids and rows 2 and 3 carry -1.
        for (int i = 0; i < GameDefine.MaxJournalist; i++)
        {
            int pId = -1;
            if (GameData.Player.Journalists.Count > i)
            {
                pId = GameData.Player.Journalists[i];
            }

            // Find("child") reaches the template row, and Unity names clones with a (Clone)
            // suffix, so new rows are never mistaken for the template.
            Transform each = Instantiate(journalistList.Find("child"));
            each.SetParent(journalistList, false);
            // ID is the slot index that ViewJournalist reads; ID2 keeps the NPC id.
            each.GetComponent<OptionData>().ID = i;
            each.GetComponent<OptionData>().ID2 = pId;
            Base.SetNpcHeadIcon(pId, each.Find("icon"));
            each.gameObject.SetActive(true);
        }
    }

    private void DeleteJournalist()
    {
        // Rows whose ID is -99 are kept, and every row made by LoadJournalist has an ID from 0 up,
        // so all of those go. Destroy is deferred to the end of the frame, which is why removing
        // children inside this foreach does not disturb the loop.
        foreach (Transform each in journalistList)
        {
            int id = each.GetComponent<OptionData>().ID;
            if (id != -99)
            {
                Destroy(each.gameObject);
            }
        }
    }

    private void LoadHouse()
    {
        houseInfo.Find("btn_add/cost").GetComponent<Text>().text = GameDefine.AddMaxStudentNum_Cost.ToString();
    }

    private void RefreshHouseInfo()
    {
        // By default the buy button shows and the countdown is hidden. State 1, set by AddHouse,
        // swaps the two, and reaching the cap hides the button as well.
        bool btnAdd = true;
        bool time = false;
        if (GameData.Player.AddMaxStudentNum_State == 1)
        {
            btnAdd = false;
            time = true;
            houseInfo.Find("time").GetComponent<Text>().text = string.Format(LanguageBase.GetString(752), Base.GetCountdown(GameData.Player.AddMaxStudentNum_LeftTime));
        }
        if (GameData.Player.MaxStudentNum >= GameDefine.MaxStudentNum)
        {
            btnAdd = false;
            houseInfo.Find("tip_max").gameObject.SetActive(true);
        }

        houseInfo.Find("btn_add").gameObject.SetActive(btnAdd);
        houseInfo.Find("time").gameObject.SetActive(time);
        // Shows the current students and the free places left; for example, 12 students with
        // MaxStudentNum 15 fills the format with 12 and 3.
        houseInfo.Find("num").GetComponent<Text>().text = string.Format(LanguageBase.GetString(753), GameData.GetStudentNum(), GameData.Player.MaxStudentNum - GameData.GetStudentNum());
    }

    public void AddHouse()
    {
        // A build that is already running ends the call silently, with no message.
        if (GameData.Player.AddMaxStudentNum_State == 1)
        {
            return;
        }

        if (GameData.Player.MaxStudentNum >= GameDefine.MaxStudentNum)
        {
            GameTip.SystemMsg(LanguageBase.GetString(754));         //"没地方建房子了"
            return;
        }
        int cost = GameDefine.AddMaxStudentNum_Cost;
        if (GameData.Player.Money < cost)
        {
            GameTip.SystemMsg(LanguageBase.GetString(755));         //"仙石不足"
            return;
        }
        // Money is charged before the state changes; the countdown in RefreshHouseInfo reads the
        // AddMaxStudentNum_LeftTime set here.
        GameData.SetMoney(-cost);
        GameData.Player.AddMaxStudentNum_State = 1;
        GameData.Player.AddMaxStudentNum_LeftTime = GameDefine.AddMaxStudentNum_NeedTime;

        GameTip.SystemMsg(LanguageBase.GetString(756));        //"施工开始"

        RefreshUI();
    }

    public void OpenWindow_NpcInfoMenu(int pid)
    {
        curPId = pid;
        Game.GetComponent<NpcInfoMenu>().OpenWindow(curPId);
    }

    public void ViewHead()
    {
    }

    public void ViewJournalist(GameObject obj)
    {
        // ID is the slot index from LoadJournalist. The NPC id is read again from
        // Player.Journalists rather than from ID2, so it reflects the current list.
        int index = obj.GetComponent<OptionData>().ID;
        int pId = -1;
        if (GameData.Player.Journalists.Count > index)
        {
            pId = GameData.Player.Journalists[index];
        }

        if (pId > -1)
        {
            OpenWindow_NpcInfoMenu(pId);
        }
        else
        {
            // An empty slot opens NpcList with 8, 0 and a -1, -1 pair.
            Game.GetComponent<NpcList>().OpenWindow(8, 0, new int[] { -1, -1 });
        }
    }

    public void Refresh_NpcChanged()
    {
        // Runs after an NPC assignment changes: it rebuilds the journalist rows, refills the sushi
        // slots and then redraws every section.
        DeleteJournalist();
        LoadJournalist();

        LoadSuShi();

        RefreshUI();
    }

    public void UpgradeZhen()
    {
        // Only ZhenState 0 allows an upgrade; any other state returns with no message.
        if (GameData.Schools.ZhenState[0] != 0)
        {
            return;
        }

        // Levels are zero-based and Zhen.Life has one entry per level, so its last index is the
        // top level. With five Life entries, level 4 is the cap, and at level 2 the next upgrade
        // costs Cost[3] and takes NeedTime[3].
        int level = GameData.Schools.ZhenLevel[0];
        if (level >= GameConfig.Zhen.Life.Length - 1)
        {
            GameTip.SystemMsg(LanguageBase.GetString(761));        //"本校区阵法已到达最高级"
            return;
        }
        int cost = GameConfig.Zhen.Cost[level + 1];
        if (GameData.Player.Money < cost)
        {
            GameTip.SystemMsg(LanguageBase.GetString(755));        //"仙石不足"
            return;
        }
        GameData.SetMoney(-cost);
        // State 1 makes RefreshZhenInfo hide the upgrade button and show the ZhenUpgrade_LeftTime
        // countdown.
        GameData.Schools.ZhenState[0] = 1;
        GameData.Player.ZhenUpgrade_LeftTime = GameConfig.Zhen.NeedTime[level + 1];

        GameTip.SystemMsg(LanguageBase.GetString(756));        //"施工开始"

        RefreshUI();
    }

    public void RepairZhen()
    {
        // Repair is only possible from state 2 and moves it to state 3, which RefreshZhenInfo
        // shows as a status label.
        if (GameData.Schools.ZhenState[0] != 2)
            return;

        int level = GameData.Schools.ZhenLevel[0];
        // The repair cost is indexed by level + 1, the same offset the upgrade cost uses.
        int money = GameConfig.Zhen.RepairCost[level + 1];
        if (GameData.Player.Money < money)
        {
            GameTip.SystemMsg(LanguageBase.GetString(755));         //"仙石不足"
            return;
        }

        GameData.SetMoney(-money);
        GameData.Schools.ZhenState[0] = 3;

        GameTip.SystemMsg(LanguageBase.GetString(762));            //"修复开始"

        RefreshUI();
    }

    public void RefreshZhenInfo()
    {
        int level = GameData.Schools.ZhenLevel[0];       //系由0开始计算，但等级系统由1开始计算
        // Each flag decides one widget's visibility; they are set from ZhenState and the level,
        // then applied together after the checks.
        bool levelup = true;
        bool repair = false;
        bool speedup = false;
        bool time = false;
        bool state = false;
        bool max = false;
        //先判断是否升级和修复状态
        int st = GameData.Schools.ZhenState[0];
        // State 1 shows the upgrade countdown, plus a speed-up button while AdViewMark[2] is 0.
        // States 2, 3 and 5 block upgrading and show the repair button or a state label, and any
        // other state leaves upgrading enabled.
        if (st == 1)
        {
            levelup = false;
            time = true;
            zhenInfo.Find("time").GetComponent<Text>().text = string.Format(LanguageBase.GetString(763), Base.GetCountdown(GameData.Player.ZhenUpgrade_LeftTime));
            if (GameData.Player.AdViewMark[2] == 0)
            {
                speedup = true;
            }
        }
        else if (st == 2)
        {
            levelup = false;
            repair = true;
            zhenInfo.Find("btn_repair/cost").GetComponent<Text>().text = GameConfig.Zhen.RepairCost[level + 1].ToString();
        }
        else if (st == 3)
        {
            levelup = false;
            state = true;
            zhenInfo.Find("state").GetComponent<Text>().text = LanguageBase.GetString(764);      //"修复中"
        }
        else if (st == 5)
        {
            levelup = false;
            state = true;
            zhenInfo.Find("state").GetComponent<Text>().text = LanguageBase.GetString(765);      //"敌人进攻中"
        }

        // At the top level the cost lookup is skipped, since Cost[level + 1] would point past the
        // last level.
        if (level >= GameConfig.Zhen.Life.Length - 1)
        {
            levelup = false;
            max = true;
        }
        else
        {
            zhenInfo.Find("btn_levelup/cost").GetComponent<Text>().text = GameConfig.Zhen.Cost[level + 1].ToString();
        }

        bool tip1 = false;      //升级是否提示          阵法状态符合可升级时，当仙石足够时，为true
        // The upgrade button's tip only appears when upgrading is allowed and Money covers the
        // next cost.
        if (levelup == true)
        {
            if (GameData.Schools.ZhenLevel[0] < GameConfig.Zhen.Life.Length - 1)
            {
                if (GameData.Player.Money >= GameConfig.Zhen.Cost[1 + GameData.Schools.ZhenLevel[0]])     //这里阵法取等级而不用UI上显示的等级是因为UI上显示的等级数字总是比阵法等级大1
                {
                    tip1 = true;
                }
            }
        }
        //显示界面
        zhenInfo.Find("btn_levelup").gameObject.SetActive(levelup);
        zhenInfo.Find("btn_levelup/tip").gameObject.SetActive(tip1);
        zhenInfo.Find("btn_speedup").gameObject.SetActive(speedup);
        zhenInfo.Find("btn_repair").gameObject.SetActive(repair);
        zhenInfo.Find("time").gameObject.SetActive(time);
        zhenInfo.Find("state").gameObject.SetActive(state);

        //等级、状态
        zhenInfo.Find("level/num").GetComponent<Text>().text = (level + 1).ToString();

        zhenInfo.Find("tip_max").gameObject.SetActive(max);

        //显示阵法数据
        string effectStr = "0";
        string attackStr = "0";

        // At level -1 both figures stay "0" and the upkeep tip is left as it was. Otherwise the
        // effect shows the remaining life and its share of the level maximum: life 150 of 200
        // gives "150(75.00%)".
        if (level > -1)
        {
            effectStr = string.Format("{0}({1}%)", GameData.Schools.ZhenLife[0], (((float)GameData.Schools.ZhenLife[0] / GameConfig.Zhen.Life[level]) * 100).ToString("f2"));
            attackStr = GameConfig.Zhen.Attack[level].ToString();

            zhenInfo.Find("tip_cost").GetComponent<Text>().text = string.Format(LanguageBase.GetString(856), GameConfig.Zhen.MaintainCost[level]);
            zhenInfo.Find("tip_cost").gameObject.SetActive(true);
        }

        zhenInfo.Find("att/effect/num").GetComponent<Text>().text = effectStr;
        zhenInfo.Find("att/attack/num").GetComponent<Text>().text = attackStr;
    }

    public void RefreshStudentInfo()
    {
        // Shows the VIP students against GameDefine.MaxVip, then the plain student count.
        string vipStr = string.Format(LanguageBase.GetString(766), GameData.GetVipStudent().Count, GameDefine.MaxVip);
        studentInfo.Find("student_vip/num").GetComponent<Text>().text = vipStr;
        studentInfo.Find("student_e/num").GetComponent<Text>().text = GameData.GetStudentNum().ToString();
    }

    public void RefreshUI()
    {
        // RefreshUI is the periodic redraw called from Update, so every countdown and counter set
        // here moves with world time.
        studentInfo.Find("btn_select/time").GetComponent<Text>().text = Base.GetCountdown(GameData.Player.SelectStudentTime);
        affairInfo.Find("belief/num").GetComponent<Text>().text = Base.GetSchoolNewBeliefCount().ToString();

        journalistInfo.Find("coverage").GetComponent<Text>().text = LanguageBase.GetString(194) + GameData.GetAllJournalistEffect().ToString() + "%";      //总覆盖率
        
        RefreshBelief();
        RefreshZhenInfo();
        RefreshHouseInfo();
        RefreshSuShi();

        // The select button's tip appears once SelectStudentTime has reached zero or less.
        if (GameData.Player.SelectStudentTime > 0f)
        {
            studentInfo.Find("btn_select/tip").gameObject.SetActive(false);
        }
        else
        {
            studentInfo.Find("btn_select/tip").gameObject.SetActive(true);
        }
    }

    public void LoadRecord()
    {
        // The main record passes 0 and 2 to Base.GetEventRecord, and OpenWindow_Record opens the
        // full list with the same 0.
        string new0 = Base.GetEventRecord(0, 2);
        recordInfo.Find("new").GetComponent<Text>().text = new0;
    }

    public void OpenWindow_Record()
    {
        Game.GetComponent<UI_Record>().OpenWindow(0);
    }

    public void LoadSuShiRecord()
    {
        string new0 = Base.GetEventRecord(5, 4);
        ui_sushi.Find("window/record/new").GetComponent<Text>().text = new0;
    }

    public void OpenWindow_SuShiRecord()
    {
        Game.GetComponent<UI_Record>().OpenWindow(5);
    }

    public void OpenWindow_Belief()
    {
        // Belief data sits in parallel lists that share one index. Only entries whose State is not
        // -1 get a row, and each row's ID is that index, which RefreshBelief and
        // OpenNpcListToDealAffair read.
        for (int i = 0; i < GameData.Belief.Info.Count; i++)
        {
            if (GameData.Belief.State[i] != -1)
            {
                int type = GameData.Belief.Type[i];

                Transform each = Instantiate(beliefList.Find("child"));
                each.SetParent(beliefList, false);
                each.GetComponent<OptionData>().ID = i;

                each.Find("icon").GetComponent<Image>().sprite = GameLogic.Icons[GameDefine.Belief_TypeIconId[type]];
                each.Find("info").GetComponent<Text>().text = GameData.Belief.Info[i];

                each.gameObject.SetActive(true);
            }
        }

        // Fills in the state text, reward and buttons on the rows just built.
        RefreshBelief();

        ui_belief.gameObject.SetActive(true);
    }

    private string GetBeliefState(int beliefId)
    {
        // States 0 and 2 format a ValidTime countdown and state 1 names the NPC in Belief.NpcId;
        // any other state gives an empty string.
        string state = string.Empty;
        int st = GameData.Belief.State[beliefId];
        if (st == 0)
        {
            state = string.Format(LanguageBase.GetString(767), Base.GetCountdown(GameData.Belief.ValidTime[beliefId]));
        }
        else if (st == 1)
        {
            state = string.Format(LanguageBase.GetString(768), GameData.Npc.Name[GameData.Belief.NpcId[beliefId]]);
        }
        else if (st == 2)
        {
            state = string.Format(LanguageBase.GetString(769), Base.GetCountdown(GameData.Belief.ValidTime[beliefId]));
        }
        return state;
    }

    public void RefreshBelief()
    {
        // tip_none stays shown only if no row with a live belief is found.
        bool tip1 = true;
        foreach (Transform each in beliefList)
        {
            int id = each.GetComponent<OptionData>().ID;
            // Rows with a negative ID are skipped.
            if (id > -1)
            {
                if (GameData.Belief.State[id] != -1)
                {
                    tip1 = false;
                    
                    int state = GameData.Belief.State[id];

                    each.Find("state").GetComponent<Text>().text = GetBeliefState(id);

                    int type = GameData.Belief.Type[id];
                    int level = GameData.Belief.Level[id];
                    // The reward shows the midpoint of the two bounds in Belief_Award for this
                    // level; for example, 100 and 200 show 150.
                    each.Find("reward/num").GetComponent<Text>().text = ((GameDefine.Belief_Award[level][0] + GameDefine.Belief_Award[level][1]) / 2).ToString();

                    bool time = false;
                    bool deal = false;
                    // States 0 and 2 show the deal button, while state 1 shows a LeftTime
                    // countdown instead.
                    if (state == 0)          //派发状态
                    {
                        deal = true;
                    }
                    else if (state == 1)          //处理中状态
                    {
                        each.Find("time").GetComponent<Text>().text = Base.GetCountdown(GameData.Belief.LeftTime[id]);
                        time = true;
                    }
                    else if (state == 2)          //解决状态
                    {
                        deal = true;
                    }

                    each.Find("time").gameObject.SetActive(time);
                    each.Find("btn_deal").gameObject.SetActive(deal);
                }
                else
                {
                    // A belief whose State has become -1 since the list was built loses its row
                    // here.
                    Destroy(each.gameObject);
                }
            }
        }

        ui_belief.Find("window/tip_none").gameObject.SetActive(tip1);
    }

    public void CloseWindow_Belief()
    {
        ui_belief.gameObject.SetActive(false);
        foreach (Transform each in beliefList)
        {
            int id = each.GetComponent<OptionData>().ID;
            // Rows with ID -99 are kept, the same rule DeleteJournalist uses.
            if (id != -99)
            {
                Destroy(each.gameObject);
            }
        }
    }

    public void OpenNpcListToDealAffair(GameObject obj)
    {
        // Staff can't be sent while EnemySchoolId[0] holds a school id.
        if (GameData.Schools.EnemySchoolId[0] > -1)
        {
            string str = LanguageBase.GetString(823);      //"本校正在受到敌人的进攻，无法派遣员工"
            GameTip.SystemMsg(str);
            return;
        }

        // The belief index comes from the row ID set in OpenWindow_Belief.
        SelectBeliefId = obj.GetComponent<OptionData>().ID;
        Game.GetComponent<NpcList>().OpenWindow(3, 0, new int[] { -1, -1 });
    }

    public void OpenWindow_SuShi()
    {
        // Slot contents are written before the window shows and the counters after it.
        LoadSuShi();
        LoadSuShiRecord();

        ui_sushi.gameObject.SetActive(true);

        RefreshSuShi();
    }

    private void LoadSuShi()
    {
        // ID2 mirrors each slot's assigned NPC id, and the level labels show the names of the
        // levels each exorcist slot requires.
        ui_sushi.Find("window/Exorcist/Exorcist01").GetComponent<OptionData>().ID2 = GameData.Exorcist.ExorcistId[0];
        ui_sushi.Find("window/Exorcist/Exorcist02").GetComponent<OptionData>().ID2 = GameData.Exorcist.ExorcistId[1];
        Base.SetNpcHeadIcon(GameData.Exorcist.ExorcistId[0], ui_sushi.Find("window/Exorcist/Exorcist01/icon"));
        Base.SetNpcHeadIcon(GameData.Exorcist.ExorcistId[1], ui_sushi.Find("window/Exorcist/Exorcist02/icon"));
        ui_sushi.Find("window/Exorcist/Exorcist01/level").GetComponent<Text>().text = LanguageBase.GetString(GameConfig.Level.NameId[GameDefine.ExorcistNeedLevel[0]]);
        ui_sushi.Find("window/Exorcist/Exorcist02/level").GetComponent<Text>().text = LanguageBase.GetString(GameConfig.Level.NameId[GameDefine.ExorcistNeedLevel[1]]);

        ui_sushi.Find("window/Business/Businessman01").GetComponent<OptionData>().ID2 = GameData.Business.Businessman[0];
        Base.SetNpcHeadIcon(GameData.Business.Businessman[0], ui_sushi.Find("window/Business/Businessman01/icon"));
    }

    public void RefreshSuShi()
    {
        bool exTime = false;
        bool busTime = false;
        bool btnSuShang = false;
        // The exorcist countdown shows while either of the two slots holds an NPC.
        if (GameData.Exorcist.ExorcistId[0] > -1 || GameData.Exorcist.ExorcistId[1] > -1)
        {
            exTime = true;
            ui_sushi.Find("window/Exorcist/time").GetComponent<Text>().text = string.Format(LanguageBase.GetString(924), Base.GetCountdown(GameData.Exorcist.LeftTime));
        }
        if (GameData.Business.State == 1)
        {
            busTime = true;
            ui_sushi.Find("window/Business/time").GetComponent<Text>().text = string.Format(LanguageBase.GetString(925), Base.GetCountdown(GameData.Business.LeftTime));
        }

        // Business state 0 shows the start button and its cost. State 1, set by GoToBusiness,
        // hides the button and shows the LeftTime countdown instead.
        if (GameData.Business.State == 0)
        {
            btnSuShang = true;
            ui_sushi.Find("window/Business/btn_business/cost/num").GetComponent<Text>().text = GameDefine.BusinessCost.ToString();

            bool tip = false;
            // The tip marks the button as usable only when Money covers BusinessCost and a
            // businessman is assigned, the same two checks GoToBusiness makes.
            if (GameData.Player.Money >= GameDefine.BusinessCost && GameData.Business.Businessman[0] > -1)
            {
                tip = true;
            }
            ui_sushi.Find("window/Business/btn_business/tip").gameObject.SetActive(tip);
        }

        ui_sushi.Find("window/Business/btn_business").gameObject.SetActive(btnSuShang);

        ui_sushi.Find("window/Exorcist/time").gameObject.SetActive(exTime);
        ui_sushi.Find("window/Business/time").gameObject.SetActive(busTime);
    }

    public void CloseWindow_SuShi()
    {
        ui_sushi.gameObject.SetActive(false);
    }

    public void ViewGuoShi(GameObject obj)
    {
        int index = obj.GetComponent<OptionData>().ID;
        // Negative IDs are ignored; otherwise the ID indexes ExorcistId directly.
        if (index < 0)
            return;

        int pId = GameData.Exorcist.ExorcistId[index];
        if (pId > -1)
        {
            OpenWindow_NpcInfoMenu(pId);
        }
        else
        {
            // An empty slot opens NpcList with 12, 0 and the slot index plus its required level,
            // while ViewBusiness passes 12, 1.
            Game.GetComponent<NpcList>().OpenWindow(12, 0, new int[] { index, GameDefine.ExorcistNeedLevel[index] });
        }
    }

    public void ViewBusiness(GameObject obj)
    {
        int index = obj.GetComponent<OptionData>().ID;
        if (index < 0)
            return;

        int pId = GameData.Business.Businessman[index];
        if (pId > -1)
        {
            OpenWindow_NpcInfoMenu(pId);
        }
        else
        {
            Game.GetComponent<NpcList>().OpenWindow(12, 1, new int[] { index, GameDefine.BusinessNeedLevel });
        }
    }

    public void GoToBusiness()
    {
        // Any negative id counts as no businessman assigned.
        if (GameData.Business.Businessman[0] <= -1)
        {
            GameTip.SystemMsg(LanguageBase.GetString(926));        //"请先选择商人"
            return;
        }

        int cost = GameDefine.BusinessCost;
        if (GameData.Player.Money < cost)
        {
            GameTip.SystemMsg(LanguageBase.GetString(755));        //"仙石不足"
            return;
        }

        GameData.SetMoney(-cost);

        // State 1 makes RefreshSuShi swap the button for a countdown.
        GameData.Business.State = 1;

        string str = string.Format(LanguageBase.GetString(927), GameData.Npc.Name[GameData.Business.Businessman[0]]);
        GameTip.SystemMsg(str);         //"xxx奔赴商会"

        RefreshSuShi();
    }



    // Use this for initialization
    void Start()
    {
        // Paths are relative to thisUI, except beliefList, which is looked up under ui_belief, so
        // ui_belief must be found first.
        headInfo = thisUI.Find("window/img_back/head");
        studentInfo = thisUI.Find("window/img_back/student");
        zhenInfo = thisUI.Find("window/img_back/zhen");
        journalistInfo = thisUI.Find("window/img_back/journalist");
        journalistList = thisUI.Find("window/img_back/journalist/scroll/grid");
        recordInfo = thisUI.Find("window/img_back/record");
        affairInfo = thisUI.Find("window/img_back/affair");
        ui_belief = thisUI.Find("window/ui_belief");
        beliefList = ui_belief.Find("window/list/scroll/grid");
        houseInfo = thisUI.Find("window/img_back/house");
        ui_sushi = thisUI.Find("window/ui_sushi");
    }

    float timekeeping = 0;

    // Update is called once per frame
    void Update()
    {
        // Adds up frame time and redraws once per GameDefine.perWorldTime. Resetting to 0 drops
        // any overshoot, so with a limit of 1.0 and frames of 0.3 the redraw comes at 1.2 seconds.
        timekeeping += Time.deltaTime;

        if (timekeeping >= GameDefine.perWorldTime)
        {
            timekeeping = 0;

            RefreshUI();
        }
    }
}
