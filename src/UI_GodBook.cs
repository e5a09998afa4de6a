/*
 * Runs a book-page panel and a timed training space whose state lives in GameData.Player and is
 * shared between the window methods and Update. A disciple is chosen through NpcList, then AddMana
 * is called repeatedly until the click count reaches NeedClickCount, moving the space from state 0
 * (ready) to 1 (open). Update counts LeftTime down once per world tick. In state 1, StudentFinish
 * pays the disciple and switches to state 2 (cooldown), which returns to 0 when its own countdown
 * ends. Feisheng checks page and disciple counts, removes qualifying disciples, clears every page
 * and opens the ending screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_GodBook : MonoBehaviour
{
    public Transform thisUI;
    public Transform Game;

    /// <summary>
    /// Assigned in Start, so LoadData and RefreshUI can only find their child texts after Start has
    /// run.
    /// </summary>
    Transform CurInfo;

    /// <summary>
    /// Accumulates unpaused real seconds; it is reset to 0 rather than reduced, so any leftover
    /// fraction of a tick is dropped.
    /// </summary>
    float timekeeping;

    /// <summary>
    /// Also the divisor of the progress text; 37 clicks gives 37 / 100 * 100 = "37.0".
    /// </summary>
    const int NeedClickCount = 100;//开启空间需注入法力的次数
    /// <summary>
    /// Decremented in Update once per GameDefine.perWorldTime of unpaused time, so it counts world
    /// ticks.
    /// </summary>
    const int SpaceTime = 60;//空间开启后弟子修炼的时间(秒)
    const int Feisheng_NeedStudentCount = 10;//参悟飞升需要的大乘弟子数

    // 打开窗口
    public void OpenWindow()
    {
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
        int count = Base.GetAllGodBookCount(0);
        // Effect1 is indexed by the collected count, so it needs count + 1 entries; a value of
        // 0.25 is shown as "25".
        string effect = (GameConfig.GodBook.Effect1[count] * 100).ToString("f0");
        CurInfo.Find("effect").GetComponent<Text>().text = string.Format(LanguageBase.GetString(773), effect) + string.Format(LanguageBase.GetString(774), effect);
        CurInfo.Find("books").GetComponent<Text>().text = string.Format(LanguageBase.GetString(930), Base.GetGodBookCount(0), count);
        // The last entry of Level.NameId is treated as the top level, the same threshold
        // IsFeishengStudent checks.
        CurInfo.Find("feisheng").GetComponent<Text>().text = string.Format(LanguageBase.GetString(929), Feisheng_NeedStudentCount, LanguageBase.GetString(GameConfig.Level.NameId[GameConfig.Level.NameId.Length - 1]),
            count, GameData.Schools.GodBook.Count, GetFeishengStudentCount(), Feisheng_NeedStudentCount);
        RefreshStudentIcon();
    }
    void DealWithData()
    {

    }
    // 刷新空间中的弟子
    public void RefreshStudentIcon()
    {
        int pid = GameData.Player.GodBookSpace_StudentId;
        Base.SetNpcHeadIcon(pid, CurInfo.Find("student/icon"));
        // A pid of -1 marks an empty slot and shows no name.
        CurInfo.Find("student/name").GetComponent<Text>().text = pid > -1 ? GameData.Npc.Name[pid] : string.Empty;
        RefreshUI();
    }
    void RefreshUI()
    {
        string state = string.Empty;
        // States: 0 ready for mana, 1 open with a disciple training, 2 cooling down.
        if (GameData.Player.GodBookSpace_State == 2)
        {
            state = string.Format(LanguageBase.GetString(781), Base.GetCountdown(GameData.Player.GodBookSpace_LeftTime));
        }
        else if (GameData.Player.GodBookSpace_State == 0)
        {
            state = LanguageBase.GetString(779);
        }
        else if (GameData.Player.GodBookSpace_State == 1)
        {
            state = LanguageBase.GetString(780) + "\n" + string.Format(LanguageBase.GetString(783), GameData.Npc.Name[GameData.Player.GodBookSpace_StudentId], Base.GetCountdown(GameData.Player.GodBookSpace_LeftTime));
        }
        CurInfo.Find("state").GetComponent<Text>().text = state;
        CurInfo.Find("progress").GetComponent<Text>().text = string.Format(LanguageBase.GetString(782), ((float)GameData.Player.GodBookSpace_ClickCount / NeedClickCount * 100).ToString("f1"));
    }
    // 选择去修炼的弟子
    public void SelectStudent()
    {
        if (GameData.Player.GodBookSpace_State != 0)
        {
            GameTip.SystemMsg(LanguageBase.GetString(775));
            return;
        }
        Game.GetComponent<NpcList>().OpenWindow(11, -1, new int[] { -1, -1 });
    }
    // 注入法力
    public void AddMana()
    {
        if (GameData.Player.GodBookSpace_State != 0)
        {
            GameTip.SystemMsg(LanguageBase.GetString(776));
            return;
        }
        if (GameData.Player.GodBookSpace_StudentId < 0)
        {
            GameTip.SystemMsg(LanguageBase.GetString(777));
            return;
        }
        int addnum = 1;
        int pos = 20;//加速开辟
        // When management study 20 is finished, each click adds Effect[20] truncated to an int
        // instead of 1.
        if (GameData.Management.StudyFinishState[pos] == 1)
        {
            addnum = (int)GameConfig.ManagementStudy.Effect[pos];
        }
        GameData.Player.GodBookSpace_ClickCount += addnum;
        // Clicks beyond the threshold are discarded because the count resets to 0.
        if (GameData.Player.GodBookSpace_ClickCount >= NeedClickCount)
        {
            GameData.Player.GodBookSpace_ClickCount = 0;
            GameData.Player.GodBookSpace_State = 1;
            GameData.Player.GodBookSpace_LeftTime = SpaceTime;
            GameTip.SystemMsg(LanguageBase.GetString(778));
        }
        RefreshUI();
    }
    // 弟子修炼结束，从空间中出来
    void StudentFinish()
    {
        int pid = GameData.Player.GodBookSpace_StudentId;
        // A missing or dead disciple gets no reward, but the space still enters cooldown below.
        if (pid > -1 && GameData.Npc.Death[pid] == 0)
        {
            int level = GameData.Npc.Level[pid];
            // Base gain scaled by the page bonus; for example 1000 with Effect1 0.2 gives 1200,
            // and money is 5–10% of that, 60 to 120.
            int add = (int)(GameDefine.CloseStudy_Effect[level] * (1 + GameConfig.GodBook.Effect1[Base.GetAllGodBookCount(0)]));
            int money = (int)(add * Random.Range(0.05f, 0.1f));
            GameLogic.AddCultivation(pid, add);
            GameData.SetMoney(money);
            GameData.Npc.State[pid] = GameConfig.NpcState_Study;

            // The gain is also reported as a percentage of the cultivation the disciple's current
            // level requires.
            string tip = string.Format(LanguageBase.GetString(1123), GameData.Npc.Name[pid], add, ((float)add / GameConfig.Level.Condition[level] * 100).ToString("f1"), money);
            GameTip.SystemTip_Sound(tip);
        }
        GameData.Player.GodBookSpace_StudentId = -1;
        GameData.Player.GodBookSpace_State = 2;
        GameData.Player.GodBookSpace_LeftTime = GameDefine.GodBookSpace_CoolDown;
        RefreshStudentIcon();
    }
    // 可一同飞升的大乘弟子数
    int GetFeishengStudentCount()
    {
        int num = 0;
        for (int i = 0; i < GameData.Npc.School.Count; i++)
        {
            if (IsFeishengStudent(i))
            {
                num++;
            }
        }
        return num;
    }
    // 在门派中学习的大乘弟子（掌门除外）
    bool IsFeishengStudent(int i)
    {
        // Counts only living members of school 0, excluding its head, at the top level, studying,
        // and in the school's home scene.
        return GameData.Npc.School[i] == 0 && GameData.Npc.Death[i] == 0 && i != GameData.Schools.HeadId[0]
            && GameData.Npc.Level[i] >= GameConfig.Level.NameId.Length - 1
            && GameData.Npc.State[i] == GameConfig.NpcState_Study && GameData.Npc.SceneId[i] == GameData.Schools.SceneId[0];
    }
    // 参悟飞升之法
    public void Feisheng()
    {
        if (Base.GetAllGodBookCount(0) < GameData.Schools.GodBook.Count)
        {
            GameTip.SystemMsg(LanguageBase.GetString(931));
            return;
        }
        if (GetFeishengStudentCount() < Feisheng_NeedStudentCount)
        {
            GameTip.SystemMsg(LanguageBase.GetString(932));
            return;
        }
        GameData.Player.AllDone = 1;
        // Negative values are treated as 0, so the first ascension stores 1.
        GameData.Player.Feisheng_Time = Mathf.Max(GameData.Player.Feisheng_Time, 0) + 1;
        // 大乘弟子随掌门飞升成仙，离开门派（NpcDie 同时更新势力）
        for (int i = 0; i < GameData.Npc.School.Count; i++)
        {
            if (IsFeishengStudent(i))
            {
                NpcManager.NpcDie(i);
            }
        }
        // 所有升仙残页均化为灰烬
        for (int i = 0; i < GameData.Schools.GodBook.Count; i++)
        {
            // -1 removes the page's school owner; the inner loop zeroes every slot of that page
            // list.
            GameData.World.GodBook_School[i] = -1;
            for (int j = 0; j < GameData.Schools.GodBook[i].Count; j++)
            {
                GameData.Schools.GodBook[i][j] = 0;
            }
        }
        // CloseWindow hides the panel before the ending window opens.
        CloseWindow();
        Game.GetComponent<UI_Over>().OpenWindow(0);
    }
    // Use this for initialization
    void Start()
    {
        // Looked up once and reused by every refresh.
        CurInfo = thisUI.Find("window/img_back");
    }

    // Update is called once per frame
    void Update()
    {
        // While time is paused, neither the tick timer nor the space countdown advances.
        if (!GameLogic.TimeGo)
        {
            return;
        }
        timekeeping += Time.deltaTime;
        if (timekeeping >= GameDefine.perWorldTime)
        {
            timekeeping = 0;
            // 空间开启中：弟子修炼；空间混乱：冷却
            if (GameData.Player.GodBookSpace_State == 1 || GameData.Player.GodBookSpace_State == 2)
            {
                GameData.Player.GodBookSpace_LeftTime--;
                if (GameData.Player.GodBookSpace_LeftTime <= 0)
                {
                    if (GameData.Player.GodBookSpace_State == 1)
                    {
                        StudentFinish();
                    }
                    else
                    {
                        // Clamped so the ready state never carries a negative time.
                        GameData.Player.GodBookSpace_LeftTime = 0;
                        GameData.Player.GodBookSpace_State = 0;
                    }
                }
            }
            // Only a visible panel is redrawn; OpenWindow runs a full LoadData when it is shown
            // again.
            if (thisUI.gameObject.activeSelf)
            {
                RefreshUI();
            }
        }
    }
}
