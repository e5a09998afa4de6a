/*
 * Shows the player's owned items as a grid of cloned rows and acts on the chosen one in the mode
 * set by whichever OpenWindow variant was called: give to a character, recover for rewards,
 * browse, or gift to a school. Each opener sets openType and ItemType, clears old rows with
 * DealWithData, rebuilds them with LoadData and then shows the root. SelectItem and Update share
 * the doubleclick flag and timer. A second click within GameDefine.DoubleClickTime runs GiveItem
 * or Recover, while a first click that times out opens the item details. Start resolves the child
 * nodes every opener uses, so it has to run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 道具类界面层 针对单角色
/// </summary>
public class UI_Items : MonoBehaviour {
    public Transform thisUI; //界面根节点
    public Transform Game;
    Transform Info;
    Transform ItemList;
    Transform BtnGive;
    Transform BtnRecover;

    /// <summary>
    /// -1 means no type filter; any other value keeps only items whose GameConfig.Item.Type equals
    /// it, except in school-gift mode, which ignores it.
    /// </summary>
    int ItemType = -1; //要显示的道具类型
    /// <summary>
    /// Item id read from the clicked row's OptionData; -1 means nothing is chosen.
    /// </summary>
    int selectItem = -1; //鼠标选中的item
    /// <summary>
    /// Character index that give mode acts on; only OpenWindow(int, int) sets it, and
    /// ReOpenWindow_ItemType1 reuses it.
    /// </summary>
    int PId = -1;
    /// <summary>
    /// School receiving gifts in mode 3; OpenWindow_SchoolGift stores it even when it then refuses
    /// to open.
    /// </summary>
    int SchoolId = -1;

    /// <summary>
    /// Accumulates frame time and is reset each time it reaches GameDefine.perWorldTime.
    /// </summary>
    float timekeeping; //定时刷新

    /// <summary>
    /// Seconds since a first click; Update only advances it while doubleclick is true.
    /// </summary>
    float timekeeping_click;
    /// <summary>
    /// True after a first click, so the next SelectItem counts as the second click.
    /// </summary>
    bool doubleclick;
    int openType; //0.送给角色 1.回收 2.查阅 3.给势力送礼

    /// <summary>
    /// Give mode for character pid. In GiveItem, itemType 0 puts the item into the character's
    /// Fabao slot 0 and itemType 1 makes the character use it.
    /// </summary>
    public void OpenWindow(int itemType, int pid)
    {
        this.PId = pid;
        this.ItemType = itemType;
        openType = 0;
        DealWithData();
        this.LoadData();
        this.thisUI.gameObject.SetActive(true);
    }

    //回收界面的打开方式
    public void OpenWindow_Recover()
    {
        openType = 1;
        // Recover mode lists only items of type 0.
        ItemType = 0;
        DealWithData();
        this.LoadData();
        this.thisUI.gameObject.SetActive(true);
    }

    public void OpenWindow_All()
    {
        openType = 2;
        // -1 lifts the type filter so every owned item is listed.
        ItemType = -1;
        DealWithData();
        this.LoadData();
        this.thisUI.gameObject.SetActive(true);
    }

    public void OpenWindow_SchoolGift(int school)
    {
        this.SchoolId = school;
        // A non-positive id leaves the window closed and openType unchanged.
        if (SchoolId <= 0)
        {
            return;
        }
        openType = 3;
        DealWithData();
        this.LoadData();
        this.thisUI.gameObject.SetActive(true);
    }

    public void CloseWindow()
    {
        this.thisUI.gameObject.SetActive(false);
        DealWithData();
    }

    void LoadData()
    {
        // Click state is reset so a click from an earlier opening cannot pair with the first click
        // here.
        timekeeping_click = 0;
        this.doubleclick = false;
        selectItem = -1;

        List<int> ItemList_type = new List<int>();
        // Item ids are indices into OurItemsCount, and only ids with a positive count are
        // candidates.
        for (int i = 0; i < GameData.Player.OurItemsCount.Count; i++)
        {
            var count = GameData.Player.OurItemsCount[i];
            if (count > 0)
            {
                // School-gift mode keeps items with a positive configured Value, because GiveItem
                // turns that Value into relation and power.
                if (openType == 3)
                {
                    if (GameConfig.Item.Value[i] > 0)
                        ItemList_type.Add(i);
                }
                else if (ItemType > -1)
                {
                    if (ItemType == GameConfig.Item.Type[i])
                        ItemList_type.Add(i);
                }
                else
                {
                    ItemList_type.Add(i);
                }
            }
        }

        for (int i = 0; i < ItemList_type.Count; i++)
        {
            var itemId = ItemList_type[i];
            // DealWithData destroys every row whose ID is not -99, so the template cloned here
            // must carry -99 to survive between openings.
            Transform child = Instantiate(this.ItemList.Find("child"));
            child.SetParent(this.ItemList, false);
            // SelectItem reads this ID back as the chosen item.
            child.GetComponent<OptionData>().ID = itemId;
            child.name = itemId.ToString();
            child.Find("icon").GetComponent<Image>().sprite = GameLogic.Icons[GameConfig.Item.IconId[itemId]];
            child.Find("count").GetComponent<Text>().text = GameData.Player.OurItemsCount[itemId].ToString();
            child.gameObject.SetActive(true);

            GameTip.ColorItemBack(itemId, child.gameObject);
        }

        thisUI.Find("window/tip").GetComponent<Text>().text = GetShowTip();
        this.Info.gameObject.SetActive(true);
    }

    void DealWithData()
    {
        // Hides both buttons as well. Destroy takes effect at the end of the frame, so destroyed
        // rows are still children if LoadData runs in the same frame.
        foreach (Transform item in ItemList)
        {
            var node = item.GetComponent<OptionData>().ID;
            if (node != -99)
            {
                Destroy(item.gameObject);
            }
        }
        BtnGive.gameObject.SetActive(false);
        BtnRecover.gameObject.SetActive(false);
    }

    string GetShowTip()
    {
        // 935 is the default and covers browse mode; 936 is for give, 937 for recover and 938 for
        // school gift.
        string str = LanguageBase.GetString(935);
        if (openType == 0)
        {
            str = LanguageBase.GetString(936);
        }
        else if (openType == 1)
        {
            str = LanguageBase.GetString(937);
        }
        else if (openType == 3)
        {
            str = LanguageBase.GetString(938);
        }
        return str;
    }


    public void SelectItem(GameObject obj)
    {
        selectItem = obj.GetComponent<OptionData>().ID;
        // -1 or lower means the clicked row holds no item.
        if (selectItem <= -1)
        {
            return;
        }

        //查阅界面不能双击赠送，只可以查看物品介绍
        if (openType == 2)
        {
            OpenItemInfo();
            return;
        }

        // The timer must be above zero, so at least one Update must pass between the clicks. For
        // example, with DoubleClickTime 0.3, clicks at 0 s and 0.2 s act, and if no second click
        // comes, Update opens the details after 0.3 s.
        if (doubleclick && timekeeping_click > 0 && timekeeping_click < GameDefine.DoubleClickTime)
        {
            DoubleClickInit();
            if (openType == 1)
            {
                Recover();
            }
            else
            {
                GiveItem();
            }
            return;
        }
        doubleclick = true;
        timekeeping_click = 0;
    }

    void DoubleClickInit()
    {
        this.doubleclick = false;
        timekeeping_click = 0;
    }

    //查阅道具详细信息
    public void OpenItemInfo()
    {
        DoubleClickInit();
        if (selectItem == -1)
        {
            return;
        }
        Game.GetComponent<UI_ItemInfo>().OpenWindow_T(selectItem);
    }

    //赠送道具
    public void GiveItem()
    {
        if (openType == 3)
        {
            // Relation gain is Value × SchoolGiftScale rounded. For example, Value 10 and scale
            // 0.25 give 2.5, which Mathf.RoundToInt rounds to 2. A result below 1 is refused
            // before anything is used up.
            int relation = Mathf.RoundToInt(GameConfig.Item.Value[selectItem] * GameDefine.SchoolGiftScale);
            if (relation < 1)
            {
                GameTip.SystemMsg(LanguageBase.GetString(939));
                return;
            }
            // The school's power rises by the raw Value, not by the scaled relation.
            GameData.Schools.Power[SchoolId] += GameConfig.Item.Value[selectItem];
            ItemManager.UseItem(selectItem, 1);
            Camp.RelationChange(0, SchoolId, relation);
            string str = string.Format(LanguageBase.GetString(940), GameData.GetSchoolName(SchoolId), LanguageBase.GetString(GameConfig.Item.NameId[selectItem]), relation);
            GameTip.SystemMsg(str);
            Game.GetComponent<UI_Items>().RefreshUI();
        }
        else if (openType == 0)
        {
            if (ItemType == 0)
            {
                int fabaoSlot = 0;
                if (fabaoSlot > -1)
                {
                    // The character's level must be at least the item's level.
                    if (GameData.Npc.Level[PId] < GameConfig.Item.Level[selectItem])
                    {
                        GameTip.SystemMsg(LanguageBase.GetString(941));
                        return;
                    }
                    // Slot swap: a previously equipped item goes back to the inventory, while
                    // filling an empty slot raises allegiance instead.
                    int oldItem = GameData.Npc.Fabao[fabaoSlot][PId];
                    GameData.Npc.Fabao[fabaoSlot][PId] = selectItem;
                    ItemManager.UseItem(selectItem, 1);
                    // Attributes are recomputed after the slot changes, and UpdatePower follows.
                    Base.SetNpcRealAttribute(PId);
                    if (oldItem > -1)
                    {
                        ItemManager.AddItem(oldItem, 1);
                    }
                    else
                    {
                        NpcManager.AddStudentAllegiance(PId, GameDefine.AddAllegiance_GiveFB);
                    }
                    GameLogic.UpdatePower();
                    // The equip effect plays only while the character info window is open, and the
                    // sound also needs PlayerPrefs "SoundOn" to be "yes".
                    if (Game.GetComponent<UI_NpcInfo>().thisUI.gameObject.activeSelf)
                    {
                        Game.GetComponent<UI_NpcInfo>().thisUI.Find("zhuangbei").gameObject.SetActive(true);
                        Game.GetComponent<UI_NpcInfo>().thisUI.Find("zhuangbei/fx").GetComponent<ParticleSystem>().Play();
                        if (PlayerPrefs.GetString("SoundOn") == "yes")
                        {
                            Game.GetComponent<UI_NpcInfo>().thisUI.Find("zhuangbei").GetComponent<AudioSource>().Play();
                        }
                    }
                    GuideTip.CloseGuideTip(11);
                }
            }
            else if (ItemType == 1)
            {
                ItemManager.NpcUseItem(PId, selectItem);
                // If copies remain and the guide is not at step 12, items whose first attribute is
                // 0, 2, 3, 4 or 5 reopen the type-1 list one second after the CloseWindow below.
                if (GameData.Player.OurItemsCount[selectItem] > 0)
                {
                    int itemAtr = GameConfig.Item.Attribute[selectItem][0];
                    if (GameData.Player.GuideTipIndex != 12)
                    {
                        if (itemAtr == 0 || itemAtr == 2 || itemAtr == 3 || itemAtr == 4 || itemAtr == 5)
                        {
                            Invoke("ReOpenWindow_ItemType1", 1.0f);
                        }
                    }
                }
                GuideTip.CloseGuideTip(12);
            }
            Game.GetComponent<UI_NpcInfo>().RefreshItem();
        }
        CloseWindow();
    }

    void ReOpenWindow_ItemType1()
    {
        this.OpenWindow(1, PId);
    }

    //回收道具
    public void Recover()
    {
        // Recovers the whole stack at once. For example, 3 copies with RecoverCount 5 yield 15 of
        // RecoverId. The window is then rebuilt in recover mode.
        int count = GameData.Player.OurItemsCount[selectItem];

        ItemManager.UseItem(selectItem, count);
        List<int[]> reward = new List<int[]>();
        reward.Add(new int[] { GameConfig.Item.RecoverId[selectItem], GameConfig.Item.RecoverCount[selectItem] * count });
        ItemManager.GetReward(reward);

        CloseWindow();
        OpenWindow_Recover();
    }

    void RefreshUI()
    {

    }

    // Use this for initialization
    void Start()
    {
        Info = thisUI.Find("window/img_back");
        ItemList = thisUI.Find("window/img_back/scroll/grid");
        BtnGive = thisUI.Find("window/btn_give");
        BtnRecover = thisUI.Find("window/btn_recover");
    }

    // Update is called once per frame
    void Update()
    {
        if (!this.thisUI.gameObject.activeSelf) return;

        timekeeping += Time.deltaTime;
        if (timekeeping >= GameDefine.perWorldTime)
        {
            timekeeping = 0;
            RefreshUI();
        }

        // A first click that outlives DoubleClickTime counts as a single click and opens the
        // details. OpenItemInfo clears doubleclick, so this fires once.
        if (this.doubleclick)
        {
            this.timekeeping_click += Time.deltaTime;
            if (this.doubleclick && timekeeping_click > GameDefine.DoubleClickTime)
            {
                OpenItemInfo();
                return;
            }
        }

        if (timekeeping_click > 1)
        {
            this.DoubleClickInit();
        }
    }
}
