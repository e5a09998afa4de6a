/*
 * Runs the setup window for a school trial that needs GameDefine.SchoolDreamland_NpcCount members.
 * OpenWindow first checks that a study stage is finished and that the trial is open, then builds
 * one empty slot row for each member. Clicking an empty slot opens NpcList in mode 4, and the pick
 * comes back through SelectNpc, which marks the NPC NpcState_SchoolDreamland; clicking a filled
 * slot puts its NPC back into NpcState_Study. StartEvent needs every slot filled before it passes
 * the ids to GameLogic, and closing the window without starting puts the chosen NPCs back into
 * study.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_SchoolDreamland : MonoBehaviour
{
    public Transform thisUI;
    public Transform Game;

    Transform CurInfo;
    Transform npcList;

    /// <summary>
    /// One entry per slot, with -1 meaning empty; each index matches a row's OptionData.ID.
    /// </summary>
    List<int> List_NpcId = new List<int>();

    float timekeeping;

    /// <summary>
    /// The slot waiting for an NpcList pick; SelectNpc writes into it.
    /// </summary>
    int selectIndex;

    // 出战
    bool start;

    // 打开窗口 
    public void OpenWindow()
    {
        // 奇门修习需要完成
        if (GameData.Management.StudyFinishState[2] != 1)
        {
            GameTip.SystemMsg(LanguageBase.GetString(933));
            return;
        }

        // 镇派试炼未开始
        if (GameData.Event.SchoolDreamland_State == 0)
        {
            GameTip.SystemMsg(LanguageBase.GetString(1040));
            return;
        }
        // 镇派试炼已结束
        else if (GameData.Event.SchoolDreamland_State == 2)
        {
            GameTip.SystemMsg(LanguageBase.GetString(1041));
            return;
        }

        // The list is replaced before DealWithData, so that call only destroys rows and restores
        // no NPC.
        List_NpcId = new List<int>();
        start = false;

        DealWithData();
        LoadData();
        thisUI.gameObject.SetActive(true);
    }
    // 关闭窗口
    public void CloseWindow()
    {
        thisUI.gameObject.SetActive(false);
        DealWithData();
    }
    void LoadData()
    {
        CurInfo.gameObject.SetActive(true);
        LoadNpc();
        RefreshNpc();
    }
    // 初始化参赛成员
    void LoadNpc()
    {
        for (int i = 0; i < GameDefine.SchoolDreamland_NpcCount; i++)
        {
            List_NpcId.Add(-1);

            Transform child = GameObject.Instantiate(npcList.Find("child"));
            child.SetParent(npcList, false);
            child.GetComponent<OptionData>().ID = i;
            child.gameObject.SetActive(true);
        }
    }
    // 刷新参赛成员
    void RefreshNpc()
    {
        foreach (Transform child in npcList)
        {
            int id = child.GetComponent<OptionData>().ID;
            if (id != -99)
            {
                int npcId = List_NpcId[id];
                string name = "???";
                string level = "???";
                string talent = "???";
                Base.SetNpcHeadIcon(npcId, child.Find("icon"));
                if (npcId >= 0)
                {
                    name = GameData.Npc.Name[npcId];
                    level = GameData.GetNpcLevelName(npcId);
                    talent = string.Format(LanguageBase.GetString(1042), GameData.ShowNpcTalent(npcId));
                }
                child.Find("name").GetComponent<Text>().text = name;
                child.Find("level").GetComponent<Text>().text = level;
                child.Find("talent").GetComponent<Text>().text = talent;
            }
        }
    }
    // 还原Npc的状态
    void DealWithData()
    {
        foreach (Transform child in npcList)
        {
            int id = child.GetComponent<OptionData>().ID;
            if (id != -99)
            {
                Destroy(child.gameObject);
            }
        }

        // After StartEvent sets start, its CloseWindow call leaves the chosen NPCs in their trial
        // state.
        if (!start)
        {
            foreach (int npcId in List_NpcId)
            {
                if (npcId > -1)
                {
                    GameData.Npc.State[npcId] = GameConfig.NpcState_Study;
                }
            }
        }
    }
    public void RefreshUI()
    {
        RefreshNpc();
    }
    // 点击参赛成员
    public void ClickNpc(GameObject obj)
    {
        int index = obj.GetComponent<OptionData>().ID;
        int npcId = List_NpcId[index];
        if (npcId > -1)
        {
            // Frees the slot and puts the NPC back into study.
            GameData.Npc.State[npcId] = GameConfig.NpcState_Study;
            List_NpcId[index] = -1;
            RefreshNpc();
        }
        else
        {
            selectIndex = index;
            Game.GetComponent<NpcList>().OpenWindow(4, -1, new int[] { -1, -1 });
        }
    }
    // 选择参赛成员
    public void SelectNpc(int pId)
    {
        List_NpcId[selectIndex] = pId;
        // Marks the NPC so it counts as taken while it sits in a slot.
        GameData.Npc.State[pId] = GameConfig.NpcState_SchoolDreamland;
        RefreshNpc();
    }
    // 开始试炼
    public void StartEvent()
    {
        bool flag = true;
        foreach (int npcId in List_NpcId)
        {
            if (npcId == -1)
            {
                flag = false;
                break;
            }
        }
        if (!flag)
        {
            string tip = string.Format(LanguageBase.GetString(1043), GameDefine.SchoolDreamland_NpcCount);
            GameTip.SystemMsg(tip);
            return;
        }

        // Runs only when no slot holds -1.
        GameLogic.SchoolDreamlandStart(List_NpcId);
        start = true;
        CloseWindow();
    }
    // Use this for initialization
    void Start()
    {
        CurInfo = thisUI.Find("window/img_back");
        npcList = thisUI.Find("window/img_back/npc/scroll/grid");
    }

    // Update is called once per frame
    void Update()
    {
        if (!thisUI.gameObject.activeSelf)
        {
            return;
        }

        timekeeping += Time.deltaTime;
        if (timekeeping >= GameDefine.perWorldTime)
        {
            timekeeping = 0;
            RefreshUI();
        }
    }
}
