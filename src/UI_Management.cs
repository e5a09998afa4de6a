/*
 * Drives the sect management window: the head and elder slots, the policy currently being studied,
 * the policy list, the event record, and a panel that spends one kind of item on many eligible
 * disciples at once. Start must run first, because it caches every child transform the other
 * methods use. Each open rebuilds the cloned rows from GameData, and each close destroys them
 * again, so rows never pile up between visits. While the window is visible, Update calls RefreshUI
 * on a timer, which in turn refreshes the study progress shown in the policy list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Management : MonoBehaviour
{
    /// <summary>
    /// Static flag that is true only while Ling_Action runs its item-use loop, so other code can
    /// tell these uses apart from normal ones; Start and the end of that loop reset it.
    /// </summary>
    public static bool LingState = false;

    public Transform thisUI;

    public Transform Game;

    private Transform headInfo;

    private Transform elderInfo;

    private Transform policyInfo;

    private Transform elderList;

    private Transform UI_Policy;

    private Transform studyList;

    private Transform recordInfo;

    private Transform UI_Ling;

    private Transform UI_Ling_Action;

    private Transform UI_Ling_Range_Talent;

    private Transform UI_Ling_Range_Level;

    /// <summary>
    /// Seconds since the last timed RefreshUI; Update sets it back to 0 each time it reaches
    /// GameDefine.perWorldTime.
    /// </summary>
    private float timekeeping = 0f;

    private int Index = 101; // 表示长老的界面序号

    private int curPId = -1;

    /// <summary>
    /// Policy id picked in the list panel, -1 until the list is first opened; SelectPolicy_,
    /// StudyPolicy and CancelPolicy all read it.
    /// </summary>
    private int selectPolicyId = -1;

    /// <summary>
    /// Number of CancelStudy presses so far; the study is only cancelled once this reaches
    /// maxCancelCount, and it goes back to 0 on close or when no study is running.
    /// </summary>
    private int cancelCount = 0;

    private int maxCancelCount = 3;

    public void OpenWindow()
    {
        // Clears any elder rows left from before, so that LoadElder does not add a second set.
        DealWithData();

        LoadData();
        thisUI.gameObject.SetActive(true);
        GuideTip.CloseGuideTip(3);
    }

    public void CloseWindow()
    {
        CloseWindow_PolicyList();
        CloseWindow_Ling();
        thisUI.gameObject.SetActive(false);

        // Removes the cloned elder rows on close, so the next OpenWindow starts from the template
        // alone.
        DealWithData();
        cancelCount = 0;
    }

    private void LoadData()
    {
        LoadHead();
        LoadElder();
        LoadPolicy();
        LoadRecord();
        RefreshUI();
    }

    private void DealWithData()
    {
        DeleteElder();
    }

    private void LoadHead()
    {
        // Only the first entry of HeadId is shown as the head.
        string headName = GameData.Npc.Name[GameData.Schools.HeadId[0]];
        headInfo.Find("name").GetComponent<Text>().text = headName;

        Base.SetNpcHeadIcon(GameData.Schools.HeadId[0], headInfo.Find("back_icon/icon"));
    }

    private void LoadElder()
    {
        // Makes one row for each elder slot by cloning the "child" template; a slot whose id is -1
        // is empty and keeps the placeholder name.
        for (int i = 0; i < GameData.Management.ElderId.Length; i++)
        {
            int id = GameData.Management.ElderId[i];

            Transform tempT = UnityEngine.Object.Instantiate(elderList.Find("child"));
            tempT.SetParent(elderList, false);
            // ID holds the slot index and ID2 the NPC id; ViewElder reads the slot index and looks
            // the NPC up again in ElderId.
            tempT.GetComponent<OptionData>().ID = i;
            tempT.GetComponent<OptionData>().ID2 = id;

            string name = "无";
            Base.SetNpcHeadIcon(id, tempT.Find("icon"));
            if (id > -1)
            {
                name = GameData.Npc.Name[id];
            }
            tempT.Find("name").GetComponent<Text>().text = name;
            tempT.gameObject.SetActive(true);
        }
    }

    private string GetSpeedup(int type)
    {
        string text = string.Empty;
        // Returns an empty string unless the speed-up is above 0; a value of 0.25 becomes "25" in
        // the formatted text.
        float sp = GameData.GetNpcManagementSpeedUp(type);
        if (sp > 0)
        {
            text = string.Format(LanguageBase.GetString(951), (sp * 100f).ToString("f0"));
        }
        return text;
    }

    private void DeleteElder()
    {
        // Rows whose OptionData ID is -99 are kept, so the template survives. Rows cloned by
        // LoadElder have IDs of 0 and up, so they are always destroyed.
        foreach (Transform tempT in elderList)
        {
            int id = tempT.GetComponent<OptionData>().ID;
            if (id != -99)
            {
                UnityEngine.Object.Destroy(tempT.gameObject);
            }
        }
    }

    private void RefreshElder()
    {
        DeleteElder();
        LoadElder();
    }

    public void OpenWindow_NpcInfoMenu(int pid)
    {
        curPId = pid;
        Game.GetComponent<NpcInfoMenu>().OpenWindow(curPId);
    }

    public void ViewHead()
    {

    }

    public void ViewElder(GameObject obj)
    {
        int i = obj.GetComponent<OptionData>().ID;
        // An occupied slot opens that NPC's info menu, while an empty slot (-1) opens the NPC list
        // so a pick can be made for it.
        int id = GameData.Management.ElderId[i];
        if (id > -1)
        {
            OpenWindow_NpcInfoMenu(id);
        }
        else
        {
            Game.GetComponent<NpcList>().OpenWindow(2, Index, new int[2] { -1, -1 });
        }
    }

    public void Refresh_NpcChanged()
    {
        // Called after an NPC change elsewhere; it rebuilds the head and elder rows and the timed
        // values without rebuilding the policy panel.
        LoadHead();
        DeleteElder();
        LoadElder();
        RefreshUI();
    }

    private void LoadPolicy()
    {
        // Shows the icon, name and description of the study in progress, or the no-study tip when
        // StudyPolicyId is -1 or less.
        if (GameData.Management.StudyPolicyId > -1)
        {
            int id = GameData.Management.StudyPolicyId;
            policyInfo.Find("studying/icon").GetComponent<Image>().sprite = GameLogic.Icons[GameConfig.ManagementStudy.IconId[id]];
            policyInfo.Find("studying/name").GetComponent<Text>().text = LanguageBase.GetString(GameConfig.ManagementStudy.NameId[id]);
            policyInfo.Find("studying/info").GetComponent<Text>().text = LanguageBase.GetString(GameConfig.ManagementStudy.InfoId[id]);
            policyInfo.Find("studying").gameObject.SetActive(true);
            policyInfo.Find("tip_nostudy").gameObject.SetActive(false);
        }
        else
        {
            policyInfo.Find("studying").gameObject.SetActive(false);
            policyInfo.Find("tip_nostudy").gameObject.SetActive(true);
        }
    }

    public void RefreshUI()
    {
        elderInfo.Find("speedup").GetComponent<Text>().text = GetSpeedup(1);
        bool canSpeedUp = false;
        if (GameData.Management.StudyPolicyId > -1)
        {
            float need = GameConfig.ManagementStudy.NeedTime[GameData.Management.StudyPolicyId];
            float leftTime = GameData.Management.StudyPolicyLeftTime;
            // Progress fraction is the time already spent over the time needed. For example,
            // NeedTime 100 with 25 left gives 0.75.
            policyInfo.Find("studying/progress/Slider").GetComponent<Slider>().value = (need - leftTime) / need;
            policyInfo.Find("studying/progress/value").GetComponent<Text>().text = Base.GetCountdown(leftTime);

            policyInfo.Find("studying").gameObject.SetActive(true);
            policyInfo.Find("tip_nostudy").gameObject.SetActive(false);
            policyInfo.Find("btn_cancel").gameObject.SetActive(true);

            // The speed-up button appears only while a study runs and AdViewMark[1] is 0;
            // CancelStudy sets that mark back to 0.
            if (GameData.Player.AdViewMark[1] == 0)
            {
                canSpeedUp = true;
            }
        }
        else
        {
            policyInfo.Find("studying").gameObject.SetActive(false);
            policyInfo.Find("tip_nostudy").gameObject.SetActive(true);
            policyInfo.Find("btn_cancel").gameObject.SetActive(false);
        }
        policyInfo.Find("btn_speedup").gameObject.SetActive(canSpeedUp);

        headInfo.Find("Energy/num").GetComponent<Text>().text = GameData.Head.Energy.ToString() + "/" + GameDefine.Head_MaxEnergy.ToString();

        RefreshPolicyList();
    }

    public void OpenWindow_PolicyList()
    {
        // Policy 1 is selected by default the first time the list opens; later openings keep the
        // last selection.
        if (selectPolicyId == -1)
        {
            selectPolicyId = 1;
        }

        foreach (Transform tempT in studyList)
        {
            int id = 0;
            // Only children named with a numeric policy id are filled in. Every marker is turned
            // off here, and SelectPolicy_ then turns on the one for selectPolicyId.
            if (int.TryParse(tempT.name, out id))
            {
                tempT.Find("icon").GetComponent<Image>().sprite = GameLogic.Icons[GameConfig.ManagementStudy.IconId[id]];
                tempT.Find("name").GetComponent<Text>().text = LanguageBase.GetString(GameConfig.ManagementStudy.NameId[id]);

                tempT.Find("select").gameObject.SetActive(false);
                if (GameData.Management.StudyFinishState[id] == 1)
                {
                    tempT.Find("lock").gameObject.SetActive(false);
                }
                else
                {
                    tempT.Find("lock").gameObject.SetActive(true);
                }
            }
        }
        SelectPolicy_();
        RefreshPolicyList();
        UI_Policy.gameObject.SetActive(true);
        GuideTip.CloseGuideTip(4); // 关闭爱策界面引导
    }

    public void CloseWindow_PolicyList()
    {
        UI_Policy.gameObject.SetActive(false);
    }

    public void CancelStudy()
    {
        // A cancel with no study running only resets the press counter.
        if (GameData.Management.StudyPolicyId <= -1)
        {
            cancelCount = 0;
            return;
        }
        cancelCount++;
        // With maxCancelCount 3, the first press reports 2 presses left, the second reports 1, and
        // the third cancels.
        if (cancelCount < maxCancelCount)
        {
            string tip = string.Format(LanguageBase.GetString(952), maxCancelCount - cancelCount);
            GameTip.SystemMsg(tip);
            return;
        }
        int cost = GameConfig.ManagementStudy.Cost[GameData.Management.StudyPolicyId];
        string tip2 = string.Empty;
        if (cost > 0)
        {
            // Passes the positive cost to SetMoney, the opposite sign of the deduction made in
            // StudyPolicy, and adds the extra tip text.
            GameData.SetMoney(cost);
            tip2 = LanguageBase.GetString(953);
        }
        GameData.Management.StudyPolicyId = -1;
        GameData.Management.StudyPolicyLeftTime = -1f;
        GameTip.SystemMsg(LanguageBase.GetString(954) + tip2);
        cancelCount = 0;
        // Closing and reopening rebuilds every panel from the cleared study state; CloseWindow
        // also resets cancelCount.
        CloseWindow();
        OpenWindow();
        GameData.Player.AdViewMark[1] = 0;
    }

    private void RefreshPolicyList()
    {
        int curPlicy = GameData.Management.StudyPolicyId;
        if (curPlicy > -1)
        {
            string studyName = LanguageBase.GetString(GameConfig.ManagementStudy.NameId[curPlicy]);
            string studyState = GetPolicyStudyState();
            float leftTime = GameData.Management.StudyPolicyLeftTime;
            float needTime = GameConfig.ManagementStudy.NeedTime[curPlicy];
            // Percent done is shown with one decimal. For example, NeedTime 120 with 30 left gives
            // "75.0".
            string desc = string.Format(LanguageBase.GetString(955), studyName, studyState, ((needTime - leftTime) / needTime * 100).ToString("f1"));
            UI_Policy.Find("img_back/studying/desc").GetComponent<Text>().text = desc;
            UI_Policy.Find("img_back/studying").gameObject.SetActive(true);
        }
        else
        {
            UI_Policy.Find("img_back/studying").gameObject.SetActive(false);
        }
    }

    private string GetPolicyStudyState()
    {
        string desc = LanguageBase.GetString(956);
        // Fraction done picks the state text: above 0.7 uses 957, above 0.5 uses 958, and anything
        // else keeps 956. For example, NeedTime 100 with 40 left gives 0.6, which selects 958.
        float percent = 1 - GameData.Management.StudyPolicyLeftTime / GameConfig.ManagementStudy.NeedTime[GameData.Management.StudyPolicyId];

        if (percent > 0.7f)
        {
            desc = LanguageBase.GetString(957);
        }
        else if (percent > 0.5f)
        {
            desc = LanguageBase.GetString(958);
        }

        return desc;
    }

    public void SelectPolicy(GameObject obj)
    {
        int preSelectId = selectPolicyId;
        // The clicked object's name is the policy id. The previous marker is looked up by its old
        // id and turned off before the new one is marked.
        if (!int.TryParse(obj.name, out selectPolicyId))
        {
            return;
        }
        studyList.Find(preSelectId.ToString()).Find("select").gameObject.SetActive(false);
        SelectPolicy_();
    }

    private void SelectPolicy_()
    {
        studyList.Find(selectPolicyId.ToString()).Find("select").gameObject.SetActive(true);
        UI_Policy.Find("img_back/info/desc").GetComponent<Text>().text = LanguageBase.GetString(GameConfig.ManagementStudy.InfoId[selectPolicyId]);

        // A finished policy shows the unlocked view, with a cancel button only if CanCancel is 1;
        // an unfinished one shows the locked view with its cost.
        if (GameData.Management.StudyFinishState[selectPolicyId] == 1)
        {
            UI_Policy.Find("img_back/info/lock").gameObject.SetActive(false);
            UI_Policy.Find("img_back/info/unlock").gameObject.SetActive(true);
            if (GameConfig.ManagementStudy.CanCancel[selectPolicyId] == 1)
            {
                UI_Policy.Find("img_back/info/unlock/btn_cancel").gameObject.SetActive(true);
            }
            else
            {
                UI_Policy.Find("img_back/info/unlock/btn_cancel").gameObject.SetActive(false);
            }
        }
        else
        {
            UI_Policy.Find("img_back/info/lock/cost/num").GetComponent<Text>().text = GameConfig.ManagementStudy.Cost[selectPolicyId].ToString();
            UI_Policy.Find("img_back/info/lock").gameObject.SetActive(true);
            UI_Policy.Find("img_back/info/unlock").gameObject.SetActive(false);
        }
    }

    public void StudyPolicy()
    {
        if (GameData.Management.StudyPolicyId > -1)
        {
            GameTip.SystemMsg(LanguageBase.GetString(959));
            return;
        }

        int curId = selectPolicyId;
        // Checks run in this order: no study in progress, policy not already finished, no finished
        // policy in conflict, prerequisite met, and enough money.
        if (GameData.Management.StudyFinishState[curId] == 1)
        {
            // 已解锁，不能学习
            GameTip.SystemMsg(LanguageBase.GetString(960));
            return;
        }

        int studiedId = -1;
        for (int i = 0; i < GameData.Management.StudyFinishState.Count; i++)
        {
            // A finished policy whose EffectType equals the selected policy's ExclusionType blocks
            // the study; the first one found is named in the tip.
            if (GameData.Management.StudyFinishState[i] == 1 && GameConfig.ManagementStudy.ExclusionType[curId] == GameConfig.ManagementStudy.EffectType[i])
            {
                studiedId = i;
                break;
            }
        }
        if (studiedId > -1)
        {
            string tip = string.Format(LanguageBase.GetString(961), LanguageBase.GetString(GameConfig.ManagementStudy.NameId[studiedId]), LanguageBase.GetString(GameConfig.ManagementStudy.NameId[curId]));
            GameTip.SystemMsg(tip);
            return;
        }

        if (!Base.IsFrontPolicyUnlock(curId))
        {
            string tip = string.Format(LanguageBase.GetString(962), Base.GetFrontPolicyName(curId));
            GameTip.SystemMsg(tip);
            return;
        }

        int cost = GameConfig.ManagementStudy.Cost[curId];
        // Money is checked and taken only when the cost is above 0, so free policies skip both
        // steps.
        if (cost > 0)
        {
            if (GameData.Player.Money < cost)
            {
                GameTip.SystemMsg(LanguageBase.GetString(755));
                return;
            }
            GameData.SetMoney(-cost);
        }

        // Starting a study sets the remaining time to the full NeedTime; Update then refreshes the
        // progress on its timer.
        GameData.Management.StudyPolicyId = curId;
        GameData.Management.StudyPolicyLeftTime = GameConfig.ManagementStudy.NeedTime[curId];

        CloseWindow_PolicyList();
        LoadPolicy();
        RefreshUI();
        GuideTip.CloseGuideTip(5); // 关闭开始爱策引导
    }

    public void CancelPolicy()
    {
        // Only policies marked CanCancel 1 can be reset.
        if (GameConfig.ManagementStudy.CanCancel[selectPolicyId] != 1)
        {
            return;
        }

        bool isFit = true;
        // The cancel is refused if any finished, cancellable policy lists the selected one in its
        // FrontUnlock entries. The break only leaves the inner loop, but one match is enough to
        // set isFit false.
        for (int i = 0; i < GameConfig.ManagementStudy.FrontUnlock.Length; i++)
        {
            if (GameData.Management.StudyFinishState[i] == 1 && GameConfig.ManagementStudy.CanCancel[i] == 1)
            {
                for (int j = 0; j < GameConfig.ManagementStudy.FrontUnlock[i].Length; j++)
                {
                    if (GameConfig.ManagementStudy.FrontUnlock[i][j] == selectPolicyId)
                    {
                        isFit = false;
                        break;
                    }
                }
            }
        }
        if (!isFit)
        {
            GameTip.SystemMsg(LanguageBase.GetString(963));
            return;
        }

        // Marks the policy unfinished again, then closes and reopens the list to redraw the locks
        // and the selection.
        GameData.Management.StudyFinishState[selectPolicyId] = 0;
        CloseWindow_PolicyList();
        OpenWindow_PolicyList();
    }

    public void LoadRecord()
    {
        string tempStr = Base.GetEventRecord(1, 2);

        recordInfo.Find("new").GetComponent<Text>().text = tempStr;
    }

    public void OpenWindow_Record()
    {
        Game.GetComponent<UI_Record>().OpenWindow(1);
    }

    #region 灵魂碎片处理
    public void OpenWindow_Ling()
    {
        LoadLingInfo();
        Ling_OnTalentChange();
        Ling_OnLevelChange();

        UI_Ling.gameObject.SetActive(true);
    }

    public void CloseWindow_Ling()
    {
        // Destroys the action toggles made by LoadLingInfo and keeps the -99 template, matching
        // DeleteElder.
        foreach (Transform tempT in UI_Ling_Action)
        {
            int id = tempT.GetComponent<OptionData>().ID;
            if (id != -99)
            {
                UnityEngine.Object.Destroy(tempT.gameObject);
            }
        }

        UI_Ling.gameObject.SetActive(false);
    }

    private void LoadLingInfo()
    {
        for (int i = 0; i < GameDefine.LingItems.Length; i++)
        {
            int id = GameDefine.LingItems[i];

            Transform tempT = UnityEngine.Object.Instantiate(UI_Ling_Action.Find("child"));
            tempT.SetParent(UI_Ling_Action, false);
            tempT.GetComponent<OptionData>().ID = id;
            // Each toggle is named by its index into LingItems, which Ling_Action parses back into
            // actionId.
            tempT.name = i.ToString();

            tempT.Find("Label").GetComponent<Text>().text = $"{LanguageBase.GetString(GameConfig.Item.NameId[id])}\n({GameData.Player.OurItemsCount[id]})";
            tempT.gameObject.SetActive(true);
        }
    }

    public void Ling_OnTalentChange()
    {
        // The talent slider must lie in 0 to 4 and is shown counting from 1; values outside that
        // range leave the label as it was.
        int talentId = (int)UI_Ling_Range_Talent.GetComponent<Slider>().value;
        if (talentId < 0 || talentId > 4)
        {
            return;
        }
        UI_Ling_Range_Talent.Find("Text").GetComponent<Text>().text = string.Format(LanguageBase.GetString(1272), talentId + 1);
    }

    public void Ling_OnLevelChange()
    {
        int levelId = (int)UI_Ling_Range_Level.GetComponent<Slider>().value;
        if (levelId < 0 || levelId > 12)
        {
            return;
        }
        UI_Ling_Range_Level.Find("Text").GetComponent<Text>().text = string.Format(LanguageBase.GetString(1273), LanguageBase.GetString(GameConfig.Level.NameId[levelId]));
    }

    public void Ling_Action()
    {
        int actionId = -1;
        int talentId = (int)UI_Ling_Range_Talent.GetComponent<Slider>().value;
        int levelId = (int)UI_Ling_Range_Level.GetComponent<Slider>().value;
        // Takes the name of an active toggle, and the last one wins if several are on. A name that
        // fails to parse leaves actionId at 0, as int.TryParse does.
        foreach (Toggle tempT in UI_Ling_Action.GetComponent<ToggleGroup>().ActiveToggles())
        {
            int.TryParse(tempT.name, out actionId);
        }
        if (actionId == -1)
        {
            GameTip.SystemMsg(LanguageBase.GetString(1256));
            return;
        }
        // Fails quietly when the index, the talent or the level is outside the range the sliders
        // and LingItems allow.
        if(actionId < 0 || actionId > GameDefine.LingItems.Length - 1)
        {
            return;
        }
        if (talentId < 0 || talentId > 4)
        {
            return;
        }
        if (levelId < 0 || levelId > 12)
        {
            return;
        }

        int itemId = GameDefine.LingItems[actionId];
        if (GameData.Player.OurItemsCount[itemId] <= 0)
        {
            GameTip.SystemMsg(LanguageBase.GetString(1275));
            return;
        }
        int itemLevel = GameConfig.Item.Level[itemId];
        // The level slider must reach at least the item's own level.
        if (itemLevel > levelId)
        {
            GameTip.SystemMsg(LanguageBase.GetString(1255));
            return;
        }

        List<int> npcId = new List<int>();
        // Candidates are living NPCs with School 0 other than the head, with Talent below the
        // upper bound of the chosen talent band and Level at most levelId.
        for (int i = 0; i < GameData.Npc.Name.Count; i++)
        {
            if (GameData.Npc.School[i] == 0 && GameData.Npc.Death[i] == 0 && i != GameData.Schools.HeadId[0] && GameData.Npc.Talent[i] < GameDefine.StudentTalentRange_Normal_All[talentId][1] && GameData.Npc.Level[i] <= levelId)
            {
                // Action 0 skips NPCs under the medicine cooldown buff; other actions need Level
                // at least itemLevel.
                if(actionId == 0)
                {
                    if (!BuffManager.IsNpcHaveBuff(i, GameConfig.BuffType_MedicineCoolDown))
                    {
                        npcId.Add(i);
                    }
                }
                else
                {
                    if (GameData.Npc.Level[i] >= itemLevel)
                    {
                        npcId.Add(i);
                    }
                }
            }
        }
        if(npcId.Count == 0)
        {
            GameTip.SystemMsg(LanguageBase.GetString(1274));
            return;
        }

        LingState = true;
        bool useDone = true;
        // The first pass gives action 0 items only to injured candidates and gives other items to
        // everyone while stock lasts. For action 0 the loop ends after one pass; for other actions
        // a second pass runs, and the loop repeats only while some NpcUseItem call in that pass
        // returns true and stock remains.
        while (useDone && GameData.Player.OurItemsCount[itemId] > 0)
        {
            for(int i = 0; i < npcId.Count; i++)
            {
                int tempId = npcId[i];
                if (GameData.Player.OurItemsCount[itemId] > 0)
                {
                    if(actionId == 0)
                    {
                        if (BuffManager.IsNpcHaveBuff(tempId, GameConfig.BuffType_Injury))
                        {
                            ItemManager.NpcUseItem(tempId, itemId);
                        }
                    }
                    else
                    {
                        ItemManager.NpcUseItem(tempId, itemId);
                    }
                }
                else
                {
                    break;
                }
            }

            useDone = false;
            if(actionId > 0)
            {
                foreach (int tempId in npcId)
                {
                    if (GameData.Player.OurItemsCount[itemId] > 0 && ItemManager.NpcUseItem(tempId, itemId))
                    {
                        useDone = true;
                    }
                }
            }
        }

        LingState = false;
        GameTip.SystemMsg(LanguageBase.GetString(1267));
        // Rebuilds the panel so the toggle labels show the new item counts.
        CloseWindow_Ling();
        OpenWindow_Ling();
    }
    #endregion

    // Use this for initialization
    void Start()
    {
        // Caches the panel transforms by path; every other method depends on them, so none may run
        // before Start.
        headInfo = thisUI.Find("window/img_back/head");
        elderInfo = thisUI.Find("window/img_back/elder");
        policyInfo = thisUI.Find("window/img_back/policy");
        elderList = thisUI.Find("window/img_back/elder/scroll/grid");
        UI_Policy = thisUI.Find("window/studyList");
        studyList = thisUI.Find("window/studyList/img_back/list");
        recordInfo = thisUI.Find("window/img_back/record");
        UI_Ling = thisUI.Find("window/ling");
        UI_Ling_Action = thisUI.Find("window/ling/img_back/action/group");
        UI_Ling_Range_Talent = thisUI.Find("window/ling/img_back/range/talent");
        UI_Ling_Range_Level = thisUI.Find("window/ling/img_back/range/level");
        LingState = false;
    }

    // Update is called once per frame
    void Update()
    {
        // A hidden window skips refreshing, and its timer does not advance.
        if (!thisUI.gameObject.activeSelf)
        {
            return;
        }

        timekeeping += Time.deltaTime;
        if (timekeeping >= GameDefine.perWorldTime)
        {
            // The timer is reset to 0 and not reduced by the interval, so any time beyond the
            // interval is dropped.
            timekeeping = 0;

            RefreshUI();
        }
    }
}
