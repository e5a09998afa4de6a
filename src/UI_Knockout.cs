/*
 * Shows a four-stage knockout bracket (round1, round2, round3, final) built from the
 * GameData.Event knockout lists, with a countdown for the current stage that refreshes every
 * GameDefine.perWorldTime while the window is open. While KnockoutLeftTime is above the first time
 * point, an empty round-one slot opens the character list for enrolment. In that same period, an
 * enrolled own character (School 0) opens a small select panel to view or withdraw it; other
 * characters open their info window. Start resolves the child nodes and must run before
 * OpenWindow.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 天下第一排行界面层
/// </summary>
public class UI_Knockout : MonoBehaviour
{
    public Transform thisUI;
    public Transform Game;
    Transform ui_select;
    Transform round1;
    Transform round2;
    Transform round3;
    Transform roundfinal;
    Transform Info;

    /// <summary>
    /// Character picked for the select panel; ViewNpc and CancelSelect read it.
    /// </summary>
    private int curPId = -1;
    float timekeeping;

    // Use this for initialization
    void Start()
    {
        ui_select = thisUI.Find("window/img_back/select");
        round1 = thisUI.Find("window/img_back/round1");
        round2 = thisUI.Find("window/img_back/round2");
        round3 = thisUI.Find("window/img_back/round3");
        roundfinal = thisUI.Find("window/img_back/final");
        Info = thisUI.Find("window/img_back/info");
    }

    // Update is called once per frame
    void Update()
    {
        if (!this.thisUI.gameObject.activeSelf) return;

        timekeeping += Time.deltaTime;
        if (timekeeping >= GameDefine.perWorldTime) { timekeeping = 0; RefreshUI(); }
    }

    //打开界面
    public void OpenWindow()
    {
        LoadData();
        this.thisUI.gameObject.SetActive(true);
    }

    //关闭界面
    public void CloseWindow()
    {
        this.thisUI.gameObject.SetActive(false);
        DealWithData();
    }

    void LoadData()
    {
        thisUI.Find("window/img_back/reward/icon").GetComponent<Image>().sprite = GameLogic.Icons[GameConfig.Item.IconId[Base.GetKnockoutRewardItemId()]];

        RefreshNpcList();
        RefreshUI();
    }

    void DealWithData()
    {

    }

    //点击NPC图标
    public void ClickNpcIcon(GameObject obj)
    {
        // CreateClone sets the ID: -1 for an empty round-one slot, -2 for an empty later slot, and
        // otherwise a character index.
        int _id = obj.GetComponent<OptionData>().ID;

        if (_id < -1)
            return;

        if (_id == -1)
        {
            // Enrolment is open only while KnockoutLeftTime is above the first time point.
            if (GameData.Event.KnockoutLeftTime <= GameDefine.Knockout_RoundTimePoint[0])
            {
                return;
            }
            // Counts own characters (School 0) already in round one. For example, with a limit of
            // 3 and 3 entries, an empty slot click does nothing.
            int joined_num = 0;
            for (int j = 0; j < GameData.Event.KnockoutNpcList_Round1.Count; j++)
            {
                var value = GameData.Event.KnockoutNpcList_Round1[j];
                if (GameData.Npc.School[value] == 0)
                {
                    joined_num++;
                }
            }
            if (joined_num >= GameDefine.KnockoutCondition_JoinCount)
            {
                return;
            }
            Game.GetComponent<NpcList>().OpenWindow(9, -1, new int[] { -1, -1 });  //打开npc列表
        }

        if (_id > -1)
        {
            // Own characters before the first time point get the select panel; every other case
            // opens the info window.
            if (GameData.Npc.School[_id] == 0 && GameData.Event.KnockoutLeftTime > GameDefine.Knockout_RoundTimePoint[0])
            {
                curPId = _id;
                OpenWindow_Select();
            }
            else
            {
                Game.GetComponent<UI_NpcInfo>().OpenWindow2(_id);
            }
        }
    }

    //打开modle选择界面
    public void OpenWindow_Select()
    {
        ui_select.gameObject.SetActive(true);
    }

    //关闭modle选择界面
    public void CloseWindow_Select()
    {
        ui_select.gameObject.SetActive(false);
    }
    //查看角色详细
    public void ViewNpc()
    {
        Game.GetComponent<UI_NpcInfo>().OpenWindow2(curPId);
        CloseWindow_Select();
    }
    //撤销选中
    public void CancelSelect()
    {
        // Once enrolment has closed, nothing is withdrawn and the panel just closes. Otherwise the
        // first matching round-one entry is removed and the character is set back to study state.
        if (GameData.Event.KnockoutLeftTime <= GameDefine.Knockout_RoundTimePoint[0])
        {
            CloseWindow_Select();
            return;
        }
        for (int i = 0; i < GameData.Event.KnockoutNpcList_Round1.Count; i++)
        {
            if (GameData.Event.KnockoutNpcList_Round1[i] == curPId)
            {
                GameData.Event.KnockoutNpcList_Round1.RemoveAt(i);
                GameData.Npc.State[curPId] = GameConfig.NpcState_Study;
                break;
            }
        }
        RefreshNpcList();
        RefreshUI();
        CloseWindow_Select();
    }

    //查看奖励
    public void ViewReward()
    {
        Game.GetComponent<UI_ItemInfo>().OpenWindow_T(Base.GetKnockoutRewardItemId());
    }

    void DeleteOldClone(Transform list)
    {
        // Rows with ID -99 are kept, so the template each list clones from must carry it.
        foreach (Transform item in list)
        {
            var node = item.GetComponent<OptionData>().ID;
            if (node != -99)
            {
                Destroy(item.gameObject);
            }
        }
    }

    //根据list生成角色头像
    // list[0]:round1 list[1]:round2 list[2]:round3 list[3]:final
    void CreateClone(Transform list, List<int> npclist, int index)
    {
        // Always creates Knockout_RoundNpcCount[index] slots, whatever the list length, and
        // entries beyond that count are not shown. For example, with 8 slots and 5 round-one
        // entries, slots 5 to 7 get -1 and can be clicked to enrol.
        for (int i = 0; i < GameDefine.Knockout_RoundNpcCount[index]; i++)
        {
            Transform child = Instantiate(list.Find("child"));
            child.SetParent(list, false);
            int npc = -1;
            if (i < npclist.Count)
            {
                npc = npclist[i];
                Base.SetNpcHeadIcon(npc, child.Find("icon"));
                child.Find("name").GetComponent<Text>().text = Base.GetKnockoutStudentName(npc);
            }
            else if (index > 0)
            {
                npc = -2;
            }
            child.GetComponent<OptionData>().ID = npc;
            child.gameObject.SetActive(true);
        }
    }

    public void RefreshNpcList()
    {
        // Each list is cleared before it is rebuilt, so repeated calls do not stack duplicate
        // rows.
        DeleteOldClone(round1);
        CreateClone(round1, GameData.Event.KnockoutNpcList_Round1, 0);

        DeleteOldClone(round2);
        CreateClone(round2, GameData.Event.KnockoutNpcList_Round2, 1);

        DeleteOldClone(round3);
        CreateClone(round3, GameData.Event.KnockoutNpcList_Round3, 2);

        DeleteOldClone(roundfinal);
        CreateClone(roundfinal, GameData.Event.KnockoutNpcList_Final, 3);
    }

    public void RefreshUI()
    {
        //计时
        int left = GameData.Event.KnockoutLeftTime;
        int[] timepoint = GameDefine.Knockout_RoundTimePoint;
        string str = string.Empty;
        // Thresholds are checked from index 0 to 3, and the first one that left exceeds picks text
        // 942 to 945, with a countdown of left minus that threshold. For example, with points
        // {300,200,100,0} and left 250, text 943 shows 50. Past all four thresholds, text 946 is
        // shown.
        if (left > timepoint[0])
        {
            str = string.Format(LanguageBase.GetString(942), Base.GetCountdown(left - timepoint[0]));
        }
        else if (left > timepoint[1])
        {
            str = string.Format(LanguageBase.GetString(943), Base.GetCountdown(left - timepoint[1]));
        }
        else if (left > timepoint[2])
        {
            str = string.Format(LanguageBase.GetString(944), Base.GetCountdown(left - timepoint[2]));
        }
        else if (left > timepoint[3])
        {
            str = string.Format(LanguageBase.GetString(945), Base.GetCountdown(left - timepoint[3]));
        }
        else
        {
            str = LanguageBase.GetString(946);
        }
        Info.Find("state").GetComponent<Text>().text = str;
    }
}
