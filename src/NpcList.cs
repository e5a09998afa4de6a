/*
 * Shows a reusable list window of the player's own living disciples, and the same window also
 * serves as a picker for many tasks, chosen by openType. OpenWindow stores the mode and its
 * filters. LoadData filters the GameData.Npc tables into list_curnpcs, InitDifferent decides which
 * columns, tips and buttons appear, and ShowNpcList_ sorts the ids and fills reusable row objects,
 * which RefreshUI updates again each world tick. A row click goes through SelectNpc to the action
 * for the current mode, such as promotion, calling or recalling NPCs, events, study or
 * assignments. Each action checks the NPC's scene, state and level, writes the result into shared
 * GameData, then closes or reloads the window and refreshes the screens that show that data. The
 * shared fields openType, curDepartmentId, departmentIndex, positionIndex and curPId are set when
 * the window opens or a row is pressed, and the actions read them later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NpcList : MonoBehaviour
{
    /// <summary>
    /// Root of the window; every UI lookup uses a path under it, and Update checks its active flag
    /// to decide whether the window is open.
    /// </summary>
    public Transform thisUI;
    /// <summary>
    /// Object that carries the other screens' components (UI_NpcInfo, UI_Department, GameLogic and
    /// others); actions reach those screens through GetComponent on it.
    /// </summary>
    public Transform Game;
    /// <summary>
    /// Student summary panel, cached in Start and shown only in mode 0.
    /// </summary>
    Transform studentInfo;

    /// <summary>
    /// Grid holding one row per listed NPC; rows are named "0", "1", ... by display slot and cloned
    /// from its "child" template. It is cached in Start.
    /// </summary>
    Transform npcList_list;

    /// <summary>
    /// NPC ids currently listed. LoadData fills it in filter order, ShowNpcList_ rewrites it in
    /// display order, RecallAllNpc and CalAllNpc walk it, and CloseWindow empties it.
    /// </summary>
    public List<int> list_curnpcs = new List<int>();

    /// <summary>
    /// Window mode set by OpenWindow: 0 lists all disciples, 1 and 2 pick a new head or elder, 3 to
    /// 12 pick an NPC for one task; LoadData, InitDifferent, SelectNpc and RefreshUI all branch on
    /// it.
    /// </summary>
    int openType = 0;

    /// <summary>
    /// -1 means no key chosen yet; ShowNpcList_Init and GetSortNpcList turn it into 0, and
    /// RefreshListTitle reads the old value before ShowNpcList_ replaces it.
    /// </summary>
    public int SortType = -1;//0=level 1=talent 2=position 3=scene 4=state 5=character
    /// <summary>
    /// True shows the sorted result descending, with the down arrow in the title; false shows it
    /// ascending. Clicking the current column again flips it.
    /// </summary>
    public bool SortOrderType = true;
    /// <summary>
    /// Department and position filters from OpenWindow's param, where -1 means no filter. Mode 12
    /// reuses positionIndex as a minimum level and departmentIndex as the slot written by
    /// MakeNpcToDealSuShi.
    /// </summary>
    int departmentIndex = -1;
    int positionIndex = -1;
    /// <summary>
    /// Column flags set by InitDifferent before rows are built, then read by SetNpcCloneInfo and
    /// RefreshUI for every row.
    /// </summary>
    bool showposition;
    bool showscene;
    bool showcharacter;
    bool showstate;

    /// <summary>
    /// Seconds since the last periodic RefreshUI in Update.
    /// </summary>
    float timekeeping = 0;
    /// <summary>
    /// Id of the NPC last pressed, clicked or viewed. ChangePosition reads it instead of taking a
    /// parameter, so it must still hold the chosen NPC when that method runs.
    /// </summary>
    int curPId = -1;
    
    /// <summary>
    /// Press-and-hold tracking: set on pointer down, cleared on pointer up or by Update once the
    /// hold timer passes its limit.
    /// </summary>
    bool pointerdown;
    float timekeeping_pointer = 0;
    /// <summary>
    /// Context id from the opener. In modes 1 and 2 it is a department id: 101 to 104 select a
    /// department table, and lower values use the generic department screen. In modes 6 and 7 it is
    /// a scene id, and in mode 12 it is 0 or 1.
    /// </summary>
    int curDepartmentId=-1;
    /// <summary>
    /// Stores the mode and context, then loads the list. param must have at least two elements:
    /// param[0] is the department filter and param[1] the position filter. The filters are stored
    /// before LoadData because LoadData reads them.
    /// </summary>
    public void OpenWindow(int open_type,int department,int[] param)
    {
        openType = open_type;
        curDepartmentId = department;

        departmentIndex = param[0];
        positionIndex = param[1];
        DealWithData();
        LoadData();
        
        thisUI.gameObject.SetActive(true);
    }
    /// <summary>
    /// Mode 0 with no filters; it also closes guide tip 6, which OpenWindow_ShowNew does not.
    /// </summary>
    public void OpenWindow_All()
    {
        OpenWindow(0, -1, new int[] { -1, -1 });
        GuideTip.CloseGuideTip(6);
    }
    public void OpenWindow_ShowNew()
    {
        OpenWindow(0, -1, new int[] { -1, -1 });
    }
    /// <summary>
    /// Aligns the grid's bottom with the viewport: y is the grid height minus half the viewport
    /// height, so a 1200-high grid in a 600-high viewport gets y = 900.
    /// </summary>
    void MakeListToEnd()
    {
        Vector3 v1 = npcList_list.localPosition;
        float y = npcList_list.GetComponent<RectTransform>().sizeDelta.y - npcList_list.parent.GetComponent<RectTransform>().sizeDelta.y / 2;
        npcList_list.localPosition = new Vector3(v1.x, y, 0);
    }

    /// <summary>
    /// Empties list_curnpcs before hiding the window, so the bulk actions find nothing until the
    /// list is loaded again.
    /// </summary>
    public void CloseWindow()
    {
        list_curnpcs = new List<int>();
        thisUI.gameObject.SetActive(false);
        DealWithData();
    }
    /// <summary>
    /// Builds list_curnpcs for the current mode, then sorts and draws it. Only NPCs with School 0
    /// and Death 0 that are not the school head (Schools.HeadId[0]) are considered; each mode then
    /// applies its own test.
    /// </summary>
    void LoadData()
    {
        // Drops any pending press, so a hold started in an earlier list does not carry over.
        pointerdown = false;
        
        bool showstudentinfo = false;
        bool showtip = false;
        // The empty-school hint appears only in mode 0 when the player has no students.
        if (openType == 0)//全部弟子
        {
            showstudentinfo = true;
            if (GameData.GetStudentNum() == 0)
            {
                showtip = true;
            }
        }
        thisUI.Find("img_back/tip_init").gameObject.SetActive(showtip);
        studentInfo.gameObject.SetActive(showstudentinfo);

        // Column and button flags must be set before ShowNpcList_Init builds rows, because
        // SetNpcCloneInfo reads them.
        InitDifferent();
        List<int> list = new List<int>();
        for (int i = 0; i < GameData.Npc.School.Count; i++)
        {
            if (GameData.Npc.School[i] == 0 && GameData.Npc.Death[i] == 0 && i != GameData.Schools.HeadId[0])
            {
                int npcId = i;
                int sceneId = GameData.Npc.SceneId[npcId];
                int pPosition = GameData.Npc.Position[npcId];
                int pdepartment = GameData.Npc.Department[npcId];
                int state = GameData.Npc.State[npcId];
                int level = GameData.Npc.Level[npcId];
                if (openType == 0)
                {
                    list.Add(i);
                    continue;
                }
                if (openType == 1 || openType == 2)
                {
                    // Skips NPCs who already hold the target post in this department: the head
                    // (position 2) in mode 1, and existing elders (position 1) in mode 2.
                    if(pdepartment==curDepartmentId&&pPosition==2&&openType==1)
                    {
                        continue;
                    }
                    if (pdepartment == curDepartmentId && pPosition == 1 && openType == 2)
                    {
                        continue;
                    }
                    // Applies the department filter, then the position filter; each is skipped
                    // when negative. For example, departmentIndex -1 and positionIndex 0 list only
                    // position-0 NPCs from any department.
                    if (departmentIndex < 0)
                    {
                        if (positionIndex < 0)
                        {
                            list.Add(i);
                        }
                        else
                        {
                            if (pPosition == positionIndex)
                            {
                                list.Add(i);
                            }
                        }
                    }
                    else
                    {
                        if (pdepartment == departmentIndex)
                        {
                            if (positionIndex < 0)
                            {
                                list.Add(i);
                            }
                            else
                            {
                                if (pPosition == positionIndex)
                                {
                                    list.Add(i);
                                }
                            }
                        }
                    }
                    continue;
                }
                if (openType == 3)
                {
                    // Belief task: position 0, level at least Belief_NeedStudentLevel, studying,
                    // and at the school scene.
                    if(pPosition != 0 || level < GameDefine.Belief_NeedStudentLevel || state != GameConfig.NpcState_Study || sceneId != GameData.Schools.SceneId[0])
                    {
                        continue;
                    }
                    list.Add(i);
                    continue;
                }
                if (openType == 4)
                {
                    if (pPosition != 0 || state != GameConfig.NpcState_Study || level < GameDefine.SchoolDreamland_NeedLevel||sceneId != GameData.Schools.SceneId[0])
                    {
                        continue;
                    }
                    list.Add(i);
                    continue;
                }
                if (openType == 5)
                {
                    if (state != GameConfig.NpcState_Study || sceneId != GameData.Schools.SceneId[0])
                    {
                        continue;
                    }
                    list.Add(i);
                    continue;
                }
                if (openType == 6)
                {
                    // Recall list: NPCs in scene curDepartmentId that are not moving, whatever
                    // their other state.
                    if (state == GameConfig.NpcState_Move || sceneId != curDepartmentId)
                    {
                        continue;
                    }
                    list.Add(i);
                    continue;
                }
                if (openType == 7)
                {
                    if (state != GameConfig.NpcState_Study || pPosition != 0 || sceneId != GameData.Schools.SceneId[0])
                    {
                        continue;
                    }
                    list.Add(i);
                    continue;
                }
                if (openType == 8)
                {
                    if (state != GameConfig.NpcState_Study || sceneId != GameData.Schools.SceneId[0])
                    {
                        continue;
                    }
                    list.Add(i);
                    continue;
                }
                if (openType == 9)
                {
                    // Knockout entry: level no higher than KnockoutCondition_JoinLevel and
                    // studying; the scene is not checked in this mode.
                    if (level > GameDefine.KnockoutCondition_JoinLevel||GameData.Npc.Death[npcId]==1||state!= GameConfig.NpcState_Study)
                    {
                        continue;
                    }
                    list.Add(i);
                    continue;
                }
                if (openType == 10)
                {
                    if (state != GameConfig.NpcState_Study || sceneId != GameData.Schools.SceneId[0])
                    {
                        continue;
                    }
                    list.Add(i);
                    continue;
                }
                if (openType == 11)
                {
                    if (pPosition != 0 || state != GameConfig.NpcState_Study || sceneId != GameData.Schools.SceneId[0])
                    {
                        continue;
                    }
                    list.Add(i);
                    continue;
                }
                if (openType == 12)
                {
                    // positionIndex works as a minimum level here, so an NPC whose level is below
                    // it is skipped.
                    if (pPosition != 0 || state != GameConfig.NpcState_Study || positionIndex>level || sceneId != GameData.Schools.SceneId[0])
                    {
                        continue;
                    }
                    list.Add(i);
                    continue;
                }
            }
        }

        // At this point the list is in ascending id order; ShowNpcList_ replaces it with the
        // display order.
        list_curnpcs = list;

        ShowNpcList_Init();
        RefreshUI();
    }
    void DealWithData()
    {
    }
    /// <summary>
    /// Sets the columns for each mode, the tip text id, the background tint, the all-disciples
    /// switch button and the call-all or recall-all buttons. The defaults apply to any mode without
    /// a branch: no columns, tip 908, white background and both call buttons hidden.
    /// </summary>
    void InitDifferent()
    {
        showposition = false;
        showscene = false;
        showcharacter = false;
        showstate = false;
        
        bool showbtn_callall = false;
        bool showbtn_recallall = false;
        int typebg = 0;
        // Index 0 is white; index 1 is a tan tint, used when typebg is 1 in modes 3, 4, 7, 8 and
        // 9.
        Color[] bgcolors = new Color[] { new Color(1, 1, 1), new Color(0.83f, 0.77f, 0.67f) };
        string tip = LanguageBase.GetString(908);
        if (openType == 0)
        {
            showposition = true;
            showscene = true;
            showstate = true;

            RefreshChangeListBtn(-1);
        }
        else if (openType == 1)
        {
            showposition = true;
            showcharacter = true;
            showscene = true;

            RefreshChangeListBtn(-1);
            tip = LanguageBase.GetString(909);
        }
        else if (openType == 2)
        {
            showposition = true;
            showcharacter = true;
            showscene = true;

            RefreshChangeListBtn(-1);
            tip = LanguageBase.GetString(909);
        }
        else if (openType == 3)
        {
            showcharacter = true;
            showstate = true;

            RefreshChangeListBtn(1);
            typebg = 1;
            tip = LanguageBase.GetString(910);
        }
        else if (openType == 4)
        {
            showcharacter = true;
            showstate = true;

            RefreshChangeListBtn(1);
            typebg = 1;
            tip = LanguageBase.GetString(911);
        }
        else if (openType == 5)
        {
            showposition = true;
            showcharacter = true;
            showstate = true;

            RefreshChangeListBtn(1);
        }
        else if (openType == 6)
        {
            showstate = true;
            showcharacter = true;
            // Recall-all appears only in the recall list (mode 6), and call-all only in the call
            // list (mode 7).
            showbtn_recallall = true;

            RefreshChangeListBtn(2);
            tip = LanguageBase.GetString(912);
        }
        else if (openType == 7)
        {
            showstate = true;
            showcharacter = true;
            showbtn_callall = true;

            RefreshChangeListBtn(1);
            typebg = 1;
            tip = LanguageBase.GetString(913);
        }
        else if (openType == 8)
        {
            showstate = true;
            showcharacter = true;
            
            RefreshChangeListBtn(1);
            typebg = 1;
            tip = LanguageBase.GetString(914);
        }
        else if (openType == 9)
        {
            showstate = true;
            showcharacter = true;

            RefreshChangeListBtn(1);
            typebg = 1;
            tip = LanguageBase.GetString(915);
        }
        else if (openType == 10)
        {
            showstate = true;
            showposition = true;

            RefreshChangeListBtn(1);
            tip = LanguageBase.GetString(916);
        }
        else if (openType == 11)
        {
            showstate = true;
            showcharacter = true;

            RefreshChangeListBtn(1);
            tip = LanguageBase.GetString(917);
        }
        else if (openType == 12)
        {
            showstate = true;
            showcharacter = true;

            RefreshChangeListBtn(1);
            tip = LanguageBase.GetString(913);
        }

        // The title headers follow the same flags as the row cells in SetNpcCloneInfo, so the
        // headers sit over the matching cells.
        thisUI.Find("img_back/title/img_position").gameObject.SetActive(showposition);
        thisUI.Find("img_back/title/img_scene").gameObject.SetActive(showscene);
        thisUI.Find("img_back/title/img_character").gameObject.SetActive(showcharacter);
        thisUI.Find("img_back/title/img_state").gameObject.SetActive(showstate);
        thisUI.Find("img_back/tip").GetComponent<Text>().text = tip;
        thisUI.Find("img_back").GetComponent<Image>().color = bgcolors[typebg];
        thisUI.Find("img_back/btn_callall").gameObject.SetActive(showbtn_callall);
        thisUI.Find("img_back/btn_recallall").gameObject.SetActive(showbtn_recallall);
    }
    /// <summary>
    /// Shows btn_all only for showtype 1; 0 and 2 both hide it.
    /// </summary>
    void RefreshChangeListBtn(int showtype)
    {
        bool showbtn = false;
        if (showtype == 0)
        {
        }
        else if (showtype == 1)//特殊列表有一个全部弟子按钮
        {
            showbtn = true;
        }
        else if (showtype == 2)//全部弟子按钮都不显示
        {
           
        }
        thisUI.Find("img_back/btn_all").gameObject.SetActive(showbtn);
    }
    /// <summary>
    /// Handler of btn_all. True switches to mode 0 and hides the button; false switches to mode 5
    /// and shows it. The button state is set after OpenWindow, so it overrides what InitDifferent
    /// chose for the new mode.
    /// </summary>
    public void ChangeList(bool showall)
    {
        if(showall)
        {
            OpenWindow_All();
            RefreshChangeListBtn(0);
        }
        else
        {
            OpenWindow(5, -1, new int[2] { -1, -1 });
            RefreshChangeListBtn(1);
        }
    }
    /// <summary>
    /// Records the pressed row's id and starts the hold timer that Update advances.
    /// </summary>
    public void Select_PointerDown(GameObject obj)
    {
        curPId = obj.GetComponent<OptionData>().ID;
        pointerdown = true;
    }
    /// <summary>
    /// Ignores the release unless a press is pending and the row has an id. Otherwise it clears the
    /// press, and it resets the hold timer only when more than 2 seconds have built up.
    /// </summary>
    public void Select_PointerUp(GameObject obj)
    {
        curPId = obj.GetComponent<OptionData>().ID;
        if(curPId <= -1 || !pointerdown)
        {
            return;
        }
        pointerdown = false;

        if(timekeeping_pointer > 2f)
        {
            timekeeping_pointer = 0;
        }
    }
    /// <summary>
    /// Row click: stores the id and passes it to the action for the current mode. Modes 0 and 5 do
    /// nothing on click. In modes 1 and 2, an NPC who already holds a post (position above 0) first
    /// gets a confirmation tip, and one without a post is promoted at once.
    /// </summary>
    public void SelectNpc(GameObject obj)
    {
        curPId = obj.GetComponent<OptionData>().ID;
        if (curPId <= -1)
        {
            return;
        }
        int position = GameData.Npc.Position[curPId];

        if (openType == 0 || openType == 5)
        {
        }
        else if (openType == 1 || openType == 2)
        {
            if(position > 0)
            {
                ShowChangePositionTip(curPId);
            }
            else
            {
                ChangePosition();
            }
        }
        else if (openType == 3)
        {
            NpcGotoDealBelief(curPId);
        }
        else if (openType == 4)
        {
            MakeNpcToSchoolDreamland(curPId);
        }
        else if (openType == 6)
        {
            RecallNpc(curPId);
        }
        else if (openType == 7)
        {
            CallNpc(curPId);
        }
        else if (openType == 8)
        {
            MakeNpcToSearch(curPId);
        }
        else if (openType == 9)
        {
            MakeNpcToJoinKnockout(curPId);
        }
        else if (openType == 10)
        {
            MakeNpcToCloseStudy(curPId);
        }
        else if (openType == 11)
        {
            MakeNpcToGodBookSpace(curPId);
        }
        else if (openType == 12)
        {
            MakeNpcToDealSuShi(curPId);
        }
    }
    /// <summary>
    /// Opens the info screen for the row's NPC without changing the list; rows with id -1 or below
    /// are ignored.
    /// </summary>
    public void ViewNpc(GameObject obj)
    {
        curPId = obj.GetComponent<OptionData>().ID;
        if (curPId <= -1)
        {
            return;
        }
        Game.GetComponent<UI_NpcInfo>().OpenWindow2(curPId);
    }
    /// <summary>
    /// Picks an NPC for the school dreamland event. The checks run in order and stop at the first
    /// failure: the event state must be 1, and the NPC must be at the school scene, not fighting,
    /// not moving, studying, at least SchoolDreamland_NeedLevel and below the last level in
    /// GameConfig.Level.NameId.
    /// </summary>
    void MakeNpcToSchoolDreamland(int pid)
    {
        if (GameData.Event.SchoolDreamland_State != 1)
        {
            GameTip.SystemMsg(LanguageBase.GetString(723));
            return;
        }
        if (GameData.Npc.SceneId[pid] != GameData.Schools.SceneId[0])
        {
            GameTip.SystemMsg(LanguageBase.GetString(724));
            return;
        }
        if (GameData.Npc.State[pid] == GameConfig.NpcState_Fight)
        {
            GameTip.SystemMsg(LanguageBase.GetString(725));
            return;
        }
        if (GameData.Npc.State[pid] == GameConfig.NpcState_Move)
        {
            GameTip.SystemMsg(LanguageBase.GetString(726));
            return;
        }
        if (GameData.Npc.State[pid] != GameConfig.NpcState_Study)
        {
            GameTip.SystemMsg(LanguageBase.GetString(727));
            return;
        }
        if (GameData.Npc.Level[pid] < GameDefine.SchoolDreamland_NeedLevel)
        {
            string s = string.Format(LanguageBase.GetString(728), LanguageBase.GetString(GameConfig.Level.NameId[GameDefine.SchoolDreamland_NeedLevel]));
            GameTip.SystemMsg(s);
            return;
        }
        // NameId.Length - 1 is the highest level index; with 10 level names, an NPC at level 9 is
        // refused.
        if (GameData.Npc.Level[pid] >= GameConfig.Level.NameId.Length-1)
        {
            GameTip.SystemMsg(LanguageBase.GetString(729));
            return;
        }
        // The NPC needs at least one skill slot above -1. With none, the NPC's info screen opens
        // and this window closes.
        bool isOk = false;
        for(int i = 0; i < GameData.Npc.Skill.Count; i++)
        {
            if (GameData.Npc.Skill[i][pid] >-1 )
            {
                isOk = true;
                break;
            }
        }
        if(!isOk)
        {
            GameTip.SystemMsg(LanguageBase.GetString(730));
            Game.GetComponent<UI_NpcInfo>().OpenWindow2(pid);
            CloseWindow();
            return;
        }
        // curPId equals pid here, because SelectNpc set it just before calling.
        Game.GetComponent<UI_SchoolDreamland>().SelectNpc(curPId);
        CloseWindow();
    }
    /// <summary>
    /// Brings one NPC back to the school scene. An NPC with OutsideState 0 is finished through
    /// StudentOutsideFinish; any other is set moving to the school scene. Afterwards the scene's
    /// NPC list is opened and the scene redrawn.
    /// </summary>
    void RecallNpc(int pid)
    {
        if (GameData.Npc.SceneId[pid] == GameData.Schools.SceneId[0])
        {
            GameTip.SystemMsg(LanguageBase.GetString(731));
            return;
        }
        if (GameData.Npc.State[pid] == GameConfig.NpcState_Fight)
        {
            GameTip.SystemMsg(LanguageBase.GetString(725));
            return;
        }
        if (GameData.Npc.State[pid] == GameConfig.NpcState_Move)
        {
            GameTip.SystemMsg(LanguageBase.GetString(726));
            return;
        }
        if (GameData.Npc.OutsideState[pid] == 0)
        {
            GameLogic.StudentOutsideFinish(pid);
        }
        else
        {
            GameLogic.MakeNpcMove(pid, GameData.Schools.SceneId[0]);
        }
        GameTip.SystemMsg(LanguageBase.GetString(732));
        Game.GetComponent<UI_SceneInfo>().OpenNpcList();
        
        Game.GetComponent<GameLogic>().RefreshScene();
    }
    /// <summary>
    /// Applies RecallNpc's rules to every listed NPC, skipping without a message any that are
    /// already home, fighting or moving, and shows one summary message instead of one per NPC.
    /// </summary>
    public void RecallAllNpc()
    {
        for(int i = 0; i < list_curnpcs.Count; i++)
        {
            int pid = list_curnpcs[i];
            if (pid <= -1)
            {
                continue;
            }
            if (GameData.Npc.SceneId[pid] == GameData.Schools.SceneId[0])
            {
                continue;
            }
            if (GameData.Npc.State[pid] == GameConfig.NpcState_Fight)
            {
                continue;
            }
            if (GameData.Npc.State[pid] == GameConfig.NpcState_Move)
            {
                continue;
            }
            if (GameData.Npc.OutsideState[pid] == 0)
            {
                GameLogic.StudentOutsideFinish(pid);
            }
            else
            {
                GameLogic.MakeNpcMove(pid, GameData.Schools.SceneId[0]);
            }
        }
        GameTip.SystemMsg(LanguageBase.GetString(890));
        
        Game.GetComponent<UI_SceneInfo>().OpenNpcList();
        
        Game.GetComponent<GameLogic>().RefreshScene();
    }
    /// <summary>
    /// Opens mode 7 with the same scene id, so the call list targets the scene the current list was
    /// opened for.
    /// </summary>
    public void OpenListToCallNpc()
    {
        int sceneId = curDepartmentId;
        OpenWindow(7, sceneId, new int[2]{ -1,-1});
    }
    /// <summary>
    /// Sends one NPC to scene curDepartmentId. A scene id must be set, and the NPC must not already
    /// be there, fighting or moving.
    /// </summary>
    void CallNpc(int pid)
    {
        int sceneId = curDepartmentId;
        if (curDepartmentId <= -1)
        {
            return;
        }
        if (GameData.Npc.SceneId[pid] == sceneId)
        {
            GameTip.SystemMsg(LanguageBase.GetString(733));
            return;
        }
        if (GameData.Npc.State[pid] == GameConfig.NpcState_Fight)
        {
            GameTip.SystemMsg(LanguageBase.GetString(725));
            return;
        }
        if (GameData.Npc.State[pid] == GameConfig.NpcState_Move)
        {
            GameTip.SystemMsg(LanguageBase.GetString(726));
            return;
        }
        // When the scene belongs to no school (SchoolId -1), the strength sent there is capped.
        // The code sums Level.Power over own NPCs with OutsideState -1 that are in the scene and
        // studying, fighting or on treasure, plus any with that scene as target. With school power
        // 1000 and SchoolDispatchScale 0.5 the cap is 500, so a sum of 520 refuses the dispatch.
        if(GameData.Scene.SchoolId[sceneId]==-1)
        {
            int pplevel = 0;
            for (int i = 0; i < GameData.Npc.Name.Count; i++)
            {
                int iState = GameData.Npc.State[i];
                if (GameData.Npc.School[i] == 0)
                {
                    if (GameData.Npc.SceneId[i] == sceneId && GameData.Npc.OutsideState[i] == -1)
                    {
                        if (iState == GameConfig.NpcState_Study || iState == GameConfig.NpcState_Fight || iState == GameConfig.NpcState_Treasure)
                        {
                            pplevel += GameConfig.Level.Power[GameData.Npc.Level[i]];
                        }
                    }
                    if (GameData.Npc.TargetSceneId[i] == sceneId && GameData.Npc.OutsideState[i] == -1)
                    {
                        pplevel += GameConfig.Level.Power[GameData.Npc.Level[i]];
                    }
                }
            }
            if (pplevel > (int)((GameData.Schools.Power[0]) * GameDefine.SchoolDispatchScale))
            {
                GameTip.SystemMsg(LanguageBase.GetString(734));
                return;
            }
        }
        GameLogic.DetachStudent(pid, sceneId);
        GameTip.SystemMsg(LanguageBase.GetString(735));
        // Reloads mode 7 for the same scene so the dispatched NPC's new state shows in the list.
        OpenWindow(7, sceneId, new int[2] { -1, -1 });
        Game.GetComponent<GameLogic>().RefreshScene();
    }
    /// <summary>
    /// Bulk version of CallNpc over list_curnpcs, in display order. The power sum is computed again
    /// from current data for each candidate. The first time it is over the cap, the loop stops,
    /// shows message 892 and suppresses the success message; NPCs dispatched before that stay
    /// dispatched.
    /// </summary>
    public void CalAllNpc()
    {
        int sceneId = curDepartmentId;
        if (curDepartmentId <= -1)
        {
            return;
        }
        bool issuccess = true;
        for (int i = 0; i < list_curnpcs.Count; i++)
        {
            int pid = list_curnpcs[i];
            if (pid <= -1)
            {
                continue;
            }
            if (GameData.Npc.SceneId[pid] == sceneId)
            {
                continue;
            }
            if (GameData.Npc.State[pid] == GameConfig.NpcState_Fight)
            {
                continue;
            }
            if (GameData.Npc.State[pid] == GameConfig.NpcState_Move)
            {
                continue;
            }
            if (GameData.Scene.SchoolId[sceneId] == -1)
            {
                int pplevel = 0;
                for (int j = 0; j < GameData.Npc.Name.Count; j++)
                {
                    int iState = GameData.Npc.State[j];
                    if (GameData.Npc.School[j] == 0)
                    {
                        if (GameData.Npc.SceneId[j] == sceneId && GameData.Npc.OutsideState[j] == -1)
                        {
                            if (iState == GameConfig.NpcState_Study || iState == GameConfig.NpcState_Fight || iState == GameConfig.NpcState_Treasure)
                            {
                                pplevel += GameConfig.Level.Power[GameData.Npc.Level[j]];
                            }
                        }
                        if (GameData.Npc.TargetSceneId[j] == sceneId && GameData.Npc.OutsideState[j] == -1)
                        {
                            pplevel += GameConfig.Level.Power[GameData.Npc.Level[j]];
                        }
                    }
                }
                if (pplevel > (int)((GameData.Schools.Power[0]) * GameDefine.SchoolDispatchScale))
                {
                    issuccess = false;
                    GameTip.SystemMsg(LanguageBase.GetString(892));
                    break;
                }
            }
            GameLogic.DetachStudent(pid, sceneId);
        }
        if(issuccess)
        {
            GameTip.SystemMsg(LanguageBase.GetString(891));
        }
        
        OpenWindow(7, sceneId, new int[2] { -1, -1 });
        Game.GetComponent<GameLogic>().RefreshScene();
    }
    /// <summary>
    /// Adds the NPC to Player.Journalists and sets its state to NpcState_Journalist. It is refused
    /// when the NPC is away, fighting or moving, or the list already holds MaxJournalist entries.
    /// </summary>
    void MakeNpcToSearch(int pid)
    {
        if (GameData.Npc.SceneId[pid] != GameData.Schools.SceneId[0])
        {
            GameTip.SystemMsg(LanguageBase.GetString(724));
            return;
        }
        if (GameData.Npc.State[pid] == GameConfig.NpcState_Fight)
        {
            GameTip.SystemMsg(LanguageBase.GetString(725));
            return;
        }
        if (GameData.Npc.State[pid] == GameConfig.NpcState_Move)
        {
            GameTip.SystemMsg(LanguageBase.GetString(726));
            return;
        }
        if(GameData.Player.Journalists.Count >= GameDefine.MaxJournalist)
        {
            GameTip.SystemMsg(LanguageBase.GetString(736));
            return;
        }
        GameData.Player.Journalists.Add(pid);
        GameData.Npc.State[pid] = GameConfig.NpcState_Journalist;

        CloseWindow();
        Game.GetComponent<UI_Department>().Refresh_NpcChanged();
    }
    /// <summary>
    /// Registers the NPC for round 1 of the knockout. Entry is closed once KnockoutLeftTime is at
    /// or below the first round time point.
    /// </summary>
    void MakeNpcToJoinKnockout(int pid)
    {
        if (GameData.Event.KnockoutLeftTime <= GameDefine.Knockout_RoundTimePoint[0])
        {
            GameTip.SystemMsg(LanguageBase.GetString(737));
            return;
        }
        // Only own-school entries (School 0) count toward KnockoutCondition_JoinCount; other
        // schools' entries in the same list are ignored.
        int joinCount = 0;//已报名人数
        for (int i = 0; i < GameData.Event.KnockoutNpcList_Round1.Count; i++)
        {
            if(GameData.Npc.School[GameData.Event.KnockoutNpcList_Round1[i]] == 0)
            {
                joinCount++;
            }
        }
        if(joinCount >= GameDefine.KnockoutCondition_JoinCount)
        {
            GameTip.SystemMsg(LanguageBase.GetString(738));
            return;
        }
        GameData.Event.KnockoutNpcList_Round1.Add(pid);
        GameData.Npc.State[pid] = GameConfig.NpcState_Knockout;

        Game.GetComponent<UI_Knockout>().RefreshNpcList();
        CloseWindow();
    }
    /// <summary>
    /// Checks an NPC for closed study, then hands it to UI_CloseStudy. A positive cooldown is shown
    /// through message 739 and stops the remaining checks.
    /// </summary>
    void MakeNpcToCloseStudy(int pid)
    {
        if(GameData.Player.CloseStudy_CoolDownLeft > 0)
        {
            string s = string.Format(LanguageBase.GetString(739), GameData.Player.CloseStudy_CoolDownLeft);
            GameTip.SystemMsg(s);
            return;
        }
        if (GameData.Npc.SceneId[pid] != GameData.Schools.SceneId[0])
        {
            GameTip.SystemMsg(LanguageBase.GetString(724));
            return;
        }
        if (GameData.Npc.State[pid] == GameConfig.NpcState_Fight)
        {
            GameTip.SystemMsg(LanguageBase.GetString(725));
            return;
        }
        if (GameData.Npc.State[pid] == GameConfig.NpcState_Move)
        {
            GameTip.SystemMsg(LanguageBase.GetString(726));
            return;
        }
        if (GameData.Npc.State[pid] != GameConfig.NpcState_Study)
        {
            GameTip.SystemMsg(LanguageBase.GetString(727));
            return;
        }
        if (GameData.Npc.Level[pid] >= GameConfig.Level.NameId.Length - 1)
        {
            GameTip.SystemMsg(LanguageBase.GetString(729));
            return;
        }
        bool isOk = false;
        for (int i = 0; i < GameData.Npc.Skill.Count; i++)
        {
            if (GameData.Npc.Skill[i][pid] > -1)
            {
                isOk = true;
                break;
            }
        }
        // Closed study uses the first skill slot, so that slot must be set even when another slot
        // is.
        if (!isOk || GameData.Npc.Skill[0][pid] == -1)
        {
            GameTip.SystemMsg(LanguageBase.GetString(730));
            Game.GetComponent<UI_NpcInfo>().OpenWindow2(pid);
            CloseWindow();
            return;
        }
        int skillId = GameData.Npc.Skill[0][pid];
        // Refused when the first skill's level has already reached that skill's StudyLevel.
        if (GameData.Npc.SkillLevel[0][pid] >= GameData.Skill.StudyLevel[skillId])
        {
            GameTip.SystemMsg(LanguageBase.GetString(1235));
            return;
        }
        Game.GetComponent<UI_CloseStudy>().LoadData(pid);
        CloseWindow();
    }
    /// <summary>
    /// Places the NPC in the god book space, which holds one student at a time and requires
    /// GodBookSpace_State 0.
    /// </summary>
    void MakeNpcToGodBookSpace(int pid)
    {
        if (GameData.Player.GodBookSpace_State != 0)
        {
            GameTip.SystemMsg(LanguageBase.GetString(740));
            return;
        }
        if(GameData.Npc.SceneId[pid] != GameData.Schools.SceneId[0])
        {
            GameTip.SystemMsg(LanguageBase.GetString(724));
            return;
        }
        if (GameData.Npc.State[pid] == GameConfig.NpcState_Fight)
        {
            GameTip.SystemMsg(LanguageBase.GetString(725));
            return;
        }
        if (GameData.Npc.State[pid] == GameConfig.NpcState_Move)
        {
            GameTip.SystemMsg(LanguageBase.GetString(726));
            return;
        }
        if (GameData.Npc.State[pid] != GameConfig.NpcState_Study)
        {
            GameTip.SystemMsg(LanguageBase.GetString(727));
            return;
        }
        if (GameData.Npc.Level[pid] >= GameConfig.Level.NameId.Length - 1)
        {
            GameTip.SystemMsg(LanguageBase.GetString(729));
            return;
        }
        if(GameData.Npc.Skill[0][pid] == -1)
        {
            GameTip.SystemMsg(LanguageBase.GetString(730));
            return;
        }
        if(GameData.Npc.SkillLevel[0][pid] >= GameData.Skill.StudyLevel[GameData.Npc.Skill[0][pid]])
        {
            GameTip.SystemMsg(LanguageBase.GetString(815));
            return;
        }
        // Any previous occupant is set back to the study state before it is replaced.
        if(GameData.Player.GodBookSpace_StudentId > -1)
        {
            GameData.Npc.State[GameData.Player.GodBookSpace_StudentId] = GameConfig.NpcState_Study;
        }
        GameData.Player.GodBookSpace_StudentId = pid;
        GameData.Npc.State[pid] = GameConfig.NpcState_CloseStudy;

        Game.GetComponent<UI_GodBook>().RefreshStudentIcon();
        CloseWindow();
    }
    /// <summary>
    /// Assigns the NPC to slot departmentIndex of a table chosen by curDepartmentId: 0 is the
    /// exorcist table and 1 the businessman table. An occupied slot (id above -1) returns without a
    /// message and without closing the window. The department window is closed and reopened so the
    /// new assignment shows.
    /// </summary>
    void MakeNpcToDealSuShi(int pid)
    {
        if (GameData.Npc.State[pid] != GameConfig.NpcState_Study)
        {
            GameTip.SystemMsg(LanguageBase.GetString(727));
            return;
        }
        if(curDepartmentId == 0)
        {
            int eid = GameData.Exorcist.ExorcistId[departmentIndex];
            if(eid > -1)
            {
                return;
            }
            string msg = string.Format(LanguageBase.GetString(918), GameData.Npc.Name[pid]);
            GameData.Exorcist.ExorcistId[departmentIndex] = pid;
            // Slot 1 gets message 919 instead of 918.
            if (departmentIndex == 1)
            {
                msg = string.Format(LanguageBase.GetString(919), GameData.Npc.Name[pid]);
            }
            GameData.Npc.State[pid] = GameConfig.NpcState_Exorcist;
            Game.GetComponent<UI_Department>().CloseWindow_SuShi();
            Game.GetComponent<UI_Department>().OpenWindow_SuShi();
            if (msg != string.Empty)
            {
                GameTip.SystemTip(msg);
            }
        }
        else if(curDepartmentId == 1)
        {
            int bid = GameData.Business.Businessman[departmentIndex];
            if (bid > -1)
            {
                return;
            }
            string msg = string.Empty;
            GameData.Business.Businessman[departmentIndex] = pid;
            // Business.State 0 gives message 920; state 2 is switched to 1 and gives 921; any
            // other state leaves msg empty, so no tip appears.
            if (GameData.Business.State == 0)
            {
                msg = string.Format(LanguageBase.GetString(920), GameData.Npc.Name[pid]);
            }
            else if (GameData.Business.State == 2)
            {
                GameData.Business.State = 1;
                msg = string.Format(LanguageBase.GetString(921), GameData.Npc.Name[pid]);
            }
            GameData.Npc.State[pid] = GameConfig.NpcState_Business;
            Game.GetComponent<UI_Department>().CloseWindow_SuShi();
            Game.GetComponent<UI_Department>().OpenWindow_SuShi();
            if (msg != string.Empty)
            {
                GameTip.SystemTip(msg);
            }
        }
        CloseWindow();
    }
    /// <summary>
    /// Shows a confirmation tip naming the NPC. ChangePosition is public and reads curPId rather
    /// than a parameter, so the NPC to move must still be in curPId when it runs.
    /// </summary>
    void ShowChangePositionTip(int pid)
    {
        string s = string.Format(LanguageBase.GetString(741), GameData.Npc.Name[pid]);
        GameTip.SystemTip_ChangePosition(s);
    }
    /// <summary>
    /// Promotes curPId into department curDepartmentId: mode 1 makes it head (Position 2), mode 2
    /// makes it elder (Position 1). The NPC must be at the school scene, not an exorcist or
    /// businessman, studying, and at least ToBeHeadCondition_MinLevel. Its old post is cleared
    /// first, so no table keeps a stale entry for it.
    /// </summary>
    public void ChangePosition()
    {
        if (GameData.Npc.SceneId[curPId] != GameData.Schools.SceneId[0]||GameData.Npc.State[curPId]== GameConfig.NpcState_Exorcist||GameData.Npc.State[curPId]== GameConfig.NpcState_Business)
        {
            GameTip.SystemMsg(LanguageBase.GetString(724));
            return;
        }
        if (GameData.Npc.State[curPId] != GameConfig.NpcState_Study)
        {
            GameTip.SystemMsg(LanguageBase.GetString(727));
            return;
        }
        int curPPart = GameData.Npc.Department[curPId];
        int departmentId = curDepartmentId;
        int pPosition = GameData.Npc.Position[curPId];

        if (GameData.Npc.Level[curPId] < GameDefine.ToBeHeadCondition_MinLevel)
        {
            string s = string.Format(LanguageBase.GetString(742), LanguageBase.GetString(GameConfig.Level.NameId[GameDefine.ToBeHeadCondition_MinLevel]));
            GameTip.SystemMsg(s);
            return;
        }
        //把原来部门的长老管事空出来
        if (pPosition == 1)
        {
            // Position 1 is an ElderId slot in one of the tables 101 to 104, and the first
            // matching slot is set back to -1; for departments below 101 nothing is cleared here.
            if (curPPart >= 101)
            {
                if (curPPart == 101)
                {
                    for (int i = 0; i < GameData.Management.ElderId.Length; i++)
                    {
                        if (GameData.Management.ElderId[i] == curPId)
                        {
                            GameData.Management.ElderId[i] = -1;
                            break;
                        }
                    }
                }
                else if (curPPart == 102)
                {
                    for (int i = 0; i < GameData.Skill.ElderId.Length; i++)
                    {
                        if (GameData.Skill.ElderId[i] == curPId)
                        {
                            GameData.Skill.ElderId[i] = -1;
                            break;
                        }
                    }
                }
                else if (curPPart == 103)
                {
                    for (int i = 0; i < GameData.WeaponMaker.ElderId.Length; i++)
                    {
                        if (GameData.WeaponMaker.ElderId[i] == curPId)
                        {
                            GameData.WeaponMaker.ElderId[i] = -1;
                            break;
                        }
                    }
                }
                else if (curPPart == 104)
                {
                    for (int i = 0; i < GameData.Herb.ElderId.Length; i++)
                    {
                        if (GameData.Herb.ElderId[i] == curPId)
                        {
                            GameData.Herb.ElderId[i] = -1;
                            break;
                        }
                    }
                }
            }
        }
        else if (pPosition == 2)
        {
            // Position 2 is the single HeadId of its table, so clearing it is enough.
            if (curPPart >= 101)
            {
                if (curPPart == 101)
                {
                    GameData.Management.HeadId = -1;
                }
                else if (curPPart == 102)
                {
                    GameData.Skill.HeadId = -1;
                }
                else if (curPPart == 103)
                {
                    GameData.WeaponMaker.HeadId = -1;
                }
                else if (curPPart == 104)
                {
                    GameData.Herb.HeadId = -1;
                }
            }
        }

        if (openType == 1)//成为长老
        {
            // type is the record category passed to GameLogic.Record: 1 to 4 for departments 101
            // to 104, and 0 otherwise.
            int type = 0;
            if (curDepartmentId >= 101)
            {
                if (curDepartmentId == 101)
                {
                    GameData.Management.HeadId = curPId;
                    type = 1;
                }
                else if (curDepartmentId == 102)
                {
                    GameData.Skill.HeadId = curPId;
                    type = 2;
                }
                else if (curDepartmentId == 103)
                {
                    GameData.WeaponMaker.HeadId = curPId;
                    type = 3;
                }
                else if (curDepartmentId == 104)
                {
                    GameData.Herb.HeadId = curPId;
                    type = 4;
                }
            }
            // Department and Position are written even when curDepartmentId is below 101, where no
            // head table is updated.
            GameData.Npc.Department[curPId] = departmentId;
            GameData.Npc.Position[curPId] = 2;
            string msg = string.Format(LanguageBase.GetString(743), GameData.Npc.Name[curPId], GameData.GetDepartmentName(curDepartmentId), GameData.GetDepartmentHeadName(curDepartmentId));
            GameLogic.Record(type, msg);
        }
        else if (openType == 2)//成为管事
        {
            if (curDepartmentId >= 101)
            {
                if (curDepartmentId == 101)
                {
                    // Takes the first free (-1) elder slot of the target table.
                    for (int i = 0; i < GameData.Management.ElderId.Length; i++)
                    {
                        if (GameData.Management.ElderId[i] == -1)
                        {
                            GameData.Management.ElderId[i] = curPId;
                            break;
                        }
                    }
                }
                else if (curDepartmentId == 102)
                {
                    for (int i = 0; i < GameData.Skill.ElderId.Length; i++)
                    {
                        if (GameData.Skill.ElderId[i] == -1)
                        {
                            GameData.Skill.ElderId[i] = curPId;
                            break;
                        }
                    }
                }
                else if (curDepartmentId == 103)
                {
                    for (int i = 0; i < GameData.WeaponMaker.ElderId.Length; i++)
                    {
                        if (GameData.WeaponMaker.ElderId[i] == -1)
                        {
                            GameData.WeaponMaker.ElderId[i] = curPId;
                            break;
                        }
                    }
                }
                else if (curDepartmentId == 104)
                {
                    for (int i = 0; i < GameData.Herb.ElderId.Length; i++)
                    {
                        if (GameData.Herb.ElderId[i] == -1)
                        {
                            GameData.Herb.ElderId[i] = curPId;
                            break;
                        }
                    }
                }
            }
            GameData.Npc.Department[curPId] = departmentId;
            GameData.Npc.Position[curPId] = 1;
        }
        // After any successful promotion the window closes, the owning screen is refreshed, and
        // allegiance rises by AddAllegiance_BeHead.
        CloseWindow();
        RefreshDepartmentUI();
        NpcManager.AddStudentAllegiance(curPId, GameDefine.AddAllegiance_BeHead);
        GameTip.SystemMsg_Special2(string.Format(LanguageBase.GetString(745),GameData.Npc.Name[curPId]));
    }
    /// <summary>
    /// Refreshes the screen that owns curDepartmentId: the generic department screen below 101, and
    /// each of 101 to 104 its own screen.
    /// </summary>
    void RefreshDepartmentUI()
    {
        if (curDepartmentId < 101)
        {
            Game.GetComponent<UI_Department>().Refresh_NpcChanged();
        }
        else if (curDepartmentId == 101)
        {
            Game.GetComponent<UI_Management>().Refresh_NpcChanged();
        }
        else if (curDepartmentId == 102)
        {
            Game.GetComponent<UI_Skill>().Refresh_NpcChanged();
        }
        else if (curDepartmentId == 103)
        {
            Game.GetComponent<UI_WeaponMaker>().Refresh_NpcChanged();
        }
        else if (curDepartmentId == 104)
        {
            Game.GetComponent<UI_Herb>().Refresh_NpcChanged();
        }
    }
    /// <summary>
    /// Sends a studying NPC at the school to the belief selected in UI_Department.SelectBeliefId.
    /// With no selection, or a belief not in state 0 or 2, it only refreshes the belief view.
    /// Otherwise the belief moves to state 1, and its timer and NPC are set.
    /// </summary>
    void NpcGotoDealBelief(int pid)
    {
        if (GameData.Npc.SceneId[pid] != GameData.Schools.SceneId[0])
        {
            GameTip.SystemMsg(LanguageBase.GetString(724));
            return;
        }
        if (GameData.Npc.State[pid] == GameConfig.NpcState_Fight)
        {
            GameTip.SystemMsg(LanguageBase.GetString(725));
            return;
        }
        if (GameData.Npc.State[pid] == GameConfig.NpcState_Move)
        {
            GameTip.SystemMsg(LanguageBase.GetString(726));
            return;
        }
        if (GameData.Npc.State[pid] != GameConfig.NpcState_Study)
        {
            GameTip.SystemMsg(LanguageBase.GetString(727));
            return;
        }

        int beliefId = UI_Department.SelectBeliefId;
        if (beliefId < 0)
        {
            Game.GetComponent<UI_Department>().RefreshBelief();
            return;
        }
        int beliefState = GameData.Belief.State[beliefId];
        if (beliefState != 0&&beliefState != 2)
        {
            Game.GetComponent<UI_Department>().RefreshBelief();
            return;
        }
        GameData.Belief.State[beliefId] = 1;
        // LeftTime comes from Belief_NeedTime indexed by the belief's level; type 0 beliefs use
        // Belief_NeedTime2 instead.
        GameData.Belief.LeftTime[beliefId] = GameDefine.Belief_NeedTime[GameData.Belief.Level[beliefId]];
        if(GameData.Belief.Type[beliefId] == 0)
        {
            GameData.Belief.LeftTime[beliefId] = GameDefine.Belief_NeedTime2;
        }
        GameData.Belief.NpcId[beliefId] = pid;
        GameData.Npc.State[pid] = GameConfig.NpcState_Belief;

        string s = string.Format(LanguageBase.GetString(744), GameData.Npc.Name[pid]);
        GameTip.SystemMsg(s);
        Game.GetComponent<UI_Department>().RefreshBelief();
        CloseWindow();
        // Type 0 beliefs also start a fight: the transition plays, and KillMonster later starts a
        // battle of this NPC against the belief's MonsterId.
        if (GameData.Belief.Type[beliefId] == 0)
        {
            Game.GetComponent<CATransition>().PlayCATransition(CATransition.AniType_KillMonster);
            List<int> fpids = new List<int>();
            List<int> epids = new List<int>();
            fpids.Add(pid);
            epids.Add(GameData.Belief.MonsterId[beliefId]);
            StartCoroutine(KillMonster(fpids, epids));
        }
    }
    /// <summary>
    /// Waits AniType_Time minus 0.5 seconds after the transition starts, then creates the battle
    /// between the two id lists with the last argument true.
    /// </summary>
    IEnumerator KillMonster(List<int> fPIds, List<int> ePIds)
    {
        yield return new WaitForSeconds(CATransition.AniType_Time - 0.5f);
        Game.GetComponent<GameLogic>().CreateBattle(fPIds,ePIds,true);
    }
    /// <summary>
    /// Caches the grid and the student panel. OpenWindow and RefreshStudentInfo use them, so the
    /// window must not be opened before Start has run.
    /// </summary>
    void Start()
    {
        npcList_list = thisUI.Find("img_back/scroll/grid");
        studentInfo = thisUI.Find("img_back/student");
    }
    /// <summary>
    /// Insertion sort of list_curnpcs, descending by the SortType key. Each id goes before the
    /// first entry with a strictly smaller key, or at the end, so ties keep list order. Levels 3,
    /// 5, 4 give [3]; 5 is above 3, so [5, 3]; 4 is not above 5 but is above 3, so [5, 4, 3].
    /// </summary>
    public List<int> GetSortNpcList()
    {
        List<int> sortlist = new List<int>();
        if (list_curnpcs.Count == 0)
        {
            return sortlist;
        }
        // An unset key falls back to level.
        if (SortType == -1)
        {
            SortType = 0;
        }
        
        for (int i = 0; i < list_curnpcs.Count; i++)
        {
            int pid = list_curnpcs[i];
            if (sortlist.Count == 0)
            {
                sortlist.Add(pid);
            }
            else
            {
                for (int j = 0; j < sortlist.Count; j++)
                {
                    if (SortType == 0)//等级
                    {
                        if (GameData.Npc.Level[pid] > GameData.Npc.Level[sortlist[j]])
                        {
                            sortlist.Insert(j, pid);
                            break;
                        }
                    }
                    else if (SortType == 1)//天赋
                    {
                        if (GameData.Npc.Talent[pid] > GameData.Npc.Talent[sortlist[j]])
                        {
                            sortlist.Insert(j, pid);
                            break;
                        }
                    }
                    else if (SortType == 2)//职位
                    {
                        if (GameData.Npc.Position[pid] > GameData.Npc.Position[sortlist[j]])
                        {
                            sortlist.Insert(j, pid);
                            break;
                        }
                    }
                    else if (SortType == 3)//地点
                    {
                        int sceneId = Base.GetNpcAtSceneIdToSort(pid);
                        int sceneIdsort = Base.GetNpcAtSceneIdToSort(sortlist[j]);
                        // The scene sort puts NPCs at the school scene first, then other scenes by
                        // descending sort id; an NPC away from school is never inserted ahead of
                        // one at school.
                        if (sceneId == GameData.Schools.SceneId[0])
                        {
                            sortlist.Insert(0, pid);
                            break;
                        }
                        if (sceneId > sceneIdsort && sceneIdsort != GameData.Schools.SceneId[0])
                        {
                            sortlist.Insert(j, pid);
                            break;
                        }
                    }
                    else if (SortType == 4)//状态
                    {
                        if (GameData.Npc.State[pid] > GameData.Npc.State[sortlist[j]])
                        {
                            sortlist.Insert(j, pid);
                            break;
                        }
                    }
                    else if (SortType == 5)//性格
                    {
                        int num = Base.GetNpcCharacterCount(pid);
                        int num2 = Base.GetNpcCharacterCount(sortlist[j]);
                        if (num > num2)
                        {
                            sortlist.Insert(j, pid);
                            break;
                        }
                    }
                    // Reached only when no insert happened at any earlier j, so each id is added
                    // exactly once.
                    if (j == sortlist.Count - 1)//如果没插入并且已经到了最后，就加在最后
                    {
                        sortlist.Add(pid);
                        break;
                    }
                }
            }
        }
        return sortlist;
    }
    /// <summary>
    /// Redraws using the current sort key and order, with level as the default key.
    /// </summary>
    public void ShowNpcList_Init()
    {
        int sortType = 0;
        if (SortType == -1)
        {
            sortType = 0;
            SortType = 0;
        }
        else
        {
            sortType = SortType;
        }
        ShowNpcList_(sortType);
    }
    /// <summary>
    /// Title click: clicking the current sort column flips SortOrderType, while another column
    /// switches the key and keeps the order.
    /// </summary>
    public void ShowNpcList(int sType)
    {
        if (sType == SortType)
        {
            if (SortOrderType)
            {
                SortOrderType = false;
            }
            else
            {
                SortOrderType = true;
            }
        }
        ShowNpcList_(sType);
    }
    /// <summary>
    /// Sorts the list, moves urgent NPCs to the top, fills the rows, then stores the display order
    /// back in list_curnpcs.
    /// </summary>
    void ShowNpcList_(int sType)
    {
        // Must run before SortType is overwritten, because it clears the arrows of the old column.
        RefreshListTitle(SortType, sType);
        SortType = sType;

        List<int> list_sort = GetSortNpcList();
        List<int> list_final = new List<int>();
        if (SortOrderType)
        {
            for(int i = 0; i < list_sort.Count; i++)
            {
                // NPCs with Lifespan at or below ShowWillDieTip_Param1, or marked new, are
                // inserted at the front, and inserting at index 0 reverses their order among
                // themselves. Sorted [A, B, C] with A and C new gives [A], then [A, B], then [C,
                // A, B].
                if (GameData.Npc.Lifespan[list_sort[i]] <= GameDefine.ShowWillDieTip_Param1)
                {
                    list_final.Insert(0, list_sort[i]);
                }
                else if(GameData.Npc.NewStudent[list_sort[i]] == 1)
                {
                    list_final.Insert(0, list_sort[i]);
                }
                else
                {
                    list_final.Add(list_sort[i]);
                }
            }
        }
        else
        {
            // Ascending order is the same pass run from the end of the descending list.
            for(int i = list_sort.Count-1; i >= 0; i--)
            {
                if (GameData.Npc.Lifespan[list_sort[i]] <= GameDefine.ShowWillDieTip_Param1)
                {
                    list_final.Insert(0, list_sort[i]);
                }
                else if (GameData.Npc.NewStudent[list_sort[i]] == 1)
                {
                    list_final.Insert(0, list_sort[i]);
                }
                else
                {
                    list_final.Add(list_sort[i]);
                }
            }
        }
        int t = 0;
        // Hides every row first, so rows beyond the new list length stay hidden.
        foreach(Transform child in npcList_list)
        {
            child.gameObject.SetActive(false);
        }
        for (int i = 0; i < list_final.Count; i++)
        {
            int pid = list_final[i];
            // Only ids above 0 get a row; t counts rows placed, so row names stay consecutive.
            if (pid > 0)
            {
                // Reuses row t by name, or clones the "child" template and names the clone t when
                // no such row exists yet.
                Transform obj = npcList_list.Find(t.ToString());
                if (obj == null)
                {
                    obj = GameObject.Instantiate(npcList_list.Find("child"));
                    obj.SetParent(npcList_list, false);
                    obj.GetComponent<OptionData>().ID = pid;
                    obj.name = t.ToString();
                }
                else
                {
                    obj.SetParent(npcList_list, false);
                    obj.GetComponent<OptionData>().ID = pid;
                }
                Color c = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                // Odd rows are fully transparent, giving alternating bands.
                if (t % 2 == 1)
                {
                    c = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                }
                obj.GetComponent<Image>().color = c;
                SetNpcCloneInfo(obj, pid);
                t++;
            }
        }
        // RefreshUI fills in the text for the rows just assigned.
        RefreshUI();
        list_curnpcs = new List<int>();
        foreach (int e in list_final)
        {
            list_curnpcs.Add(e);
        }
    }
    /// <summary>
    /// Sets the icon, character badges and column visibility for one row, then activates it. For
    /// own-school NPCs the icon is mirrored when Sex is not 0.
    /// </summary>
    void SetNpcCloneInfo(Transform obj,int npcId)
    {
        Base.SetNpcHeadIcon(npcId, obj.Find("icon"));
        if (GameData.Npc.School[npcId] == 0)
        {
            if (GameData.Npc.Sex[npcId] == 0)
            {
                obj.Find("icon").localScale = new Vector3(1, 1, 1);
            }
            else
            {
                obj.Find("icon").localScale = new Vector3(-1, 1, 1);
            }
        }
        if (showcharacter)
        {
            // One badge per character slot; slots holding -1 are hidden, and filled slots show the
            // NpcCharacter icon.
            for (int i = 0; i < GameData.Npc.Character.Count; i++)
            {
                bool isshow = false;
                int characterId = GameData.Npc.Character[i][npcId];
                if(characterId > -1)
                {
                    isshow = true;
                    obj.Find("atts/character/" + i).GetComponent<Image>().sprite = GameLogic.Icons[GameConfig.NpcCharacter.IconId[characterId]];
                }
                obj.Find("atts/character/" + i).gameObject.SetActive(isshow);
            }
        }
        
        obj.Find("atts/position").gameObject.SetActive(showposition);
        obj.Find("atts/scene").gameObject.SetActive(showscene);

        obj.Find("atts/character").gameObject.SetActive(showcharacter);

        obj.Find("atts/state").gameObject.SetActive(showstate);
        obj.gameObject.SetActive(true);
    }
    /// <summary>
    /// Clears the old column's arrows and highlight, then shows the new column's highlight with the
    /// down arrow for descending or the up arrow for ascending. Negative types are skipped.
    /// </summary>
    void RefreshListTitle(int oldtype,int newtype)
    {
        if(oldtype > -1)
        {
            GetListTitleObg(oldtype).Find("up").gameObject.SetActive(false);
            GetListTitleObg(oldtype).Find("down").gameObject.SetActive(false);
            GetListTitleObg(oldtype).Find("Image").gameObject.SetActive(false);
        }
        if(newtype > -1)
        {
            if (SortOrderType)
            {
                GetListTitleObg(newtype).Find("up").gameObject.SetActive(false);
                GetListTitleObg(newtype).Find("down").gameObject.SetActive(true);
            }
            else
            {
                GetListTitleObg(newtype).Find("up").gameObject.SetActive(true);
                GetListTitleObg(newtype).Find("down").gameObject.SetActive(false);
            }
            GetListTitleObg(newtype).Find("Image").gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Maps a sort type to its title header; any type that is not 0 to 4 falls back to the
    /// character header.
    /// </summary>
    Transform GetListTitleObg(int type)
    {
        if(type==0)
            return thisUI.Find("img_back/title/img_level");
        if (type == 1)
        {
            return thisUI.Find("img_back/title/img_talent");
        }
        if (type == 2)
        {
            return thisUI.Find("img_back/title/img_position");
        }
        if (type == 3)
        {
            return thisUI.Find("img_back/title/img_scene");
        }
        if (type == 4)
        {
            return thisUI.Find("img_back/title/img_state");
        }
        return thisUI.Find("img_back/title/img_character");
    }
    /// <summary>
    /// Recruits students. It is refused at the hard cap MaxStudentNum, at the player's own cap, or
    /// while the recruit cooldown runs. Otherwise the cooldown starts and SelectStudentCount NPCs
    /// are created, or SelectStudentCount_FirstTime when the player has no students.
    /// </summary>
    public void SelectStudent()
    {

        int num = GameData.GetStudentNum();
        if (num >= GameDefine.MaxStudentNum)
        {
            GameTip.SystemMsg(LanguageBase.GetString(757));
            return;
        }
        if (GameData.Player.MaxStudentNum <= num)
        {
            GameTip.SystemMsg(LanguageBase.GetString(758));
            return;
        }
        if (GameData.Player.SelectStudentTime > 0)
        {
            GameTip.SystemMsg(LanguageBase.GetString(759));
            return;
        }
        Game.GetComponent<CATransition>().PlayCATransition(CATransition.AniType_RecruitStudent);
        GameData.Player.SelectStudentTime = GameDefine.SelectStudentNeedTime;
        int peoplenum = GameDefine.SelectStudentCount;
        if(GameData.GetStudentNum() == 0)
        {
            peoplenum = GameDefine.SelectStudentCount_FirstTime;
        }
        // Only the last created id is kept, and it is the one opened in the info screen
        // afterwards; if peoplenum is 0 it stays -1.
        int npcId = -1;
        for (int i = 0; i < peoplenum; i++)
        {
            npcId = NpcManager.CreateNpc(GameConfig.NpcPrefabType_Student,0,0);
        }
        
        StartCoroutine(SelectStudent_(peoplenum,npcId));
    }
    
    /// <summary>
    /// Runs after the recruit transition, half a second before its length: it shows the count,
    /// reloads the list in mode 0 so the new students appear, and opens the last recruit's info.
    /// </summary>
    IEnumerator SelectStudent_(int count,int npcId)
    {
        yield return new WaitForSeconds(CATransition.AniType_Time - 0.5f);
        
        GameTip.SystemMsg(string.Format(LanguageBase.GetString(760), count));
        RefreshStudentInfo();
        CloseWindow();
        OpenWindow_ShowNew();
        Game.GetComponent<UI_NpcInfo>().OpenWindow2(npcId);
        GuideTip.CloseGuideTip(7);
    }
    /// <summary>
    /// Updates the summary panel: the VIP count against MaxVip, the total number of students and
    /// the cooldown text; the ready hint shows only when the cooldown is 0 or less.
    /// </summary>
    public void RefreshStudentInfo()
    {
      
        string s = string.Format("{0}/{1}", GameData.GetVipStudent().Count, GameDefine.MaxVip);
        studentInfo.Find("student_vip/num").GetComponent<Text>().text = s;
        studentInfo.Find("student_e/num").GetComponent<Text>().text = "" + GameData.GetStudentNum();
        studentInfo.Find("btn_select/time").GetComponent<Text>().text = Base.GetCountdown(GameData.Player.SelectStudentTime);
        if (GameData.Player.SelectStudentTime > 0)
        {
            studentInfo.Find("btn_select/tip").gameObject.SetActive(false);
        }
        else
        {
            studentInfo.Find("btn_select/tip").gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Reloads mode 0 from scratch.
    /// </summary>
    public void ViewAllNpcToCallBack()
    {
        CloseWindow();
        OpenWindow_All();
    }
    /// <summary>
    /// Refreshes every row in the grid from current NPC data, including rows that ShowNpcList_ hid,
    /// and hides rows of dead NPCs. ShowNpcList_ calls it, and Update calls it once per world time
    /// while the window is visible.
    /// </summary>
    public void RefreshUI()
    {
        foreach (Transform child in npcList_list)
        {
            int pid = child.GetComponent<OptionData>().ID;
            if(pid > -1)
            {
                if (GameData.Npc.Death[pid] == 1)
                {
                    child.gameObject.SetActive(false);
                }
                else
                {
                    bool show_vip = false;
                    bool show_new = false;
                    bool show_buff = false;
                    bool show_buff2 = false;
                    bool show_tip = false;
                    if (GameData.Npc.Vip[pid] == 1)
                    {
                        show_vip = true;
                    }
                    if (GameData.Npc.NewStudent[pid] == 1)
                    {
                        show_new = true;
                    }
                    // Each buff slot shows a single icon: when an NPC has both Hurt and Injury,
                    // the Injury icon wins, and MedicineCoolDown overrides Delay in the second
                    // slot in the same way.
                    if (BuffManager.IsNpcHaveBuff(pid, GameConfig.BuffType_Hurt))
                    {
                        show_buff = true;
                        child.Find("symbol/buff").GetComponent<Image>().sprite = GameLogic.Icons[GameConfig.Buff.IconId[GameConfig.BuffType_Hurt]];
                    }
                    if (BuffManager.IsNpcHaveBuff(pid, GameConfig.BuffType_Injury))
                    {
                        show_buff = true;
                        child.Find("symbol/buff").GetComponent<Image>().sprite = GameLogic.Icons[GameConfig.Buff.IconId[GameConfig.BuffType_Injury]];
                    }
                    if (BuffManager.IsNpcHaveBuff(pid, GameConfig.BuffType_Delay))
                    {
                        show_buff2 = true;
                        child.Find("symbol/buff2").GetComponent<Image>().sprite = GameLogic.Icons[GameConfig.Buff.IconId[GameConfig.BuffType_Delay]];
                    }
                    if (BuffManager.IsNpcHaveBuff(pid, GameConfig.BuffType_MedicineCoolDown))
                    {
                        show_buff2 = true;
                        child.Find("symbol/buff2").GetComponent<Image>().sprite = GameLogic.Icons[GameConfig.Buff.IconId[GameConfig.BuffType_MedicineCoolDown]];
                    }
                    child.Find("symbol/vip").gameObject.SetActive(show_vip);
                    child.Find("symbol/new").gameObject.SetActive(show_new);
                    child.Find("symbol/buff").gameObject.SetActive(show_buff);
                    child.Find("symbol/buff2").gameObject.SetActive(show_buff2);
                    child.Find("name").GetComponent<Text>().text = GameData.Npc.Name[pid];

                    // Life bar fraction; 30 of 120 gives 0.25.
                    child.Find("curlife").GetComponent<Slider>().value = (float)GameData.Npc.CurLife[pid] / (float)GameData.Npc.MaxLife[pid];
                    child.Find("atts/level").GetComponent<Text>().text = GameData.GetNpcLevelName(pid);

                    // Talent is shown with two decimals; 1.5 appears as "1.50".
                    child.Find("atts/talent").GetComponent<Text>().text = GameData.Npc.Talent[pid].ToString("f2");
                    if (showscene)
                    {
                        child.Find("atts/scene").GetComponent<Text>().text = Base.GetNpcAtSceneName(pid);
                    }
                    if (showstate)
                    {
                        child.Find("atts/state").GetComponent<Text>().text = GameData.GetNpcStateName(pid);
                    }
                    if (showposition)
                    {
                        child.Find("atts/position").GetComponent<Text>().text = GameData.GetNpcPositionName(pid);
                    }
                    if(GameData.Npc.Lifespan[pid] <= GameDefine.ShowWillDieTip_Param1)
                    {
                        show_tip = true;
                    }
                    child.Find("tip_willdie").gameObject.SetActive(show_tip);
                }
            }
            
        }
        bool isshow_none = false;
        // The "none" tip is used only by the belief picker (mode 3) when its list is empty.
        if (list_curnpcs.Count == 0 && openType == 3)
        {
            isshow_none = true;
        }
        thisUI.Find("img_back/tip_none").gameObject.SetActive(isshow_none);
        RefreshStudentInfo();
    }

    /// <summary>
    /// Life as a whole percentage; 45 of 60 gives "75%".
    /// </summary>
    string GetCurLifePercent(int pid)
    {
        float p = (float)GameData.Npc.CurLife[pid] / (float)GameData.Npc.MaxLife[pid];
        return (p * 100).ToString("f0") + "%";
    }
    /// <summary>
    /// Does nothing while the window is hidden; otherwise it redraws the rows every
    /// GameDefine.perWorldTime seconds.
    /// </summary>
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
        // Hold timer: a press is dropped and the timer reset once NpclistClickTime is passed,
        // while the 10-second check only clears the flag.
        if (pointerdown)
        {
            timekeeping_pointer += Time.deltaTime;
            if (timekeeping_pointer > 10f)
            {
                pointerdown = false;
            }
            if (timekeeping_pointer > GameDefine.NpclistClickTime)
            {
                pointerdown = false;
                timekeeping_pointer = 0;
            }
        }
    }
}
